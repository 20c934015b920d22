// Stand-in for Mono.Android's Android.Content (with .PM and .Res): contexts, intents, broadcast
// receivers, resources and assets, the clipboard, as NorroTo.App.Droid uses them. The screen is a landscape phone of
// 1920x1080 pixels at density 3; assets are the files of the Assets folder beside the running program.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public class Context
    {
        public const string ActivityService = "activity";
        public const string WindowService = "window";
        public const string ClipboardService = "clipboard";

        public Context ApplicationContext => Application.Context;
        public string PackageName => AndroidSystem.PackageName;
        public Resources Resources => Resources.Instance;
        public AssetManager Assets => AssetManager.Instance;

        public Java.Lang.Object GetSystemService(string name) =>
            name == ActivityService ? new ActivityManager() : name == WindowService ? new Android.Views.WindowManager()
            : name == ClipboardService ? ClipboardManager.Instance : (Java.Lang.Object)null;

        public void StartActivity(Intent intent) => AndroidSystem.StartActivity(intent);
        public void StartService(Intent intent) => AndroidSystem.StartService(intent);
    }

    public class ContextWrapper : Context
    {
        /// <summary>
        /// In this stub the base context is always the application context, unlike Android, where
        /// it is the context the wrapper was built around.
        /// </summary>
        public Context BaseContext => Application.Context;
    }

    public abstract class BroadcastReceiver : ContextWrapper
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ComponentName
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }
        public string ClassName { get; }
    }

    // The system's clipboard, shared by every app: it keeps the last clip put on it.
    public class ClipboardManager : Java.Lang.Object
    {
        internal static readonly ClipboardManager Instance = new ClipboardManager();
        public ClipData PrimaryClip { get; set; }
    }

    public class ClipData : Java.Lang.Object
    {
        internal string Text;
        /// <summary>
        /// This stub drops the label and keeps only the text, while Android keeps the label in the
        /// clip's description.
        /// </summary>
        public static ClipData NewPlainText(string label, string text) => new ClipData { Text = text };
    }

    [Flags]
    public enum ActivityFlags { SingleTop = 536870912, NewTask = 268435456, ClearTop = 67108864 }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(string action) => Action = action;
        /// <summary>
        /// This stub ignores the package context and keeps only the class, unlike Android, which
        /// takes the component's package from that context.
        /// </summary>
        public Intent(Context packageContext, Type type) => Component = type;

        // The class the intent names, if any.
        internal Type Component { get; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }
        // Null until an extra is put, as on Android.
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, bool value)
        {
            (Extras = Extras ?? new Bundle()).PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (Extras = Extras ?? new Bundle()).PutString(name, value);
            return this;
        }

        // The package the intent is limited to, which makes a service intent explicit.
        internal string Package;

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Bundle GetBundleExtra(string name) => Extras?.GetBundle(name);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { SensorLandscape = 6 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        internal static readonly Resources Instance = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 1920, HeightPixels = 1080, Density = 3 };
    }

    public class AssetManager
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", fileName));
    }
}
