/*
 * Code-behind for a page that slides two parts, PartL1 and PartL2, sideways off and back onto
 * their layout positions with one-second animations.
 */
using System;
using System.Threading.Tasks;
using VeldeLin.En.DataContract.SimpleTypes;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.Xf.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPage : DefaultPage
    {
        public CampaignPage()
        {
            InitializeComponent();
        }

        private async Task SlidePartsOutAsync()
        {
            // The returned task completes once both animations have started, not when they end,
            // because the TranslateTo tasks are not awaited.
            await Task.Run(() =>
            {
                // Moves each part 1000 units right of its layout position over 1000 ms.
                PartL1.TranslateTo(1000, 0, 1000);
                PartL2.TranslateTo(1000, 0, 1000);
            });
        }

        private async Task SlidePartsInAsync()
        {
            await Task.Run(() =>
            {
                // A translation of 0 puts each part back at its layout position.
                PartL1.TranslateTo(0, 0, 1000);
                PartL2.TranslateTo(0, 0, 1000);
            });
        }
    }
}
