using Alrato.Core;
using Alrato.Core.Data;
using VeldeLin.In;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Lf.AppServiceContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Input;
using System.Xml;
using Unity;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace NorroTo.Lf.SmartClient.ViewModels
{
    public class StatisticsViewModel : ViewModelBase
    {
        #region Properties
        public IPlayStatisticsService PlayStatisticsService { get; set; }
        public ICommand LoadMoreCommand { get; private set; }
        public DelegateCommand LoadPreviousStatisticsCommand { get; set; }
        public DelegateCommand LoadUserStatisticsCommand { get; set; }
        public DelegateCommand LoadJackpotStatisticsCommand { get; set; }
        public DelegateCommand LoadCampaignWinnerStatisticsCommand { get; set; }
        private ObservableCollection<StatisticsItemViewModel> statisticListTemp;
        private ObservableCollection<StatisticsItemViewModel> jackpotStatisticsList;
        private ObservableCollection<CampaignWinnerItemViewModel> campaignWinnerList;
        public ObservableCollection<StatisticsItemViewModel> StatisticListTemp
        {
            get { return statisticListTemp; }
            set { statisticListTemp = value; }
        }
        public ObservableCollection<StatisticsItemViewModel> UserStatisticsList
        {
            // Each read builds a fresh copy of UserStatisticsList2. Clearing or adding to the
            // returned collection leaves the backing list unchanged, and the view only refreshes
            // when this property name is raised.
            get { return new ObservableCollection<StatisticsItemViewModel>(UserStatisticsList2); }
        }
        public ObservableCollection<StatisticsItemViewModel> JackpotStatisticsList
        {
            get { return new ObservableCollection<StatisticsItemViewModel>(JackpotStatisticsList2); }
        }
        public ObservableCollection<CampaignWinnerItemViewModel> CampaignWinnerList
        {
            get { return new ObservableCollection<CampaignWinnerItemViewModel>(CampaignWinnerList2); }
        }
        public List<StatisticsItemViewModel> UserStatisticsList2 { get; set; }
        public List<StatisticsItemViewModel> JackpotStatisticsList2 { get; set; }
        public List<CampaignWinnerItemViewModel> CampaignWinnerList2 { get; set; }

        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        #endregion

        #region Constructor
        public StatisticsViewModel(INavigationService navigationService, IUnityContainer container) : 
            base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(StatisticsViewModel).GetTypeInfo().Assembly, false)
        {
            // initial application statistics view model
            Initial();
        }
        #endregion

        #region Methodes

        /// <summary>
        /// initialize the statistics view model
        /// </summary>
        public void Initial()
        {
            #region Services
            // assign contract service object
            this.PlayStatisticsService = this.Container.Resolve<IPlayStatisticsService>();
            #endregion

            // The lists are created before any command can run, because every loader reads them.
            StatisticListTemp = new ObservableCollection<StatisticsItemViewModel>();
            UserStatisticsList2 = new List<StatisticsItemViewModel>();
            JackpotStatisticsList2 = new List<StatisticsItemViewModel>();
            CampaignWinnerList2 = new List<CampaignWinnerItemViewModel>();

            // instance delegate command
            LoadUserStatisticsCommand = new DelegateCommand(LoadUserStatistics);
            LoadJackpotStatisticsCommand = new DelegateCommand(LoadJackpotStatistics);
            LoadCampaignWinnerStatisticsCommand = new DelegateCommand(LoadCampaignWinnerStatistics);

            // assign command object
            LoadMoreCommand = new Command(()=>
            {
                this.Poke(() =>
                {
                    this.LoadUserStatistics();
                });
            });

            // assign default page size
            PageSize = 50;
            // The first request asks for page 0. PageIndex counts pages, not items, so page 1
            // begins at item 50.
            PageIndex = 0;
        }

        /// <summary>
        /// OnNavigatedTo continues without waiting for the loaders. Exceptions from the loaders
        /// are handled inside each one, not here.
        /// </summary>
        private void LazyLoading()
        {
            // All three loaders start on the UI thread. Each one is async void and returns at its
            // first await, so their service calls overlap, but each clears the lists before any of
            // them resumes, and each resumes on the UI thread to fill its own list.
            Device.BeginInvokeOnMainThread(() =>
            {
                // load statistics data
                LoadUserStatistics();
                LoadJackpotStatistics();
                LoadCampaignWinnerStatistics();
            });
        }

        private async void LoadUserStatistics()
        {
            // create instance user dialog
            var dialog = UserDialogs.Instance;
            try
            {
                // IsPoked decides between the two modes. When the call comes through
                // LoadMoreCommand, the next page is appended to the existing rows; a direct call
                // resets to page 0 and starts the list over.
                if (IsPoked)
                {
                    try
                    {
                        // When incrementing the page fails, the error is reported and the request
                        // goes ahead with the current PageIndex.
                        PageIndex = PageIndex + 1;
                    }
                    catch (Exception ex)
                    {
                        // report the error
                        var sendMailService = DependencyService.Get<ISendMailService>();
                        if (sendMailService != null)
                        {
                            sendMailService.Send(ex.ToString());
                        }
                    }

                }
                else
                {
                    // reset list view
                    PageIndex = 0;
                    this.UserStatisticsList2.Clear();
                }

                // clear previous items
                if (this.JackpotStatisticsList2.Count() > 0)
                    this.JackpotStatisticsList2.Clear();

                // clear previous items
                if (this.CampaignWinnerList2.Count() > 0)
                    this.CampaignWinnerList2.Clear();

                // Stop paging once the pages already fetched cover the server's total. Example:
                // with a count of 120 and PageSize 50, pages 0-2 are fetched and a request for
                // PageIndex 3 returns here without calling the service. When Count() fails it
                // returns 0, so every page after the first stops here.
                if ((PageIndex > 0) && (PageIndex * PageSize >= this.Count()))
                    return;

                // assign loading message
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));

                var criteria = this.CreateDefaultCriteria();
                // The server uses PageIndex and PageSize to decide which slice of the sorted
                // history it returns.
                var pagingCriteria = new PagingCriteria() { PageIndex = PageIndex, PageSize = PageSize };
                var result = await System.Threading.Tasks.Task.Run(() =>
                {
                    return this.PlayStatisticsService.GetUserPlayStatistics(criteria, pagingCriteria);
                });

                // hide loading message
                dialog.HideLoading();

                // Each page is appended in the order the service returns it. The sort set in
                // CreateDefaultCriteria puts the newest EndTime first.
                foreach (PlayStatistics data in result)
                {
                    var vm = this.CreateStatisticsVMData(data);
                    this.UserStatisticsList2.Add(vm);
                }

                // notify user statistics changed
                RaisePropertyChanged("UserStatisticsList");
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Get an error! Let's tell user!
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                // return to default user interface
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // disconnected from services
                InternetFailed(false);
            }
            catch (XmlException)
            {
                // connection issue
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // report the error
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                // hide loading message
                dialog.HideLoading();
            }
        }

        /// <summary>
        /// get jackpot statistics data
        /// </summary>
        private async void LoadJackpotStatistics()
        {
            // create instance user dialog
            var dialog = UserDialogs.Instance;
            try
            {
                // clear previous items
                if (this.UserStatisticsList.Count() > 0)
                {
                    PageIndex = 0;
                    // The backing list is cleared, as UserStatisticsList only returns a copy, so
                    // paging starts over with PageIndex.
                    this.UserStatisticsList2.Clear();
                }

                // clear previous items
                if (this.JackpotStatisticsList2.Count() > 0)
                    this.JackpotStatisticsList2.Clear();

                // clear previous items
                if (this.CampaignWinnerList2.Count() > 0)
                    this.CampaignWinnerList2.Clear();

                // assign loading message
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));


                // get statistics
                var result = await System.Threading.Tasks.Task.Run(() =>
                {
                    return this.PlayStatisticsService.GetJackpotStatistics();
                });

                // hide loading message
                dialog.HideLoading();

                foreach (PlayStatistics data in result)
                {
                    var vm = this.CreateStatisticsVMData(data);
                    this.JackpotStatisticsList2.Add(vm);
                }

                // notify jackpot statistics changed
                RaisePropertyChanged("JackpotStatisticsList");
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Get an error! Let's tell user!
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                // return to default user interface
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // disconnected from services
                InternetFailed(false);
            }
            catch (XmlException)
            {
                // connection issue
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // report the error
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                // hide loading message
                dialog.HideLoading();
            }
        }

        /// <summary>
        /// get campaign winner list
        /// </summary>
        private async void LoadCampaignWinnerStatistics()
        {
            // create instance user dialog
            var dialog = UserDialogs.Instance;
            try
            {
                // clear previous items
                if (this.UserStatisticsList.Count() > 0)
                {
                    PageIndex = 0;
                    // As in the jackpot loader, the backing list is cleared with PageIndex.
                    this.UserStatisticsList2.Clear();
                }

                // clear previous items
                if (this.JackpotStatisticsList2.Count() > 0)
                    this.JackpotStatisticsList2.Clear();

                // clear previous items
                if (this.CampaignWinnerList2.Count() > 0)
                    this.CampaignWinnerList2.Clear();

                // assign loading message
                dialog.ShowLoading(Translate("ProgressDialog_Loading"));

                var result = await System.Threading.Tasks.Task.Run(() =>
                {
                    return this.PlayStatisticsService.GetCampaignWinnerStatistics();
                });

                // hide loading message
                dialog.HideLoading();

                // Winner rows use their own item view model, so they are mapped by
                // CreateCampaignWinnerVM rather than CreateStatisticsVMData.
                foreach (CampaignWinnerStatisticsData data in result)
                {
                    var vm = this.CreateCampaignWinnerVM(data);
                    this.CampaignWinnerList2.Add(vm);
                }

                // notify statistics changed
                RaisePropertyChanged("CampaignWinnerList");
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Get an error! Let's tell user!
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                // return to default user interface
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // disconnected from services
                InternetFailed(false);
            }
            catch (XmlException)
            {
                // connection issue
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // report the error
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                // hide loading message
                dialog.HideLoading();
            }
        }

        /// <summary>
        /// create statistics view model data
        /// </summary>
        private StatisticsItemViewModel CreateStatisticsVMData( PlayStatistics item )
        {
            var vm = new StatisticsItemViewModel();
            vm.Difficulty = item.Difficulty;
            vm.InitialBet = item.InitialBet;
            vm.Level = item.Level;
            vm.UserName = item.UserName;
            vm.EndTime = item.EndTime;
            vm.IsWin = item.IsWin;
            if ( item.IsWin )
            {
                vm.TotalWin = item.Prize;
                // The view can tell a win from a loss by which of the two totals is null.
                vm.TotalLose = null;
            }
            else
            {
                vm.TotalWin = null;
                // A loss is shown as the negated initial bet, and TotalWin stays null. For a win,
                // TotalLose stays null. At any time exactly one of the two holds a value.
                vm.TotalLose = -item.InitialBet; 
            }
            
            return vm;
        }

        /// <summary>
        /// create campaign winner item view model
        /// </summary>
        private CampaignWinnerItemViewModel CreateCampaignWinnerVM( CampaignWinnerStatisticsData item )
        {
            return new CampaignWinnerItemViewModel
            {
                CampaignId = item.CampaignId,
                CampaignName = item.CampaignName,
                CampaignPic = item.CampaignPic,
                Difficulty = item.Difficulty,
                IsProduct = item.IsProduct,
                PrizeAmount = item.PrizeAmount,
                ProductName = item.ProductName,
                WinnerLevel = item.WinnerLevel,
                WinnerName = item.WinnerName,
                WinnerTime = item.WinnerTime
            };
        }

        /// <summary>
        /// compare statistics view model data
        /// </summary>
        private bool CompareStatisticsVMData(PlayStatistics data)
        {
            // Each rule matches a temporary item by the same fields that CreateStatisticsVMData
            // copies. A win is matched by its prize, and a loss by its negated bet.
            if (data.IsWin)
            {
                return StatisticListTemp
                        .Where((vm) =>
                        {
                            return ((data.Difficulty == vm.Difficulty) && (data.InitialBet == vm.InitialBet)
                                && (data.Level == vm.Level) && (data.Prize == vm.TotalWin) && (data.UserName == vm.UserName)
                                && (data.EndTime == vm.EndTime) && (data.IsWin == vm.IsWin));
                        })
                        .Any();
            }
            else
            {
                return StatisticListTemp
                        .Where((vm) =>
                        {
                            return ((data.Difficulty == vm.Difficulty) && (data.InitialBet == vm.InitialBet)
                                && (data.Level == vm.Level) && (-data.InitialBet == vm.TotalLose) && (data.UserName == vm.UserName)
                                && (data.EndTime == vm.EndTime) && (data.IsWin == vm.IsWin));
                        })
                        .Any();
            }
        }

        /// <summary>
        /// create data sorting criteria
        /// </summary>
        private SortingCriteria CreateDefaultCriteria()
        {
            var result = new SortingCriteria();
            result.Add(new SortBy { Direction = SortDirection.DESC, Name = "EndTime" });

            return result;
        }

        /// <summary>
        /// This is a synchronous service call, made on whichever thread runs the loader. On any
        /// failure it handles the error the same way as the loaders and returns 0.
        /// </summary>
        private int Count()
        {
            try
            {
                return this.PlayStatisticsService.CountUserStatistics();
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Get an error! Let's tell user!
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                // return to default user interface
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // disconnected from services
                InternetFailed(false);
            }
            catch (XmlException)
            {
                // connection issue
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // report the error
                var sendMailService = DependencyService.Get<ISendMailService>();
                if (sendMailService != null)
                {
                    sendMailService.Send(ex.ToString());
                }
            }

            // This is reached only after an exception has been handled. Callers see the same value
            // as for an empty history.
            return 0;
        }
        #endregion

        #region Navigation Aware
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// navigate to statistics interface
        /// </summary>
        public override void Navigate( string name )
        {
            base.Navigate(name);
        }

        /// <summary>
        /// navigate to statistics interface with parameters
        /// </summary>
        public override void NavigateWithParams( string name, NavigationParameters navigationParams )
        {
            base.NavigateWithParams(name, navigationParams);
        }

        /// <summary>
        /// navigate to back page
        /// </summary>
        public override void NavigateToBackPage()
        {
            base.NavigateToBackPage();
        }

        /// <summary>
        /// on navigated to statistics interface
        /// </summary>
        public override void OnNavigatedTo( NavigationParameters parameters )
        {
            // Every visit to this page starts the loading again. Because this call is not awaited,
            // the background music starts without waiting for the data.
            this.LazyLoading();
            base.OnNavigatedTo(parameters);

            // play home page background music
            this.PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }
        #endregion
    }
}
