/*
 * ScrollView that builds its content from a list and a DataTemplate. Assigning ItemsSource
 * replaces Content with a StackLayout holding one templated view per item, each bound to that
 * item.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class BindableScrollView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(System.Collections.IEnumerable),
                typeof(BindableScrollView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: ItemChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                nameof(ItemTemplate),
                typeof(DataTemplate),
                typeof(BindableScrollView),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public System.Collections.IEnumerable ItemsSource
        {
            get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Runs only when ItemsSource is assigned a different value; changes inside the list and
        /// later ItemTemplate changes do not rebuild the content.
        /// </summary>
        public static void ItemChanged(BindableObject view, object oldValue, object newValue)
        {
            var scrollView = view as BindableScrollView;

            if (scrollView == null)
                return;

            // Only IList values rebuild; null or a non-list enumerable leaves the current Content
            // in place.
            var collection = newValue as System.Collections.IList;
            if (collection != null)
            {
                // Vertical scrolling stacks items vertically; Horizontal and Both stack them
                // horizontally.
                var mainDetailView = new StackLayout { Orientation = (scrollView.Orientation == ScrollOrientation.Vertical ? StackOrientation.Vertical : StackOrientation.Horizontal) };
                foreach (var v in collection)
                {
                    // ItemTemplate must be set before ItemsSource and must create a ViewCell,
                    // whose View becomes the item's entry.
                    var template = scrollView.ItemTemplate.CreateContent() as ViewCell;
                    template.View.BindingContext = v;
                    mainDetailView.Children.Add(template.View);
                }
                scrollView.Content = mainDetailView;
            }
        }
    }
}
