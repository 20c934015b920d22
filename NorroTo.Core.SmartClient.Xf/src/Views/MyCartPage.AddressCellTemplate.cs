/*
 * Builds a list cell that shows one address as a rounded blue tile, with its Name centered in
 * white text and its width taken from the page's ScreenWidth. Tapping the tile runs the page's
 * SelectAddressCommand with the item's ID, and data triggers give it a white outline while
 * IsActive is true.
 */
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
	public partial class MyCartPage : NorroTo.Core.SmartClient.Xf.Libs.DefaultPage
	{
		private ViewCell CreateAddressCell()
		{
			var frame = new AdvancedFrame
			{
				OutlineColor = Color.Transparent,
				CornerRadius = 5f,
				HasShadow = false,
				Margin = new Thickness(2.1),
				Padding = new Thickness(2, 0),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			frame.SetValue(AdvancedFrame.ThicknessProperty, 2f);
			frame.SetValue(AdvancedFrame.RoundCornerTypeProperty, RoundedCorners.all);
			frame.SetValue(AdvancedFrame.InnerBackgroundProperty, Color.FromHex("#0293CC"));
			// Using source: this reads ScreenWidth from the page's BindingContext rather than from
			// the row item, so every tile gets the same width.
			frame.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ScreenWidth", source: this));

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectAddressCommand", source: this));
			// With no source, ID resolves against the row's own item, so the command learns which
			// address was tapped.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ID"));
			frame.GestureRecognizers.Add(tap);

			var activeTrigger = new DataTrigger(typeof(AdvancedFrame))
			{
				Binding = new Binding("IsActive"),
				Value = "True"
			};
			activeTrigger.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = Color.White });
			frame.Triggers.Add(activeTrigger);

			// Sets the outline back to transparent when IsActive is false.
			var inactiveTrigger = new DataTrigger(typeof(AdvancedFrame))
			{
				Binding = new Binding("IsActive"),
				Value = "False"
			};
			inactiveTrigger.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = Color.Transparent });
			frame.Triggers.Add(inactiveTrigger);

			var label = new FsLabel
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetValue(FsLabel.FsFontSizeProperty, 0.65);
			label.SetBinding(Label.TextProperty, new Binding("Name"));

			frame.Content = label;

			// Each call builds a new cell and frame, so no two rows share a view instance.
			return new ViewCell { View = frame };
		}
	}
}
