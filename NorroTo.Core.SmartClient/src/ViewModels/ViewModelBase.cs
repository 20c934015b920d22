/*
 * Base class for the app's view models, built on Prism navigation and a Unity container. The
 * constructor resolves services, creates the single Shared state object in the container on first
 * use, and wires the commands. Navigating to a page that is not a popup refreshes the header and
 * then awaits the TransitionIn handlers one by one, and every navigation away awaits TransitionOut
 * first. Popups are resolved from the container by name, autowired and pushed on the popup stack,
 * and their view models get the navigation callbacks by hand. LoadPin must register the PIN values
 * before StartSecurityPin reads them.
 */
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Event;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Core.SmartClient.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Unity;
using VeldeLin.Core;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Base of every view model: navigation, popups (navigated by their registered name, like
    /// pages), the header's coins and unread count, music, the PIN lock and the standard error
    /// popups.
    /// </summary>
    public class ViewModelBase : BindableBase, INavigationAware
    {
        /// <summary>
        /// Used for all page moves; popups go through PopupNavigation instead.
        /// </summary>
        protected INavigationService _navigationService;
        /// <summary>
        /// Looks up translated texts in the resource file chosen by the base name and assembly each
        /// subclass passes in.
        /// </summary>
        readonly ResourceManager resourceManager;
        /// <summary>
        /// When true, OnNavigatedTo skips the header refresh.
        /// </summary>
        readonly bool isPopup;
        protected bool popupOnOpen;

        // Shared by every view model of the app (one per container): one PIN popup and one
        // not-logged-in popup at a time.
        sealed class Shared
        {
            /// <summary>
            /// Token of the single InActiveEvent subscription; it is null while none is registered.
            /// </summary>
            public SubscriptionToken InActiveToken;
            /// <summary>
            /// Each flag is set before its popup opens and is checked first, so a second request
            /// made while the flag is up does nothing.
            /// </summary>
            public bool IsOpenedPinPopup, IsUserNotLogin;
        }
        /// <summary>
        /// This is the same object for every view model built from this container, so the flags and
        /// the token are shared.
        /// </summary>
        readonly Shared shared;
        /// <summary>
        /// Static, so the last music played is remembered across all view models for
        /// ResumeBackgroundMusic.
        /// </summary>
        static BackgroundMusicList currentMusic = BackgroundMusicList.NorroToTheme;

        /// <summary>
        /// Handlers each return a task, and RaiseTransition awaits them in order, so the animations
        /// run one after another.
        /// </summary>
        public event Func<object, EventArgs, Task> TransitionIn;
        public event Func<object, EventArgs, Task> TransitionOut;

        public IUnityContainer Container { get; set; }
        public INavigation Navigation { get; set; }
        public bool IsMainPage { get; set; }
        public IUserProfileService UserProfileService { get; set; }
        public AsyncEvent<EventArgs> AgreePopupEvent { get; set; }
        public AsyncEvent<EventArgs> CancelPopupEvent { get; set; }

        public DelegateCommand<string> NavigateCommand { get; set; }
        public DelegateCommand NavigateToBackPageCommand { get; set; }
        public DelegateCommand ClosePopupCommand { get; set; }
        public DelegateCommand<string> OpenPopupCommand { get; set; }
        public DelegateCommand<string> OpenCreatePinCommand { get; set; }
        public DelegateCommand ExitApplicationCommand { get; set; }

        /// <summary>
        /// IUserProfileService must already be registered in the container, because it is resolved
        /// here.
        /// </summary>
        public ViewModelBase(INavigationService navigationService, IUnityContainer container, string resourceBaseName, Assembly assembly, bool isPopup = false)
        {
            _navigationService = navigationService;
            Container = container;
            this.isPopup = isPopup;
            resourceManager = new ResourceManager(resourceBaseName, assembly);
            UserProfileService = container.Resolve<IUserProfileService>();
            // Check then register: the first view model creates the Shared instance, and later
            // ones reuse it.
            if (!container.IsRegistered<Shared>())
                container.RegisterInstance(new Shared());
            shared = container.Resolve<Shared>();

            NavigateCommand = new DelegateCommand<string>(Navigate);
            NavigateToBackPageCommand = new DelegateCommand(NavigateToBackPage);
            ClosePopupCommand = new DelegateCommand(ClosePopupForCommand);
            // Opens the named popup with empty parameters.
            OpenPopupCommand = new DelegateCommand<string>(name => OpenMessagePopup(name, new NavigationParameters()));
            // The create-PIN popup opened from the auto-PIN switch hands the switch state back.
            OpenCreatePinCommand = new DelegateCommand<string>(name => OpenMessagePopup(name, new NavigationParameters { { "EnabledPinButton", true }, { "FromSetEnablePin", true } }));
            ExitApplicationCommand = new DelegateCommand(ExitApplication);
            // This is a virtual call from the constructor, so an override runs before the
            // subclass's own constructor body.
            SetLocalLanguage();
        }

        #region Header

        decimal totalCoins;
        public decimal TotalCoins
        {
            get { return totalCoins; }
            set { totalCoins = value; RaisePropertyChanged(nameof(TotalCoins)); }
        }

        /// <summary>
        /// The balance last read from the server; bets are bounded by it.
        /// </summary>
        public decimal DestinationAmount { get; set; }

        string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; RaisePropertyChanged(nameof(UserName)); }
        }

        bool hasUnreadMsg;
        public bool HasUnreadMsg
        {
            get { return hasUnreadMsg; }
            set { hasUnreadMsg = value; RaisePropertyChanged(nameof(HasUnreadMsg)); }
        }

        // Shows the header's menu icon (the name is the binding's).
        bool hideMenu = true;
        public bool HideMenu
        {
            get { return hideMenu; }
            set { hideMenu = value; RaisePropertyChanged(nameof(HideMenu)); }
        }

        bool isGamePlay;
        public bool IsGamePlay
        {
            get { return isGamePlay; }
            // Also raises IsNotGamePlay, because that property is derived and has no setter of its
            // own.
            set { isGamePlay = value; RaisePropertyChanged(nameof(IsGamePlay)); RaisePropertyChanged(nameof(IsNotGamePlay)); }
        }
        public bool IsNotGamePlay => !IsGamePlay;

        /// <summary>
        /// Formatted from the device clock on each read, as day/month/four-digit year. UpdateMenu
        /// raises a change for both properties so bindings read them again.
        /// </summary>
        public string DisplayCurrentDate => DateTime.Now.ToString("dd/MM/yyyy");
        /// <summary>
        /// Hours in 24-hour form and minutes.
        /// </summary>
        public string DisplayCurrentTime => DateTime.Now.ToString("HH:mm");

        /// <summary>
        /// Reads and writes the Shared object, so a change is seen by every view model.
        /// </summary>
        public bool IsOpenedPinPopup
        {
            get { return shared.IsOpenedPinPopup; }
            set { shared.IsOpenedPinPopup = value; }
        }

        public bool IsUserNotLogin
        {
            get { return shared.IsUserNotLogin; }
            set { shared.IsUserNotLogin = value; }
        }

        /// <summary>
        /// The setter is private, so only Poke changes this flag.
        /// </summary>
        public bool IsPoked { get; private set; }

        /// <summary>
        /// Runs the action with IsPoked set, so it can tell a "load more" from a fresh load.
        /// </summary>
        public void Poke(Action action)
        {
            // The finally block clears the flag even when the action throws, so a failed call does
            // not leave later loads marked as poked.
            IsPoked = true;
            try { action(); }
            finally { IsPoked = false; }
        }

        /// <summary>
        /// Refreshes the header. Coins and the unread count are skipped until a UserProfile is
        /// registered in the container.
        /// </summary>
        public virtual void UpdateMenu()
        {
            RaisePropertyChanged(nameof(DisplayCurrentDate));
            RaisePropertyChanged(nameof(DisplayCurrentTime));
            if (!Container.IsRegistered<UserProfile>())
                return;
            // Both calls are async void and not awaited, so UpdateMenu returns while they are
            // still running.
            UpdateTotalCoins();
            GetCount();
        }

        protected virtual void SetLocalLanguage()
        {
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. Exceptions raised inside are caught
        /// and mailed, not passed on.
        /// </summary>
        public virtual async void UpdateTotalCoins()
        {
            try
            {
                // Read at once: the bet bounds (CanBetUp, ChangeInputInitialBet) use it right after.
                var coins = UserProfileService.GetTotalCoins();
                DestinationAmount = coins;
                // The profile is read on a worker thread. TotalCoins is set only after that read
                // finishes, so the header shows the coins and the name together.
                var profile = await Task.Run(() => UserProfileService.GetCurrentProfile());
                TotalCoins = coins;
                UserName = profile.PlayerName;
            }
            catch (Exception ex)
            {
                // The report is dropped when no mail service is registered.
                DependencyService.Get<ISendMailService>()?.Send(ex.ToString());
            }
        }

        /// <summary>
        /// Reads the unread message count for the header's envelope.
        /// </summary>
        public async void GetCount()
        {
            // Any failure, whether in resolving or in the service call, is mailed, and
            // HasUnreadMsg keeps its last value.
            try
            {
                var userCode = Container.Resolve<UserProfile>().UserCode;
                var service = Container.Resolve<IMessageCenterService>();
                // True for any count above zero; the count itself is not kept.
                HasUnreadMsg = await Task.Run(() => service.CountUnread(userCode)) > 0;
            }
            catch (Exception ex)
            {
                DependencyService.Get<ISendMailService>()?.Send(ex.ToString());
            }
        }

        #endregion

        public string Translate(string key)
        {
            // A missing key returns the key itself, so an untranslated text shows its key instead
            // of nothing.
            return resourceManager.GetString(key) ?? key;
        }

        #region Navigation

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// An override that does not call the base loses both the header refresh and the
        /// TransitionIn animations.
        /// </summary>
        public virtual async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (!isPopup)
                UpdateMenu();
            await RaiseTransition(TransitionIn);
        }

        /// <summary>
        /// Awaits each handler of the multicast delegate in turn. Invoking the delegate directly
        /// would start them all and return only the last task.
        /// </summary>
        async Task RaiseTransition(Func<object, EventArgs, Task> transition)
        {
            if (transition == null)
                return;
            foreach (Func<object, EventArgs, Task> handler in transition.GetInvocationList())
                await handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Waits for the out transition before navigating, so the animations finish first. name is
        /// a Prism navigation path.
        /// </summary>
        public virtual async void Navigate(string name)
        {
            await RaiseTransition(TransitionOut);
            await _navigationService.NavigateAsync(name);
        }

        public virtual async void NavigateWithParams(string name, NavigationParameters navigationParams)
        {
            await RaiseTransition(TransitionOut);
            await _navigationService.NavigateAsync(name, navigationParams);
        }

        public virtual async void NavigateToBackPage()
        {
            await GoBackPage();
        }

        public async Task GoBackPage(NavigationParameters navigationParameters = null)
        {
            await RaiseTransition(TransitionOut);
            await _navigationService.GoBackAsync(navigationParameters);
        }

        #endregion

        #region Popups

        /// <summary>
        /// Opens the popup page registered under the name, with its own view model.
        /// </summary>
        public async Task OpenMessagePopup(string name, NavigationParameters parameters)
        {
            // A view model of an application that has ended (its timers may still run) shows nothing.
            if (!(Application.Current is Prism.Unity.PrismApplication app) || Prism.Unity.PrismIocExtensions.GetContainer(app.Container) != Container)
                return;
            // Resolved as object by its registration name. The cast throws if that name does not
            // give a PopupPage.
            var page = (PopupPage)Container.Resolve<object>(name);
            // Autowiring sets the page's BindingContext to its view model, which the next lines
            // then call.
            ViewModelLocator.SetAutowireViewModel(page, true);
            (page.BindingContext as INavigatingAware)?.OnNavigatingTo(parameters);
            // OnNavigatingTo runs before the push and OnNavigatedTo after it.
            await PopupNavigation.Instance.PushAsync(page);
            (page.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Closes the top popup; what is under it is navigated back to with the parameters the
        /// popup's view model leaves.
        /// </summary>
        public async Task ClosePopup()
        {
            // With an empty stack there is nothing to close, and no view model is notified.
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
                return;
            var popup = stack.Last();
            // The parameters are marked as a back navigation through Prism's internal interface,
            // so view models can tell this call from a forward visit.
            var parameters = new NavigationParameters();
            ((INavigationParametersInternal)parameters).Add("__NavigationMode", NavigationMode.Back);
            (popup.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
            await PopupNavigation.Instance.RemovePageAsync(popup);
            // Picks the new top of the stack, or, when the stack reads empty, the page found under
            // the master and navigation wrappers.
            var below = stack.Count > 0 ? stack.Last() : CurrentPage();
            (below?.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// An async void wrapper so the command can run the awaitable ClosePopup.
        /// </summary>
        protected async void ClosePopupForCommand()
        {
            await ClosePopup();
        }

        /// <summary>
        /// Unwraps pages until a plain one is reached. For example, a MasterDetailPage whose Detail
        /// is a NavigationPage showing page P returns P. Returns null when there is no main page.
        /// </summary>
        static Page CurrentPage()
        {
            Page page = Application.Current?.MainPage;
            while (true)
            {
                if (page is MasterDetailPage master) page = master.Detail;
                else if (page is NavigationPage navigation) page = navigation.CurrentPage;
                else return page;
            }
        }

        /// <summary>
        /// The single-button form: the cancel text is null.
        /// </summary>
        public Task DisplayPopup(string topic, string detail, string agreeButtonText, AsyncEvent<EventArgs> agreeEvent = null)
        {
            return DisplayPopup(topic, detail, agreeButtonText, null, agreeEvent);
        }

        /// <summary>
        /// The alert popup: one button, or two when a cancel text is given.
        /// </summary>
        public async Task DisplayPopup(string topic, string detail, string agreeButtonText, string cancelButtonText,
            AsyncEvent<EventArgs> agreeEvent = null, AsyncEvent<EventArgs> cancelEvent = null, object parameters = null)
        {
            // Every key is sent, even when its value is null.
            var p = new NavigationParameters
            {
                { "Topic", topic },
                { "Detail", detail },
                { "AgreeButton_Text", agreeButtonText },
                { "CancelButton_Text", cancelButtonText },
                { "AgreeButton_Event", agreeEvent },
                { "CancelButton_Event", cancelEvent },
                { "Parameters", parameters }
            };
            await OpenMessagePopup("SgAlertPopup", p);
        }

        /// <summary>
        /// Shows the not-logged-in warning at most once while the shared flag stays set. OK
        /// navigates to the absolute /Login path, which resets the navigation stack.
        /// </summary>
        public void UserNotLogin()
        {
            if (IsUserNotLogin)
                return;
            IsUserNotLogin = true;
            AsyncEvent<EventArgs> toLogin = null;
            toLogin += async (sender, e) => await _navigationService.NavigateAsync("/Login");
            // Not awaited: the popup opens in the background and the method returns at once.
            DisplayPopup(Translate("Popup_Label_Warning"), Translate("User_Not_Login_Excecption"), Translate("Popup_Button_OK"), toLogin);
        }

        /// <summary>
        /// isLogin picks the login screen's wording for the message.
        /// </summary>
        public Task InternetFailed(bool isLogin = false)
        {
            return DisplayPopup(Translate("Popup_Label_Error"),
                Translate(isLogin ? "Popup_Login_InternetConnectionSignalError_Label" : "Popup_InternetConnectionSignalError_Label"),
                Translate("Popup_Button_OK"));
        }

        public Task ConnectionServerError(bool isLogin = false)
        {
            return DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_SecuritySelect_ProblemConnectServer_Label"), Translate("Popup_Button_OK"));
        }

        /// <summary>
        /// The back key: asks, then closes the application.
        /// </summary>
        public void ExitApplication()
        {
            // The handler asks the platform service to close the application and returns a
            // completed task, because that call is synchronous.
            AsyncEvent<EventArgs> close = null;
            close += (sender, e) =>
            {
                DependencyService.Get<ICloseApplication>().Close();
                return Task.CompletedTask;
            };
            // Two buttons are shown, and only OK has an event attached.
            DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Logout_Message"), Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel"), close);
        }

        #endregion

        #region Security PIN

        /// <summary>
        /// Reads the user's PIN (as stored, MD5) and whether the auto PIN lock is on. Both are read
        /// by the time it returns (the login reads them right after calling it without awaiting);
        /// an awaiting caller resumes later (the PIN pad closes before "saved" shows).
        /// </summary>
        public async Task LoadPin()
        {
            // These reads run synchronously on the caller's thread, so both values are in the
            // container before the first await.
            var userCode = Container.Resolve<UserProfile>().UserCode;
            var pin = UserProfileService.GetPin();
            var user = UserProfileService.GetUser(userCode);
            // Stored as named instances, and registering again replaces the earlier value. A null
            // PIN becomes an empty string, which StartSecurityPin treats as no PIN.
            Container.RegisterInstance(typeof(string), "Pin", pin ?? string.Empty);
            // False when no user record is found.
            Container.RegisterInstance(typeof(bool), "IsEnablePin", user != null && user.IsEnablePin);
            // Makes an awaiting caller resume later, after the registrations are done.
            await Task.Yield();
        }

        /// <summary>
        /// Starts the inactivity timer when the user has a PIN and the auto PIN lock on.
        /// </summary>
        public Task StartSecurityPin()
        {
            // Needs LoadPin to have registered both named values first.
            if (Container.Resolve<bool>("IsEnablePin") && !string.IsNullOrEmpty(Container.Resolve<string>("Pin")))
            {
                var securityPinService = DependencyService.Get<ISecurityPinService>();
                // The timer is created and then reset each time this branch runs.
                securityPinService.CreateTimer();
                securityPinService.ResetTimer();
                // Subscribes once per container; later calls find the token already set and do
                // nothing.
                RegisterPopupEvent();
            }
            return Task.CompletedTask;
        }

        public void RegisterPopupEvent()
        {
            // keepSubscriberReferenceAlive holds the registering view model strongly, so its
            // handler keeps running until UnRegisterPopupEvent, even after that view model's page
            // is gone.
            if (shared.InActiveToken == null)
                shared.InActiveToken = Container.Resolve<IEventAggregator>().GetEvent<InActiveEvent>()
                    .Subscribe(OnInActive, ThreadOption.UIThread, keepSubscriberReferenceAlive: true);
        }

        public void UnRegisterPopupEvent()
        {
            if (shared.InActiveToken != null)
                Container.Resolve<IEventAggregator>().GetEvent<InActiveEvent>().Unsubscribe(shared.InActiveToken);
            // The token is cleared even when it was already null, so a later RegisterPopupEvent
            // subscribes again.
            shared.InActiveToken = null;
        }

        /// <summary>
        /// Runs on the UI thread. It ignores false, and ignores repeats while the PIN popup flag is
        /// set.
        /// </summary>
        async void OnInActive(bool inActive)
        {
            if (!inActive || IsOpenedPinPopup)
                return;
            // Set before the await, so a second event that arrives during the push opens nothing.
            IsOpenedPinPopup = true;
            await OpenMessagePopup("PasswordPopup_2", new NavigationParameters());
        }

        public Task<SendEmailResult> SendRecoveryMail()
        {
            // The recovery call runs on a worker thread.
            return Task.Run(() => UserProfileService.RecoveryPin());
        }

        #endregion

        #region Sound

        /// <summary>
        /// Resolved on each use, so a Settings instance registered later is picked up.
        /// </summary>
        Settings CurrentSettings => Container.Resolve<Settings>("Settings");

        public void PlayBackgroundMusic(BackgroundMusicList music = BackgroundMusicList.NorroToTheme)
        {
            // Stored before playing, so ResumeBackgroundMusic replays the last choice even when no
            // player service is registered.
            currentMusic = music;
            DependencyService.Get<IPlayBackgroundMusic>()?.Play(music, CurrentSettings.BGMSetting);
        }

        public void StopBackgroundMusic()
        {
            DependencyService.Get<IPlayBackgroundMusic>()?.Stop();
        }

        public void ResumeBackgroundMusic()
        {
            PlayBackgroundMusic(currentMusic);
        }

        public void PlaySoundEffect(SoundEffectList soundEffect)
        {
            DependencyService.Get<IPlaySoundEffect>()?.Play(soundEffect, CurrentSettings.SFXSetting);
        }

        #endregion
    }
}
