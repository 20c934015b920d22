/*
 * Code-behind for a popup page that asks its base class for a large size and builds its layout
 * from compiled XAML.
 */
namespace NorroTo.Core.SmartClient.Xf.Popup
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordPopup : DefaultPopupPage
    {
        public PasswordPopup() : base(Libs.PopupSize.Large)
        {
            // Builds the controls declared in XAML; named elements are null until this runs.
            this.InitializeComponent();
        }
    }
}
