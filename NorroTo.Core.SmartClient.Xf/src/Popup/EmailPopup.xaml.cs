/*
 * Popup page whose layout comes from compiled XAML, sized large through its base page, with
 * settable OK and cancel event handlers.
 */
using System;
using Rg.Plugins.Popup.Services;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPopup : DefaultPopupPage
    {
        public EventHandler OKClick { get; set; }
        public EventHandler CancelClick { get; set; }
        public EmailPopup() : base(PopupSize.Large)
        {
         
            // Builds the controls declared in the XAML markup for this page.
            InitializeComponent();

        }
    }
}
