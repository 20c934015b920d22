/*
 * Runs a five-stage, three-choice betting game screen: the player picks a difficulty and a bet,
 * starts a play, chooses at each level, and may take the prize once past the first level. Each
 * step goes through PlayService, and Load applies the returned PlayData to bindable properties.
 * PlayId and Status together decide IsPlaying, which gates the commands, while IsLoading keeps a
 * second Start, Choose, Take, bet change or navigation from running during a request. Setting
 * Difficulty or InitialBet resets the level and reloads prizes unless IsPoked is true, and Load
 * and OnNavigatedTo make those assignments through Poke. A one-shot timer reloads play statistics
 * five seconds after each run and animates the counters and history list, and promotion messages
 * are fetched once from Initial.
 */
using Acr.UserDialogs;
using Alrato.Core;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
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
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.ViewModels
{
    /// <summary>
    /// GamePlayViewModel 
    /// </summary>
    public class GamePlayViewModel : ViewModelBase
    {

        #region Fields
        #region BetCalculator
        /// <summary>
        /// Resolved in Initial under the name "BetCalculator"; CanPlay, CheckCanBetUp, BetUp and
        /// BetDown all defer to it, passing the current bet or step together with DestinationAmount
        /// or TotalCoins.
        /// </summary>
        private BetCalculator betCalculator;
        #endregion

        #region Service
        /// <summary>
        /// Filled in Initial from the container; every game request (CheckGamePending, StartGame,
        /// Choose, TakePrize, InitPrize) goes through this service.
        /// </summary>
        public IPlayService PlayService { get; set; }
        public IPlayStatisticsService PlayStatisticsService { get; set; }
        public IPromotionMessageService PromotionMessageService { get; set; }
        #endregion

        #region DelegateCommand
        /// <summary>
        /// Bound with a string parameter; SetDifficulty maps "1", "2" and "3" to Easy, Normal and
        /// Hard and ignores any other text.
        /// </summary>
        public DelegateCommand<string> SetDifficultyCommand { get; set; }
        public DelegateCommand BetUpCommand { get; set; }
        public DelegateCommand BetDownCommand { get; set; }
        /// <summary>
        /// One command for both actions: ButtonTapped starts a play when none is running and takes
        /// the prize when one is running past level 1.
        /// </summary>
        public DelegateCommand StartCommand { get; set; }
        /// <summary>
        /// The parameter is the chosen option as text; Choose parses it to an int before sending it
        /// to the service.
        /// </summary>
        public DelegateCommand<string> ChooseCommand { get; set; }

        #endregion

        #region Game
        private DifficultyType difficulty;
        private List<string> scrollList;
        /// <summary>
        /// Reveal grid of five stages by three choices; null means the cell is unrevealed. Load
        /// fills it from RevealData rows 0 to 4, and ClearReveal resets all of it.
        /// </summary>
        private bool? is1CorrectStage1;
        private bool? is2CorrectStage1;
        private bool? is3CorrectStage1;
        private bool? is1CorrectStage2;
        private bool? is2CorrectStage2;
        private bool? is3CorrectStage2;
        private bool? is1CorrectStage3;
        private bool? is2CorrectStage3;
        private bool? is3CorrectStage3;
        private bool? is1CorrectStage4;
        private bool? is2CorrectStage4;
        private bool? is3CorrectStage4;
        private bool? is1CorrectStage5;
        private bool? is2CorrectStage5;
        private bool? is3CorrectStage5;

        /// <summary>
        /// Reveal flags for the level just answered, set only by Choose while the play stays in
        /// progress, from the first RevealData row.
        /// </summary>
        private bool? is1Correct;
        private bool? is2Correct;
        private bool? is3Correct;
        /// <summary>
        /// Prize for each of the five stages, from the PlayData prize list or from InitPrize; all
        /// five are set to null when the source list has fewer than five entries.
        /// </summary>
        private decimal? prizeStage1;
        private decimal? prizeStage2;
        private decimal? prizeStage3;
        private decimal? prizeStage4;
        private decimal? prizeStage5;
        /// <summary>
        /// Guid.Empty means no play is loaded; together with status this decides IsPlaying.
        /// </summary>
        private Guid playId;
        private Guid playItemId;
        private PlayStatus status;
        private int level;
        /// <summary>
        /// Bet as typed by the user; ChangeInputInitialBet clamps it, and the InitialBet setter
        /// overwrites it with each accepted bet.
        /// </summary>
        private decimal? inputBet;
        private Guid? campaignId;
        private decimal initialBet;
        #endregion

        #region Statistics
        /// <summary>
        /// Rows shown in the history list, capped at recordNumber; statisticListTemp gets every row
        /// ever inserted and is used only to detect records already shown.
        /// </summary>
        private ObservableCollection<StatisticsItemViewModel> statisticList;
        private ObservableCollection<StatisticsItemViewModel> statisticListTemp;
        /// <summary>
        /// Both counters are moved toward new values in steps by ChangeTotalPlay and
        /// ChangeTotalPrize rather than set in one go.
        /// </summary>
        private int totalPlay;
        private decimal totalPrizeStatistics;

        #endregion

        #region Button
        /// <summary>
        /// Check Enabled Button
        /// </summary>
        private bool isEnabledButton;
        
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// 
        /// </summary>
        /// <param name="navigationService"></param>
        /// <param name="container"></param>
        public GamePlayViewModel(INavigationService navigationService
            , IUnityContainer container) : base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(GamePlayViewModel).GetTypeInfo().Assembly, false)
        {
            // Set before Initial, so it is already in place when the services are resolved and the
            // first statistics load runs.
            IsGamePlay = true;
            
            // Resolves services and limits, builds the commands, and starts the statistics and
            // message loads; the properties below assume this has run.
            Initial();
        }
        #endregion

        #region Event

        #region Event

        /// <summary>
        /// CorrectChoose
        /// </summary>
        public event Func<object, EventArgs, Task> CorrectChoose;
        /// <summary>
        /// IncorrectChoose
        /// </summary>
        public event Func<object, EventArgs, Task> IncorrectChoose;
        /// <summary>
        /// TransitionLevelOut
        /// </summary>
        public event Func<object, EventArgs, Task> TransitionLevelOut;
        /// <summary>
        /// TransitionLevelIn
        /// </summary>
        public event Func<object, EventArgs, Task> TransitionLevelIn;
        /// <summary>
        /// StartGame
        /// </summary>
        public event EventHandler StartGame;
        /// <summary>
        /// EndGame
        /// </summary>
        public event EventHandler EndGame;
        /// <summary>
        /// BetChange
        /// </summary>
        public event EventHandler BetChange;
      
        #endregion
        #endregion

        #region Property
      
        #region Property

        #region property
        /// <summary>
        /// Difficulty
        /// </summary>
        public DifficultyType Difficulty
        {
            get { return difficulty; }
            set
            {
                // IsEasy, IsNormal, IsHard and their negations are computed from this field, so
                // each of them is raised as changed here as well.
                difficulty = value;
                RaisePropertyChanged("Difficulty");
                RaisePropertyChanged("IsEasy");
                RaisePropertyChanged("IsNormal");
                RaisePropertyChanged("IsHard");
                RaisePropertyChanged("IsNotEasy");
                RaisePropertyChanged("IsNotNormal");
                RaisePropertyChanged("IsNotHard");
                // Outside Poke, a difficulty change restarts at level 1 and starts InitPrize
                // without awaiting it, so the prize table updates after the setter returns.
                if (!IsPoked)
                {
                    Level = 1;
                    InitPrize();
                }
            }
        }

        /// <summary>
        /// Rolling Message
        /// </summary>
        public List<string> ScrollList
        {
            get { return scrollList; }
            set
            {
                // List<string> does not report its own changes, so the whole list is replaced and
                // the property raised for the binding to pick up new messages.
                scrollList = value;
                RaisePropertyChanged("ScrollList");
            }
        }

        // stage 1

        /// <summary>
        /// Is 1 Correct Stage 1
        /// </summary>
        public bool? Is1CorrectStage1
        {
            get { return is1CorrectStage1; }
            set
            {
                // Every stage reveal flag follows this pattern: store the nullable value, then
                // raise the change under the property's own name so bindings refresh that one
                // cell.
                is1CorrectStage1 = value;
                RaisePropertyChanged("Is1CorrectStage1");
            }
        }

        /// <summary>
        /// Is 2 Correct Stage 1
        /// </summary>
        public bool? Is2CorrectStage1
        {
            get { return is2CorrectStage1; }
            set
            {
                is2CorrectStage1 = value;
                RaisePropertyChanged("Is2CorrectStage1");
            }
        }

        /// <summary>
        /// Is 3 Correct Stage 1
        /// </summary>
        public bool? Is3CorrectStage1
        {
            get { return is3CorrectStage1; }
            set
            {
                is3CorrectStage1 = value;
                RaisePropertyChanged("Is3CorrectStage1");
            }
        }

        // stage 2

        /// <summary>
        /// Is 1 Correct Stage 2
        /// </summary>
        public bool? Is1CorrectStage2
        {
            get { return is1CorrectStage2; }
            set
            {
                is1CorrectStage2 = value;
                RaisePropertyChanged("Is1CorrectStage2");
            }
        }

        /// <summary>
        /// Is 2 Correct Stage 2
        /// </summary>
        public bool? Is2CorrectStage2
        {
            get { return is2CorrectStage2; }
            set
            {
                is2CorrectStage2 = value;
                RaisePropertyChanged("Is2CorrectStage2");
            }
        }

        /// <summary>
        /// Is 3 Correct Stage 2
        /// </summary>
        public bool? Is3CorrectStage2
        {
            get { return is3CorrectStage2; }
            set
            {
                is3CorrectStage2 = value;
                RaisePropertyChanged("Is3CorrectStage2");
            }
        }

        // stage 3

        /// <summary>
        /// Is 1 Correct Stage 3
        /// </summary>
        public bool? Is1CorrectStage3
        {
            get { return is1CorrectStage3; }
            set
            {
                is1CorrectStage3 = value;
                RaisePropertyChanged("Is1CorrectStage3");
            }
        }

        /// <summary>
        /// Is 2 Correct Stage 3
        /// </summary>
        public bool? Is2CorrectStage3
        {
            get { return is2CorrectStage3; }
            set
            {
                is2CorrectStage3 = value;
                RaisePropertyChanged("Is2CorrectStage3");
            }
        }

        /// <summary>
        /// Is 3 Correct Stage 3
        /// </summary>
        public bool? Is3CorrectStage3
        {
            get { return is3CorrectStage3; }
            set
            {
                is3CorrectStage3 = value;
                RaisePropertyChanged("Is3CorrectStage3");
            }
        }

        // stage 4

        /// <summary>
        /// Is 1 Correct Stage 4
        /// </summary>
        public bool? Is1CorrectStage4
        {
            get { return is1CorrectStage4; }
            set
            {
                is1CorrectStage4 = value;
                RaisePropertyChanged("Is1CorrectStage4");
            }
        }

        /// <summary>
        /// Is 2 Correct Stage 4
        /// </summary>
        public bool? Is2CorrectStage4
        {
            get { return is2CorrectStage4; }
            set
            {
                is2CorrectStage4 = value;
                RaisePropertyChanged("Is2CorrectStage4");
            }
        }

        /// <summary>
        /// Is 3 Correct Stage 4
        /// </summary>
        public bool? Is3CorrectStage4
        {
            get { return is3CorrectStage4; }
            set
            {
                is3CorrectStage4 = value;
                RaisePropertyChanged("Is3CorrectStage4");
            }
        }

        // stage 5

        /// <summary>
        /// Is 1 Correct Stage 5
        /// </summary>
        public bool? Is1CorrectStage5
        {
            get { return is1CorrectStage5; }
            set
            {
                is1CorrectStage5 = value;
                RaisePropertyChanged("Is1CorrectStage5");
            }
        }

        /// <summary>
        /// Is 2 Correct Stage 5
        /// </summary>
        public bool? Is2CorrectStage5
        {
            get { return is2CorrectStage5; }
            set
            {
                is2CorrectStage5 = value;
                RaisePropertyChanged("Is2CorrectStage5");
            }
        }

        /// <summary>
        /// Is 3 Correct Stage 5
        /// </summary>
        public bool? Is3CorrectStage5
        {
            get { return is3CorrectStage5; }
            set
            {
                is3CorrectStage5 = value;
                RaisePropertyChanged("Is3CorrectStage5");
            }
        }

        // current

        /// <summary>
        /// Is 1 Correct Current
        /// </summary>
        public bool? Is1Correct
        {
            get { return is1Correct; }
            set
            {
                // Current-level flags are separate from the stage grid, and ClearReveal does not
                // reset them; only Choose writes them.
                is1Correct = value;
                RaisePropertyChanged("Is1Correct");
            }
        }

        /// <summary>
        /// Is 2 Correct Current
        /// </summary>
        public bool? Is2Correct
        {
            get { return is2Correct; }
            set
            {
                is2Correct = value;
                RaisePropertyChanged("Is2Correct");
            }
        }

        /// <summary>
        /// Is 3 Correct Current
        /// </summary>
        public bool? Is3Correct
        {
            get { return is3Correct; }
            set
            {
                is3Correct = value;
                RaisePropertyChanged("Is3Correct");
            }
        }

        // prize

        /// <summary>
        /// Prize Stage 1
        /// </summary>
        public decimal? PrizeStage1
        {
            get { return prizeStage1; }
            set
            {
                // Prize properties follow the same store-and-notify pattern; null leaves the stage
                // without a prize figure.
                prizeStage1 = value;
                RaisePropertyChanged("PrizeStage1");
            }
        }

        /// <summary>
        /// Prize Stage 2
        /// </summary>
        public decimal? PrizeStage2
        {
            get { return prizeStage2; }
            set
            {
                prizeStage2 = value;
                RaisePropertyChanged("PrizeStage2");
            }
        }

        /// <summary>
        /// Prize Stage 3
        /// </summary>
        public decimal? PrizeStage3
        {
            get { return prizeStage3; }
            set
            {
                prizeStage3 = value;
                RaisePropertyChanged("PrizeStage3");
            }
        }

        /// <summary>
        /// Prize Stage 4
        /// </summary>
        public decimal? PrizeStage4
        {
            get { return prizeStage4; }
            set
            {
                prizeStage4 = value;
                RaisePropertyChanged("PrizeStage4");
            }
        }

        /// <summary>
        /// Prize Stage 5
        /// </summary>
        public decimal? PrizeStage5
        {
            get { return prizeStage5; }
            set
            {
                prizeStage5 = value;
                RaisePropertyChanged("PrizeStage5");
            }
        }

        /// <summary>
        /// PlayId
        /// </summary>
        public Guid PlayId
        {
            get { return playId; }
            set
            {
                // IsPlaying, IsNotPlaying, CanTake, CannotTake, CanBetUp and CanBetDown all read
                // PlayId directly or through IsPlaying, so each is raised here.
                playId = value;
                RaisePropertyChanged("PlayId");
                RaisePropertyChanged("IsPlaying");
                RaisePropertyChanged("IsNotPlaying");
                RaisePropertyChanged("CanTake");
                RaisePropertyChanged("CannotTake");
                RaisePropertyChanged("CanBetUp"); RaisePropertyChanged("CanBetDown");
            }
        }

        /// <summary>
        /// PlayItemId
        /// </summary>
        public Guid PlayItemId
        {
            get { return playItemId; }
            set
            {
                playItemId = value;
                RaisePropertyChanged("PlayItemId");
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public PlayStatus Status
        {
            get { return status; }
            set
            {
                // Status feeds the same computed flags as PlayId, so the same set is raised; a Win
                // or Lose status turns IsPlaying off even with a PlayId loaded.
                status = value;
                RaisePropertyChanged("Status");
                RaisePropertyChanged("IsPlaying");
                RaisePropertyChanged("IsNotPlaying");
                RaisePropertyChanged("CanTake");
                RaisePropertyChanged("CannotTake");
                RaisePropertyChanged("CanBetUp"); RaisePropertyChanged("CanBetDown");
            }
        }

        /// <summary>
        /// Level
        /// </summary>
        public int Level
        {
            get { return level; }
            set
            {
                // Level2 to Level5 are offsets of Level and CanTake and CannotTake compare it to
                // 1, so all of them are raised with it.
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

        /// <summary>
        /// Input Bet
        /// </summary>
        public decimal? InputBet
        {
            get { return inputBet; }
            set
            {
                inputBet = value;
                RaisePropertyChanged("InputBet");
            }
        }

        /// <summary>
        /// Level 2
        /// </summary>
        public int Level2
        {
            // Labels for the four stages after the current one: at Level 3, Level2 to Level5 read
            // 4, 5, 6 and 7.
            get { return Level + 1; }
        }

        /// <summary>
        /// Level 3
        /// </summary>
        public int Level3
        {
            get { return Level + 2; }
        }

        /// <summary>
        /// Level 4
        /// </summary>
        public int Level4
        {
            get { return Level + 3; }
        }

        /// <summary>
        /// Level 5
        /// </summary>
        public int Level5
        {
            get { return Level + 4; }
        }

        /// <summary>
        /// IsInputting
        /// </summary>
        public bool IsInputting { get; set; }

        /// <summary>
        /// Campaign Id
        /// </summary>
        public Guid? CampaignId
        {
            get { return campaignId; }
            set
            {
                // Copied from each PlayData in Load; this class only stores and raises it.
                campaignId = value;
                RaisePropertyChanged("CampaignId");
            }
        }

        /// <summary>
        /// Initial Bet
        /// </summary>
        public decimal InitialBet
        {
            get { return initialBet; }
            set
            {
                // InputBet mirrors the accepted bet so the entry shows the value actually in use;
                // the bet button flags and IsPlaying are raised because they read InitialBet.
                initialBet = value;
                InputBet = value;
                RaisePropertyChanged("InitialBet");
                RaisePropertyChanged("CanBetUp");
                RaisePropertyChanged("CannotBetUp");
                RaisePropertyChanged("CanBetDown");
                RaisePropertyChanged("CannotBetDown");
                RaisePropertyChanged("IsPlaying");
                // Outside Poke, a new bet restarts at level 1 and starts a prize reload for the
                // new amount without awaiting it.
                if (!IsPoked)
                {
                    Level = 1;
                    InitPrize();
                }
            }
        }

        

        // ARRAY

        private int recordNumber {
            get {
                // Read from the container on every access and floored: a registered ScreenHeight
                // of 800 gives 800 × 0.5854 = 468.32, divided by 23 is 20.36, so 20 rows.
                return (int)Math.Floor(Container.Resolve<int>("ScreenHeight") * 0.5854 / 23);
            }
        }

        /// <summary>
        /// Statistic List
        /// </summary>
        public ObservableCollection<StatisticsItemViewModel> StatisticList
        {
            get { return statisticList; }
            set
            {
                statisticList = value;
                RaisePropertyChanged("StatisticList");
            }
        }

        /// <summary>
        /// Statistic List Temp
        /// </summary>
        public ObservableCollection<StatisticsItemViewModel> StatisticListTemp
        {
            get { return statisticListTemp; }
            set
            {

                // Raises no change notification; the collection is read only by
                // CompareStatisticsVMData, never bound by this class.
                statisticListTemp = value;

            }
        }

        /// <summary>
        /// Total Play
        /// </summary>
        public int TotalPlay
        {
            get { return totalPlay; }
            set
            {
                // Set step by step from ChangeTotalPlay, so each intermediate value is raised to
                // the view.
                totalPlay = value;
                RaisePropertyChanged("TotalPlay");
            }
        }

        /// <summary>
        /// Total Prize Statistics
        /// </summary>
        public decimal TotalPrizeStatistics
        {
            get { return totalPrizeStatistics; }
            set
            {
                // Same stepped updates as TotalPlay, driven by ChangeTotalPrize with decimal
                // steps.
                totalPrizeStatistics = value;
                RaisePropertyChanged("TotalPrizeStatistics");
            }
        }

        /// <summary>
        /// Check Enabled Button
        /// </summary>
        public bool IsEnabledButton
        {

            get { return isEnabledButton; }
            set
            {

                // Stored and raised only; nothing in this class reads or sets it besides this
                // property.
                isEnabledButton = value;
                RaisePropertyChanged("IsEnabledButton");

            }
        }
        /// <summary>
        /// Display total price of current level
        /// </summary>
        public string DisplayTotalPrice { get; set; }

        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsEasy
        {
            // Derived from Difficulty; the Difficulty setter raises all six of these flags.
            get { return Difficulty == DifficultyType.Easy; }
        }
        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsNotEasy
        {
            get { return !IsEasy; }
        }
        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsNormal
        {
            get { return Difficulty == DifficultyType.Normal; }
        }
        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsNotNormal
        {
            get { return !IsNormal; }
        }
        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsHard
        {
            get { return Difficulty == DifficultyType.Hard; }
        }
        /// <summary>
        /// Check Level
        /// </summary>
        public bool IsNotHard
        {
            get { return !IsHard; }
        }
        /// <summary>
        /// Check IsPlaying
        /// </summary>
        public bool IsPlaying
        {
            // Both conditions are required: a loaded PlayId whose status is Win or Lose counts as
            // not playing, and so does InProgress with Guid.Empty.
            get { return PlayId != Guid.Empty && Status == PlayStatus.InProgress; }
        }
        /// <summary>
        /// Check IsNotPlaying
        /// </summary>
        public bool IsNotPlaying
        {
            get { return !IsPlaying; }
        }
        /// <summary>
        /// Check CanPlay
        /// </summary>
        public bool CanPlay
        {
            // Compares TotalCoins with whatever the calculator allows; nothing here raises
            // CanPlay, so it is read fresh on each get.
            get { return betCalculator.CanPlay(TotalCoins); }
        }
        /// <summary>
        /// Check CanTake
        /// </summary>
        public bool CanTake
        {
            // Take is offered only while a play runs and Level has moved past 1; CannotTake covers
            // level 1 only, so both are false when not playing.
            get { return IsPlaying && Level > 1; }
        }
        /// <summary>
        /// Check CannotTake
        /// </summary>
        public bool CannotTake
        {
            get { return IsPlaying && Level == 1; }
        }
        /// <summary>
        /// Check can bet up
        /// </summary>
        public bool CanBetUp
        {
            get { return CheckCanBetUp(); }
        }
        /// <summary>
        /// Check cannot bet up
        /// </summary>
        public bool CannotBetUp
        {
            get { return !CanBetUp; }
        }
        /// <summary>
        /// Check can bet down
        /// </summary>
        public bool CanBetDown
        {
            // Down is allowed only between plays and while the bet is above 200: at exactly 200
            // the button is off, at 250 it is on.
            get { return IsNotPlaying && InitialBet > 200M; }
        }
        /// <summary>
        /// Check cannot bet down
        /// </summary>
        public bool CannotBetDown
        {
            get { return !CanBetDown; }
        }

        /// <summary>
        /// Time to getStatistic API
        /// </summary>
        public Timer StatisticsTimer { get; set; }
        /// <summary>
        /// Store last query for statistic
        /// </summary>
        public DateTimeOffset? LastQuery { get; set; }
        /// <summary>
        /// IsLoading
        /// </summary>
        public bool IsLoading { get; set; }
        /// <summary>
        /// MinimumBet
        /// </summary>
        private long minimumBet { get; set; }

        /// <summary>
        /// MaximumBet
        /// </summary>
        private long maximumBet { get; set; }

        #endregion

        #region OnCorrectChoose
        /// <summary>
        /// OnCorrectChoose
        /// </summary>
        /// <param name="choice"></param>
        /// <returns></returns>
        public async Task OnCorrectChoose(int choice)
        {
            // The chosen index is passed as sender. Invoking a multicast Func delegate runs every
            // handler in order but returns only the last handler's Task, so only that one is
            // awaited.
            if (CorrectChoose != null)
            {
                await CorrectChoose.Invoke(choice, null);
            }
        }
        #endregion

        #region OnIncorrectChoose
        /// <summary>
        /// OnIncorrectChoose
        /// </summary>
        /// <param name="choice"></param>
        /// <returns></returns>
        public async Task OnIncorrectChoose(int choice)
        {
            // Same pattern as OnCorrectChoose, used when the chosen option ends the play with a
            // loss.
            if (IncorrectChoose != null)
            {
                await IncorrectChoose.Invoke(choice, null);
            }
        }
        #endregion

        #region OnTransitionLevelIn
        /// <summary>
        /// Transition Level In
        /// </summary>
        /// <returns></returns>
        public async Task OnTransitionLevelIn()
        {
            // Awaited by Choose after Load has moved to the next level, so listeners see the new
            // level's data.
            if (TransitionLevelIn != null)
            {
                await TransitionLevelIn.Invoke(this, null);
            }
        }
        #endregion

        #region OnTransitionLevelOut
        /// <summary>
        /// Transition Level Out
        /// </summary>
        /// <returns></returns>
        public async Task OnTransitionLevelOut()
        {
            // Awaited by Choose before Load, while the previous level's values are still set.
            if (TransitionLevelOut != null)
            {
                await TransitionLevelOut.Invoke(this, null);
            }
        }
        #endregion

        #region OnStartGame
        /// <summary>
        /// On Start Game
        /// </summary>
        /// <returns></returns>
        public void OnStartGame()
        {
            // Plain EventHandler, raised synchronously with null arguments; Start raises it before
            // the service call.
            if (StartGame != null)
            {
                StartGame.Invoke(this, null);
            }
        }
        #endregion

        #region OnEndGame
        /// <summary>
        /// On End Game
        /// </summary>
        /// <returns></returns>
        public void OnEndGame()
        {
            // Raised after a win, a loss or a take, and also by Start when a request fails after
            // StartGame was raised.
            if (EndGame != null)
            {
                EndGame.Invoke(this, null);
            }
        }
        #endregion

        /// <summary>
        /// OnBetChange
        /// </summary>
        public void OnBetChange()
        {
            // Raised before each difficulty or bet change, after the reveal grid has been cleared.
            if (BetChange != null)
            {
                BetChange.Invoke(this, null);
            }
        }

        #region SetDifficulty
        private void SetDifficulty(string difficulty)
        {
            // Difficulty cannot change mid-play; the call returns before clearing anything.
            if (IsPlaying)
            {
                return;
            }

            // Clears the grid and raises BetChange before the switch, so an unknown code still
            // clears the reveal without changing Difficulty.
            ClearReveal();
            OnBetChange();

            switch (difficulty)
            {
                case "1":
                    // Easy
                    Difficulty = DifficultyType.Easy;
                    break;
                case "2":
                    // Normal
                    Difficulty = DifficultyType.Normal;
                    break;
                case "3":
                    // Hard
                    Difficulty = DifficultyType.Hard;
                    break;
            }
        }
        #endregion

        #region ButtonTapped
        private void ButtonTapped()
        {

            // With a play at level 1 neither branch runs, so the tap does nothing until the first
            // level is won.
            if (IsNotPlaying)
            {
                Start();
            }
            else if (IsPlaying && CanTake)
            {
                Take();
            }
        }
        #endregion

        #region CheckCanBetUp
        private bool CheckCanBetUp()
        {
            // IsNotPlaying is passed so the calculator can refuse raises during a play;
            // DestinationAmount is the wallet figure the bet is checked against.
            return betCalculator.CanBetUp(DestinationAmount, InitialBet, IsNotPlaying);
        }
        #endregion

        #region BetUp
        /// <summary>
        /// BetUp
        /// </summary>
        public void BetUp()
        {
            // Ignored while a request is running or the user is typing a bet, so the bet cannot
            // change under a Start or an input edit.
            if (IsLoading || IsInputting)
                return;
            ClearReveal();
            OnBetChange();
            // The bet is turned into its step index, and the next step's amount is requested;
            // assigning InitialBet then resets the level and reloads prizes.
            int currentBetStep = betCalculator.GetCurrentBetStep(InitialBet);
            InitialBet = betCalculator.GetNextBetCoin(currentBetStep, DestinationAmount);
        }
        #endregion

        #region BetDown
        /// <summary>
        /// BetDown
        /// </summary>
        public void BetDown()
        {
            if (IsLoading || IsInputting)
                return;
            ClearReveal();
            OnBetChange();
            int currentBetStep = betCalculator.GetCurrentBetStep(InitialBet);
            // Same path as BetUp but moving to the previous step; the calculator decides the
            // floor.
            InitialBet = betCalculator.GetPreviousBetCoin(currentBetStep, DestinationAmount);
        }
        #endregion

        #region Load
        /// <summary>
        /// Copies one PlayData result into the bindable state; used after start, choose, take and
        /// when restoring a pending play, and called from a worker thread by Start and Take.
        /// </summary>
        private void Load(PlayData data)
        {
            CampaignId = data.CampaignId;
            Status = data.Status;

            // After a loss the view returns to level 1 instead of the level where the play ended.
            if (Status != PlayStatus.Lose)
        {
            Level = data.CurrentLevel;
        }
            else {
                Level = 1;
            }
            // With a positive total the take label gets the amount appended, formatted "#,0":
            // 12500.4 shows as 12,500 in a culture that groups with commas.
            if (data.TotalPrize > 0)
            {
                DisplayTotalPrice = Translate("Gameplay_Button_Take") +" "+ string.Format("{0:#,0}", data.TotalPrize);
            }
            else
            {
                DisplayTotalPrice = Translate("Gameplay_Button_Take");
            }

            // DisplayTotalPrice is an auto-property, so its change has to be raised by hand.
            RaisePropertyChanged("DisplayTotalPrice");

            // Through Poke, the server's difficulty and bet are applied without the setters
            // resetting Level or requesting a new prize table; the prizes come from data.PrizeList
            // below.
            Poke(() =>
            {
                Difficulty = data.Difficulty;
            });
            Poke(() =>
            {
                InitialBet = data.InitialBet;
            });

            // Set after Status, so IsPlaying and the button flags raised here reflect both new
            // values.
            PlayId = data.PlayId;
            PlayItemId = data.PlayItemId;

            // Needs at least five rows: row 0 fills stage 1 through row 4 for stage 5; a null or
            // shorter list clears the whole grid instead.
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
                ClearReveal();
            }

            // Same five-entry rule as the reveal rows; with fewer entries every stage prize
            // becomes null.
            if (data.PrizeList != null && data.PrizeList.Count() >= 5)
            {
                PrizeStage1 = data.PrizeList[0];
                PrizeStage2 = data.PrizeList[1];
                PrizeStage3 = data.PrizeList[2];
                PrizeStage4 = data.PrizeList[3];
                PrizeStage5 = data.PrizeList[4];
            }
            else
            {
                PrizeStage1 = null;
                PrizeStage2 = null;
                PrizeStage3 = null;
                PrizeStage4 = null;
                PrizeStage5 = null;
            }
        }
        #endregion

        #region Start
        /// <summary>
        /// async void command handler; the guard and IsLoading keep a second tap, a Choose or a
        /// Take from overlapping this request.
        /// </summary>
        private async void Start()
        {
            // Check IsLoading
            if (IsLoading || IsPlaying || IsInputting)
            {
                return;
            }

            IsLoading = true;
            PlayData data;

            try
            {
                // Raised before the service call, which is why the validation and general catches
                // raise EndGame to close the started sequence.
                OnStartGame();

                // call API

                await Task.Run(() =>{
                 // Runs on a worker thread: wallet refresh and Load happen only after StartGame
                 // returns, and an exception here reaches the catches below through the await.
                 data = PlayService.StartGame(InitialBet, Difficulty);
                 UpdateTotalCoins();
                 Load(data);
                 });

            }
            catch (FaultException<UserNotLoginException>)
            {
                // Login faults are caught ahead of the other service faults and handed to
                // UserNotLogin.
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // popupOnOpen is reset before the connection popup here, as in Choose and Take,
                // but not in InitPrize or LoadStatistics.
                popupOnOpen = false;
                InternetFailed(false);
            }
            catch (XmlException)
            {
                popupOnOpen = false;
                ConnectionServerError(false);
            }
            catch (FaultException<DataValidationException> exception)
            {
                // Shows the server's validation message and raises EndGame, since no play was
                // loaded.
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
                OnEndGame();

            }
            catch (Exception ex)
            {
                // Any other failure has its text sent when an ISendMailService is registered;
                // without one the error is dropped and EndGame still fires.
                var sendMailService = DependencyService.Get<ISendMailService>();

            // store send error
            if (sendMailService != null)

            {
                    sendMailService.Send(ex.ToString());
                }
                OnEndGame();
            }
            finally
            {
                // IsLoading is cleared on every path, and the bet flags are raised because a
                // failed start never reaches Load, which would otherwise refresh them.
                IsLoading = false;

                RaisePropertyChanged("CanBetUp");
                RaisePropertyChanged("CannotBetUp");
                RaisePropertyChanged("CanBetDown");
                RaisePropertyChanged("CannotBetDown");
            }
        }
        #endregion

        #region Choose
        /// <summary>
        /// Requires a running play; sets IsLoading before the request, which also blocks bet
        /// changes and navigation until finally.
        /// </summary>
        private async void Choose(string choice)
        {
            // Check IsLoading
            if (IsLoading || IsNotPlaying || IsInputting)
            {
                return;
            }
            IsLoading = true;

            try
            {
                int index;
                // Text that is not an integer does nothing except set and clear IsLoading.
                if (int.TryParse(choice, out index))
                {
                    PlayData data;

                    // call API

                        data = PlayService.Choose(index, PlayItemId);
                    // check game status
                    if (data.Status == PlayStatus.Win || data.Status == PlayStatus.Lose)
                    {
                        // A choice that ends the play plays the matching sound and awaits the
                        // matching animation event before anything is reloaded.
                        PlaySoundEffect(data.Status == PlayStatus.Win ? SoundEffectList.Correct : SoundEffectList.Incorrect);
                        await (data.Status == PlayStatus.Win ? OnCorrectChoose(index) : OnIncorrectChoose(index));

                        // Load runs before OnEndGame so that listeners see the final status and
                        // prizes; the wallet is refreshed first, as a won prize is paid.
                        UpdateTotalCoins();
                        Load(data);
                        OnEndGame();
                    }
                    else if (data.Status == PlayStatus.InProgress)
                    {
                        // The play continues, so the choice was correct: the current-level flags
                        // come from the first RevealData row before the animations run.
                        PlaySoundEffect(SoundEffectList.Correct);
                        Is1Correct = data.RevealData[0].Choice1;
                        Is2Correct = data.RevealData[0].Choice2;
                        Is3Correct = data.RevealData[0].Choice3;

                        // The sequence is: correct animation, transition out, Load with the next
                        // level's data, then transition in, each awaited in turn.
                        await OnCorrectChoose(index);

                        await OnTransitionLevelOut();

                        Load(data);

                        await OnTransitionLevelIn();
                    }
                }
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
            catch (FaultException<DataValidationException> exception)
            {
                // Unlike Start, a validation fault here does not raise EndGame, because the play
                // stays loaded.
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                // Same reporting path as Start: send the exception text if a mail service is
                // registered, otherwise drop it.
                var sendMailService = DependencyService.Get<ISendMailService>();

            // store send error
            if (sendMailService != null)

            {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                // Cleared on every path, so later taps work even after a failed choice.
                IsLoading = false;
            }
        }
        #endregion

        #region Take
        private async void Take()
        {
            //Check IsLoading
            if (IsLoading || IsNotPlaying || IsInputting)
            {
                return;
            }

            try
            {
                IsLoading = true;

                // The whole take runs on a worker thread: prize request by PlayId, wallet refresh,
                // Load, label reset and EndGame, in that order.
                await Task.Run(() =>
                {
                    PlayData data;
                    // call API
                    data = PlayService.TakePrize(PlayId);
                    UpdateTotalCoins();
                    Load(data);
                   
                    // Set after Load, which may have appended the prize total, so the button goes
                    // back to the plain take label once the prize is taken.
                    DisplayTotalPrice = Translate("Gameplay_Button_Take");
                    RaisePropertyChanged("DisplayTotalPrice");
                    OnEndGame();

                });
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
            catch (FaultException<DataValidationException> exception)
            {
                // This path uses literal popup texts and passes AgreePopupEvent, unlike the
                // translated warnings elsewhere.
                DisplayPopup("Error", exception.Detail.Message, "Okay", AgreePopupEvent);
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();

                // store send error
                if (sendMailService != null)

                {
                    // The exception text is sent only when a mail service is registered.
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                // Cleared on every path; IsLoading is set inside the try here, so an early return
                // skips both the set and the reset.
                IsLoading = false;
            }
        }
        #endregion

        #region InitPrize
        private async Task InitPrize()
        {
            // The loading dialog is shown for the whole request and hidden in finally, so it
            // closes even when the request throws.
            IUserDialogs UserDialogs = Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                UserDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                // Uses the current InitialBet and Difficulty, so the table matches whichever of
                // them was set last.
                var result = await Task.Run(() => PlayService.InitPrize(InitialBet, Difficulty));

                // Five or more entries fill stages 1 to 5 from indices 0 to 4; anything shorter or
                // null clears all five prizes.
                if (result != null && result.Count() >= 5)
                {
                    PrizeStage1 = result[0];
                    PrizeStage2 = result[1];
                    PrizeStage3 = result[2];
                    PrizeStage4 = result[3];
                    PrizeStage5 = result[4];
                }
                else
                {
                    PrizeStage1 = null;
                    PrizeStage2 = null;
                    PrizeStage3 = null;
                    PrizeStage4 = null;
                    PrizeStage5 = null;
                }
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                // Connection errors go straight to their popups; popupOnOpen is not reset on this
                // path.
                InternetFailed(false);
            }
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (FaultException<DataValidationException> exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                // Other failures are reported by mail when the service exists; the dialog is still
                // hidden by finally.
                var sendMailService = DependencyService.Get<ISendMailService>();

                // store send error
                if (sendMailService != null)

                {
                    sendMailService.Send(ex.ToString());
                }
            }
            finally
            {
                UserDialogs.HideLoading();
            }
        }
        #endregion

        #region ChangeInputInitialBet

        /// <summary>
        /// ChangeInputInitialBet
        /// </summary>
        public decimal ChangeInputInitialBet()
        {
            // Clamps the typed bet and applies it; the reveal is cleared and BetChange raised
            // first, as for the bet buttons.
            ClearReveal();
            OnBetChange();

            // Example with minimum 100, maximum 10000 and 5000 available: an empty input becomes
            // 100, and with only 50 available the warning shows and 100 is used.
            if (InputBet == null)
            {
                InputBet = minimumBet;
            }
            else if (DestinationAmount < minimumBet)
            {
                // empty your wallet  
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Campaign_NotPernitted_Label"), Translate("Popup_Button_OK"));
                InputBet = minimumBet;
            }
            else if (InputBet >= maximumBet)
            {
                // The maximum is capped by the wallet too.
                InputBet = Math.Min(maximumBet, DestinationAmount);
            }
            else if (InputBet < maximumBet && InputBet >= minimumBet)
            {
                // Within the limits the input stays unless it reaches the wallet: 3000 stays 3000,
                // 7000 becomes 5000.
                if (InputBet >= DestinationAmount)
                {
                    InputBet = DestinationAmount;
                }
            }
            else if (InputBet < DestinationAmount)
            {
                // Input below the minimum, such as 50 with 5000 available, is raised to the
                // minimum of 100.
                InputBet = minimumBet;
            }
            else {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Campaign_NotPernitted_Label"), Translate("Popup_Button_OK"));
                InputBet = minimumBet;
            }
            // Assigning InitialBet copies the value back to InputBet, resets the level and reloads
            // prizes; the accepted bet is also returned to the caller.
            InitialBet = InputBet.Value;
            return InitialBet;
            }
        #endregion

        #region LoadStatistics

        /// <summary>
        /// LoadStatistics
        /// </summary>
        /// <param name="sender"></param>
        private void LoadStatistics(object sender)
        {
            // Timer callback with an unused state argument, and called once directly from Initial;
            // runs on a thread-pool thread when the timer fires.
            try
            {
                if (StatisticsTimer != null)
                {
                    // The timer is disarmed first, so a slow request cannot overlap another run;
                    // it is re-armed in finally.
                    StopTimer();
                }
                // Requests up to recordNumber records, or 15 when the screen height gives 0 rows,
                // and passes LastQuery back to the service.
                var result = PlayStatisticsService.GetPreviousPlayStatisticsRecords(LastQuery, recordNumber > 0 ? recordNumber : 15);
                if (result.PlayStatisticsList.Count() > 0)
                {
                    // LastQuery moves forward only when records came back and the result has a
                    // value; otherwise the previous value is sent next time.
                    if (result.LastQuery.HasValue)
                    {
                        LastQuery = result.LastQuery;
                    }
                }
                // ChangeTotalPlay, ChangeTotalPrize and ChangeStatistics are async void, so their
                // animations continue after this method returns and the timer is re-armed.
                ChangeTotalPlay(result.TotalPlay);
                ChangeTotalPrize(result.TotalPrize);

                ChangeStatistics(result.PlayStatisticsList);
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
            catch (FaultException<DataValidationException> exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (Exception ex)
            {
                var sendMailService = DependencyService.Get<ISendMailService>();

                if (sendMailService != null)

                {
                    sendMailService.Send(ex.ToString());
                }
                if (StatisticsTimer != null)
                {
                    try
                    {
                        // A failed Change is swallowed; finally arms the timer again with the same
                        // five-second due time.
                        StatisticsTimer.Change(5000, Timeout.Infinite);
                    }
                    catch (Exception)
                    {

                    }

                }

            }
            finally
            {
                // The period is Timeout.Infinite, so each arming fires once; re-arming here gives
                // one run five seconds after the previous run ends.
                if (StatisticsTimer != null)
                {
                    try
                    {
                        StatisticsTimer.Change(5000, Timeout.Infinite);
                    }
                    catch (Exception)
                    {

                    }
                }
                
                else
                {
                    // CALL TiMERCALLBACK
                     StartTimer();
                }
                

            }
        }
        #endregion

        #region StartTimer

        /// <summary>
        /// StartTimer
        /// </summary>
        private void StartTimer()
        {
            // One-shot timer: LoadStatistics runs once after 5000 ms and re-arms it itself. Any
            // earlier StatisticsTimer is replaced, not disposed.
            TimerCallback TimerDelegate = new TimerCallback(LoadStatistics);
            StatisticsTimer = new Timer(TimerDelegate, null, 5000, Timeout.Infinite);

        }

        /// <summary>
        /// Restart Timer
        /// </summary>
        public void RestartTimer()
        {
            // Re-arms the existing timer for one run in five seconds; an exception from Change,
            // such as ObjectDisposedException on a disposed timer, is ignored.
            if (StatisticsTimer != null)
            {
                try
                {
                    StatisticsTimer.Change(5000, Timeout.Infinite);
                }
                catch (Exception)
                {

                }

            }
        }
        #endregion

        #region Change TotalPlay

        /// <summary>
        /// Smooth change TotalPlay
        /// </summary>
        /// <param name="NewValue"></param>
        private async void ChangeTotalPlay( int NewValue)
        {
          
            // Integer step of 1/50 of the gap, at least 1: going from 0 to 1234 gives a step of
            // 24, 51 steps reach 1224, then the remaining 10 is set directly.
            var stepDelta = (NewValue - TotalPlay) / 50;
            if (stepDelta == 0)
            {
                stepDelta = 1;
            }
            // Counts only upward: a new value equal to or below the current one leaves TotalPlay
            // unchanged.
            while (TotalPlay < NewValue)
            {
                if ((NewValue - TotalPlay) < stepDelta)
                {
                    TotalPlay = NewValue;
                }
                else
                {
                    TotalPlay = TotalPlay + stepDelta;
                }
                // With the 200 ms delay the 0-to-1234 example takes 52 ticks, about 10.4 seconds;
                // when IsPoked is true the loop finishes without waiting.
                if (!IsPoked)
                {
                    await Task.Delay(200);
                }
            }
        }

        #endregion

        #region Change TotalPrize

        /// <summary>
        /// Smooth change TotalPrize
        /// </summary>
        /// <param name="NewValue"></param>
        private async void ChangeTotalPrize(decimal NewValue)
        {
            // Decimal division gives exactly 1/50 of the gap, so a rise from 0 to 1000 takes 50
            // steps of 20 and a rise of 10 takes 50 steps of 0.2.
            decimal stepDelta = (NewValue - TotalPrizeStatistics) / 50;
            if (stepDelta == 0)
            {
                stepDelta = 1;
            }
            // Like TotalPlay, the prize counter only rises; a lower server value leaves the shown
            // total as it is.
            while (TotalPrizeStatistics < NewValue)
            {
                if ((NewValue - TotalPrizeStatistics) < stepDelta)
                {
                    TotalPrizeStatistics = NewValue;
                }
                else
                {
                    TotalPrizeStatistics = TotalPrizeStatistics + stepDelta;
                }
                // Skipping the delay when IsPoked is true applies the whole rise at once.
                if (!IsPoked)
                {
                    await Task.Delay(200);
                }
            }
        }

        #endregion

        #region Change PlayStatistics

        /// <summary>
        /// Smooth change PlayStatistics
        /// </summary>
        /// <param name="newValue"></param>

        private async void ChangeStatistics(  List<PlayStatistics> newValue)
        {
            // Spreads the inserts over about five seconds: 4 records give floor(5000 / 5) = 1000
            // ms between each.
            var delayPeriod = (int)Math.Floor(5000.0 / (newValue.Count() + 1));

            // Only finished records with an EndTime are shown; records already in
            // StatisticListTemp are skipped.
            foreach (PlayStatistics data in newValue.Where(t=>t.EndTime.HasValue))
            {
                if (CompareStatisticsVMData(data))
                {
                    continue;
                }

                // Keeps the list at recordNumber rows: with 20 allowed and 20 shown, index 19, the
                // last row, is removed before the new row goes in at index 0.
                if (StatisticList.Count() >= recordNumber)
                {
                    StatisticList.RemoveAt(recordNumber-1);
                }

                StatisticsItemViewModel newStatisticsVM = CreateStatisticsVMData(data);

                // Newest first in the view; the record is also kept in StatisticListTemp for later
                // duplicate checks.
                StatisticList.Insert(0, newStatisticsVM); //Add first
                StatisticListTemp.Add(newStatisticsVM);

                // Clear IsNotLast of Last Item;
                StatisticList[StatisticList.Count() - 1].IsNotLast = false;

                // When IsPoked is true all rows are inserted at once.
                if (!IsPoked)
                {
                    await Task.Delay(delayPeriod);
                }
            }
        }
        #endregion
        #region CompareVMData

        /// <summary>
        /// Compare with the older data
        /// </summary>
        /// <param name="data"></param>

        private bool CompareStatisticsVMData(PlayStatistics data)
        {
            // check with the older data

            if (data.IsWin)
            {
                // A win matches when every field including the prize equals a stored row's
                // TotalWin, which is how CreateStatisticsVMData stored it.
                return StatisticListTemp.Where(vm =>

           (
            data.Difficulty == vm.Difficulty &&
            data.InitialBet == vm.InitialBet &&
            data.Level == vm.Level &&
            data.Prize == vm.TotalWin &&
            data.UserName == vm.UserName &&
            data.EndTime == vm.EndTime &&
            data.IsWin == vm.IsWin
           )).Any();
            }
            else
            {
                // A loss is stored with TotalLose equal to the negated bet, so a lost 500 bet
                // matches a row whose TotalLose is -500.
                return StatisticListTemp.Where(vm =>

          (
           data.Difficulty == vm.Difficulty &&
           data.InitialBet == vm.InitialBet &&
           data.Level == vm.Level &&
           -data.InitialBet == vm.TotalLose &&
           data.UserName == vm.UserName &&
           data.EndTime == vm.EndTime &&
           data.IsWin == vm.IsWin
          )).Any();
            }



        }
        #endregion

        #region StopTimer

        /// <summary>
        /// Stops timer without redefinition of statistic timer to zero
        /// </summary>

        public void StopTimer()
        {
            // Disarms the timer without disposing it, so StatisticsTimer stays set and
            // RestartTimer or OnNavigatingTo can arm it again.
            if (StatisticsTimer != null)
            {
                try
                {
                    StatisticsTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                catch (Exception)
                {

                }
            }

        }
        #endregion

        #region ConvertToPlayStatistics

        /// <summary>
        /// Convert StatisticsItemViewModel to PlayStatistics
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private PlayStatistics ConvertToPlayStatistics(StatisticsItemViewModel item)
        {
            if (item == null)
            {
                return new PlayStatistics();
            }

            PlayStatistics result = new PlayStatistics();

            result.Difficulty = item.Difficulty;
            result.InitialBet = item.InitialBet;
            result.Level = item.Level;
            result.UserName = item.UserName;
            result.EndTime = item.EndTime;
            result.IsWin = item.IsWin;
           
            if (item.IsWin)
            {
                result.Prize = item.TotalWin.Value;
            }
            else
            {
                result.Prize = 0;
            }

            return result;
        }
        #endregion

        #region CreateStatisticsVMData

        /// <summary>
        /// Convert from PlayStatistics to StatisticsItemViewModel
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private StatisticsItemViewModel CreateStatisticsVMData(PlayStatistics item)
        {

            // Every new row starts with IsNotLast true; ChangeStatistics then sets it false on
            // whichever row is last after each insert.
            StatisticsItemViewModel result = new StatisticsItemViewModel();
            result.Difficulty = item.Difficulty;
            result.InitialBet = item.InitialBet;
            result.Level = item.Level;
            result.UserName = item.UserName;
            result.EndTime = item.EndTime;
            result.IsWin = item.IsWin;
            result.IsNotLast = true;

            // A win carries its prize in TotalWin; a loss carries the negated bet in TotalLose: a
            // 500 bet becomes -500 with TotalWin null.
            if (item.IsWin)
            {
                result.TotalWin = item.Prize;
                result.TotalLose = null;
            }
            else
            {
                result.TotalWin = null;
                result.TotalLose = -(item.InitialBet);
            }

            return result;
        }
        #endregion

        #region ClearReveal

        /// <summary>
        /// ClearReveal
        /// </summary>
        private void ClearReveal()
        {
            // stage 1
            Is1CorrectStage1 = null;
            // All fifteen stage flags go back to null, the unrevealed state; Is1Correct to
            // Is3Correct for the current level are left as they are.
            Is2CorrectStage1 = null;
            Is3CorrectStage1 = null;

            // stage 2
            Is1CorrectStage2 = null;
            Is2CorrectStage2 = null;
            Is3CorrectStage2 = null;
            // stage 3
            Is1CorrectStage3 = null;
            Is2CorrectStage3 = null;
            Is3CorrectStage3 = null;
            // stage 4
            Is1CorrectStage4 = null;
            Is2CorrectStage4 = null;
            Is3CorrectStage4 = null;
            // stage 5
            Is1CorrectStage5 = null;
            Is2CorrectStage5 = null;
            Is3CorrectStage5 = null;
        }
        #endregion

        #region ChangeScrollList

        /// <summary>
        /// ScrollList
        /// </summary>
        private async void ChangeScrollList()
        { 
            try
            {
                // Messages are fetched on a worker thread, and only their Message texts are kept,
                // in the order the service returns them.
                await Task.Run(() =>
               {
                   IList<PromotionMessageData> result = PromotionMessageService.GetAllActiveMessage();

                   // The whole list is replaced at once, which is what triggers the ScrollList
                   // change notification.
                   ScrollList = result.Select(t => t.Message).ToList();
               });
            }
            catch (FaultException<DataValidationException> exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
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
                // Failures other than the known faults are reported by mail when the service is
                // registered; ScrollList keeps its previous content.
                var sendMailService = DependencyService.Get<ISendMailService>();

                // store send error
                if (sendMailService != null)

                {
                    sendMailService.Send(ex.ToString());
                }
            }
        }
        #endregion

        #region OnNavigatedTo

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Music and the base handler run before the pending-play check, so they happen even if
            // the request fails.
            PlayBackgroundMusic(BackgroundMusicList.FarmFamily);
            base.OnNavigatedTo(parameters);
            try
            {
                // A pending play is looked up on a worker thread; a non-null result is restored
                // through Load, with its own prizes and reveal data.
                PlayData data = await Task.Run(() => { return PlayService.CheckGamePending(); });

                if (data != null)
                {
                    Load(data);
                }
                else
                {
                    // No pending play: level 1 and an empty PlayId put the view in the not-playing
                    // state.
                    Level = 1;
                    PlayId = Guid.Empty;

                    // Difficulty and bet are set through Poke, and the prize table is loaded once
                    // by the awaited InitPrize below, after both values are in place.
                    Poke(() =>
                    {
                        Difficulty = DifficultyType.Easy;
                    });
                    Poke(() =>
                    {
                        InitialBet = minimumBet;
                    });
                    await InitPrize();
                    // Clears the grid after the prize load, so leftovers from an earlier play are
                    // not shown.
                    ClearReveal();
                }

            }          
            catch (FaultException<DataValidationException> exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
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
                // Any other failure is reported by mail when a mail service is registered.
                var sendMailService = DependencyService.Get<ISendMailService>();

                // store send error
                if (sendMailService != null)

                {
                    sendMailService.Send(ex.ToString());
                }
            }
        }
        #endregion

        #region OnNavigatingTo
        // Note  : cannot start async in onnavigatedto > call timer in onnavigagingto instead
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // launch timer if is null 
            if (StatisticsTimer == null)
            {
                // Creates the one-shot timer on the first visit; on later visits the existing
                // timer is re-armed instead of creating another.
                StartTimer();
            }
            else if (StatisticsTimer != null)
            {
                RestartTimer();
            }
            base.OnNavigatingTo(parameters);
        }
        #endregion

        #region OnNavigatedFrom
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Polling is disarmed while the page is not shown; the timer object is kept for
            // re-arming on return.
            base.OnNavigatedFrom(parameters);
            if (StatisticsTimer != null)
            {
                StopTimer();
            }
        }
        #endregion

        #region Navigate - override
        /// <summary>
        /// Override
        /// Navigate
        /// </summary>
        /// <param name="name"></param>
        public override void Navigate(string name)
        {
            // Navigation requests are dropped, not queued, while a game or prize request is
            // running.
            if (IsLoading)
                return;
            base.Navigate(name);
        }
        #endregion

        #region NavigateWithParams - override
        /// <summary>
        /// Navigate With Params
        /// </summary>
        /// <param name="name"></param>
        /// <param name="navigationParams"></param>
        public override void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            // Same IsLoading check as Navigate, for navigation with parameters.
            if (IsLoading)
                return;
            base.NavigateWithParams(name, navigationParams);
        }
        #endregion

        #region NavigateToBackPage - override
        /// <summary>
        /// Navigate To Back Page
        /// </summary>
        public override void NavigateToBackPage()
        {
            // Back navigation is also ignored while a request is running.
            if (IsLoading)
                return;
            base.NavigateToBackPage();
        }
        #endregion

       

        #endregion
        #endregion

        #region Method

        #region Initial

        /// <summary>
        /// Initial
        /// </summary>
        public void Initial()
        {
            // Services are resolved first because the commands and the loads started below use
            // them.
            PlayService = Container.Resolve<IPlayService>();
            PlayStatisticsService = Container.Resolve<IPlayStatisticsService>();
            PromotionMessageService = Container.Resolve<IPromotionMessageService>();

            StatisticList = new ObservableCollection<StatisticsItemViewModel>();
            StatisticListTemp = new ObservableCollection<StatisticsItemViewModel>();

            ScrollList = new List<string>();
            // Each command wraps a private handler; StartCommand goes through ButtonTapped, which
            // picks Start or Take.
            SetDifficultyCommand = new DelegateCommand<string>(SetDifficulty);
            BetUpCommand = new DelegateCommand(BetUp);
            BetDownCommand = new DelegateCommand(BetDown);
            StartCommand = new DelegateCommand(ButtonTapped);
            ChooseCommand = new DelegateCommand<string>(Choose);

            long outMaximumBet;
            // long.TryParse sets the out value to 0 on failure, so a non-numeric MaximumBet or
            // MinimumBet setting gives a limit of 0.
            long.TryParse(Container.Resolve<string>("MaximumBet"), out outMaximumBet);
            maximumBet = outMaximumBet;

            long outMinimumBet;
            long.TryParse(Container.Resolve<string>("MinimumBet"), out outMinimumBet);
            minimumBet = outMinimumBet;
            // Must be resolved before anything reads CanPlay, CanBetUp or the bet commands.
            betCalculator = Container.Resolve<BetCalculator>("BetCalculator");
            // Runs after the services and lists are created, because LoadStatistics uses both.
            // Poke makes the counters jump straight to their values on the first load.
            // LoadStatistics starts the timer (StatisticsTimer is still null here).
            Poke(() =>
            {
                LoadStatistics(null);
            });
           
            // async void and not awaited: the constructor returns before the promotion messages
            // arrive.
            ChangeScrollList();
        }

        #endregion



        #endregion
    }

}
