/*
 * ScrollView subclass with a Bounces flag, true by default, that this class only stores.
 */
using Xamarin.Forms;

namespace evsaza
{
    public class CustomScrollView : ScrollView
    {
        public bool Bounces { get; set; } = true;
    }
}
