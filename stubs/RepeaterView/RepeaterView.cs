// Stand-in for Xamarin.CustomControls.RepeaterView: a StackLayout with one child per item of
// ItemsSource, made from ItemTemplate and bound to the item, rebuilt when the collection changes.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xamarin.CustomControls
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public static readonly BindableProperty ShowSeparatorProperty = BindableProperty.Create(
            nameof(ShowSeparator), typeof(bool), typeof(RepeaterView), true, propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        // A thin line between items.
        public bool ShowSeparator
        {
            get => (bool)GetValue(ShowSeparatorProperty);
            set => SetValue(ShowSeparatorProperty, value);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= view.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += view.OnCollectionChanged;
            view.Populate();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Populate();

        void Populate()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null) return;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var child = content as View ?? (content as ViewCell)?.View;
                if (child == null) continue;
                if (ShowSeparator && Children.Count > 0) Children.Add(new BoxView { HeightRequest = 1, Color = Color.Gray });
                child.BindingContext = item;
                Children.Add(child);
            }
        }
    }
}
