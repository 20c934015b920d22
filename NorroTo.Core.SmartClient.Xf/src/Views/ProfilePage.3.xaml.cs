/*
 * Sets up the profile page: it fills the nick name entry once and gives the address list a row
 * template whose button is bound to the row's address and to commands on the list's binding
 * context. The left and right swipe handlers move the PartR panel off to x = 1000 and back to x =
 * 0, each over 1000 ms.
 */
using NorroTo.Core.SmartClient.Xf.ViewModels;
using NorroTo.Core.SmartClient.Xf.Contents;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using NorroTo.Core.SmartClient.Xf.Libs;
using VeldeLin.En.Models;
using NorroTo.Core.SmartClient.Models;
using VeldeLin.En.Models.BaseDB.Sales;
using static NorroTo.Core.SmartClient.Xf.Contents.Common;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePage : DefaultPage
    {
        public ProfilePage()
        {
            InitializeComponent();

            // Read once at construction, so later changes to the nick name are not reflected here.
            NickNameEntry.Text = new NorroToInfo().GetNickName();

      AddressList.ItemId = "Id";
      AddressList.ItemTemplate = new DataTemplate(() =>
      {
        // Star heights share the cell height by weight 8:7:4 (total 19), so a 190-unit cell gives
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
        // Zero-based row 1 is the middle row, so the button sits between the two spacer rows.
        Grid.SetRow(addressButton, 1);
        addressButton.SetBinding(AddressButtonView.AddressProperty, new Binding("."));
        // The cell's own binding context is the address item, so page-level values are reached
        // through the list's BindingContext.
        addressButton.SetBinding(AddressButtonView.ScreenWidthProperty, new Binding("BindingContext.ScreenWidth", source: AddressList));
        addressButton.SetBinding(AddressButtonView.AddCommandProperty, new Binding("BindingContext.AddAddressCommand", source: AddressList));
        addressButton.SetBinding(AddressButtonView.EditCommandProperty, new Binding("BindingContext.EditAddressCommand", source: AddressList));
        // Binding "." passes the row's address item itself, so the edit and delete commands know
        // which address to act on.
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

    async void PartForm_OnSwipedLeft(object sender, EventArgs e)
        {
            await SlidePartROut();
        }

        async void PartForm_OnSwipedRight(object sender, EventArgs e)
        {
            await SlidePartRIn();
        }

        async void NickNameBorder_OnTouched(object sender, EventArgs e)
        {
            
        }

        async Task SlidePartROut()
        {
            // Returns once the one-second slide to x = 1000 finishes.
            await PartR.TranslateTo(1000, 0, 1000);
        }

        /// <summary>
        /// Brings PartR back from the offset set by SlidePartROut to its resting position.
        /// </summary>
        async Task SlidePartRIn()
        {
            await Task.Run(() => { PartR.TranslateTo(0, 0, 1000); });
        }

    }
}
