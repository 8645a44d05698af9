// Stand-in for Unity's Handheld (movie playback and vibration on a phone; there is neither here).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class Handheld
    {
        /// <summary>Nothing can be shown, so the movie is over at once.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("[Handheld] movie " + path + " skipped (no screen)");
            return true;
        }
    }
}
