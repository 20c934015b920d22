/*
 * Runs a Facebook-based sign-in for a Prism view model and sends the user on to the next page.
 * LoginFacebook gets the platform IFacebookService, attaches the OnLogin and LoginFailed handlers
 * and starts the platform login. A successful OnLogin builds a ProfileData and passes it to
 * SuccessLoginFacebook, which tries a server login with the token and, for a new player, fetches
 * the Facebook profile, adds the user and logs in again. AfterLogin stores the token and profile
 * in the Unity container, syncs push-notification subscriptions with the Settings flag and chooses
 * the destination page from IsFromNav, IsFirstLogin and IsNavigated. OnNavigatedFrom detaches the
 * handlers when the page is left.
 */
using Acr.UserDialogs;
using Alrato.Core;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;
using Fs.SmartClient.Client;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using System;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    using NorroTo.Core.SmartClient.Service;

    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until LoginFacebook first runs, which is why OnNavigatedFrom checks it before
        /// detaching handlers.
        /// </summary>
        private IFacebookService facebookLoginService;
        /// <summary>
        /// Filled by Initial from the container registration named "ServerCode" and passed to every
        /// notification subscribe and unsubscribe call.
        /// </summary>
        private string serverCode;
        private IFormAuthenticationService formAuthenticationService;
        private bool isEnableButton;
        /// <summary>
        /// Set after the returning-user path has navigated to GameSelect; nothing shown resets it,
        /// so later successful logins on this instance skip that navigation.
        /// </summary>
        bool IsNavigated;
        public DelegateCommand LoginFacebookCommand { get; set; }
        public System.Windows.Input.ICommand SetEnableCommand { get; set; }

        public LoginViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(LoginViewModel).GetTypeInfo().Assembly)
        {
            // Also raises PropertyChanged for ButtonColor through the property setter.
            this.IsEnableButton = true;
            // Must be created before Initial runs, because Initial may execute this command at
            // once for auto-login.
            this.LoginFacebookCommand = new DelegateCommand(LoginFacebook);
            this.SetEnableCommand = new DelegateCommand(() => this.IsEnableButton = true);

            // Resolved before Initial so that the login chain started by auto-login finds the
            // service already set.
            this.formAuthenticationService = this.Container.Resolve<IFormAuthenticationService>();
            this.Initial();
        }

        /// <summary>
        /// LoginFacebook does nothing while this is true; SuccessLoginFacebook sets it true once
        /// the first token login returns, and its finally sets it back to false.
        /// </summary>
        public bool Loading { get; set; }
        /// <summary>
        /// When true, AfterLogin sends the user to MessageCenter. OnNavigatedTo sets it when a
        /// notification arrives but no current profile could be loaded.
        /// </summary>
        public bool IsFromNav { get; set; }
        /// <summary>
        /// Chooses between SecuritySelect (new account) and GameSelect (returning user) in
        /// AfterLogin.
        /// </summary>
        public bool IsFirstLogin { get; set; }
        public bool IsEnableButton
        {
            get
            {
                return this.isEnableButton;
            }
            set
            {
                this.isEnableButton = value;
                // ButtonColor is computed from isEnableButton and has no setter of its own, so its
                // change notice is raised here.
                this.RaisePropertyChanged(nameof(IsEnableButton));
                this.RaisePropertyChanged(nameof(ButtonColor));
            }
        }

        public Color ButtonColor
        {
            get
            {
                // Gray when the button is enabled, the fixed hex color when it is disabled.
                if (this.isEnableButton)
                {
                    return Color.Gray;
                }
                else
                {
                    return Color.FromHex("#3c5a97");
                }
            }
        }

        public void Initial()
        {
            // Both values are named container registrations and must be registered before this
            // view model is built, or Resolve throws.
            this.serverCode = this.Container.Resolve<string>("ServerCode");
            var settingProvider = this.Container.Resolve<Settings>("Settings");

            // Auto-login starts the same Facebook flow as the button.
            if (settingProvider.IsAutoLogin && this.LoginFacebookCommand.CanExecute())
            {
                this.LoginFacebookCommand.Execute();
            }
        }

        private void LoginFacebook()
        {
            if (Loading)
            {
                return;
            }
            // The handlers are removed before they are added. Removing a handler that was never
            // attached does nothing, so repeated calls leave exactly one subscription per event.
            this.facebookLoginService = DependencyService.Get<IFacebookService>();
            this.facebookLoginService.OnLogin -= this.FacebookLoginService_OnLogin;
            this.facebookLoginService.LoginFailed -= this.FacebookLoginService_LoginFailed;
            this.facebookLoginService.OnLogin += this.FacebookLoginService_OnLogin;
            this.facebookLoginService.LoginFailed += this.FacebookLoginService_LoginFailed;
            this.facebookLoginService.Login();
        }

        private void FacebookLoginService_LoginFailed(object sender, EventArgs e)
        {
            // Only shows a popup; the button and Loading state are left unchanged.
            this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
        }

        private async void FacebookLoginService_OnLogin(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while the event is handled and re-enabled in the finally.
                this.IsEnableButton = false;
                var value = e as FacebookEventArgs;

                // All three of UserId, AccessToken and TokenExpiration must be present; otherwise
                // no server login is tried and Loading is cleared.
                if (value != null && !string.IsNullOrEmpty(value.UserId) && !string.IsNullOrEmpty(value.AccessToken) && value.TokenExpiration != null)
                {
                    ProfileData profileData = new ProfileData();
                    profileData.FirstName = value.FirstName;
                    profileData.MiddleName = value.MiddleName;
                    profileData.LastName = value.LastName;
                    profileData.UserId = value.UserId;
                    profileData.AppId = value.AppId;
                    profileData.Token = value.AccessToken;
                    profileData.AuthType = AuthType.Facebook;
                    // SuccessLoginFacebook is async void and is not awaited. It returns at its
                    // first await, so AutoLogin(true) and the finally below run before the server
                    // result is known.
                    this.SuccessLoginFacebook(profileData);
                    this.facebookLoginService.AutoLogin(true);
                }
                else
                {
                    this.Loading = false;
                }
            }
            catch (FaultException<DataValidationException> ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException> ex)
            {
                this.UserNotLogin();
            }
            catch (EndpointNotFoundException ex)
            {
                this.InternetFailed(true);
            }
            catch (System.Xml.XmlException)
            {
                this.ConnectionServerError(true);
            }
            catch (Exception ex)
            {
                this.Loading = false;
                this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
            }
            finally
            {
                this.IsEnableButton = true;
            }
        }

        /// <summary>
        /// Tries a server login with the external token first; a non-success result is treated as a
        /// new player and an account is created. A failed call shows an error and stops.
        /// </summary>
        public async void SuccessLoginFacebook(ProfileData data)
        {
            // The auth type is forced to Facebook whatever the caller set.
            data.AuthType = AuthType.Facebook;
            UserDialogs.Instance.ShowLoading(Translate("ProgressDialog_Loading"));
            LoginResult result = null;

            try
            {
                // The blocking service call runs on a worker thread, and result is set through the
                // closure. The popups below are shown on the continuation after the await.
                await Task.Run(() => result = this.formAuthenticationService.LoginWithToken(data.Token, data.AuthType));
                this.Loading = true;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Error"), "SocketException" + ex.ToString(), Translate("Popup_Button_OK"));
                return;
            }
            catch (InvalidOperationException ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Error"), "InvalidOperationException" + ex.ToString(), Translate("Popup_Button_OK"));
                return;
            }
            catch (System.IO.IOException ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Error"), "IOException" + ex.ToString(), Translate("Popup_Button_OK"));
                return;
            }
            catch (Exception ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
                return;
            }
            finally
            {
                // The finally also runs when a catch returns, so on every path the spinner is
                // hidden and Loading ends up false before the code goes on.
                this.Loading = false;
                UserDialogs.Instance.HideLoading();
            }

            // A failed call has returned above; a null or non-success result means a new player.
            if (result != null && result.LoginResultCode == LoginResultCode.Success)
            {
                // A successful first login marks a returning user, so AfterLogin will route to
                // GameSelect.
                this.IsFirstLogin = false;
                this.AfterLogin(result.Token);
            }
            else
            {
                this.IsFirstLogin = true;
                ApplicationProfileData facebookResultData = null;

                // The Facebook authentication and user-profile services are resolved only on the
                // new-player path.
                var facebookAuthenticationService = this.Container.Resolve<IFacebookAuthenticationService>();
                UserDialogs.Instance.ShowLoading(Translate("ProgressDialog_Loading"));

                try
                {
                    // Failures here show a popup and leave facebookResultData null, which stops the
                    // login below.
                    await Task.Run(() => facebookResultData = facebookAuthenticationService.GetFaceBookProfile(data.Token));
                }
                catch (FaultException<DataValidationException> ex)
                {
                    this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
                }
                catch (FaultException<UserNotLoginException> ex)
                {
                    this.UserNotLogin();
                }
                catch (EndpointNotFoundException ex)
                {
                    this.InternetFailed(true);
                }
                catch (System.Xml.XmlException)
                {
                    this.ConnectionServerError(true);
                }
                catch (Exception ex)
                {
                    this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }

                if (facebookResultData == null)
                {
                    return;
                }

                var userProfileService = this.Container.Resolve<IUserProfileService>();
                // facebookResultData is known to be non-null here, so CreateUserData's null check
                // does not throw on this path.
                var userProfileData = this.CreateUserData(facebookResultData, data);

                UserDialogs.Instance.ShowLoading(Translate("ProgressDialog_Loading"));
                try
                {
                    // AddUser and the second LoginWithToken run in the same worker task. If
                    // AddUser throws, the second login is skipped and the exception goes to the
                    // catches below.
                    await Task.Run(() =>
                    {
                        userProfileService.AddUser(userProfileData);
                        result = this.formAuthenticationService.LoginWithToken(data.Token, data.AuthType);
                    });

                    // If the retried login throws or returns a non-success result, AfterLogin is
                    // not reached.
                    if (result != null && result.LoginResultCode == LoginResultCode.Success)
                    {
                        this.AfterLogin(result.Token);
                    }
                    else
                    {
                        this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
                    }
                }
                catch (FaultException<DataValidationException> ex)
                {
                    this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
                }
                catch (FaultException<UserNotLoginException> ex)
                {
                    this.UserNotLogin();
                }
                catch (EndpointNotFoundException ex)
                {
                    this.InternetFailed(true);
                }
                catch (System.Xml.XmlException)
                {
                    this.ConnectionServerError(true);
                }
                catch (Exception ex)
                {
                    // Loading was already cleared by the first finally; this resets it again only
                    // for unclassified failures.
                    this.Loading = false;
                    this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
                }
                finally
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        private async void AfterLogin(string token)
        {
            // A spinner stays up over the token registration, profile fetch and notification
            // setup, and the finally hides it.
            UserDialogs.Instance.ShowLoading(Translate("ProgressDialog_Loading"));
            UserProfile userData = null;
            bool loggedIn = false;

            try
            {
                var userToken = new UserProfileToken(token);
                // A null name makes this the default registration.
                // ContainerControlledLifetimeManager makes later resolves of UserProfileToken
                // return this same instance, and the token is in place before the profile is
                // requested.
                this.Container.RegisterInstance(typeof(UserProfileToken), null, userToken, new ContainerControlledLifetimeManager());

                await Task.Run(() => userData = this.formAuthenticationService.GetCurrentUserProfile(true));
                // If the profile call returns null, null is registered and the UserUID access
                // below throws a NullReferenceException, which the general catch turns into the
                // login-error popup.
                this.Container.RegisterInstance(typeof(UserProfile), null, userData, new ContainerControlledLifetimeManager());

                var settingProvider = this.Container.Resolve<Settings>("Settings");

                // With notifications on, the user-specific topic is subscribed only when UserUID
                // has a value, and the global topic always is; the else branch mirrors this with
                // unsubscribes.
                if (settingProvider.NotiSetting)
                {
                    if (userData.UserUID != null)
                    {
                        DependencyService.Get<INotificationSubscriberService>().UserSubscribe(userData.UserUID.Value, this.serverCode);
                    }

                    DependencyService.Get<INotificationSubscriberService>().UserSubscribeGlobal(this.serverCode);
                }
                else
                {
                    if (userData.UserUID != null)
                    {
                        DependencyService.Get<INotificationSubscriberService>().UserUnsubscribe(userData.UserUID.Value, this.serverCode);
                    }

                    DependencyService.Get<INotificationSubscriberService>().UserUnsubscribeGlobal(this.serverCode);
                }

                this.LoadPin();
                // Set only when every step above has finished, so any caught failure skips the
                // navigation below.
                loggedIn = true;
            }
            catch (FaultException<DataValidationException> ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException> ex)
            {
                this.UserNotLogin();
            }
            catch (EndpointNotFoundException ex)
            {
                this.InternetFailed(true);
            }
            catch (System.Xml.XmlException)
            {
                this.ConnectionServerError(true);
            }
            catch (Exception ex)
            {
                this.DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Login_FacebookLoginError_Label"), Translate("Popup_Button_OK"));
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }

            if (!loggedIn)
            {
                return;
            }

            IsUserNotLogin = false;

            // Order of precedence: a pending notification goes to MessageCenter, then a new
            // account goes to SecuritySelect, then a returning user goes to GameSelect once, after
            // StartSecurityPin completes.
            if (this.IsFromNav)
            {
                this.Navigate("/Main/Navigation/GameSelect/MessageCenter");
            }
            else
            {
                if (this.IsFirstLogin)
                {
                    this.Navigate("/Main/Navigation/SecuritySelect");
                }
                else
                {
                    if (!IsNavigated)
                    {
                        await StartSecurityPin();
                        this.Navigate("/Main/Navigation/GameSelect");
                        IsNavigated = true;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the Facebook profile and the login's UserId into the record that AddUser sends to
        /// the server.
        /// </summary>
        private UserProfileData CreateUserData(ApplicationProfileData facebookResultData, ProfileData profileData)
        {
            if (facebookResultData == null)
            {
                throw new Exception("Not FacebookLogin");
            }

            UserProfileData userProfileData = new UserProfileData()
            {
                FirstName = facebookResultData.FirstName,
                LastName = facebookResultData.LastName,
                Email = facebookResultData.Email,
            };
            // Only the exact string "male" gives 0. Any other value, including null or "Male",
            // gives 1.
            userProfileData.GenderCode = facebookResultData.Gender == "male" ? (byte)0 : (byte)1;

            DateTime? birthDate = facebookResultData.BirthDate;
            // A missing birth date stays null. Otherwise the DateTime is converted with its Kind,
            // so an Unspecified or Local value gets the device's local offset.
            userProfileData.BirthDate = birthDate.HasValue ? new DateTimeOffset?((DateTimeOffset)birthDate.GetValueOrDefault()) : new DateTimeOffset?();

            userProfileData.PhotoByte = facebookResultData.PictureByte;

            userProfileData.UserId = profileData.UserId;
            userProfileData.AuthType = AuthType.Facebook;

            return userProfileData;
        }

        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Runs only when the navigation parameters carry a "notification" entry that reads as
            // a bool.
            if (parameters.TryGetValue("notification", out bool notificationData))
            {
                // This call runs on a background thread; a failure leaves userData null.
                UserProfile userData = null;
                try
                {
                    userData = await Task.Run(() => this.Container.Resolve<IFormAuthenticationService>().GetCurrentUserProfile(true));
                }
                catch (Exception)
                {
                }

                // A profile with a non-blank UserCode counts as already logged in. Subscriptions
                // are synced as in AfterLogin and the user goes straight to MessageCenter.
                if (userData != null && !string.IsNullOrWhiteSpace(userData.UserCode))
                {
                    var settingProvider = this.Container.Resolve<Settings>("Settings");

                    if (settingProvider.NotiSetting)
                    {
                        if (userData.UserUID != null)
                        {
                            DependencyService.Get<INotificationSubscriberService>().UserSubscribe(userData.UserUID.Value, this.serverCode);
                        }

                        DependencyService.Get<INotificationSubscriberService>().UserSubscribeGlobal(this.serverCode);
                    }
                    else
                    {
                        if (userData.UserUID != null)
                        {
                            DependencyService.Get<INotificationSubscriberService>().UserUnsubscribe(userData.UserUID.Value, this.serverCode);
                        }

                        DependencyService.Get<INotificationSubscriberService>().UserUnsubscribeGlobal(this.serverCode);
                    }

                    this.Navigate("/Main/Navigation/GameSelect/MessageCenter");
                }
                else
                {
                    // With no usable profile the user stays here, and the next successful login
                    // routes to MessageCenter.
                    this.IsFromNav = true;
                }
            }

            // Plays on every navigation to this page, whether or not a notification was handled.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Detaching stops the platform service from calling this view model's handlers after
            // the page is left; LoginFacebook attaches them again on the next attempt.
            if (this.facebookLoginService != null)
            {
                this.facebookLoginService.OnLogin -= this.FacebookLoginService_OnLogin;
                this.facebookLoginService.LoginFailed -= this.FacebookLoginService_LoginFailed;
            }

            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Makes the same call AfterLogin runs on a worker thread, but synchronously on the
        /// caller's thread.
        /// </summary>
        private UserProfile GetCurrentUserProfile()
        {
            return this.formAuthenticationService.GetCurrentUserProfile(true);
        }
    }
}
