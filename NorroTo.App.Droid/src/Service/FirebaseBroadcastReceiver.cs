/*
 * After boot completes, starts the service handling the Firebase messaging event action, with the
 * intent restricted to this app's package. For any intent received, it also writes the "data"
 * bundle extra to the console; that bundle may be null.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace NorroTo.App.Droid.Service
{
    [BroadcastReceiver()]
    [IntentFilter(new[] { Android.Content.Intent.ActionBootCompleted })]
    public class FirebaseBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent != null)
            {
                if (intent.Action != null)
                {
                    if (intent.Action == Android.Content.Intent.ActionBootCompleted)
                    {
                        context.ApplicationContext.StartService(new Android.Content.Intent("com.google.firebase.MESSAGING_EVENT").SetPackage(context.PackageName));
                    }
                }

                Bundle bundle = intent.GetBundleExtra("data");
                Console.WriteLine("Bundle: " + bundle?.ToString());
            }
        }
    }
}
