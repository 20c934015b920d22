using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class InfiniteListView : ListView
    {
        /// <summary>
        /// Item count when more data was last requested; it starts at 0 and is reset when the items source is replaced.
        /// </summary>
        int countAtLastLoadRequest { get; set; }
        public InfiniteListView()
        {
            ItemAppearing += InfiniteListView_ItemAppearing;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemsSourceProperty.PropertyName)
                countAtLastLoadRequest = 0;
        }

       
        private void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (ItemsSource is IList items)
            {
                var last = items[items.Count - 1];
                // Fires once per list length. With 20 items the last item triggers a load, and it
                // triggers again only after the list length changes from 20.
                if (e.Item == last && items.Count != countAtLastLoadRequest)
                {
                    countAtLastLoadRequest = items.Count;
                    if (LoadMoreCommand != null)
                    {
                        if (LoadMoreCommand.CanExecute(null))
                            LoadMoreCommand.Execute(null);
                    }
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
