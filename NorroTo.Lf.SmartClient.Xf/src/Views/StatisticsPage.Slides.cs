/*
 * Slides the page's PartR view 1000 units sideways and back to its origin, with each move animated
 * over 1000 milliseconds.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class StatisticsPage : DefaultPage
    {
        public async Task SlidePartROut()
        {
            // TranslateTo sets an offset from PartR's laid-out position, so an x of 1000 pushes it
            // to the right.
            await Task.Run(() => { PartR.TranslateTo(1000, 0, 1000); });
        }

        public async Task SlidePartRIn()
        {
            // Translating to 0, 0 clears the offset and returns PartR to its laid-out position.
            await Task.Run(() => { PartR.TranslateTo(0, 0, 1000); });
        }
    }
}
