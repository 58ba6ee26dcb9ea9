/*
 * Maps each FontName to the platform-specific font string Xamarin.Forms expects. Init builds the
 * table once from Device.RuntimePlatform, and GetFont reads it. Init must run before any call to
 * GetFont.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace evsaza
{
    public static class OBLELINFonts
    {
        static Dictionary<FontName, string> _fontDictionary;
  
        public static void Init()
        {
            if(Device.RuntimePlatform == "Android")
            {
                // Android entries take the form file#family, naming the bundled font file and the
                // family inside it, e.g. Teko-Medium.ttf#Teko-Medium.
                _fontDictionary = new Dictionary<FontName, string>()
                {
                    {FontName.MontserratMedium, "Montserrat-Medium.ttf#Montserrat-Medium" },
                    {FontName.TekoMedium, "Teko-Medium.ttf#Teko-Medium" },
                    {FontName.TekoBold, "Teko-Bold.ttf#Teko-Bold" },
                    {FontName.TekoRegular, "Teko-Regular.ttf#Teko-Regular" },
                    {FontName.TekoSemiBold, "Teko-SemiBold.ttf#Teko-SemiBold" },
                    {FontName.MontserratLight, "Montserrat-Light.ttf#Montserrat-Light" },
                    {FontName.MontserratRegular, "Montserrat-Regular.ttf#Montserrat-Regular" }
                };
            }
            else if(Device.RuntimePlatform == "iOS")
            {
                // iOS names a font by its family alone, so the same seven keys map to the part
                // after the #.
                _fontDictionary = new Dictionary<FontName, string>()
                {
                    { FontName.MontserratMedium, "Montserrat-Medium" },
                    {FontName.TekoMedium, "Teko-Medium" },
                    {FontName.TekoBold, "Teko-Bold" },
                    {FontName.TekoRegular, "Teko-Regular" },
                    {FontName.TekoSemiBold, "Teko-SemiBold" },
                    {FontName.MontserratLight, "Montserrat-Light" },
                    {FontName.MontserratRegular, "Montserrat-Regular" }
                };
            }
        }

        public static string GetFont(FontName oblelinFont)
        {
            // A FontName missing from the table throws KeyNotFoundException, and each call to Init
            // rebuilds the table instead of reusing it.
            return _fontDictionary[oblelinFont];
        }
    }
}
