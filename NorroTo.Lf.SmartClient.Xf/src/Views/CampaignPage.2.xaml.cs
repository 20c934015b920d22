/*
 * Builds the campaign page entirely in code, with no XAML, on a six-row, three-column proportional
 * grid. Row 1 holds two filter buttons and row 3 holds the campaign list. Row 5 holds a footer
 * with a back button. Every dynamic value and action comes from bindings to the page's
 * BindingContext, such as CampaignList and ReloadCampaignCommand, so the page only works once a
 * matching context is assigned.
 */
using VeldeLin.En;
using VeldeLin.En.Vouchers;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CustomControls;
using NorroTo.Core.SmartClient.Xf.Enum;
using NorroTo.Lf.SmartClient.Xf.Adapters;
using NorroTo.Core.SmartClient.Xf.Services;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class CampaignPage : DefaultPage
    {
        /// <summary>
        /// Both layout parts are created with TranslationX 1000, so they first draw 1000 units to
        /// the right of their grid cells.
        /// </summary>
        private Grid PartL1;
        private Grid PartL2;
        private RepeaterView CampaignGroup;

        /// <summary>
        /// Initializes a new instance of the <see cref="CampaignPage"/> class.
        /// </summary>
        public CampaignPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Star sizes share space by ratio: the columns 30, 1139 and 30 give the middle column
        /// 1139/1199, about 95% of the width.
        /// </summary>
        private void InitializeComponent()
        {
            Title = Translate("CampaignPage_Title");

            var mainGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(9) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(41) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(8.5) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(456.897) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(10) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Star(47) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1139) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });

            // Campaign filter buttons
            PartL1 = new Grid { TranslationX = 1000, RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(PartL1, 1);
            Grid.SetColumn(PartL1, 0);
            Grid.SetColumnSpan(PartL1, 3);
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(227) });
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(10) });
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(235) });
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(590) });
            PartL1.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(30) });
            PartL1.Children.Add(CreateFilterButton(Color.FromRgb(216, 142, 46), 1, "CampaignPage_Button_AllCampaign", "IsNotPlayedCampaign", "False"));
            PartL1.Children.Add(CreateFilterButton(Color.FromRgb(45, 120, 217), 3, "CampaignPage_Button_CurrentCampaign", "IsPlayedCampaign", "True"));
            mainGrid.Children.Add(PartL1);

            // Campaign list
            PartL2 = new Grid { TranslationX = 1000, RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(PartL2, 3);
            Grid.SetColumn(PartL2, 1);
            PartL2.RowDefinitions.Add(new RowDefinition { Height = Star(50) });
            PartL2.RowDefinitions.Add(new RowDefinition { Height = Star(406.897) });

            var headerColor = Color.FromRgb(5, 28, 38);
            var titleFrame = new AdvancedFrame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = headerColor,
                BackgroundColor = Color.Transparent,
                CornerRadius = 5f,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HasShadow = false
            };
            Grid.SetRow(titleFrame, 0);
            titleFrame.SetValue(AdvancedFrame.RoundCornerTypeProperty, RoundedCorners.Top);
            titleFrame.SetValue(AdvancedFrame.ThicknessProperty, 0f);
            titleFrame.SetValue(AdvancedFrame.InnerBackgroundProperty, headerColor);

            var titleLabel = new FsLabel
            {
                Text = Translate("CampaignPage_Label_CampaignList"),
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromRgb(247, 189, 42),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetValue(FsLabel.FsFontSizeProperty, 0.65);
            titleFrame.Content = titleLabel;
            PartL2.Children.Add(titleFrame);

            var listFrame = new AdvancedFrame
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                CornerRadius = 5f,
                Margin = new Thickness(0),
                HasShadow = false
            };
            Grid.SetRow(listFrame, 1);
            listFrame.SetValue(AdvancedFrame.ThicknessProperty, 0f);
            listFrame.SetValue(AdvancedFrame.RoundCornerTypeProperty, RoundedCorners.Bottom);
            listFrame.SetValue(AdvancedFrame.InnerBackgroundProperty, Color.FromRgba(12, 48, 67, 153));

            CampaignGroup = new RepeaterView
            {
                ShowSeparator = false,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CampaignGroup.SetBinding(VisualElement.HeightRequestProperty, "CampaignListScrollHeight");
            CampaignGroup.SetBinding(RepeaterView.ItemsSourceProperty, "CampaignList");
            CampaignGroup.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadDataTemplate));

            listFrame.Content = new ScrollView { Content = CampaignGroup };
            PartL2.Children.Add(listFrame);
            mainGrid.Children.Add(PartL2);

            // Footer with back button
            var footerGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.FromRgba(5, 28, 38, 166),
                Margin = new Thickness(0)
            };
            Grid.SetRow(footerGrid, 5);
            Grid.SetColumn(footerGrid, 0);
            Grid.SetColumnSpan(footerGrid, 3);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(1.5) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(190) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(920) });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(3.7) });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(38.5) });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = Star(4) });

            var backButton = new DefaultBackButton();
            Grid.SetRow(backButton, 1);
            Grid.SetColumn(backButton, 1);
            backButton.Text = Translate("Button_Back");
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToBackPageCommand");
            backButton.GestureRecognizers.Add(backTap);
            footerGrid.Children.Add(backButton);
            mainGrid.Children.Add(footerGrid);

            Content = mainGrid;
        }

        /// <summary>
        /// Both filter buttons call the same ReloadCampaignCommand and differ only in the string
        /// parameter they send and in the context property that drives IsActive.
        /// </summary>
        private static FsButton CreateFilterButton(Color background, int column, string textKey, string isActivePath, string commandParameter)
        {
            var button = new FsButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(button, 0);
            Grid.SetColumn(button, column);
            button.SetValue(FsButton.InnerBackgroundProperty, background);
            button.SetValue(FsButton.RoundCornerTypeProperty, RoundedCorners.All);
            button.SetValue(FsButton.VerticalTextAlignmentProperty, (TextAlignment?)TextAlignment.Center);
            button.SetValue(FsButton.HorizontalTextAlignmentProperty, (TextAlignment?)TextAlignment.Center);
            button.SetValue(FsButton.CornerRadiusProperty, (float?)3f);
            button.SetValue(FsButton.TextColorProperty, Color.White);
            button.Text = Translate(textKey);
            button.SetValue(FsButton.FontSizeProperty, (double?)0.6);
            button.SetBinding(FsButton.IsActiveProperty, isActivePath);

            // The parameter is the string "True" or "False", not a bool, so the command receives a
            // string.
            var tap = new TapGestureRecognizer { CommandParameter = commandParameter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadCampaignCommand");
            button.GestureRecognizers.Add(tap);
            return button;
        }

        private static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, and the result is cast straight
            // to string.
            var extension = new Libs.TranslateExtension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
