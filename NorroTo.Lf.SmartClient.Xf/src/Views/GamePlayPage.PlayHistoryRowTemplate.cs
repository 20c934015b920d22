/*
 * Builds the row template for the game-play history list as a ViewCell, entirely in code. Small
 * static helpers create proportional grid tracks, right-aligned bound number cells and level
 * icons, and CreatePlayHistoryCell assembles them into an eight-column, three-row grid with a
 * one-unit separator beneath it. Every binding path is resolved against the row's binding context,
 * which must expose UserName, InitialBet, TotalWin, TotalLose, Level, IsWin, IsLose, IsEasy,
 * IsNormal, IsHard and IsNotLast.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using NorroTo.Lf.SmartClient.Xf;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Lf.SmartClient.Xf.Views {
	public partial class GamePlayPage : DefaultPage {

		private static ColumnDefinition StarColumn (double value) {
			return new ColumnDefinition { Width = new GridLength(value, GridUnitType.Star) };
		}

		private static RowDefinition StarRow (double value) {
			return new RowDefinition { Height = new GridLength(value, GridUnitType.Star) };
		}

		/// <summary>
		/// Places a transparent grid in middle row 1 of the row grid at the given column, split
		/// side:middle:side. With 10, 80, 10 the label's column gets 80 of 100 shares of the cell
		/// width.
		/// </summary>
		private static Grid CreateValueCell (int column, double side, double middle) {
			var grid = new Grid {
				BackgroundColor = Color.Transparent,
				ColumnSpacing = 0d,
				RowSpacing = 0d,
				Padding = new Thickness(0d),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(grid, column);
			Grid.SetRow(grid, 1);
			grid.ColumnDefinitions.Add(StarColumn(side));
			grid.ColumnDefinitions.Add(StarColumn(middle));
			grid.ColumnDefinitions.Add(StarColumn(side));
			return grid;
		}

		/// <summary>
		/// The label always goes in the cell's middle column; the optional format string is applied
		/// to the bound value, so a null format shows the value's plain text.
		/// </summary>
		private static Label CreateValueLabel (string path, string stringFormat, Color textColor) {
			var label = new Label {
				BackgroundColor = Color.Transparent,
				TextColor = textColor,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 9d
			};
			Grid.SetColumn(label, 1);
			label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
			return label;
		}

		/// <summary>
		/// The source string is turned into an ImageSource through FFImageLoading's converter, and
		/// the image is fixed to column 6, row 1, shown only while the bound flag is true.
		/// </summary>
		private static CachedImage CreateLevelImage (string source, string visiblePath) {
			var image = new CachedImage {
				BackgroundColor = Color.Transparent,
				Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(image, 6);
			Grid.SetRow(image, 1);
			image.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
			return image;
		}

		/// <summary>
		/// Creates a fresh view tree on each call, so every cell gets its own controls and
		/// bindings.
		/// </summary>
		private static ViewCell CreatePlayHistoryCell () {
			var stack = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Spacing = 0d,
				HeightRequest = 23d,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var rowGrid = new Grid {
				ColumnSpacing = 0d,
				RowSpacing = 0d
			};
			// Columns share 482 star units, so the user-name column takes 120/482 of the width;
			// rows 7:24:7 leave 24/38 of the height to the middle row.
			rowGrid.ColumnDefinitions.Add(StarColumn(14));
			rowGrid.ColumnDefinitions.Add(StarColumn(120));
			rowGrid.ColumnDefinitions.Add(StarColumn(108.5));
			rowGrid.ColumnDefinitions.Add(StarColumn(123.5));
			rowGrid.ColumnDefinitions.Add(StarColumn(41));
			rowGrid.ColumnDefinitions.Add(StarColumn(14));
			rowGrid.ColumnDefinitions.Add(StarColumn(47));
			rowGrid.ColumnDefinitions.Add(StarColumn(14));
			rowGrid.RowDefinitions.Add(StarRow(7));
			rowGrid.RowDefinitions.Add(StarRow(24));
			rowGrid.RowDefinitions.Add(StarRow(7));

			var userNameLabel = new Label {
				TextColor = Color.White,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 9d
			};
			Grid.SetColumn(userNameLabel, 1);
			Grid.SetRow(userNameLabel, 0);
			// Spanning all three rows lets the name use the full height rather than only the
			// middle row.
			Grid.SetRowSpan(userNameLabel, 3);
			userNameLabel.SetBinding(Label.TextProperty, new Binding("UserName"));
			rowGrid.Children.Add(userNameLabel);

			var betGrid = CreateValueCell(2, 10, 80);
			// "#,0" groups thousands, so 1234567 shows as 1,234,567 with the culture's separator.
			betGrid.Children.Add(CreateValueLabel("InitialBet", "{0:#,0}", Color.White));
			rowGrid.Children.Add(betGrid);

			// Win and lose cells share column 3; their labels' visibility comes from IsWin and
			// IsLose.
			var winGrid = CreateValueCell(3, 3, 94);
			// The plus sign is literal text, so 1500 shows as +1,500.
			var winLabel = CreateValueLabel("TotalWin", "{0:+#,0}", Color.FromRgb(0, 190, 0));
			winLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWin"));
			winGrid.Children.Add(winLabel);
			rowGrid.Children.Add(winGrid);

			var loseGrid = CreateValueCell(3, 3, 94);
			var loseLabel = CreateValueLabel("TotalLose", "{0:#,0}", Color.FromRgb(206, 30, 28));
			loseLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLose"));
			loseGrid.Children.Add(loseLabel);
			rowGrid.Children.Add(loseGrid);

			// With shares 10, 40, 10 the level label's column takes two thirds of column 4.
			var levelGrid = CreateValueCell(4, 10, 40);
			levelGrid.Children.Add(CreateValueLabel("Level", null, Color.White));
			rowGrid.Children.Add(levelGrid);

			// All three level icons occupy the same cell; the IsEasy, IsNormal and IsHard flags
			// decide which appear.
			rowGrid.Children.Add(CreateLevelImage("easy.png", "IsEasy"));
			rowGrid.Children.Add(CreateLevelImage("medium.png", "IsNormal"));
			rowGrid.Children.Add(CreateLevelImage("hard.png", "IsHard"));

			stack.Children.Add(rowGrid);

			var separatorGrid = new Grid {
				ColumnSpacing = 0d,
				HeightRequest = 1d
			};
			// Shares 14, 478, 14 inset the separator line at both ends of the row.
			separatorGrid.ColumnDefinitions.Add(StarColumn(14));
			separatorGrid.ColumnDefinitions.Add(StarColumn(478));
			separatorGrid.ColumnDefinitions.Add(StarColumn(14));

			var separator = new BoxView {
				BackgroundColor = Color.FromRgb(26, 26, 26),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(separator, 1);
			// Bound to IsNotLast so the row data controls whether the divider is drawn.
			separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotLast"));
			separatorGrid.Children.Add(separator);

			stack.Children.Add(separatorGrid);

			return new ViewCell { View = stack };
		}
	}
}
