/*
 * Slides the element PartR off to the right and back whenever the bound DeliveryTrackingViewModel
 * raises its TransitionOut and TransitionIn events. The handlers are attached when the page
 * appears or gets a new binding context, and detached when it disappears, so a hidden page does
 * not animate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using System;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryTrackingPage: DefaultPage
    {
        public DeliveryTrackingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves PartR to x = 1000 over 1000 ms; the returned task completes when that slide ends.
        /// </summary>
        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            await PartR.TranslateTo(1000, 0, 1000);
        }

        /// <summary>
        /// Slides PartR back to its resting offset (0, 0) over 1000 ms.
        /// </summary>
        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
               
                PartR.TranslateTo(0, 0, 1000);
            });
        }

        protected override void OnDisappearing()
        {
            var vm = BindingContext as DeliveryTrackingViewModel;
            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Re-attaches the handlers that OnDisappearing removed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = BindingContext as DeliveryTrackingViewModel;

            if (vm != null)
            {

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var vm = BindingContext as DeliveryTrackingViewModel;

            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

    }
}
