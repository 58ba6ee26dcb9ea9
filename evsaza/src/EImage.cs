/*
 * Names the image assets by key. Values follow declaration order from 0, so inserting a member
 * shifts every value after it.
 */
namespace evsaza
{
    public enum EImage
    {
        SmallLogo,
        MenuFeatures,
        MenuInterviews,
        MenuMatches,
        MenuMore,
        MenuMostRecent,
        SmallPlayIcon,
        TimeIcon,
        BackIcon,
        BurgerIcon,
        CloseIcon,
        LoginBackground,
        LogoBig,
        ClockIcon,
        NextIcon,
    }
}
