/*
 * Contract for creating, resetting and stopping a timer.
 */
namespace NorroTo.Core.SmartClient.Service
{
	public interface ISecurityPinService
	{
		void CreateTimer();
		void ResetTimer();
		void StopTimer();
	}
}
