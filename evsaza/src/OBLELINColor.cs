/*
 * Defines the app's shared colours as fixed RGB values for views to read; MenuButtonRed fills the
 * home-screen button background.
 */
using Xamarin.Forms;

namespace evsaza
{
    public static class OBLELINColor
    {
        public static readonly Color PrimaryBlue = Color.FromRgb(13, 33, 46);
        public static readonly Color Red = Color.FromRgb(220, 25, 20);
        public static readonly Color DarkRed = Color.FromRgb(150, 31, 34);
        public static readonly Color SpasticRed = Color.FromRgb(198, 36, 38);
        public static readonly Color ButtonColor = Color.FromRgb(189, 154, 98);
        public static readonly Color MenuButtonRed = Color.FromRgb(189, 15, 16);

    }
}
