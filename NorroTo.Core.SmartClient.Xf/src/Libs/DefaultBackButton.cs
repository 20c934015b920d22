/*
 * A DefaultButton variant whose inner background is set to a fixed hex color.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
	using Xamarin.Forms;

	public class DefaultBackButton : DefaultButton
	{
		public DefaultBackButton()
		{
			this.InnerBackground = Color.FromHex("#B71A19");
		}
	}
}
