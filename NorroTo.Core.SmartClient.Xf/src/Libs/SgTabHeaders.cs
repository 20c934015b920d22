/*
 * Transparent grid that fills and expands to hold SgTabHeaderItem entries. SgTab finds it among
 * its children by exact type and treats the order of its children as the tab order.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using Xamarin.Forms;

        public class SgTabHeaders : Grid
        {
                /// <summary>
                /// Initializes a new instance of the<see cref="NorroTo.Core.SmartClient.Xf.Libs.SgTabHeaders"/> class.
                /// </summary>
                public SgTabHeaders()
                {
                        this.BackgroundColor = Color.Transparent;
                        this.VerticalOptions = LayoutOptions.FillAndExpand;
                        this.HorizontalOptions = LayoutOptions.FillAndExpand;
                }
        }
}
