/*
 * Shows a cart page with two lists whose row templates come from factory methods, and ties the
 * page to a MyCartViewModel's TransitionOut and TransitionIn events. The handlers are attached
 * when the page appears or its binding context becomes such a view model, and detached when it
 * disappears, so that view model no longer calls into the hidden page.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyCartPage : DefaultPage
	{
		public MyCartPage()
		{
			InitializeComponent();
			// The rows are built in code (MyCartPage.CartRowTemplate and .AddressCellTemplate).
			CartList.ItemTemplate = new DataTemplate(LoadDataTemplate);
			AddressList.ItemTemplate = new DataTemplate(CreateAddressCell);
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = this.BindingContext as MyCartViewModel;

            // A binding context of any other type, or null, leaves the page without handlers.
            if (vm != null)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnDisappearing()
        {
            var vm = this.BindingContext as MyCartViewModel;

            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e) { }

        public async Task Vm_TransitionIn(object sender, EventArgs e) { }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = this.BindingContext as MyCartViewModel;

            if (vm != null)
            {
                // Removing the handler first keeps a repeated binding-context change with the same
                // view model from registering it twice, and removing a handler that is not
                // attached has no effect.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionOut += Vm_TransitionOut;

                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
