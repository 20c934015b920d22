/*
 * Builds the list-cell template for the statistics page. Each cell is a ViewCell whose stack holds
 * a proportional row grid with a thin separator line below it. The static width and height arrays
 * become star-sized column and row definitions, and the helpers then place labels and difficulty
 * icons by column and row index, so those indices must stay within the arrays. Labels and icons
 * bind by property name to whichever item the cell displays.
 */
using FFImageLoading.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class StatisticsPage : DefaultPage
    {
        /// <summary>
        /// Star weights for the 11 columns; they sum to 99.9, so each reads roughly as a percentage
        /// of the row width. Columns 1, 3, 5 and 7 hold labels, column 9 holds icons, and the rest
        /// act as spacing.
        /// </summary>
        private static readonly double[] StatisticsColumnWidths =
        {
            3.6, 22.1, 1.3, 14.8, 5.3, 14.8, 6.6, 8.1, 6.7, 3.8, 12.8
        };

        /// <summary>
        /// Star weights for five rows totalling about 49.2; labels span all five rows, while icons
        /// use rows 1 to 3.
        /// </summary>
        private static readonly double[] StatisticsRowHeights =
        {
            13.373, 5, 13, 5, 12.833
        };

        private static DataTemplate CreateStatisticsItemTemplate()
        {
            // The factory lambda runs for each cell created, so every cell gets its own view tree
            // and shares only the read-only arrays.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Spacing = 0,
                    HeightRequest = 30
                };

                var rowGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                foreach (var width in StatisticsColumnWidths)
                {
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                foreach (var height in StatisticsRowHeights)
                {
                    rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
                }

                rowGrid.Children.Add(CreateStatisticsLabel("UserName", null, TextAlignment.Center, 1));
                // "#,0" groups thousands, so 12345 shows as 12,345 under a comma-grouping culture;
                // the "+" in the next format is a literal, so 500 shows as +500.
                rowGrid.Children.Add(CreateStatisticsLabel("InitialBet", "{0:#,0}", TextAlignment.End, 3));
                rowGrid.Children.Add(CreateStatisticsLabel("TotalWin", "{0:+#,0}", TextAlignment.End, 5));
                rowGrid.Children.Add(CreateStatisticsLabel("Level", null, TextAlignment.Center, 7));

                // Easy and hard both span rows 1–3, while medium sits only in the centre row 2;
                // all three share column 9, so only their visibility bindings keep them from
                // overlapping.
                rowGrid.Children.Add(CreateDifficultyImage("easy.png", "IsEasy", 1, 3));
                rowGrid.Children.Add(CreateDifficultyImage("medium.png", "IsNormal", 2, 1));
                rowGrid.Children.Add(CreateDifficultyImage("hard.png", "IsHard", 1, 3));

                container.Children.Add(rowGrid);

                var separatorGrid = new Grid
                {
                    ColumnSpacing = 0
                };
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.Black
                };
                Grid.SetColumn(separator, 1);
                separatorGrid.Children.Add(separator);

                container.Children.Add(separatorGrid);

                return new ViewCell { View = container };
            });
        }

        private static Label CreateStatisticsLabel(string path, string stringFormat, TextAlignment horizontalAlignment, int column)
        {
            var label = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = horizontalAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 11
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, 0);
            // Spanning all five rows centres the text vertically across the whole row height.
            Grid.SetRowSpan(label, 5);
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            return label;
        }

        private static CachedImage CreateDifficultyImage(string source, string visibilityPath, int row, int rowSpan)
        {
            var image = new CachedImage
            {
                Source = source,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(image, 9);
            Grid.SetRow(image, row);
            // A span of 1 is already the grid default, so only larger spans are set.
            if (rowSpan > 1)
            {
                Grid.SetRowSpan(image, rowSpan);
            }
            image.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return image;
        }
    }
}
