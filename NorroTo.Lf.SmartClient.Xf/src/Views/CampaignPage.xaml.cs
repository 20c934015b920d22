/*
 * Runs the enter and exit animations of the campaign page's two layout parts, PartL1 and PartL2,
 * when its CampaignViewModel raises TransitionOut or TransitionIn. Handlers are attached on
 * binding-context change and on appearing, and detached on disappearing. A shared first-appearance
 * flag makes the first TransitionOut do nothing, and while it is set, TransitionIn snaps both
 * parts to their start positions before animating.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Lf.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPage : DefaultPage
    {
        /// <summary>
        /// Only the first TransitionOut clears this; TransitionIn reads it but never resets it.
        /// </summary>
        bool _firstAppear = true;

        public CampaignPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is CampaignViewModel vm)
            {
                // Removing before adding stops repeated binding-context changes from attaching the
                // same handler twice.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionOut += Vm_TransitionOut;

                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
            if (_firstAppear)
            {
                _firstAppear = false;
                return;
            }

            // PartL1 moves to the GotNet point over 320 ms while PartL2 slides off the left edge
            // (x = -page width) over 280 ms; the task ends when both finish.
            await Task.WhenAll(this.PartL1.LayoutTo(new Rectangle(App.Instance.GotNetX, App.Instance.GotNetY, this.PartL1.Width, this.PartL1.Height), 320, Easing.SpringIn),
                               this.PartL2.LayoutTo(new Rectangle(-this.Width, App.Instance.GotNetY, this.PartL2.Width, this.PartL2.Height), 280)
                               );
        }

        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
            if (_firstAppear)
            {
                this.PartL1.TranslationX = this.PartL2.TranslationX = 0;
                this.PartL1.TranslationY = this.PartL2.TranslationY = 0;
                // A duration of 0 places each part at once, so the animation below starts from
                // these positions.
                this.PartL1.LayoutTo(new Rectangle(App.Instance.GotNetX, App.Instance.GotNetY, this.PartL1.Width, this.PartL1.Height), 0, Easing.BounceIn);
                this.PartL2.LayoutTo(new Rectangle(-this.Width, App.Instance.GotNetY, this.PartL2.Width, this.PartL2.Height), 0, Easing.BounceIn);
            }

            // PartL1 keeps its current Y and moves only horizontally.
            await Task.WhenAll(this.PartL1.LayoutTo(new Rectangle(App.Instance.GotNetX, this.PartL1.Y, this.PartL1.Width, this.PartL1.Height), 320, Easing.SpringIn),
                this.PartL2.LayoutTo(new Rectangle(-this.PartL2.TranslationX, App.Instance.GotNetY, this.PartL2.Width, this.PartL2.Height), 280)
                               );
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is CampaignViewModel vm)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is CampaignViewModel vm)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }
    }
}
