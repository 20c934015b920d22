/*
 * Builds the statistics page in code: three tabbed tables bound to view-model lists and commands,
 * plus a back-button row below.
 */
using System;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TranslateExtension = NorroTo.Core.SmartClient.Xf.Libs.TranslateExtension;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    public partial class StatisticsPage : DefaultPage
    {
        /// <summary>
        /// Null until InitializeComponent runs; it then holds the tab control, which starts shifted
        /// 1000 units right.
        /// </summary>
        private SgTab PartR;
        private FsLabel header, header2, header3;
        private SgTabDetailItem UserTab, JackpotTab, CampaignTab;

        private void InitializeComponent()
        {
            Func<string, string> translate = key => (string)new TranslateExtension { Text = key }.ProvideValue(null);
            Func<double, GridLength> star = value => new GridLength(value, GridUnitType.Star);
            Color tableHeaderBackground = Color.FromHex("#051C26");
            Color listBackground = Color.FromHex("#A6051C26");
            Color tableHeaderTextColor = Color.FromHex("#F7BD2A");

            Title = translate("Statistic_Title");

            var rootGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = star(18) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = star(494) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = star(12.5) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = star(46.676) });

            var tab = new SgTab
            {
                TranslationX = 1000,
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tab, 1);
            tab.RowDefinitions.Add(new RowDefinition { Height = star(36.5) });
            tab.RowDefinitions.Add(new RowDefinition { Height = star(456.5) });

            var tabHeaders = new SgTabHeaders
            {
                ColumnSpacing = 1,
                RowSpacing = 0,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tabHeaders, 0);
            tabHeaders.ColumnDefinitions.Add(new ColumnDefinition { Width = star(207.25) });
            tabHeaders.ColumnDefinitions.Add(new ColumnDefinition { Width = star(207.25) });
            tabHeaders.ColumnDefinitions.Add(new ColumnDefinition { Width = star(207.25) });
            tabHeaders.ColumnDefinitions.Add(new ColumnDefinition { Width = star(207.25) });
            tabHeaders.ColumnDefinitions.Add(new ColumnDefinition { Width = star(309.811) });

            Func<int, RoundedCorners, string, FsLabel> addTabHeader = (column, corners, textKey) =>
            {
                var headerItem = new SgTabHeaderItem();
                Grid.SetColumn(headerItem, column);
                headerItem.SetValue(SgTabHeaderItem.SelectedColorProperty, Color.White);
                headerItem.SetValue(SgTabHeaderItem.UnSelectedColorProperty, Color.FromHex("#D3D4CE"));
                headerItem.OutlineColor = Color.Transparent;
                headerItem.SetValue(AdvancedFrame.RoundCornerTypeProperty, corners);
                headerItem.SetValue(AdvancedFrame.InnerBackgroundProperty, Color.FromHex("#001B25"));
                headerItem.BackgroundColor = Color.Transparent;
                headerItem.Margin = new Thickness(0);
                headerItem.Padding = new Thickness(0);
                headerItem.SetValue(AdvancedFrame.ThicknessProperty, 0f);
                headerItem.CornerRadius = 5f;
                headerItem.HasShadow = false;
                headerItem.VerticalOptions = LayoutOptions.FillAndExpand;
                headerItem.HorizontalOptions = LayoutOptions.FillAndExpand;

                var label = new FsLabel();
                label.SetValue(FsLabel.FsFontSizeProperty, 0.8);
                label.FontSize = 9;
                label.TextColor = Color.Black;
                label.Text = translate(textKey);
                label.BackgroundColor = Color.Transparent;
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;

                headerItem.Content = label;
                tabHeaders.Children.Add(headerItem);
                return label;
            };

            var userHeader = addTabHeader(0, RoundedCorners.Left, "Statistic_MyStat_TabButton");
            var jackpotHeader = addTabHeader(1, RoundedCorners.None, "Statistic_Jackpot_TabButton");
            var campaignHeader = addTabHeader(2, RoundedCorners.Right, "Statistic_Campaign_TabButton");
            ((SgTabHeaderItem)userHeader.Parent).SetBinding(SgTabHeaderItem.CommandProperty, "LoadUserStatisticsCommand");
            ((SgTabHeaderItem)jackpotHeader.Parent).SetBinding(SgTabHeaderItem.CommandProperty, "LoadJackpotStatisticsCommand");
            ((SgTabHeaderItem)campaignHeader.Parent).SetBinding(SgTabHeaderItem.CommandProperty, "LoadCampaignWinnerStatisticsCommand");
            tab.Children.Add(tabHeaders);

            var tabDetails = new SgTabDetails();
            Grid.SetRow(tabDetails, 1);

            Func<Grid> createTabContent = () =>
            {
                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                grid.RowDefinitions.Add(new RowDefinition { Height = star(36) });
                grid.RowDefinitions.Add(new RowDefinition { Height = star(420.5) });
                return grid;
            };

            Func<double[], Grid> createTableHeader = widths =>
            {
                var grid = new Grid { BackgroundColor = tableHeaderBackground, ColumnSpacing = 0 };
                Grid.SetRow(grid, 0);
                foreach (var width in widths)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = star(width) });
                }
                return grid;
            };

            Func<Grid, int, string, Label> addColumnHeader = (grid, column, textKey) =>
            {
                var label = new Label
                {
                    Text = translate(textKey),
                    TextColor = tableHeaderTextColor,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, column);
                grid.Children.Add(label);
                return label;
            };

            Action<ListView, string> configureList = (list, itemsPath) =>
            {
                list.SetBinding(ListView.ItemsSourceProperty, itemsPath);
                list.BackgroundColor = listBackground;
                Grid.SetRow(list, 1);
                list.HasUnevenRows = true;
                list.HorizontalOptions = LayoutOptions.FillAndExpand;
                list.VerticalOptions = LayoutOptions.FillAndExpand;
                list.SeparatorVisibility = SeparatorVisibility.None;
            };

            var statisticsColumns = new[] { 10.9, 7.6, 13.7, 7.6, 12.5, 7.6, 9.0, 7.6, 4.1, 9.5, 9.9 };

            var userTab = new SgTabDetailItem();
            var userContent = createTabContent();
            var userTableHeader = createTableHeader(statisticsColumns);
            addColumnHeader(userTableHeader, 1, "Statistic_MyStat_Table_Date");
            addColumnHeader(userTableHeader, 3, "Statistic_MyStat_Table_Bet");
            addColumnHeader(userTableHeader, 5, "Statistic_MyStat_Table_Profit");
            addColumnHeader(userTableHeader, 7, "Statistic_MyStat_Table_Level");
            addColumnHeader(userTableHeader, 9, "Statistic_MyStat_Table_Difficulty");
            userContent.Children.Add(userTableHeader);
            var userList = new InfiniteListView();
            userList.SetBinding(InfiniteListView.LoadMoreCommandProperty, "LoadMoreCommand");
            configureList(userList, "UserStatisticsList");
            userList.ItemTemplate = new DataTemplate(new StatisticsRowTemplate().LoadDataTemplate);
            userContent.Children.Add(userList);
            userTab.Children.Add(userContent);
            tabDetails.Children.Add(userTab);

            var jackpotTab = new SgTabDetailItem();
            var jackpotContent = createTabContent();
            var jackpotTableHeader = createTableHeader(statisticsColumns);
            addColumnHeader(jackpotTableHeader, 1, "Statistic_Jackpot_Table_Player");
            addColumnHeader(jackpotTableHeader, 3, "Statistic_Jackpot_Table_Bet");
            addColumnHeader(jackpotTableHeader, 5, "Statistic_Jackpot_Table_Win");
            addColumnHeader(jackpotTableHeader, 7, "Statistic_Jackpot_Table_Level");
            addColumnHeader(jackpotTableHeader, 9, "Statistic_Jackpot_Table_Difficulty");
            jackpotContent.Children.Add(jackpotTableHeader);
            var jackpotList = new ListView();
            configureList(jackpotList, "JackpotStatisticsList");
            jackpotList.ItemTemplate = CreateStatisticsItemTemplate();
            jackpotContent.Children.Add(jackpotList);
            jackpotTab.Children.Add(jackpotContent);
            tabDetails.Children.Add(jackpotTab);

            var campaignTab = new SgTabDetailItem();
            var campaignContent = createTabContent();
            var campaignTableHeaderFrame = new Grid { BackgroundColor = tableHeaderBackground, ColumnSpacing = 0 };
            Grid.SetRow(campaignTableHeaderFrame, 0);
            var campaignTableHeader = createTableHeader(new[] { 1.5, 5, 5, 5, 5, 5, 5, 1 });
            addColumnHeader(campaignTableHeader, 1, "Statistic_Campaign_Table_Campaign").FontSize = 11;
            addColumnHeader(campaignTableHeader, 2, "Statistic_Campaign_Table_Player").FontSize = 11;
            addColumnHeader(campaignTableHeader, 3, "Statistic_Campaign_Table_Time").FontSize = 11;
            addColumnHeader(campaignTableHeader, 4, "Statistic_Campaign_Table_Level").FontSize = 11;
            addColumnHeader(campaignTableHeader, 5, "Statistic_Campaign_Table_Difficulty").FontSize = 11;
            addColumnHeader(campaignTableHeader, 6, "Statistic_Campaign_Table_Price").FontSize = 11;
            campaignTableHeaderFrame.Children.Add(campaignTableHeader);
            campaignContent.Children.Add(campaignTableHeaderFrame);
            var campaignList = new ListView();
            configureList(campaignList, "CampaignWinnerList");
            campaignList.ItemTemplate = new DataTemplate(new CampaignWinnerRowTemplate().LoadDataTemplate);
            campaignContent.Children.Add(campaignList);
            campaignTab.Children.Add(campaignContent);
            tabDetails.Children.Add(campaignTab);

            tab.Children.Add(tabDetails);
            rootGrid.Children.Add(tab);

            var backGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = listBackground,
                Margin = new Thickness(0)
            };
            Grid.SetRow(backGrid, 3);
            backGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = star(1) });
            backGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = star(190) });
            backGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = star(920) });
            backGrid.RowDefinitions.Add(new RowDefinition { Height = star(3.7) });
            backGrid.RowDefinitions.Add(new RowDefinition { Height = star(38.5) });
            backGrid.RowDefinitions.Add(new RowDefinition { Height = star(4) });

            var backButton = new DefaultBackButton();
            Grid.SetRow(backButton, 1);
            Grid.SetColumn(backButton, 1);
            backButton.Text = translate("Button_Back");
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToBackPageCommand");
            backButton.GestureRecognizers.Add(backTap);
            backGrid.Children.Add(backButton);
            rootGrid.Children.Add(backGrid);

            PartR = tab;
            header = userHeader;
            header2 = jackpotHeader;
            header3 = campaignHeader;
            UserTab = userTab;
            JackpotTab = jackpotTab;
            CampaignTab = campaignTab;

            Content = rootGrid;
        }
    }
}
