/*
 * Backs a product listing page: it loads the product groups under the parent code "00", then runs
 * paged product searches and appends the results to ShoppingCartProductDatas for binding. Group,
 * product name and price range act as filters whose setters keep them apart. Choosing a group
 * wipes name and prices, and entering a name or price drops the group. Clearing the last name or
 * price filter, once groups are loaded, falls back to the lowest group code. Search either starts
 * over or fetches the next page, depending on IsPoked, and reuses the stored criteria when paging.
 * Buy adds one unit to the cart and offers to open MyCart.
 */
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.Sc;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

using Alrato.Core;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Essentials;
using Acr.UserDialogs;
using System.ServiceModel;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using VeldeLin.En.AppServiceContract;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Alrato.Core.Data;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class ProductListingViewModel : ViewModelBase
    {
        private ObservableCollection<ShoppingCartProductViewModel> shoppingCartProductDatas;
        private ObservableCollection<ProductGroupViewModel> productGroupDatas;
        private string selectedProductGroup;
        private string productName;
        private decimal? priceFrom;
        private decimal? priceTo;
        /// <summary>
        /// Criteria of the most recent Search. When IsPoked is set, Search pages with these instead
        /// of rebuilding them from the filter properties, which its finally block partly resets.
        /// </summary>
        private ShoppingCartViewCriteria lastSearchCriteria;

        public DelegateCommand<Guid?> EnterDetailCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand<string> FilterGroupCommand { get; set; }
        public DelegateCommand<ShoppingCartProductViewModel> BuyCommand { get; set; }
        public ICommand LoadMoreCommand { get; private set; }

        public IShoppingCartViewService ShoppingCartViewService { get; set; }
        public IShoppingCartService ShoppingCartService { get; set; }
        public IProductGroupService ProductGroupService { get; set; }

        /// <summary>
        /// Zero-based page number sent to the service. A fresh search resets it to 0, and each
        /// paging call increments it, even one that then finds nothing left to load.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }

        /// <summary>
        /// Filled by Unity property injection from the registration named "OuId", which happens
        /// after the constructor has run. Only Buy reads it, parsing it as a Guid.
        /// </summary>
        [Dependency("OuId")]
        public string OuId { get; set; }

        // Constructor

        public ProductListingViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(ProductListingViewModel).GetTypeInfo().Assembly, false)
        {
            // Initial is async void and not awaited, so the constructor returns at its first await
            // while the group list and the first search are still loading.
            Initial();
        }

        // Initial

        #region Initial Methods...

        public async void Initial()
        {
            // Services are resolved from the container given to the base constructor, so they
            // exist before any of the commands below can run.
            ShoppingCartViewService = Container.Resolve<IShoppingCartViewService>();
            ShoppingCartService = Container.Resolve<IShoppingCartService>();
            ProductGroupService = Container.Resolve<IProductGroupService>();

            ShoppingCartProductDatas = new ObservableCollection<ShoppingCartProductViewModel>();

            ProductGroupDatas = new ObservableCollection<ProductGroupViewModel>();

            EnterDetailCommand = new DelegateCommand<Guid?>(EnterDetail);

            FilterGroupCommand = new DelegateCommand<string>(FilterGroup);

            BuyCommand = new DelegateCommand<ShoppingCartProductViewModel>(Buy);

            SearchCommand = new DelegateCommand(Search);

            PageIndex = 0;
            PageSize = 99; //如果一頁超過100筆會造成版面瞬間不流暢，且可能會報錯

            // Paging goes through Poke. Search reads IsPoked to choose between appending the next
            // page with the previous criteria and starting over.
            LoadMoreCommand = new Command(() => Poke(Search));

            // Groups are awaited first because the name and price setters fall back to a group
            // only when ProductGroupDatas is non-empty, and FilterGroup needs the loaded codes to
            // mark the selection.
            await GetProductGroup();

            Search(); //放在GetAsyncTask後面，第一次進去打API快一點
        }
        #endregion

        //// Binding Data Property...
        #region Bind DataList Propert

        public ObservableCollection<ShoppingCartProductViewModel> ShoppingCartProductDatas
        {
            get { return shoppingCartProductDatas; }
            set
            {
                shoppingCartProductDatas = value;
                RaisePropertyChanged(nameof(ShoppingCartProductDatas));
            }
        }

        public ObservableCollection<ProductGroupViewModel> ProductGroupDatas
        {
            get { return productGroupDatas; }
            set
            {
                productGroupDatas = value;
                RaisePropertyChanged(nameof(ProductGroupDatas));
            }
        }
        #endregion

        #region DataList Searching & Filter Property Setting Methods

        public string SelectedProductGroup
        {
            get { return selectedProductGroup; }
            set
            {
                selectedProductGroup = value;

                //進行搜尋條件的清空，且防卡死
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // The backing fields are written directly, so the ProductName and price
                    // setters, with their own fallback logic, do not run; the four notifications
                    // below refresh every bound filter instead. A blank or null value leaves the
                    // other filters as they are.
                    productName = null;
                    priceFrom = null;
                    priceTo = null;
                }

                RaisePropertyChanged(nameof(SelectedProductGroup));
                RaisePropertyChanged(nameof(ProductName));
                RaisePropertyChanged(nameof(PriceFrom));
                RaisePropertyChanged(nameof(PriceTo));
            }
        }

        public string ProductName
        {
            get { return productName; }
            set
            {
                // The entry writing back the empty value it was given clears no criterion.
                if (string.IsNullOrWhiteSpace(value) && string.IsNullOrWhiteSpace(productName)) return;
                productName = value;

                //進行搜尋條件的清空，且防卡死
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // A typed name drops only the group, through the field. Prices stay, so a name
                    // and a price range combine; for example, name "tea" with PriceFrom 100
                    // filters on both.
                    selectedProductGroup = null;
                }
                else if (!PriceFrom.HasValue && !PriceTo.HasValue && string.IsNullOrWhiteSpace(ProductName) && ProductGroupDatas.Count() > 0)
                {
                    // 當搜尋條件時，但AutoSuggestBox的X有被按下
                    selectedProductGroup = ProductGroupDatas.OrderBy(t => t.ProductGroupCode).FirstOrDefault().ProductGroupCode; 
                }

                // When the name has just been cleared and no price is set, the branch above picks
                // the group with the lowest ProductGroupCode (codes 03, 01, 02 give 01). It writes
                // the field, so name and prices are untouched, and the Count check keeps
                // FirstOrDefault from returning null.
                RaisePropertyChanged(nameof(SelectedProductGroup));
                RaisePropertyChanged(nameof(ProductName));
                RaisePropertyChanged(nameof(PriceFrom));
                RaisePropertyChanged(nameof(PriceTo));
            }
        }

        public decimal? PriceFrom
        {
            get { return priceFrom; }
            set
            {
                // Null written over null returns early, with no notifications and no group
                // fallback.
                if (value == null && priceFrom == null) return;
                priceFrom = value;

                //進行搜尋條件的清空，且防卡死
                if (value != null)
                {
                    // Unlike the ProductName setter, this goes through the SelectedProductGroup
                    // property. With null that setter clears nothing else, so a price keeps the
                    // name filter and drops only the group.
                    SelectedProductGroup = null;
                }
                else if (!PriceFrom.HasValue && !PriceTo.HasValue && string.IsNullOrWhiteSpace(ProductName) && ProductGroupDatas.Count() > 0)
                {
                    // 當搜尋條件時，但AutoSuggestBox的X有被按下
                    SelectedProductGroup = ProductGroupDatas.OrderBy(t => t.ProductGroupCode).FirstOrDefault().ProductGroupCode; 
                }

                // In the fallback case the property setter received a non-blank code and has
                // already blanked name and prices, so these notifications repeat its own.
                RaisePropertyChanged(nameof(SelectedProductGroup));
                RaisePropertyChanged(nameof(ProductName));
                RaisePropertyChanged(nameof(PriceFrom));
                RaisePropertyChanged(nameof(PriceTo));
            }
        }

        public decimal? PriceTo
        {
            get { return priceTo; }
            set
            {
                // Same rules as PriceFrom. Null over null returns early, a bound drops only the
                // group, and clearing the last price with no name selects the lowest group code.
                if (value == null && priceTo == null) return;
                priceTo = value;

                //進行搜尋條件的清空，且防卡死
                if (value != null)
                {
                    SelectedProductGroup = null;
                }
                else if (!PriceFrom.HasValue && !PriceTo.HasValue && string.IsNullOrWhiteSpace(ProductName) && ProductGroupDatas.Count() > 0)
                {
                    // 當搜尋條件時，但AutoSuggestBox的X有被按下
                    SelectedProductGroup = ProductGroupDatas.OrderBy(t => t.ProductGroupCode).FirstOrDefault().ProductGroupCode; 
                }

                RaisePropertyChanged(nameof(SelectedProductGroup));
                RaisePropertyChanged(nameof(ProductName));
                RaisePropertyChanged(nameof(PriceFrom));
                RaisePropertyChanged(nameof(PriceTo));
            }
        }
        #endregion

        #region DataList Searching & Filter Methods
        public async void Search()
        {
            // A paging call reuses the stored criteria, so later pages match the first even after
            // SelectedProductGroup has been cleared. A fresh call, or a paging call with nothing
            // stored yet, builds criteria from the current filter properties.
            ShoppingCartViewCriteria searchCriteria = IsPoked && lastSearchCriteria != null ? lastSearchCriteria : new ShoppingCartViewCriteria
            {
                ParentProductGroupCode = SelectedProductGroup,
                PriceForm = PriceFrom,
                PriceTo = PriceTo,
                ProductName = ProductName
            };
            lastSearchCriteria = searchCriteria;
            try
            {
                // A fresh search restarts at page 0 and empties the list so results do not pile
                // onto the old ones, while a paging call moves to the next page.
                if (!IsPoked)
                {
                    PageIndex = 0;

                    try
                    {
                        ShoppingCartProductDatas.Clear(); //清空
                    }
                    catch
                    {    //MyDevice ShoppingCartProductDatas沒有值時候會出現的錯誤
                    }
                }
                else
                {
                    PageIndex++;
                }
            }
            catch { }

            // Beyond the first page, the total count decides whether anything is left. With 150
            // matches and PageSize 99, page 1 starts at item 99 and loads, while page 2 would
            // start at 198 and returns here. Count yields 0 on any failure, which also stops
            // paging. This return comes before the try, so no loading dialog appears and
            // SelectedProductGroup is not cleared.
            if (PageIndex > 0 && Count(searchCriteria) <= PageIndex * PageSize)
            {
                return;
            }

            var UserDialog = UserDialogs.Instance;//載入等待畫面  
            try
            {
                UserDialog.ShowLoading(Translate("ProgressDialog_Loading"));
                // PageIndex is copied so the background task sends the page chosen now, even if
                // another Search changes the property before the task reads it.
                var pageIndex = PageIndex;
                // The service call runs on a pool thread. Its sort comes from
                // CreateDefaultCriteria, which reads the current price properties rather than the
                // criteria.
                List<ShoppingCartViewData> shoppingCartDatas = await Task.Run(() => ShoppingCartViewService.Find(
                                                                        searchCriteria,
                                                                        CreateDefaultCriteria(),
                                                                        new PagingCriteria
                                                                        {
                                                                            PageIndex = pageIndex,
                                                                            PageSize = PageSize
                                                                        }
                                                                    ).ToList());

                // The dialog is hidden before the rows are added, and the finally block hides it
                // again on every path through the try.
                UserDialog.HideLoading();

                foreach (var item in shoppingCartDatas)
                {
                    // Each result becomes a new row view model appended to the list, so the list
                    // grows page by page. Quantity is floored and a missing value becomes 0; for
                    // example, 2.7 gives 2, which is the value Buy checks.
                    ShoppingCartProductDatas.Add(
                        new ShoppingCartProductViewModel()
                        {
                            IsDisplay = item.IsDisplay,
                            ParentProductGroupCode = item.ParentProductGroupCode,
                            Price = item.Price,
                            ProductDescription = item.ProductDescription,
                            ProductGroupCode = item.ProductGroupCode,
                            ProductGroupName = item.ProductGroupName,
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            ProductPicPath = item.ProductPicPath,
                            Quantity = Math.Floor(item.Quantity.HasValue ? item.Quantity.Value : 0)
                        });
                }
            }
            catch (FaultException<DataValidationException> ex1)
            {
                // Validation faults carry a user-facing message in Detail, which is shown as a
                // warning with an OK button.
                DisplayPopup(Translate("Popup_Label_Warning"), ex1.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                //連線連LINE連不到的時候
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                //Mobile連線時，LINE連到了，但遠端沒有服務
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Send Email
                var sendMailService = Xamarin.Forms.DependencyService.Get<ISendMailService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                // Any other exception is mailed through ISendMailService when one is registered,
                // and otherwise dropped.
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {// 讓Productgroup的滑鼠停留狀態解除
                // Every Search ends by clearing SelectedProductGroup; paging reuses the criteria
                // of the search that loaded the first page. Because a non-blank group is not set here, the name and
                // price fields are left untouched.
                SelectedProductGroup = null;
                UserDialog.HideLoading();
            }
        }

        public void FilterGroup(string groupCode)
        {
            // The group is highlighted in the list first. Setting SelectedProductGroup to a
            // non-blank code then wipes name and prices, and Search takes the group into the
            // criteria it builds.
            SetSelectedProductGroup(groupCode);

            SelectedProductGroup = groupCode;  //用來看說目前到底選了幾號

            Search();
        }

        private void SetSelectedProductGroup(string groupCode)
        {
            // Every group is unmarked first, so at most one stays highlighted, and a null or empty
            // code only clears the highlight.
            ProductGroupDatas.ToList().ForEach(t => { t.IsSelected = false; }); //完成table的滑鼠懸停控制

            if (!String.IsNullOrEmpty(groupCode))
            {
                // A non-empty code must match a loaded group; otherwise FirstOrDefault yields null
                // and setting IsSelected on it throws.
                ProductGroupDatas.Where(t => t.ProductGroupCode == groupCode).FirstOrDefault().IsSelected = true;
            }
        }

        public async Task GetProductGroup()
        {
            // Only groups whose parent code is "00" are requested, and no sorting or paging is
            // passed.
            string defaultProductGroupCode = "00";

            var searchCriteria = new ProductGroupCriteria01
            {
                ParentProductGroupCode = defaultProductGroupCode
            };
            var UserDialog = UserDialogs.Instance;//加入等待畫面  

            List<ProductGroupData01> productGroupDatas = new List<ProductGroupData01>();
            // There is no finally here, but every exception is caught below, so the HideLoading
            // after the handlers is always reached. On failure the list stays empty.
            UserDialog.ShowLoading(Translate("ProgressDialog_Loading"));
            try
            {
                productGroupDatas = await Task.Run(() => ProductGroupService.FindProductGroup01(searchCriteria, null, null).ToList());
            }
            catch (FaultException<DataValidationException> ex1)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex1.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                //連線連LINE連不到的時候
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                //Mobile連線時，LINE連到了，但遠端沒有服務
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Send Email
                var loadProductGroupService = Xamarin.Forms.DependencyService.Get<ISendMailService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                if (loadProductGroupService != null)
                {
                    loadProductGroupService.Send(ex.ToString());
                }
            }

            UserDialog.HideLoading();

            // last is taken in the service's order, before sorting by Code, and IsNotLast is false
            // only for items that Equals it.
            var last = productGroupDatas.Count() > 0 ? productGroupDatas.Last() : null;

            // The collection is replaced rather than filled, so the property setter raises the
            // change. An empty result leaves ProductGroupDatas empty, which turns off the group
            // fallback in the filter setters.
            ProductGroupDatas = new ObservableCollection<ProductGroupViewModel>(productGroupDatas.OrderBy(t => t.Code).Select(t => new ProductGroupViewModel
            {
                ProductGroupCode = t.Code,
                ProductGroupName = t.Name,
                IsNotLast = !(t.Equals(last))
            }));
        }

        public int Count(ShoppingCartViewCriteria SearchCriteria)
        {
            try
            {
                // Runs synchronously on the caller's thread, with no loading dialog.
                return ShoppingCartViewService.Count(SearchCriteria);
            }
            catch (FaultException<DataValidationException> ex1)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex1.Detail.Message, Translate("Popup_Button_OK"));
                // Each handled failure is reported the same way as in Search and returns 0, which
                // Search reads as no further pages.
                return 0;
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
                return 0;
            }
            catch (EndpointNotFoundException)
            {
                //連線連LINE連不到的時候
                InternetFailed(false);
                return 0;
            }
            catch (System.Xml.XmlException)
            {
                //Mobile連線時，LINE連到了，但遠端沒有服務
                ConnectionServerError(false);
                return 0;
            }
            catch (Exception ex)
            {
                // Send Email
                var sendMailService = Xamarin.Forms.DependencyService.Get<ISendMailService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
                return 0;
            }
        }
        #endregion

        public SortingCriteria CreateDefaultCriteria()
        {
            //商品清單顯示順序 : 價格(由低到高)、商品名稱

            SortingCriteria sortCriteria = new SortingCriteria();

            // Price sorting comes ahead of name only when a price bound is set. PriceFrom 100
            // sorts by Price, then ProductName, both ascending; with no bounds, ProductName alone.
            if (PriceFrom.HasValue || PriceTo.HasValue)
                sortCriteria.Add(new SortBy() { Direction = SortDirection.ASC, Name = nameof(ShoppingCartViewData.Price) });

            sortCriteria.Add(new SortBy() { Direction = SortDirection.ASC, Name = nameof(ShoppingCartViewData.ProductName) });

            return sortCriteria;
        }

        public void EnterDetail(Guid? productId)
        {   // Parameter  
            NavigationParameters Parameters = new NavigationParameters();

            // productId may be null as the command passes it. It is handed to the ProductDetail
            // page together with a BuyAmount of 1.
            Parameters.Add("ProductId", productId);

            Parameters.Add("BuyAmount", 1);

            NavigateWithParams("ProductDetail", Parameters);
        }

        public async void Buy(ShoppingCartProductViewModel product)
        {
            // Products with no stock are skipped silently, before any dialog or service call.
            if (product.Quantity <= 0)//當放入購物車的商品為0跳出離開
            {
                return; //離開，因為商品為零
            }

            var UserDialog = UserDialogs.Instance;//加入等待畫面  
            try
            {
                UserDialog.ShowLoading(Translate("ProgressDialog_Loading"));
                // Exactly one unit is added, for the Guid parsed from OuId. Parsing happens inside
                // the task, so a null or malformed OuId throws there and ends in the general catch
                // below.
                await Task.Run(() => ShoppingCartService.AddItem(product.ProductId, Decimal.One, new Guid(OuId)));  // Quantity
                //顯示popup
                UserDialog.HideLoading();
                // Removing the handler before adding it keeps a single GoToMyCart subscription
                // however many times Buy runs, so confirming the popup navigates once.
                AgreePopupEvent -= GoToMyCart;
                AgreePopupEvent += GoToMyCart;
                // The confirm button leads to MyCart through AgreePopupEvent, and the second
                // button gets no handler here.
                DisplayPopup(Translate("Popup_Label_Message"),
                             Translate("Popup_ProductList_Label_Message"),
                             Translate("Popup_ProductList_Button_Cart"),
                             Translate("Popup_ProductList_Button_ContinueShopping"),
                             AgreePopupEvent
                            );
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                //連線連LINE連不到的時候
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                //Mobile連線時，LINE連到了，但遠端沒有服務
                ConnectionServerError(false);  
                //連線失敗到此結束

            }
            catch (FaultException<DataValidationException> ex1)
            {
                UserDialog.HideLoading();
                //彈出
                DisplayPopup(Translate("Popup_Label_Warning"), ex1.Detail.Message, Translate("Popup_Button_OK"));
                //驗證失敗到此結束
            }
            catch (Exception ex)
            {
                // Send Email
                var addItemService = Xamarin.Forms.DependencyService.Get<ISendMailService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                if (addItemService != null)
                {
                    addItemService.Send(ex.ToString());
                }
            }
            finally
            {
                // Runs on success and on every failure, including handlers that did not hide the
                // dialog themselves.
                UserDialog.HideLoading();
            }
        }

        public async Task GoToMyCart(object sender, EventArgs e)
        {
            // Navigation is posted to the main thread, so the page change runs on the UI thread
            // whichever thread raises the popup event. The method awaits nothing and completes at
            // once.
            Device.BeginInvokeOnMainThread(() => { Navigate("MyCart"); });
        }

        // Override Navigate
        public override void Navigate(string name)
        {
            // These overrides only forward to the base class.
            base.Navigate(name);
        }

        // Override NavigateWithParams
        public override void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            base.NavigateWithParams(name, navigationParams);
        }

        // Override NavigateToBackPage
        public override void NavigateToBackPage()
        {
            base.NavigateToBackPage();
        }

        // Override OnNavigatedTo
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            //成功刷「我的商店」後，由《登入成功》到《主畫面》，視覺上要自動刷新    
            if (parameters.TryGetValue("IsLoadProduct", out bool isLoadProduct))
            {
                // Only a true IsLoadProduct starts a search; a missing or false value keeps the
                // current list.
                if (isLoadProduct)
                {
                    Search();
                }
            }

            base.OnNavigatedTo(parameters);

            // Music starts on every arrival at the page, after the base handling, whether or not a
            // search ran.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        // Override OnNavigatingTo
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
    }
}
