/*
 * A popup page whose layout comes from compiled XAML and whose size is the base class's medium
 * preset.
 */
using Rg.Plugins.Popup.Services;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailPopup : DefaultPopupPage
    {
        public MessageDetailPopup() : base(PopupSize.Medium)
        {
            // Builds the XAML-declared controls, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
