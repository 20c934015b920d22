/*
 * Sets the launcher icon badge to the given count through ShortcutBadger. FirebaseListenerService
 * uses the same call when a message carries badgeCount.
 */
using Android.App;
using ME.Leolin.Shortcutbadger;
using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.NotificationBadgeService))]

namespace NorroTo.App.Droid.Service
{
    public class NotificationBadgeService : INotificationBadgeService
    {
        public void UpdateNotificationBadge(int badgeCount)
        {
            ShortcutBadger.ApplyCount(Application.Context, badgeCount);
        }
    }
}
