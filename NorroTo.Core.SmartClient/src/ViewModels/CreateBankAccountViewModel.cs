/*
 * Lets the user register a bank account for deposits. On construction it resolves the bank and
 * deposit services and starts loading the bank list. On first navigation it loads the text for the
 * confirm popup. ConfirmCommand validates the bound fields, then shows that text in a popup whose
 * OK event runs CreateBankAccountTransfer. That method sends the account to the deposit service
 * and, on success, rewires OK to navigate to BankTransferDetail. The base class's popup events are
 * the shared state, so each handler is removed before it is added, and every service call runs on
 * a worker thread with its failures mapped to popups or error reports.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.ServiceModel;

using NorroTo.Core.SmartClient.Libs;

using Xamarin.Forms;
using Acr.UserDialogs;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;

using Unity;
using Unity.Resolution;
using Unity.Lifetime;

using Alrato.Core.Data;
using VeldeLin.Core;
using VeldeLin.En.AppServiceContract;
using VeldeLin.En;
using Alrato.Core;
using VeldeLin.Sc.AppServiceContract;
using Fs.SmartClient.Client;

using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Services;


namespace NorroTo.Core.SmartClient.ViewModels
{
    public class CreateBankAccountViewModel : ViewModelBase
    {
        private IBankService BankService { get; set; }
        private IDepositService DepositService { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }

        private ObservableCollection<BankData01> bankList;
        private BankData01 selectedBank;
        private string accountName;
        private string accountNumber;

        public CreateBankAccountViewModel(INavigationService navigationService, IUnityContainer container) :
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(CreateBankAccountViewModel).GetTypeInfo().Assembly)
        {
            // Initial starts the bank load at once, so BankList stays null until that asynchronous
            // load finishes.
            Initial();
        }

        #region "Method"

        public void Initial()
        {
            // Both services must be resolved before LoadAllBanks runs, because it uses BankService
            // on a worker thread straight away.
            BankService = (IBankService)Container.Resolve(typeof(IBankService));
            DepositService = (IDepositService)Container.Resolve(typeof(IDepositService));
            ConfirmCommand = new DelegateCommand(Confirm);
            LoadAllBanks();
        }

        public ObservableCollection<BankData01> BankList
        {
            get { return bankList; }
            set
            {
                bankList = value;
                RaisePropertyChanged("BankList");
            }
        }

        public BankData01 SelectedBank
        {
            get { return selectedBank; }
            set
            {
                selectedBank = value;
                RaisePropertyChanged("SelectedBank");
            }
        }
        public string AccountName
        {
            get { return accountName; }
            set
            {
                accountName = value;
                RaisePropertyChanged("AccountName");
            }
        }
        public string AccountNumber
        {
            get { return accountNumber; }
            set
            {
                accountNumber = value;
                RaisePropertyChanged("AccountNumber");
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification; LoadOuBankAccounts raises it
        /// by hand after filling it, and Confirm uses its text as the popup body.
        /// </summary>
        public string ListOuBank { get; set; }

        /// <summary>
        /// Starts fire-and-forget from the constructor as async void, so every exception must be
        /// handled here because none reaches a caller. The catches map server faults and connection
        /// errors to popups or base handlers, and send anything else as text through
        /// ISendMailService when the platform provides one.
        /// </summary>
        private async void LoadAllBanks()
        {
            var userDialogs = UserDialogs.Instance;
            try
            {
                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
                // Find is a synchronous call, so Task.Run keeps it off the UI thread while the
                // loading dialog shows; it gets an empty criteria object and two null arguments.
                var collection = await System.Threading.Tasks.Task.Run(() => BankService.Find(new BankCriteria01(), null, null));
                BankList = new ObservableCollection<BankData01>(collection);
                RaisePropertyChanged("BankList");

                userDialogs.HideLoading();
            }
            catch (FaultException<Alrato.Core.DataValidationException> fex)
            {
                // Validation faults carry a message from the server, which is shown unchanged.
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                InternetFailed();
            }
            catch (XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception ex)
            {
                // DependencyService.Get returns null when no platform implementation is
                // registered, hence the check before sending.
                ISendMailService service = DependencyService.Get<ISendMailService>();
                if (service != null)
                {
                    service.Send(ex.ToString());
                }
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }

        private void Confirm()
        {
            if (DataValidation())
            {
                // Removing before adding leaves exactly one subscription of this handler, so
                // tapping Confirm twice does not submit the account twice when OK is pressed.
                AgreePopupEvent -= CreateBankAccountTransfer;
                AgreePopupEvent += CreateBankAccountTransfer;
                // The confirmation text is the company account list built in LoadOuBankAccounts. If
                // that load has not finished yet, ListOuBank may still be null or partial.
                DisplayPopup(Translate("Popup_Label_Message"), ListOuBank, Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel"), AgreePopupEvent, CancelPopupEvent);
            }
        }

        /// <summary>
        /// Runs as the OK handler of the confirm popup. SelectedBank is non-null here because
        /// Confirm subscribes this handler only after DataValidation passes.
        /// </summary>
        public async Task CreateBankAccountTransfer(object sender, EventArgs e)
        {
            var userDialogs = UserDialogs.Instance;
            var request = new BusinessEntityBankAccountUpdateRequest
            {
                IsActive = true,
                AccountName = AccountName,
                AccountNo = AccountNumber,
                BankCode = SelectedBank.Code

            };
            try
            {
                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
                // On success the OK handler is swapped: GoToBankAccountTransfer is added for the
                // success popup and this method removes itself, so a later OK does not resubmit.
                // If the call throws, this handler stays subscribed and the fields keep their
                // values.
                await System.Threading.Tasks.Task.Run(() => DepositService.AddUserBankAccount(request));
                AgreePopupEvent -= GoToBankAccountTransfer;
                AgreePopupEvent += GoToBankAccountTransfer;
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_AddBankAccountSuccess"), Translate("Popup_Button_OK"), AgreePopupEvent);
                AgreePopupEvent -= CreateBankAccountTransfer;

            }
            catch (FaultException<Alrato.Core.DataValidationException> fex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed();
            }
            catch (XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception ex)
            {
                ISendMailService service = DependencyService.Get<ISendMailService>();
                if (service != null)
                {
                    service.Send(ex.ToString());
                }
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }


        /// <summary>
        /// Removes itself first so it fires once. Navigation is posted to the main thread because
        /// Xamarin.Forms navigation must run on the UI thread and this is called from a popup
        /// callback.
        /// </summary>
        public async Task GoToBankAccountTransfer(object sender, EventArgs e)
        {
            AgreePopupEvent -= GoToBankAccountTransfer;
            Device.BeginInvokeOnMainThread(() =>
            {
                Navigate("../BankTransferDetail");
            });
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only that message is shown; a name
        /// or number made only of whitespace counts as missing.
        /// </summary>
        private bool DataValidation()
        {
            if (SelectedBank == null)
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsSelectBank"), Translate("Popup_Button_OK"));
                return false;
            }
            if (string.IsNullOrWhiteSpace(AccountName))
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountName"), Translate("Popup_Button_OK"));
                return false;
            }
            if (string.IsNullOrWhiteSpace(AccountNumber))
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountNumber"), Translate("Popup_Button_OK"));
                return false;
            }
            // The number must be longer than nine characters: "123456789" (nine) is rejected,
            // "1234567890" (ten) passes.
            if (AccountNumber.Length <= 9)
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountNumberCompletely"), Translate("Popup_Button_OK"));
                return false;
            }
            return true;
        }

        private BusinessEntityBankAccountUpdateRequest CreateRequest()
        {
            if (SelectedBank == null)
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsSelectBank"), Translate("Popup_Button_OK"));
                return null;
            }
            if (string.IsNullOrWhiteSpace(AccountName))
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountName"), Translate("Popup_Button_OK"));
                return null;
            }
            if (string.IsNullOrWhiteSpace(AccountNumber))
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountNumber"), Translate("Popup_Button_OK"));
                return null;
            }
            if (AccountNumber.Length <= 9)
            {
                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Deposit_CreateBankAccount_Label_PlsFillAccountNumberCompletely"), Translate("Popup_Button_OK"));
                return null;
            }
            var request = new BusinessEntityBankAccountUpdateRequest
            {
                IsActive = true,
                AccountName = AccountName,
                AccountNo = AccountNumber,
                BankCode = SelectedBank.Code
            };
            return request;
        }
        #endregion

        #region "Life cycle"

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Loads only on new navigation, not on going back, because LoadOuBankAccounts appends
            // to ListOuBank and a repeat load would duplicate its lines.
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.New)
            {
                LoadOuBankAccounts();
            }
        }


        /// <summary>
        /// Also async void, so it needs the same catch mapping as LoadAllBanks, but it shows no
        /// loading dialog and has no finally.
        /// </summary>
        private async void LoadOuBankAccounts()
        {
            try
            {
                // A non-empty registered DepositWarningMsg replaces the server lookup and becomes
                // the popup text unchanged.
                var str = Container.Resolve<string>("DepositWarningMsg");
                if (string.IsNullOrEmpty(str))
                {
                    // new Guid throws if the registered "OuId" string is not a valid GUID. The
                    // catch blocks below handle it, as no caller observes an async void exception.
                    var ouId = new Guid(Container.Resolve<string>("OuId"));
                    var collection = await System.Threading.Tasks.Task.Run(() => DepositService.GetOuBankAccount(new OuBankAccountCriteria
                    {
                        OuId = ouId
                    }));

                    foreach (var item in collection.ToList())
                    {
                        // Each description is followed by a newline, so descriptions "A" and "B"
                        // give "A\nB\n"; concatenating onto a null ListOuBank yields just the
                        // first description.
                        ListOuBank = ListOuBank + item.Description + Environment.NewLine;
                    }
                }
                else
                {
                    ListOuBank = str;
                }

                // Needed because the ListOuBank setter does not notify bindings itself.
                RaisePropertyChanged("ListOuBank");
            }
            catch (FaultException<Alrato.Core.DataValidationException> fex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<Alrato.Core.UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed();
            }
            catch (XmlException)
            {
                ConnectionServerError();
            }
            catch (Exception ex)
            {
                ISendMailService service = DependencyService.Get<ISendMailService>();
                if (service != null)
                {
                    service.Send(ex.ToString());
                }
            }
        }



        #endregion
    }
}
