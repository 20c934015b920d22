/*
 * Sets up a page with two lists whose rows are built in code, and wires the page's handlers to the
 * transition events of a HistoryViewModel binding context. Handlers are attached when the binding
 * context changes or the page appears, and detached when it disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.ViewModels;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : DefaultPage
    {
        public HistoryPage()
        {
            InitializeComponent();
            // The rows are built in code (HistoryPage.PurchaseRowTemplate and .TransactionRowTemplate).
            PurchaseList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            // The transaction list takes its template from a new HistoryItemTemplate instance
            // rather than from the page, so the two lists can build different rows.
            TransactionList.ItemTemplate = new DataTemplate(new HistoryItemTemplate().LoadDataTemplate);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The as cast gives null for any other binding context, and then no events are wired.
            HistoryViewModel vm = this.BindingContext as HistoryViewModel;
            if (vm != null)
            {
                // Removing before adding keeps a single subscription when the same view model is
                // set again; removing a handler that was never added does nothing.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }
        protected override void OnDisappearing()
        {
            HistoryViewModel vm = this.BindingContext as HistoryViewModel;

            if (vm != null)
            {
                // This pairs with the subscription in OnAppearing, so the view model's events stop
                // calling this page while it is off screen.
                vm.TransitionOut -= Vm_TransitionOut;
                vm.TransitionIn -= Vm_TransitionIn;
            }

            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            HistoryViewModel vm = this.BindingContext as HistoryViewModel;

            if (vm != null)
            {
                vm.TransitionOut += Vm_TransitionOut;
                vm.TransitionIn += Vm_TransitionIn;
            }
        }

        public async Task Vm_TransitionOut(object sender, EventArgs e)
        {
        }
        public async Task Vm_TransitionIn(object sender, EventArgs e)
        {
        }
    }
}
