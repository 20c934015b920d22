/*
 * Contract for pushing an integer count to the notification badge.
 */
namespace NorroTo.Core.SmartClient.Services
{
	public interface INotificationBadgeService
	{
		void UpdateNotificationBadge(int badgeCount);
	}
}
