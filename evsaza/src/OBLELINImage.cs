/*
 * Maps each EImage to the image file name used as a Xamarin.Forms image source. Init fills the
 * table once, guarded by _initialized. GetImageSource calls Init itself when needed, so callers
 * may skip Init.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace evsaza
{
    public static class OBLELINImage
    {
        static Dictionary<EImage, string> _dictionary;

        static bool _initialized;

        public static void Init()
        {
            if (_initialized)
            {
                return;
            }

            // The flag is set before the table is built, so any later call to Init returns early
            // without rebuilding it.
            _initialized = true;

            _dictionary = new Dictionary<EImage, string>()
            {
                { EImage.SmallLogo, "oblelin_logo.png" },
                { EImage.MenuFeatures, "menu_features.png" },
                { EImage.MenuInterviews, "menu_interviews.png" },
                { EImage.MenuMatches, "menu_matches.png" },
                { EImage.MenuMore, "menu_more.png" },
                { EImage.MenuMostRecent, "menu_most_recent.png" },
                { EImage.SmallPlayIcon, "small_play_icon.png" },
                { EImage.TimeIcon, "time_icon.png" },
                { EImage.BackIcon, "back_icon.png" },
                { EImage.BurgerIcon, "burger_icon.png" },
                { EImage.CloseIcon, "close_icon.png" },
                { EImage.LogoBig, "logo_big.png" },
                { EImage.ClockIcon, "clock_icon.png" },
                { EImage.NextIcon, "next_icon.png" }
            };

            // LoginBackground is added per platform after the shared entries. On a platform other
            // than iOS or Android it is absent, and looking it up throws KeyNotFoundException.
            if (Device.RuntimePlatform == "iOS")
            {
                _dictionary.Add(EImage.LoginBackground, "login_background.png");
            }
            else if (Device.RuntimePlatform == "Android")
            {
                //Android Pngs don't work for some reason so we have to use a jpg
                _dictionary.Add(EImage.LoginBackground, "login_background.jpg");
            }
        }

        public static string GetImageSource(EImage image)
        {
            if(!_initialized)
            {
                Init();
            }

            // An EImage with no entry throws KeyNotFoundException from the indexer.
            return _dictionary[image];
        }

    }
}
