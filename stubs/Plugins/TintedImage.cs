// Stand-in for Plugin.CrossPlatformTintedImage (not served by NuGet here): an Image with a bindable
// TintColor; no platform renderer draws the tint.
using Xamarin.Forms;

namespace Plugin.CrossPlatformTintedImage.Abstractions
{
    public class TintedImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedImage), Color.Transparent);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
    }
}

namespace Plugin.CrossPlatformTintedImage.Android
{
    public static class TintedImageRenderer
    {
        /// <summary>
        /// Registers the Android renderer in the real plugin; there is no renderer here.
        /// </summary>
        public static void Init()
        {
        }
    }
}
