/*
 * Contract with a single parameterless Close operation for the application.
 */
namespace NorroTo.Core.SmartClient.Service
{
	public interface ICloseApplication
	{
		void Close();
	}
}
