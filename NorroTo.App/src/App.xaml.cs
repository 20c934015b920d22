/*
 * Sets up and drives the Prism application. RegisterTypes fills the Unity container with the base
 * URL, a large-message SOAP HTTP binding, the stored user settings, the screen size, the service
 * clients and the named navigation routes. OnInitialized then pulls server configuration into the
 * same container and builds a BetCalculator from it. Most other methods start from
 * Application.Current.MainPage, walk down a MainPage flyout to its NavigationPage detail and the
 * current DefaultPage, and act on that page's ViewModelBase to pause or resume music, refresh
 * coins or navigate. Notifications and app links go through the Login page or a login check before
 * navigating.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using NorroTo.App.Views;
using Unity;
using System.Linq;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.AppServiceContract;
using Unity.Lifetime;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Views;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Core.SmartClient.Xf.Libs;
using Prism.Events;
using NorroTo.Core.SmartClient.Event;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Fs.SmartClient.Client;
using NorroTo.Core.ServiceClient;
using NorroTo.Core.SmartClient.Xf.Popup;
using NorroTo.Lf.AppServiceContract;
using NorroTo.Lf.ServiceClient;
using VeldeLin.Core.AppServiceContract;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc.AppServiceContract;

namespace NorroTo.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// User settings read from the platform settings service in RegisterTypes and also
        /// registered in the container under "Settings".
        /// </summary>
        Settings settings;
        NorroTo.Core.SmartClient.Services.IPlaySoundEffect playSoundEffect;
        NorroTo.Core.SmartClient.Services.IPlayBackgroundMusic playBackgroundMusic;
        /// <summary>
        /// Unity container captured in RegisterTypes. InitialConfigurations and
        /// OnAppLinkRequestReceived use it later, so both depend on RegisterTypes having run first.
        /// </summary>
        IUnityContainer container;
        public EventHandler OnStartPinTimer;
        public EventHandler OnStopPinTimer;
        /// <summary>
        /// Must be set before RegisterTypes runs. Their values are copied into the container there,
        /// so later changes are not seen by anything that resolves "ScreenWidth" or "ScreenHeight".
        /// </summary>
        public static int _ScreenHeight { get; set; }
        public static int _ScreenWidth { get; set; }

        /// <summary>
        /// Re-entry guard for OnSettingsPressed. It stays raised while that handler runs, including
        /// its half-second wait after navigating.
        /// </summary>
        public static bool isSettingPage { get; set; }
        /// <summary>
        /// Same re-entry guard, used by OnMessageAlertPressed.
        /// </summary>
        public static bool isMessageCenterPage { get; set; }


        /// <summary>
        /// The optional platform initializer is handed to PrismApplication so each platform project
        /// can register its own types alongside RegisterTypes.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer) { }

        /// <summary>
        /// The server's address comes from the NORROTO_BASE_URL setting of the environment.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            container = containerRegistry.GetContainer();
            // Quotas are raised to int.MaxValue so large string or array content in replies is not
            // rejected by the XML reader.
            var quotas = new System.Xml.XmlDictionaryReaderQuotas { MaxStringContentLength = int.MaxValue, MaxArrayLength = int.MaxValue };
            container.RegisterInstance(typeof(string), "BaseUrl", Environment.GetEnvironmentVariable("NORROTO_BASE_URL"));
            // The binding accepts replies of up to 64 * 1024 * 1024 = 67,108,864 bytes, and
            // clients can resolve it by the name "BaseBinding".
            container.RegisterInstance(typeof(System.ServiceModel.Channels.Binding), "BaseBinding", new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024, ReaderQuotas = quotas });
            container.RegisterSingleton<MessageHeaderInserterBehavior>();
            // Read once here, kept in the field and registered by name. The next line needs it to
            // pick the culture before any page is built.
            container.RegisterInstance(typeof(Settings), "Settings", settings = DependencyService.Get<IManageSettingService>().Read());
            // The null-conditional call skips setting the culture on a platform that registers no
            // language service.
            DependencyService.Get<ILanguageService>()?.SetCulture(settings.LangSetting);
            container.RegisterInstance(typeof(int), "ScreenWidth", _ScreenWidth);
            container.RegisterInstance(typeof(int), "ScreenHeight", _ScreenHeight);
            // PIN checking starts registered as off.
            container.RegisterInstance(typeof(bool), "IsEnablePin", false);
            // RegisterType with no lifetime manager gives Unity's transient default, so every
            // resolve of these interfaces builds a new client.
            container.RegisterType<IAuthenicationService, AuthenicationService>();

            container.RegisterType<ISgConfigurationService, SgConfigurationServiceClient>();
            container.RegisterType<IFormAuthenticationService, FormAuthenticationServiceClient>();
            container.RegisterType<IFacebookAuthenticationService, FacebookAuthenticationServiceClient>();
            container.RegisterType<IUserProfileService, UserProfileServiceClient>();
            container.RegisterType<IPromotionMessageService, PromotionMessageServiceClient>();
            container.RegisterType<IMessageCenterService, MessageCenterServiceClient>();
            container.RegisterType<IProductGroupService, ProductGroupServiceClient>();
            container.RegisterType<IShoppingCartViewService, ShoppingCartViewServiceClient>();
            container.RegisterType<IShoppingCartService, ShoppingCartServiceClient>();
            container.RegisterType<IBusinessEntityAddressService, BusinessEntityAddressServiceClient>();
            container.RegisterType<IScTransactionService, ScTransactionServiceClient>();
            container.RegisterType<IDepositService, DepositServiceClient>();
            container.RegisterType<IBankService, BankServiceClient>();
            container.RegisterType<ICampaignService, CampaignServiceClient>();
            container.RegisterType<IPlayService, PlayServiceClient>();
            container.RegisterType<IPlayStatisticsService, PlayStatisticsServiceClient>();

            // Each string is the route name used in NavigateAsync URIs, such as "/Login" in
            // GoFirstPage or "MessageCenter" in OnMessageAlertPressed. A page must be registered
            // here to be reachable by that name.
            containerRegistry.RegisterForNavigation<MainPage>("Main");
            containerRegistry.RegisterForNavigation<NavigationPage>("Navigation");
            containerRegistry.RegisterForNavigation<LoginPage, LoginViewModel>("Login");
            containerRegistry.RegisterForNavigation<GameSelectPage, GameSelectViewModel>("GameSelect");
            containerRegistry.RegisterForNavigation<SecuritySelectPage, SecuritySelectViewModel>("SecuritySelect");
            containerRegistry.RegisterForNavigation<SgAlertPopup, SgAlertPopupViewModel>("SgAlertPopup");
            containerRegistry.RegisterForNavigation<DepositPage, DepositViewModel>("Deposit");
            containerRegistry.RegisterForNavigation<CreateBankAccountPage, CreateBankAccountViewModel>("CreateBankAccount");
            containerRegistry.RegisterForNavigation<BankTransferDetailPage, BankTransferDetailViewModel>("BankTransferDetail");
            containerRegistry.RegisterForNavigation<BankTransferHistoryPage, BankTransferHistoryViewModel>("BankTransferHistory");
            containerRegistry.RegisterForNavigation<BankTransferConfirmationPage, BankTransferConfirmationViewModel>("BankTransferConfirmation");
            containerRegistry.RegisterForNavigation<MessageCenterPage, MessageCenterViewModel>("MessageCenter");
            // This popup is bound to MessageCenterListViewModel, not to a view model named after
            // the popup.
            containerRegistry.RegisterForNavigation<MessageDetailPopup, MessageCenterListViewModel>("MessageDetail");
            containerRegistry.RegisterForNavigation<SettingPage, SettingViewModel>("Setting");
            containerRegistry.RegisterForNavigation<TermsAndConditionsPage, TermsAndConditionsViewModel>("TermsAndConditions");
            containerRegistry.RegisterForNavigation<WatchAdsPage, WatchAdsViewModel>("WatchAds");
            containerRegistry.RegisterForNavigation<EmailPopup, SecurityEmailViewModel>("EmailPopup");
            containerRegistry.RegisterForNavigation<PasswordPopup, SecurityPasswordViewModel>("PasswordPopup");
            // PasswordPopup and PasswordPopup_2 are separate routes that share the
            // SecurityPasswordViewModel type.
            containerRegistry.RegisterForNavigation<PasswordPopup_2, SecurityPasswordViewModel>("PasswordPopup_2");
            containerRegistry.RegisterForNavigation<ProfilePage, ProfileViewModel>("Profile");
            // These four pages and their view models come from the NorroTo.Lf namespaces and are
            // named in full.
            containerRegistry.RegisterForNavigation<NorroTo.Lf.SmartClient.Xf.Views.GamePlayPage, NorroTo.Lf.SmartClient.ViewModels.GamePlayViewModel>("GamePlay");
            containerRegistry.RegisterForNavigation<NorroTo.Lf.SmartClient.Xf.Views.GamePlayForCampaignPage, NorroTo.Lf.SmartClient.ViewModels.GamePlayForCampaignViewModel>("GamePlayForCampaign");
            containerRegistry.RegisterForNavigation<NorroTo.Lf.SmartClient.Xf.Views.CampaignPage, NorroTo.Lf.SmartClient.ViewModels.CampaignViewModel>("Campaign");
            containerRegistry.RegisterForNavigation<NorroTo.Lf.SmartClient.Xf.Views.StatisticsPage, NorroTo.Lf.SmartClient.ViewModels.StatisticsViewModel>("Statistics");
            containerRegistry.RegisterForNavigation<ProductDetailPage, ProductDetailViewModel>("ProductDetail");
            containerRegistry.RegisterForNavigation<ProductListingPage, ProductListingViewModel>("ProductListing");
            containerRegistry.RegisterForNavigation<MyCartPage, MyCartViewModel>("MyCart");
            containerRegistry.RegisterForNavigation<MyCartConfirmationPage, MyCartConfirmationViewModel>("MyCartConfirmation");
            containerRegistry.RegisterForNavigation<ProfileAddressPage, ProfileAddressViewModel>("ProfileAddress");
            containerRegistry.RegisterForNavigation<DeliveryTrackingPage, DeliveryTrackingViewModel>("DeliveryTracking");
            containerRegistry.RegisterForNavigation<HistoryPage, HistoryViewModel>("History");
        }

        /// <summary>
        /// Prism calls this after RegisterTypes, so the container field is set by the time
        /// InitialConfigurations reads from it.
        /// </summary>
        protected override void OnInitialized()
        {
            InitializeComponent();
            // Calls the configuration service synchronously, so startup waits for the server reply
            // before this method continues.
            InitialConfigurations();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        public void GoFirstPage()
        {
            // The leading slash makes this an absolute navigation, which replaces the whole page
            // stack with the Login page.
            this.NavigationService.NavigateAsync("/Login");
        }
        /// <summary>
        /// Stops the current page's music before the app goes to the background. The walk acts when
        /// the root's type is exactly MainPage and its detail is exactly NavigationPage, because
        /// subclasses fail the == checks. It also acts when the root is any ContentPage. Any other
        /// root leaves the music alone.
        /// </summary>
        protected override void OnSleep()
        {
            if (Application.Current.MainPage.GetType() == typeof(MainPage))
            {
                var mainPage = Application.Current.MainPage as MainPage;

                if (mainPage.Detail.GetType() == typeof(NavigationPage))
                {
                    var detailPage = mainPage.Detail as NavigationPage;
                    // DefaultPage and ViewModelBase are matched with IsAssignableFrom, so derived
                    // types also qualify here.
                    if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                    {
                        var defaultPage = detailPage.CurrentPage as DefaultPage;
                        if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                        {
                            var currentViewModel = defaultPage.BindingContext as ViewModelBase;
                            currentViewModel.StopBackgroundMusic();
                        }
                    }
                }

            }
            else if (typeof(ContentPage).GetTypeInfo().IsAssignableFrom(Application.Current.MainPage.GetType().GetTypeInfo()))
            {
                var mainPage = Application.Current.MainPage as ContentPage;

                if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(mainPage.BindingContext.GetType().GetTypeInfo()))
                {
                    var currentViewModel = mainPage.BindingContext as ViewModelBase;
                    currentViewModel.StopBackgroundMusic();
                }
            }
            base.OnSleep();
        }

        /// <summary>
        /// Mirror of OnSleep. The base class finishes resuming first, then the current page's music
        /// restarts along the same page walk.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (Application.Current.MainPage.GetType() == typeof(MainPage))
            {
                var mainPage = Application.Current.MainPage as MainPage;

                if (mainPage.Detail.GetType() == typeof(NavigationPage))
                {
                    var detailPage = mainPage.Detail as NavigationPage;
                    if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                    {
                        var defaultPage = detailPage.CurrentPage as DefaultPage;
                        if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                        {
                            var currentViewModel = defaultPage.BindingContext as ViewModelBase;
                            currentViewModel.ResumeBackgroundMusic();
                        }
                    }
                }
            }
            else if (typeof(ContentPage).GetTypeInfo().IsAssignableFrom(Application.Current.MainPage.GetType().GetTypeInfo()))
            {
                var mainPage = Application.Current.MainPage as ContentPage;

                if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(mainPage.BindingContext.GetType().GetTypeInfo()))
                {
                    var currentViewModel = mainPage.BindingContext as ViewModelBase;
                    currentViewModel.ResumeBackgroundMusic();
                }
            }
        }

        /// <summary>
        /// Same page walk and effect as OnResume but without the base lifecycle call, so code
        /// outside the sleep and resume cycle can restart the music.
        /// </summary>
        public void ResumeMusic()
        {
            if (Application.Current.MainPage.GetType() == typeof(MainPage))
            {
                var mainPage = Application.Current.MainPage as MainPage;

                if (mainPage.Detail.GetType() == typeof(NavigationPage))
                {
                    var detailPage = mainPage.Detail as NavigationPage;
                    if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                    {
                        var defaultPage = detailPage.CurrentPage as DefaultPage;
                        if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                        {
                            var currentViewModel = defaultPage.BindingContext as ViewModelBase;
                            currentViewModel.ResumeBackgroundMusic();
                        }
                    }
                }
            }
            else if (typeof(ContentPage).GetTypeInfo().IsAssignableFrom(Application.Current.MainPage.GetType().GetTypeInfo()))
            {
                var mainPage = Application.Current.MainPage as ContentPage;

                if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(mainPage.BindingContext.GetType().GetTypeInfo()))
                {
                    var currentViewModel = mainPage.BindingContext as ViewModelBase;
                    currentViewModel.ResumeBackgroundMusic();
                }
            }
        }
        /// <summary>
        /// Opens the MainPage flyout. With any other root page the press is ignored.
        /// </summary>
        public void OnMenuPressed(object sender, EventArgs e)
        {
            if (Application.Current.MainPage.GetType() == typeof(MainPage))
            {
                var mainPage = Application.Current.MainPage as MainPage;
                mainPage.IsPresented = true;

            }
        }

        /// <summary>
        /// Restarts at the Login page through an absolute route. It passes "notification" = true
        /// and the message type as navigation parameters, which the Login page's view model
        /// receives on navigation.
        /// </summary>
        public void MessageReceive(string type)
        {
            NavigationParameters navPara = new NavigationParameters();
            navPara.Add("notification", true);
            navPara.Add("messageType", type);
            this.NavigationService.NavigateAsync("/Login", navPara);
        }

        /// <summary>
        /// Reuses the message-alert handler with a null sender, so the same guard and page walk
        /// apply.
        /// </summary>
        public void GoToMessageCenterFromNotification()
        {
            OnMessageAlertPressed(null, EventArgs.Empty);
        }
        /// <summary>
        /// Refreshes the coin total and the count on the current page's view model. Unlike the
        /// music methods, it first checks Application.Current, MainPage and Detail for null and
        /// does nothing when any is missing.
        /// </summary>
        public void UpdateVM()
        {
            if (Application.Current != null && Application.Current.MainPage != null && Application.Current.MainPage.GetType() == typeof(MainPage))
            {
                var mainPage = Application.Current.MainPage as MainPage;
                if (mainPage.Detail != null && mainPage.Detail.GetType() == typeof(NavigationPage))
                {
                    var detailPage = mainPage.Detail as NavigationPage;

                    if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                    {
                        var defaultPage = detailPage.CurrentPage as DefaultPage;

                        if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                        {
                            var currentViewModel = defaultPage.BindingContext as ViewModelBase;
                            if (currentViewModel != null)
                            {
                                currentViewModel.UpdateTotalCoins();
                                currentViewModel.GetCount();
                            }


                        }

                    }
                }
            }

        }

        /// <summary>
        /// async void so it can serve as an event handler. The static flag makes a second press do
        /// nothing while one is in progress. The 500 ms delay keeps the flag raised for half a
        /// second after navigation starts, so quick repeated taps open the message center only
        /// once. The flag is lowered at the end whether or not navigation happened.
        /// </summary>
        public async void OnMessageAlertPressed(object sender, EventArgs e)
        {
            if (!isMessageCenterPage)
            {
                isMessageCenterPage = true;
                if (Application.Current != null && Application.Current.MainPage != null && Application.Current.MainPage.GetType() == typeof(MainPage))
                {
                    var mainPage = Application.Current.MainPage as MainPage;

                    if (mainPage.Detail.GetType() == typeof(NavigationPage))
                    {
                        var detailPage = mainPage.Detail as NavigationPage;
                        if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                        {
                            var defaultPage = detailPage.CurrentPage as DefaultPage;
                            if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                            {
                                var currentViewModel = defaultPage.BindingContext as ViewModelBase;

                                // The page check stops a second message center from being pushed
                                // onto a stack that already shows one.
                                if (detailPage.CurrentPage.GetType() != typeof(MessageCenterPage) && isMessageCenterPage)
                                {
                                    currentViewModel.Navigate("MessageCenter");
                                    await Task.Delay(500);


                                }


                                currentViewModel = null;
                            }
                            defaultPage = null;
                        }
                        detailPage = null;
                    }
                    mainPage = null;
                }
                isMessageCenterPage = false;

            }
        }

        /// <summary>
        /// Same guard, page walk and half-second hold as OnMessageAlertPressed, here for the
        /// "Setting" route and the isSettingPage flag.
        /// </summary>
        public async void OnSettingsPressed(object sender, EventArgs e)
        {
            if (!isSettingPage)
            {
                isSettingPage = true;
                if (Application.Current != null && Application.Current.MainPage != null && Application.Current.MainPage.GetType() == typeof(MainPage))
                {
                    var mainPage = Application.Current.MainPage as MainPage;

                    if (mainPage.Detail.GetType() == typeof(NavigationPage))
                    {
                        var detailPage = mainPage.Detail as NavigationPage;
                        if (typeof(DefaultPage).GetTypeInfo().IsAssignableFrom(detailPage.CurrentPage.GetType().GetTypeInfo()))
                        {
                            var defaultPage = detailPage.CurrentPage as DefaultPage;
                            if (typeof(ViewModelBase).GetTypeInfo().IsAssignableFrom(defaultPage.BindingContext.GetType().GetTypeInfo()))
                            {
                                var currentViewModel = defaultPage.BindingContext as ViewModelBase;

                                // Skips navigation when the settings page is already on top of the
                                // detail stack.
                                if (detailPage.CurrentPage.GetType() != typeof(SettingPage) && isSettingPage)
                                {
                                    currentViewModel.Navigate("Setting");
                                    await Task.Delay(500);


                                }


                                currentViewModel = null;
                            }
                            defaultPage = null;
                        }
                        detailPage = null;
                    }
                    mainPage = null;
                }
                isSettingPage = false;

            }
        }

        /// <summary>
        /// Publishes InActiveEvent with true through the shared event aggregator for its
        /// subscribers, then stops the platform security PIN timer.
        /// </summary>
        public void displayPinPopup(object sender)
        {
            var _eventAggregator = this.Container.Resolve<IEventAggregator>();
            _eventAggregator.GetEvent<InActiveEvent>().Publish(true);
            DependencyService.Get<ISecurityPinService>().StopTimer();
        }
        /// <summary>
        /// Pulls every configuration item from the server and registers each as a named string in
        /// the container. It then parses three of them into a BetCalculator registered as
        /// "BetCalculator". Both registrations use a container-controlled lifetime, so each resolve
        /// returns the same instance.
        /// </summary>
        void InitialConfigurations()
        {
            var config = container.Resolve<ISgConfigurationService>();

            IList<SgConfigurationData> items;

            items = config.GetAllConfiguration();

            // Items with a null value are skipped, and so is "BaseUrl", so the server's value
            // never overwrites the address taken from the environment in RegisterTypes. If a code
            // repeats, the later item's value replaces the earlier one.
            foreach (var item in items.Where(t => t.ConfigurationItemValue != null && t.ConfigurationItemCode != "BaseUrl"))
            {
                 container.RegisterInstance(typeof(string), item.ConfigurationItemCode, item.ConfigurationItemValue, new ContainerControlledLifetimeManager());

            }
            // Resolved through Prism's Container, which wraps the same Unity container the items
            // were just added to.
            var multiplierText = Container.Resolve<string>("BetMultiplier");
            var max = Container.Resolve<string>("MaximumBet");
            var min = Container.Resolve<string>("MinimumBet");


            double multiplier;
            long maxBet;
            long minBet;

            // The multiplier is parsed with the invariant culture and allows decimals, exponents
            // and thousands separators: "1,234.5" gives 1234.5 and "1.5e1" gives 15. A failed
            // parse leaves it at 0.
            double.TryParse(multiplierText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out multiplier);
            // The bet limits use the default integer parse in the current culture, so a value with
            // separators such as "1,000", or a decimal such as "10.5", fails and gives 0.
            long.TryParse(max, out maxBet);
            long.TryParse(min, out minBet);

            // The constructor takes the minimum before the maximum, the reverse of the order in
            // which they were read.
            BetCalculator betCalculator = new BetCalculator(multiplier, minBet, maxBet);

            container.RegisterInstance(typeof(BetCalculator), "BetCalculator", betCalculator, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Handles a deep link by unescaping the whole URI, letting the base class process it, then
        /// looking for a page parameter. For "...?page=Deposit&amp;x=1" the second group captures
        /// "Deposit", which is everything up to the next &amp;. Because unescaping comes first, an
        /// encoded "%26" inside the value becomes "&amp;" and ends the capture there.
        /// </summary>
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            string unescaped = Uri.UnescapeDataString(uri.ToString());

            base.OnAppLinkRequestReceived(uri);

            if (!string.IsNullOrEmpty(unescaped))
            {
                // IgnoreCase lets "Page=" and "PAGE=" match, and the optional P also lets "Ppage="
                // match.
                var match = System.Text.RegularExpressions.Regex.Match(unescaped, @"(P?page=)([^&]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    var page = match.Groups[2].Value;
                    System.Console.WriteLine(page);
                    var login = container.Resolve<IAuthenicationService>();
                    // Login() is called synchronously and decides the route. On true, the captured
                    // value is navigated to as given, relative to the current stack unless it
                    // starts with "/". Otherwise the app returns to the Login page.
                    if (login.Login())
                    {
                        this.NavigationService.NavigateAsync(page);
                    }
                    else
                    {
                        this.GoFirstPage();
                    }

                }
            }
        }



        public static int TimeToLogScreen = 120000;


    }


}
