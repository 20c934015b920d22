/*
 * Code-behind for a XAML-compiled popup page that builds its markup content and answers background
 * taps and back presses with fixed values.
 */
using Xamarin.Forms.Xaml;

using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultPopupPage
    {
        public DefaultPopupPage(PopupSize size)
        {
            InitializeComponent();
        }

        protected override bool OnBackgroundClicked() => false;
        /// <summary>
        /// Returning true reports the back press as handled, so the page is not closed by it.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
