/*
 * Screen sections numbered 0 to 4 in declaration order, starting with StatusBar.
 */
namespace evsaza
{
    public enum ELayoutIndex
    {
        StatusBar,
        Logo,
        TitleBar,
        Content,
        FooterMenu
    }
}
