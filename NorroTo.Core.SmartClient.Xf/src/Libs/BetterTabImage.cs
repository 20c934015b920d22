/*
 * Empty StackLayout; BetterTabsImage shows or hides each instance as one tab's content.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class BetterTabImage : StackLayout
    {
        public BetterTabImage()
        {
        }
    }
}
