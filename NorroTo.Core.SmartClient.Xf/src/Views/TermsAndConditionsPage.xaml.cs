/*
 * Code-behind for a page that slides its PartR element 1000 units to the right or back to its
 * origin when its view model raises TransitionOut or TransitionIn. The handlers are attached when
 * the page appears or its binding context becomes a TermsAndConditionsViewModel, and detached when
 * it disappears.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsPage : DefaultPage
    {
        public TermsAndConditionsPage()
        {
            InitializeComponent();
        }


        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            // The returned task completes only once the one-second slide ends.
            await PartR.TranslateTo(1000, 0, 1000, null);
        }


        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            // The animation's own task is discarded, so this completes once the animation starts
            // rather than when it ends.
            await Task.Run(() => { PartR.TranslateTo(0, 0, 1000, null); });
        }

        protected override void OnDisappearing()
        {
            TermsAndConditionsViewModel model = this.BindingContext as TermsAndConditionsViewModel;
            if (model != null)
            {
                // Detaching here stops a hidden page from reacting to model events.
                model.TransitionOut -= Vm_TransitionOut;
                model.TransitionIn -= Vm_TransitionIn;
            }
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            TermsAndConditionsViewModel model = this.BindingContext as TermsAndConditionsViewModel;

            if (model != null)
            {
                model.TransitionOut += Vm_TransitionOut;
                model.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            TermsAndConditionsViewModel model = this.BindingContext as TermsAndConditionsViewModel;
            if (model != null)
            {
                // Removing first keeps each handler attached once if OnAppearing already
                // subscribed; removing an unattached handler does nothing.
                model.TransitionOut -= Vm_TransitionOut;
                model.TransitionIn -= Vm_TransitionIn;

                model.TransitionOut += Vm_TransitionOut;
                model.TransitionIn += Vm_TransitionIn;
            }
        }
    }
}
