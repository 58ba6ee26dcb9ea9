// Resource ids as Debian's aapt assigns them to Resources/ (layout file names lower-cased, as the
// Xamarin.Android build passes them):
//   aapt package -M Properties/AndroidManifest.xml -S <Resources> -I /usr/share/android-framework-res/framework-res.apk -J <out>

namespace evsaza.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }
    }
}
