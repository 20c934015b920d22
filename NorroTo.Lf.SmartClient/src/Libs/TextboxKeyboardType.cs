/*
 * Names the kinds of keyboard a text box may request.
 */
using Acr.UserDialogs;
using NorroTo.Lf.SmartClient.Libs;

namespace NorroTo.Lf.SmartClient.Libs
{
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
