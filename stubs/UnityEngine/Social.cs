// Stand-in for Unity's Social (the platform's game-centre user; nobody is signed in here).
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
        }

        private static readonly ILocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }
    }
}
