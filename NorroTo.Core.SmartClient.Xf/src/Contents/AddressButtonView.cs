/*
 * A bindable tile that rebuilds its content whenever the address, any of the commands or a command
 * parameter changes. Build picks one of three shapes: nothing when no address is bound, a single
 * add button when the address ID is 0, and otherwise two white labels with edit and delete buttons
 * wired to their commands and parameters. ScreenWidth does not trigger a rebuild; it only sets the
 * tile's width to a quarter of its value. Button texts are resource keys passed through
 * TranslateExtension.
 */
using System.Windows.Input;
using NorroTo.Core.SmartClient.Xf.Libs;
using VeldeLin.En.AppServiceContract;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Contents
{
    /// <summary>
    /// A tile of the profile's address list: the "add" slot (ID 0), or an address with edit and
    /// delete buttons.
    /// </summary>
    public class AddressButtonView : ContentView
    {
        public static readonly BindableProperty AddressProperty = Create(nameof(Address), typeof(BusinessEntityDeliveryAddressUpdateRequest));
        /// <summary>
        /// For example, ScreenWidth 360 gives WidthRequest 90.
        /// </summary>
        public static readonly BindableProperty ScreenWidthProperty = BindableProperty.Create(nameof(ScreenWidth), typeof(double), typeof(AddressButtonView), 0d,
            propertyChanged: (b, o, n) => ((AddressButtonView)b).WidthRequest = (double)n / 4);
        public static readonly BindableProperty AddCommandProperty = Create(nameof(AddCommand), typeof(ICommand));
        public static readonly BindableProperty EditCommandProperty = Create(nameof(EditCommand), typeof(ICommand));
        public static readonly BindableProperty EditCommandParameterProperty = Create(nameof(EditCommandParameter), typeof(object));
        public static readonly BindableProperty DeleteCommandProperty = Create(nameof(DeleteCommand), typeof(ICommand));
        public static readonly BindableProperty DeleteCommandParameterProperty = Create(nameof(DeleteCommandParameter), typeof(object));

        /// <summary>
        /// Shared factory for the properties that rebuild on change. With a null default, Build can
        /// run while some commands are still unset. The buttons then have no command until that
        /// property changes and rebuilds them.
        /// </summary>
        static BindableProperty Create(string name, System.Type type) =>
            BindableProperty.Create(name, type, typeof(AddressButtonView), null, propertyChanged: (b, o, n) => ((AddressButtonView)b).Build());

        public BusinessEntityDeliveryAddressUpdateRequest Address { get => (BusinessEntityDeliveryAddressUpdateRequest)GetValue(AddressProperty); set => SetValue(AddressProperty, value); }
        public double ScreenWidth { get => (double)GetValue(ScreenWidthProperty); set => SetValue(ScreenWidthProperty, value); }
        public ICommand AddCommand { get => (ICommand)GetValue(AddCommandProperty); set => SetValue(AddCommandProperty, value); }
        public ICommand EditCommand { get => (ICommand)GetValue(EditCommandProperty); set => SetValue(EditCommandProperty, value); }
        public object EditCommandParameter { get => GetValue(EditCommandParameterProperty); set => SetValue(EditCommandParameterProperty, value); }
        public ICommand DeleteCommand { get => (ICommand)GetValue(DeleteCommandProperty); set => SetValue(DeleteCommandProperty, value); }
        public object DeleteCommandParameter { get => GetValue(DeleteCommandParameterProperty); set => SetValue(DeleteCommandParameterProperty, value); }

        /// <summary>
        /// Runs on every change, so bindings that arrive in any order end with a tile built from
        /// the latest values. Each run replaces Content with new views.
        /// </summary>
        void Build()
        {
            var address = Address;
            if (address == null)
                Content = null;
            else if (address.ID == 0)
                Content = Button("Profile_Button_AddAddress", AddCommand, null);
            else
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = address.Name, TextColor = Color.White },
                        new Label { Text = address.Address, TextColor = Color.White },
                        Button("Profile_Button_Edit", EditCommand, EditCommandParameter),
                        Button("Profile_Button_Delete", DeleteCommand, DeleteCommandParameter),
                    }
                };
        }

        /// <summary>
        /// The key is translated once, when the button is made. The text is a plain value, not a
        /// binding, so it stays fixed after that.
        /// </summary>
        static Button Button(string text, ICommand command, object parameter) =>
            new Button { Text = (string)new TranslateExtension { Text = text }.ProvideValue(null), Command = command, CommandParameter = parameter };
    }
}
