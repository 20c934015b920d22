/*
 * Animates the product detail view for its ProductDetailViewModel: on TransitionOut the PartL and
 * PartR views slide away, and on TransitionIn they return to their start. Handlers are added on
 * appearing and when the binding context changes, and removed on disappearing.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Popups;

namespace NorroTo.Core.SmartClient.Xf.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductDetailPage {
		public ProductDetailPage () {
			InitializeComponent ();
		}

		protected override void OnAppearing () {
			base.OnAppearing ();
			ProductDetailViewModel vm = BindingContext as ProductDetailViewModel;
			if (vm != null) {
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		protected override void OnDisappearing () {
			ProductDetailViewModel vm = BindingContext as ProductDetailViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}

			base.OnDisappearing ();
		}

		/// <summary>
		/// PartL and PartR slide off to opposite sides over 1000 ms; the task ends when both finish.
		/// </summary>
		public async Task Vm_TransitionOut (object sender, EventArgs e) {
			await Task.WhenAll (
				PartL.TranslateTo (-1000, 0, 1000),
				PartR.TranslateTo (1000, 0, 1000));
		}

		/// <summary>
		/// Both slides back to 0 are started inside Task.Run without being awaited, so this task
		/// ends once they begin, not after 1000 ms.
		/// </summary>
		public async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (() => {
				PartL.TranslateTo (0, 0, 1000);
				PartR.TranslateTo (0, 0, 1000);
			});
		}

		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();
			// Removing before adding keeps one subscription per handler when the context is set
			// more than once.
			ProductDetailViewModel vm = BindingContext as ProductDetailViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}
	}
}
