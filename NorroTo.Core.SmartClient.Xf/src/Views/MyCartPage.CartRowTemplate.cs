/*
 * Builds, in code, the list cell for one cart item. It lays out a star-sized grid holding the
 * picture, name, total price, a quantity stepper, a delivery-fee box and a remove button, places a
 * divider under it, and wraps both in a ViewCell. Item values bind to the cell's own binding
 * context. The stepper and remove taps instead bind to commands on the page's BindingContext and
 * pass the item, or its Id, as the parameter. CreateRoundFrame supplies the borderless rounded
 * frames used by the stepper.
 */
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    public partial class MyCartPage : DefaultPage
    {
        // Builds one cart row: product info, quantity stepper, delivery fee, remove button and divider.
        internal object LoadDataTemplate()
        {
            // Zero spacing makes the star weights below the only thing that decides cell sizes.
            var productGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // Row heights are star weights summing to 165.125, so row 2 gets 30/165.125, about 18%
            // of the grid height. Rows 0 and 8 are left empty as top and bottom margins.
            foreach (var height in new[] { 17.5, 19.875, 30, 10, 7.5, 8, 34, 19, 19.25 })
                productGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
            // Twelve column weights sum to 1145. Content sits only in columns 1, 3, 4, 6, 8 and
            // 10; the rest act as gaps. The picture column, for example, gets 212/1145, about
            // 18.5% of the width.
            foreach (var width in new[] { 23.0, 212, 20, 257, 185, 12, 28, 90, 183, 52, 40, 43 })
                productGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

            // Product picture
            var picture = new UnshrinkCachedImage();
            // The path resolves against the cart item bound to this cell.
            picture.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PictureUrl");
            var pictureFrame = new Frame
            {
                CornerRadius = 5,
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Content = picture
            };
            Grid.SetRow(pictureFrame, 1);
            // Starting at row 1 and spanning 7 rows covers rows 1 to 7.
            Grid.SetRowSpan(pictureFrame, 7);
            Grid.SetColumn(pictureFrame, 1);
            productGrid.Children.Add(pictureFrame);

            // Product name
            var productName = new Libs.FsLabel
            {
                BackgroundColor = Color.Transparent,
                FsFontSize = (double)Resources["productNameFontSize"],
                TextColor = Color.FromHex("#F7BD2A"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(productName, 1);
            Grid.SetRowSpan(productName, 7);
            Grid.SetColumn(productName, 3);
            // The name shares the picture's vertical band but sits in column 3.
            productName.SetBinding(Label.TextProperty, "ProductName");
            productGrid.Children.Add(productName);

            // Total price
            var totalPrice = new Libs.FsLabel
            {
                BackgroundColor = Color.Transparent,
                FsFontSize = (double)Resources["totalPriceFontSize"],
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The format "#,0" adds group separators and drops decimals. For example, 12345.6
            // shows as "12,346", with the separator taken from the current culture.
            totalPrice.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "{0:#,0}"));
            Grid.SetColumn(totalPrice, 4);
            // Rows 3 to 5 are the same band the coin icon uses, so price and coin line up.
            Grid.SetRow(totalPrice, 3);
            Grid.SetRowSpan(totalPrice, 3);
            productGrid.Children.Add(totalPrice);

            var priceCoin = new UnshrinkCachedImage
            {
                Source = ImageSource.FromFile("scoin.png"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(priceCoin, 6);
            Grid.SetRow(priceCoin, 3);
            Grid.SetRowSpan(priceCoin, 3);
            productGrid.Children.Add(priceCoin);

            // Quantity stepper
            var qtyGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // The stepper takes column 8, rows 2 and 3. The fee frame later uses the same column
            // at rows 5 and 6.
            Grid.SetColumn(qtyGrid, 8);
            Grid.SetRow(qtyGrid, 2);
            Grid.SetRowSpan(qtyGrid, 2);
            // Weights 50:150:50 give each button 20% of the stepper width and the count 60%.
            foreach (var width in new[] { 50.0, 150, 50 })
                qtyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

            // Added first so it draws beneath the buttons and label, because later Grid children
            // render on top.
            var qtyBackground = CreateRoundFrame(Color.FromHex("#091A1C"), 0, 5);
            Grid.SetColumn(qtyBackground, 0);
            Grid.SetColumnSpan(qtyBackground, 3);
            qtyGrid.Children.Add(qtyBackground);

            var qtyLabel = new Libs.FsLabel
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A fixed size is set here instead of a value read from Resources.
            qtyLabel.SetValue(Libs.FsLabel.FsFontSizeProperty, 0.65);
            Grid.SetColumn(qtyLabel, 1);
            qtyLabel.SetBinding(Label.TextProperty, new Binding("Qty", stringFormat: "{0:#,0}"));
            qtyGrid.Children.Add(qtyLabel);

            // The disabled and enabled decrease buttons share column 0. Only one shows when
            // CanDownBuyAmount and CannotDownBuyAmount hold opposite values.
            var downDisabled = CreateRoundFrame(Color.FromHex("#6B6B6B"), 5, 4);
            downDisabled.SetBinding(VisualElement.IsVisibleProperty, "CannotDownBuyAmount");
            Grid.SetColumn(downDisabled, 0);
            downDisabled.Content = new FFImageLoading.Forms.CachedImage { Source = ImageSource.FromFile("icons8subtrac.png") };
            qtyGrid.Children.Add(downDisabled);

            var downEnabled = CreateRoundFrame(Color.FromHex("#0D90CA"), 5, 4);
            downEnabled.SetBinding(VisualElement.IsVisibleProperty, "CanDownBuyAmount");
            Grid.SetColumn(downEnabled, 0);
            var downTap = new TapGestureRecognizer();
            // With source set to the page, the path reaches the command on the page's
            // BindingContext rather than on the cart item.
            downTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BuyAmountDownCommand", source: this));
            // The path "." passes the whole cart item to the command.
            downTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            downEnabled.GestureRecognizers.Add(downTap);
            downEnabled.Content = new FFImageLoading.Forms.CachedImage { Source = ImageSource.FromFile("icons8subtrac.png") };
            qtyGrid.Children.Add(downEnabled);

            // Mirrors the decrease pair in column 2. Visibility is driven by CanUpBuyAmount and
            // CannotUpBuyAmount.
            var upDisabled = CreateRoundFrame(Color.FromHex("#6B6B6B"), 5, 4);
            upDisabled.SetBinding(VisualElement.IsVisibleProperty, "CannotUpBuyAmount");
            Grid.SetColumn(upDisabled, 2);
            upDisabled.Content = new FFImageLoading.Forms.CachedImage { Source = ImageSource.FromFile("icons8Plus.png") };
            qtyGrid.Children.Add(upDisabled);

            var upEnabled = CreateRoundFrame(Color.FromHex("#0D90CA"), 5, 4);
            upEnabled.SetBinding(VisualElement.IsVisibleProperty, "CanUpBuyAmount");
            Grid.SetColumn(upEnabled, 2);
            var upTap = new TapGestureRecognizer();
            upTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BuyAmountUpCommand", source: this));
            upTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            upEnabled.GestureRecognizers.Add(upTap);
            upEnabled.Content = new FFImageLoading.Forms.CachedImage { Source = ImageSource.FromFile("icons8Plus.png") };
            qtyGrid.Children.Add(upEnabled);

            productGrid.Children.Add(qtyGrid);

            // Delivery fee
            var feeFrame = new AdvancedFrame { Corners = RoundedCorners.all };
            feeFrame.SetValue(AdvancedFrame.RoundCornerTypeProperty, RoundedCorners.all);
            // Together with the white OutlineColor, this gives the fee box a 2.125-thick white
            // border around the dark inner fill.
            feeFrame.SetValue(AdvancedFrame.ThicknessProperty, 2.125f);
            feeFrame.SetValue(AdvancedFrame.InnerBackgroundProperty, Color.FromHex("#091A1C"));
            feeFrame.OutlineColor = Color.White;
            feeFrame.CornerRadius = 8;
            feeFrame.HasShadow = false;
            feeFrame.Margin = new Thickness(0);
            feeFrame.Padding = new Thickness(0);
            feeFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            feeFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            Grid.SetColumn(feeFrame, 8);
            Grid.SetRow(feeFrame, 5);
            Grid.SetRowSpan(feeFrame, 2);

            var feeGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // Weights sum to 171.625. Column 1 holds the title, column 2 the amount and column 4
            // the coin; columns 0, 3 and 5 are gaps.
            foreach (var width in new[] { 14, 55.5, 57, 7.625, 26.375, 11.125 })
                feeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            // The 6:24.875:6 rows put the coin in a middle band of about 67% of the height.
            foreach (var height in new[] { 6, 24.875, 6 })
                feeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });

            var feeTitle = new Libs.FsLabel
            {
                FsFontSize = (double)Resources["deliveryPriceFontSize"],
                Text = (string)new Libs.TranslateExtension { Text = "MyCart_Label_Fee" }.ProvideValue(null),
                TextColor = Color.FromHex("#FFFFFF"),
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center
            };
            // Title and amount span all three rows and centre their text. The coin, by contrast,
            // uses only row 1.
            Grid.SetRowSpan(feeTitle, 3);
            Grid.SetColumn(feeTitle, 1);
            feeGrid.Children.Add(feeTitle);

            var feeValue = new Libs.FsLabel
            {
                FsFontSize = (double)Resources["deliveryPriceFontSize"],
                TextColor = Color.FromHex("#00FF00"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            // Uses the same grouped, no-decimal format as the total price.
            feeValue.SetBinding(Label.TextProperty, new Binding("DeliveryPrice", stringFormat: "{0:#,0}"));
            Grid.SetRowSpan(feeValue, 3);
            Grid.SetColumn(feeValue, 2);
            feeGrid.Children.Add(feeValue);

            var feeCoin = new UnshrinkCachedImage
            {
                Source = ImageSource.FromFile("scoin.png"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(feeCoin, 4);
            Grid.SetRow(feeCoin, 1);
            feeGrid.Children.Add(feeCoin);

            feeFrame.Content = feeGrid;
            productGrid.Children.Add(feeFrame);

            // Remove button
            var removeImage = new UnshrinkCachedImage
            {
                Source = ImageSource.FromFile("remove.png"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(removeImage, 10);
            Grid.SetRow(removeImage, 2);
            Grid.SetRowSpan(removeImage, 5);
            var removeTap = new TapGestureRecognizer();
            // Unlike the stepper, this passes only the item's Id as the command parameter.
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveItemCommand", source: this));
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
            removeImage.GestureRecognizers.Add(removeTap);
            productGrid.Children.Add(removeImage);

            // Divider, hidden on the last row
            var dividerGrid = new Grid { ColumnSpacing = 0 };
            // Bound to IsNotLast, so the divider collapses when that value is false.
            dividerGrid.SetBinding(VisualElement.IsVisibleProperty, "IsNotLast");
            // The 0.6:100:0.6 weights inset the line by about 0.6% of the width on each side.
            foreach (var width in new[] { 0.6, 100, 0.6 })
                dividerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            var divider = new BoxView { HeightRequest = 1, BackgroundColor = Color.Black };
            Grid.SetColumn(divider, 1);
            dividerGrid.Children.Add(divider);

            // The fixed height of 97 sets the cell height. The product grid's star rows divide
            // what is left after the divider.
            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                HeightRequest = 97
            };
            rowLayout.Children.Add(productGrid);
            rowLayout.Children.Add(dividerGrid);

            // The result is typed as object, the shape the Xamarin.Forms DataTemplate loader
            // delegate returns. Each call builds a fresh view tree, so no views are shared between
            // cells.
            return new ViewCell { View = rowLayout };
        }

        /// <summary>
        /// Returns a frame with no shadow, outline or border thickness, rounded on every corner.
        /// The rounded look comes only from InnerBackground, and padding insets the content. Here
        /// it is called with padding 0 for the stepper background and padding 5 for the buttons.
        /// </summary>
        private static AdvancedFrame CreateRoundFrame(Color innerBackground, double padding, float cornerRadius)
        {
            var frame = new AdvancedFrame
            {
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                OutlineColor = Color.Transparent,
                Padding = new Thickness(padding),
                Margin = new Thickness(0),
                CornerRadius = cornerRadius,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            frame.SetValue(AdvancedFrame.RoundCornerTypeProperty, RoundedCorners.all);
            frame.SetValue(AdvancedFrame.ThicknessProperty, 0f);
            frame.SetValue(AdvancedFrame.InnerBackgroundProperty, innerBackground);
            return frame;
        }
    }
}
