/*
 * Builds a data template that shows each bound item as a white, vertically centered label filling
 * the available height.
 */
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient;
using FFImageLoading.Forms;
using FFImageLoading;
using XLabs;
using NorroTo.Lf.SmartClient;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class GamePlayPage : DefaultPage
    {
        private static DataTemplate CreateTextItemTemplate()
        {
            // The factory runs once for each item the template is applied to, so every item gets
            // its own label instead of sharing one.
            return new DataTemplate(() =>
            {
                var label = new FsLabel
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(0, 0, 0, 0),
                    TextColor = Color.White
                };
                label.SetValue(FsLabel.FsFontSizeProperty, 0.6);
                // The path "." binds Text to the bound item itself rather than to one of its
                // properties.
                label.SetBinding(Label.TextProperty, ".");
                return label;
            });
        }
    }
}
