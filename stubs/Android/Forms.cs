// Plain stand-in of Xamarin.Forms' Android platform (Forms.Init, FormsAppCompatActivity): it does
// the host's part without a device: the main thread, timers and animations (each finished on its
// next frame), links (printed as "opens URL"), the app's private storage and Application.Properties
// kept there, and alerts, which wait for the user's answer in PendingAlert.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum AndroidTitleBarVisibility
    {
        Default,
        Never
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// The app's private storage: a folder in the user's local application data.
        /// </summary>
        public static string StorageFolder { get; private set; }

        /// <summary>
        /// The alert the app shows, until the user answers it with SetResult.
        /// </summary>
        public static AlertArguments PendingAlert { get; set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            StorageFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), activity.GetType().Assembly.GetName().Name);
            Directory.CreateDirectory(StorageFolder);

            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            MessagingCenter.Subscribe<Page, AlertArguments>(activity, Page.AlertSignalName, (page, alert) => PendingAlert = alert);
        }

        public static void SetTitleBarVisibility(Android.App.Activity activity, AndroidTitleBarVisibility visibility)
        {
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.IsMainThread;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Looper.Post(action);
            public Ticker CreateTicker() => new FrameTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new StorageFolderFile();
            public void OpenUriAction(Uri uri) => Console.WriteLine("opens URL " + uri);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => Looper.StartTimer(interval, callback);
            public void QuitApplication() => Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }

        /// <summary>
        /// No frames are drawn: while animations run, each turn of the main thread is one frame
        /// that moves time past any animation's length, so each animation finishes on its next
        /// frame, after the work already posted, as it finishes later on a device.
        /// </summary>
        class FrameTicker : Ticker
        {
            const int FrameStepMs = 10000;
            bool _enabled;
            bool _framePosted;

            protected override void EnableTimer()
            {
                _enabled = true;
                PostFrame();
            }

            protected override void DisableTimer()
            {
                _enabled = false;
            }

            void PostFrame()
            {
                if (_framePosted) { return; }
                _framePosted = true;
                Looper.Post(() =>
                {
                    _framePosted = false;
                    if (!_enabled) { return; }
                    SendSignals(FrameStepMs);
                    if (_enabled) { PostFrame(); }
                });
            }
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Keeps Application.Properties in the private storage.
        /// </summary>
        class Deserializer : IDeserializer
        {
            static string PropertyStore => Path.Combine(StorageFolder, "PropertyStore.forms");
            static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(PropertyStore))
                {
                    return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
                }
                using (var stream = File.OpenRead(PropertyStore))
                {
                    return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)Serializer.ReadObject(stream));
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                using (var stream = File.Create(PropertyStore))
                {
                    Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                }
                return Task.CompletedTask;
            }
        }

        class StorageFolderFile : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(StorageFolder, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>
        /// Shows the app's page, whose alerts then reach the host, and starts the app as Android's
        /// start does.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            ((IVisualElementController)application.MainPage).IsPlatformEnabled = true;
            application.SendStart();
        }
    }
}
