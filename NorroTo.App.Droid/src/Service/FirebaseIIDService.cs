/*
 * Handles Firebase instance ID refresh events. It reads the current token, logs it at debug level
 * under TAG, and passes it to SendRegistrationToServer.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Firebase.Iid;

namespace NorroTo.App.Droid.Service
{
    [Service]
    [IntentFilter(new string[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    [IntentFilter(new[] { Android.Content.Intent.ActionBootCompleted })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            // Read inside the refresh callback, so this is the token that just replaced the old
            // one.
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);
            SendRegistrationToServer(refreshedToken);
        }
        void SendRegistrationToServer(string token)
        {
        }
    }
}
