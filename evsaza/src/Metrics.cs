/*
 * Keeps process-wide screen dimensions in both raw pixels and density-independent units, with
 * integer half, third and quarter fractions computed on each read. Init must run first: until then
 * every size reads 0.
 */
using Xamarin.Forms;

namespace evsaza
{
    public static class Metrics
    {
        public static int ScreenWidthPx
        {
            get;
            private set;
        }

        public static int ScreenHeightPx
        {
            get;
            private set;
        }

        public static int ScreenWidthDp
        {
            get;
            private set;
        }

        public static int ScreenHeightDp
        {
            get;
            private set;
        }

        public static float ScaleFactor
        {
            get;
            private set;
        }

        /// <summary>
        /// The fractions use integer division and truncate, so a 411 dp width gives 205 as its half
        /// and 137 as its third.
        /// </summary>
        public static int HalfScreenWidthPx
        {
            get { return ScreenWidthPx / 2; }
        }

        public static int HalfScreenHeightPx
        {
            get { return ScreenHeightPx / 2; }
        }

        public static int HalfScreenWidthDp
        {
            get { return ScreenWidthDp / 2; }
        }

        public static int HalfScreenHeightDp
        {
            get { return ScreenHeightDp / 2; }
        }

        public static int ThirdScreenWidthPx
        {
            get { return ScreenWidthPx / 3; }
        }

        public static int ThirdScreenHeightPx
        {
            get { return ScreenHeightPx / 3; }
        }

        public static int ThirdScreenWidthDp
        {
            get { return ScreenWidthDp / 3; }
        }

        public static int ThirdScreenHeightDp
        {
            get { return ScreenHeightDp / 3; }
        }

        public static int QuarterScreenWidthPx
        {
            get { return ScreenWidthPx / 4; }
        }

        public static int QuarterScreenHeightPx
        {
            get { return ScreenHeightPx / 4; }
        }

        public static int QuarterScreenWidthDp
        {
            get { return ScreenWidthDp / 4; }
        }

        public static int QuarterScreenHeightDp
        {
            get { return ScreenHeightDp / 4; }
        }

        /// <summary>
        /// ScaleFactor is stored before the dp conversions because Px2Dp reads it. For example,
        /// 1080 px at scale 2.625 gives 411 dp.
        /// </summary>
        public static void Init(int screenWidthInPixels, int screenHeightInPixels, float scaleFactor)
        {
            ScreenWidthPx = screenWidthInPixels;
            ScreenHeightPx = screenHeightInPixels;
            ScaleFactor = scaleFactor;
            ScreenWidthDp = Px2Dp(screenWidthInPixels);
            ScreenHeightDp = Px2Dp(screenHeightInPixels);
        }

        /// <summary>
        /// The cast truncates toward zero, so 1080 / 2.625 = 411.43 becomes 411.
        /// </summary>
        public static int Px2Dp(int pixels)
        {
            return (int)(pixels / ScaleFactor);
        }

        /// <summary>
        /// This also truncates, so converting 411 dp back at scale 2.625 gives 1078 px rather than
        /// the original 1080.
        /// </summary>
        public static int Dp2Px(int dp)
        {
            return (int)(dp * ScaleFactor);
        }
    }
}
