/*
 * Builds the cart page entirely in code: a base grid holding header buttons with an item count, a
 * list of cart items, a horizontal address strip, a net total panel, and back and confirm buttons,
 * all bound by path (CartData, AddressList, TotalPrice, CanConfirm, the navigate and confirm
 * commands) to the page's binding context. The side parts start 1000 units off-screen through
 * TranslationX. A dimmed loading grid over the page follows LoadingOverlay's IsVisible;
 * OnAppearingRequest raises it when a refetch is flagged, and OnCartDataFetch drops it once cart
 * data exists.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.Views;
using NorroTo.Core.SmartClient.Xf.Models;
using System.Collections.Generic;
using NorroTo.Core.SmartClient.Xf.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs.Cart;
using NorroTo.Core.SmartClient.Xf.Libs.Model;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    /// <summary>
    /// My Cart page xaml.cs.
    /// </summary>
    [ViewModel(AppVwMdl.CartViewModel)]
    [ObserverEvent(AppEvt.CartDataFetching, AppEvt.CartDataFetchSuccess)]
    [ObserverEvent(AppEvt.CartDataFetching, AppEvt.CartDataFetchFail)]
    [ObserverEvent(AppEvt.CartDataDeleting, AppEvt.CartDataDeleteSuccess)]
    [ObserverEvent(AppEvt.CartDataDeleting, AppEvt.CartDataDeleteFail)]
    public partial class MyCartPage : DefaultPage
    {
        int DeletedItemInt = 0;
        List<FlexboxLayout> DynamicFlexLayout = new List<FlexboxLayout>();
        List<Frame> DynamicFrames = new List<Frame>();
        List<FsLabel> DynamicLabels = new List<FsLabel>();

        Grid Base_Grid;
        Grid PartL1;
        FsLabel myCartPageTotalItemsLabel;
        Frame PartL2;
        FsLabel PartL3;
        Frame PartL4;
        AdvancedFrame PartR1;

        /// <summary>
        /// Serves as the binding source for the loading grid's visibility, so toggling this frame's
        /// IsVisible shows or hides that grid.
        /// </summary>
        AdvancedFrame LoadingOverlay = new AdvancedFrame()
        {
            BackgroundColor = Color.Black,
            Opacity = 0.5,
            Margin = new Thickness(0),
            Padding = new Thickness(0),
            RoundCornerType = RoundedCorners.all,
            HasShadow = false,
        };

        AdvancedFrame LoadingIcon = new AdvancedFrame()
        {
            RoundCornerType = RoundedCorners.all,
            OutlineColor = Color.Transparent,
            InnerBackground = Color.FromRgb(32, 156, 217),
            BackgroundColor = Color.Transparent,
            CornerRadius = 8,
            Margin = new Thickness(0),
            Padding = new Thickness(4),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
        };

        ActivityIndicator LoadingRotator = new ActivityIndicator()
        {
            Color = Color.White,
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="MyCartPage"/> class.
        /// </summary>
        public MyCartPage()
        {
            // Must run first because it creates Base_Grid, which the next steps add the loading
            // grid to.
            this.InitializeComponent();

            // The star sizes centre the spinner: the middle column takes 154.6 of 309.2 (half the
            // width) and the middle row 27.3 of 100.1 (about 27% of the height).
            Grid xxx = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,

                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(36.4, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(27.3, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(36.4, GridUnitType.Star) }
                },

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(77.3, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(154.6, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(77.3, GridUnitType.Star) }
                },

                Padding = new Thickness(0),
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.5)
            };

            // Added after every child created in InitializeComponent, so it is drawn above them.
            Base_Grid.Children.Add(xxx, 0, 2);
            Grid.SetRowSpan(xxx, 9);
            Grid.SetColumnSpan(xxx, 5);
            // Links the grid's IsVisible to LoadingOverlay.IsVisible, so later code only has to
            // set the flag on LoadingOverlay.
            xxx.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible", source: LoadingOverlay));

            LoadingIcon.Content = LoadingRotator;
            xxx.Children.Add(LoadingIcon, 1, 1);
        }

        ~MyCartPage()
        {
            this.DynamicFlexLayout = null;
            this.DynamicFrames = null;
            this.DynamicLabels = null;
            this.LoadingOverlay = null;
            this.LoadingIcon = null;
            this.LoadingRotator = null;
        }

        /// <summary>
        /// Base_Grid has 8 rows and 3 columns: the header buttons go in row 1, the cart list in row
        /// 3, the shipping label in row 4, the address and total row in row 5, and the buttons in
        /// row 7. Font sizes are read back from Resources by key.
        /// </summary>
        private void InitializeComponent()
        {
            this.Resources = new ResourceDictionary()
            {
                { "productNameFontSize", new OnIdiom<double>() { Phone = 0.28, Tablet = 0.28 } },
                { "myCartPageTotalItemsLabelFontSize", new OnIdiom<double>() { Phone = 0.75, Tablet = 0.6 } },
                { "totalPriceFontSize", new OnIdiom<double>() { Phone = 1.05, Tablet = 1.15 } },
                { "deliveryPriceFontSize", new OnIdiom<double>() { Phone = 0.6, Tablet = 0.65 } },
            };

            this.Title = Translate("MyCart_Label_MyCart");

            Base_Grid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,

                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(39.5, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(11.25, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(360, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(38, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(55, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(13.875, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(47, GridUnitType.Star) }
                },

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(31.5, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(1136, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(31.5, GridUnitType.Star) }
                }
            };

            PartL1 = new Grid()
            {
                TranslationX = -1000,
                RowSpacing = 0,
                ColumnSpacing = 0,

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(31.5, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(227, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(11, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(237, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(600, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(33, GridUnitType.Star) }
                }
            };

            DefaultButton depositButton = new DefaultButton()
            {
                Text = Translate("MyCart_Button_Deposit"),
            };
            depositButton.SetValue(FsButton.InnerBackgroundProperty, Color.FromRgb(216, 142, 46));
            TapGestureRecognizer depositTap = new TapGestureRecognizer() { CommandParameter = "Deposit" };
            depositTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
            depositButton.GestureRecognizers.Add(depositTap);
            PartL1.Children.Add(depositButton, 1, 0);

            DefaultButton profileButton = new DefaultButton()
            {
                Text = Translate("MyCart_Button_Profile"),
            };
            profileButton.SetValue(FsButton.InnerBackgroundProperty, Color.FromRgb(45, 120, 217));
            TapGestureRecognizer profileTap = new TapGestureRecognizer() { CommandParameter = "Profile" };
            profileTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateCommand");
            profileButton.GestureRecognizers.Add(profileTap);
            PartL1.Children.Add(profileButton, 3, 0);

            myCartPageTotalItemsLabel = new FsLabel()
            {
                FsFontSize = (OnIdiom<double>)this.Resources["myCartPageTotalItemsLabelFontSize"],
                TextColor = Color.FromRgb(247, 189, 42),
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.End,
            };
            myCartPageTotalItemsLabel.SetBinding(Label.TextProperty, "MyCartPageTotalItemsLabel");
            PartL1.Children.Add(myCartPageTotalItemsLabel, 4, 0);

            Base_Grid.Children.Add(PartL1, 0, 1);
            Grid.SetColumnSpan(PartL1, 3);

            PartL2 = new Frame()
            {
                TranslationX = -1000,
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                HasShadow = false,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Grid cartGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,

                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(35, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(325, GridUnitType.Star) }
                }
            };
            Grid.SetRow(cartGrid, 1);

            AdvancedFrame cartHeaderFrame = new AdvancedFrame()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = Color.Transparent,
                RoundCornerType = RoundedCorners.top,
                InnerBackground = Color.FromRgb(5, 28, 38),
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                Padding = new Thickness(0),
                HasShadow = false,
            };
            cartGrid.Children.Add(cartHeaderFrame, 0, 0);

            AdvancedFrame cartListFrame = new AdvancedFrame()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = Color.Transparent,
                RoundCornerType = RoundedCorners.bottom,
                InnerBackground = Color.FromRgba(12, 48, 67, 153),
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                Padding = new Thickness(0),
                HasShadow = false,
            };

            ListView cartListView = new ListView()
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
            };
            Grid.SetRow(cartListView, 1);
            cartListView.SetBinding(ListView.ItemsSourceProperty, "CartData");

            ab cartItemLoader = new ab() { root = this };
            DataTemplate cartItemTemplate = new DataTemplate(cartItemLoader.LoadDataTemplate);
            cartItemLoader.parentValues = new object[] { cartItemTemplate, cartListView, cartListFrame, cartGrid, PartL2, Base_Grid, this };
            cartListView.ItemTemplate = cartItemTemplate;

            cartListFrame.Content = cartListView;
            cartGrid.Children.Add(cartListFrame, 0, 1);
            PartL2.Content = cartGrid;
            Base_Grid.Children.Add(PartL2, 1, 3);

            PartL3 = new FsLabel()
            {
                FsFontSize = 0.65,
                TranslationX = -1000,
                Text = Translate("MyCart_Label_Shipping"),
                TextColor = Color.FromRgb(247, 189, 42),
                Margin = new Thickness(0),
            };
            Base_Grid.Children.Add(PartL3, 1, 4);

            Grid addressRowGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(28, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(810, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(13, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(280, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(28, GridUnitType.Star) }
                }
            };

            PartL4 = new Frame()
            {
                TranslationX = -1000,
                BackgroundColor = Color.FromRgba(12, 48, 67, 153),
                CornerRadius = 8,
                HasShadow = false,
                Margin = new Thickness(0),
                Padding = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            BindableScrollView addressScrollView = new BindableScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = ScrollOrientation.Horizontal,
            };
            addressScrollView.SetBinding(BindableScrollView.ItemsSourceProperty, "AddressList");

            ac addressItemLoader = new ac() { root = this };
            DataTemplate addressItemTemplate = new DataTemplate(addressItemLoader.LoadDataTemplate);
            addressItemLoader.parentValues = new object[] { addressItemTemplate, addressScrollView, PartL4, addressRowGrid, Base_Grid, this };
            addressScrollView.SetValue(BindableScrollView.ItemTemplateProperty, addressItemTemplate);

            PartL4.Content = addressScrollView;
            addressRowGrid.Children.Add(PartL4, 1, 0);

            PartR1 = new AdvancedFrame()
            {
                TranslationX = 1000,
                Corners = RoundedCorners.all,
                RoundCornerType = RoundedCorners.all,
                OutlineColor = Color.White,
                BackgroundColor = Color.Transparent,
                CornerRadius = 8,
                HasShadow = false,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            PartR1.SetValue(AdvancedFrame.ThicknessProperty, 2f);

            Grid totalGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(12.5, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(80, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(120, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(35, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(11.724, GridUnitType.Star) }
                },

                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(10.127, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(33, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(11.581, GridUnitType.Star) }
                }
            };

            FsLabel netLabel = new FsLabel()
            {
                FsFontSize = 0.4,
                BackgroundColor = Color.Transparent,
                Text = Translate("MyCart_Label_Net"),
                TextColor = Color.White,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
            };
            totalGrid.Children.Add(netLabel, 1, 0);
            Grid.SetRowSpan(netLabel, 3);

            FsLabel totalPriceLabel = new FsLabel()
            {
                FsFontSize = 0.4,
                TextColor = Color.FromRgb(0, 255, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
            };
            totalPriceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "{0:#,0}"));
            totalGrid.Children.Add(totalPriceLabel, 2, 0);
            Grid.SetRowSpan(totalPriceLabel, 3);

            UnshrinkCachedImage coinImage = new UnshrinkCachedImage()
            {
                Source = "scoin.png",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            totalGrid.Children.Add(coinImage, 4, 1);

            PartR1.Content = totalGrid;
            addressRowGrid.Children.Add(PartR1, 3, 0);
            Base_Grid.Children.Add(addressRowGrid, 1, 5);

            Grid buttonGrid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.FromRgba(12, 48, 67, 153),
                Margin = new Thickness(0),

                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(5.265, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(184.116, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(758.379, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(184.116, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(5.265, GridUnitType.Star) }
                },

                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(4, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(38.5, GridUnitType.Star) },
                    new RowDefinition() { Height = new GridLength(4.5, GridUnitType.Star) }
                }
            };

            DefaultBackButton backButton = new DefaultBackButton()
            {
                Text = Translate("Button_Back"),
            };
            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToBackPageCommand");
            backButton.GestureRecognizers.Add(backTap);
            buttonGrid.Children.Add(backButton, 1, 1);

            DefaultConfirmButton confirmButton = new DefaultConfirmButton()
            {
                Text = Translate("Button_Confirm"),
            };
            confirmButton.SetBinding(VisualElement.IsEnabledProperty, "CanConfirm");
            TapGestureRecognizer confirmTap = new TapGestureRecognizer();
            confirmTap.SetBinding(TapGestureRecognizer.CommandProperty, "ConfirmCommand");
            confirmButton.GestureRecognizers.Add(confirmTap);
            buttonGrid.Children.Add(confirmButton, 3, 1);

            Base_Grid.Children.Add(buttonGrid, 0, 7);
            Grid.SetColumnSpan(buttonGrid, 3);

            this.Content = Base_Grid;
        }

        private static string Translate(string key)
        {
            // Runs the translation markup extension directly with a null service provider, so text
            // is resolved in code rather than in XAML.
            return (string)((IMarkupExtension)new TranslateExtension() { Text = key }).ProvideValue(null);
        }

        protected async override void OnPreInit()
        {
            base.OnPreInit();
            try
            {
                // Hides the loading grid before the page first shows. Exceptions are only written
                // to debug output.
                LoadingOverlay.IsVisible = false;
            }
            catch (Exception exx)
            {
                System.Diagnostics.Debug.WriteLine(exx.Message);
            }
        }

        protected async override void OnAppearingRequest()
        {
            base.OnAppearingRequest();
            try
            {
                if (Current.IsRefetch == true)
                {
                    // The flag is cleared at once, so each refetch request raises the overlay only
                    // once. The overlay then stays up until OnCartDataFetch finds cart data.
                    Current.IsRefetch = false;

                    LoadingOverlay.IsVisible = true;
                    LoadingRotator.IsRunning = true;
                    LoadingRotator.IsVisible = true;
                }
            }
            catch (Exception exx)
            {
                System.Diagnostics.Debug.WriteLine(exx.Message);
            }
        }

        public async void OnCartDataFetch(object sender, bool success, EventElem evt)
        {
            try
            {
                // The success argument is not checked. Only non-null PropsVar.CartData hides the
                // spinner, so when CartData is null the overlay stays visible.
                if (PropsVar.CartData != null)
                {
                    if (LoadingOverlay.IsVisible == true)
                    {
                        LoadingRotator.IsRunning = false;
                        LoadingRotator.IsVisible = false;
                        LoadingOverlay.IsVisible = false;
                    }
                }
            }
            catch (Exception exx)
            {
                System.Diagnostics.Debug.WriteLine(exx.Message);
            }
        }
    }
}
