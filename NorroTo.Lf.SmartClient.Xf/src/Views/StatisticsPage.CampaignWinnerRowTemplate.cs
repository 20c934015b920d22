/*
 * Builds, in code, the list cell for one campaign winner row on the statistics page. The cell is a
 * 90-unit-high stack holding a ten-column, six-row grid of content and a thin black divider. Every
 * changing value comes from bindings resolved against the cell's binding context: campaign picture
 * and name, winner name, time and level, difficulty flags, and prize. Alternative views, such as
 * the three difficulty icons and the product-or-amount prize views, all sit in the layout at once,
 * and their IsVisible bindings decide which of them show. LoadDataTemplate keeps no state and
 * returns a new cell on each call.
 */
using FFImageLoading.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
	public partial class StatisticsPage : DefaultPage
	{
		private sealed partial class CampaignWinnerRowTemplate
		{
			/// <summary>
			/// Builds the layout from the inside out. Each inner grid is filled before it is added
			/// to grid3, and grid3 goes into the stack before the divider, so the divider renders
			/// below the row content.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid3 = new Grid
				{
					ColumnSpacing = 0.0,
					RowSpacing = 0.0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The star widths add up to 34.5, so column 1, which is 5 stars wide, gets about
				// 14.5% of the row width. Columns 0, 5, 7 and 9 get no child and act only as gaps.
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.0, GridUnitType.Star) });
				grid3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
				// The star heights add up to 14. The campaign picture spans rows 1 to 3, which is
				// 8/14 of the height, and the campaign name below it in row 4 gets 3/14.
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.0, GridUnitType.Star) });
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) });
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) });
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.0, GridUnitType.Star) });
				grid3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });

				CachedImage cachedImage = new CachedImage();
				// The path is resolved against the ViewCell's BindingContext, which is the item
				// shown in this row.
				cachedImage.SetBinding(CachedImage.SourceProperty, "CampaignPic");
				Grid.SetRow(cachedImage, 1);
				Grid.SetRowSpan(cachedImage, 3);
				Grid.SetColumn(cachedImage, 1);
				grid3.Children.Add(cachedImage);

				Label label = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 10.0
				};
				Grid.SetColumn(label, 1);
				Grid.SetRow(label, 4);
				label.SetBinding(Label.TextProperty, "CampaignName");
				grid3.Children.Add(label);

				Label label2 = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 10.0
				};
				// The winner name, time and level labels span all six rows, so their text centres
				// vertically over the full row height rather than over one band.
				Grid.SetColumn(label2, 2);
				Grid.SetRow(label2, 0);
				Grid.SetRowSpan(label2, 6);
				label2.SetBinding(Label.TextProperty, "WinnerName");
				grid3.Children.Add(label2);

				Label label3 = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 10.0
				};
				Grid.SetColumn(label3, 3);
				Grid.SetRow(label3, 0);
				Grid.SetRowSpan(label3, 6);
				label3.SetBinding(Label.TextProperty, "DisplayWinnerTime");
				grid3.Children.Add(label3);

				Label label4 = new Label
				{
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 10.0
				};
				Grid.SetColumn(label4, 4);
				Grid.SetRow(label4, 0);
				Grid.SetRowSpan(label4, 6);
				label4.SetBinding(Label.TextProperty, "WinnerLevel");
				grid3.Children.Add(label4);

				// The difficulty grid sits in column 6 across rows 2 and 3, which is 5/14 of the
				// height. Its own 1:2:1 rows place the icon in the middle half of that space.
				Grid grid2 = new Grid
				{
					ColumnSpacing = 0.0,
					RowSpacing = 0.0
				};
				Grid.SetRow(grid2, 2);
				Grid.SetColumn(grid2, 6);
				Grid.SetRowSpan(grid2, 2);
				grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
				grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.0, GridUnitType.Star) });
				grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });

				CachedImage cachedImage2 = new CachedImage
				{
					Source = ImageSource.FromFile("easy.png"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				// All three difficulty icons share row 1 and overlap. The IsEasy, IsNormal and
				// IsHard bindings choose which of them are visible.
				Grid.SetRow(cachedImage2, 1);
				cachedImage2.SetBinding(VisualElement.IsVisibleProperty, "IsEasy");
				grid2.Children.Add(cachedImage2);

				CachedImage cachedImage3 = new CachedImage
				{
					Source = ImageSource.FromFile("medium.png"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(cachedImage3, 1);
				cachedImage3.SetBinding(VisualElement.IsVisibleProperty, "IsNormal");
				grid2.Children.Add(cachedImage3);

				CachedImage cachedImage4 = new CachedImage
				{
					Source = ImageSource.FromFile("hard.png"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetRow(cachedImage4, 1);
				cachedImage4.SetBinding(VisualElement.IsVisibleProperty, "IsHard");
				grid2.Children.Add(cachedImage4);
				grid3.Children.Add(grid2);

				// The prize grid takes column 8, the widest column at 7/34.5, and divides it 7:1:3
				// into a text area, a gap and a coin slot.
				Grid grid = new Grid
				{
					ColumnSpacing = 0.0,
					RowSpacing = 0.0,
					BackgroundColor = Color.Transparent
				};
				Grid.SetRow(grid, 2);
				Grid.SetRowSpan(grid, 2);
				Grid.SetColumn(grid, 8);
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.0, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2.0, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });

				Label label5 = new Label
				{
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 10.0
				};
				Grid.SetColumn(label5, 0);
				Grid.SetRow(label5, 0);
				Grid.SetRowSpan(label5, 3);
				Grid.SetColumnSpan(label5, 4);
				// When IsProduct is true, the product name is shown centred over the whole prize
				// area.
				label5.SetBinding(Label.TextProperty, "ProductName");
				label5.SetBinding(VisualElement.IsVisibleProperty, "IsProduct");
				grid.Children.Add(label5);

				Label label6 = new Label
				{
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.End,
					FontSize = 8.0
				};
				Grid.SetColumn(label6, 0);
				Grid.SetRow(label6, 0);
				Grid.SetRowSpan(label6, 3);
				// The "#,0" format groups thousands and rounds away decimals, so 1234567.8 shows
				// as "1,234,568" with the current culture's separator.
				label6.SetBinding(Label.TextProperty, new Binding("PrizeAmount", stringFormat: "{0:#,0}"));
				// The amount label and the coin image share the IsNotProduct flag. The label is
				// end-aligned in column 0, so the number sits just left of the coin in column 2,
				// with only the 1-star gap between them.
				label6.SetBinding(VisualElement.IsVisibleProperty, "IsNotProduct");
				grid.Children.Add(label6);

				CachedImage cachedImage5 = new CachedImage
				{
					Source = ImageSource.FromFile("scoin.png"),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetColumn(cachedImage5, 2);
				Grid.SetRow(cachedImage5, 1);
				cachedImage5.SetBinding(VisualElement.IsVisibleProperty, "IsNotProduct");
				grid.Children.Add(cachedImage5);
				grid3.Children.Add(grid);

				// HeightRequest fixes the cell's height. grid3 expands to fill whatever the
				// one-unit divider leaves, and its star rows divide that remaining height.
				StackLayout stackLayout = new StackLayout
				{
					Spacing = 0.0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 90.0
				};
				stackLayout.Children.Add(grid3);

				Grid grid4 = new Grid
				{
					ColumnSpacing = 0.0,
					RowSpacing = 0.0
				};
				// The 1:32:1 columns inset the divider, so the line covers 32/34 of the row width.
				grid4.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
				grid4.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32.0, GridUnitType.Star) });
				grid4.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });

				BoxView boxView = new BoxView
				{
					HeightRequest = 1.0,
					BackgroundColor = Color.Black
				};
				Grid.SetColumn(boxView, 1);
				grid4.Children.Add(boxView);
				stackLayout.Children.Add(grid4);

				// The finished ViewCell is returned typed as object, and a new tree is built on
				// every call.
				ViewCell viewCell = new ViewCell();
				viewCell.View = stackLayout;
				return viewCell;
			}
		}
	}
}
