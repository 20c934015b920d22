/*
 * Defines a popup page that passes the large popup size to its base page, then builds its content
 * from compiled XAML.
 */
namespace NorroTo.Core.SmartClient.Xf.Popup {
    using Rg.Plugins.Popup.Pages;
    using NorroTo.Core.SmartClient.Xf.Libs;
    using Xamarin.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PasswordPopup_2 : DefaultPopupPage {
        public PasswordPopup_2() : 
                base(NorroTo.Core.SmartClient.Xf.Libs.PopupSize.Large) {
            // The base constructor with the large size has already run by the time this call loads
            // the XAML.
            this.InitializeComponent();
        }
    }
}
