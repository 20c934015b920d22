/*
 * Builds the cell shown for one row of the history list as a ViewCell whose text comes from
 * bindings on the row's data context. A nine-column, three-row star grid holds the date, time,
 * source, type and amount labels, plus a coin image. Below it sits a thin centred separator line,
 * and both are stacked in a layout with a fixed 41-unit height. CreateLabel gives every text cell
 * the same row span, column and centred vertical alignment.
 */
using FFImageLoading.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    public partial class HistoryPage : NorroTo.Core.SmartClient.Xf.Libs.DefaultPage
    {
	    private sealed class HistoryItemTemplate
	    {
		    internal object LoadDataTemplate()
		    {
			    Grid grid = new Grid
			    {
				    ColumnSpacing = 0.0,
				    RowSpacing = 0.0,
				    VerticalOptions = LayoutOptions.FillAndExpand,
				    HorizontalOptions = LayoutOptions.FillAndExpand
			    };
			    // Star widths are proportional: they total 723, so the date column gets 100/723 of
			    // the row width. Columns 0, 6 and 8 get no child and act only as gaps.
			    foreach (double width in new[] { 38.0, 100.0, 80.0, 200.0, 100.0, 106.0, 31.0, 20.0, 48.0 })
			    {
				    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
			    }
			    // With the 3:5:3 rows, the middle row holding the coin image gets 5/11 of the
			    // height.
			    foreach (double height in new[] { 3.0, 5.0, 3.0 })
			    {
				    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
			    }

			    FsLabel dateLabel = CreateLabel(1, new Binding("DisplayTransactionDate"));
			    dateLabel.TextColor = Color.White;
			    grid.Children.Add(dateLabel);

			    FsLabel timeLabel = CreateLabel(2, new Binding("DisplayTransactionTime"));
			    timeLabel.TextColor = Color.White;
			    timeLabel.HorizontalTextAlignment = TextAlignment.Center;
			    grid.Children.Add(timeLabel);

			    FsLabel sourceLabel = CreateLabel(3, new Binding("TransactionSource"));
			    sourceLabel.TextColor = Color.White;
			    sourceLabel.HorizontalTextAlignment = TextAlignment.Center;
			    grid.Children.Add(sourceLabel);

			    FsLabel typeLabel = CreateLabel(4, new Binding("DisplayTransactionType"));
			    typeLabel.TextColor = Color.White;
			    typeLabel.HorizontalTextAlignment = TextAlignment.Center;
			    grid.Children.Add(typeLabel);

			    // The loss and win labels share column 5, and only their IsVisible bindings decide
			    // which one shows; if neither flag is true, the cell is empty. "#,0" groups
			    // thousands with no decimals, so 1234 shows as "1,234".
			    FsLabel amountMinusLabel = CreateLabel(5, new Binding("Amount", stringFormat: "{0:#,0}"));
			    amountMinusLabel.SetValue(FsLabel.FsIdProperty, "AmountMinus");
			    amountMinusLabel.TextColor = new Color(1.0, 0.0, 0.0, 1.0);
			    amountMinusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoss"));
			    amountMinusLabel.HorizontalTextAlignment = TextAlignment.End;
			    grid.Children.Add(amountMinusLabel);

			    // The leading "+" is a literal, so 1234 shows as "+1,234".
			    FsLabel amountPlusLabel = CreateLabel(5, new Binding("Amount", stringFormat: "{0:+#,0}"));
			    amountPlusLabel.SetValue(FsLabel.FsIdProperty, "AmountPlus");
			    amountPlusLabel.TextColor = new Color(0.0, 1.0, 0.07058823853731155, 1.0);
			    amountPlusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWin"));
			    amountPlusLabel.HorizontalTextAlignment = TextAlignment.End;
			    grid.Children.Add(amountPlusLabel);

			    CachedImage coinImage = new CachedImage();
			    Grid.SetRow(coinImage, 1);
			    Grid.SetColumn(coinImage, 7);
			    coinImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("scoin.png"));
			    grid.Children.Add(coinImage);

			    // The 1:20:1 columns keep the separator to the middle 20/22 of the width.
			    Grid separatorGrid = new Grid { ColumnSpacing = 0.0 };
			    separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
			    separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20.0, GridUnitType.Star) });
			    separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
			    BoxView separator = new BoxView
			    {
				    HeightRequest = 1.0,
				    BackgroundColor = Color.Black
			    };
			    Grid.SetColumn(separator, 1);
			    separatorGrid.Children.Add(separator);

			    StackLayout stackLayout = new StackLayout
			    {
				    Spacing = 0.0,
				    HeightRequest = 41.0
			    };
			    stackLayout.Children.Add(grid);
			    stackLayout.Children.Add(separatorGrid);

			    return new ViewCell { View = stackLayout };
		    }

		    /// <summary>
		    /// Spanning rows 0 to 2 with centred text keeps each label vertically centred across
		    /// the whole grid.
		    /// </summary>
		    private static FsLabel CreateLabel(int column, BindingBase textBinding)
		    {
			    FsLabel label = new FsLabel();
			    label.SetValue(FsLabel.FsFontSizeProperty, 0.5);
			    Grid.SetRow(label, 0);
			    Grid.SetRowSpan(label, 3);
			    Grid.SetColumn(label, column);
			    label.SetBinding(Label.TextProperty, textBinding);
			    label.VerticalTextAlignment = TextAlignment.Center;
			    return label;
		    }
	    }
    }
}
