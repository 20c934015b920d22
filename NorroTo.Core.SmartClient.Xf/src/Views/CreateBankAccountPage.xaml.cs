/*
 * Code-behind for a page whose bound CreateBankAccountViewModel raises TransitionOut and
 * TransitionIn events, which slide the PartR element off screen and back. The page attaches its
 * handlers to those events in OnAppearing and OnBindingContextChanged, and detaches them in
 * OnDisappearing. It also moves focus from AccountName to AccountNumber on next-tab, and
 * AccountNumber then drops focus.
 */
namespace NorroTo.Core.SmartClient.Xf.Views
{
    using NorroTo.Core.SmartClient.Xf.Libs;
    using NorroTo.Core.SmartClient.ViewModels;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateBankAccountPage : DefaultPage
    {
        public CreateBankAccountPage()
        {
            InitializeComponent();
        }

        void OnClicked_Bank(object senders, EventArgs e)
        {
            // Focus is posted to the main thread so it runs on the UI thread after this handler
            // returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                Bank.Focus();
            });
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // Slides PartR 1000 units along X over 1000 ms, and completes when the slide ends.
            await PartR.TranslateTo(1000, 0, 1000);
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await Task.Run(() => {
                // Moves PartR back to offset 0,0 over 1000 ms, undoing the slide-out.
                PartR.TranslateTo(0, 0, 1000);
            });
        }

        protected override void OnDisappearing()
        {
            if (this.BindingContext is CreateBankAccountViewModel viewModel)
            {
                // Detaching here stops the view model from calling into the page while it is off
                // screen.
                viewModel.TransitionOut -= Vm_TransitionOut;
                viewModel.TransitionIn -= Vm_TransitionIn;
            }
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.BindingContext is CreateBankAccountViewModel viewModel)
            {
                viewModel.TransitionOut += Vm_TransitionOut;
                viewModel.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (this.BindingContext is CreateBankAccountViewModel viewModel)
            {
                // Removing a handler that was never added does nothing, so removing before adding
                // leaves one subscription from this method.
                viewModel.TransitionOut -= Vm_TransitionOut;
                viewModel.TransitionIn -= Vm_TransitionIn;
                viewModel.TransitionOut += Vm_TransitionOut;
                viewModel.TransitionIn += Vm_TransitionIn;
            }
            if (AccountName != null)
            {
                AccountName.OnNextTab -= AccountName_OnNextTab;
                AccountName.OnNextTab += AccountName_OnNextTab;
            }
        }

        private void AccountName_OnNextTab(object sender, EventArgs e)
        {

            if (AccountNumber != null)
            {
                AccountNumber.Focus();
                // AccountNumber's handler is hooked only once AccountName tabs out, and removing
                // it first keeps it from being added twice.
                AccountNumber.OnNextTab -= AccountNumber_OnNextTab;
                AccountNumber.OnNextTab += AccountNumber_OnNextTab;
            }
        }

        private void AccountNumber_OnNextTab(object sender, EventArgs e)
        {

            if (AccountNumber != null)
            {
                // AccountNumber ends the tab chain, so it drops focus instead of passing it on.
                AccountNumber.Unfocus();
            }
        }

    }
}
