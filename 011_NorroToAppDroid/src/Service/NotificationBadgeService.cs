using Android.App;
using ME.Leolin.Shortcutbadger;
using NorroTo.Core.SmartClient.Services;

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
