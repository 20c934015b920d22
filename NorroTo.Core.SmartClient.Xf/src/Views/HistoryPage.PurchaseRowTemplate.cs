/*
 * Builds, entirely in code, the list cell for one purchase history row: a product image, the
 * product name, delivery status text and a tracking button, followed by a thin black separator.
 * Every element is bound to properties of the row's binding context, so one template serves rows
 * in waiting, sending and received states; bindings to IsWaiting, IsSending and IsRecieved switch
 * which labels appear. The tracking button's tap goes to DeliveryTrackCommand on the binding
 * context of the page element named "History", with the row item itself as the command parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views
{
	public partial class HistoryPage : DefaultPage
	{
        /// <summary>
        /// Creates a fresh control tree on each call and returns it as a ViewCell typed as object,
        /// so every row gets its own controls. The object return type matches the
        /// Func&lt;object&gt; shape that a Xamarin.Forms DataTemplate constructor accepts.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Outer layout grid with 8 columns and 6 rows. Spacing is zero, so the star
            // proportions below alone decide how space is shared.
            Grid grdParentItem = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // Widths are proportional shares of 49+101+52+270+130+43+97+50 = 792. Column 0 gets
            // 49/792 ≈ 6%, and the name column 3 gets 270/792 ≈ 34%. Columns 0, 2, 5 and 7 receive
            // no child below and act only as gaps.
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("49*"),
            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("101*")
            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("52*"),
            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("270*"),
            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("130*"),
            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("43*")

            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("97*")

            });
            grdParentItem.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*")

            });
            // Heights share 1.5+2.3+2.3+2.8+3+1.5 = 13.4 parts, so row 0 takes 1.5/13.4 ≈ 11%.
            // Rows 0 and 5 hold no child and leave space above and below the content.
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1.5*")
            });
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2.3*")
            });
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2.3*")
            });
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2.8*")
            });
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3*")
            });
            grdParentItem.RowDefinitions.Add(new RowDefinition()
            {
                Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1.5*")
            });

            // Cached image whose source follows the item's ProductPicPath.
            FFImageLoading.Forms.CachedImage imgProduct = new FFImageLoading.Forms.CachedImage();
            imgProduct.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ProductPicPath"));

            // The white frame with 2 units of padding draws a white border around the image.
            Frame frmImage = new Frame()
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(2),
                Content = imgProduct
            };
            Grid.SetColumn(frmImage, 1);
            Grid.SetRow(frmImage, 1);
            // Spans rows 1 to 4, which is every row except the empty top and bottom ones.
            Grid.SetRowSpan(frmImage, 4);

            grdParentItem.Children.Add(frmImage);

            // Name label for the waiting state. It shares its cell with the received-state label
            // below, and the IsWaiting and IsRecieved bindings decide which of the two is visible.
            FsLabel lblWaitingName = new FsLabel()
            {
                BackgroundColor = Color.Transparent,
                FsFontSize = 0.8,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White
            };
            lblWaitingName.SetBinding(Label.TextProperty, new Binding("ProductName"));
            Grid.SetRow(lblWaitingName, 2);
            Grid.SetRowSpan(lblWaitingName, 2);
            Grid.SetColumn(lblWaitingName, 3);
            lblWaitingName.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWaiting"));
            grdParentItem.Children.Add(lblWaitingName);

            // Same layout as the waiting name label, but shown for IsRecieved. Rows in the sending
            // state show the name inside grdDeliveryStatus instead.
            FsLabel lblRecievedName = new FsLabel()
            {
                BackgroundColor = Color.Transparent,
                FsFontSize = 0.8,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White
            };
            lblRecievedName.SetBinding(Label.TextProperty, new Binding("ProductName"));
            Grid.SetRow(lblRecievedName, 2);
            Grid.SetRowSpan(lblRecievedName, 2);
            Grid.SetColumn(lblRecievedName, 3);
            lblRecievedName.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRecieved"));
            grdParentItem.Children.Add(lblRecievedName);

            // Two equal rows put the name above the tracking number for items being sent. The top
            // padding of 5 shifts both lines down slightly within rows 1 to 4.
            Grid grdDeliveryStatus = new Grid()
            {
                Padding = new Thickness(0, 5, 0, 0),
                BackgroundColor = Color.Transparent,
                RowDefinitions =
				{
					new RowDefinition{ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*") },
					new RowDefinition{ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*") },
				}
            };
            Grid.SetRow(grdDeliveryStatus, 1);
            Grid.SetRowSpan(grdDeliveryStatus, 4);
            Grid.SetColumn(grdDeliveryStatus, 3);
            // The whole inner grid, and with it both of its labels, is hidden unless the item's
            // IsSending is true.
            grdDeliveryStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSending"));

            FsLabel lblSendingName = new FsLabel()
            {
                FsFontSize = 1,
                FontSize = 0,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White,
            };
            Grid.SetRow(lblSendingName, 0);
            lblSendingName.SetBinding(Label.TextProperty, new Binding("ProductName"));
            grdDeliveryStatus.Children.Add(lblSendingName);

            FsLabel lblTrackingNo = new FsLabel()
            {
                FsFontSize = 1,
                FontSize = 0,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White
            };
            Grid.SetRow(lblTrackingNo, 1);
            lblTrackingNo.SetBinding(Label.TextProperty, new Binding("TrackingNo"));
            lblTrackingNo.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSending"));
            grdDeliveryStatus.Children.Add(lblTrackingNo);
            grdParentItem.Children.Add(grdDeliveryStatus);

            // Status text in column 4. The waiting state uses its own colour, while the sending
            // and received labels share a second colour.
            FsLabel lblWaitingStatus = new FsLabel()
            {
                FsFontSize = 0.7,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = new Color(0.9686274528503418, 0.7411764860153198, 0.16470588743686676, 1)
            };
            lblWaitingStatus.SetBinding(Label.TextProperty, new Binding("DisplayDeliveryStatus"));
            Grid.SetRow(lblWaitingStatus, 2);
            Grid.SetRowSpan(lblWaitingStatus, 2);
            Grid.SetColumn(lblWaitingStatus, 4);
            lblWaitingStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWaiting"));
            grdParentItem.Children.Add(lblWaitingStatus);

            FsLabel lblSendingStatus = new FsLabel()
            {
                FsFontSize = 0.7,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = new Color(0.5960784554481506, 0.7411764860153198, 0.03529411926865578, 1)
            };
            lblSendingStatus.SetBinding(Label.TextProperty, new Binding("DisplayDeliveryStatus"));
            // Unlike the waiting and received status labels in rows 2 to 3, this one sits higher
            // in rows 1 to 2. That leaves rows 3 to 4 free for the delivery-day label that shows
            // with it.
            Grid.SetRow(lblSendingStatus, 1);
            Grid.SetRowSpan(lblSendingStatus, 2);
            Grid.SetColumn(lblSendingStatus, 4);
            lblSendingStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSending"));
            grdParentItem.Children.Add(lblSendingStatus);

            // Smaller text under the sending status, showing DisplayToDeliveryDay only while
            // IsSending is true.
            FsLabel lblDeliveryDay = new FsLabel()
            {
                FsFontSize = 0.5,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            lblDeliveryDay.SetBinding(Label.TextProperty, new Binding("DisplayToDeliveryDay"));
            Grid.SetRow(lblDeliveryDay, 3);
            Grid.SetRowSpan(lblDeliveryDay, 2);
            Grid.SetColumn(lblDeliveryDay, 4);
            lblDeliveryDay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSending"));
            grdParentItem.Children.Add(lblDeliveryDay);

            FsLabel lblRecievedStatus = new FsLabel()
            {
                FsFontSize = 0.7,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = new Color(0.5960784554481506, 0.7411764860153198, 0.03529411926865578, 1)
            };
            lblRecievedStatus.SetBinding(Label.TextProperty, new Binding("DisplayDeliveryStatus"));
            Grid.SetRow(lblRecievedStatus, 2);
            Grid.SetRowSpan(lblRecievedStatus, 2);
            Grid.SetColumn(lblRecievedStatus, 4);
            lblRecievedStatus.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRecieved"));
            grdParentItem.Children.Add(lblRecievedStatus);

            // The button caption is looked up once, when the cell is built, through
            // TranslateExtension with the key "History_Button_Tracking" and a null service
            // provider.
            DefaultConfirmButton btnDelTracking = new DefaultConfirmButton()
            {
                Text = (string)new TranslateExtension() { Text = "History_Button_Tracking" }.ProvideValue(null)
            };
            Grid.SetColumn(btnDelTracking, 6);
            Grid.SetRow(btnDelTracking, 2);
            Grid.SetRowSpan(btnDelTracking, 2);
            // Visibility comes from the item's own IsVisibleTrackingButton flag rather than from
            // one of the three state flags.
            btnDelTracking.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleTrackingButton"));

            TapGestureRecognizer tapTracking = new TapGestureRecognizer();
            // The cell's binding context is the row item, so the command has to come from the
            // BindingContext of the page element named "History". That element must already be
            // findable by name when this method runs.
            tapTracking.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeliveryTrackCommand", source: this.FindByName<Element>("History")));
            // The "." path passes the whole row item as the parameter of DeliveryTrackCommand.
            tapTracking.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            btnDelTracking.GestureRecognizers.Add(tapTracking);
            grdParentItem.Children.Add(btnDelTracking);

            // Fixes the row height at 68. The grid is its first child and the separator grid is
            // added after it, so the separator appears below the content.
            StackLayout stackLayout = new StackLayout()
            {
                Spacing = 0,
                HeightRequest = 68,
                Children =
				{
					grdParentItem
				}
            };

            // A 1-unit-high black line placed in the middle column of the root grid.
            BoxView boxSeparator = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = Color.Black
            };
            Grid.SetColumn(boxSeparator, 1);

            // The columns split 1:32:1, so the separator spans 32/34 ≈ 94% of the width and leaves
            // 1/34 free on each side.
            Grid grdRootItem = new Grid()
            {
                ColumnSpacing = 0,

                ColumnDefinitions =
				{
					new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*")},
					new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("32*")},
					new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*")}
				},

                Children =
				{
                    boxSeparator,
				}
            };

            stackLayout.Children.Add(grdRootItem);

            // Wraps the stack in a ViewCell, the cell type a ListView row expects.
            var viewCell = new ViewCell()
            {
                View = stackLayout
            };

            return viewCell;
        }
    }
}
