/*
 * Runs a PIN keypad popup in two phases. The user types a new PIN into Password, then retypes it
 * into ConfirmPassword, and Confirm compares the two before saving through the user profile
 * service. The same view model can also check a typed PIN against the string registered in the
 * container as "Pin", after encoding it with IMD5Service. After a yes/no prompt, it can trigger a
 * recovery email instead. PasswordMode is the shared state that sends keypad input to one field or
 * the other; its setter refreshes the four visibility flags. EnablePinButton arrives through
 * navigation parameters and is returned on the way out when FromSetEnablePin is set.
 */
using Acr.UserDialogs;
using Alrato.Core;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class SecurityPasswordViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised without awaiting by NavigateToEditEmail, which UpdatePin attaches to the OK
        /// button of the "PIN saved" popup.
        /// </summary>
        public AsyncEvent<EventArgs> ChangeToEditEmailContent;
        /// <summary>
        /// Initial subscribes SecurityPasswordViewModel_ClosePopup, so raising this closes the
        /// popup; Confirm raises it right after starting the PIN update.
        /// </summary>
        public AsyncEvent<EventArgs> OnClosePopup;

        #region Block variable
        /// <summary>
        /// CheckPin and Confirm read this field directly rather than the Password property.
        /// </summary>
        private string password;
        #endregion

        #region Constructor
        public IUnityContainer Container { get; set; }
        public DelegateCommand<string> AppendPasswordCommand { get; set; }
        public DelegateCommand PressBSCommand { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }
        public DelegateCommand CheckPinCommand { get; set; }
        public DelegateCommand RecoveryPinCommand { get; set; }
        public DelegateCommand ClearCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        IUserProfileService userProfileService { get; set; }
        ISecurityPinService securityPinService { get; set; }
        /// <summary>
        /// Resolved from the container on every read and widened from int to double; PopupHeight
        /// works the same way with "ScreenHeight".
        /// </summary>
        public double PopupWidth { get => Container.Resolve<int>("ScreenWidth"); }
        public double PopupHeight { get => Container.Resolve<int>("ScreenHeight"); }

        /// <summary>
        /// A tenth of the popup height, e.g. 800 gives 80; ExitWidth is 6.25% of the width, e.g.
        /// 1280 gives 80.
        /// </summary>
        public double HeaderHeight => PopupHeight * 0.1;
        public double ExitWidth => PopupWidth * 0.0625;
        /// <summary>
        /// Set from the "EnabledPinButton" navigation parameter, cleared on close or on a failed
        /// save, and handed back in OnNavigatedFrom.
        /// </summary>
        public bool EnablePinButton { get; set; }

        /// <summary>
        /// Only when this is true does OnNavigatedFrom pass EnablePinButton back to the previous
        /// page.
        /// </summary>
        public bool FromSetEnablePin { get; set; }

        public SecurityPasswordViewModel(INavigationService navigationService, IUnityContainer container) :
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(SecurityPasswordViewModel).GetTypeInfo().Assembly)
        {
            Container = container;
            userProfileService = Container.Resolve<IUserProfileService>();
            // The profile service comes from the Unity container, but the timer service comes from
            // the Xamarin DependencyService.
            securityPinService = DependencyService.Get<ISecurityPinService>();
            // Builds the commands and resets entry state before any binding can use them.
            Initial();
        }
        #endregion

        public void Initial()
        {
            AppendPasswordCommand = new DelegateCommand<string>(AppendPassword);
            PressBSCommand = new DelegateCommand(Backspace);
            ConfirmCommand = new DelegateCommand(Confirm);
            ClearCommand = new DelegateCommand(Clear);
            CheckPinCommand = new DelegateCommand(CheckPin);
            RecoveryPinCommand = new DelegateCommand(RecoveryPin);
            // Bound to this class's ClosePopupForCommand, which also clears EnablePinButton.
            ClosePopupCommand = new DelegateCommand(ClosePopupForCommand);
            // Both fields start as empty strings rather than null, so the Length checks in
            // AppendPassword, Backspace and Confirm can run on the first key press.
            Password = "";
            ConfirmPassword = "";
            PasswordMode = AddPasswordMode.NewPassword;

            // Each call to Initial adds another subscription.
            OnClosePopup += SecurityPasswordViewModel_ClosePopup;
        }

        private async Task SecurityPasswordViewModel_ClosePopup(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        #region property
        public string Password
        {
            get => password; set
            {
                password = value;
                // Only the masked text is announced, because the view shows DisplayPassword rather
                // than the raw digits.
                RaisePropertyChanged(nameof(DisplayPassword));
            }
        }

        private string confirmPassword;

        public string ConfirmPassword
        {
            get => confirmPassword; set
            {
                confirmPassword = value;
                RaisePropertyChanged(nameof(DisplayConfirmPassword));
            }
        }

        public string DisplayPassword
        {
            get
            {
                if (Password == null)
                {
                    return "";
                }
                // One asterisk per character, e.g. "1234" shows as "****".
                return new string('*', Password.Length);
            }
        }
        public string DisplayConfirmPassword
        {
            get
            {
                if (ConfirmPassword == null)
                {
                    return "";
                }
                return new string('*', ConfirmPassword.Length);
            }
        }
        private AddPasswordMode passwordMode;

        public AddPasswordMode PasswordMode
        {
            get => passwordMode; set
            {
                // In Confirm mode, both IsNewPassword and IsConfirmPassword are false, so neither
                // entry phase shows.
                passwordMode = value;
                RaisePropertyChanged(nameof(IsNewPassword));
                RaisePropertyChanged(nameof(IsNotNewPassword));
                RaisePropertyChanged(nameof(IsConfirmPassword));
                RaisePropertyChanged(nameof(IsNotConfirmPassword));
            }
        }

        public bool IsNewPassword
        {
            get => PasswordMode == AddPasswordMode.NewPassword;
        }

        public bool IsNotNewPassword
        {
            get => !IsNewPassword;
        }

        public bool IsConfirmPassword
        {
            get => PasswordMode == AddPasswordMode.ConfirmPassword;
        }

        public bool IsNotConfirmPassword
        {
            get => !IsConfirmPassword;
        }

        #endregion

        #region Command function

        /// <summary>
        /// Routes each key by phase and ignores input in Confirm mode. Length is checked before
        /// appending, e.g. "12345" plus "6" is accepted and a further "7" is dropped.
        /// </summary>
        public void AppendPassword(string key)
        {
            if (PasswordMode == AddPasswordMode.NewPassword)
            {
                if (Password.Length >= 6)
                    return;
                Password += key;
            }
            else if (PasswordMode == AddPasswordMode.ConfirmPassword)
            {
                if (ConfirmPassword.Length >= 6)
                {
                    return;
                }
                ConfirmPassword += key;
            }
        }

        /// <summary>
        /// Drops the last character of the active field; an empty field is left alone.
        /// </summary>
        public void Backspace()
        {
            if (PasswordMode == AddPasswordMode.NewPassword)
            {
                if (Password.Length == 0)
                {
                    return;
                }
                Password = Password.Remove(Password.Length - 1);
            }
            else if (PasswordMode == AddPasswordMode.ConfirmPassword)
            {
                if (ConfirmPassword.Length == 0)
                {
                    return;
                }
                ConfirmPassword = ConfirmPassword.Remove(ConfirmPassword.Length - 1);
            }
        }

        /// <summary>
        /// In the confirm phase, this wipes both fields and returns to the first phase, so the new
        /// PIN must be typed again from scratch.
        /// </summary>
        public void Clear()
        {
            if (PasswordMode == AddPasswordMode.NewPassword)
            {
                Password = string.Empty;
            }
            else if (PasswordMode == AddPasswordMode.ConfirmPassword)
            {
                ConfirmPassword = string.Empty;
                Password = string.Empty;
                PasswordMode = AddPasswordMode.NewPassword;
            }

        }

        public override void UpdateMenu()
        {

        }

        /// <summary>
        /// This method is async void, so every failure must be handled here. The finally block
        /// clears both fields on success and failure alike, so each attempt starts from an empty
        /// keypad.
        /// </summary>
        private async void CheckPin()
        {
            try
            {
                // Only the encoded form of the typed PIN is compared, never the raw digits.
                string pinChecked = DependencyService.Get<IMD5Service>().EnCode(password);
                if (Container.Resolve<string>("Pin").Equals(pinChecked))
                {
                    await ClosePopup();
                    IsOpenedPinPopup = false;
                    // The timer is created before it is reset.
                    securityPinService.CreateTimer();
                    securityPinService.ResetTimer();
                }
                else
                {
                    DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_CreatePassword_Label_WrongPass"), Translate("Popup_Button_OK"));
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
                InternetFailed();
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception)
            {
                DisplayPopup(Translate("Popup_Label_Error"), Translate("Popup_Profile_ContactAdmin_Message"), Translate("Popup_Button_OK"));
            }
            finally
            {
                ClearPassword();
            }
        }

        private void RecoveryPin()
        {
            // Removing before adding keeps SendPinRecovery from being attached twice when the
            // recovery button is pressed again.
            AgreePopupEvent -= SendPinRecovery;
            AgreePopupEvent += SendPinRecovery;
            DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_AreYouSure_Label"), Translate("Profile_Button_Confirm"), Translate("Popup_Button_Cancel"), AgreePopupEvent);
        }

        private async Task SendPinRecovery(object sender, EventArgs e)
        {
            // Detaches itself first, so one confirmation sends at most one recovery request.
            AgreePopupEvent -= SendPinRecovery;
            // Starts as Error, so after a catch that shows its own message, e.g. InternetFailed
            // for EndpointNotFoundException, the final else branch also shows the server-problem
            // popup.
            SendEmailResult result = SendEmailResult.Error;
            try
            {
                result = await SendRecoveryMail();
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
                InternetFailed();
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception)
            {
                result = SendEmailResult.Error;
            }

            if (result == SendEmailResult.Success)
            {
                // The PIN is reloaded before the user is told the email was sent.
                await LoadPin();
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_SentEmail_Label"), Translate("Popup_Button_OK"));
            }
            else if (result == SendEmailResult.CannotSendEmail)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_CannotSendEmail_Label"), Translate("Popup_Button_OK"));
            }
            else if (result == SendEmailResult.No_Email)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_FillYourEmail_Label"), Translate("Popup_Button_OK"));
            }
            else
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_SecuritySelect_ProblemConnectServer_Label"), Translate("Popup_Button_OK"));
            }
        }

        /// <summary>
        /// First call (ConfirmPassword empty): a Password of at least six characters moves to the
        /// confirm phase. Second call: a match such as "123456" and "123456" saves and closes,
        /// while a mismatch resets both fields and restarts.
        /// </summary>
        public void Confirm()
        {

            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                if (Password.Length < 6)
                {
                    DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_Enter6DigitPassword_Message"), Translate("Popup_Button_OK"));
                    return;
                }
                PasswordMode = AddPasswordMode.ConfirmPassword;
            }
            else if (Password != ConfirmPassword)
            {
                PasswordMode = AddPasswordMode.NewPassword;
                Password = string.Empty;
                ConfirmPassword = string.Empty;
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_ReEnterPass_Message_01") + Environment.NewLine +
                  Translate("Popup_Profile_ReEnterPass_Message_02"), Translate("Popup_Button_OK"));
            }
            else if (Password == ConfirmPassword)
            {
                // Both strings are equal here, so this rejects any entry shorter than six
                // characters, e.g. "123".
                if (ConfirmPassword.Length < 6 && Password.Length < 6)
                {
                    DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_Enter6DigitPassword_Message"), Translate("Popup_Button_OK"));
                    return;
                }
                // Confirm mode makes AppendPassword, Backspace and Clear do nothing until
                // ClearPassword restores NewPassword.
                PasswordMode = AddPasswordMode.Confirm;
                // The argument is evaluated now, so the ClearPassword call below does not change
                // the PIN being saved.
                UpdatePin(password);
                // Not awaited, so ClearPassword runs without waiting for the popup to close.
                OnClosePopup?.InvokeAsync(this, null);
                ClearPassword();
            }
            else
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_Enter6DigitPassword_Message"), Translate("Popup_Button_OK"));
            }
        }

        private async Task NavigateToEditEmail(object sender, EventArgs e)
        {
            // Nothing here is awaited; the event is fired and the task returns.
            ChangeToEditEmailContent?.InvokeAsync(this, null);
        }

        /// <summary>
        /// Returns to the first phase with both fields empty; used after CheckPin and after a
        /// successful Confirm.
        /// </summary>
        public void ClearPassword()
        {
            PasswordMode = AddPasswordMode.NewPassword;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
        }

        /// <summary>
        /// This method is async void and is not awaited by Confirm. The loading dialog is hidden in
        /// finally whatever happens. On success, the OK button of the saved popup triggers
        /// NavigateToEditEmail. On an unexpected error, the entry is reset and EnablePinButton is
        /// turned off.
        /// </summary>
        private async void UpdatePin(string password)
        {
            IUserDialogs userDialogs = UserDialogs.Instance;
            userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
            try
            {
                userProfileService.UpdatePin(password);
                await LoadPin();
                AgreePopupEvent += NavigateToEditEmail;
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_SecuritySelect_CreatePassword_Label_PasswordSaved"),
                Translate("Popup_Button_OK"), AgreePopupEvent);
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
                InternetFailed();
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception)
            {
                PasswordMode = AddPasswordMode.NewPassword;
                Password = string.Empty;
                ConfirmPassword = string.Empty;
                EnablePinButton = false;
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_SecuritySelect_ProblemConnectServer_Label"),
                     Translate("Popup_Button_OK"));
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Declared without override. The command built in Initial binds to this version, which
        /// clears EnablePinButton before the base close logic runs.
        /// </summary>
        private void ClosePopupForCommand()
        {
            EnablePinButton = false;
            base.ClosePopupForCommand();
        }
        #endregion
        #region Navigated function
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A missing key leaves the current value unchanged; FromSetEnablePin is handled the
            // same way.
            if (parameters.TryGetValue("EnabledPinButton", out bool enablePinButton))
            {
                EnablePinButton = enablePinButton;
            }

            if (parameters.TryGetValue("FromSetEnablePin", out bool fromSetEnablePin))
            {
                FromSetEnablePin = fromSetEnablePin;
            }

            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            if (FromSetEnablePin)
            {
                // Added before the base call, so the value is already in the parameters handed
                // back to the previous page.
                parameters.Add("EnabledPinButton", EnablePinButton);
            }

            base.OnNavigatedFrom(parameters);
        }
        #endregion
    }
}
