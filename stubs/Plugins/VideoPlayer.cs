// Plain stand-in for Octane.Xamarin.Forms.VideoPlayer (not served by NuGet here), a video player:
// it keeps its source and its state and plays nothing. Its licence check stays in force.
using global::Xamarin.Forms;

namespace Octane.Xamarin.Forms.VideoPlayer
{
    public static class Constants
    {
        public enum FillMode
        {
            ResizeAspect
        }
    }

    public class VideoPlayer : View
    {
        public string Source { get; set; }
        public bool AutoPlay { get; set; }
        public bool DisplayControls { get; set; }
        public Constants.FillMode FillMode { get; set; }
        public bool Repeat { get; set; }

        /// <summary>
        /// "stopped", "playing", "paused", or "unlicensed" when Play was refused by the licence check.
        /// </summary>
        public string State { get; private set; } = "stopped";

        public void Play()
        {
            State = Android.FormsVideoPlayer.IsLicensed ? "playing" : "unlicensed";
        }

        public void Pause()
        {
            if (State == "playing")
            {
                State = "paused";
            }
        }
    }
}

namespace Octane.Xamarin.Forms.VideoPlayer.Android
{
    public static class FormsVideoPlayer
    {
        internal static bool IsLicensed { get; private set; }

        /// <summary>
        /// The real player asks its licence server about the key. No licence server can be asked
        /// here, so every key is refused and the player stays unlicensed.
        /// </summary>
        public static void Init(string licenseKey)
        {
            IsLicensed = false;
        }
    }
}
