/*
 * Connects an address-entry page to its view model and to its own entry fields. The view model's
 * TransitionOut and TransitionIn events slide PartR 1000 units to the right and back to its layout
 * position. Each field's OnNextTab event moves focus along a fixed chain: ShippingAddress,
 * ReceiverName, Address, PostalCode, Tel, and after Tel focus is released. OnAppearing and
 * OnBindingContextChanged attach these handlers, and OnDisappearing detaches them. Every attach
 * removes the handler first, so each handler is attached at most once per source.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileAddressPage : NorroTo.Core.SmartClient.Xf.Libs.DefaultPage
    {
        public ProfileAddressPage()
        {
            InitializeComponent();
        }
        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // This call finishes when the 1000 ms slide has ended.
            await PartR.TranslateTo(1000,0,1000);
        }

        /// <summary>
        /// The slide back to (0,0) is started inside Task.Run and its task is not awaited. The
        /// returned task therefore completes as soon as the animation has been started, not after
        /// the 1000 ms slide.
        /// </summary>
        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            await Task.Run(() => {
                PartR.TranslateTo(0,0,1000);
            });
        }

        protected override void OnDisappearing()
        {
            // A null context or one of another type skips the view model detach, while the field
            // detaches below still run.
            var vm = BindingContext as ProfileAddressViewModel;

            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }
            if(ShippingAddress!=null){
                ShippingAddress.OnNextTab -= ShippingAddress_OnNextTab;
            }
            if(ReceiverName!=null){
                ReceiverName.OnNextTab -= ReceiverName_OnNextTab;
            }
            if(Address!=null){
                Address.OnNextTab -= Address_OnNextTab;
            }
            if(PostalCode!=null){
                PostalCode.OnNextTab -= PostalCode_OnNextTab;
            }
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var vm = BindingContext as ProfileAddressViewModel;

            if (vm != null)
            {
                // Removing a handler that is not attached does nothing. Because both this method
                // and OnBindingContextChanged subscribe, removing first keeps a second call from
                // attaching a duplicate, which would otherwise run each slide twice per event.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
            // Each link is attached only when its source field and the field it focuses are both
            // present, because the handler calls Focus on that target.
            if(ShippingAddress!=null && ReceiverName != null){
                ShippingAddress.OnNextTab -= ShippingAddress_OnNextTab;
                ShippingAddress.OnNextTab += ShippingAddress_OnNextTab;
            }
            if(ReceiverName!=null && Address != null){
                ReceiverName.OnNextTab -= ReceiverName_OnNextTab;
                ReceiverName.OnNextTab += ReceiverName_OnNextTab;
            }
            if(Address!=null && PostalCode !=null){
                Address.OnNextTab -= Address_OnNextTab;
                Address.OnNextTab += Address_OnNextTab;
            }
            if(PostalCode!=null && Tel!=null){
                PostalCode.OnNextTab -= PostalCode_OnNextTab;
                PostalCode.OnNextTab += PostalCode_OnNextTab;
            }
        }
        /// <summary>
        /// Repeats the OnAppearing wiring so that a view model assigned after the page has appeared
        /// still receives its transition handlers.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var vm = BindingContext as ProfileAddressViewModel;

            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;

                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
            if(ShippingAddress!=null && ReceiverName != null){
                ShippingAddress.OnNextTab -= ShippingAddress_OnNextTab;
                ShippingAddress.OnNextTab += ShippingAddress_OnNextTab;
            }
            if(ReceiverName!=null && Address != null){
                ReceiverName.OnNextTab -= ReceiverName_OnNextTab;
                ReceiverName.OnNextTab += ReceiverName_OnNextTab;
            }
            if(Address!=null && PostalCode !=null){
                Address.OnNextTab -= Address_OnNextTab;
                Address.OnNextTab += Address_OnNextTab;
            }
            if(PostalCode!=null && Tel!=null){
                PostalCode.OnNextTab -= PostalCode_OnNextTab;
                PostalCode.OnNextTab += PostalCode_OnNextTab;
            }
            
        }
        void PostalCode_OnNextTab(object sender, EventArgs e)
        {
            Tel.Focus();
            // Tel's handler is attached only once focus has reached Tel from PostalCode. Removing
            // it first keeps repeated passes through PostalCode from stacking copies.
            Tel.OnNextTab -= Tel_OnNextTab;
            Tel.OnNextTab += Tel_OnNextTab;
        }
        void Tel_OnNextTab(object sender, EventArgs e)
        {
            // At the end of the chain, the last field gives up focus instead of handing it on.
            Tel.Unfocus();
        }
        void ShippingAddress_OnNextTab(object sender, EventArgs e)
        {
            ReceiverName.Focus();
        }
        void ReceiverName_OnNextTab(object sender, EventArgs e)
        {
            Address.Focus();
        }
        void Address_OnNextTab(object sender, EventArgs e)
        {
            PostalCode.Focus();
        }
        private void OnClicked_City(object senders, EventArgs e) {
            // Queues the focus change on the main thread rather than applying it directly inside
            // the click handler.
            Device.BeginInvokeOnMainThread(() => {
                City.Focus();
            });
        }
        private void OnClicked_District(object senders, EventArgs e) {
            Device.BeginInvokeOnMainThread(() => {
                District.Focus();
            });
        }
        private void OnClicked_SubDistrict(object senders, EventArgs e) {
            Device.BeginInvokeOnMainThread(() => {
                SubDistrict.Focus();
            });
        }
    }
}
