/*
 * Registration view that hooks its RegisterViewModel's transitions and resizes two grid rows when
 * the country control's height changes. TransitionOut removes every page below this one from the
 * navigation stack, so registration becomes the only page. The height handler animates the top and
 * bottom star rows in opposite directions, depending on whether the control has collapsed.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views {
	[XamlFilePath ("Views\\RegisterPage.xaml")]
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class RegisterPage {
		/// <summary>
		/// Counts height-change events so that only some of them start an animation.
		/// </summary>
		int tcount;

		public RegisterPage () {
			InitializeComponent ();
		}

		protected override void OnAppearing () {
			RegisterViewModel vm = BindingContext as RegisterViewModel;
			if (vm != null) {
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
			base.OnAppearing();
		}

		protected override void OnDisappearing () {
			base.OnDisappearing ();
			RegisterViewModel vm = BindingContext as RegisterViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}
		}

		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();
			RegisterViewModel vm = BindingContext as RegisterViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		async Task Vm_TransitionOut (object sender, EventArgs e) {
			await Device.InvokeOnMainThreadAsync (() => {
				// Removes pages from just below the top down to index 0; a stack [A, B, C] becomes
				// [C].
				if ((this.Navigation.NavigationStack.Count > 0) && (this.Navigation.NavigationStack.Count > 1)) {
					for (int i = this.Navigation.NavigationStack.Count - 2; i >= 0; i--) {
						this.Navigation.RemovePage (this.Navigation.NavigationStack [i]);
					}
				}
			});
		}

		async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (() => {
			});
		}

		private async void pk_CboCountries_HeightChanged(object sender, EventArgs e)
		{
			// Starting from 0, the first two events only count up to 2; the third resets to 1 and
			// animates, the fourth counts to 2, and the fifth animates again, so after the first
			// two every second event runs.
			if (tcount < 2)
			{
				tcount += 1;
				return;
			}
			else
				tcount = 1;
			var myDef = FindByName("wLogin_Def") as RowDefinition;
			if (myDef != null)
			{
				RowDefinition top = wLogin_Def;
				RowDefinition bottom = wPass_Def;
				// A height of 0 or -1 counts as collapsed: the top row shrinks and the bottom row
				// grows; any other height does the reverse.
				if (((sender as _CountryUserControl).Height == 0) || ((sender as _CountryUserControl).Height == -1))
				{
					// 25 steps of 2.5 stars, 20 ms apart, shift each row by up to 62.5 stars over
					// about 500 ms. Each step is clamped to the range 0 to 100.
					for(int i = 0;i<25;i++)
					{
						top.Height = new GridLength(((top.Height.Value - 2.5) < 0 ? 0 : (top.Height.Value - 2.5)), GridUnitType.Star);
						bottom.Height = new GridLength(((bottom.Height.Value + 2.5) > 100 ? 100 : (bottom.Height.Value + 2.5)), GridUnitType.Star);
						await Task.Delay(20);
					}
				}
				else
				{
					for(int i = 0;i<25;i++)
					{
						top.Height = new GridLength(((top.Height.Value + 2.5) > 100 ? 100 : (top.Height.Value + 2.5)), GridUnitType.Star);
						bottom.Height = new GridLength(((bottom.Height.Value - 2.5) < 0 ? 0 : (bottom.Height.Value - 2.5)), GridUnitType.Star);
						await Task.Delay(20);
					}
				}
			}
		}
	}
}
