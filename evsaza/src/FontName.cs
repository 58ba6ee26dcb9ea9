/*
 * Keys for the app's fonts; the default value, 0, is MontserratMedium.
 */
namespace evsaza
{
    public enum FontName
    {
        MontserratMedium,
        TekoMedium,
        TekoBold,
        TekoRegular,
        TekoSemiBold,
        MontserratLight,
        MontserratRegular
    }
}
