/*
 * Slides three page elements sideways when the bound view model raises its transition events. The
 * handlers are attached when the binding context changes or the page appears, and detached when it
 * disappears. TransitionOut moves all three to x=1000 together, and TransitionIn starts their
 * return to x=0.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductListingPage : DefaultPage {
    
		public ProductListingPage() {
			InitializeComponent ();
		}

        protected override void OnAppearing() {
            base.OnAppearing();
            // If the binding context is null or of another type, the cast yields null and no
            // handlers are attached.
            ProductListingViewModel viewModel = this.BindingContext as ProductListingViewModel;
            if(viewModel != null) {
                viewModel.TransitionOut += Vm_TransitionOut;
                viewModel.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnDisappearing() {
            ProductListingViewModel viewModel = this.BindingContext as ProductListingViewModel;
            if (viewModel != null) {
                viewModel.TransitionOut -= Vm_TransitionOut;
                viewModel.TransitionIn -= Vm_TransitionIn;
            }
            base.OnDisappearing();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e) {

            // The three translations run at once, and the awaited task finishes when all of them
            // finish, after about 1000 ms.
            await Task.WhenAll(
                PartR1.TranslateTo(1000, 0, 1000),
                PartR2.TranslateTo(1000, 0, 1000),
                PartR3.TranslateTo(1000, 0, 1000));
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e) {

            await Task.Run(() => {
                // Each call starts a 1000 ms move back to the original position.
                PartR1.TranslateTo(0, 0, 1000);
                PartR2.TranslateTo(0, 0, 1000);
                PartR3.TranslateTo(0, 0, 1000);
            });
        }


        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            ProductListingViewModel viewModel = this.BindingContext as ProductListingViewModel;
            if (viewModel != null) {
                // Removing first means repeated context changes to the same view model add only
                // one handler per event here. Removing a handler that is not attached does
                // nothing.
                viewModel.TransitionOut -= Vm_TransitionOut;
                viewModel.TransitionIn -= Vm_TransitionIn;
                viewModel.TransitionOut += Vm_TransitionOut;
                viewModel.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
