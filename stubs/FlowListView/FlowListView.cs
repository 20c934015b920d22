// Stand-in for DLToolkit.Forms.Controls.FlowListView: a ListView whose rows each show
// FlowColumnCount items of FlowItemsSource side by side, each made from FlowColumnTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), propertyChanged: OnFlowItemsSourceChanged);

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new RowCell(this));
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        static void OnFlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += list.OnCollectionChanged;
            list.BuildRows();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        // ItemsSource holds the rows: lists of up to FlowColumnCount items.
        void BuildRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = Math.Max(1, FlowColumnCount);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => items.Skip(row * columns).Take(columns).ToList()).ToList();
        }

        // One grid column per item of the row, each the column template bound to its item.
        class RowCell : ViewCell
        {
            readonly FlowListView _list;

            public RowCell(FlowListView list) => _list = list;

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                var columns = Math.Max(1, _list.FlowColumnCount);
                for (var i = 0; i < columns; i++) grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (BindingContext is IList row && _list.FlowColumnTemplate != null)
                    for (var i = 0; i < row.Count; i++)
                    {
                        var content = _list.FlowColumnTemplate.CreateContent();
                        var view = content as View ?? (content as ViewCell)?.View;
                        if (view == null) continue;
                        view.BindingContext = row[i];
                        Grid.SetColumn(view, i);
                        grid.Children.Add(view);
                    }
                View = grid;
            }
        }
    }
}
