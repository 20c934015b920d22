/*
 * Code-behind for a transfer confirmation page that lets its bound view model trigger slide
 * animations and chains keyboard focus across its fields. While the page is visible, the page's
 * handlers are attached to the view model's TransitionOut and TransitionIn events, which slide
 * PartR off and back on screen. OnNextTab events pass focus from Amount to Comment to Tel, and
 * each later link is attached only once the previous field tabs forward. Clicks on Bank,
 * TransferDate and TransferTime focus those controls.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankTransferConfirmationPage : DefaultPage
    {
        public BankTransferConfirmationPage()
        {
            InitializeComponent();
        }

        public async System.Threading.Tasks.Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // Slides PartR 1000 units to the right over 1000 ms; the returned task completes when
            // the animation ends.
            await PartR.TranslateTo(1000, 0, 1000);
        }

        public async System.Threading.Tasks.Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                // Moves PartR back to its origin over 1000 ms, reversing the TransitionOut offset.
                PartR.TranslateTo(0, 0, 1000);
            });
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is BankTransferConfirmationViewModel vm)
            {
                // Pairs with the subscriptions in OnAppearing, so a hidden page no longer reacts
                // to the view model's transition events.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is BankTransferConfirmationViewModel vm)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is BankTransferConfirmationViewModel vm)
            {
                // Removing a delegate that is not attached does nothing in C#, so remove-then-add
                // leaves exactly one copy of each handler when this runs more than once.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }

            if (Amount != null)
            {
                Amount.OnNextTab -= Amount_OnNextTab;
                Amount.OnNextTab += Amount_OnNextTab;
            }
        }

        void Amount_OnNextTab(object sender, EventArgs e)
        {
            if (Comment != null)
            {
                Comment.Focus();
                // Comment's forward-tab handler is attached only after Amount first tabs forward;
                // remove-then-add keeps it from stacking on later tabs.
                Comment.OnNextTab -= Comment_OnNextTab;
                Comment.OnNextTab += Comment_OnNextTab;
            }
        }

        void Comment_OnNextTab(object sender, EventArgs e)
        {
            if (Tel != null)
            {
                Tel.Focus();
                Tel.OnNextTab -= Tel_OnNextTab;
                Tel.OnNextTab += Tel_OnNextTab;
            }
        }

        void Tel_OnNextTab(object sender, EventArgs e)
        {
            if (Tel != null)
            {
                // Tel is the last field in the chain, so tabbing forward just releases focus.
                Tel.Unfocus();
            }
        }

        void OnClicked_Bank(object senders, EventArgs e)
        {
            // Posting Focus to the main thread runs it after the click handler has returned.
            Device.BeginInvokeOnMainThread(() => {
                Bank.Focus();
            });
        }

        void OnClicked_TransferDate(object senders, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                TransferDate.Focus();
            });
        }

        void OnClicked_TransferTime(object senders, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                TransferTime.Focus();
            });
        }
    }
}
