/*
 * Contract for a login operation that reports its outcome as a boolean.
 */
namespace NorroTo.Core.SmartClient.Service
{
	public interface IAuthenicationService
	{
		bool Login();
	}
}
