/*
 * Contract for sending a single string of text as mail.
 */
namespace NorroTo.Core.SmartClient.Services
{
	public interface ISendMailService
	{
		void Send(string text);
	}
}
