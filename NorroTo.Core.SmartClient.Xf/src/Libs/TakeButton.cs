/*
 * A DefaultButton variant with a fixed hex inner background, matching DefaultConfirmButton's.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
	using Xamarin.Forms;

	public class TakeButton : DefaultButton
	{
		public TakeButton()
		{
			this.InnerBackground = Color.FromHex("#89A817");
		}
	}
}
