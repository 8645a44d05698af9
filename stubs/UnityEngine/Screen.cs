// Stand-in for Unity's Screen (a fixed 1280x720 landscape phone screen).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }

        /// <summary>Kept as set (-1 never sleep, -2 the system setting); nothing dims here.</summary>
        public static int sleepTimeout { get; set; } = -2;
    }
}
