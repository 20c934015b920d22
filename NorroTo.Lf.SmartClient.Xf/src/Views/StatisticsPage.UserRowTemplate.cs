/*
 * Builds the list cell for one statistics row: a star-sized grid of bound value labels and
 * difficulty icons, then a thin separator line, stacked in a 30-unit-high container and wrapped in
 * a ViewCell. LoadDataTemplate assembles the cell using two helpers: CreateValueLabel for the text
 * columns and CreateLevelImage for the icons in column 9. Every value comes from a binding by
 * property name to the row's binding context, so no data is read here directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class StatisticsPage : DefaultPage
    {
        private sealed class StatisticsRowTemplate
        {
            /// <summary>
            /// Builds a fresh ViewCell on every call, so each row gets its own view tree; the cell
            /// is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rowGrid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                // Columns and rows come from the page's StatisticsColumnWidths and
                // StatisticsRowHeights, and the positions used below (up to column 9 and row 4)
                // assume those entries exist. Star units divide space by ratio, so only the
                // proportions between entries matter.
                foreach (var width in StatisticsColumnWidths)
                {
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                foreach (var height in StatisticsRowHeights)
                {
                    rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
                }

                // Labels span rows 0 to 4 and center their text vertically, so the text sits in
                // the middle of the row's full height.
                var endTimeLabel = CreateValueLabel(1, TextAlignment.Center);
                endTimeLabel.SetBinding(Label.TextProperty, new Binding("DisplayEndTime"));
                rowGrid.Children.Add(endTimeLabel);

                var initialBetLabel = CreateValueLabel(3, TextAlignment.End);
                initialBetLabel.SetBinding(Label.TextProperty, new Binding("InitialBet", stringFormat: "{0:#,0}"));
                rowGrid.Children.Add(initialBetLabel);

                // The win and lose labels share column 5, and IsWin and IsLose decide which of
                // them is visible.
                var totalWinLabel = CreateValueLabel(5, TextAlignment.End);
                // The custom format adds a plus sign and group separators, for example 1234 shows
                // as "+1,234".
                totalWinLabel.SetBinding(Label.TextProperty, new Binding("TotalWin", stringFormat: "{0:+#,0}"));
                totalWinLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWin"));
                rowGrid.Children.Add(totalWinLabel);

                var totalLoseLabel = CreateValueLabel(5, TextAlignment.End);
                totalLoseLabel.SetBinding(Label.TextProperty, new Binding("TotalLose", stringFormat: "{0:#,0}"));
                totalLoseLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLose"));
                rowGrid.Children.Add(totalLoseLabel);

                var levelLabel = CreateValueLabel(7, TextAlignment.Center);
                levelLabel.SetBinding(Label.TextProperty, new Binding("Level"));
                rowGrid.Children.Add(levelLabel);

                // The easy and hard icons span rows 1 to 3, while the medium icon sits only in row
                // 2, so the medium icon gets a smaller slot.
                var easyImage = CreateLevelImage("easy.png", 1, "IsEasy");
                Grid.SetRowSpan(easyImage, 3);
                rowGrid.Children.Add(easyImage);

                var normalImage = CreateLevelImage("medium.png", 2, "IsNormal");
                rowGrid.Children.Add(normalImage);

                var hardImage = CreateLevelImage("hard.png", 1, "IsHard");
                Grid.SetRowSpan(hardImage, 3);
                rowGrid.Children.Add(hardImage);

                // The 1:32:1 column ratio insets the line from both edges; in a 340-wide row the
                // line is 320 wide with 10 on each side.
                var separatorGrid = new Grid
                {
                    ColumnSpacing = 0d
                };
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
                separatorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.Black
                };
                Grid.SetColumn(separator, 1);
                separatorGrid.Children.Add(separator);

                // The fixed height of 30 is requested for the grid and the separator together.
                var container = new StackLayout
                {
                    Spacing = 0d,
                    HeightRequest = 30d
                };
                container.Children.Add(rowGrid);
                container.Children.Add(separatorGrid);

                var cell = new ViewCell
                {
                    View = container
                };
                return cell;
            }

            /// <summary>
            /// Creates a white 11-point label in the given column, spanning rows 0 to 4, with the
            /// caller choosing the horizontal alignment.
            /// </summary>
            private static Label CreateValueLabel(int column, TextAlignment horizontalAlignment)
            {
                var label = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11d,
                    HorizontalTextAlignment = horizontalAlignment,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, column);
                Grid.SetRow(label, 0);
                Grid.SetRowSpan(label, 5);
                return label;
            }

            /// <summary>
            /// Every icon goes in column 9 at the given row, and IsVisible is bound to the named
            /// boolean path, so an icon shows only while that property is true.
            /// </summary>
            private static CachedImage CreateLevelImage(string file, int row, string visibilityPath)
            {
                var image = new CachedImage
                {
                    Source = ImageSource.FromFile(file),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(image, 9);
                Grid.SetRow(image, row);
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
                return image;
            }
        }
    }
}
