namespace NorroTo.Core.SmartClient.Libs
{
	/// <summary>
	/// Keyboard layouts a text box can request, numbered implicitly from Default as 0 up to Numeric
	/// as 6.
	/// </summary>
	public enum TextboxKeyboardType
	{
		Default,
		Text,
		Chat,
		Url,
		Email,
		Telephone,
		Numeric
	}
}
