/*
 * Chooses whether a divider runs horizontally or vertically.
 */
namespace evsaza
{
    public enum DividerType
    {
        Horizontal,
        Vertical
    }
}
