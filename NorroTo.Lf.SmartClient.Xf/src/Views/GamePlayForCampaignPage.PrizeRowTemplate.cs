/*
 * Builds in code the list cell for one prize row of the campaign game-play page: a ViewCell
 * wrapping a fixed-height stack that holds a seven-column, three-row grid. Labels bind to a rank
 * text, a product name or a formatted amount. The IsProduct and IsNotProduct bindings choose
 * between the name and the amount with its coin icon. Background and text colours change through
 * data triggers that compare the row's bound Ordinal with "1", "2" and "3", all built by
 * CreateOrdinalTrigger.
 */
using System;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
	public partial class GamePlayForCampaignPage : DefaultPage
	{
		private sealed partial class PrizeRowTemplate
		{
			/// <summary>
			/// Each call creates a new control tree with its own triggers and bindings, so no view
			/// or trigger is shared between rows.
			/// </summary>
			internal object LoadDataTemplate()
			{
				ViewCell viewCell = new ViewCell();
				StackLayout stackLayout = new StackLayout();
				Grid grid = new Grid();

				stackLayout.SetValue(StackLayout.SpacingProperty, 0.0);
				// The three star rows split this 17.5 height 1:5:1, so the middle row, where the
				// coin icon sits, gets 12.5 and each outer row gets 2.5.
				stackLayout.SetValue(VisualElement.HeightRequestProperty, 17.5);
				grid.SetValue(Grid.ColumnSpacingProperty, 0.0);
				grid.SetValue(Grid.RowSpacingProperty, 0.0);
				// This base colour stays in effect when Ordinal matches none of the triggers
				// below, for example a fourth row.
				grid.SetValue(VisualElement.BackgroundColorProperty, new Color(0.2705882489681244, 0.12156862765550613, 0.11764705926179886, 0.7019608020782471));

				// The star weights sum to 4.43, so the rank column (1.8) takes about 41% of the
				// width; columns 0 and 2 hold no child and only add space.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.8, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.03, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

				Color firstPlaceBackground = new Color(0.1764705926179886, 0.3176470696926117, 0.1764705926179886, 0.7019608020782471);
				Color otherPlaceBackground = new Color(0.062745101749897, 0.239215686917305, 0.4000000059604645, 0.7019608020782471);
				// When Ordinal equals "1" the row turns green; "2" and "3" share the blue. When
				// the match ends, the trigger's setter is removed and the base colour returns.
				grid.Triggers.Add(CreateOrdinalTrigger(typeof(Grid), "1", VisualElement.BackgroundColorProperty, firstPlaceBackground));
				grid.Triggers.Add(CreateOrdinalTrigger(typeof(Grid), "2", VisualElement.BackgroundColorProperty, otherPlaceBackground));
				grid.Triggers.Add(CreateOrdinalTrigger(typeof(Grid), "3", VisualElement.BackgroundColorProperty, otherPlaceBackground));

				Label rankLabel = new Label();
				rankLabel.SetValue(Grid.ColumnProperty, 1);
				rankLabel.SetValue(Grid.RowProperty, 0);
				// Spanning all three rows lets the vertical centring use the full row height
				// instead of one thin star row.
				rankLabel.SetValue(Grid.RowSpanProperty, 3);
				rankLabel.SetValue(Label.TextColorProperty, new Color(1.0, 1.0, 1.0, 1.0));
				rankLabel.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				rankLabel.SetBinding(Label.TextProperty, new Binding("CampaignPageCampaignPriceRankLabel"));
				rankLabel.SetValue(Label.FontSizeProperty, 9.0);
				AddTextColorTriggers(rankLabel);
				grid.Children.Add(rankLabel);

				Label label = new Label();
				label.SetValue(Grid.ColumnProperty, 3);
				label.SetValue(Grid.RowProperty, 0);
				label.SetValue(Grid.RowSpanProperty, 3);
				label.SetValue(Label.TextColorProperty, Color.White);
				// This label spans columns 3 to 6, which covers the column that the amount label
				// and coin icon use when IsNotProduct is bound true.
				label.SetValue(Grid.ColumnSpanProperty, 4);
				label.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				label.SetBinding(Label.TextProperty, new Binding("ProductName"));
				label.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProduct"));
				label.SetValue(Label.FontSizeProperty, 9.0);
				label.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				AddTextColorTriggers(label);
				grid.Children.Add(label);

				Label label2 = new Label();
				label2.SetValue(Grid.ColumnProperty, 3);
				label2.SetValue(Grid.RowProperty, 0);
				label2.SetValue(Grid.RowSpanProperty, 3);
				label2.SetValue(Label.TextColorProperty, Color.White);
				label2.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				label2.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
				// The format "{0:#,0}" drops decimals and adds group separators, so 1234567 shows
				// as "1,234,567" under a culture that uses commas.
				label2.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:#,0}"));
				label2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotProduct"));
				label2.SetValue(Label.FontSizeProperty, 9.0);
				AddTextColorTriggers(label2);
				grid.Children.Add(label2);

				UnshrinkCachedImage unshrinkCachedImage = new UnshrinkCachedImage();
				unshrinkCachedImage.SetValue(Grid.ColumnProperty, 5);
				unshrinkCachedImage.SetValue(Grid.RowProperty, 1);
				// The coin image is loaded through the FFImageLoading converter and fills only the
				// middle row of column 5.
				unshrinkCachedImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("scoin.png"));
				unshrinkCachedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotProduct"));
				unshrinkCachedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				unshrinkCachedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				grid.Children.Add(unshrinkCachedImage);

				// A transparent box takes the coin's grid cell when IsProduct is bound true.
				BoxView boxView2 = new BoxView();
				boxView2.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
				boxView2.SetValue(Grid.ColumnProperty, 5);
				boxView2.SetValue(Grid.RowProperty, 1);
				boxView2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProduct"));
				boxView2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				boxView2.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				grid.Children.Add(boxView2);

				stackLayout.Children.Add(grid);
				viewCell.View = stackLayout;
				return viewCell;
			}

			/// <summary>
			/// The first place gets gold text, and the second and third get white. Any other
			/// ordinal keeps the label's own base colour.
			/// </summary>
			private static void AddTextColorTriggers(Label label)
			{
				label.Triggers.Add(CreateOrdinalTrigger(typeof(Label), "1", Label.TextColorProperty, new Color(1.0, 0.800000011920929, 0.0, 1.0)));
				label.Triggers.Add(CreateOrdinalTrigger(typeof(Label), "2", Label.TextColorProperty, Color.White));
				label.Triggers.Add(CreateOrdinalTrigger(typeof(Label), "3", Label.TextColorProperty, Color.White));
			}

			/// <summary>
			/// Builds one DataTrigger for targetType that binds to Ordinal and applies a single
			/// setter of property to value while the bound value equals ordinal.
			/// </summary>
			private static DataTrigger CreateOrdinalTrigger(Type targetType, string ordinal, BindableProperty property, object value)
			{
				DataTrigger dataTrigger = new DataTrigger(targetType)
				{
					Binding = new Binding("Ordinal"),
					Value = ordinal
				};
				dataTrigger.Setters.Add(new Setter
				{
					Property = property,
					Value = value
				});
				return dataTrigger;
			}
		}
	}
}
