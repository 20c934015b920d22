/*
 * Backs the profile screen: it loads the signed-in user's profile and delivery addresses, edits
 * the nickname in place, opens the email and password popups, adds, edits or deletes addresses,
 * and switches the auto PIN on or off. Services come from the Unity container in the constructor,
 * except the PIN service, which comes from the Xamarin DependencyService. Navigating to the page
 * calls Initial, which fills the bound properties on a background task behind a loading dialog.
 * Confirm popups report OK through AgreePopupEvent, whose handler is replaced before each popup is
 * shown. The auto PIN state is shared with other screens through the container's "IsEnablePin"
 * registration.
 */
using Acr.UserDialogs;
using Alrato.Core;
using VeldeLin.En.AppServiceContract;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Resx;
using NorroTo.Core.SmartClient.Service;
using System;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Xml;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Unity.Lifetime;
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Libs;
using Prism.Events;
using Xamarin.Essentials;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Most user actions are DelegateCommands bound by the view. Service faults are turned into the
    /// base class's warning, login or connection popups rather than thrown.
    /// </summary>
    public class ProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// After a load, index 0 always holds a placeholder entry with ID 0, so server addresses
        /// begin at index 1.
        /// </summary>
        private ObservableCollection<BusinessEntityDeliveryAddressUpdateRequest> addresses;
        private string name;
        private string cashNickName;
        private string nickName;
        private string email;
        private string profilePicUrl;
        /// <summary>
        /// The value behind IsNotEditingNickName, DisplayNickNameText and SubmitButtonColor; none
        /// of them stores its own copy.
        /// </summary>
        private bool isEditingNickName;
        /// <summary>
        /// Seeded from the container in the constructor; the view reads it only through
        /// IsEnablePin.
        /// </summary>
        private bool isEnablePin;
        public DelegateCommand LoadAddressesCommand { get; set; }
        public DelegateCommand LoadProfileCommand { get; set; }
        public DelegateCommand<BusinessEntityDeliveryAddressUpdateRequest> DeleteAddressCommand { get; set; }
        public DelegateCommand AddAddressCommand { get; set; }
        public DelegateCommand<BusinessEntityDeliveryAddressUpdateRequest> EditAddressCommand { get; set; }
        public DelegateCommand EditEmailCommand { get; set; }
        public DelegateCommand EditNickNameCommand { get; set; }
        public DelegateCommand CreatePasswordCommand { get; set; }
        public DelegateCommand IsToggleCommand { get; set; }
        private IBusinessEntityAddressService businessEntityAddressService { get; set; }
        private IUserProfileService userProfileService { get; set; }
        public ISecurityPinService securityPinService { get; set; }

        [Dependency]
        public SecurityPasswordViewModel SecurityPasswordViewModel { get; set; }

        [Dependency]
        public SecurityEmailViewModel SecurityEmailViewModel { get; set; }
        /// <summary>
        /// The player name as last loaded; EditNickName puts it back when the user confirms an
        /// empty nickname.
        /// </summary>
        private string OldPlayerName { get; set; }

        /// <summary>
        /// Raised with a null EventArgs when the nickname field enters edit mode, so the view can
        /// take keyboard focus.
        /// </summary>
        public EventHandler OnFocusKeyboard;

        /// <summary>
        /// The resource base name and assembly passed to the base class are what Translate uses to
        /// look up the keys below. The flag reads the named "IsEnablePin" registration, which
        /// SetEnablePin and OnOkClick overwrite, so a newly built view model starts with the last
        /// saved state.
        /// </summary>
        public ProfileViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(ProfileViewModel).GetTypeInfo().Assembly, false)
        {
            LoadAddressesCommand = new DelegateCommand(LoadAddresses);
            LoadProfileCommand = new DelegateCommand(LoadProfile);
            DeleteAddressCommand = new DelegateCommand<BusinessEntityDeliveryAddressUpdateRequest>(DeleteAddress);
            EditAddressCommand = new DelegateCommand<BusinessEntityDeliveryAddressUpdateRequest>(EditAddress);
            AddAddressCommand = new DelegateCommand(AddAddress);
            EditEmailCommand = new DelegateCommand(EditEmail);
            EditNickNameCommand = new DelegateCommand(EditNickName);
            CreatePasswordCommand = new DelegateCommand(CreatePassword);
            IsToggleCommand = new DelegateCommand(SetEnablePin);
            businessEntityAddressService = Container.Resolve<IBusinessEntityAddressService>();
            userProfileService = Container.Resolve<IUserProfileService>();
            securityPinService = DependencyService.Get<ISecurityPinService>();
            isEnablePin = Container.Resolve<bool>("IsEnablePin");
        }
        /// <summary>
        /// Read from the container on each get; the registered int is widened to double.
        /// </summary>
        public double ScreenWidth
        {
            get { return Container.Resolve<int>("ScreenWidth"); }
        }
        /// <summary>
        /// The setter replaces the whole collection and raises one change notification, so bindings
        /// pick up a newly built list at once.
        /// </summary>
        public ObservableCollection<BusinessEntityDeliveryAddressUpdateRequest> Addresses
        {
            get { return addresses; }
            set
            {
                addresses = value;
                OnPropertyChanged("Addresses");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string NickName
        {
            get { return nickName; }
            set
            {
                nickName = value;
                RaisePropertyChanged("NickName");
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string ProfilePicUrl
        {
            get { return profilePicUrl; }
            set
            {
                profilePicUrl = value;
                RaisePropertyChanged("ProfilePicUrl");
            }
        }

        /// <summary>
        /// Computed on each read; it gets no notification of its own, so the IsEditingNickName
        /// setter raises it.
        /// </summary>
        public Color SubmitButtonColor
        {
            get
            {
                if (!isEditingNickName)
                    return Color.FromHex("#0293CC");
                else
                    return Color.FromHex("#86A517");
            }
        }

        /// <summary>
        /// Raises four notifications because three other properties are derived from this flag and
        /// would otherwise keep showing the old state.
        /// </summary>
        public bool IsEditingNickName
        {
            get { return isEditingNickName; }
            set
            {
                isEditingNickName = value;
                RaisePropertyChanged("IsEditingNickName");
                RaisePropertyChanged("IsNotEditingNickName");
                RaisePropertyChanged("DisplayNickNameText");
                RaisePropertyChanged("SubmitButtonColor");
            }
        }

        /// <summary>
        /// Caption for the same button that toggles edit mode: the edit text while viewing, the
        /// confirm text while editing.
        /// </summary>
        public string DisplayNickNameText
        {
            get
            {
                if (!isEditingNickName)
                    return Translate("Profile_Button_Edit");
                else
                    return Translate("Profile_Button_Confirm");
            }
        }

        public bool IsNotEditingNickName
        {
            get { return !isEditingNickName; }
        }

        /// <summary>
        /// The setter only stores and notifies; the callers start or stop the timer and update the
        /// container.
        /// </summary>
        public bool IsEnablePin
        {
            get { return isEnablePin; }
            set
            {
                isEnablePin = value;
                RaisePropertyChanged("IsEnablePin");
            }
        }

        private string enablePinText;
        public string EnablePinText
        {
            get { return enablePinText; }
            set
            {
                enablePinText = value;
                RaisePropertyChanged("EnablePinText");
            }
        }

        /// <summary>
        /// async void, so callers cannot await it and every exception has to be caught here. The
        /// finally block hides the loading dialog on success and on each failure path.
        /// </summary>
        public async void Initial()
        {
            var dialogs = UserDialogs.Instance;
            try
            {
                dialogs.ShowLoading(Translate("ProgressDialog_Loading"), null);
                // Both loads run one after the other on a single background thread; if LoadProfile
                // throws, LoadAddresses does not run and the catch blocks below handle the fault.
                await Task.Run(() => { LoadProfile(); LoadAddresses(); });
            }
            catch (FaultException<DataValidationException> fex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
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
            catch (Exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CannotDeleteAddress_Message"), Translate("Popup_Button_OK"));
            }
            finally
            {
                dialogs.HideLoading();
            }
        }

        /// <summary>
        /// Blocking service call, so it is only run inside Initial's Task.Run. Name joins first and
        /// last name with one space: "Ana" and "Ruiz" give "Ana Ruiz".
        /// </summary>
        private void LoadProfile()
        {
            var result = userProfileService.GetCurrentProfile();
            Name = result.FirstName + " " + result.LastName;
            cashNickName = result.PlayerName;
            NickName = result.PlayerName;
            Email = result.Email;
            ProfilePicUrl = result.ProfilePhotoPath;
            // Kept so a cleared nickname can be put back without another call to the service.
            OldPlayerName = result.PlayerName;

        }

        private void LoadAddresses()
        {
            // Copies the service result into a new collection so the placeholder can be inserted
            // before the view sees it.
            var addresses = new ObservableCollection<BusinessEntityDeliveryAddressUpdateRequest>(businessEntityAddressService.FindBusinessEntityDeliveryAddresses());

            // With two addresses on the server, the list ends up with three entries: the ID 0
            // placeholder first, then the two addresses.
            addresses.Insert(0, new BusinessEntityDeliveryAddressUpdateRequest()
            {
                ID = 0
            });

            // The list is assigned once it is complete, so the view gets a single change
            // notification rather than one per item.
            Addresses = addresses;
        }

        /// <summary>
        /// The address travels with the popup as its parameter, and toDeleteAddress reads it back
        /// from the popup instead of capturing it.
        /// </summary>
        private void DeleteAddress(BusinessEntityDeliveryAddressUpdateRequest beDeliveryAddressData)
        {
            // The invocation list is cleared first, as in SetEnablePin, so that a handler left by a
            // cancelled popup (a delete, or turning the auto PIN off) cannot fire on this one.
            AgreePopupEvent = null;
            AgreePopupEvent += new Func<object, EventArgs, Task>(toDeleteAddress);
            DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_ConfirmDeleteAddress_Message"), Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel"), AgreePopupEvent, null, beDeliveryAddressData);
        }

        /// <summary>
        /// The handler unsubscribes first so one OK press deletes once. A sender that is not an
        /// SgAlertPopupViewModel, or one without an address parameter, leaves the list alone.
        /// </summary>
        private async Task toDeleteAddress(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            AgreePopupEvent -= new Func<object, EventArgs, Task>(toDeleteAddress);
            var popup = sender as SgAlertPopupViewModel;
            try
            {
                if (popup != null && popup.Parameters != null)
                {
                    var beAddressData = popup.Parameters as BusinessEntityDeliveryAddressUpdateRequest;
                    if (beAddressData != null)
                    {
                        // Removal is keyed by both ID and BusinessEntityCode; the list is reloaded
                        // only if this call returns normally.
                        businessEntityAddressService.RemoveBusinessEntityDeliveryAddress(beAddressData.ID, beAddressData.BusinessEntityCode);
                        LoadAddresses();
                    }
                }
            }
            catch (FaultException<DataValidationException> fex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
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
            catch (Exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CannotDeleteAddress_Message"), Translate("Popup_Button_OK"));
            }
            finally
            {
                // Removes the handler again; removing a handler that is no longer subscribed has
                // no effect.
                AgreePopupEvent -= new Func<object, EventArgs, Task>(toDeleteAddress);
            }
        }

        /// <summary>
        /// Editing passes the chosen address to the "ProfileAddress" page under the "Address" key;
        /// AddAddress opens the same page with no parameter.
        /// </summary>
        private void EditAddress(BusinessEntityDeliveryAddressUpdateRequest beDeliveryAddressData)
        {
            var parameters = new NavigationParameters();
            parameters.Add("Address", beDeliveryAddressData);
            NavigateWithParams("ProfileAddress", parameters);
        }

        /// <summary>
        /// OpenPopupCommand comes from the base class; the popup name is the command argument and
        /// is checked with CanExecute before it runs.
        /// </summary>
        private void EditEmail()
        {
            if (OpenPopupCommand.CanExecute("EmailPopup"))
                OpenPopupCommand.Execute("EmailPopup");
        }

        /// <summary>
        /// Toggle behind one button. The first press enters edit mode and asks for focus. The
        /// second press commits the name and leaves edit mode, unless the update fails.
        /// </summary>
        private void EditNickName()
        {
            if (isEditingNickName)
            {
                // A null or empty nickname is not sent to the service: the old name is restored
                // and edit mode closes.
                if (string.IsNullOrEmpty(NickName))
                {
                    NickName = OldPlayerName;
                }
                else
                {
                    // The update runs on the calling thread. A failure shows its popup and
                    // leaves edit mode switched on.
                    try
                    {
                        userProfileService.UpdatePlayerName(nickName);
                    }
                    catch (FaultException<DataValidationException> fex)
                    {
                        DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
                        return;
                    }
                    catch (FaultException<UserNotLoginException>)
                    {
                        UserNotLogin();
                        return;
                    }
                    catch (EndpointNotFoundException)
                    {
                        InternetFailed(false);
                        return;
                    }
                    catch (Exception)
                    {
                        ConnectionServerError(false);
                        return;
                    }
                }
            }
            else
            {
                // Raised before the flag flips, so the view gets focus while IsEditingNickName is
                // still false.
                OnFocusKeyboard?.Invoke(this, null);
            }

            // Reached after entering edit mode, after restoring an empty name, or after a
            // successful update; every failure path returns before this line.
            IsEditingNickName = !isEditingNickName;
        }

        /// <summary>
        /// Opens the password popup through the base class's popup command, the same way EditEmail
        /// opens the email popup.
        /// </summary>
        private void CreatePassword()
        {
            if (OpenPopupCommand.CanExecute("PasswordPopup"))
                OpenPopupCommand.Execute("PasswordPopup");
        }

        private void AddAddress()
        {
            Navigate("ProfileAddress");
        }

        /// <summary>
        /// Branches on the current state. When the PIN is on, it asks for confirmation and
        /// OnOkClick turns it off. When it is off and a PIN exists, it turns it on. When no PIN
        /// exists, it opens the create PIN flow instead.
        /// </summary>
        private async void SetEnablePin()
        {
            AgreePopupEvent = null;
            AgreePopupEvent += new Func<object, EventArgs, Task>(OnOkClick);

            if (isEnablePin)
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_AutoPinInActive"), Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel"), AgreePopupEvent, null);
            else
            {
                if (HasPin())
                {
                    // The server flag is set before local state changes. If the call fails, its
                    // popup shows and IsEnablePin, the timer and the container stay as they were.
                    try
                    {
                        await Task.Run(() => { userProfileService.SetEnableAutoPin(true); });
                        IsEnablePin = true;
                        securityPinService.CreateTimer();
                        securityPinService.ResetTimer();
                        RegisterPopupEvent();
                        // Overwrites the named registration with a container-controlled instance
                        // so later resolves, such as a new ProfileViewModel's constructor, read
                        // true.
                        Container.RegisterInstance(typeof(bool),"IsEnablePin", IsEnablePin, new ContainerControlledLifetimeManager());
                    }
                    catch (FaultException<DataValidationException> fex)
                    {
                        DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
                    }
                    catch (FaultException<UserNotLoginException>)
                    {
                        UserNotLogin();
                    }
                    catch (EndpointNotFoundException)
                    {
                        InternetFailed(false);
                    }
                    catch (Exception)
                    {
                        ConnectionServerError(false);
                    }
                }
                else
                {
                    // Without a stored PIN the switch state is not changed here; the create PIN
                    // command from the base class runs instead.
                    if (OpenCreatePinCommand.CanExecute("PasswordPopup"))
                        OpenCreatePinCommand.Execute("PasswordPopup");
                }
            }
        }

        /// <summary>
        /// A PIN counts as present only when the string registered as "Pin" is neither null nor
        /// empty.
        /// </summary>
        private bool HasPin()
        {
            var pin = Container.Resolve<string>("Pin");
            if (!string.IsNullOrEmpty(pin))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Undoes the enable branch of SetEnablePin: the local flag, the server setting, the
        /// container registration, the timer and the popup event registration. The handler removes
        /// itself so a later OK press does not run it again.
        /// </summary>
        private async Task OnOkClick(object sender, EventArgs e)
        {
            IsEnablePin = false;
            AgreePopupEvent -= new Func<object, EventArgs, Task>(OnOkClick);
            // The server call runs on a background thread; the steps after it run only once it has
            // finished.
            await Task.Run(() => { userProfileService.SetEnableAutoPin(false); });
            Container.RegisterInstance(typeof(bool), "IsEnablePin", IsEnablePin, new ContainerControlledLifetimeManager());
            securityPinService.StopTimer();
            UnRegisterPopupEvent();
        }
        /// <summary>
        /// Initial is async void and is not awaited, so the parameter handling and music below run
        /// while the profile is still loading.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            Initial();

            // When the previous page passes "EnabledPinButton", the switch takes that value and
            // the timer is created and reset; the container registration is not changed here.
            if (parameters.TryGetValue<bool>("EnabledPinButton", out bool result))
            {
                IsEnablePin = result;
                securityPinService.CreateTimer();
                securityPinService.ResetTimer();
            }

            
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        /// <summary>
        /// Adds nothing to the base class behaviour; the same holds for OnNavigatedFrom below.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
    }
}
