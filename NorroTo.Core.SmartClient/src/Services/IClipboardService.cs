namespace NorroTo.Core.SmartClient.Services
{
	/// <summary>
	/// Puts a text on the platform's clipboard.
	/// </summary>
	public interface IClipboardService
	{
		void SetText(string text);
	}
}
