/*
 * Code-behind for a profile page that builds the address list's row template in code, where each
 * row is a three-row grid holding an address button. The button is bound to its own address item
 * and to the list's page-level view model commands. The page subscribes to the ProfileViewModel's
 * TransitionOut and TransitionIn events to slide PartR out and back. When the nickname entry loses
 * focus it runs the view model's nickname-edit command, and the view model can raise
 * OnFocusKeyboard to move focus back to that entry.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Contents;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : DefaultPage
    {
        /// <summary>
        /// Set only in OnBindingContextChanged when the new context is a ProfileViewModel, and kept
        /// if a later context is of another type; the unfocus handler reads it.
        /// </summary>
        ProfileViewModel profileViewModel;

        public ProfilePage()
        {
            InitializeComponent();

      AddressList.ItemTemplate = new DataTemplate(() =>
      {
        // The star heights split the cell 8:7:4 out of 19 parts, so a 190-unit-high cell gives
        // rows of 80, 70 and 40.
        RowDefinition row1 = new RowDefinition { Height = new GridLength(8, GridUnitType.Star) };
        RowDefinition row2 = new RowDefinition { Height = new GridLength(7, GridUnitType.Star) };
        RowDefinition row3 = new RowDefinition { Height = new GridLength(4, GridUnitType.Star) };

        AddressButtonView addressButton = new AddressButtonView
        {
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          BackgroundColor = Color.Transparent
        };
        // The button sits in the middle row, so the first and third rows act as spacing above and
        // below it.
        Grid.SetRow(addressButton, 1);
        addressButton.SetBinding(AddressButtonView.AddressProperty, new Binding("."));
        // With the list as the source, "BindingContext." paths reach the page's view model instead
        // of the row's address item.
        addressButton.SetBinding(AddressButtonView.ScreenWidthProperty, new Binding("BindingContext.ScreenWidth", source: AddressList));
        addressButton.SetBinding(AddressButtonView.AddCommandProperty, new Binding("BindingContext.AddAddressCommand", source: AddressList));
        addressButton.SetBinding(AddressButtonView.EditCommandProperty, new Binding("BindingContext.EditAddressCommand", source: AddressList));
        // Edit and delete receive the row's own address item as their command parameter.
        addressButton.SetBinding(AddressButtonView.EditCommandParameterProperty, new Binding("."));
        addressButton.SetBinding(AddressButtonView.DeleteCommandProperty, new Binding("BindingContext.DeleteAddressCommand", source: AddressList));
        addressButton.SetBinding(AddressButtonView.DeleteCommandParameterProperty, new Binding("."));

        return new ViewCell
        {
          View = new Grid
          {
            ColumnSpacing = 0,
            RowSpacing = 0,
            BackgroundColor = Color.Transparent,
            Margin = new Thickness(0),
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowDefinitions = { row1, row2, row3 },
            Children = { addressButton }
          }
        };
      });
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e) {
            await SlidePartROut();
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e) {
            await SlidePartRIn();
        }

        async Task SlidePartROut()
        {
            // Returns once the one-second slide to x = 1000 finishes.
            await PartR.TranslateTo(1000, 0, 1000);
        }

        async Task SlidePartRIn()
        {
            await Task.Run(() => { PartR.TranslateTo(0, 0, 1000); });
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing while the page is hidden stops view model transitions from animating
            // it.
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
            // Running the command only when CanExecute returns true commits the nickname when the
            // entry loses focus.
            if (profileViewModel != null && profileViewModel.EditNickNameCommand.CanExecute()) {
                // 포커스 잃으면 실행.
                profileViewModel.EditNickNameCommand.Execute();
            } 
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            ProfileViewModel vm = BindingContext as ProfileViewModel;

            // The removal before the addition keeps the handler attached once when the binding
            // context changes more than once.
            if (NickNameEntry != null) {
                NickNameEntry.Unfocused -= NickNameEntry_Unfocused;
                NickNameEntry.Unfocused += NickNameEntry_Unfocused;
            }

            if (vm != null) {
                profileViewModel = vm;
                profileViewModel.OnFocusKeyboard += FocusKeyboard;

                // Removing before adding means a repeated bind to the same view model leaves one
                // handler per event.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        /// <summary>
        /// Raised by the view model's OnFocusKeyboard event to put the cursor back into the
        /// nickname entry.
        /// </summary>
        public void FocusKeyboard(object sender, EventArgs e) {
            NickNameEntry.Focus();
        }
    }
}
