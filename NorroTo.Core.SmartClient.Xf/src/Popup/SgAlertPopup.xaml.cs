/*
 * Defines a large popup page whose layout comes from compiled XAML and which exposes settable OK
 * and cancel click handlers.
 */
using DLToolkit.Forms.Controls;
using NorroTo.Core.SmartClient.Xf.Libs;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Popup
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SgAlertPopup : DefaultPopupPage
	{
		public EventHandler OKClick { get; set; }
		public EventHandler CancelClick { get; set; }

		public SgAlertPopup() : base(PopupSize.Large)
        {
			// Builds the XAML-defined controls; it must run in the constructor before the page is
			// shown.
			InitializeComponent();
		}
	}
}
