using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : DefaultPage
    {
        ProfileViewModel profileViewModel;

        public ProfilePage()
        {
            InitializeComponent();
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e) {


        }

        public async Task Vm_TransitionIn(object sender, EventArgs e) {

        }

        protected override void OnDisappearing()
        {
            // Detach so a view model that outlives the page no longer calls into it while hidden.
            if (BindingContext is ProfileViewModel vm)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is ProfileViewModel vm)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        private void NickNameEntry_Unfocused(object sender, FocusEventArgs e) {
            // Focus can be lost before any view model is bound, and CanExecute keeps the save from
            // running when the command disallows it.
            if (profileViewModel != null && profileViewModel.EditNickNameCommand.CanExecute()) {
                // 포커스 잃으면 실행.
                profileViewModel.EditNickNameCommand.Execute();
            } 
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            ProfileViewModel vm = BindingContext as ProfileViewModel;

            // The entry can still be null if the binding context is set while the XAML is loading.
            if (NickNameEntry != null) {
                // Removing first keeps a single handler when the binding context changes
                // repeatedly, so each focus loss saves once.
                NickNameEntry.Unfocused -= NickNameEntry_Unfocused;
                NickNameEntry.Unfocused += NickNameEntry_Unfocused;
            }

            if (vm != null) {
                profileViewModel = vm;
                profileViewModel.OnFocusKeyboard += FocusKeyboard;

                // Removing first keeps these handlers from stacking when the same view model is
                // bound again.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        public void FocusKeyboard(object sender, EventArgs e) {
            NickNameEntry.Focus();
        }
    }
}
