/*
 * Subscribes and unsubscribes this device on Firebase Cloud Messaging topics built from a server
 * code. There is one topic per user and one shared news topic, and every name starts with
 * fs_norroto_ and ends with _android.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Firebase.Messaging;
using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.NotificationSubscriberService))]

namespace NorroTo.App.Droid.Service
{
    public class NotificationSubscriberService : INotificationSubscriberService
    {
        public void UserSubscribe(Guid userUID, string ServerCode)
        {
            // The Guid is concatenated in its default hyphenated form. For example, ServerCode "x"
            // gives "fs_norroto_x_" followed by that text and "_android".
            FirebaseMessaging.Instance.SubscribeToTopic("fs_norroto_" + ServerCode + "_" + userUID + "_android");
        }

        public void UserSubscribeGlobal(string ServerCode)
        {
            FirebaseMessaging.Instance.SubscribeToTopic("fs_norroto_" + ServerCode + "_news_android");
        }

        public void UserUnsubscribe(Guid userUID, string ServerCode)
        {
           // Builds the same string as UserSubscribe, which the unsubscribe needs in order to
           // match the earlier subscription.
           FirebaseMessaging.Instance.UnsubscribeFromTopic("fs_norroto_" + ServerCode + "_" + userUID + "_android");
        }

        public void UserUnsubscribeGlobal(string ServerCode)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic("fs_norroto_" + ServerCode + "_news_android");
        }
    }
}
