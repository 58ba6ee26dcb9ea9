/*
 * Android launch activity that hosts the shared Forms App. Before base setup it subscribes to
 * three VideoView messages, so the player can trigger back navigation or switch between portrait
 * and landscape. It then sets up Forms and plugins, passes display metrics to shared code and
 * loads a single App instance. Back presses go to the App first, and if it does not handle them,
 * the activity ends and the process is killed. OnDestroy removes the subscriptions.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Content.Res;
using Android.Graphics;
using Xamarin.Forms;
using Octane.Xamarin.Forms.VideoPlayer.Android;
using Plugin.CrossPlatformTintedImage.Android;

namespace evsaza.Droid
{

    [Activity(Label = "Stream TV", Icon = "@drawable/icon", Theme = "@style/splashscreen", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        App _app;
        protected override void OnCreate(Bundle bundle)
        {

            // Each handler ignores the sending VideoView and acts only on this activity.
            MessagingCenter.Subscribe<VideoView>(this, "backPressed", (sender) =>
            {
                OnBackPressed();
            });
            MessagingCenter.Subscribe<VideoView>(this, "setPortrait", (sender) =>
            {
                // Setting RequestedOrientation replaces the portrait lock from the attribute until
                // another message sets it again.
                RequestedOrientation = ScreenOrientation.Portrait;
            });
            MessagingCenter.Subscribe<VideoView>(this, "setLandscape", (sender) =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            });

            // Both layouts are assigned before base.OnCreate, where FormsAppCompatActivity reads
            // them to build the tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);//hide status bar
            Window.ClearFlags(WindowManagerFlags.Fullscreen);
            Forms.Init(this, bundle);
            global::Xamarin.Forms.Forms.SetTitleBarVisibility(this, Xamarin.Forms.AndroidTitleBarVisibility.Never);
            FormsVideoPlayer.Init("VIDEO_PLAYER_LICENSE_KEY");
            TintedImageRenderer.Init();
            
            // Passes the current display's width and height in pixels, plus its density factor, to
            // shared code.
            Metrics.Init(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.Density);
            // Keeps the existing App if this field is already set.
            if (_app == null)
                _app = new App();
            try
            {
                LoadApplication(_app);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A recreated activity subscribes again, so this one lets go of the messages here.
        /// </summary>
        protected override void OnDestroy()
        {
            MessagingCenter.Unsubscribe<VideoView>(this, "backPressed");
            MessagingCenter.Unsubscribe<VideoView>(this, "setPortrait");
            MessagingCenter.Unsubscribe<VideoView>(this, "setLandscape");
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            try
            {
                // Only when HandleHardwareBack returns false does the default back run, the App
                // reference get dropped and the process end, so the next launch starts from a new
                // process.
                if (!_app.HandleHardwareBack())
                {
                    base.OnBackPressed();
                    _app = null;
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
