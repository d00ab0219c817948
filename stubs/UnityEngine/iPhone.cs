// Stand-in for the Unity 3 iOS API (iPhoneSettings, iPhoneUtils). The licence check always refuses:
// a genuine-check result is available at once and it is never genuine.
namespace UnityEngine
{
    public enum iPhoneGeneration
    {
        Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen
    }

    public enum iPhoneMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class iPhoneSettings
    {
        public static iPhoneGeneration generation { get { return Host.generation; } }
    }

    public static class iPhoneUtils
    {
        public static bool isApplicationGenuineAvailable { get { return true; } }
        public static bool isApplicationGenuine { get { return false; } }

        /// <summary>Records the movie; nothing is shown.</summary>
        public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode)
        {
            Host.moviesPlayed.Add(path);
            Host.Log("PlayMovie " + path + " (" + controlMode + ")");
        }
    }
}
