// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and FormsApplicationActivity, which set
// up Xamarin.Forms on the phone (UI thread dispatch, timers, the animation ticker, links handed
// to the phone, screen, system styles, the app's exported renderers and effects), and the base
// types of renderers and effects. Nothing draws here: renderers and effects are never attached.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static bool isInitialized;

        /// <summary>The activity that called Init last.</summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (isInitialized)
                return;
            isInitialized = true;
            // The idiom is always phone here. Xamarin.Forms picks tablet when the smallest screen
            // side is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new AndroidSystemResourcesProvider());
            // Only ExportRenderer attributes are registered here. Xamarin.Forms also registers
            // exported cells and image source handlers, so lookups of those find nothing here.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.Views;
    using global::Android.Widget;

    public class FormsApplicationActivity : Activity
    {
        /// <summary>
        /// Makes the application current and shows its pages: each page it has or gets is
        /// platform enabled (Forms hands alerts to the platform only then).
        /// </summary>
        public void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            application.DescendantAdded += (s, e) => Enable(e.Element);
            application.ModalPushed += (s, e) => Enable(e.Modal);
            if (application.MainPage != null)
                Enable(application.MainPage);
        }

        private static void Enable(Element element)
        {
            foreach (Element page in new[] { element }.Concat(element.Descendants()).Where(d => d is Page))
                ((Page)page).IsPlatformEnabled = true;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
    }

    public class VisualElementRenderer<TElement> : ViewGroup where TElement : VisualElement
    {
        public VisualElementRenderer() : base(Forms.Context)
        {
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : Xamarin.Forms.View where TNativeView : global::Android.Views.View
    {
    }

    public class ImageRenderer : ViewRenderer<Image, ImageView>
    {
    }

    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    internal class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Phone.IsUiThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always light here, whatever the phone's dark theme setting. Xamarin.Forms
        /// reads that setting from the UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Phone.Post(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's text sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>The app names no platform colours.</summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AndroidIsolatedStorageFile(IsolatedStorageFile.GetUserStoreForApplication());

        public void OpenUriAction(Uri uri) => Phone.OpenUri(uri);

        /// <summary>Posts the callback to the UI thread after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>An Android app is not asked to quit; the user leaves it.</summary>
        public void QuitApplication()
        {
        }

        /// <summary>No native view is realized here.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(-1, -1));
    }

    /// <summary>The animation clock: about 60 frames a second on the UI thread while animations run.</summary>
    internal class AndroidTicker : Ticker
    {
        private Timer timer;
        private int framePending;

        protected override void EnableTimer()
        {
            timer = new Timer(_ =>
            {
                // A 16 ms timer stands in for the display's frame callback. While one frame is
                // still waiting on the UI thread, later ticks are dropped, not queued.
                if (Interlocked.Exchange(ref framePending, 1) == 0)
                    Phone.Post(() => { framePending = 0; SendSignals(); });
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal class AndroidDeviceInfo : DeviceInfo
    {
        private static readonly global::Android.Util.DisplayMetrics metrics = global::Android.Content.Res.Resources.System.DisplayMetrics;

        public AndroidDeviceInfo()
        {
            // The orientation stays portrait here. Xamarin.Forms updates it as the phone turns.
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

        /// <summary>
        /// With the fixed 1080 by 1920 pixels at density 3, this gives 360 by 640.
        /// </summary>
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

        public override double ScalingFactor => metrics.Density;
    }

    /// <summary>The styles Device.Styles names, at Android's text sizes.</summary>
    internal class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            var sizes = new Dictionary<string, NamedSize>
            {
                [Device.Styles.TitleStyleKey] = NamedSize.Title,
                [Device.Styles.SubtitleStyleKey] = NamedSize.Subtitle,
                [Device.Styles.BodyStyleKey] = NamedSize.Body,
                [Device.Styles.ListItemTextStyleKey] = NamedSize.Medium,
                [Device.Styles.ListItemDetailTextStyleKey] = NamedSize.Small,
                [Device.Styles.CaptionStyleKey] = NamedSize.Caption,
            };
            // Each style only sets a label's font size from GetNamedSize, for example 24 for the
            // title style. Xamarin.Forms builds these styles from the Android theme's text
            // appearances instead.
            foreach (var pair in sizes)
                resources[pair.Key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(pair.Value, typeof(Label)) } } };
            return resources;
        }
    }

    /// <summary>The app's isolated storage, under its private folder.</summary>
    internal class AndroidIsolatedStorageFile : IIsolatedStorageFile
    {
        private readonly IsolatedStorageFile store;

        public AndroidIsolatedStorageFile(IsolatedStorageFile store)
        {
            this.store = store;
        }

        public Task CreateDirectoryAsync(string path)
        {
            store.CreateDirectory(path);
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(store.DirectoryExists(path));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(store.FileExists(path));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(store.GetLastWriteTime(path));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(store.OpenFile(path, mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(store.OpenFile(path, mode, access, share));
    }
}
