/*
 * Backs a history screen with two paged lists, purchases and account transactions, fetched from
 * services resolved from the container. The constructor wires the commands and loads the first
 * purchase page through Initial. SearchPurchase and SearchTransaction follow one pattern: each
 * empties the other list, then either restarts at page zero or, when IsPoked is set, advances its
 * own page index and stops once that index reaches the page count from the matching count call.
 * Rows are fetched on a worker task, mapped into item view models, appended to a plain list, and
 * the bound ObservableCollection is replaced with a copy of it. Changing the type filter, the date
 * filter or the picked date reruns the transaction search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using VeldeLin.Core;
using Unity;
using Xamarin.Forms;
using System.Reflection;
using Alrato.Core;
using NorroTo.Lf.AppServiceContract;
using NorroTo.Lf;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.ServiceModel;
using VeldeLin.Tr;
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.Sc;
using Color = Xamarin.Forms.Color;
using Application = Xamarin.Forms.Application;
using Keyboard = Xamarin.Forms.Keyboard;
using NorroTo.Core.SmartClient.Services;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Search state lives in searchType, searchDate and enableSearchDate; most properties below are
    /// computed from these and are refreshed by raising their names from the setters.
    /// </summary>
    public class HistoryViewModel : ViewModelBase
    {
        ObservableCollection<NorroTo.Core.SmartClient.Libs.TransactionHistoryViewModel> transactionHistoryList;
        ObservableCollection<NorroTo.Core.SmartClient.Libs.PurchaseHistoryViewModel> purchaseHistoryList;
        TransactionSearchType searchType;
        /// <summary>
        /// Null until a date is picked; SearchDate then reads as the current time, while
        /// SearchDateDisplay shows the tab label instead.
        /// </summary>
        DateTime? searchDate;
        /// <summary>
        /// Turns the date filter on or off; when off, the transaction search sends a null date
        /// whatever searchDate holds.
        /// </summary>
        bool enableSearchDate;

        public IPlayStatisticsService PlayStatisticsService { get; set; }
        public Core.AppServiceContract.IScTransactionService TransactionService { get; set; }
        public IShoppingCartService ShoppingCartService { get; set; }
        /// <summary>
        /// Bound to the lists' load-more triggers; the searches they run read IsPoked to choose
        /// between advancing a page and restarting from zero.
        /// </summary>
        public ICommand LoadMoreCommandTransaction { get; private set; }
        public ICommand LoadMoreCommandPurchase { get; private set; }

        private INavigationService NavigationService { get; set; }
        private IUnityContainer Container { get; set; }

        public DelegateCommand SearchTransactionCommand { get; set; }
        public DelegateCommand SearchPurchaseCommand { get; set; }
        public DelegateCommand<NorroTo.Core.SmartClient.Libs.PurchaseHistoryViewModel> DeliveryTrackCommand { get; set; }
        public DelegateCommand<TransactionSearchType?> FilterCommand { get; set; }
        public DelegateCommand UseSearchDateCommand { get; set; }

        public HistoryViewModel(INavigationService navigationService, IUnityContainer container) :
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(HistoryViewModel).GetTypeInfo().Assembly, false)
        {
            // The bound collections and the accumulating lists must exist before Initial runs,
            // since SearchPurchase clears and appends to them straight away.
            PurchaseHistoryList = new ObservableCollection<Libs.PurchaseHistoryViewModel>();
            TransactionHistoryList = new ObservableCollection<Libs.TransactionHistoryViewModel>();
            TransactionHistory = new List<Libs.TransactionHistoryViewModel>();
            PurchaseHistory = new List<Libs.PurchaseHistoryViewModel>();

            NavigationService = navigationService;
            Container = container;

            PlayStatisticsService = Container.Resolve<IPlayStatisticsService>();
            TransactionService = Container.Resolve<Core.AppServiceContract.IScTransactionService>();
            ShoppingCartService = Container.Resolve<IShoppingCartService>();

            SearchTransactionCommand = new DelegateCommand(SearchTransaction);
            SearchPurchaseCommand = new DelegateCommand(SearchPurchase);
            DeliveryTrackCommand = new DelegateCommand<Libs.PurchaseHistoryViewModel>(GotoTrackingPage);
            UseSearchDateCommand = new DelegateCommand(UseSearchDate);

            LoadMoreCommandTransaction = new Command(() => Poke(() => SearchTransaction()));

            LoadMoreCommandPurchase = new Command(() => Poke(() => SearchPurchase()));

            FilterCommand = new DelegateCommand<TransactionSearchType?>(SearchTransactionFilter);

            // Initial starts a purchase search, so the purchase list is the one filled first;
            // transactions load when a filter, the date controls or load-more run
            // SearchTransaction.
            Initial();
        }
        public void Initial()
        {
            // Resets both pages to zero and sets twenty rows per page; the page-limit checks in
            // the searches divide by these sizes, so they must stay above zero.
            PageIndexPurchase = 0;
            PageIndexTransaction = 0;
            PageSizeTransaction = 20;
            PageSizePurchase = 20;
            SearchPurchase();
        }

        private void UseSearchDate()
        {
            // Toggling goes through the EnableSearchDate setter, which reruns the transaction
            // search with the current type.
            EnableSearchDate = !EnableSearchDate;
        }
        private void SearchTransactionFilter(TransactionSearchType? type)
        {
            // A null argument selects Default. Setting SearchType only refreshes the bound flags
            // and colors; the search itself runs on the next line.
            SearchType = type.HasValue ? type.Value : TransactionSearchType.Default;
            SearchTransaction();
        }

        private Alrato.Core.Data.SortingCriteria CreateDefaultCriteriaPurchase()
        {
            var sc = new Alrato.Core.Data.SortingCriteria();
            // Newest sale first; rows sharing a SaleDate are ordered by ActualReceivedDateTime,
            // also newest first.
            sc.Add(new Alrato.Core.Data.SortBy() { Direction = Alrato.Core.Data.SortDirection.DESC, Name = "SaleDate" });
            sc.Add(new Alrato.Core.Data.SortBy() { Direction = Alrato.Core.Data.SortDirection.DESC, Name = "ActualReceivedDateTime" });
            return sc;
        }

        private Alrato.Core.Data.SortingCriteria CreateDefaultCriteriaTransaction()
        {
            var sc = new Alrato.Core.Data.SortingCriteria();
            // Newest transaction first; used by both the game-history query and the transaction
            // query.
            sc.Add(new Alrato.Core.Data.SortBy() { Direction = Alrato.Core.Data.SortDirection.DESC, Name = "Date" });
            return sc;
        }

        public NorroTo.Core.SmartClient.Libs.CalendarIconStatus CalendarIconStatus
        {
            get
            {
                // Two flags give four icon states: C variants while the date button is clickable,
                // B variants otherwise, each enabled or disabled by the date filter. For example,
                // a clickable button with the filter on yields EnabledC.
                return IsEnableDateClick ? 
                    (enableSearchDate ? Libs.CalendarIconStatus.EnabledC : Libs.CalendarIconStatus.DisEnabledC) : 
                    (enableSearchDate ? Libs.CalendarIconStatus.EnabledB : Libs.CalendarIconStatus.DisEnabledB);
            }
        }

        public ObservableCollection<Libs.TransactionHistoryViewModel> TransactionHistoryList
        {
            get { return transactionHistoryList; }
            set
            {
                transactionHistoryList = value;
                // Replaced wholesale after every page rather than appended to, so a binding sees
                // one PropertyChanged for the whole collection.
                RaisePropertyChanged("TransactionHistoryList");
            }
        }
        public ObservableCollection<Libs.PurchaseHistoryViewModel> PurchaseHistoryList
        {
            get { return purchaseHistoryList; }
            set
            {
                purchaseHistoryList = value;
                RaisePropertyChanged("PurchaseHistoryList");
            }
        }
        public TransactionSearchType SearchType
        {
            get { return searchType; }
            set
            {
                // Every flag and color that reads SearchType is raised here so the filter buttons
                // restyle on one assignment; a new dependent property has to be added to this
                // list.
                searchType = value;
                RaisePropertyChanged("SearchType");
                RaisePropertyChanged("IsActiveDefaultSearch");
                RaisePropertyChanged("IsActiveDepositSearch");
                RaisePropertyChanged("IsActiveGameSearch");
                RaisePropertyChanged("IsActiveCampaignSearch");
                RaisePropertyChanged("IsActiveRewardSearch");
                RaisePropertyChanged("ActiveDefaultSearchColor");
                RaisePropertyChanged("ActiveDepositSearchColor");
                RaisePropertyChanged("ActiveGameSearchColor");
                RaisePropertyChanged("ActiveCampaignSearchColor");
                RaisePropertyChanged("ActiveRewardSearchColor");
            }
        }
        /// <summary>
        /// Reads as now while no date has been picked; the search sends what it reads.
        /// </summary>
        public DateTime? SearchDate
        {
            get { return searchDate.HasValue ? searchDate.Value : DateTime.Now; }
            set
            {
                searchDate = value;
                RaisePropertyChanged("SearchDate");
                RaisePropertyChanged("SearchDateDisplay");
                // Picking a date reruns the search only while the date filter is on; otherwise the
                // value is kept for when the filter is enabled.
                if (EnableSearchDate)
                {
                    SearchTransactionFilter(SearchType);
                }
            }
        }
        public bool EnableSearchDate
        {
            get { return enableSearchDate; }
            set
            {
                // Equal values are ignored, so rebinding the same state starts no extra search; a
                // real change refreshes the dependent date properties and then searches with the
                // current type.
                if (enableSearchDate != value)
                {
                    enableSearchDate = value;
                    RaisePropertyChanged("EnableSearchDate");
                    RaisePropertyChanged("SearchDateDisplay");
                    RaisePropertyChanged("ActiveDateSearchColor");
                    RaisePropertyChanged("IsActiveDateSearch");
                    RaisePropertyChanged("CalendarIconStatus");
                    SearchTransactionFilter(SearchType);
                }
            }
        }
        public string SearchDateDisplay
        {
            get
            {
                // The tab label shows while the filter is off or no date is picked; otherwise the
                // picked date is shown as day, month and four-digit year.
                if (!EnableSearchDate)
                    return Translate("History_DateSearch_Tab");
                if (!searchDate.HasValue)
                    return Translate("History_DateSearch_Tab");
                return searchDate.Value.ToString("dd/MM/yyyy");
            }
        }
        public bool IsActiveDefaultSearch
        {
            // True only for an exact match with Default; the sibling flags below follow the same
            // pattern for their own type.
            get { return SearchType != TransactionSearchType.Default ? false : true; }
        }
        public bool IsActiveDepositSearch
        {
            get { return SearchType != TransactionSearchType.DepositAndBuy ? false : true; }
        }
        public bool IsActiveGameSearch
        {
            get { return SearchType != TransactionSearchType.Game ? false : true; }
        }
        public bool IsActiveCampaignSearch
        {
            get { return SearchType != TransactionSearchType.Campaign ? false : true; }
        }
        public bool IsActiveRewardSearch
        {
            get { return SearchType != TransactionSearchType.Reward ? false : true; }
        }
        public bool IsActiveDateSearch
        {
            // Needs both the filter on and the date button clickable, so it turns false while the
            // purchase search has the buttons disabled.
            get { return EnableSearchDate && IsEnableDateClick; }
        }

        public Color ActiveDefaultSearchColor
        {
            get { return GetButtonColor(SearchType == TransactionSearchType.Default); }
        }
        public Color ActiveDepositSearchColor
        {
            get { return GetButtonColor(SearchType == TransactionSearchType.DepositAndBuy); }
        }
        public Color ActiveGameSearchColor
        {
            get { return GetButtonColor(SearchType == TransactionSearchType.Game); }
        }
        public Color ActiveCampaignSearchColor
        {
            get { return GetButtonColor(SearchType == TransactionSearchType.Campaign); }
        }
        public Color ActiveRewardSearchColor
        {
            get { return GetButtonColor(SearchType == TransactionSearchType.Reward); }
        }
        public Color ActiveDateSearchColor
        {
            get { return GetButtonColor(enableSearchDate); }
        }

        private Color GetButtonColor(bool isenable)
        {
            // One color for the active state and one for the inactive state, shared by every
            // filter button.
            return isenable ? Color.FromHex("#D88E2E") : Color.FromHex("#2F4F4F");
        }

        /// <summary>
        /// Accumulate rows across pages; the bound lists are copies of these taken after each load.
        /// </summary>
        public IList<Libs.TransactionHistoryViewModel> TransactionHistory { get; set; }
        public IList<Libs.PurchaseHistoryViewModel> PurchaseHistory { get; set; }

        /// <summary>
        /// Clickability of the filter buttons, set together by setEnableClickSearchBtn; they raise
        /// no change notification of their own.
        /// </summary>
        public bool IsEnableDepositClick { get; set; }
        public bool IsEnableGameClick { get; set; }
        public bool IsEnableCampaignClick { get; set; }
        public bool IsEnableRewardClick { get; set; }
        public bool IsEnableClearClick { get; set; }
        public bool IsEnableDateClick { get; set; }

        /// <summary>
        /// Zero-based page numbers; each search copies its index into a local before the worker
        /// task reads it.
        /// </summary>
        public int PageIndexPurchase { get; set; }
        public int PageSizePurchase { get; set; }

        public int PageIndexTransaction { get; set; }
        public int PageSizeTransaction { get; set; }
        public async void SearchPurchase()
        {
            // The filter buttons are disabled while purchases are shown; SearchTransaction enables
            // them again.
            setEnableClickSearchBtn(false);
            var dialog = Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                // Switching to purchases drops the transaction pages, so a later transaction
                // search starts from page zero.
                PageIndexTransaction = 0;
                TransactionHistory.Clear();
                // A fresh search restarts at page zero with an empty list; a load-more request
                // advances to the next page and keeps the rows already loaded.
                if (!IsPoked)
                {
                    PageIndexPurchase = 0;
                    PurchaseHistory.Clear();
                }
                else
                {
                    this.PageIndexPurchase += 1;
                }
            }
            catch { }

            // Page zero skips this check. Later pages stop once the index reaches the page count,
            // the row count divided by the page size and rounded up: 45 rows at 20 per page give
            // (45 + 19) / 20 = 3 pages, so index 3 returns here. A count of 0, which CountPurchase
            // also returns after a failure, gives 0 pages and stops every load-more.
            if (this.PageIndexPurchase > 0)
            {
                if ((CountPurchase() + PageSizePurchase - 1) / PageSizePurchase <= PageIndexPurchase)
                    return;
            }
            try
            {
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));
                List<PurchaseHistoryData> list = null;
                // Copied to a local so the worker task reads the index as it was when the request
                // started.
                var pageIndex = this.PageIndexPurchase;
                // The service call runs on a worker thread while the loading dialog is shown;
                // ToList materializes the result inside the task.
                list = await Task.Run(() => ShoppingCartService.GetPurchaseHistory(CreateDefaultCriteriaPurchase(), new Alrato.Core.Data.PagingCriteria()
                {
                    PageIndex = pageIndex,
                    PageSize = this.PageSizePurchase
                }).ToList());

                dialog.HideLoading();
                // Mapping and appending happen after the await, on the calling context; each row
                // keeps the delivery fields that GotoTrackingPage reads.
                foreach (var item in list)
                {
                    Libs.PurchaseHistoryViewModel purchaseData = new Libs.PurchaseHistoryViewModel(NavigationService, Container)
                    {
                        DeliveryStatus = item.DeliveryItemStatus,
                        ShippingType = item.ShippingType,
                        TrackingNo = item.TrackingNo,
                        TrackingURL = item.TrackingURL,
                        ProductName = item.ProductName,
                        ProductPicPath = item.ProductPicPath,
                        ToDeliveryDay = item.ToDeliveryDay,
                        DeliveryType = item.DeliveryType
                    };
                    PurchaseHistory.Add(purchaseData);
                }
                // A new collection copied from all accumulated rows replaces the bound one.
                PurchaseHistoryList = new ObservableCollection<Libs.PurchaseHistoryViewModel>(PurchaseHistory);
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                // Validation faults show the server's message in a warning popup; the handlers
                // below map login, endpoint and XML failures to the base class reactions, and any
                // other exception is mailed when a mail service is registered.
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                ISendMailService emailHelper = DependencyService.Get<ISendMailService>();
                emailHelper?.Send(ex.ToString());
            }
            finally
            {
                // Runs on every path that enters the try, including failures; the early return
                // above leaves before the dialog is shown.
                dialog.HideLoading();
            }

        }

        void setEnableClickSearchBtn(bool isEnable)
        {
            // All six buttons switch together, so there is no state where only some filters are
            // clickable.
            IsEnableCampaignClick = isEnable;
            IsEnableClearClick = isEnable;
            IsEnableDateClick = isEnable;
            IsEnableDepositClick = isEnable;
            IsEnableGameClick = isEnable;
            IsEnableRewardClick = isEnable;
            RaisePropertyChanged("IsEnableCampaignClick");
            RaisePropertyChanged("IsEnableClearClick");
            RaisePropertyChanged("IsEnableDateClick");
            RaisePropertyChanged("IsEnableDepositClick");
            RaisePropertyChanged("IsEnableGameClick");
            RaisePropertyChanged("IsEnableRewardClick");
            // These two read IsEnableDateClick, so they are raised along with the flags.
            RaisePropertyChanged("IsActiveDateSearch");
            RaisePropertyChanged("CalendarIconStatus");
        }

        public async void SearchTransaction()
        {
            // Enables the filter buttons that SearchPurchase disabled.
            setEnableClickSearchBtn(true);
            var dialog = Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                // The purchase list is emptied and republished right away, so purchase rows leave
                // the screen before the transaction fetch completes.
                PageIndexPurchase = 0;
                PurchaseHistory.Clear();
                PurchaseHistoryList = new ObservableCollection<Libs.PurchaseHistoryViewModel>(PurchaseHistory);
                

                if (!IsPoked)
                {
                    PageIndexTransaction = 0;
                    TransactionHistory.Clear();
                }
                else
                {
                    this.PageIndexTransaction += 1;
                }
            }
            catch { }

            // Same page-limit rule as the purchase path, with the row count taken from
            // CountTransaction.
            if (this.PageIndexTransaction > 0)
            {
                if ((CountTransaction() + PageSizeTransaction - 1) / PageSizeTransaction <= PageIndexTransaction)
                    return;
            }

            try
            {
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));
                var pageIndex = this.PageIndexTransaction;
                // Rows are built into this local list inside the task and added to
                // TransactionHistory only after the await.
                var loaded = new List<Libs.TransactionHistoryViewModel>();
                await Task.Run(() =>
                {
                    List<ScTransactionData> list = new List<ScTransactionData>();
                    // Game and Campaign types are served by the play statistics service; every
                    // other type, Default, DepositAndBuy and Reward included, goes to the
                    // transaction service. Both receive the type, the optional date, the
                    // newest-first sort and the page.
                    if (searchType == TransactionSearchType.Game || searchType == TransactionSearchType.Campaign)
                    {
                        // SearchDate is passed only while the filter is on; if no date was picked
                        // it reads as the current time.
                        list = PlayStatisticsService.GetGameHistory(searchType, EnableSearchDate ? SearchDate : (DateTime?)null, CreateDefaultCriteriaTransaction(), new Alrato.Core.Data.PagingCriteria()
                        {
                            PageIndex = pageIndex,
                            PageSize = this.PageSizeTransaction
                        }).ToList();
                    }
                    else
                    {
                        list = TransactionService.GetAllScTransactionSpec(searchType, EnableSearchDate? SearchDate: (DateTime?)null, CreateDefaultCriteriaTransaction(), new Alrato.Core.Data.PagingCriteria()
                        {
                            PageIndex = pageIndex,
                            PageSize = this.PageSizeTransaction
                        }).ToList();
                    }
                   
                    foreach (var item in list)
                    {
                        // TransactionDate is converted through LocalDateTime before it is stored
                        // for display.
                        Libs.TransactionHistoryViewModel transactionData = new Libs.TransactionHistoryViewModel(NavigationService, Container)
                        {
                            Amount = item.Amount,
                            TransactionDate = item.TransactionDate.LocalDateTime,
                            TransactionType = item.TransactionType,
                            TransactionSource = item.TransactionSource
                        };
                        loaded.Add(transactionData);
                    }
                });
                // As in the purchase path, the rows are appended and the list rebuilt after the
                // await, back on the calling context.
                foreach (var transactionData in loaded)
                {
                    TransactionHistory.Add(transactionData);
                }
                TransactionHistoryList = new ObservableCollection<Libs.TransactionHistoryViewModel>(TransactionHistory);

                dialog.HideLoading();
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                ISendMailService emailHelper = DependencyService.Get<ISendMailService>();
                emailHelper?.Send(ex.ToString());
            }
            finally
            {
                dialog.HideLoading();
            }
        }

        private void GotoTrackingPage(Libs.PurchaseHistoryViewModel item)
        {
            // Only items with a delivery status can be tracked; the tracking page receives the
            // URL, the number and the shipping type code. Items without a status get an error
            // popup instead.
            if (item.DeliveryStatus != null)
            {
                var navigationParams = new NavigationParameters();
                navigationParams.Add("TrackingURL", item.TrackingURL);
                navigationParams.Add("TrackingNo", item.TrackingNo);
                navigationParams.Add("ShippingTypeCode", item.ShippingType);
                NavigateWithParams("DeliveryTracking", navigationParams);
            }
            else
            {
                DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_History_PurchaseTab_ItemNotShippedYet_Label"), Translate("Popup_Button_OK"));
            }
        }        

        private int CountPurchase()
        {
            // Any failure is reported as in the searches and turns into 0, which the paging check
            // treats as no further pages.
            try
            {
                return ShoppingCartService.CountPurchaseHistory();
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
                return 0;
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
                return 0;
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
                return 0;
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
                return 0;
            }
            catch (Exception ex)
            {
                ISendMailService emailHelper = DependencyService.Get<ISendMailService>();
                emailHelper?.Send(ex.ToString());
                return 0;
            }
        }
        private int CountTransaction()
        {
            try
            {
                // Falls back to 0 on any failure, exactly as CountPurchase does.
                return TransactionService.Count();
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
                return 0;
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
                return 0;
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
                return 0;
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
                return 0;
            }
            catch (Exception ex)
            {
                ISendMailService emailHelper = DependencyService.Get<ISendMailService>();
                emailHelper?.Send(ex.ToString());
                return 0;
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Starts the theme music each time the page is navigated to; the other overrides only
            // forward to the base class.
            PlayBackgroundMusic(Libs.BackgroundMusicList.NorroToTheme);
        }
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        public override void Navigate(string name)
        {
            base.Navigate(name);
        }
        public override void NavigateToBackPage()
        {
            base.NavigateToBackPage();
        }
        public override void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            base.NavigateWithParams(name, navigationParams);
        }
    }
}
