/*
 * Collects a report of a bank transfer deposit (amount, receiving organisation account, transfer
 * date and time, contact details) and submits it through IDepositService. Construction resolves
 * the service, wires ConfirmCommand, seeds the date and time with the current moment and starts
 * Load, which fills OuBankList and the user's own bank fields in the background. Confirm validates
 * the inputs and shows a confirmation popup whose agree handler, ConfirmActual, builds the request
 * with CreateRequest and sends it. On success a second popup's agree handler goes back a page.
 * Both handlers share AgreePopupEvent, and each is removed before it is added so it is never
 * subscribed twice.
 */
using Acr.UserDialogs;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using Unity;
using Xamarin.Forms;
using Alrato.Core;
using VeldeLin.En;
using VeldeLin.En.AppServiceContract;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class BankTransferConfirmationViewModel : ViewModelBase
    {
        #region "Properties"
        /// <summary>
        /// Resolved from the container in Initial, so Load and ConfirmActual find it already set.
        /// </summary>
        public IDepositService DepositService { get; set; }
        #endregion 

        #region <<< Constructor >>>
        public BankTransferConfirmationViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(BankTransferConfirmationViewModel).GetTypeInfo().Assembly, false)
        {
            // Runs inside the constructor, so it relies on the Container handed to the base
            // constructor.
            Initial();
        }
        #endregion

        #region <<< Configure >>>
        public void Initial()
        {
            // Must come before Load, which calls the service.
            DepositService = Container.Resolve<IDepositService>();
            this.ConfirmCommand = new DelegateCommand(Confirm);
            DateTimeOffset now = DateTimeOffset.Now;
            // Only hours and minutes of TransferTime are used later, so a start time of 14:37:52
            // is submitted as 14:37.
            this.TransferDate = now.Date;
            this.TransferTime = now.TimeOfDay;
            // Load is async void, so construction finishes before the service calls return and the
            // bound properties are filled later through their change notifications.
            Load();
        }
        #endregion

        #region <<< Binding Properties >>>
        private string comment;
        public string Comment
        {
            get { return this.comment; }
            set
            {
                this.comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        private string tel;
        public string Tel
        {
            get { return this.tel; }
            set
            {
                this.tel = value;
                RaisePropertyChanged("Tel");
            }
        }

        /// <summary>
        /// Nullable so an empty entry can be held; Validation rejects null as well as zero or
        /// negative values.
        /// </summary>
        private Decimal? amount;
        public Decimal? Amount
        {
            get { return this.amount; }
            set
            {
                this.amount = value;
                RaisePropertyChanged("Amount");
            }
        }

        private ObservableCollection<OuBankAccountDisplayData> ouBankList;
        public ObservableCollection<OuBankAccountDisplayData> OuBankList
        {
            get { return this.ouBankList; }
            set
            {
                this.ouBankList = value;
                RaisePropertyChanged("OuBankList");
            }
        }

        /// <summary>
        /// Validation requires this to be set, because CreateRequest reads its Id unchecked.
        /// </summary>
        private OuBankAccountDisplayData selectedOuBank;
        public OuBankAccountDisplayData SelectedOuBank
        {
            get { return this.selectedOuBank; }
            set
            {
                this.selectedOuBank = value;
                RaisePropertyChanged("SelectedOuBank");
            }
        }
        
        private TimeSpan transferTime;
        public TimeSpan TransferTime
        {
            get { return this.transferTime; }
            set
            {
                this.transferTime = value;
                RaisePropertyChanged("TransferTime");
            }
        }

        private DateTime transferDate;
        public DateTime TransferDate
        {
            get { return this.transferDate; }
            set
            {
                this.transferDate = value;
                RaisePropertyChanged("TransferDate");
            }
        }

        private string userBankName;
        public string UserBankName
        {
            get { return this.userBankName; }
            set
            {
                this.userBankName = value;
                RaisePropertyChanged("UserBankName");
            }
        }

        private string userBankAccountName;
        public string UserBankAccountName
        {
            get { return this.userBankAccountName; }
            set
            {
                this.userBankAccountName = value;
                RaisePropertyChanged("UserBankAccountName");
            }
        }

        /// <summary>
        /// These three user fields are filled only when GetCurrentUserBankAccount returns an
        /// account; otherwise they stay null and are sent as null.
        /// </summary>
        private string userBankAccountNo;
        public string UserBankAccountNo
        {
            get { return this.userBankAccountNo; }
            set
            {
                this.userBankAccountNo = value;
                RaisePropertyChanged("UserBankAccountNo");
            }
        }

        #endregion 

        #region <<< Commands >>>
        /// <summary>
        /// No can-execute check is attached; all input checks happen inside Confirm.
        /// </summary>
        public DelegateCommand ConfirmCommand { get; set; }

        #endregion 

        #region <<< Handler Commands >>>

        private async void Load()
        {
            try
            {
                // The OU id is registered in the container as a named string; a value that is not
                // a GUID makes the Guid constructor throw, which lands in the general catch below.
                var ouId = new Guid(Container.Resolve<string>("OuId"));
                // Task.Run keeps the blocking service call off the UI thread; the two calls run
                // one after the other, so the bank list is shown before the user's own account is
                // fetched.
                var ouBankAccounts = await Task.Run(() => DepositService.GetOuBankAccount(new OuBankAccountCriteria { OuId = ouId }));
                this.OuBankList = new ObservableCollection<OuBankAccountDisplayData>(ouBankAccounts);
                var userBankAccount = await Task.Run(() => DepositService.GetCurrentUserBankAccount());
                if (userBankAccount != null)
                {
                    this.UserBankAccountName = userBankAccount.AccountName;
                    this.UserBankAccountNo = userBankAccount.AccountNo;
                    this.UserBankName = userBankAccount.BankName;
                }
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (FaultException<DataValidationException> fex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message
                           , Translate("Popup_Button_OK"));
            }
            catch (EndpointNotFoundException enfex)
            {
                await InternetFailed();
            }
            catch (XmlException xmlex)
            {
                ConnectionServerError();
            }
            catch (Exception ex)
            {
                // Here unexpected errors are only mailed, with no popup shown to the user.
                var mailservice = DependencyService.Get<Services.ISendMailService>();
                if (mailservice != null)
                    mailservice.Send(ex.ToString());
            }
        }        

        private void Confirm()
        {
            if (this.Validation())
            {
                // Removing first keeps one subscription when Confirm is pressed again after a
                // cancelled popup; removing a handler that is not attached does nothing.
                this.AgreePopupEvent -= ConfirmActual;
                this.AgreePopupEvent += ConfirmActual;
                DisplayPopup(Translate("Popup_Label_Message"),
                            Translate("Popup_Deposit_BankTransferConfirm_TransferConfirm"),
                            Translate("Popup_Button_OK"),
                            Translate("Popup_Button_Cancel"),
                            this.AgreePopupEvent);
            }
        }

        private async Task ConfirmActual(object sender, EventArgs e)
        {
            // Unsubscribes at once so a later agreement on the same event, such as the success
            // popup below, does not submit the deposit again.
            this.AgreePopupEvent -= ConfirmActual;
            Acr.UserDialogs.IUserDialogs dialogService = UserDialogs.Instance;
            // CreateRequest reads Amount.Value and SelectedOuBank.Id without checks; Confirm only
            // reaches here after Validation has confirmed both.
            DepositTransactionData request = this.CreateRequest();
            if (request != null)
            {
                try
                {
                    dialogService.ShowLoading(Translate("ProgressDialog_Loading"));
                    await Task.Run(() => { DepositService.AddDepositTransaction(request); });
                    // Hidden before the success popup so the spinner does not cover it; the
                    // finally block hides it again, and on any failure that is where it is hidden.
                    dialogService.HideLoading();
                    // By now ConfirmActual is detached, so agreeing on the success popup only runs
                    // the navigation.
                    this.AgreePopupEvent -= GoToGameSelect;
                    this.AgreePopupEvent += GoToGameSelect;
                    DisplayPopup(Translate("Popup_Label_Message"),
                                   Translate("Popup_Deposit_BankTransferConfirm_TransferConfirmSuccess"),
                                   Translate("Popup_Button_OK"),
                                   this.AgreePopupEvent);  
                }
                catch (FaultException<DataValidationException> fex)
                {
                    DisplayPopup(Translate("Popup_Label_Warning"), fex.Detail.Message
                                , Translate("Popup_Button_OK"));
                }
                catch (FaultException<UserNotLoginException>)
                {
                    UserNotLogin();
                }
                catch (EndpointNotFoundException enfex)
                {
                    InternetFailed();
                }
                catch (XmlException xmlex)
                {
                    ConnectionServerError();
                }
                catch (Exception ex)
                {
                    var mailservice = DependencyService.Get<Services.ISendMailService>();
                    if (mailservice != null)
                        mailservice.Send(ex.ToString());
                    // Unlike Load, this path also shows the exception text to the user after
                    // mailing it.
                    DisplayPopup(Translate("Popup_Label_Warning"), ex.Message
                                , Translate("Popup_Button_OK"));
                }
                finally
                {
                    dialogService.HideLoading();
                }
            }
        }

        private Boolean Validation()
        {
            // Rejects a missing or non-positive amount: 0 or -5 fail, 0.01 passes.
            if (!this.Amount.HasValue || (this.Amount.HasValue && this.Amount.Value <= 0M))
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Deposit_BankTransferConfirm_NullBalance")
                             , Translate("Popup_Button_OK"));
                return false;
            }

            if (this.SelectedOuBank == null)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Deposit_BankTransferConfirm_Label_PlsSelectBank")
                             , Translate("Popup_Button_OK"));
                return false;
            }

            // Builds the chosen moment with seconds set to 0 and today's local UTC offset, not the
            // offset that applied on the chosen date. Picking 14:38 at 14:37:52 gives 14:38:00,
            // which is later than now and is rejected; 14:37 is accepted.
            if (new DateTimeOffset(this.TransferDate.Year, this.TransferDate.Month, this.TransferDate.Day, this.TransferTime.Hours, this.TransferTime.Minutes, 0, TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow)) > DateTimeOffset.Now)
            {
                DisplayPopup(Translate("Popup_Label_Warning")
                            , Translate("Popup_Deposit_BankTransferConfirm_WrongTime01") + Environment.NewLine + Translate("Popup_Deposit_BankTransferConfirm_WrongTime02")
                            , Translate("Popup_Button_OK"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Agree handler for the success popup; it queues the back navigation on the main thread
        /// and returns without waiting for it.
        /// </summary>
        public async Task GoToGameSelect(object sender, EventArgs e) 
        {            
            // Dismiss Current Page (Popup)
            Device.BeginInvokeOnMainThread(() => {
                NavigateToBackPage();
            });
        }

        private DepositTransactionData CreateRequest()
        {
            // Uses the same construction as Validation so the submitted DepositDateTime matches
            // the value that was checked; SubmitDateTime records when the request is built.
            var transferDateTime = new DateTimeOffset(this.TransferDate.Year, this.TransferDate.Month, this.TransferDate.Day, this.TransferTime.Hours, this.TransferTime.Minutes, 0, TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow));
            return new DepositTransactionData()
            {
                Amount = this.Amount.Value,
                OuBankAccountId = this.SelectedOuBank.Id,
                DepositDateTime = transferDateTime,
                SubmitDateTime = DateTimeOffset.Now,
                CustomerAccountName = this.UserBankAccountName,
                CustomerAccountNo = this.UserBankAccountNo,
                CustomerBankName = this.UserBankName,
                Comment = this.Comment,
                Tel = this.Tel,
            };
        }
        #endregion

        #region <<< Navigation >>>

        /// <summary>
        /// These overrides only forward to the base implementation.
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

        #endregion

        #region <<< Life Cycle >>> 
       
        /// <summary>
        /// Runs the base handling, then starts the theme music on each arrival at this page.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }        

        #endregion 
    }
}
