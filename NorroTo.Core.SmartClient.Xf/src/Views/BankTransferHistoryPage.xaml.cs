/*
 * Slides the PartR element off and back onto the screen when a BankTransferHistoryViewModel
 * binding context raises its TransitionOut and TransitionIn events. Handlers are attached when the
 * page appears or gets a new binding context, and detached when it disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LabelLib = NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankTransferHistoryPage : LabelLib.DefaultPage
    {
        public BankTransferHistoryPage()
        {
            InitializeComponent();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // Moves PartR 1000 units right over 1000 ms and awaits it, so callers resume once the
            // slide-out ends.
            await this.PartR.TranslateTo(1000, 0, 1000);
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                // This animation task isn't awaited, so the method completes once the slide-back
                // starts, not when it ends.
                this.PartR.TranslateTo(0, 0, 1000);
            });
        }

        protected override void OnDisappearing()
        {
            if (this.BindingContext is BankTransferHistoryViewModel vm)
            {
                // Detaching lets the view model stop calling this page, and stop referencing it
                // through these events, while the page is hidden.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.BindingContext is BankTransferHistoryViewModel vm)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext is BankTransferHistoryViewModel vm)
            {
                // Removing before adding keeps a single subscription when the same view model is
                // assigned again.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
