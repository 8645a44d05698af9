// Stand-in for Unity's SocialPlatforms.ILocalUser (the signed-in platform user).
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
    }
}
