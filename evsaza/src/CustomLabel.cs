/*
 * Label subclass adding line-spacing, line-height and line-limit properties that this class only
 * stores.
 */
using Xamarin.Forms;

namespace evsaza
{
    public class CustomLabel : Label
    {
        public double VerticalLineSpacing { get; set; }
        public float LineHeight { get; set; }

        public int MaxLines { get; set; }
    }
}
