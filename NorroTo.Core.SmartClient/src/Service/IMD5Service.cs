/*
 * Contract that turns a pin string into an encoded string through EnCode.
 */
namespace NorroTo.Core.SmartClient.Service
{
	public interface IMD5Service
	{
		string EnCode(string pin);
	}
}
