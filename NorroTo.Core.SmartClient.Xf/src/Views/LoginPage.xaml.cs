/*
 * Login view that hooks its LoginViewModel's transition events and shows a progress dialog while
 * credential edits update the command state. On TransitionOut it removes every page below itself
 * from the navigation stack, leaving the login page as the only page. TransitionIn does nothing.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage {
        /// <summary>
        /// A single dialog service is shared by both text-change handlers, which show and dismiss
        /// the same window type.
        /// </summary>
        ProgressDialogService ProgressDialogService { get; } = new ProgressDialogService();

        public LoginPage() {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
			LoginViewModel vm = BindingContext as LoginViewModel;
			if (vm != null) {
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
        }

        protected override void OnDisappearing()
        {
			LoginViewModel vm = BindingContext as LoginViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}

			base.OnDisappearing();
        }

		async Task Vm_TransitionOut (object sender, EventArgs e) {
			await Device.InvokeOnMainThreadAsync (()=>{
				// The loop walks down from the page below the top. For stack [A, B, C]: i = 1
				// removes B, leaving [A, C]; i = 0 removes A, leaving [C].
				if ((this.Navigation.NavigationStack.Count > 0) && (this.Navigation.NavigationStack.Count > 1)){
					for(int i = this.Navigation.NavigationStack.Count - 2; i >= 0; i--) {
						this.Navigation.RemovePage(this.Navigation.NavigationStack[i]);
					}
				}
			});
		}

		async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (()=>{
			});
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
			LoginViewModel vm = BindingContext as LoginViewModel;
			if (vm != null) {
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;
			}
        }

        /// <summary>
        /// The dialog is shown before the check and dismissed after it, so it also flashes when
        /// SetEnableCommand cannot execute; the command runs on a worker thread.
        /// </summary>
        private async void name_TextChanged(object sender, EventArgs e) {
            var vm = (LoginViewModel)BindingContext;

			this.ProgressDialogService.Show (ProgressDialogVM.ProgressWindowType);
            if (vm.SetEnableCommand.CanExecute(null)) {
                await Task.Run(() => vm.SetEnableCommand.Execute(null));
            }
			this.ProgressDialogService.Dismiss (ProgressDialogVM.ProgressWindowType);

        }

        /// <summary>
        /// Same steps as the name handler, for the password field.
        /// </summary>
        private async void password_TextChanged(object sender, EventArgs e) {
            var vm = (LoginViewModel)BindingContext;
			this.ProgressDialogService.Show (ProgressDialogVM.ProgressWindowType);
            if (vm.SetEnableCommand.CanExecute(null)) {
                await Task.Run(() => vm.SetEnableCommand.Execute(null));
            }
			this.ProgressDialogService.Dismiss (ProgressDialogVM.ProgressWindowType);
        }
    }
}
