// Stand-in for Mono.Android's Android.App: activities, services, the application context, the
// manifest attributes, notifications and the activity manager, as NorroTo.App.Droid uses them.
// AndroidSystem plays the system's side: it runs activity lifecycles, starts services and keeps
// posted notifications, on the app's main thread.
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool HardwareAccelerated { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Activity : ContextWrapper
    {
        internal bool Started, Resumed, Finished;

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnUserInteraction() { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// When no main thread is current, the call does nothing; Android's finish always ends the
        /// activity.
        /// </summary>
        public void Finish() => MainThread.Current?.Post(() => AndroidSystem.Finish(this));

        // The system's calls. The state changes before the callback, as the activity manager's do.
        internal void Create() => OnCreate(null);
        internal void Start(bool restart)
        {
            if (restart) OnRestart();
            Started = true;
            OnStart();
        }
        internal void Resume()
        {
            Resumed = true;
            OnResume();
        }
        internal void Pause()
        {
            Resumed = false;
            OnPause();
        }
        internal void Stop()
        {
            Started = false;
            OnStop();
        }
        internal void Destroy()
        {
            Finished = true;
            OnDestroy();
        }
        internal void NewIntent(Intent intent) => OnNewIntent(intent);
        internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();

        public static Context Context => Instance;
    }

    /// <summary>
    /// This stub has no lifecycle callbacks; Android's Service has OnCreate, OnStartCommand and
    /// OnBind, which the system calls.
    /// </summary>
    public class Service : ContextWrapper { }

    public enum Importance { Foreground = 100, Background = 400 }

    public class ActivityManager : Java.Lang.Object
    {
        // The app's one process: in the foreground while its activity is resumed.
        public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo>
        {
            new RunningAppProcessInfo
            {
                // Only foreground or background is reported; Android also reports levels in
                // between, such as visible or service.
                Importance = AndroidSystem.Activity?.Resumed == true ? Importance.Foreground : Importance.Background,
                PkgList = new[] { AndroidSystem.PackageName },
            },
        };

        // The app's own task, while it has an activity.
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum) =>
            AndroidSystem.Activity == null ? new List<RunningTaskInfo>() : new List<RunningTaskInfo>
            {
                new RunningTaskInfo { TopActivity = new ComponentName(AndroidSystem.PackageName, AndroidSystem.Activity.GetType().FullName) },
            }.Take(maxNum).ToList();

        public class RunningAppProcessInfo
        {
            public Importance Importance { get; internal set; }
            public string[] PkgList { get; internal set; }
        }

        public class RunningTaskInfo
        {
            public ComponentName TopActivity { get; internal set; }
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 1073741824, UpdateCurrent = 134217728 }

    public class PendingIntent
    {
        readonly Intent _intent;
        readonly PendingIntentFlags _flags;
        bool _sent;

        PendingIntent(Intent intent, PendingIntentFlags flags)
        {
            _intent = intent;
            _flags = flags;
        }

        /// <summary>
        /// The context and request code are ignored and each call makes a separate object, so
        /// UpdateCurrent does nothing; on Android, pending intents with matching intents and
        /// request codes are shared, and UpdateCurrent replaces the extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent, flags);

        // Starts the activity as its sender would; a one-shot intent works once.
        internal void Send()
        {
            if (_sent && _flags.HasFlag(PendingIntentFlags.OneShot)) return;
            _sent = true;
            AndroidSystem.StartActivity(_intent);
        }
    }

    public class Notification
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;
        internal bool AutoCancel;
    }

    public class NotificationManager
    {
        static readonly NotificationManager Instance = new NotificationManager();

        public static NotificationManager FromContext(Context context) => Instance;

        // A notification replaces the one posted with the same id.
        public void Notify(int id, Notification notification)
        {
            lock (AndroidSystem.Notifications)
            {
                AndroidSystem.Notifications.RemoveAll(n => n.Key == id);
                AndroidSystem.Notifications.Insert(0, new KeyValuePair<int, Notification>(id, notification));
            }
        }
    }

    // The system's side of the app's process.
    internal static class AndroidSystem
    {
        internal static Activity Activity;
        internal static string PackageName = "app";
        // Posted notifications, newest first.
        internal static readonly List<KeyValuePair<int, Notification>> Notifications = new List<KeyValuePair<int, Notification>>();
        static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        internal static Action OnKill;

        // A new activity: created, started and resumed.
        internal static void Launch(Intent intent)
        {
            // Only one activity exists at a time, so the old one is finished; Android keeps it on
            // the back stack below the new one.
            if (Activity != null) Finish(Activity);
            var activity = (Activity)System.Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            // The package name comes from the activity's namespace, not from a manifest as on
            // Android.
            PackageName = intent.Component.Namespace.ToLowerInvariant();
            Activity = activity;
            activity.Create();
            activity.Start(false);
            activity.Resume();
        }

        // An intent for the running activity's class reaches it as a new intent (it is brought to the
        // front first); otherwise a new activity starts.
        internal static void StartActivity(Intent intent) => MainThread.Current?.Post(() =>
        {
            var activity = Activity;
            // A running activity of the same class always gets the intent through OnNewIntent,
            // whatever the flags; under Android's standard launch mode a new instance is made.
            if (activity == null || activity.GetType() != intent.Component)
            {
                Launch(intent);
                return;
            }
            if (!activity.Started) activity.Start(true);
            activity.NewIntent(intent);
            Wake(activity);
        });

        internal static void Sleep(Activity activity)
        {
            if (activity.Resumed) activity.Pause();
            if (activity.Started) activity.Stop();
        }

        internal static void Wake(Activity activity)
        {
            if (!activity.Started) activity.Start(true);
            if (!activity.Resumed) activity.Resume();
        }

        internal static void Finish(Activity activity)
        {
            if (activity.Finished) return;
            Sleep(activity);
            activity.Destroy();
            if (Activity == activity) Activity = null;
        }

        // The service named by the intent's class, or by an intent filter for its action; made once.
        internal static Service StartService(Intent intent)
        {
            // An intent with no component is resolved here by action alone, ignoring the filter's
            // categories and data; Android 5.0 and later refuse to start a service from an
            // implicit intent.
            var type = intent.Component ?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(Service).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(IntentFilterAttribute), false)
                    .Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            if (type == null) return null;
            lock (Services)
            {
                // The service is only constructed, and nothing is called on it; Android calls
                // OnCreate once and OnStartCommand on every start.
                if (!Services.TryGetValue(type, out var service)) Services[type] = service = (Service)System.Activator.CreateInstance(type);
                return service;
            }
        }

        // What tapping a notification does.
        internal static void Open(Notification notification)
        {
            lock (Notifications) if (notification.AutoCancel) Notifications.RemoveAll(n => n.Value == notification);
            notification.ContentIntent?.Send();
        }

        internal static void Kill()
        {
            MainThread.Current?.Stop();
            OnKill?.Invoke();
        }

        // A device as it is after boot, for a new start of the app.
        internal static void Reset()
        {
            Activity = null;
            CertificateStore.Install();
            lock (Notifications) Notifications.Clear();
            lock (Services) Services.Clear();
            ME.Leolin.Shortcutbadger.ShortcutBadger.Count = 0;
            lock (Firebase.Messaging.FirebaseMessaging.Instance.Topics) Firebase.Messaging.FirebaseMessaging.Instance.Topics.Clear();
            // The ended process's players stop.
            lock (Android.Media.MediaPlayer.Players)
            {
                Android.Media.MediaPlayer.Players.ForEach(p => p.Stop());
                Android.Media.MediaPlayer.Players.Clear();
            }
            Xamarin.Forms.Platform.Android.PlatformServices.OpenedUri = null;
            // A new process makes its DependencyService services anew (the old app's view models
            // stay subscribed to the old ones).
            var dependencies = typeof(Xamarin.Forms.DependencyService);
            var made = (System.Collections.IDictionary)dependencies.GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (made) made.Clear();
            dependencies.GetField("s_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
    }
}
