/*
 * Plain holder pairing a tinted image with a label; it has no behaviour of its own.
 */
using Plugin.CrossPlatformTintedImage.Abstractions;
using Xamarin.Forms;

namespace evsaza
{
    public class FooterButton
    {
        public TintedImage Image { get; set; }
        public Label Label { get; set; }
    }
}
