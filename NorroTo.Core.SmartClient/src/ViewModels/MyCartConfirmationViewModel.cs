/*
 * Loads the signed-in user's shopping cart and active delivery address for a confirmation screen,
 * and runs checkout. OnNavigatedTo calls Initial, which fetches the cart for OuId, fills the bound
 * totals through Load, and then builds the address text through LoadAddress. Checkout checks that
 * a delivery address exists and that coins cover TotalPrice, then asks for confirmation through
 * popups whose handlers are attached to AgreePopupEvent and CancelPopupEvent. CheckoutActual
 * checks out the cart on the server and records a negative coin transaction. The IsCheckout flag
 * is shared by all these steps and blocks a second checkout until a handler or catch block clears
 * it.
 */
using Acr.UserDialogs;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.So;
using VeldeLin.SoTr;
using Prism;
using Prism.Commands;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Xml;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using ISendMailService = NorroTo.Core.SmartClient.Services.ISendMailService;
using NorroTo.Core.SmartClient.Libs;
using System.Threading.Tasks;
using NorroTo.Core.AppServiceContract;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class MyCartConfirmationViewModel : ViewModelBase
    {
        private ObservableCollection<MyCartListViewModel> cartData;
        private int totalItems;
        private decimal totalPrice;
        private string addressName;
        private string addressDetail;
        private decimal currentMoney;
        private Guid saleOrderId;
        private string saleOrderNo;
        public IShoppingCartService ShoppingCartService { get; set; }
        public IScTransactionService ScTransactionService { get; set; }
        /// <summary>
        /// Resolved once in the constructor and used by LoadAddress and Checkout; it is never
        /// reassigned.
        /// </summary>
        private IBusinessEntityAddressService businessEntityAddressService { get; set; }
        public DelegateCommand CheckoutCommand { get; set; }

        /// <summary>
        /// Unity injects this through its named "OuId" registration. Initial and CheckoutActual
        /// pass it to new Guid, so it must hold Guid text.
        /// </summary>
        [Dependency("OuId")]
        public string OuId { get; set; }
        public MyCartConfirmationViewModel(INavigationService navigationService, IUnityContainer container) : base(
            navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources",
            typeof(MyCartConfirmationViewModel).GetTypeInfo().Assembly, false)
        {
            CheckoutCommand = new DelegateCommand(Checkout);
            businessEntityAddressService = Container.Resolve<IBusinessEntityAddressService>();
            ScTransactionService = Container.Resolve<IScTransactionService>();
            UserProfileService = Container.Resolve<IUserProfileService>();
        }

        #region Property
        /// <summary>
        /// Is async void, so callers cannot await it and its errors do not reach them. Any failure,
        /// including a FormatException from a malformed OuId, is only mailed out. The finally block
        /// hides the loading dialog again, so it closes even when the fetch throws.
        /// </summary>
        public async void Initial()
        {
            var dialog = UserDialogs.Instance;
            try
            {
                // Resolved on each call, not in the constructor, so every Initial uses the current
                // container registration. CheckoutActual then uses the instance resolved here.
                ShoppingCartService = Container.Resolve<IShoppingCartService>();
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));
                var data = await Task.Run(() => this.ShoppingCartService.Get(new Guid(OuId)));
                dialog.HideLoading();
                // Load takes Last() over the items, which throws on an empty list, so Load runs
                // only when there is at least one item. An empty cart keeps the previous CartData
                // and totals.
                if (data != null && data.SaleOrderItems.Count() > 0)
                {
                    Load(data);
                }
                // Runs whether or not the cart had items, and catches its own errors.
                LoadAddress();
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                    sendMailService.Send(ex.ToString());
            }
            finally
            {
                dialog.HideLoading();
            }
        }

        public ObservableCollection<MyCartListViewModel> CartData
        {
            get { return cartData; }
            set
            {
                cartData = value;
                RaisePropertyChanged(nameof(CartData));
            }
        }

        public int TotalItems
        {
            get { return totalItems; }
            set
            {
                totalItems = value;
                RaisePropertyChanged(nameof(TotalItems));
                // The label reads TotalItems, so it must be refreshed as well or the bound text
                // would go stale.
                RaisePropertyChanged(nameof(MyCartConfirmPageTotalItemsLabel));
            }
        }

        public string MyCartConfirmPageTotalItemsLabel
        {
            get
            {
                // The two halves are translated separately so the count sits between them, for
                // example "<prefix> 3 <suffix>".
                return Translate("MyCart_Label_ProductAmount01")
                    + " " + TotalItems + " " + Translate("MyCart_Label_ProductAmount02");
            }
        }

        public decimal TotalPrice
        {
            get { return totalPrice; }
            set
            {
                totalPrice = value;
                RaisePropertyChanged(nameof(TotalPrice));
            }
        }

        public string AddressName
        {
            get { return addressName; }
            set
            {
                addressName = value;
                RaisePropertyChanged(nameof(AddressName));
                // Refreshes the derived shipping label as well, since it reads AddressName.
                RaisePropertyChanged(nameof(MyCartConfirmPageAddressNameLabel));
            }
        }

        public string MyCartConfirmPageAddressNameLabel
        {
            get
            {
                return Translate("MyCart_Table_Shipping") + ": " + AddressName;
            }
        }

        public string AddressDetail
        {
            get { return addressDetail; }
            set
            {
                addressDetail = value;
                RaisePropertyChanged(nameof(AddressDetail));
            }
        }

        public decimal CurrentMoney
        {
            get { return currentMoney; }
            set
            {
                currentMoney = value;
                RaisePropertyChanged(nameof(CurrentMoney));
            }
        }

        public Guid SaleOrderId
        {
            get { return saleOrderId; }
            set
            {
                saleOrderId = value;
                RaisePropertyChanged(nameof(SaleOrderId));
            }
        }

        public string SaleOrderNo
        {
            get { return saleOrderNo; }
            set
            {
                saleOrderNo = value;
                RaisePropertyChanged(nameof(SaleOrderNo));
            }
        }
        /// <summary>
        /// Set by Checkout. It is cleared by GotoProfileAddress, CancelCheckout, GoToGamePlay, or a
        /// failure branch in CheckoutActual. While it is true, Checkout returns at once.
        /// </summary>
        public bool IsCheckout { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Turns the order rows into one card per Product row, ordered by SequenceNo then
        /// SubSequenceNo. ItemDiscount rows share their product's SequenceNo and feed that card's
        /// DeliveryPrice and Discount. The card totals then set TotalPrice.
        /// </summary>
        public void Load(SO006Data<SaleOrderItemDeliveryData> data)
        {
            // Taken from all rows, not only products. If the highest-SequenceNo row is not a
            // product, no card gets IsNotLast false.
            var lastItem = data.SaleOrderItems.OrderBy(t => t.SequenceNo).Last();
            // DeliveryPrice charges delivery on each unit minus one per discount row. For example,
            // 12.5 with Qty 3 and one ItemDiscount row gives 12.5 * (3 - 1) = 25.00. A null Qty
            // counts as 1. Discount is the absolute sum of the discount rows' TotalPrice: rows of
            // -5 and -2.5 give 7.5.
            this.CartData = new ObservableCollection<MyCartListViewModel>(data.SaleOrderItems
                            .Where(t => t.Type == SaleOrderItemType.Product)
                            .OrderBy(t => t.SequenceNo).ThenBy(t => t.SubSequenceNo)
                            .Select(t => new MyCartListViewModel
                            {
                                DeliveryPrice = Math.Round(t.DeliveryPrice *
                                        ((t.Qty.HasValue ? t.Qty.Value : 1)
                                        - data.SaleOrderItems.Where(t2 => t2.SequenceNo == t.SequenceNo
                                        && t2.Type == SaleOrderItemType.ItemDiscount).Count()), 2),
                                Id = t.Id,
                                PictureUrl = t.PictureUrl,
                                ProductName = t.ProductName,
                                Qty = t.Qty,
                                TotalPriceExcTax = t.TotalPrice,
                                UnitName = t.UnitName,
                                IsNotLast = t.Id != lastItem.Id,
                                Discount = Math.Abs(data.SaleOrderItems.Where(t2 => t2.SequenceNo == t.SequenceNo
                                        && t2.Type == SaleOrderItemType.ItemDiscount).Sum(t2 => t2.TotalPrice))
                            }));
            this.SaleOrderId = data.Id;
            this.SaleOrderNo = data.SaleOrderNo;
            // Counts product rows, not units, so one card with Qty 4 adds 1.
            this.TotalItems = CartData.Count();
            // Adds each card's TotalPrice and DeliveryPrice and rounds to 2 places. Checkout
            // compares this against the coin balance, and CheckoutActual deducts it.
            this.TotalPrice = Math.Round(CartData.Sum(t => t.TotalPrice + t.DeliveryPrice), 2);
            this.CurrentMoney = UserProfileService.GetTotalCoins();
        }

        /// <summary>
        /// Builds AddressName and AddressDetail from the active delivery address. Country, city and
        /// district ids drive three lookups, and each lookup resolves the next level's name by id.
        /// Service failures are sorted by exception type into the base class's warning, login,
        /// internet and server handlers; anything else is mailed.
        /// </summary>
        public void LoadAddress()
        {
            var txtSubDistrict = Translate("MyCartConfirmation_SubDistrict");
            var txtDistrict = Translate("MyCartConfirmation_District");
            var txtCity = Translate("MyCartConfirmation_City");
            try
            {
                var addressData = this.businessEntityAddressService.GetActiveBusinessEntityDeliveryAddress();
                // With no active address, both properties keep their previous values.
                if (addressData != null)
                {
                    // FirstOrDefault yields null when the id is not in the list, and that part is
                    // then left out of the text.
                    var city = this.businessEntityAddressService.GetCity(addressData.CountryId).Where(t => t.ID == addressData.CityId).FirstOrDefault();
                    var district = this.businessEntityAddressService.GetDistricts(addressData.CityId).Where(t => t.ID == addressData.DistrictId).FirstOrDefault();
                    var subdistrict = this.businessEntityAddressService.GetSubDistricts(addressData.DistrictId).Where(t => t.ID == addressData.SubDistrictId).FirstOrDefault();

                    this.AddressName = addressData.Name;
                    // Order is remark line, street, sub-district, district, city, zip, then a
                    // phone line under a fixed label. Only the street is followed by a space. Each
                    // area part is "<label> <name>", or just the name when its translated label is
                    // empty. For example, empty labels with names A, B and C and zip 10100 give "5
                    // Road ABC 10100".
                    this.AddressDetail = (string.IsNullOrWhiteSpace(addressData.Remark) ? "" : addressData.Remark + Environment.NewLine)
                                        + addressData.Address + " "
                                        + (subdistrict == null ? string.Empty : (string.IsNullOrEmpty(txtSubDistrict) ? string.Empty : txtSubDistrict + " ") + subdistrict.Name)
                                        + (district == null ? string.Empty : (string.IsNullOrEmpty(txtDistrict) ? string.Empty : txtDistrict + " ") + district.Name)
                                        + (city == null ? string.Empty : (string.IsNullOrEmpty(txtCity) ? string.Empty : txtCity + " ") + city.Name)
                                        + (string.IsNullOrWhiteSpace(addressData.ZipCode) ? string.Empty : " " + addressData.ZipCode)
                                        + (string.IsNullOrWhiteSpace(addressData.TelNo) ? string.Empty : Environment.NewLine + "เบอร์ติดต่อ " + addressData.TelNo);
                }
            }
            catch (FaultException<Alrato.Core.DataValidationException> e)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), e.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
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
            catch (Exception e)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                    sendMailService.Send(e.ToString());
            }
        }
        /// <summary>
        /// Bound to CheckoutCommand.
        /// </summary>
        public void Checkout()
        {
            // Stops repeated taps from opening several popups or starting a second purchase while
            // one is pending.
            if (IsCheckout) return;
            IsCheckout = true;

            var dialog = UserDialogs.Instance;

            // Check user have default address
            var addressData = businessEntityAddressService.FindBusinessEntityDeliveryAddresses();

            // Fails when there are no addresses or none is active. GotoProfileAddress then clears
            // IsCheckout before leaving the page.
            if (addressData.Count() == 0 || !addressData.Where(t => t.IsActive).Any())
            {
                // Removing before adding keeps a single copy of the handler across repeated
                // checkouts, so it runs once per popup.
                AgreePopupEvent -= GotoProfileAddress;
                AgreePopupEvent += GotoProfileAddress;
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_MyCart_Label_AddShippingAddress"), Translate("Popup_Button_OK"), AgreePopupEvent);
                return;
            }
            // Uses the base class's TotalCoins, not the CurrentMoney value shown on the page.
            if (this.TotalCoins < this.TotalPrice)
            {
                CancelPopupEvent -= CancelCheckout;
                CancelPopupEvent += CancelCheckout;
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_MyCartConfirm_Label_CoinNotEnough"), Translate("Popup_Button_OK"), CancelPopupEvent);
                return;
            }
            // Confirm leads to CheckoutActual and cancel to CancelCheckout. Each handler detaches
            // itself when it runs.
            AgreePopupEvent -= CheckoutActual;
            AgreePopupEvent += CheckoutActual;
            CancelPopupEvent -= CancelCheckout;
            CancelPopupEvent += CancelCheckout;
            DisplayPopup(Translate("Popup_Label_Message")
                        , Translate("Popup_MyCartConfirm_Label_PushOKButtonForConfirm")
                        , Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel")
                        , AgreePopupEvent, CancelPopupEvent);
        }
        #endregion

        #region Events

        /// <summary>
        /// Detaches both handlers Checkout may have attached, so they do not fire on later popups,
        /// before leaving for the address page.
        /// </summary>
        public async Task GotoProfileAddress(object sender, EventArgs e)
        {
            AgreePopupEvent -= GotoProfileAddress;
            CancelPopupEvent -= CancelCheckout;
            IsCheckout = false;
            Navigate("ProfileAddress");
        }
        /// <summary>
        /// Runs after a completed purchase. It passes IsLoadProduct = true to the previous page,
        /// and the back navigation is put on the main thread.
        /// </summary>
        public async Task GoToGamePlay(object sender, EventArgs e)
        {
            AgreePopupEvent -= GoToGamePlay;
            await ClosePopup();
            IsCheckout = false;
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("IsLoadProduct", true);
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GoBackPage(navigationParameters);
            });

        }
        /// <summary>
        /// Detaches itself and clears IsCheckout so the user can try again.
        /// </summary>
        public async Task CancelCheckout(object sender, EventArgs e)
        {
            CancelPopupEvent -= CancelCheckout;
            IsCheckout = false;
            return;
        }

        /// <summary>
        /// Checks out the cart first, then records the coin spend for SaleOrderNo and SaleOrderId
        /// as a negative Buy transaction. A zero total records no transaction. If the transaction
        /// fails after the checkout succeeded, the order stays checked out.
        /// </summary>
        public async Task CheckoutActual(object sender, EventArgs e)
        {
            // Detached first so a later popup's OK cannot run the purchase again.
            AgreePopupEvent -= CheckoutActual;
            var dialog = UserDialogs.Instance;
            try
            {
                // Disposing the loading handle closes the dialog before the result popup opens.
                using (var progress = dialog.Loading("Loading"))
                {
                    await Task.Run(() => this.ShoppingCartService.Checkout(new Guid(OuId)));

                    if (this.TotalPrice > 0)
                    {
                        await Task.Run(() => this.ScTransactionService.AddTransaction(-this.TotalPrice, TransactionType.Buy, SaleOrderNo, SaleOrderId, "NorroTo"));
                    }
                }

                // On success IsCheckout stays true until GoToGamePlay clears it, which blocks
                // further checkouts in the meantime.
                AgreePopupEvent -= GoToGamePlay;
                AgreePopupEvent += GoToGamePlay;
                DisplayPopup(Translate("Popup_Label_Message")
                    , Translate("Popup_MyCartConfirm_Label_PurchaseComplete"), Translate("Popup_Button_OK"), AgreePopupEvent);
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                IsCheckout = false;
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                IsCheckout = false;
                InternetFailed(false);
            }
            catch (XmlException)
            {
                IsCheckout = false;
                ConnectionServerError(false);
            }
            catch (FaultException<Alrato.Core.DataValidationException> _e)
            {
                dialog.HideLoading();
                CancelPopupEvent -= CancelCheckout;
                CancelPopupEvent += CancelCheckout;
                DisplayPopup(Translate("Popup_Label_Warning"),
                            _e.Detail.Message, Translate("Popup_Button_OK"), CancelPopupEvent);

            }
            catch (Exception ex)
            {
                // This branch, like the login, endpoint and XML branches, resets IsCheckout. The
                // DataValidation branch resets it through its popup.
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                    sendMailService.Send(ex.ToString());
                IsCheckout = false;
            }
            finally
            {
                dialog.HideLoading();
            }
        }
        #endregion

        #region Base Methods
        /// <summary>
        /// A back arrival keeps the already loaded cart and address. Any other arrival runs Initial
        /// again. Background music starts in both cases.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() != NavigationMode.Back)
            {
                Initial();
            }
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }
        /// <summary>
        /// These overrides only forward to the base class.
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
