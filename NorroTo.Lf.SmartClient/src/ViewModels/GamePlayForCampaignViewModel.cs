/*
 * Runs a campaign game screen: a view model that starts a play with a bet, sends each of the
 * player's picks to IPlayService, and copies each returned PlayData onto bindable properties for
 * level, status, prize and fifteen per-stage reveal flags. On navigation in it reads the campaign
 * id, resumes a pending play if the service returns one, and starts two one-shot
 * System.Threading.Timer loops. One loop refreshes campaign statistics every five seconds; the
 * other counts TimeLeft down each second and force-ends an in-progress play when the campaign runs
 * out. Task-returning events let the view run its reactions between service calls, and IsLoading
 * makes commands and navigation return early while a start or choose call is running. Service
 * faults go to popups or base-class handlers, and any other exception is sent as text through an
 * ISendMailService when one is registered.
 */
using Acr.UserDialogs;
using Alrato.Core;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient;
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
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.ViewModels
{
    public class GamePlayForCampaignViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved from the container in Initial; every start, choose, take, pending-play check,
        /// server time and force-end call in this class goes through it.
        /// </summary>
        IPlayService playService;
        public IPlayService PlayService
        {
            get
            {
                return playService;
            }
            set
            {
                playService = value;
            }
        }

        /// <summary>
        /// Resolved in Initial and read only by LoadStatistics, which fetches the campaign-wide
        /// totals and the ranked list from it.
        /// </summary>
        IPlayStatisticsService playStatisticsService;
        public IPlayStatisticsService PlayStatisticsService
        {
            get
            {
                return playStatisticsService;
            }
            set
            {
                playStatisticsService = value;
            }
        }

        /// <summary>
        /// Resolved in Initial; LoadCampaign reads the campaign name, picture, start and end times,
        /// minimum bet and prize list from it.
        /// </summary>
        ICampaignService campaignService;
        public ICampaignService CampaignService
        {
            get
            {
                return campaignService;
            }
            set
            {
                campaignService = value;
            }
        }

        /// <summary>
        /// Resolved in Initial, which also calls ChangeScrollList straight away, so the promotion
        /// messages are fetched once when the view model is built.
        /// </summary>
        NorroTo.Core.AppServiceContract.IPromotionMessageService promotionMessageService;
        public NorroTo.Core.AppServiceContract.IPromotionMessageService PromotionMessageService
        {
            get
            {
                return promotionMessageService;
            }
            set
            {
                promotionMessageService = value;
            }
        }

        /// <summary>
        /// Raised by OnCorrectChoose with the chosen number as the sender and null args; handlers
        /// return a Task so Choose can wait for the view's reaction before moving to the level
        /// transition.
        /// </summary>
        public event Func<object, EventArgs, Task> CorrectChoose;

        public event Func<object, EventArgs, Task> IncorrectChoose;

        /// <summary>
        /// The level pair wraps a correct pick that keeps the play going: Out is awaited before the
        /// new PlayData may be loaded, In after it.
        /// </summary>
        public event Func<object, EventArgs, Task> TransitionLevelOut;

        public event Func<object, EventArgs, Task> TransitionLevelIn;

        /// <summary>
        /// The board pair wraps a losing pick: Out is awaited before Load replaces the board's data
        /// with the server's reply, In after it.
        /// </summary>
        public event Func<object, EventArgs, Task> TransitionBoardOut;

        public event Func<object, EventArgs, Task> TransitionBoardIn;

        /// <summary>
        /// Boxes the choice as the sender. The handler is awaited only if one is attached; with
        /// several handlers attached, invoking the multicast delegate returns only the last
        /// handler's Task, so only that one is awaited.
        /// </summary>
        public async Task OnCorrectChoose(int choice)
        {
            if (CorrectChoose != null)
            {
                await CorrectChoose(choice, null);
            }
        }

        /// <summary>
        /// Same shape as OnCorrectChoose for a losing pick; Choose awaits it before the board
        /// transition starts.
        /// </summary>
        public async Task OnIncorrectChoose(int choice)
        {
            if (IncorrectChoose != null)
            {
                await IncorrectChoose(choice, null);
            }
        }

        /// <summary>
        /// The four transition raisers share one shape: this view model as sender, null args, and
        /// an await on the handler's Task so the caller's next step waits for it to finish.
        /// </summary>
        public async Task OnTransitionLevelIn()
        {
            if (TransitionLevelIn != null)
            {
                await TransitionLevelIn(this, null);
            }
        }

        public async Task OnTransitionLevelOut()
        {
            if (TransitionLevelOut != null)
            {
                await TransitionLevelOut(this, null);
            }
        }

        public async Task OnTransitionBoardIn()
        {
            if (TransitionBoardIn != null)
            {
                await TransitionBoardIn(this, null);
            }
        }

        public async Task OnTransitionBoardOut()
        {
            if (TransitionBoardOut != null)
            {
                await TransitionBoardOut(this, null);
            }
        }

        /// <summary>
        /// Plain synchronous event, raised by OnStartGame at the very start of Start.
        /// </summary>
        public event EventHandler StartGame;

        /// <summary>
        /// Called before StartGameCampaign, so subscribers run even when that service call then
        /// throws.
        /// </summary>
        public void OnStartGame()
        {
            if (StartGame != null)
            {
                StartGame(this, null);
            }
        }

        /// <summary>
        /// Promotion message texts set by ChangeScrollList. It is a List rather than an observable
        /// collection, so the view is only notified when a whole new list is assigned.
        /// </summary>
        private List<string> scrollList;
        public List<string> ScrollList
        {
            get
            {
                return scrollList;
            }
            set
            {
                scrollList = value;
                RaisePropertyChanged("ScrollList");
            }
        }

        #region choose
        /// <summary>
        /// Bound in Initial to BetUp.
        /// </summary>
        public DelegateCommand BetUpCommand { get; set; }

        /// <summary>
        /// Raises the bet by a fixed step of 200, for example 400 to 600, with no upper bound
        /// applied here. The stage reveal flags are cleared first, and because the InitialBet
        /// setter resets Level to 1 unless IsPoked is true, a bet change also puts the level back
        /// to 1.
        /// </summary>
        public void BetUp()
        {
            if (IsLoading)
            {
                return;
            }
            ClearRevealData();
            InitialBet = InitialBet + 200;
        }

        public DelegateCommand BetDownCommand { get; set; }

        /// <summary>
        /// Lowers the bet by 200 but never below 200: 400 becomes 200, and 200 stays 200. Any bet
        /// already below 200, such as a minimum bet of 100 set on navigation, is left unchanged.
        /// The reveal flags are cleared even when the bet does not move.
        /// </summary>
        public void BetDown()
        {
            if (IsLoading)
            {
                return;
            }
            ClearRevealData();
            if (InitialBet <= 200)
            {
                return;
            }
            InitialBet = InitialBet - 200;
        }

        /// <summary>
        /// Bound in Initial to Start.
        /// </summary>
        public DelegateCommand StartCommand { get; set; }

        /// <summary>
        /// Copies a PlayData returned by any service call onto the bindable state. A won play shows
        /// level 1 rather than the level the server reports. Stage reveal flags are taken only when
        /// at least five entries came back, index 0 for stage 1 through index 4 for stage 5; a null
        /// or shorter list clears all fifteen.
        /// </summary>
        private void Load(NorroTo.Lf.PlayData data)
        {
            // CampaignId is nullable on PlayData; .Value throws InvalidOperationException when it
            // is null, and every caller of Load wraps it in a try whose general catch then reports
            // the exception.
            CampaignId = data.CampaignId.Value;
            Status = data.Status;
            Level = (Status != PlayStatus.Win) ? data.CurrentLevel : 1;
            // InitialBet is assigned through Poke; its setter resets Level to 1 whenever IsPoked
            // is false, and Level was set from the play data just above.
            Poke(new Action(() => { InitialBet = data.InitialBet; }));
            PlayId = data.PlayId;
            PlayItemId = data.PlayItemId;
            TotalPrize = data.TotalPrize;
            // Count() >= 5 guards the fixed indexes 0 to 4 below; a list with more than five
            // entries is accepted and the extra entries are ignored.
            if (data.RevealData != null && data.RevealData.Count() >= 5)
            {
                Is1CorrectStage1 = data.RevealData[0].Choice1;
                Is2CorrectStage1 = data.RevealData[0].Choice2;
                Is3CorrectStage1 = data.RevealData[0].Choice3;
                Is1CorrectStage2 = data.RevealData[1].Choice1;
                Is2CorrectStage2 = data.RevealData[1].Choice2;
                Is3CorrectStage2 = data.RevealData[1].Choice3;
                Is1CorrectStage3 = data.RevealData[2].Choice1;
                Is2CorrectStage3 = data.RevealData[2].Choice2;
                Is3CorrectStage3 = data.RevealData[2].Choice3;
                Is1CorrectStage4 = data.RevealData[3].Choice1;
                Is2CorrectStage4 = data.RevealData[3].Choice2;
                Is3CorrectStage4 = data.RevealData[3].Choice3;
                Is1CorrectStage5 = data.RevealData[4].Choice1;
                Is2CorrectStage5 = data.RevealData[4].Choice2;
                Is3CorrectStage5 = data.RevealData[4].Choice3;
            }
            else
            {
                ClearRevealData();
            }
        }

        /// <summary>
        /// Sets every stage flag back to null, the third state of Nullable&lt;bool&gt; beside true
        /// and false, and each setter raises its own change notification. The flags for the last
        /// pick, Is1Correct to Is3Correct, are not touched here.
        /// </summary>
        private void ClearRevealData()
        {
            Is1CorrectStage1 = null;
            Is2CorrectStage1 = null;
            Is3CorrectStage1 = null;
            Is1CorrectStage2 = null;
            Is2CorrectStage2 = null;
            Is3CorrectStage2 = null;
            Is1CorrectStage3 = null;
            Is2CorrectStage3 = null;
            Is3CorrectStage3 = null;
            Is1CorrectStage4 = null;
            Is2CorrectStage4 = null;
            Is3CorrectStage4 = null;
            Is1CorrectStage5 = null;
            Is2CorrectStage5 = null;
            Is3CorrectStage5 = null;
        }

        /// <summary>
        /// Begins a new play at the current InitialBet for this campaign at Normal difficulty. It
        /// does nothing while a call is running or while a play is InProgress with a non-empty
        /// PlayId. IsLoading is set before the call and cleared in finally, so a thrown fault still
        /// releases the guard.
        /// </summary>
        private void Start()
        {
            if (IsLoading)
            {
                return;
            }
            if (IsPlaying)
            {
                return;
            }
            IsLoading = true;
            try
            {
                OnStartGame();
                var playData = PlayService.StartGameCampaign(InitialBet,CampaignId,DifficultyType.Normal);
                // Runs after StartGameCampaign returns and before the reply is loaded, so the coin
                // total reflects the placed bet.
                UpdateTotalCoins();
                Load(playData);
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // Start, Choose and Take clear popupOnOpen before the network handlers; the
                // statistics, campaign, countdown and navigation paths call the same handlers
                // without clearing it.
                popupOnOpen = false;
                InternetFailed(false);
            }
            catch (XmlException)
            {
                popupOnOpen = false;
                ConnectionServerError(false);
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (System.Exception ex)
            {
                // Any other failure is sent as text through the platform ISendMailService when one
                // is registered with the DependencyService; otherwise it is dropped and the screen
                // stays as it was.
                var dependencyService = DependencyService.Get<ISendMailService>();
                if (dependencyService != null)
                {
                    dependencyService.Send(ex.ToString());
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Receives the choice as a string command parameter from the view; Choose parses it to an
        /// int.
        /// </summary>
        public DelegateCommand<string> ChooseCommand { get; set; }

        /// <summary>
        /// Sends one pick for the current PlayItemId and plays out the result in order: sound,
        /// choice event, out transition, Load, in transition. It returns early when less than one
        /// second of campaign time is left, a call is already running, or no play is in progress.
        /// IsLoading stays true across all the awaited handlers, so other commands and navigation
        /// are blocked until the whole sequence ends. As async void, any exception from the awaits
        /// is handled only by the catch blocks here and never reaches the caller.
        /// </summary>
        private async void Choose(string choice)
        {
            if (TimeLeft < OneSecondLeft)
            {
                return;
            }
            if (IsLoading)
            {
                return;
            }
            if (IsNotPlaying)
            {
                return;
            }
            IsLoading = true;
            try
            {
                int checkChoice;
                // A parameter that is not an integer, for example "a" or null, sends nothing; the
                // finally still clears IsLoading.
                if (int.TryParse(choice, out checkChoice))
                {
                    var data = PlayService.Choose(checkChoice, PlayItemId);
                    // Lose: the board transition wraps Load, so handlers run on the old data on
                    // the way out and on the server's reply on the way in.
                    if (data.Status == PlayStatus.Lose)
                    {
                        PlaySoundEffect(SoundEffectList.Incorrect);
                        await OnIncorrectChoose(checkChoice);
                        await OnTransitionBoardOut();
                        Load(data);
                        await OnTransitionBoardIn();
                    }
                    else if (data.Status == PlayStatus.InProgress)
                    {
                        // InProgress after a correct pick: the single-pick flags take RevealData
                        // entry 0 before the choice event is raised, so the event handler can read
                        // them. This path indexes RevealData[0] without a count check.
                        PlaySoundEffect(SoundEffectList.Correct);
                        Is1Correct = data.RevealData[0].Choice1;
                        Is2Correct = data.RevealData[0].Choice2;
                        Is3Correct = data.RevealData[0].Choice3;
                        await OnCorrectChoose(checkChoice);
                        await OnTransitionLevelOut();
                        // Status here is still the value from before this reply, since Load has
                        // not yet run for it.
                        if (Status == PlayStatus.InProgress)
                        {
                            Load(data);
                        }
                        await OnTransitionLevelIn();
                    }
                    else
                    {
                        // A won round pays its prize, as Take does.
                        UpdateTotalCoins();
                        // Any status other than Lose or InProgress takes this path, and no choice
                        // event or transition is raised for it.
                        Load(data);
                    }
                    data = null;
                }
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Validation faults carry a server message that is shown as is under a translated
                // warning title and OK button.
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                popupOnOpen = false;
                InternetFailed(false);
            }
            catch (XmlException)
            {
                popupOnOpen = false;
                ConnectionServerError(false);
            }
            catch (System.Exception ex)
            {
                var dependencyService = DependencyService.Get<ISendMailService>();
                if (dependencyService != null)
                {
                    dependencyService.Send(ex.ToString());
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Bound in Initial to Take.
        /// </summary>
        public DelegateCommand TakeCommand { get; set; }

        /// <summary>
        /// Ends the current play with its prize through TakePrize on PlayId, refreshes the coin
        /// total, then loads the returned data. It checks IsLoading but never sets it, so Start and
        /// Choose are not held off while it runs. Exceptions not matched by the specific catches
        /// are swallowed with no report.
        /// </summary>
        private void Take()
        {
            if (IsLoading)
            {
                return;
            }
            try
            {
                var data = PlayService.TakePrize(PlayId);
                UpdateTotalCoins();
                Load(data);
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                popupOnOpen = false;
                InternetFailed(false);
            }
            catch (XmlException)
            {
                popupOnOpen = false;
                ConnectionServerError(false);
            }
            catch (System.Exception)
            {

            }
        }

        #region LoadStatistics
        /// <summary>
        /// Timer callback and first load for the statistics panel. When fired by the timer it runs
        /// on a thread-pool thread, which is why ChangeStatistics posts its list changes to the
        /// main thread. The sender is the timer state, null here, and is unused.
        /// </summary>
        private async void LoadStatistics(object sender)
        {
            try
            {
                // Halts any pending tick before the service call, so the next run is only
                // scheduled after this fetch has finished.
                if(StatisticsTimer != null)
                {
                    StopTimer();
                }    
                // Returns the campaign's total plays, total prize and ranked statistics list; the
                // totals are animated and the list is rebuilt only if it changed.
                TotalCampaignStatistics data = PlayStatisticsService.GetAllCampaignStatistics(CampaignId);
                ChangeTotalPlay(data.TotalPlay);
                ChangeTotalPrize(data.TotalPrize);
                ChangeStatistics(data.CampaignStatisticsList);
                if (StatisticsTimer != null)
                {
                    try
                    {
                        // The timer has no period, so this Change is what schedules the next run
                        // five seconds later. Change on a disposed timer throws
                        // ObjectDisposedException, which is ignored here; OnNavigatedFrom disposes
                        // the timer when the page is left.
                        StatisticsTimer.Change(5000, System.Threading.Timeout.Infinite);
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
            catch (FaultException<DataValidationException> ex)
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
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (System.Exception ex)
            {
                var dependencyService = DependencyService.Get<ISendMailService>();
                if (dependencyService != null)
                {
                    dependencyService.Send(ex.ToString());
                }
                // Only this general catch rearms the timer; after any of the four specific faults
                // above the loop stays stopped until RestartStatisticsTimer or a new StartTimer
                // runs.
                if (StatisticsTimer != null)
                {
                    try
                    {
                        StatisticsTimer.Change(5000, System.Threading.Timeout.Infinite);
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when all six fields match: difficulty, user flag, level, time, name
        /// and rank; PlayId is not compared.
        /// </summary>
        private bool CompareStatisticsVMData(CampaignStatisticsData data, CampaignStatisticsItemViewModel vm)
        {
            if (data.Difficulty == vm.Difficulty
                && data.IsUser == vm.IsUser
                && data.Level == vm.Level
                && data.DateTime == vm.DateTime
                && data.Name == vm.Name
                && data.Rank == vm.Rank)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// One-shot timer for the statistics refresh: created by StartTimer, rearmed by
        /// LoadStatistics, parked by StopTimer and disposed in OnNavigatedFrom.
        /// </summary>
        public System.Threading.Timer StatisticsTimer { get; set; }

        /// <summary>
        /// The first tick fires 5000 ms after creation and the period is Timeout.Infinite, so
        /// repetition comes only from LoadStatistics calling Change.
        /// </summary>
        private void StartTimer()
        {
            TimerCallback timerCallback = new TimerCallback(LoadStatistics);
            StatisticsTimer = new System.Threading.Timer(timerCallback, null, 5000, Timeout.Infinite);
        }

        /// <summary>
        /// Counts TotalPlay up to the new total in about 50 steps, waiting 200 ms between steps
        /// unless IsPoked is true, in which case it runs to the end without waiting. The step is
        /// the integer gap divided by 50, at least 1: from 0 to 1000 the step is 20, giving 50
        /// updates; from 990 to 1000 the gap of 10 divides to 0, so the step becomes 1 and it takes
        /// 10 updates. A new total below the current one leaves TotalPlay as it is, since the loop
        /// only runs while it is lower.
        /// </summary>
        private async void ChangeTotalPlay(int NewValue)
        {
            var duration = (NewValue - TotalPlay) / 50;
            if (duration == 0)
            {
                duration = 1;
            }
            // As async void, every refresh starts its own loop; a later call can begin while an
            // earlier one is still counting toward its target.
            while (TotalPlay < NewValue)
            {
                if (NewValue - TotalPlay >= duration)
                {
                    TotalPlay = TotalPlay + duration;
                }
                else
                {
                    TotalPlay = NewValue;
                }
                if(!IsPoked)
                {
                    await Task.Delay(200);
                }    
            }
        }

        /// <summary>
        /// Same counting as ChangeTotalPlay for the decimal TotalPrizeStatistics, but decimal
        /// division keeps fractions: from 0 to 125 the step is 2.5. Only an equal value gives a
        /// zero step, which is forced to 1 and then skipped by the loop condition.
        /// </summary>
        private async void ChangeTotalPrize(decimal NewValue)
        {
            decimal duration = (NewValue - TotalPrizeStatistics) / 50;
            if (duration == 0)
            {
                duration = 1;
            }
            while (TotalPrizeStatistics < NewValue)
            {
                // When the remaining gap is smaller than the step, the else branch sets the exact
                // target so the count never overshoots.
                if (NewValue - TotalPrizeStatistics >= duration)
                {
                    TotalPrizeStatistics = TotalPrizeStatistics + duration;
                }
                else
                {
                    TotalPrizeStatistics = NewValue;
                }
                if (!IsPoked)
                {
                    await Task.Delay(200);
                }    
            }
        }

        /// <summary>
        /// Reports a change when any incoming entry has no existing row with the same PlayId and
        /// Rank. It is only used after the counts already match, so a reorder of the same PlayId
        /// and Rank pairs, or a change in other fields such as Name, counts as unchanged.
        /// </summary>
        private bool CheckListChanged(List<CampaignStatisticsData> newValue)
        {
            foreach (var item in newValue)
            {
                if (!statisticList.Where(t => t.PlayId == item.PlayId && t.Rank == item.Rank).Any())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds StatisticList only when the count differs or CheckListChanged finds a new
        /// PlayId and Rank pair, so identical refreshes leave the view's rows untouched.
        /// </summary>
        private void ChangeStatistics(List<CampaignStatisticsData> newValue)
        {
            bool changed = false;
            if (statisticList.Count() != newValue.Count())
            {
                changed = true;
            }
            else if (CheckListChanged(newValue))
            {
                changed = true;
            }
            if (changed)
            {
                // The bound ObservableCollection is cleared and refilled on the main thread, since
                // this method can be reached from the statistics timer thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                StatisticList.Clear();
                // topItem is the entry with the highest Rank across all entries, including those
                // without a DateTime; each row whose rank differs from it gets IsNotLast = true.
                // For ranks 1, 2 and 3, rows 1 and 2 are marked not last and row 3 is last.
                var topItem = newValue.OrderByDescending(t => t.Rank).FirstOrDefault();
                // Entries without a DateTime are skipped, because CreateStatisticsVMData reads
                // DateTime.Value; the rest are added in ascending Rank.
                foreach (var item in newValue.Where(t=> t.DateTime.HasValue).OrderBy(t => t.Rank))
                {
                    var viewModelData = CreateStatisticsVMData(item);
                    if (topItem != null)
                    {
                        viewModelData.IsNotLast = viewModelData.Rank != topItem.Rank;
                    }
                    StatisticList.Add(viewModelData);
                }
                });
            }
        }

        /// <summary>
        /// Parks the timer without disposing it, so RestartStatisticsTimer can rearm it; an
        /// exception from a disposed timer is ignored.
        /// </summary>
        public void StopTimer()
        {
            if (StatisticsTimer != null)
            {
                try
                {
                    StatisticsTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
                catch (System.Exception)
                {

                }
            }
        }

        /// <summary>
        /// Schedules a single statistics run 5000 ms from now; it does nothing if StartTimer has
        /// never created the timer.
        /// </summary>
        public void RestartStatisticsTimer()
        {
            if (StatisticsTimer != null)
            {
                try
                {
                    StatisticsTimer.Change(5000, System.Threading.Timeout.Infinite);
                }
                catch (System.Exception)
                {

                }
            }
        }

        /// <summary>
        /// Maps a StatisticsItemViewModel to a PlayStatistics, returning an empty PlayStatistics
        /// for null input. The prize is TotalWin only for a win and 0 otherwise; TotalWin.Value
        /// throws when a win has no TotalWin.
        /// </summary>
        private PlayStatistics ConvertToPlayStatistics(StatisticsItemViewModel item)
        {
            if (item == null)
            {
                return new PlayStatistics();
            }
            var playStatistics = new PlayStatistics()
            {
                Difficulty = item.Difficulty,
                InitialBet = item.InitialBet,
                Level = item.Level,
                UserName = item.UserName,
                EndTime = item.EndTime,
                IsWin = item.IsWin
            };

            if (item.IsWin)
            {
                playStatistics.Prize = item.TotalWin.Value;
            }
            else
            {
                playStatistics.Prize = 0;
            }
            return playStatistics;
        }

        /// <summary>
        /// Requires DateTime to have a value, which ChangeStatistics checks first. ToLocalTime
        /// converts the time to the device's local time zone.
        /// </summary>
        private CampaignStatisticsItemViewModel CreateStatisticsVMData(CampaignStatisticsData item)
        {
            return new CampaignStatisticsItemViewModel()
            {
                PlayId = item.PlayId,
                Difficulty = item.Difficulty,
                Level = item.Level,
                Name = item.Name,
                DateTime = item.DateTime.Value.ToLocalTime(),
                IsUser = item.IsUser,
                Rank = item.Rank
            };
        }
        #endregion

        /// <summary>
        /// Fills the campaign details and prizes from CampaignService, then sets TimeLeft as
        /// EndTime minus the server's current time. A campaign already past its end shows zero and
        /// no countdown is started; otherwise the countdown timer is rearmed if it exists or
        /// created if it does not. A null campaign leaves everything as it was. For an end 30
        /// seconds after the server time, TimeLeft starts at 30 seconds and drops one second per
        /// tick.
        /// </summary>
        public void LoadCampaign()
        {
            try
            {
                var campaignData = CampaignService.Get(CampaignId);
                if (campaignData != null)
                {
                    CampaignName = campaignData.CampaignName;
                    CampaignPicPath = campaignData.CampaignPicPath;
                    StartTime = campaignData.StartTime.DateTime;
                    EndTime = campaignData.EndTime.DateTime;
                    MinimumBet = campaignData.MinimumBet;
                    LoadPrize(campaignData);
                    // The countdown is based on the server's clock rather than the device's, so
                    // the device's own clock setting does not change it.
                    TimeLeft = EndTime - PlayService.GetServerTime();
                    if (TimeLeft < TimeSpan.Zero)
                    {
                        TimeLeft = TimeSpan.Zero;
                    }
                    else
                    {
                        if (CampaignTimer != null)
                        {
                            RestartCampaignTimer();
                        }   
                        else
                        {
                            StartCampaignTimer();
                        }    
                    }
                }
            }
            catch (FaultException<DataValidationException> ex)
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
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (System.Exception ex)
            {
                var dependencyService = DependencyService.Get<ISendMailService>();
                if (dependencyService != null)
                {
                    dependencyService.Send(ex.ToString());
                }
                // On an unexpected error the level is put back to 1 after the error is reported.
                Level = 1;
            }
        }

        /// <summary>
        /// Rebuilds PrizeList in ascending Ordinal and marks the item with the highest Ordinal as
        /// IsLast. An empty prize list leaves PrizeList empty and never reaches Max. A null prize
        /// list throws, which LoadCampaign's general catch reports.
        /// </summary>
        public void LoadPrize(CampaignData data)
        {
            PrizeList.Clear();
            foreach (var item in data.PrizeList.OrderBy(t => t.Ordinal))
            {
                var prizeListViewModel = new PrizeListViewModel(NavigationService, Container);
                prizeListViewModel.Amount = item.Amount;
                prizeListViewModel.IsProduct = item.IsProduct;
                prizeListViewModel.IsLast = data.PrizeList.Max(t => t.Ordinal) == item.Ordinal;
                prizeListViewModel.Ordinal = item.Ordinal;
                prizeListViewModel.PrizeId = item.PrizeId;
                prizeListViewModel.ProductData = item.ProductData;
                prizeListViewModel.ProductId = item.ProductId;
                prizeListViewModel.ProductName = item.ProductName;
                PrizeList.Add(prizeListViewModel);
            }
        }

        /// <summary>
        /// Creates the countdown timer with a first tick after 1000 ms and no period;
        /// CampaignTimerTick rearms it for each following second.
        /// </summary>
        public void StartCampaignTimer()
        {
            TimerCallback timerCallback = new TimerCallback(CampaignTimerTick);
            CampaignTimer = new System.Threading.Timer(timerCallback, null, 1000, Timeout.Infinite);
        }

        /// <summary>
        /// Halts the countdown without disposing it and leaves CampaignTimer set, so
        /// RestartCampaignTimer can resume it; an exception from a disposed timer is ignored.
        /// </summary>
        public void StopCampaignTimer()
        {
            if (CampaignTimer != null)
            {
                try
                {
                    CampaignTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
                catch (System.Exception)
                {

                }
            }
        }

        /// <summary>
        /// Schedules the next tick in 1000 ms; LoadCampaign uses it when a countdown timer already
        /// exists.
        /// </summary>
        public void RestartCampaignTimer()
        {
            if (CampaignTimer != null)
            {
                try
                {
                    CampaignTimer.Change(1000, Timeout.Infinite);
                }
                catch (System.Exception)
                {

                }
            }
        }

        /// <summary>
        /// Runs once a second on a thread-pool thread and returns at once when CampaignTimer is
        /// null, which OnNavigatedFrom can set. While at least one second remains it subtracts one
        /// second and rearms itself. Once less than one second is left it stops, posts the time-up
        /// popup to the main thread, and force-ends any play in progress. Because the test is
        /// strictly less than one second, 3 seconds left counts down to 2, 1 and 0, and the popup
        /// comes on the fourth tick.
        /// </summary>
        public void CampaignTimerTick(object sender)
        {
            if (CampaignTimer != null)
            {
                if (TimeLeft < OneSecondLeft)
                {
                    StopCampaignTimer();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_GPforCampaign_CampaignTimeUp_Label"), Translate("Popup_Button_OK"));
                    });
                    // Only a play that is in progress is force-ended; with no play in progress the
                    // popup alone is shown.
                    if(IsPlaying && PlayId != Guid.Empty)
                    {
                        try
                        {
                            var data = PlayService.ForceEnd(PlayId);
                            // Load runs here on the timer thread, so the property changes it
                            // raises come from that thread rather than the main thread.
                            Load(data);
                        }
                        catch (FaultException<DataValidationException> ex)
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
                        catch (XmlException)
                        {
                            ConnectionServerError(false);
                        }
                        catch (Exception ex)
                        {
                            var dependencyService = DependencyService.Get<ISendMailService>();
                            if (dependencyService != null)
                            {
                                dependencyService.Send(ex.ToString());
                            }
                        }
                    }    
                }
                else
                {
                    // TimeSpan.Subtract returns a new value; assigning it through TimeLeft raises
                    // DisplayTimeLeft, CanPlay and CannotPlay each second.
                    TimeLeft = TimeLeft.Subtract(OneSecondLeft);
                    try
                    {
                        // Rearms the one-shot timer for the next second; a disposed timer throws
                        // here and the exception is ignored.
                        CampaignTimer.Change(1000, Timeout.Infinite);
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Fetches all active promotion messages and keeps only their texts, in the order the
        /// service returned them; on any failure ScrollList keeps its earlier value.
        /// </summary>
        private void ChangeScrollList()
        {
            try
            {
                var data = PromotionMessageService.GetAllActiveMessage();
                ScrollList = data.Select(t => t.Message).ToList();
            }
            catch (FaultException<DataValidationException> ex)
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
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (System.Exception ex)
            {
                var dependencyService = DependencyService.Get<ISendMailService>();
                if (dependencyService != null)
                {
                    dependencyService.Send(ex.ToString());
                }
            }
        }
        #endregion
        #region Navigate
        
        /// <summary>
        /// On arrival it starts the background music and then loads the campaign. An existing
        /// CampaignId is reused; otherwise the id comes from the CampaignId navigation parameter,
        /// and with neither no play or campaign data is loaded. For the chosen campaign it resumes
        /// a pending play or resets to no play at level 1, requests a first statistics load, starts
        /// the statistics loop and loads the campaign details and countdown. The bet is then set to
        /// MinimumBet in every case.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PlayBackgroundMusic(BackgroundMusicList.FarmFamily);
            // Non-empty only when an earlier visit set it, so a later navigation ignores any
            // CampaignId parameter it carries.
            if (CampaignId != Guid.Empty)
            {
                try
                {
                    // A null reply is treated as no pending play: PlayId is emptied so IsPlaying
                    // turns false, the level returns to 1 and the stage flags are cleared.
                    var playData = PlayService.CheckCampaignGamePending(CampaignId);
                    if (playData != null)
                    {
                        Load(playData);
                    }
                    else
                    {
                        PlayId = Guid.Empty;
                        Level = 1;
                        ClearRevealData();
                    }
                }
                catch (FaultException<DataValidationException> ex)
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
                catch (XmlException)
                {
                    ConnectionServerError(false);
                }
                catch (System.Exception ex)
                {
                    var dependencyService = DependencyService.Get<ISendMailService>();
                    if (dependencyService != null)
                    {
                        dependencyService.Send(ex.ToString());
                    }
                    Level = 1;
                }
                // A first statistics load is requested through Poke before StartTimer schedules
                // the five-second loop.
                Poke(() =>
                {
                    this.LoadStatistics(null);
                });
                StartTimer();
                // LoadCampaign runs after the pending-play check, so MinimumBet is known before
                // the final bet assignment below.
                LoadCampaign();
            }
            else if (parameters.TryGetValue<Guid>("CampaignId", out Guid CampaignId))
            {
                // The out variable CampaignId shadows the property inside this branch, hence
                // this.CampaignId for the assignment; later uses in this branch read the same Guid
                // from the variable.
                this.CampaignId = CampaignId;
                try
                {
                    var playData = PlayService.CheckCampaignGamePending(CampaignId);
                    if (playData != null)
                    {
                        Load(playData);
                    }
                    else
                    {
                        PlayId = Guid.Empty;
                        Level = 1;
                        ClearRevealData();
                    }
                }
                catch (FaultException<DataValidationException> ex)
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
                catch (XmlException)
                {
                    ConnectionServerError(false);
                }
                catch (System.Exception ex)
                {
                    var dependencyService = DependencyService.Get<ISendMailService>();
                    if (dependencyService != null)
                    {
                        dependencyService.Send(ex.ToString());
                    }
                    Level = 1;
                }
                Poke(() =>
                {
                    this.LoadStatistics(null);
                });
                StartTimer();
                LoadCampaign();
            }
            // Runs on every visit, so the bet starts from the campaign minimum and replaces any
            // InitialBet that Load copied from a resumed play above.
            Poke(() =>
            {
                InitialBet = MinimumBet;
            });
        }

        /// <summary>
        /// Checked in OnNavigatedFrom; while it is false, leaving the page stops and disposes both
        /// timers.
        /// </summary>
        bool isTapped;

        /// <summary>
        /// Stops and disposes both timers so their callbacks stop calling services after the page
        /// is left. CampaignTimer is also set to null, which makes later ticks return at once and
        /// lets LoadCampaign create a fresh timer on the next visit; StatisticsTimer keeps its
        /// disposed instance until StartTimer replaces it.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            if (!isTapped)
            {
                if (StatisticsTimer != null)
                {
                    StopTimer();
                    StatisticsTimer.Dispose();
                }
                if (CampaignTimer != null)
                {
                    StopCampaignTimer();
                    CampaignTimer.Dispose();
                    CampaignTimer = null;
                }
            }
        }

        /// <summary>
        /// Navigation is ignored while IsLoading is true, so the page cannot be left during a start
        /// or choose call and its awaited transitions.
        /// </summary>
        public async override void Navigate(string name)
        {
            if (IsLoading)
            {
                return;
            }
            base.Navigate(name);
        }

        /// <summary>
        /// Same IsLoading guard as Navigate, for navigation that carries parameters.
        /// </summary>
        public async override void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            if (IsLoading)
            {
                return;
            }
            base.NavigateWithParams(name, navigationParams);
        }

        /// <summary>
        /// Same IsLoading guard for going back, so a running choose sequence is not cut off by a
        /// back navigation.
        /// </summary>
        public async override void NavigateToBackPage()
        {
            if (IsLoading)
            {
                return;
            }
            base.NavigateToBackPage();
        }
        #endregion

        /// <summary>
        /// Passes the AppResources resource name and this assembly to the base, with false for its
        /// last parameter. Initial runs before NavigationService is stored here; LoadPrize, which
        /// hands NavigationService to each prize item, only runs later from navigation.
        /// </summary>
        public GamePlayForCampaignViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(GamePlayForCampaignViewModel).GetTypeInfo().Assembly, false)
        {
            IsGamePlay = true;
            Initial();
            NavigationService = navigationService;
        }

        /// <summary>
        /// Set in the constructor and passed to each PrizeListViewModel that LoadPrize creates.
        /// </summary>
        INavigationService NavigationService;

        /// <summary>
        /// Resolves the four services from the Unity container, creates the bound collections and
        /// the five commands, and fetches the promotion messages. The commands, navigation handlers
        /// and timers use these services and collections without null checks, so this must run
        /// before any of them. OneSecondLeft is a fixed one-second span, used both as the countdown
        /// step and as the time-up threshold.
        /// </summary>
        public void Initial()
        {
            PromotionMessageService = Container.Resolve<NorroTo.Core.AppServiceContract.IPromotionMessageService>();
            PlayService = Container.Resolve<IPlayService>();
            PlayStatisticsService = Container.Resolve<IPlayStatisticsService>();
            CampaignService = Container.Resolve<ICampaignService>();
            StatisticList = new ObservableCollection<CampaignStatisticsItemViewModel>();
            PrizeList = new ObservableCollection<PrizeListViewModel>();
            ScrollList = new List<string>();
            BetUpCommand = new DelegateCommand(BetUp);
            BetDownCommand = new DelegateCommand(BetDown);
            StartCommand = new DelegateCommand(Start);
            TakeCommand = new DelegateCommand(Take);
            ChooseCommand = new DelegateCommand<string>(Choose);

            OneSecondLeft = new TimeSpan(0, 0, 1);

            ChangeScrollList();
        }

        /// <summary>
        /// Reveal flag for choice 1 at stage 1, set by Load from RevealData[0].Choice1 and reset to
        /// null by ClearRevealData. All fifteen IsNCorrectStageM properties follow this pattern,
        /// choice N at stage M coming from RevealData[M-1].
        /// </summary>
        private Nullable<bool> is1CorrectStage1 = null;
        public Nullable<bool> Is1CorrectStage1
        {
            get
            {
                return is1CorrectStage1;
            }
            set
            {
                is1CorrectStage1 = value;
                RaisePropertyChanged("Is1CorrectStage1");
            }
        }

        private Nullable<bool> is2CorrectStage1 = null;
        public Nullable<bool> Is2CorrectStage1
        {
            get
            {
                return is2CorrectStage1;
            }
            set
            {
                is2CorrectStage1 = value;
                RaisePropertyChanged("Is2CorrectStage1");
            }
        }

        private Nullable<bool> is3CorrectStage1 = null;
        public Nullable<bool> Is3CorrectStage1
        {
            get
            {
                return is3CorrectStage1;
            }
            set
            {
                is3CorrectStage1 = value;
                RaisePropertyChanged("Is3CorrectStage1");
            }
        }

        private Nullable<bool> is1CorrectStage2 = null;
        public Nullable<bool> Is1CorrectStage2
        {
            get
            {
                return is1CorrectStage2;
            }
            set
            {
                is1CorrectStage2 = value;
                RaisePropertyChanged("Is1CorrectStage2");
            }
        }

        private Nullable<bool> is2CorrectStage2 = null;
        public Nullable<bool> Is2CorrectStage2
        {
            get
            {
                return is2CorrectStage2;
            }
            set
            {
                is2CorrectStage2 = value;
                RaisePropertyChanged("Is2CorrectStage2");
            }
        }

        private Nullable<bool> is3CorrectStage2 = null;
        public Nullable<bool> Is3CorrectStage2
        {
            get
            {
                return is3CorrectStage2;
            }
            set
            {
                is3CorrectStage2 = value;
                RaisePropertyChanged("Is3CorrectStage2");
            }
        }

        private Nullable<bool> is1CorrectStage3 = null;
        public Nullable<bool> Is1CorrectStage3
        {
            get
            {
                return is1CorrectStage3;
            }
            set
            {
                is1CorrectStage3 = value;
                RaisePropertyChanged("Is1CorrectStage3");
            }
        }

        private Nullable<bool> is2CorrectStage3 = null;
        public Nullable<bool> Is2CorrectStage3
        {
            get
            {
                return is2CorrectStage3;
            }
            set
            {
                is2CorrectStage3 = value;
                RaisePropertyChanged("Is2CorrectStage3");
            }
        }

        private Nullable<bool> is3CorrectStage3 = null;
        public Nullable<bool> Is3CorrectStage3
        {
            get
            {
                return is3CorrectStage3;
            }
            set
            {
                is3CorrectStage3 = value;
                RaisePropertyChanged("Is3CorrectStage3");
            }
        }

        private Nullable<bool> is1CorrectStage4 = null;
        public Nullable<bool> Is1CorrectStage4
        {
            get
            {
                return is1CorrectStage4;
            }
            set
            {
                is1CorrectStage4 = value;
                RaisePropertyChanged("Is1CorrectStage4");
            }
        }

        private Nullable<bool> is2CorrectStage4 = null;
        public Nullable<bool> Is2CorrectStage4
        {
            get
            {
                return is2CorrectStage4;
            }
            set
            {
                is2CorrectStage4 = value;
                RaisePropertyChanged("Is2CorrectStage4");
            }
        }

        private Nullable<bool> is3CorrectStage4 = null;
        public Nullable<bool> Is3CorrectStage4
        {
            get
            {
                return is3CorrectStage4;
            }
            set
            {
                is3CorrectStage4 = value;
                RaisePropertyChanged("Is3CorrectStage4");
            }
        }

        private Nullable<bool> is1CorrectStage5 = null;
        public Nullable<bool> Is1CorrectStage5
        {
            get
            {
                return is1CorrectStage5;
            }
            set
            {
                is1CorrectStage5 = value;
                RaisePropertyChanged("Is1CorrectStage5");
            }
        }

        private Nullable<bool> is2CorrectStage5 = null;
        public Nullable<bool> Is2CorrectStage5
        {
            get
            {
                return is2CorrectStage5;
            }
            set
            {
                is2CorrectStage5 = value;
                RaisePropertyChanged("Is2CorrectStage5");
            }
        }

        private Nullable<bool> is3CorrectStage5 = null;
        public Nullable<bool> Is3CorrectStage5
        {
            get
            {
                return is3CorrectStage5;
            }
            set
            {
                is3CorrectStage5 = value;
                RaisePropertyChanged("Is3CorrectStage5");
            }
        }

        /// <summary>
        /// Flags for the pick just made, set only in Choose on an InProgress reply from the first
        /// RevealData entry; ClearRevealData leaves them as they are.
        /// </summary>
        private Nullable<bool> is1Correct = null;
        public Nullable<bool> Is1Correct
        {
            get
            {
                return is1Correct;
            }
            set
            {
                is1Correct = value;
                RaisePropertyChanged("Is1Correct");
            }
        }

        private Nullable<bool> is2Correct = null;
        public Nullable<bool> Is2Correct
        {
            get
            {
                return is2Correct;
            }
            set
            {
                is2Correct = value;
                RaisePropertyChanged("Is2Correct");
            }
        }

        private Nullable<bool> is3Correct = null;
        public Nullable<bool> Is3Correct
        {
            get
            {
                return is3Correct;
            }
            set
            {
                is3Correct = value;
                RaisePropertyChanged("Is3Correct");
            }
        }

        /// <summary>
        /// An empty Guid means there is no current play. Every change raises all the derived
        /// play-state properties, since IsPlaying and the values built on it read PlayId.
        /// </summary>
        private Guid playId;
        public Guid PlayId
        {
            get
            {
                return playId;
            }
            set
            {
                playId = value;
                RaisePropertyChanged("PlayId");
                RaisePropertyChanged("IsPlaying");
                RaisePropertyChanged("IsNotPlaying");
                RaisePropertyChanged("CanTake");
                RaisePropertyChanged("CannotTake");
                RaisePropertyChanged("CanPlay");
                RaisePropertyChanged("CannotPlay");
            }
        }

        private Guid playItemId;
        public Guid PlayItemId
        {
            get
            {
                return playItemId;
            }
            set
            {
                playItemId = value;
                RaisePropertyChanged("PlayItemId");
            }
        }

        /// <summary>
        /// Raises the same derived properties as PlayId, because IsPlaying needs both a non-empty
        /// PlayId and InProgress status.
        /// </summary>
        private PlayStatus status;
        public PlayStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                RaisePropertyChanged("Status");
                RaisePropertyChanged("IsPlaying");
                RaisePropertyChanged("IsNotPlaying");
                RaisePropertyChanged("CanTake");
                RaisePropertyChanged("CannotTake");
                RaisePropertyChanged("CanPlay");
                RaisePropertyChanged("CannotPlay");
            }
        }

        /// <summary>
        /// Current stage number; Level2 to Level5 are the next four numbers, so with Level 3 they
        /// read 4, 5, 6 and 7. Each change also raises CanTake and CannotTake.
        /// </summary>
        private int level;
        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
                RaisePropertyChanged("Level");
                RaisePropertyChanged("Level2");
                RaisePropertyChanged("Level3");
                RaisePropertyChanged("Level4");
                RaisePropertyChanged("Level5");
                RaisePropertyChanged("CanTake");
                RaisePropertyChanged("CannotTake");
            }
        }
        public int Level2
        {
            get
            {
                return Level + 1;
            }
        }
        public int Level3
        {
            get
            {
                return Level + 2;
            }
        }
        public int Level4
        {
            get
            {
                return Level + 3;
            }
        }
        public int Level5
        {
            get
            {
                return Level + 4;
            }
        }

        /// <summary>
        /// Empty until OnNavigatedTo reads it from the navigation parameters or Load copies it from
        /// play data; statistics, campaign and start calls all send it.
        /// </summary>
        private Guid campaignId;
        public Guid CampaignId
        {
            get
            {
                return campaignId;
            }
            set
            {
                campaignId = value;
                RaisePropertyChanged("CampaignId");
            }
        }

        /// <summary>
        /// Remaining campaign time, set by LoadCampaign and reduced by CampaignTimerTick; each
        /// change also raises the displayed text and the play-state flags computed from it.
        /// </summary>
        private TimeSpan timeLeft;
        public TimeSpan TimeLeft
        {
            get
            {
                return timeLeft;
            }
            set
            {
                timeLeft = value;
                RaisePropertyChanged("TimeLeft");
                RaisePropertyChanged("DisplayTimeLeft");
                RaisePropertyChanged("CanPlay");
                RaisePropertyChanged("CannotPlay");
            }
        }

        /// <summary>
        /// Copied from the campaign in LoadCampaign and used as the starting bet at the end of
        /// OnNavigatedTo.
        /// </summary>
        private decimal minimumBet;
        public decimal MinimumBet
        {
            get
            {
                return minimumBet;
            }
            set
            {
                minimumBet = value;
                RaisePropertyChanged("MinimumBet");
                RaisePropertyChanged("CanBetUp");
                RaisePropertyChanged("CannotBetUp");
                RaisePropertyChanged("CanBetDown");
                RaisePropertyChanged("CannotBetDown");
            }
        }

        private string campaignName;
        public string CampaignName
        {
            get
            {
                return campaignName;
            }
            set
            {
                campaignName = value;
                RaisePropertyChanged("CampaignName");
            }
        }

        private DateTime startTime;
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                RaisePropertyChanged("StartTime");
                RaisePropertyChanged("PlayCampaignPageStartTime");
            }
        }

        private DateTime endTime;
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
                RaisePropertyChanged("EndTime");
                RaisePropertyChanged("PlayCampaignPageEndTime");
            }
        }

        /// <summary>
        /// The translated label, a space, then two-digit day and month, four-digit year and 24-hour
        /// hours and minutes; the slashes in the format are replaced by the current culture's date
        /// separator.
        /// </summary>
        public string PlayCampaignPageStartTime
        {
            get
            {
                return string.Format("{0} {1:dd/MM/yyyy HH:mm}",Translate("GPforCampaign_DetailLabel_Start"), StartTime);
            }
        }

        public string PlayCampaignPageEndTime
        {
            get
            {
                return string.Format("{0} {1:dd/MM/yyyy HH:mm}", Translate("GPforCampaign_DetailLabel_End"), EndTime);
            }
        }

        private string campaignPicPath;
        public string CampaignPicPath
        {
            get
            {
                return campaignPicPath;
            }
            set
            {
                campaignPicPath = value;
                RaisePropertyChanged("CampaignPicPath");
            }
        }

        private decimal initialBet;
        public decimal InitialBet
        {
            get
            {
                return initialBet;
            }
            set
            {
                initialBet = value;
                RaisePropertyChanged("InitialBet");
                RaisePropertyChanged("CanBetUp");
                RaisePropertyChanged("CannotBetUp");
                RaisePropertyChanged("CanBetDown");
                RaisePropertyChanged("CannotBetDown");
                // Every assignment not made while IsPoked is true puts Level back to 1, so BetUp
                // and BetDown return the level to 1, while Load and OnNavigatedTo assign the bet
                // through Poke.
                if (!IsPoked)
                {
                    Level = 1;
                }
            }
        }

        /// <summary>
        /// Bound rows of the statistics panel; ChangeStatistics changes them on the main thread,
        /// while its count check and CheckListChanged read the backing field on the calling thread.
        /// </summary>
        private ObservableCollection<CampaignStatisticsItemViewModel> statisticList;
        public ObservableCollection<CampaignStatisticsItemViewModel> StatisticList
        {
            get
            {
                return statisticList;
            }
            set
            {
                statisticList = value;
                RaisePropertyChanged("StatisticList");
            }
        }

        private ObservableCollection<PrizeListViewModel> prizeList;
        public ObservableCollection<PrizeListViewModel> PrizeList
        {
            get
            {
                return prizeList;
            }
            set
            {
                prizeList = value;
                RaisePropertyChanged("PrizeList");
            }
        }

        /// <summary>
        /// Campaign-wide play count, moved step by step toward the server's total by
        /// ChangeTotalPlay.
        /// </summary>
        private int totalPlay;
        public int TotalPlay
        {
            get
            {
                return totalPlay;
            }
            set
            {
                totalPlay = value;
                RaisePropertyChanged("TotalPlay");
            }
        }

        /// <summary>
        /// Prize of the current play, copied from PlayData by Load; separate from
        /// TotalPrizeStatistics, which holds the campaign-wide total.
        /// </summary>
        private decimal totalPrize;
        public decimal TotalPrize
        {
            get
            {
                return totalPrize;
            }
            set
            {
                totalPrize = value;
                RaisePropertyChanged("TotalPrize");
            }
        }

        /// <summary>
        /// Campaign-wide prize total, moved step by step toward the server's total by
        /// ChangeTotalPrize.
        /// </summary>
        private decimal totalPrizeStatistics;
        public decimal TotalPrizeStatistics
        {
            get
            {
                return totalPrizeStatistics;
            }
            set
            {
                totalPrizeStatistics = value;
                RaisePropertyChanged("TotalPrizeStatistics");
            }
        }
        /// <summary>
        /// Whole days, a translated day label, then hours, minutes and seconds padded to two
        /// digits: 1 day, 2 hours, 3 minutes and 4 seconds gives 1, the label, then 02:03:04.
        /// TotalDays is cast to int, so 36 hours shows 1 day and 12:00:00.
        /// </summary>
        public string DisplayTimeLeft
        {
            get
            {
                return string.Format("{0} {1} {2}:{3}:{4}", (int)TimeLeft.TotalDays, ((int)TimeLeft.TotalDays <= 1) ? Translate("Day") : Translate("Day"), TimeLeft.Hours.ToString("00"), TimeLeft.Minutes.ToString("00"), TimeLeft.Seconds.ToString("00"));
            }
        }

        /// <summary>
        /// Set once in Initial to one second.
        /// </summary>
        public TimeSpan OneSecondLeft { get; set; }

        /// <summary>
        /// Countdown timer: null before the first LoadCampaign that finds time remaining, and null
        /// again after OnNavigatedFrom disposes it.
        /// </summary>
        public System.Threading.Timer CampaignTimer { get; set; }


        /// <summary>
        /// True only when a play exists and the server reports it InProgress; a won, lost or
        /// force-ended play makes it false.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return PlayId != Guid.Empty && Status == PlayStatus.InProgress;
            }
        }

        public bool IsNotPlaying
        {
            get
            {
                return !IsPlaying;
            }
        }


        public bool CanTake
        {
            get
            {
                return false;
            }
        }

        public bool CannotTake
        {
            get
            {
                return IsPlaying;
            }
        }

        public bool CanBetUp
        {
            get
            {
                return false;
            }
        }

        public bool CannotBetUp
        {
            get
            {
                return !CanBetUp;
            }
        }

        public bool CanBetDown
        {
            get
            {
                return false;
            }
        }

        public bool CannotBetDown
        {
            get
            {
                return !CanBetDown;
            }
        }

        /// <summary>
        /// True when no play is in progress and more than one second remains; exactly one second
        /// left gives false.
        /// </summary>
        public bool CanPlay
        {
            get
            {
                return !IsPlaying && TimeLeft > OneSecondLeft;
            }
        }

        /// <summary>
        /// False while a play is in progress, so during a play neither CanPlay nor CannotPlay is
        /// true; otherwise it is true when one second or less remains.
        /// </summary>
        public bool CannotPlay
        {
            get
            {
                return !IsPlaying && !CanPlay;
            }
        }
        public DateTimeOffset? LastQuery { get; set; }
        /// <summary>
        /// Plain auto-property with no change notification; Start and Choose set it for the length
        /// of their calls, and the commands and navigation overrides check it to return early.
        /// </summary>
        public bool IsLoading { get; set; }
    }
}
