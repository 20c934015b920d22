/*
 * Hosts one menu entry as a view whose binding context is the given MenuItem, and animates it when
 * that item raises TransitionOut or TransitionIn. Its button colour is picked from the item's
 * CurrentPage when the context is set.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient;
using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public partial class MenuItemPage : ContentView
    {
        public MenuItemPage(MenuItem menuItem)
        {
            InitializeComponent();
            this.BindingContext = menuItem;
        }

        /// <summary>
        /// Assigning BindingContext in the constructor calls this override, so handlers are wired
        /// as soon as the view is built.
        /// </summary>
        protected override void OnBindingContextChanged()
		{
            base.OnBindingContextChanged();
			MenuItem vm = BindingContext as MenuItem;
			if (vm != null) {
				// Removing each handler before adding it keeps at most one subscription per
				// handler when the same item is assigned again.
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionIn += Vm_TransitionIn;
				DefaultButton.BackgroundColor = ((MenuItem)(vm)).CurrentPage == "MainMenu_Basic_Button_About" ? Color.FromHex("3FAFD4") : Color.FromHex("0098CC");
			}
		}

		async Task Vm_TransitionOut (object sender, EventArgs e) {
			// The whole item slides 1000 units right over 350 ms.
			await this.TranslateTo(1000 , 0 , 350);
		}

		async Task Vm_TransitionIn (object sender, EventArgs e) {
			await Task.Run (()=>{
				this.TranslateTo(0 , 0 , 350);
			});
		}
    }
}
