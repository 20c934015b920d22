/*
 * Sets the shared base look for the back, confirm and take buttons: all corners rounded at radius
 * 3, zero padding, centered text in a fixed hex color, and filling the available layout space in
 * both directions.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
	using Xamarin.Forms;

	public class DefaultButton : FsButton
	{
		public DefaultButton()
		{
			this.RoundCornerType = RoundedCorners.all;
			this.CornerRadius = 3;
			this.Padding = new Thickness(0);
			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.VerticalOptions = LayoutOptions.FillAndExpand;
			this.VerticalTextAlignment = TextAlignment.Center;
			this.HorizontalTextAlignment = TextAlignment.Center;
			this.TextColor = Color.FromHex("#FFFFFF");
			this.FontSize = 0.7;
		}
	}
}
