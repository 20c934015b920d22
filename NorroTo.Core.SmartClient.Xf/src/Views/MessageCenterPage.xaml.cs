/*
 * Slides the page's PartR1 and PartR2 elements out and back in when its MessageCenterViewModel
 * raises TransitionOut or TransitionIn. The page attaches its handlers when it appears or gets a
 * new binding context, and detaches them when it disappears.
 */
using NorroTo.Core.SmartClient.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;
using System;

namespace NorroTo.Core.SmartClient.Xf.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessageCenterPage : DefaultPage
	{
		public MessageCenterPage()
		{
			InitializeComponent();
		}

		public async Task Vm_TransitionOut(object sender, EventArgs e)
		{
			
			// Both 1000 ms slides to an x offset of 1000 run together, and this completes only
			// when both have finished.
			await Task.WhenAll(
				PartR1.TranslateTo(1000, 0,1000),
				PartR2.TranslateTo(1000, 0, 1000));
		}

		public async Task Vm_TransitionIn(object sender, EventArgs e)
		{
			
			// The slides back to offset 0 are started but not awaited inside the lambda, so this
			// can complete before they finish.
			await Task.Run(() => {
				PartR1.TranslateTo(0, 0,1000);
				PartR2.TranslateTo(0, 0,1000);

			});
		}

		protected override void OnDisappearing()
		{
			var vm = this.BindingContext as MessageCenterViewModel;
			if (vm != null)
			{
				// Once the page is hidden, the view model's transitions no longer move its
				// elements.
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}

			base.OnDisappearing();
		}

		protected override void OnAppearing()
		{
		
			base.OnAppearing();
			var vm = this.BindingContext as MessageCenterViewModel;
			if (vm != null)
			{
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var vm = BindingContext as MessageCenterViewModel;
			if (vm != null)
			{
				// Removing before adding leaves one subscription per handler, even if OnAppearing
				// already attached them.
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;

				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}
	}
}
