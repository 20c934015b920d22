/*
 * A FlowListView that runs a bindable load-more command when the last item of its source appears
 * on screen. The control keeps no record of earlier requests. So each time the last item appears
 * again, the command runs again, provided CanExecute allows it.
 */
using DLToolkit.Forms.Controls;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class InfiniteFlowListView : FlowListView
    {
        public InfiniteFlowListView() : base()
        {
            ItemAppearing += InfiniteFlowListView_ItemAppearing;
        }

        private void InfiniteFlowListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // A source that isn't an IList, or a list with no items, never triggers a load.
            if (ItemsSource is IList items && items.Count > 0)
            {
                var last = items[items.Count - 1];
                // The item is compared with the current last element by reference, so new items
                // added to the end move the trigger point.
                if (e.Item == last && LoadMoreCommand != null)
                {
                    if (LoadMoreCommand.CanExecute(null))
                        LoadMoreCommand.Execute(null);
                }
            }
        }

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create<InfiniteListView, ICommand>(bp => bp.LoadMoreCommand, null, BindingMode.TwoWay);

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }
    }
}
