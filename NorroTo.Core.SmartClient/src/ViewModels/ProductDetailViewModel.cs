/*
 * Shows one product's details and adds a chosen quantity of it to the shopping cart. Navigating to
 * the page reads the product id and an optional buy amount from the parameters, then Initial
 * resolves the services, fetches the product data on a worker thread and passes it to Load, which
 * fills the bindable properties. The up and down commands change BuyAmount within the stock in
 * Quantity, and both setters re-raise the computed Can/Cannot flags. Buy sends the amount to the
 * cart service, then shows a popup whose two buttons lead to the cart or back to the product
 * listing. Service faults go to base-class handlers, and any other exception is mailed as text
 * when a mail service is registered.
 */
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Reflection;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using Alrato.Core;
using VeldeLin.Sc.AppServiceContract;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Binds the product page to the shopping cart services, keeping buy-amount limits and stock as
    /// observable properties.
    /// </summary>
    public class ProductDetailViewModel : ViewModelBase
    {
        #region 伺服器連線
        /// <summary>
        /// These are resolved from the container in Initial rather than in the constructor, so Buy
        /// depends on Initial having run first.
        /// </summary>
        public IShoppingCartViewService ShoppingCartViewService { get; set; }

        public IShoppingCartService ShoppingCartService { get; set; }
        #endregion

        #region 指令
        public DelegateCommand BuyAmountUpCommand { get; set; }

        public DelegateCommand BuyAmountDownCommand { get; set; }

        public DelegateCommand BuyCommand { get; set; }

        public DelegateCommand<string> ChangeCurrentPictureCommand { get; set; }
        #endregion

        /// <summary>
        /// Unity fills this by property injection from the registration named "OuId" when the
        /// container builds the view model; Buy parses it as a Guid.
        /// </summary>
        [Dependency("OuId")]
        public string OuId { get; set; }

        public ProductDetailViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(ProductDetailViewModel).GetTypeInfo().Assembly, false)
        {
            BuyAmountUpCommand = new DelegateCommand(BuyAmountUp);
            BuyAmountDownCommand = new DelegateCommand(BuyAmountDown);
            ChangeCurrentPictureCommand = new DelegateCommand<string>(ChangeCurrentPicture);
            BuyCommand = new DelegateCommand(Buy);
        }

        /// <summary>
        /// This is async void and OnNavigatingTo does not await it, so the page can appear before
        /// the data arrives; every exception has to be handled inside.
        /// </summary>
        public async void Initial()
        {
            var progress = UserDialogs.Instance;

            ShoppingCartViewService = Container.Resolve<IShoppingCartViewService>();
            ShoppingCartService = Container.Resolve<IShoppingCartService>();

            try
            {
                ShoppingCartViewData data;

                progress.ShowLoading(Translate("ProgressDialog_Loading"));
                // The service call is synchronous, so it runs on the thread pool to keep the UI
                // thread free while the loading dialog shows.
                data = await Task.Run(() =>
                {
                    return ShoppingCartViewService.Get(ProductId);
                });

                // The loading dialog is hidden again in finally, so it also closes when the call
                // throws.
                progress.HideLoading();

                Load(data);
            }
            catch (FaultException<DataValidationException> ex)
            {
                // The validation message from the fault detail is shown to the user as it is.
                this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // DependencyService returns null when the platform has no implementation, and the
                // exception is then dropped without any message.
                ISendMailService service = DependencyService.Get<ISendMailService>();
                if (service != null)
                    service.Send(ex.ToString());
            }
            finally
            {
                progress.HideLoading();
            }
        }

        #region 商品編碼
        Guid productId;

        public Guid ProductId
        {
            get { return productId; }
            set
            {
                productId = value;
                RaisePropertyChanged("ProductId");
            }
        }
        #endregion

        #region 商品圖片
        List<string> productPicList;

        public List<string> ProductPicList
        {
            get { return productPicList; }
            set
            {
                productPicList = value;
                RaisePropertyChanged("ProductPicList");
            }
        }
        #endregion

        #region 當前顯示商品圖片
        string currentPic;

        public string CurrentPic
        {
            get { return currentPic; }
            set
            {
                currentPic = value;
                RaisePropertyChanged("CurrentPic");
            }
        }
        #endregion

        #region 商品名稱
        string productName;

        public string ProductName
        {
            get { return productName; }
            set
            {
                productName = value;
                RaisePropertyChanged("ProductName");
            }
        }
        #endregion

        #region 是否公開
        bool? isDisplay;

        public bool? IsDisplay
        {
            get { return isDisplay; }
            set
            {
                isDisplay = value;
                RaisePropertyChanged("IsDisplay");
            }
        }
        #endregion

        #region 父商品群編碼
        string parentProductGroupCode;

        public string ParentProductGroupCode
        {
            get { return parentProductGroupCode; }
            set
            {
                parentProductGroupCode = value;
                RaisePropertyChanged("ParentProductGroupCode");
            }
        }
        #endregion

        #region 現價
        decimal? price;

        public decimal? Price
        {
            get { return price; }
            set
            {
                price = value;
                RaisePropertyChanged("Price");
            }
        }
        #endregion

        #region 商品簡介
        string productDescription;

        public string ProductDescription
        {
            get { return productDescription; }
            set
            {
                productDescription = value;
                RaisePropertyChanged("ProductDescription");
            }
        }
        #endregion

        #region 商品群編碼
        string productGroupCode;

        public string ProductGroupCode
        {
            get { return productGroupCode; }
            set
            {
                productGroupCode = value;
                RaisePropertyChanged("ProductGroupCode");
            }
        }
        #endregion

        #region 商品群名稱
        string productGroupName;

        public string ProductGroupName
        {
            get { return productGroupName; }
            set
            {
                productGroupName = value;
                RaisePropertyChanged("ProductGroupName");
            }
        }
        #endregion

        #region 現有庫存
        decimal? quantity;

        public decimal? Quantity
        {
            get { return quantity; }
            set
            {
                quantity = value;
                RaisePropertyChanged("Quantity");
                // The derived flags and the stock label have no fields of their own, so bindings
                // only refresh when the setters they depend on raise their names.
                RaisePropertyChanged("CanBuy");
                RaisePropertyChanged("CannotBuy");
                RaisePropertyChanged("CanUpBuyAmount");
                RaisePropertyChanged("CanDownBuyAmount");
                RaisePropertyChanged("CannotUpBuyAmount");
                RaisePropertyChanged("CannotDownBuyAmount");
                RaisePropertyChanged("ProductDetailStockLabel");
            }
        }

        public string ProductDetailStockLabel
        {
            // Quantity is shown with group separators and no decimals: 12345 becomes "12,345"
            // under a culture that uses commas. A null Quantity formats as empty text after the
            // label.
            get { return string.Format("{0} {1:#,0}", Translate("ProductDetail_Label_Stock"), Quantity); }
        }
        #endregion

        #region 購買數量
        int buyAmount;

        public int BuyAmount
        {
            get { return buyAmount; }
            set
            {
                buyAmount = value;
                RaisePropertyChanged("BuyAmount");
                RaisePropertyChanged("CanBuy");
                RaisePropertyChanged("CannotBuy");
                RaisePropertyChanged("CanUpBuyAmount");
                RaisePropertyChanged("CanDownBuyAmount");
                RaisePropertyChanged("CannotUpBuyAmount");
                RaisePropertyChanged("CannotDownBuyAmount");
            }
        }

        public bool CanBuy
        {
            // These are lifted comparisons on a nullable value, so a null Quantity makes every
            // Can* flag false and every Cannot* flag true.
            get { return Quantity > 0 && BuyAmount > 0; }
        }

        public bool CannotBuy
        {
            get { return !CanBuy; }
        }

        public bool CanUpBuyAmount
        {
            // With Quantity 3 and BuyAmount 3, the result is false, so the amount can never go
            // above the stock.
            get { return Quantity > 0 && BuyAmount < Quantity; }
        }

        public bool CannotUpBuyAmount
        {
            get { return !CanUpBuyAmount; }
        }

        public bool CanDownBuyAmount
        {
            get { return Quantity > 0 && BuyAmount > 0; }
        }

        public bool CannotDownBuyAmount
        {
            get { return !CanDownBuyAmount; }
        }
        #endregion

        public void Load(ShoppingCartViewData data)
        {
            IsDisplay = data.IsDisplay;
            ParentProductGroupCode = data.ParentProductGroupCode;
            Price = data.Price;
            ProductDescription = data.ProductDescription;
            ProductGroupCode = data.ProductGroupCode;
            ProductGroupName = data.ProductGroupName;
            ProductId = data.ProductId;
            ProductName = data.ProductName;
            ProductPicList = data.ProductPicList;
            CurrentPic = data.ProductPicPath;
            // .Value throws when the service returns no quantity, and Initial's general catch then
            // handles it. Floor makes the stock whole: 7.6 becomes 7, so BuyAmount comparisons use
            // whole units.
            Quantity = Math.Floor(data.Quantity.Value);
        }

        public void BuyAmountUp()
        {
            // This matches CanUpBuyAmount, so running the command when the UI shows it as disabled
            // does nothing.
            if (Quantity <= 0 || BuyAmount >= Quantity)
                return;

            BuyAmount++;
        }

        public void BuyAmountDown()
        {
            // This matches CanDownBuyAmount, so BuyAmount never goes below zero from this command.
            if (Quantity <= 0 || BuyAmount <= 0)
                return;

            BuyAmount--;
        }

        public async void Buy()
        {
            var progress = UserDialogs.Instance;

            try
            {
                // Only a negative stock or a zero amount skips the purchase. A null Quantity
                // passes, because the lifted comparison is false. When skipped, nothing is shown.
                if (!(Quantity < 0) && BuyAmount != 0)
                {
                    // The dialog returned by Loading closes on dispose, so it is gone before the
                    // confirmation popup opens.
                    using (progress.Loading("Loading"))
                    {
                        await Task.Run(() =>
                        {
                            // A null or non-Guid OuId throws here inside the task, and the await
                            // brings that back to the general catch below.
                            ShoppingCartService.AddItem(ProductId, BuyAmount, new Guid(OuId));
                            return;
                        });
                    }

                    // The handlers are added right before the popup, and the popup is handed these
                    // same event fields so its buttons can raise them.
                    AgreePopupEvent += GoToMyCart;
                    CancelPopupEvent += GoToProductListing;
                    DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_ProductDetail_Label_Message"), Translate("Popup_ProductDetail_Button_Cart"), Translate("Popup_ProductDetail_Button_ContinueShopping"), AgreePopupEvent, CancelPopupEvent);
                }
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (FaultException<DataValidationException> ex)
            {
                // The finally block hides the dialog again, so calling it twice here is harmless.
                progress.HideLoading();
                this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                ISendMailService service = DependencyService.Get<ISendMailService>();
                if (service != null)
                    service.Send(ex.ToString());
            }
            finally
            {
                progress.HideLoading();
            }
        }

        #region 購物車Dialog功能
        public async Task GoToMyCart(object sender, EventArgs e)
        {
            // The navigation is queued on the UI thread. With no await, the returned Task
            // completes as soon as the work is queued.
            Device.BeginInvokeOnMainThread(() => {
                Navigate("/Main/Navigation/GameSelect/ProductListing/MyCart");
            });
        }

        public async Task GoToProductListing(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => {
                Navigate("/Main/Navigation/GameSelect/ProductListing");
            });
        }
        #endregion

        #region Method
        public void ChangeCurrentPicture(string picture)
        {
            CurrentPic = picture;
        }
        #endregion

        #region Navigation
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The theme plays each time the page becomes active, including on returns from other
            // pages.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // When the key is missing, the earlier ProductId stays; on a new instance that is
            // Guid.Empty, and Initial still requests it.
            if (parameters.TryGetValue("ProductId", out Guid productId))
            {
                ProductId = productId;
            }

            // An incoming amount is not checked against stock here; the Can* flags only show
            // whether it fits once Quantity has loaded.
            if (parameters.TryGetValue("BuyAmount", out int buyAmount))
            {
                BuyAmount = buyAmount;
            }

            // Runs without await, so this method returns before the product data has loaded.
            Initial();
        }

        /// <summary>
        /// These overrides only forward to the base class; they are points to add page-specific
        /// navigation behaviour.
        /// </summary>
        public override void Navigate(string name)
        {
            base.Navigate(name);
        }

        public override void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            base.NavigateWithParams(name, navigationParams);
        }

        public override void NavigateToBackPage()
        {
            base.NavigateToBackPage();
        }
        #endregion
    }
}
