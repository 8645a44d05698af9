// Stand-in for Unity's Handheld (full-screen movie playback on a phone; there is no screen here).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public static class Handheld
    {
        /// <summary>Nothing can be shown, so the movie is over at once.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return true;
        }
    }
}
