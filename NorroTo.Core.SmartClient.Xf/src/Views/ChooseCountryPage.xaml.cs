/*
 * Prepares the country list when the page appears. The list is sorted by name, then, when the
 * current country code is empty, re-sorted by country type and name, and scrolled near the country
 * whose time zone matches the device's local standard time zone. Otherwise, a background thread
 * waits 10 seconds and then adds a tap handler that clears the selection. The transition handlers
 * complete without animating.
 */
using System.Threading;
using System;
using System.Linq;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Entities;

namespace NorroTo.Core.SmartClient.Xf.Views {
	[XamlFilePath ("Views\\ChooseCountryPage.xaml")]
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ChooseCountryPage {
		public ChooseCountryPage () {
			InitializeComponent ();
		}

		protected override void OnAppearing () {
			base.OnAppearing ();
			ChooseCountryViewModel vm = BindingContext as ChooseCountryViewModel;
			if (vm != null) {
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}

			var vmdata = this.BindingContext as ChooseCountryViewModel;
			vmdata.ListCountry = vmdata.ListCountry.OrderBy(item => item.CountryName).ToList ();

			if (vmdata.TCurrentCountry.CountryCode == "") {
				// The sort runs on ListCountry after the first sort, so the indexes searched next
				// refer to this order.
				vmdata.ListCountry = vmdata.ListCountry.OrderBy (x => x.CountryType.SysOptionDecode).ThenBy (x => x.CountryName).ToList();

				int indexOfSelectedCountry;

				if (Device.OS == TargetPlatform.Android) {
					TimeZoneInfo localZone = TimeZoneInfo.Local;
					// FindIndex returns -1 when no country has the local standard time zone name,
					// and the scroll step is skipped.
					indexOfSelectedCountry = vmdata.ListCountry.FindIndex (item => item.CountryTimeZone == localZone.StandardName.ToString());
				} else {
					TimeZoneInfo localZone = TimeZoneInfo.Local;
					indexOfSelectedCountry = vmdata.ListCountry.FindIndex (item => item.CountryTimeZone == localZone.StandardName.ToString());
				}

				// With more than 5 countries the target is usually three past the match. With 20
				// countries, a match at 4 scrolls to item 7; a match at 18 gives 21, which is not
				// below 20, and 20 - 21 is negative, so item 18 itself. Five or fewer countries
				// scroll to the match.
				if (indexOfSelectedCountry >= 0)
					CountriesList.ScrollTo (vmdata.ListCountry.Count > 5 ? 
						((indexOfSelectedCountry + 3) < vmdata.ListCountry.Count ? vmdata.ListCountry [indexOfSelectedCountry + 3] :
							((vmdata.ListCountry.Count - (indexOfSelectedCountry + 3)) >= 0 ? vmdata.ListCountry [vmdata.ListCountry.Count - (indexOfSelectedCountry + 3)] : vmdata.ListCountry [indexOfSelectedCountry])) : vmdata.ListCountry [indexOfSelectedCountry], ScrollToPosition.End, true);
			} else {
				vmdata.ListCountry = vmdata.ListCountry.OrderBy (x => x.CountryName).ToList ();

				// The handler is added on the main thread after the 10 second sleep, so taps
				// during that time keep their selection.
				new Thread (() => {
					Thread.Sleep (10000);
					Device.BeginInvokeOnMainThread (() => {
					CountriesList.ItemTapped += (sender, eventArgs) => {
						CountriesList.SelectedItem = null;
					};
				});
				}) {
				}.Start ();
			}
		}

		protected override void OnDisappearing () {
			base.OnDisappearing ();

			ChooseCountryViewModel vm = BindingContext as ChooseCountryViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}
		}

		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();
			ChooseCountryViewModel vm = BindingContext as ChooseCountryViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		async Task Vm_TransitionOut (object sender, EventArgs e) {
			await Task.Run (() => {
			});
		}

		async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (() => {
			});
		}
	}
}
