/*
 * Handles incoming Firebase messages. It reads title, body, messageType and badgeCount from the
 * message's data map and sets the launcher badge when the count parses. It then posts a local
 * notification that opens MainActivity. When CheckForegroundService reports false, it also brings
 * MainActivity up directly with an UpdateMessage extra.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Util;
using Firebase.Messaging;
using ME.Leolin.Shortcutbadger;
using Prism.Events;
using NorroTo.Core.SmartClient.Services;
using Xamarin.Forms.Internals;

namespace NorroTo.App.Droid.Service
{
    [Service()]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseListenerService : FirebaseMessagingService
    {
        // method for receiving cloud message in C# and LocalNotification will be created 
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            #region New Code
            IDictionary<string, string> dict = message.Data;
            RemoteMessage.Notification notification = message.GetNotification();
            // Each missing key in the data map yields null instead of throwing.
            string title = dict.TryGetValue("title", out string tempTitle) ? tempTitle : null;
            string body = dict.TryGetValue("body", out string tempBody) ? tempBody : null;
            string messageType = dict.TryGetValue("messageType", out string tempMsgType) ? tempMsgType : null;
            string badgeCountString = dict.TryGetValue("badgeCount", out string tempBadgeCount) ? tempBadgeCount : null;

            Console.WriteLine("BadgeCount: " + badgeCountString);
            // TryParse fails on null or non-numeric text, which leaves the badge unchanged; for
            // example, "3" sets the badge to 3.
            if (Int32.TryParse(badgeCountString, out int badgeCount))
            {
                ShortcutBadger.ApplyCount(Android.App.Application.Context, badgeCount);
            }

			this.SendNotification(title, body, messageType);

            // CheckIfForeground returns false when this package is in a foreground process, so the
            // activity is started only in that case.
            if (!CheckForegroundService.CheckIfForeground())
			{
                var sendNotificationIntent = new Intent(this, typeof(MainActivity));
                sendNotificationIntent.PutExtra("UpdateMessage", true);
                // SingleTop reuses MainActivity if it is already on top. NewTask is required to
                // start an activity from a service context.
                sendNotificationIntent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);

				this.StartActivity(sendNotificationIntent);
	        }
		}


        void SendNotification(string title, string body, string type)
        {
			var intent = new Intent(this, typeof(MainActivity));
            intent.PutExtra("messageType", type);
            // ClearTop removes activities above an existing MainActivity when the notification is
            // tapped, and messageType travels as an extra.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);

			// Request code 0 with UpdateCurrent makes every notification share one pending intent
			// whose extras are replaced, so only the latest messageType is delivered. OneShot
			// allows that intent to be sent once.
			var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
			var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            // The cast requires AppIcon to resolve to a BitmapDrawable; any other drawable type
            // throws InvalidCastException.
            var notificationIcon = ((BitmapDrawable)Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.AppIcon)).Bitmap;

			// SetOngoing is called twice, and the later call with false is the one that takes
			// effect.
			var notificationBuilder = new Android.Support.V4.App.NotificationCompat.Builder(this)
										  .SetSmallIcon(Resource.Drawable.AppIcon)
			                              .SetLargeIcon(notificationIcon)
										  .SetContentTitle(title)
										  .SetContentText(body)
			                              .SetOngoing(true)
										  .SetSound(defaultSoundUri)
										  .SetVibrate(new long[] { 500 })
			                              .SetContentIntent(pendingIntent)
			                              .SetAutoCancel(true)
			                              .SetFullScreenIntent(pendingIntent, true)
			                              .SetOnlyAlertOnce(false)
			                              .SetOngoing(false)
			                              .SetColor(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.ic_launcher));

			var notificationManager = NotificationManager.FromContext(this);
			// With the fixed id 0, each new message replaces the previously shown notification
			// instead of adding another.
			notificationManager.Notify(0, notificationBuilder.Build());
		}

        #endregion
    }
}
