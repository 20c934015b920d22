/*
 * Slides the history page's two halves, PartL and PartR, off screen to opposite sides or back into
 * place.
 */
using System;
using System.Resources;
using Rg.Plugins.Popup.Pages;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace NorroTo.Core.SmartClient.Xf.Views
{

    public partial class HistoryPage : DefaultPage
    {
        async Task HideMenu()
        {
            await Task.Run(() => {
                // Each half moves 1000 units sideways over 1000 milliseconds.
                PartL.TranslateTo(-1000, 0, 1000);
                PartR.TranslateTo(1000, 0, 1000);
            });
        }

        async Task ShowMenu()
        {
            await Task.Run(() => {
                // Zero offsets return both halves to their layout positions.
                PartL.TranslateTo(0, 0, 1000);
                PartR.TranslateTo(0, 0, 1000);
            });
        }
    }
}
