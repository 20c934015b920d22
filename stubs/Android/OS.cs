// Stand-in for the rest of Mono.Android that NorroTo.App.Droid uses: Android.OS, .Runtime, .Util, .Net,
// .Views, .Media, .Graphics, .Gms.Common and Java.Lang/.IO/.Security/.Text. Bundles hold values,
// MediaPlayer keeps whether it plays (no sound), Java streams and digests do their work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public bool GetBoolean(string key) => _values.TryGetValue(key, out var v) && v is bool b && b;
        public Bundle GetBundle(string key) => _values.TryGetValue(key, out var v) ? v as Bundle : null;
        public void PutString(string key, string value) => _values[key] = value;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public override string ToString() => "Bundle[{" + string.Join(", ", _values.Select(p => p.Key + "=" + p.Value)) + "}]";
    }

    public enum BuildVersionCodes { P = 28 }

    public static class Build
    {
        public static string Brand => "mono";
        public static string Model => Environment.OSVersion.Platform.ToString();

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        // Ending the app's own process ends the app (the launcher quits).
        public static void KillProcess(int pid)
        {
            if (pid == MyPid()) AndroidSystem.Kill();
        }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        // Library resource ids need no renumbering here: there are no libraries' resources.
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)instance;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            Console.WriteLine("D/" + tag + ": " + msg);
            return 0;
        }
    }

    public class DisplayMetrics
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly System.Uri _uri;

        Uri(System.Uri uri) => _uri = uri;

        public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));

        // The decoded value of the first parameter of that name, or null.
        public string GetQueryParameter(string key) =>
            _uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .Where(p => System.Uri.UnescapeDataString(p[0]) == key)
                .Select(p => p.Length > 1 ? System.Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "")
                .FirstOrDefault();

        public override string ToString() => _uri.OriginalString;
    }
}

namespace Android.Views
{
    public enum SoftInput { AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024 }

    public class Window
    {
        internal SoftInput SoftInputMode;
        internal WindowManagerFlags Flags;

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public enum SurfaceOrientation { Rotation0, Rotation90, Rotation180, Rotation270 }

    public class Display
    {
        // A phone held in landscape: turned a quarter from its natural portrait.
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation90;
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public enum MotionEventActions { Down, Up, Move, Cancel }

    public class MotionEvent
    {
        public MotionEventActions ActionMasked { get; set; }
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }

    public class MediaPlayer
    {
        // Every player made, so the launcher can tell what plays.
        internal static readonly List<MediaPlayer> Players = new List<MediaPlayer>();

        // The raw resource it plays, 0 for none.
        internal readonly int ResourceId;

        public MediaPlayer() : this(0) { }

        MediaPlayer(int resid)
        {
            ResourceId = resid;
            lock (Players) Players.Add(this);
        }

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer(resid);

        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }
        internal int Position;

        // A player with nothing to play does not start.
        public void Start() => IsPlaying = ResourceId != 0;
        public void Pause() => IsPlaying = false;
        public void SeekTo(int msec) => Position = msec;

        public void Stop()
        {
            IsPlaying = false;
            Position = 0;
        }

        // A released player is gone: it no longer plays or counts.
        public void Release()
        {
            Stop();
            lock (Players) Players.Remove(this);
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap(int resourceId) => ResourceId = resourceId;
        internal readonly int ResourceId;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class BitmapDrawable : Drawable
    {
        internal BitmapDrawable(Bitmap bitmap) => Bitmap = bitmap;
        public Bitmap Bitmap { get; }
    }
}

namespace Android.Gms.Common
{
    // Google Play services' status codes; NorroTo.App.Droid only imports the namespace.
    public static class ConnectionResult
    {
        public const int Success = 0;
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject { }

    public class StringBuffer
    {
        readonly StringBuilder _text = new StringBuilder();

        public StringBuffer Append(string s)
        {
            _text.Append(s);
            return this;
        }

        public override string ToString() => _text.ToString();
    }

    public static class Integer
    {
        // Unsigned hex, as Java's: -1 gives ffffffff.
        public static string ToHexString(int i) => ((uint)i).ToString("x");
    }
}

namespace Java.IO
{
    public abstract class OutputStream
    {
        public abstract void Write(byte[] buffer, int offset, int count);
    }

    // Unbuffered, as Java's: each write is in the file when it returns.
    public class FileOutputStream : OutputStream
    {
        readonly string _path;

        public FileOutputStream(string name)
        {
            _path = name;
            File.WriteAllBytes(name, new byte[0]);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            using (var file = new FileStream(_path, FileMode.Append, FileAccess.Write)) file.Write(buffer, offset, count);
        }
    }
}

namespace Java.Security
{
    public class MessageDigest
    {
        readonly HashAlgorithm _algorithm;
        readonly MemoryStream _input = new MemoryStream();

        MessageDigest(HashAlgorithm algorithm) => _algorithm = algorithm;

        public static MessageDigest GetInstance(string algorithm) =>
            new MessageDigest(HashAlgorithm.Create(algorithm) ?? throw new ArgumentException(algorithm + " MessageDigest not available"));

        public void Update(byte[] input) => _input.Write(input, 0, input.Length);

        // The hash of everything given since the last digest.
        public byte[] Digest()
        {
            var hash = _algorithm.ComputeHash(_input.ToArray());
            _input.SetLength(0);
            return hash;
        }
    }
}

namespace Java.Text
{
    // Java's text formats; NorroTo.App.Droid only imports the namespace.
    public abstract class Format { }
}
