/*
 * Connects this page to a StatisticsViewModel bound as its context, so the view model's
 * TransitionIn and TransitionOut events can drive on-page animation. Handlers are attached when
 * the binding context changes and when the page appears, and detached when it disappears.
 */
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Resx;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatisticsPage : DefaultPage
    {

        public StatisticsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {

            base.OnBindingContextChanged();
            // Any other context type gives null, and the page then attaches nothing.
            var vm = BindingContext as StatisticsViewModel;
            if (vm == null) return;
            // Removing before adding keeps a single subscription when the same view model is
            // assigned again; removing an absent handler has no effect.
            vm.TransitionOut -= Vm_TransitionOut;
            vm.TransitionIn -= Vm_TransitionIn;
            vm.TransitionOut += Vm_TransitionOut;
            vm.TransitionIn += Vm_TransitionIn;


        }

        protected override void OnDisappearing()
        {
            var vm = BindingContext as StatisticsViewModel;
            if (vm != null)
            {
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            var vm = BindingContext as StatisticsViewModel;
            if (vm == null) return;
            vm.TransitionOut += Vm_TransitionOut;
            vm.TransitionIn += Vm_TransitionIn;
        

        }

       
        public async Task Vm_TransitionOut(object sender, System.EventArgs e)
        {


        }

        /// <summary>
        /// Awaiting the slide means the returned task completes only once SlidePartRIn has
        /// finished.
        /// </summary>
        public async Task Vm_TransitionIn(object sender, System.EventArgs e)
        {
            // PartR starts 1000 to the right (InitializeComponent); this slides it in.
            await SlidePartRIn();
        }
    }
}
