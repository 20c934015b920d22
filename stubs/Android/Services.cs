// Stand-ins for the Android libraries NorroTo.App.Droid uses besides Mono.Android: the support library
// (ContextCompat, NotificationCompat), ShortcutBadger, Firebase (app, instance id, messaging) and
// the Facebook SDK (sign-in). They keep what a caller reads back: the badge count, the subscribed
// topics, the posted notification, the signed-in Facebook user. Facebook sign-in is a plain
// stand-in: it signs in the user the settings FB_USER_ID, FB_FIRST_NAME, FB_LAST_NAME and FB_EMAIL
// name, or fails or is cancelled as FB_LOGIN says; the session is kept in the Personal folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Xamarin.Facebook;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => new BitmapDrawable(new Bitmap(id));

        // Colour resources are not kept: every colour is opaque black.
        public static int GetColor(Context context, int id) => unchecked((int)0xFF000000);
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            // What only shows or sounds on a device.
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority) => this;
            public Builder SetOnlyAlertOnce(bool onlyAlertOnce) => this;
            public Builder SetColor(int argb) => this;
            public Notification Build() => _notification;
        }
    }
}

namespace ME.Leolin.Shortcutbadger
{
    public static class ShortcutBadger
    {
        // The count on the launcher icon.
        internal static int Count;

        public static bool ApplyCount(Context context, int badgeCount)
        {
            Count = badgeCount;
            return true;
        }
    }
}

namespace Firebase
{
    public class FirebaseApp
    {
        static FirebaseApp _instance;

        public static FirebaseApp InitializeApp(Context context) => _instance = _instance ?? new FirebaseApp();
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        string _token;

        // A new registration token once the old one is deleted.
        public string Token
        {
            get { lock (this) return _token = _token ?? Guid.NewGuid().ToString("N"); }
        }

        // The app's instance id service hears of the new token, as Firebase tells it.
        public void DeleteInstanceId()
        {
            lock (this) _token = null;
            (AndroidSystem.StartService(new Intent("com.google.firebase.INSTANCE_ID_EVENT")) as FirebaseInstanceIdService)?.OnTokenRefresh();
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        internal readonly HashSet<string> Topics = new HashSet<string>();

        public void SubscribeToTopic(string topic)
        {
            lock (Topics) Topics.Add(topic);
        }

        public void UnsubscribeFromTopic(string topic)
        {
            lock (Topics) Topics.Remove(topic);
        }
    }

    public class RemoteMessage
    {
        internal RemoteMessage(IDictionary<string, string> data) => Data = data;

        public IDictionary<string, string> Data { get; }

        // A data message carries no notification part.
        public Notification GetNotification() => null;

        public class Notification { }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        // A data message arriving: the app's messaging service (started if it is not running) gets
        // it on the calling thread, a worker thread as on a device.
        internal static void Deliver(IDictionary<string, string> data)
        {
            var service = AndroidSystem.StartService(new Intent("com.google.firebase.MESSAGING_EVENT")) as FirebaseMessagingService;
            if (service == null) throw new InvalidOperationException("The app has no service for com.google.firebase.MESSAGING_EVENT.");
            service.OnMessageReceived(new RemoteMessage(data));
        }
    }
}

namespace Xamarin.Facebook
{
    public static class FacebookSdk
    {
        public static void SdkInitialize(Context applicationContext) { }
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();
    }

    class CallbackManager : ICallbackManager
    {
        internal readonly Dictionary<int, Action<int, Intent>> Callbacks = new Dictionary<int, Action<int, Intent>>();

        public bool OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (!Callbacks.TryGetValue(requestCode, out var callback)) return false;
            callback(resultCode, data);
            return true;
        }
    }

    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public class AccessToken
    {
        internal AccessToken(string applicationId, string userId, string token)
        {
            ApplicationId = applicationId;
            UserId = userId;
            Token = token;
        }

        public string ApplicationId { get; }
        public string UserId { get; }
        public string Token { get; }

        public static AccessToken CurrentAccessToken => Session.Read() is string[] s ? new AccessToken(s[0], s[1], s[2]) : null;
    }

    public class Profile
    {
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string MiddleName { get; internal set; }

        public static Profile CurrentProfile => Session.Read() is string[] s ? new Profile { FirstName = s[3], LastName = s[4], MiddleName = s[5] } : null;
    }

    // The signed-in user, kept as the SDK keeps it: across starts of the app, until log-out.
    static class Session
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "facebook_session.txt");

        // Application id, user id, token, first, last and middle name; null when signed out.
        internal static string[] Read() => File.Exists(FilePath) ? File.ReadAllLines(FilePath) : null;
        internal static void Write(params string[] values) => File.WriteAllLines(FilePath, values);
        internal static void Clear() => File.Delete(FilePath);
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        internal LoginResult(AccessToken accessToken) => AccessToken = accessToken;

        public AccessToken AccessToken { get; }
    }

    public class LoginManager
    {
        // The request code of the SDK's login activity, and this app's Facebook application id.
        const int LoginRequestCode = 64206;
        const string ApplicationId = "norroto";

        public static LoginManager Instance { get; } = new LoginManager();

        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;

        // The login activity takes over the screen and finishes later with its result, which reaches
        // the activity's OnActivityResult on the main thread.
        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            var userId = Setting("FB_USER_ID", "1000");
            var data = new Intent("com.facebook.LOGIN")
                .PutExtra("outcome", Setting("FB_LOGIN", "success"))
                .PutExtra("userId", userId)
                .PutExtra("firstName", Setting("FB_FIRST_NAME", "Somchai"))
                .PutExtra("lastName", Setting("FB_LAST_NAME", "Jaidee"))
                .PutExtra("email", Setting("FB_EMAIL", userId + "@facebook.example"));
            var result = data.Extras.GetString("outcome") == "cancel" ? Result.Canceled : Result.Ok;
            Android.OS.MainThread.Current.Post(() => activity.ActivityResult(LoginRequestCode, result, data));
        }

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            ((CallbackManager)callbackManager).Callbacks[LoginRequestCode] = (resultCode, data) =>
            {
                var e = data.Extras;
                if (resultCode == (int)Result.Canceled) callback.OnCancel();
                else if (e.GetString("outcome") != "success") callback.OnError(new FacebookException("Login failed: " + e.GetString("outcome")));
                else
                {
                    var fields = new[] { e.GetString("userId"), e.GetString("firstName"), e.GetString("lastName"), e.GetString("email") };
                    var token = "FB|" + string.Join("|", fields.Select(Uri.EscapeDataString));
                    Session.Write(ApplicationId, fields[0], token, fields[1], fields[2], "");
                    callback.OnSuccess(new LoginResult(AccessToken.CurrentAccessToken));
                }
            };
        }

        public void LogOut() => Session.Clear();
    }
}
