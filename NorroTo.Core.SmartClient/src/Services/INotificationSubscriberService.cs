/*
 * Contract to subscribe to and unsubscribe from notifications, per user by GUID and server code,
 * or globally by server code alone.
 */
using System;

namespace NorroTo.Core.SmartClient.Services
{
	public interface INotificationSubscriberService
	{
		void UserSubscribe(Guid userUID, string ServerCode);
		void UserUnsubscribe(Guid userUID, string ServerCode);
		void UserSubscribeGlobal(string ServerCode);
		void UserUnsubscribeGlobal(string ServerCode);
	}
}
