// Stand-in for BestHTTP's HTTPMethods (the request verbs the game uses).
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }
}
