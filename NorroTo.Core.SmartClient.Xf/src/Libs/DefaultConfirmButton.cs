/*
 * A DefaultButton variant with a fixed hex inner background, the same one TakeButton uses.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
	using Xamarin.Forms;

	public class DefaultConfirmButton : DefaultButton
	{
		public DefaultConfirmButton()
		{
			this.InnerBackground = Color.FromHex("#89A817");
		}
	}
}
