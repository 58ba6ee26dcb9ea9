// Stand-in of Android's launcher: it does Android's part of starting the app and no more. It finds
// the activity marked MainLauncher in the app assembly given, creates it and calls its OnCreate,
// then prints the screen after the start and after each command, once the app has settled.
// Commands, one a line: tap N | tap TEXT | type PLACEHOLDER = TEXT | back. End of input ends it.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Xamarin.Forms;

namespace Launcher
{
    public static class Program
    {
        static readonly TimeSpan QuietTime = TimeSpan.FromMilliseconds(250);
        static readonly TimeSpan SettleTimeout = TimeSpan.FromSeconds(30);

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Launcher APP_ASSEMBLY.dll");
                return 2;
            }
            // Like an installed package, the app brings its own assemblies beside it.
            string appPath = System.IO.Path.GetFullPath(args[0]);
            string appFolder = System.IO.Path.GetDirectoryName(appPath);
            System.Runtime.Loader.AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                string file = System.IO.Path.Combine(appFolder, name.Name + ".dll");
                return System.IO.File.Exists(file) ? context.LoadFromAssemblyPath(file) : null;
            };
            var assembly = Assembly.LoadFrom(appPath);
            // Single throws unless exactly one type is marked MainLauncher, whereas Android lists
            // each launcher activity of an app as its own entry.
            var activityType = assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            Activity activity = null;
            Looper.Send(() =>
            {
                activity = (Activity)Activator.CreateInstance(activityType);
                activity.PerformCreate(null);
            });

            var screen = Show(activity);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Screen current = screen;
                Looper.Send(() => Run(activity, current, line));
                screen = Show(activity);
            }
            return 0;
        }

        static Screen Show(Activity activity)
        {
            Looper.WaitUntilSettled(QuietTime, SettleTimeout);
            Screen screen = null;
            Looper.Send(() =>
            {
                var metrics = activity.Resources.DisplayMetrics;
                screen = new Screen(Application.Current?.MainPage, metrics.WidthPixels, metrics.HeightPixels);
                Console.Write(screen.Text);
                if (Forms.PendingAlert != null)
                {
                    var alert = Forms.PendingAlert;
                    Console.WriteLine($"alert: {alert.Title}: {alert.Message} " + string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"[{b}]")));
                }
                Console.WriteLine("--- end ---");
            });
            return screen;
        }

        static void Run(Activity activity, Screen screen, string line)
        {
            var alert = Forms.PendingAlert;
            if (line == "back")
            {
                if (alert != null)
                {
                    Answer(alert, false);
                }
                else
                {
                    activity.OnBackPressed();
                }
            }
            else if (line.StartsWith("tap ") && alert != null)
            {
                string button = line.Substring(4).Trim();
                if (button == alert.Accept || button == alert.Cancel)
                {
                    Answer(alert, button == alert.Accept);
                }
                else
                {
                    Console.WriteLine("the alert waits for one of its buttons");
                }
            }
            else if (line.StartsWith("tap "))
            {
                string what = line.Substring(4).Trim();
                if (!screen.Tap(what))
                {
                    Console.WriteLine($"nothing to tap: {what}");
                }
            }
            else if (line.StartsWith("type ") && line.Contains(" = "))
            {
                int split = line.IndexOf(" = ");
                string placeholder = line.Substring(5, split - 5).Trim();
                if (!screen.Type(placeholder, line.Substring(split + 3)))
                {
                    Console.WriteLine($"no entry: {placeholder}");
                }
            }
            else
            {
                Console.WriteLine("commands: tap N | tap TEXT | type PLACEHOLDER = TEXT | back");
            }
        }

        static void Answer(Xamarin.Forms.Internals.AlertArguments alert, bool accept)
        {
            Forms.PendingAlert = null;
            alert.SetResult(accept);
        }
    }
}
