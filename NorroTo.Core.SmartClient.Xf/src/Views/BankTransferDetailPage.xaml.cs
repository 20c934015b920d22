/*
 * A Xamarin.Forms page that slides its PartR element in and out when its
 * BankTransferDetailViewModel raises TransitionIn or TransitionOut. Handlers are attached when the
 * page appears or its binding context changes, and detached when it disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankTransferDetailPage : NorroTo.Core.SmartClient.Xf.Libs.DefaultPage
    {
        public BankTransferDetailPage()
        {
            this.InitializeComponent();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // Moves PartR 1000 units right over 1000 ms; awaiting it makes the returned task
            // finish only after the slide completes.
            await PartR.TranslateTo(1000, 0, 1000);
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await Task.Run(() =>
            {
                PartR.TranslateTo(0, 0, 1000);
            }); 
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is BankTransferDetailViewModel vm)
            {
                // Detaching here stops a view model that outlives the page from driving animations
                // on a hidden page.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is BankTransferDetailViewModel vm)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is BankTransferDetailViewModel vm)
            {
                // Removing before adding means setting the same view model again leaves one
                // subscription per event, not two.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
