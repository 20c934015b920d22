/*
 * Backs a shopping cart screen: on arrival it fetches the cart for the unit identified by OuId on
 * a background thread, turns its product lines into list rows with per-line discount and delivery
 * amounts, and then loads delivery addresses. The quantity buttons and the remove action call the
 * cart service; a quantity change patches only the affected row, while a removal rebuilds every
 * row through Load. Confirm checks the item count, an active address and the coin balance before
 * navigating. Each method that calls a service catches the same fault types and hands them to
 * base-class handlers, mailing unexpected exceptions when a mail service is registered. The shared
 * isUpdateAmountTapped flag lets only one quantity update run at a time.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Libs;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;
using VeldeLin.Sc.AppServiceContract;
using NorroTo.Core.SmartClient.Services;
using NorroTo.Core.AppServiceContract;
using System.ServiceModel;
using System.Xml;
using VeldeLin.En.AppServiceContract;
using VeldeLin.So;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class MyCartViewModel : ViewModelBase
    {
        private ObservableCollection<MyCartListViewModel> cartData;
        private int totalItems;
        private decimal totalPrice;
        private ObservableCollection<AddressListViewModel> addressList;

        /// <summary>
        /// Set when UpdateAmount starts and cleared in its finally block, so taps that arrive while
        /// an update is in flight return at once instead of sending overlapping requests.
        /// </summary>
        private bool isUpdateAmountTapped;

        /// <summary>
        /// Within this class it is only assigned in Initial, so UpdateAmount and RemoveItem rely on
        /// Initial having run first.
        /// </summary>
        public IShoppingCartService ShoppingCartService { get; set; }
        private IBusinessEntityAddressService businessEntityAddressService { get; set; }
        public IShoppingCartViewService ShoppingCartViewService { get; set; }

        public DelegateCommand<MyCartListViewModel> BuyAmountUpCommand { get; set; }
        public DelegateCommand<MyCartListViewModel> BuyAmountDownCommand { get; set; }
        public DelegateCommand<long?> SelectAddressCommand { get; set; }
        public DelegateCommand<Guid?> RemoveItemCommand { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }

        /// <summary>
        /// Scales the container's "ScreenWidth" registration by 0.12203; a value of 1080 gives
        /// about 131.79.
        /// </summary>
        public double ScreenWidth => (Container.Resolve<int>("ScreenWidth") * 0.12203);
        /// <summary>
        /// Copied from the incoming navigation parameters in OnNavigatingTo and handed back out in
        /// OnNavigatedFrom, so the flag survives a trip through this page.
        /// </summary>
        private bool isLoadProduct { get; set; }

        /// <summary>
        /// Injected by Unity under the name "OuId" and parsed with new Guid on every cart call, so
        /// a value that is not a GUID throws there and ends in the general catch.
        /// </summary>
        [Dependency("OuId")]
        public string OuId { get; set; }

        public MyCartViewModel(
            INavigationService navigationService,
            IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(MyCartViewModel).GetTypeInfo().Assembly, false)
        {
            // These two services are resolved once here, while the cart service is resolved on
            // each Initial call.
            ShoppingCartViewService = Container.Resolve<IShoppingCartViewService>();
            businessEntityAddressService = Container.Resolve<IBusinessEntityAddressService>();

            BuyAmountUpCommand = new DelegateCommand<MyCartListViewModel>(BuyAmountUp);
            BuyAmountDownCommand = new DelegateCommand<MyCartListViewModel>(BuyAmountDown);
            RemoveItemCommand = new DelegateCommand<Guid?>(RemoveItem);
            ConfirmCommand = new DelegateCommand(Confirm);
            SelectAddressCommand = new DelegateCommand<long?>(SelectAddress);
            isUpdateAmountTapped = false;
        }

        /// <summary>
        /// Async void, so callers cannot await it and all errors must be handled inside. The order
        /// is fetch cart, Load, then LoadAddresses; if the fetch throws, addresses are not loaded.
        /// The loading dialog is hidden in finally on every path.
        /// </summary>
        public async void Initial()
        {
            var userDialogs = UserDialogs.Instance;

            try
            {

                ShoppingCartService = Container.Resolve<IShoppingCartService>();

                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                // Task.Run keeps the blocking service call off the UI thread while the loading
                // dialog shows.
                var data = await Task.Run(() => ShoppingCartService.Get(new Guid(OuId)));

                Load(data);

                LoadAddresses();
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // DependencyService.Get returns null when no implementation is registered, and the
                // null-conditional call then skips sending.
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }

        public ObservableCollection<MyCartListViewModel> CartData
        {
            get => cartData;
            set
            {
                cartData = value;
                RaisePropertyChanged(nameof(CartData));
            }
        }

        public int TotalItems
        {
            get => totalItems;
            // The setter also raises change notifications for CanConfirm, CannotConfirm and the
            // label, because all three are computed from TotalItems and bindings would otherwise
            // show stale values.
            set
            {
                totalItems = value;
                RaisePropertyChanged(nameof(TotalItems));
                RaisePropertyChanged(nameof(CanConfirm));
                RaisePropertyChanged(nameof(CannotConfirm));
                RaisePropertyChanged(nameof(MyCartPageTotalItemsLabel));
            }
        }

        /// <summary>
        /// Wraps the count in two translated fragments, e.g. prefix, then 3, then suffix.
        /// </summary>
        public string MyCartPageTotalItemsLabel => $"{Translate("MyCart_Label_ProductAmount01")} {TotalItems} {Translate("MyCart_Label_ProductAmount02")}";

        public decimal TotalPrice
        {
            get => totalPrice;
            set
            {
                totalPrice = value;
                RaisePropertyChanged(nameof(TotalPrice));
            }
        }

        public ObservableCollection<AddressListViewModel> AddressList
        {
            get => addressList;
            set
            {
                addressList = value;
                RaisePropertyChanged(nameof(AddressList));
            }
        }

        public bool CanConfirm => TotalItems > 0;

        public bool CannotConfirm => !CanConfirm;

        /// <summary>
        /// Rebuilds every cart row from a service response. Only Product lines become rows;
        /// ItemDiscount lines are tied to a product by sharing its SequenceNo. If any step throws,
        /// CartData and the totals keep their earlier values, because they are assigned only after
        /// the new collection is fully built.
        /// </summary>
        public void Load(VeldeLin.So.SO006Data<VeldeLin.SoTr.SaleOrderItemDeliveryData> data)
        {
            try
            {

                if (data.SaleOrderItems.Count() > 0)
                {
                    // Chosen from all items, not only products, so when the highest-SequenceNo
                    // entry is not a product row, every row gets IsNotLast true.
                    var lastItem = data.SaleOrderItems.OrderBy(t => t.SequenceNo).Last();

                    // Worked example: DeliveryPrice 5.00, Qty 3 and one matching ItemDiscount line
                    // give 5.00 × (3 − 1) = 10.00, with a null Qty counted as 1. StockQty comes
                    // from one ShoppingCartViewService.Get call per product row, floored so 7.6
                    // becomes 7. Discount sums the matching discount totals and makes them
                    // positive, so −2.50 and −1.00 give 3.50.
                    CartData = new ObservableCollection<MyCartListViewModel>(
                        data.SaleOrderItems.Where(t => t.Type == SaleOrderItemType.Product)
                                            .OrderBy(t => t.SequenceNo)
                                            .Select(t =>
                                            new MyCartListViewModel
                                            {
                                                DeliveryPrice = Math.Round(t.DeliveryPrice * ((t.Qty.HasValue ? t.Qty.Value : 1) - data.SaleOrderItems.Where(t2 => t2.SequenceNo == t.SequenceNo && t2.Type == SaleOrderItemType.ItemDiscount).Count()), 2),
                                                Id = t.Id,
                                                PictureUrl = t.PictureUrl,
                                                ProductName = t.ProductName,
                                                Qty = t.Qty,
                                                StockQty = Math.Floor(ShoppingCartViewService.Get(t.ProductId.Value).Quantity.Value),
                                                TotalPriceExcTax = t.TotalPrice,
                                                UnitName = t.UnitName,
                                                IsNotLast = t.Id != lastItem.Id,
                                                Discount = Math.Abs(data.SaleOrderItems.Where(t2 => t2.SequenceNo == t.SequenceNo && t2.Type == SaleOrderItemType.ItemDiscount).Sum(t2 => t2.TotalPrice)),
                                            }));

                    // Counts rows, that is distinct product lines, not the sum of their
                    // quantities.
                    TotalItems = CartData.Count();
                    // Sums each row's TotalPrice plus DeliveryPrice, e.g. rows of 100 + 10 and 50
                    // + 0 give 160.00.
                    TotalPrice = Math.Round(CartData.Sum(t => t.TotalPrice + t.DeliveryPrice), 2);
                }
                else
                {
                    // An empty response resets the list and totals, which makes CanConfirm false.
                    CartData = new ObservableCollection<MyCartListViewModel>();
                    TotalItems = 0;
                    TotalPrice = 0;
                }
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
        }

        private void LoadAddresses()
        {
            try
            {
                // Synchronous call, so it runs on whichever thread invoked LoadAddresses; on
                // failure AddressList keeps its previous value.
                var req = businessEntityAddressService.FindBusinessEntityDeliveryAddresses();

                // Assigned before filling, so bindings receive the new empty collection first and
                // then one change notification per added address, ordered by Name.
                AddressList = new ObservableCollection<AddressListViewModel>();

                foreach (var item in req.OrderBy(t => t.Name).ToList())
                {
                    AddressList.Add(new AddressListViewModel
                    {
                        Address = item.Address,
                        BusinessEntityCode = item.BusinessEntityCode,
                        BusinessEntityName = item.BusinessEntityName,
                        CityId = item.CityId,
                        CountryId = item.CountryId,
                        DistrictCode = item.DistrictCode,
                        DistrictId = item.DistrictId,
                        ID = item.ID,
                        IsActive = item.IsActive,
                        Map = item.Map,
                        Name = item.Name,
                        Remark = item.Remark,
                        RouteCode = item.RouteCode,
                        StateId = item.StateId,
                        SubDistrictId = item.SubDistrictId,
                        TelNo = item.TelNo,
                        ZipCode = item.ZipCode,
                    });
                }
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
        }

        /// <summary>
        /// Raises the quantity only while it is below StockQty: Qty 4 with stock 5 requests 5,
        /// while Qty 5 does nothing. Rows with a null Qty are ignored.
        /// </summary>
        public async void BuyAmountUp(MyCartListViewModel itemData)
        {
            if (itemData is not null
                && itemData.Qty.HasValue && itemData.Qty.Value < itemData.StockQty)
            {
                var newQty = itemData.Qty.Value + 1;

                await UpdateAmount(itemData.Id, newQty);
            }
        }

        /// <summary>
        /// Stops at 1, so a line can only leave the cart through RemoveItem.
        /// </summary>
        public async void BuyAmountDown(MyCartListViewModel itemData)
        {
            if (itemData is not null
                && itemData.Qty.HasValue && itemData.Qty.Value > 1)
            {
                var newQty = itemData.Qty.Value - 1;

                await UpdateAmount(itemData.Id, newQty);
            }
        }

        /// <summary>
        /// The first argument is a cart row Id. Only the matching row is patched in place, so
        /// StockQty, IsNotLast and TotalItems keep their values, which holds because the row count
        /// does not change.
        /// </summary>
        public async Task UpdateAmount(Guid saleOrderId, decimal quantity)
        {
            if (isUpdateAmountTapped)
                return;

            isUpdateAmountTapped = true;

            var userDialogs = UserDialogs.Instance;

            try
            {
                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                var newData = await Task.Run(() => ShoppingCartService.UpdateAmount(saleOrderId, quantity, new Guid(OuId)));

                // Picks the updated product line out of the full response; if the response lacks
                // it, item is null and the patch below throws into the general catch.
                var item = newData.SaleOrderItems.Where(t => t.Type == SaleOrderItemType.Product).Where(t => t.Id == saleOrderId).FirstOrDefault();

                // Select is used for its side effects, and ToList forces the enumeration; without
                // it the lambda would never run and no field would change.
                CartData.Where(t => t.Id == saleOrderId).Select(t =>
                {
                    t.Qty = item.Qty;
                    t.DeliveryPrice = Math.Round(item.DeliveryPrice * ((item.Qty.HasValue ? item.Qty.Value : 1) - newData.SaleOrderItems.Where(t2 => t2.SequenceNo == item.SequenceNo && t2.Type == SaleOrderItemType.ItemDiscount).Count()), 2);
                    t.TotalPriceExcTax = item.TotalPrice;
                    t.Discount = Math.Abs(newData.SaleOrderItems.Where(t2 => t2.SequenceNo == item.SequenceNo && t2.Type == SaleOrderItemType.ItemDiscount).Sum(t => t.TotalPrice));
                    return t;
                }).ToList();

                // Recomputed from all rows with the same formula as Load, so the total stays
                // consistent with the patched row.
                TotalPrice = Math.Round(CartData.Sum(t => t.TotalPrice + t.DeliveryPrice), 2);
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
            finally
            {
                userDialogs.HideLoading();
                // Cleared in finally so a failed update does not leave the quantity buttons locked
                // out.
                isUpdateAmountTapped = false;
            }
        }

        /// <summary>
        /// A null id is ignored. Removal changes the row count, so the whole cart is rebuilt
        /// through Load, which handles its own errors; HideLoading is called before Load and again
        /// in finally.
        /// </summary>
        public async void RemoveItem(Guid? saleOrderId)
        {
            if (!saleOrderId.HasValue)
                return;

            var userDialogs = UserDialogs.Instance;

            try
            {
                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                var data = await Task.Run(() => ShoppingCartService.RemoveItem(saleOrderId.Value, new Guid(OuId)));

                userDialogs.HideLoading();

                Load(data);
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                userDialogs.HideLoading();
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }

        /// <summary>
        /// The checks run in order, and only the first one that fails is shown: no items, then no
        /// address list or no active address, then the coin balance. For example, TotalCoins 100
        /// against TotalPrice 120 shows the not-enough-money popup.
        /// </summary>
        public void Confirm()
        {
            if (TotalItems == 0)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_MyCart_Label_NoProduct"), Translate("Popup_Button_OK"));
            }
            else if (AddressList == null || AddressList.Count() == 0
                || !AddressList.Where(t => t.IsActive).Any())
            {
                // Removing before adding keeps a single subscription, so repeated Confirm taps do
                // not make one agree action navigate several times.
                AgreePopupEvent -= GotoProfileAddress;
                AgreePopupEvent += GotoProfileAddress;
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_MyCart_Label_AddShippingAddress"), Translate("Popup_Button_OK"), AgreePopupEvent);
            }
            else if (TotalCoins < TotalPrice)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_MyCart_Label_NotEnoughMoney"), Translate("Popup_Button_OK"));
            }
            else
            {
                Navigate("MyCartConfirmation");
            }
        }

        /// <summary>
        /// Contains no await, so it runs synchronously. It unsubscribes itself first so that later
        /// popups raising AgreePopupEvent do not also open ProfileAddress.
        /// </summary>
        public async Task GotoProfileAddress(object sender, EventArgs e)
        {
            AgreePopupEvent -= GotoProfileAddress;
            Navigate("ProfileAddress");
        }

        /// <summary>
        /// Passes the id, null included, to the service and then reloads the list so the shown
        /// selection matches the service's state.
        /// </summary>
        public void SelectAddress(long? id)
        {
            try
            {
                businessEntityAddressService.SelectedDeliveryAddress(id);
                LoadAddresses();
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException xmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();
                sendMailService?.Send(ex.ToString());
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Initial is async void and not awaited, so the music starts while the cart is still
            // loading.
            Initial();

            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Reset on every arrival so a value from an earlier visit does not persist when the
            // parameter is absent.
            isLoadProduct = false;

            if (parameters.TryGetValue<bool>("IsLoadProduct", out var paramIsLoadProduct))
            {
                isLoadProduct = paramIsLoadProduct;
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            if (isLoadProduct)
            {
                // Added before the base call so the flag is already in the parameters when base
                // handling runs.
                parameters.Add("IsLoadProduct", true);
            }

            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// This override and the two below only delegate to the base class.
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
    }
}
