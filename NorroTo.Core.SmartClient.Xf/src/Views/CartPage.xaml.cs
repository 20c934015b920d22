/*
 * Drives the cart view's animations and popups from its CartViewModel. While the page is visible
 * it listens for the view model's TransitionOut and TransitionIn events and for four
 * MessagingCenter messages: a stock-out alert, a printer deletion request, an out-of-stock check
 * and a command bar refresh. Popup answers are passed back to the view model through its commands
 * or re-broadcast as another message. OnDisappearing removes the same subscriptions, so the two
 * lifecycle methods must stay paired.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.Popups;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Localize;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views {
	[XamlFilePath ("Views\\CartPage.xaml")]
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class CartPage {
		public CartPage () {
			InitializeComponent ();
		}

		/// <summary>
		/// Holds the message argument most recently confirmed for deletion and passes it to
		/// ClickPrinterDelMessage.
		/// </summary>
		object ChooseThisPrinter;

		protected override void OnAppearing () {
			base.OnAppearing ();
			CartListView.BackgroundColor = Color.Transparent;
			CartViewModel vm = BindingContext as CartViewModel;
			if (vm != null) {
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
				// A stock-out message clears the busy flag and shows the message text as a short
				// alert.
				MessagingCenter.Subscribe<TFailed, string> (this, MobileLocalizeHelper.AppMessage_WhenStockOutWhenTryToGoPrint, (_sender, arg) => {
					vm.IsBusy = false;
					DependencyService.Get<IMessage>().ShortAlert(arg);
				});
				MessagingCenter.Instance.Subscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenDeletePrinter, async (sender, arg) => {
					// The argument's text goes into the translated question; only a true answer
					// from the popup deletes.
					bool answer = await Navigation.PushPopupAsync (new ConfirmationPopupPage (Resources.Checkname.ConfirmationPopup_DeletePrinterFromCard_0.ParseAndTranslate (arg.ToString(),true), "item_question", "defaultSubActionButton", MobileLocalizeHelper.DeleteCmd, "defaultButton", MobileLocalizeHelper.DeclineCmd));

					if (answer) {
						ChooseThisPrinter = arg;
						vm.ClickPrinterDelMessage.Execute (ChooseThisPrinter);
					}
				});
				MessagingCenter.Subscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenCheckInStock, async (sender,arg) =>{
					bool answer = await Navigation.PushPopupAsync (new ConfirmationPopupPage (MobileLocalizeHelper.OutofstockMessage, "item_error", "defaultSubActionButton", Resources.Checkname.ActionSheet_Button_REGION_GOPRINTING_0.ParseAndTranslate(vm.CountPrinter.ToString(),true,true), "defaultButton", MobileLocalizeHelper.DeclineCmd));
					// The busy flag is cleared whatever the answer; only "yes" broadcasts the
					// delete-all-out-of-stock message carrying CannotGoPrintDemo.
					vm.IsBusy = false;
					if (answer) {
						MessagingCenter.Instance.Send<Object,Object> (this, MobileLocalizeHelper.AppMessage_WhenDeleteAllOutOfStockPrinter, vm.CannotGoPrintDemo);
					}
				});
				MessagingCenter.Instance.Subscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenRefreshCommandBar, (sender, arg) => {
					const double animationTime = 120;
					// With no printers and an empty grouped list, the bar slides 1000 units right
					// over 120 ms; otherwise it jumps to 1000 and slides back to 0, so it enters
					// from the right on every refresh.
					if ((vm.CountPrinter == 0) && (vm.printGroupedCopyList.Count == 0)) {
						vm.ShowCommandBar = false;
						CommandBar.TranslateTo (1000, 0, (uint)animationTime, Easing.Linear);
					} else {
						vm.ShowCommandBar = true;
						CommandBar.TranslationX = 1000;
						CommandBar.TranslateTo (0, 0, (uint)animationTime, Easing.Linear);
					}
				});
			}
		}

		protected override void OnDisappearing () {
			CartViewModel vm = BindingContext as CartViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				// Each unsubscribe uses the same key and type arguments as its subscribe; any
				// mismatch would leave that handler attached.
				MessagingCenter.Unsubscribe<TFailed, string> (this, MobileLocalizeHelper.AppMessage_WhenStockOutWhenTryToGoPrint);
				MessagingCenter.Instance.Unsubscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenDeletePrinter);
				MessagingCenter.Instance.Unsubscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenCheckInStock);
				MessagingCenter.Instance.Unsubscribe<object,object> (this, MobileLocalizeHelper.AppMessage_WhenRefreshCommandBar);
			}
			base.OnDisappearing ();
		}

		async Task Vm_TransitionOut (object sender, EventArgs e) {
			// This task ends when the 1000 ms slide finishes.
			await CartContent.TranslateTo (-1000, 0, 1000);
		}

		/// <summary>
		/// TranslateTo is started inside Task.Run and not awaited, so this task ends once the slide
		/// has begun rather than when it finishes.
		/// </summary>
		async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (() => {
				CartContent.TranslateTo (0, 0, 1000);
			});
		}

		protected override void OnBindingContextChanged () {
			base.OnBindingContextChanged ();
			CartViewModel vm = BindingContext as CartViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;	
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;	
			}
		}
	}
}
