/*
 * Drives a campaign list page: it fetches campaigns from ICampaignService, turns each into a
 * CampaignListViewModel with its prizes, and lets commands reload, expand, join or redeem them.
 * LoadCampaign fills a staging list on a background task, and a one-shot Timer then moves one
 * staged item into the bound CampaignList on the main thread about every 500 ms, re-arming itself
 * until the staging list is empty. The isLoad flag is shared by LoadCampaign and the timer
 * callback and blocks a second load of the same played state while a fetch or the timed fill is
 * running. Redeeming calls the service and shows a popup whose agree handler either opens MyCart
 * or refreshes coins and reloads. Service faults are mapped by exception type to base-class
 * popups, and any other exception is sent as text through ISendMailService when one is registered.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Lf.AppServiceContract;
using NorroTo.Lf.SmartClient.Libs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.ViewModels
{
    public class CampaignViewModel : ViewModelBase
    {
        /// <summary>
        /// One-shot timer that feeds staged campaigns into CampaignList; it is stopped and replaced
        /// on each load and re-armed by OnTimerCallback after each tick.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Raw campaign count from the last load; the CampaignListScrollHeight getter scales it.
        /// </summary>
        private int campaignListScrollHeight;

        public ICampaignService CampaignService { get; set; }
        public DelegateCommand<string> ReloadCampaignCommand { get; set; }
        public DelegateCommand<Guid?> JoinCampaignCommand { get; set; }
        public DelegateCommand<CampaignListViewModel> RedeemRewardCommand { get; set; }
        public DelegateCommand<CampaignListViewModel> ExpandCommand { get; set; }      

        INavigationService NavigationService { get; set; }
        /// <summary>
        /// True from the start of a load until the timed fill ends, or until the finally block if
        /// no timer was started; while true, a load for the same played flag returns at once.
        /// </summary>
        bool isLoad { get; set; }
        /// <summary>
        /// Played flag of the latest load request, compared in LoadCampaign; unlike
        /// IsPlayedCampaign, it is set before the fetch starts.
        /// </summary>
        bool IsPlayed { get; set; }

        public int CampaignListScrollHeight
        {
            get
            {
                // A count of zero or less gives a fixed 5000; otherwise each campaign adds 125, so
                // 8 campaigns give 1000.
                if (campaignListScrollHeight <= 0)
                    return 5000;

                return campaignListScrollHeight * 125;
            }
            set
            {
                campaignListScrollHeight = value;
                RaisePropertyChanged(nameof(CampaignListScrollHeight));
            } 
        }

        /// <summary>
        /// Injected by Unity under the name "OuId" and parsed with new Guid in RedeemReward, so a
        /// value that is not a Guid throws inside that method's try and reaches its general catch.
        /// </summary>
        [Dependency("OuId")]
        public string OuId { get; set; }

        /// <summary>
        /// Staging list filled by LoadCampaign and drained one item per tick by AddCampaignToList.
        /// </summary>
        List<CampaignListViewModel> tmpCampaignList = new List<CampaignListViewModel>();

        public CampaignViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(CampaignViewModel).GetTypeInfo().Assembly, false)
        {
            Initial();
            this.NavigationService = navigationService;
        }
        /// <summary>
        /// Creates the empty bound collection and the commands; LoadCampaign relies on CampaignList
        /// being non-null because it clears it.
        /// </summary>
        public void Initial()
        {
            CampaignList = new ObservableCollection<CampaignListViewModel>();            
            CampaignService = Container.Resolve<ICampaignService>();


            ReloadCampaignCommand = new DelegateCommand<string>(ReloadCampaign);
            JoinCampaignCommand = new DelegateCommand<Guid?>(JoinCampaign);
            ExpandCommand = new DelegateCommand<CampaignListViewModel>(Expand);
            RedeemRewardCommand = new DelegateCommand<CampaignListViewModel>(RedeemReward);
        }

        ObservableCollection<CampaignListViewModel> campaignList { get; set; }

        public ObservableCollection<CampaignListViewModel> CampaignList
        {
            get { return campaignList; }
            set
            {
                campaignList = value;
                RaisePropertyChanged(nameof(CampaignList));
            }
        }

        bool isPlayedCampaign { get; set; }

        public bool IsPlayedCampaign
        {
            get { return isPlayedCampaign; }
            set
            {
                isPlayedCampaign = value;
                RaisePropertyChanged(nameof(IsPlayedCampaign));
                // IsNotPlayedCampaign is derived from this value, so its change must be raised
                // here as well.
                RaisePropertyChanged(nameof(IsNotPlayedCampaign));
            }
        }

        public bool IsNotPlayedCampaign
        {
            get
            {
                return IsPlayedCampaign == false;
            }
        }

        /// <summary>
        /// Fetches campaigns for the played or not-played state and stages view models for the
        /// timer to add, resetting the list first.
        /// </summary>
        public async Task LoadCampaign(bool isPlayed)
        {
            var userDialog = UserDialogs.Instance;
            // A repeat request for the state already loading or loaded is ignored, but a request
            // for the other state proceeds and replaces the running load.
            if (isLoad)
            {
                if (IsPlayed == isPlayed)
                    return;
            }

            IsPlayed = isPlayed;

            // Stops the previous fill so its ticks do not keep adding items after the list is
            // cleared; errors from stopping or disposing are ignored.
            if (this.timer != null)
            {
                try
                {
                    this.timer.Change(Timeout.Infinite, Timeout.Infinite);
                    this.timer.Dispose();
                }
                catch (Exception) { }
            }

            this.CampaignList.Clear();

            isLoad = true;
            bool timerStarted = false;
            try
            {
                this.CampaignList.Clear();
                userDialog.ShowLoading(Translate("ProgressDialog_Loading"));
                // The service call runs on a worker thread so the loading dialog stays responsive
                // while the await is pending.
                List<CampaignData> campaigns = await Task.Run(() => CampaignService.GetAllCurrentCampaign(isPlayed));

                // Set before any item is shown, so the list's height is sized for the full result.
                this.CampaignListScrollHeight = campaigns.Count();

                userDialog.HideLoading();

                this.tmpCampaignList = new List<CampaignListViewModel>();
                // Newest start time first; ties go to the later end time, then to the campaign
                // name in descending order.
                foreach (CampaignData campaign in campaigns.OrderByDescending(t => t.StartTime).ThenByDescending(t => t.EndTime).ThenByDescending(t => t.CampaignName))
                {
                    List<PrizeListViewModel> prizeList = new List<PrizeListViewModel>();
                    foreach (PrizeData prize in campaign.PrizeList.OrderBy(t=>t.Ordinal))
                    {
                        PrizeListViewModel prizeViewModel = new PrizeListViewModel(this.NavigationService, this.Container);
                        prizeViewModel.Amount = prize.Amount;
                        prizeViewModel.IsProduct = prize.IsProduct;
                        prizeViewModel.Ordinal = prize.Ordinal;
                        prizeViewModel.PrizeId = prize.PrizeId;
                        prizeViewModel.ProductData = prize.ProductData;
                        prizeViewModel.ProductId = prize.ProductId;
                        prizeViewModel.ProductName = prize.ProductName;
                        // Marks the prize whose Ordinal equals the campaign's highest; if several
                        // prizes share that Ordinal, each of them is marked.
                        prizeViewModel.IsLast = campaign.PrizeList.Max(t => t.Ordinal) == prize.Ordinal;
                        prizeList.Add(prizeViewModel);
                    }


                    CampaignListViewModel vm_campaign = new CampaignListViewModel(this.NavigationService, this.Container);
                    vm_campaign.CampaignId = campaign.CampaignId;
                    vm_campaign.CampaignName = campaign.CampaignName;
                    vm_campaign.CampaignPicPath = campaign.CampaignPicPath;
                    vm_campaign.CurrentLevel = campaign.CurrentLevel;
                    vm_campaign.EndTime = campaign.LocalEndTime;
                    vm_campaign.MinimumBet = campaign.MinimumBet;
                    vm_campaign.StartTime = campaign.LocalStartTime;
                    vm_campaign.PictureName = campaign.PictureName;
                    vm_campaign.Status = campaign.Status;
                    // A missing CanRedeem value is treated as not redeemable.
                    vm_campaign.CanRedeem = campaign.CanRedeem.HasValue ? campaign.CanRedeem.Value : false;
                    vm_campaign.IsProductRedeem = campaign.IsProductRedeem;
                    vm_campaign.RedeemAmount = campaign.RedeemAmount;
                    vm_campaign.RedeemProductName = campaign.RedeemProductName;
                    vm_campaign.RedeemProductUnit = campaign.RedeemProductUnit;
                    vm_campaign.RedeemRank = campaign.RedeemRank;
                    
                    vm_campaign.PrizeList = prizeList;

                    this.tmpCampaignList.Add(vm_campaign);
                }


                // First tick after 500 ms with no period; OnTimerCallback re-arms it. timerStarted
                // tells the finally block to leave isLoad set while the fill runs.
                this.timer = new Timer(new TimerCallback(OnTimerCallback), null, 500, Timeout.Infinite);
                timerStarted = true;
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                base.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                this.UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                this.InternetFailed(false);
            }
            catch (XmlException)
            {
                this.ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Exceptions not handled above are sent as text if a mail service is registered;
                // otherwise they are dropped silently.
                ISendMailService service = DependencyService.Get<ISendMailService>();

                service?.Send(ex.ToString());
            }
            finally
            {
                userDialog.HideLoading();
                // Clears the guard only when no timed fill will run, so a failed load can be
                // retried with the same flag.
                if (!timerStarted)
                    isLoad = false;
            }
        }

        /// <summary>
        /// Looks the campaign up by CampaignId in the bound list; an item that is not yet in
        /// CampaignList is left unchanged.
        /// </summary>
        private void Expand(CampaignListViewModel vm)
        {
            var find = CampaignList.Where(t => t.CampaignId == vm.CampaignId).FirstOrDefault();
            if (find != null)
            {
                find.IsExpanded = !find.IsExpanded;
            }
        }

        /// <summary>
        /// Takes "true" or "false" (case-insensitive) from the view and ignores any other text.
        /// IsPlayedCampaign changes only after the load has been awaited.
        /// </summary>
        private async void ReloadCampaign(string isPlayed)
        {
            if (!Boolean.TryParse(isPlayed, out bool played))
                return;
            await this.LoadCampaign(played);
            this.IsPlayedCampaign = played;
        }

        /// <summary>
        /// Passes the campaign id, which may be null, under the key "CampaignId" to the
        /// "GamePlayForCampaign" page.
        /// </summary>
        private void JoinCampaign(Guid? campaignId)
        {
            NavigationParameters navigateParams = new NavigationParameters();
            navigateParams.Add("CampaignId", campaignId);
            this.NavigateWithParams("GamePlayForCampaign", navigateParams);
        }

        /// <summary>
        /// Returns without action when the campaign or its IsProductRedeem value is null, since
        /// that value picks between the product and coin messages.
        /// </summary>
        private async void RedeemReward(CampaignListViewModel campaign)
        {
            var userDialog = UserDialogs.Instance;

            if (campaign?.IsProductRedeem == null)
                return;

            try
            {
                userDialog.ShowLoading(Translate("ProgressDialog_Loading"));
                await Task.Run(()=> this.CampaignService.RedeemReward(campaign.CampaignId, new Guid(this.OuId)));
                userDialog.HideLoading();

                if (campaign.IsProductRedeem.Value)
                {
                    string msg = Translate("Popup_CampaignList_CongratMsg_Congrat") + campaign.RedeemRank + Translate("Popup_CampaignList_CongratMsg_FromCampaign") + campaign.CampaignName + Environment.NewLine + Translate("Popup_CampaignList_CongratMsg_AndEarn") + campaign.RedeemProductName + Translate("Popup_CampaignList_CongratMsg_Amount_1") + campaign.RedeemProductUnit + "\n" + Translate("Popup_CampaignList_CongratMsg_CheckInCart");
                    // Removing the handler before adding it keeps exactly one subscription when
                    // rewards are redeemed repeatedly. GoToMyCart then removes itself once it
                    // runs.
                    this.AgreePopupEvent -= this.GoToMyCart;
                    this.AgreePopupEvent += this.GoToMyCart;
                    this.DisplayPopup(Translate("Popup_CampaignList_Congratulations_Label"), msg, Translate("Popup_Button_OK"), this.AgreePopupEvent);
                }
                else
                {
                    // A missing RedeemAmount is shown as 0. "#,0" adds group separators and no
                    // decimals, so 1234 shows as "1,234", and only exactly 1 uses the singular
                    // "S-Coin".
                    decimal coins = campaign.RedeemAmount.HasValue ? campaign.RedeemAmount.Value : decimal.Zero;
                    string msg = Translate("Popup_CampaignList_CongratMsg_Congrat") + campaign.RedeemRank + Translate("Popup_CampaignList_CongratMsg_FromCampaign") + campaign.CampaignName + Environment.NewLine + Translate("Popup_CampaignList_CongratMsg_AndEarnSCoin") + coins.ToString("#,0") + (coins == decimal.One ? " S-Coin" : " S-Coins");
                    // Same remove-then-add pattern as for GoToMyCart, so Reload is subscribed
                    // once; Reload removes itself when it runs.
                    this.AgreePopupEvent -= this.Reload;
                    this.AgreePopupEvent += this.Reload;
                    this.DisplayPopup(Translate("Popup_CampaignList_Congratulations_Label"), msg, Translate("Popup_Button_OK"), this.AgreePopupEvent);
                }
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                this.UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                this.InternetFailed(false);
            }
            catch (XmlException)
            {
                this.ConnectionServerError(false);
            }
            catch (FaultException<Alrato.Core.DataValidationException> ex)
            {
                userDialog.HideLoading();
                base.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                userDialog.HideLoading();
                ISendMailService service = DependencyService.Get<ISendMailService>();

                service?.Send(ex.ToString());
            }
            finally
            {
                userDialog.HideLoading();
            }
        }

        /// <summary>
        /// Moves the first staged campaign into CampaignList, or just drops it from staging when a
        /// campaign with the same id is already listed. Both changes are posted to the main thread
        /// because the bound collection is updated there and this runs from the timer thread.
        /// </summary>
        private void AddCampaignToList()
        {
            var item = this.tmpCampaignList.FirstOrDefault();
            bool Exists = false;

            if (item != null)
            {
                Exists = this.CampaignList.Where(t => t.CampaignId == item.CampaignId).Any();
            }

            if (item == null || Exists)
            {
                if (item != null)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.tmpCampaignList.Remove(item);
                    });
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                this.CampaignList.Add(item);
                this.tmpCampaignList.Remove(item);
            });
        }

        /// <summary>
        /// Runs on a timer thread. After each add it either re-arms the timer for another 500 ms
        /// or, once staging is empty, raises the height change, disposes the timer and clears
        /// isLoad so a new load of the same state can run.
        /// </summary>
        private void OnTimerCallback(object obj)
        {
            this.AddCampaignToList();

            if (!this.tmpCampaignList.Any())
            {
                RaisePropertyChanged(nameof(CampaignListScrollHeight));
                if (this.timer != null)
                {
                    try
                    {
                        this.timer.Change(Timeout.Infinite, Timeout.Infinite);
                        this.timer.Dispose();
                    }
                    catch (Exception) { }
                }

                isLoad = false;
                return;
            }

            if (this.timer != null)
            {
                try
                {
                    this.timer.Change(500, Timeout.Infinite);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Removes itself first, so the popup's agree event fires this only once, then navigates to
        /// MyCart on the main thread.
        /// </summary>
        private async Task GoToMyCart(object sender, EventArgs e)
        {
            this.AgreePopupEvent -= this.GoToMyCart;
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Navigate("MyCart");
            });
        }

        /// <summary>
        /// Removes itself, refreshes the coin total through the base class, then reloads the
        /// current tab. This works because isLoad is cleared once the earlier fill has finished.
        /// </summary>
        private async Task Reload(object sender, EventArgs e)
        {
            this.AgreePopupEvent -= this.Reload;

            base.UpdateTotalCoins();

            await this.LoadCampaign(this.IsPlayedCampaign);
        }

        /// <summary>
        /// Plays the theme music and loads the current tab; returning to the page while a fill of
        /// the same state is still running does not start a second load.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            base.PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);

            await this.LoadCampaign(this.IsPlayedCampaign);
        }

        /// <summary>
        /// Forwards to the base navigation unchanged, as do the two overrides below.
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
