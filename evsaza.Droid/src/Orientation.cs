/*
 * Registers, through the Dependency attribute, the Android IOrientation service that shared code
 * gets from DependencyService; each call locks the current activity's orientation.
 */
using Android.App;
using Android.Content.PM;
using Xamarin.Forms;

[assembly: Dependency(typeof(evsaza.Droid.Orientation))]
namespace evsaza.Droid
{
    /// <summary>
    /// Turns the running activity, as MainActivity's setLandscape/setPortrait handlers do.
    /// </summary>
    public class Orientation : IOrientation
    {
        /// <summary>
        /// Forms.Context must be an Activity, or the cast throws InvalidCastException.
        /// </summary>
        public void SetPortrait()
        {
            ((Activity)Forms.Context).RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void SetLandscape()
        {
            ((Activity)Forms.Context).RequestedOrientation = ScreenOrientation.Landscape;
        }
    }
}
