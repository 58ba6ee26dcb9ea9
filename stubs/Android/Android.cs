// Plain stand-in of the Android types MainActivity uses: no device exists here. The activity's
// orientation is printed when it changes; KillProcess ends this process.
using System;
using System.Reflection;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
    }

    public class Activity : Content.Context
    {
        ScreenOrientation _requestedOrientation;

        public Window Window { get; } = new Window();
        public Resources Resources { get; } = new Resources();

        public ScreenOrientation RequestedOrientation
        {
            get { return _requestedOrientation; }
            set
            {
                if (value == _requestedOrientation) { return; }
                _requestedOrientation = value;
                Console.WriteLine("orientation: " + value);
            }
        }

        /// <summary>
        /// Android's part of starting the activity: the manifest's orientation, then OnCreate.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            _requestedOrientation = GetType().GetCustomAttribute<ActivityAttribute>()?.ScreenOrientation ?? ScreenOrientation.Unspecified;
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Android finishes the activity here; nothing is left to show after it.
        /// </summary>
        public virtual void OnBackPressed()
        {
        }
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// A phone's screen: 1080 x 1920 px at density 2.75.
        /// </summary>
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 2.75f };
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return Environment.ProcessId;
        }

        public static void KillProcess(int pid)
        {
            Console.Out.Flush();
            Environment.Exit(0);
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }

    public class Window
    {
        WindowManagerFlags _flags;

        public void AddFlags(WindowManagerFlags flags)
        {
            _flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            _flags &= ~flags;
        }
    }
}

namespace Android.Runtime
{
    // MainActivity names this namespace in a using line and uses nothing of it.
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Graphics
{
    // MainActivity names this namespace in a using line and uses nothing of it.
    internal static class NamespaceMarker
    {
    }
}
