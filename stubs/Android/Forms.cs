// Stand-in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity, Forms.Init, AppLinks): a
// headless Xamarin.Forms platform for Mono. Forms.Init installs platform services that run work and
// timers on the app's main thread, a ticker for animations, a 640x360 landscape phone screen, and
// lays pages out on it and sends Appearing/Disappearing as they come and go, as renderers do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Activity = Android.App.Activity;
using Intent = Android.Content.Intent;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static string[] _flags = new string[0];

        public static Context Context { get; private set; }

        public static void SetFlags(params string[] flags) => _flags = flags;

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.SetFlags(_flags);
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Device.Info = new Platform.Android.ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(null);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResources>();
            MainThread.AfterWork = Platform.Android.ShownPages.Update;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application _application;
        bool _asleep;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        // The application runs and starts; a link the activity was started with reaches it then.
        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.SendStart();
            CheckForAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_asleep) return;
            _asleep = false;
            _application?.SendResume();
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_asleep) return;
            _asleep = true;
            _application?.SendSleep();
        }

        // The back key closes an open menu drawer, else goes to the application's page; unhandled,
        // the activity finishes.
        public override void OnBackPressed()
        {
            if (_application?.MainPage is FlyoutPage flyout && flyout.IsPresented && flyout.CanChangeIsPresented)
                flyout.IsPresented = false;
            else if (_application?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && intent.Data != null)
                _application?.SendOnAppLinkRequestReceived(new Uri(intent.Data.ToString()));
        }
    }

    class PlatformServices : IPlatformServices
    {
        // The last URI the app asked the system to open.
        internal static Uri OpenedUri;

        static MainThread Main => MainThread.Current;

        public bool IsInvokeRequired => Main?.IsCurrent != true;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Main?.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => Main?.StartTimer(interval, callback);
        public Ticker CreateTicker() => new MainThreadTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Color GetNamedColor(string name) => Color.Default;

        // Android's sizes in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return useOldSizes ? 9 : 10;
                case NamedSize.Small: return useOldSizes ? 12 : 14;
                case NamedSize.Medium: return useOldSizes ? 14 : 17;
                case NamedSize.Large: return useOldSizes ? 18 : 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        // A rough size: a text at 8 by 20 dp a character, anything else 40 by 40.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string;
            var size = text == null ? new Size(40, 40) : new Size(Math.Min(widthConstraint, 8 * text.Length + 8), 20);
            return new SizeRequest(size);
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new WebClient()) return new MemoryStream(await client.DownloadDataTaskAsync(uri));
        }

        // The app's own files (UriImageSource keeps its cache there): a folder in the Personal folder.
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage();

        public void OpenUriAction(Uri uri) => OpenedUri = uri;

        public void QuitApplication() => global::Android.App.AndroidSystem.Activity?.Finish();
    }

    class IsolatedStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".isolated", path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTime(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // Frames every 16 ms on the main thread while an animation runs.
    class MainThreadTicker : Ticker
    {
        object _timer;

        // The main thread counts each animation while it runs (a marquee that runs on does not
        // hide the ones that start after it). One longer than the 5 s the main thread waits for
        // at most (Xamarin.Forms' internal Tweener says how long) is not counted at all.
        public override int Insert(Func<long, bool> timeout)
        {
            var tweener = timeout.Target;
            if (tweener?.GetType().GetProperty("Length")?.GetValue(tweener) is uint length && length > 5000)
                return base.Insert(timeout);
            var main = MainThread.Current;
            var handle = 0;
            handle = base.Insert(step =>
            {
                var more = timeout(step);
                if (!more) main?.AnimationEnded(handle);
                return more;
            });
            main?.AnimationStarted(handle);
            return handle;
        }

        public override void Remove(int handle)
        {
            MainThread.Current?.AnimationEnded(handle);
            base.Remove(handle);
        }

        protected override void EnableTimer() => _timer = MainThread.Current?.StartTimer(TimeSpan.FromMilliseconds(16), () => { SendSignals(); return true; }, ticker: true);

        protected override void DisableTimer()
        {
            if (_timer != null) MainThread.Current?.Cancel(_timer);
            _timer = null;
        }
    }

    class ScreenInfo : DeviceInfo
    {
        public ScreenInfo() => CurrentOrientation = DeviceOrientation.Landscape;

        public override Size PixelScreenSize => new Size(1920, 1080);
        public override Size ScaledScreenSize => new Size(640, 360);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    // The pages on screen get Appearing when they come and Disappearing when they go.
    static class ShownPages
    {
        static List<Page> _shown = new List<Page>();

        internal static void Update()
        {
            var now = new List<Page>();
            Collect(Application.Current?.MainPage, now);
            var gone = _shown.Except(now).Reverse().ToList();
            var come = now.Except(_shown).ToList();
            _shown = now;
            foreach (var page in gone) page.SendDisappearing();
            // A page that comes gets renderers (its elements, and those added later, are platform
            // enabled) and is laid out on the screen.
            foreach (var page in come)
            {
                if (!Rendered.TryGetValue(page, out _))
                {
                    Rendered.Add(page, null);
                    page.DescendantAdded += (sender, e) => Render(e.Element);
                }
                Render(page);
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            }
            foreach (var page in come) page.SendAppearing();
        }

        static readonly ConditionalWeakTable<Page, object> Rendered = new ConditionalWeakTable<Page, object>();

        static void Render(Element element)
        {
            if (element is VisualElement visual) visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList()) Render(child);
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null) return;
            pages.Add(page);
            switch (page)
            {
                case FlyoutPage fp:
                    if (fp.IsPresented) Collect(fp.Flyout, pages);
                    Collect(fp.Detail, pages);
                    break;
                case IPageContainer<Page> container:
                    Collect(container.CurrentPage, pages);
                    break;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    public static class AndroidAppLinks
    {
        // Links reach the application when the activity loads it or gets a new intent.
        public static void Init(Activity activity) { }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // Popups need no native renderer here: the launcher shows Rg's popup stack.
        public static void Init(Context context, Bundle bundle) { }
    }
}

namespace FFImageLoading.Forms.Droid
{
    public static class CachedImageRenderer
    {
        // Images need no native renderer here.
        public static void Init(bool? enableFastRenderer) { }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        // Nothing of Essentials here needs the activity, and no permission request is ever pending.
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public static class Resolver
    {
        static IResolver _resolver;

        public static void SetResolver(IResolver resolver)
        {
            if (_resolver != null) throw new InvalidOperationException("Resolver can only be set once.");
            _resolver = resolver;
        }

        public static void ResetResolver() => _resolver = null;
    }

    public class SimpleContainer
    {
        readonly Dictionary<Type, Func<IResolver, object>> _factories = new Dictionary<Type, Func<IResolver, object>>();

        public SimpleContainer Register<T>(Func<IResolver, T> func) where T : class
        {
            _factories[typeof(T)] = func;
            return this;
        }

        public IResolver GetResolver() => new SimpleResolver(this);

        class SimpleResolver : IResolver
        {
            readonly SimpleContainer _container;

            public SimpleResolver(SimpleContainer container) => _container = container;

            public T Resolve<T>() where T : class => _container._factories.TryGetValue(typeof(T), out var f) ? (T)f(this) : null;
        }
    }
}

namespace XLabs.Platform.Device
{
    public interface IDisplay { }

    public interface IDevice
    {
        IDisplay Display { get; }
    }

    public class AndroidDevice : IDevice
    {
        public static IDevice CurrentDevice { get; } = new AndroidDevice();

        public IDisplay Display { get; } = new AndroidDisplay();

        class AndroidDisplay : IDisplay { }
    }
}

namespace XLabs.Forms.Services
{
    public interface IFontManager { }

    public class FontManager : IFontManager
    {
        readonly XLabs.Platform.Device.IDisplay _display;

        public FontManager(XLabs.Platform.Device.IDisplay display) => _display = display;
    }
}
