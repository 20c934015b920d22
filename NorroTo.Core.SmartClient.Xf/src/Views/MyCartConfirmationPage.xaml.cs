/*
 * Slides parts of the confirmation page in and out when its view model raises TransitionOut or
 * TransitionIn. Handlers are attached when the page appears or gets a new binding context, and
 * detached when it disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCartConfirmationPage : DefaultPage
    {

        public MyCartConfirmationPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = this.BindingContext as MyCartConfirmationViewModel;
            if (vm != null)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }


        protected override void OnDisappearing()
        {
            var vm = this.BindingContext as MyCartConfirmationViewModel;
            if (vm != null)
            {
                // Detaching stops the view model from animating this page while it is not shown.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }
            base.OnDisappearing();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // Task.WhenAll starts the four one-second slides together and completes when all have
            // finished. The left parts move 1000 units left and the right part 1000 units right.
            await Task.WhenAll(
                this.PartL1.TranslateTo(-1000, 0, 1000),
                this.PartL2.TranslateTo(-1000, 0, 1000),
                this.PartL3.TranslateTo(-1000, 0, 1000),
                this.PartR1.TranslateTo(1000, 0, 1000));
        }
        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            // Translating to (0, 0) clears the offsets that TransitionOut applied, so each part
            // returns to its laid-out position.
            await Task.WhenAll(
                this.PartL1.TranslateTo(0, 0, 1000),
                this.PartL2.TranslateTo(0, 0, 1000),
                this.PartL3.TranslateTo(0, 0, 1000),
                this.PartR1.TranslateTo(0, 0, 1000));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = this.BindingContext as MyCartConfirmationViewModel;
            if (vm != null)
            {
                // Removing before adding means a repeated call for the same view model leaves a
                // single subscription of each handler. Removing a handler that is not attached has
                // no effect.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
