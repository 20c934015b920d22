/*
 * Slides the page's four left parts 1000 units to the left and its right part 1000 units to the
 * right over one second, then slides all five back to zero offset.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    public partial class MyCartPage : DefaultPage
    {
        async Task AsyncPushPage()
        {
            // The TranslateTo tasks are not awaited, so this returns once the slides start, not
            // when they finish.
            await Task.Run(() =>
            {
                PartL1.TranslateTo(-1000, 0, 1000);
                PartL2.TranslateTo(-1000, 0, 1000);
                PartL3.TranslateTo(-1000, 0, 1000);
                PartL4.TranslateTo(-1000, 0, 1000);
                PartR1.TranslateTo(1000, 0, 1000);
            });
        }

        async Task AsyncPopPage()
        {
            // Offset zero undoes AsyncPushPage.
            await Task.Run(() =>
            {
                PartL1.TranslateTo(0, 0, 1000);
                PartL2.TranslateTo(0, 0, 1000);
                PartL3.TranslateTo(0, 0, 1000);
                PartL4.TranslateTo(0, 0, 1000);
                PartR1.TranslateTo(0, 0, 1000);
            });
        }
    }
}
