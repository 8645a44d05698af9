// Stand-in for BestHTTP's OnRequestFinishedDelegate (called once a request ends; response is null when it failed).
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
