/*
 * Fetches the operator's bank accounts for the registered OuId through IDepositService on a
 * background task, maps each one into an OuBankAccountViewModel for binding, and offers a command
 * that copies an account number to the clipboard. The constructor calls Initial, which resolves
 * the service before starting the load, so the list fills in asynchronously after construction.
 * Login faults, an unreachable endpoint and XML errors go to the base-class handlers; any other
 * exception is only mailed when a mail service is registered.
 */
using Acr.UserDialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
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

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// View model for the screen that lists the operator's bank accounts to transfer to.
    /// </summary>
    public class BankTransferDetailViewModel : ViewModelBase
    {
        #region "Properties"
        IDepositService DepositService { get; set; }
        #endregion 

        #region <<< Constructor >>>
        public BankTransferDetailViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(BankTransferDetailViewModel).GetTypeInfo().Assembly, false)
        {
            Initial();
        }
        #endregion

        #region <<< Configure >>>
        public void Initial()
        {            
            // Must come before LoadOuBank on the next lines, because the load reads
            // DepositService.
            DepositService = Container.Resolve<IDepositService>();
            // The null-conditional call means a tap does nothing when no clipboard service is
            // registered; the string is passed through unchanged.
            CopyToClipboardCommand = new DelegateCommand<string>(accountNo => DependencyService.Get<Services.IClipboardService>()?.SetText(accountNo));
            this.LoadOuBank();
        }
        #endregion

        #region <<< Binding Properties >>>
        private ObservableCollection<OuBankAccountViewModel> ouBankList;
        public ObservableCollection<OuBankAccountViewModel> OuBankList
        {
            get { return this.ouBankList; }
            set
            {
                this.ouBankList = value;
                RaisePropertyChanged("OuBankList");
            }
        }

        #endregion 

        #region <<< Commands >>>     
        /// <summary>
        /// The parameter is the account number supplied by the view's binding, not a value held by
        /// this view model.
        /// </summary>
        public DelegateCommand<string> CopyToClipboardCommand { get; set; }
        #endregion 

        #region <<< Handler Commands >>>
        /// <summary>
        /// async void and started from the constructor, so all errors are handled here; the loading
        /// indicator is hidden in finally on every path.
        /// </summary>
        public async void LoadOuBank()
        {
            Acr.UserDialogs.IUserDialogs dialogService = UserDialogs.Instance;
            try
            {
                dialogService.ShowLoading(Translate("ProgressDialog_Loading"));
                // A malformed OuId throws here and is caught by the general handler, which leaves
                // the list unset.
                var ouId = new Guid(Container.Resolve<string>("OuId"));
                // Task.Run keeps the blocking service call off the UI thread while the loading
                // indicator is shown.
                var result = await Task.Run(() => DepositService.GetOuBankAccount(new OuBankAccountCriteria { OuId = ouId }));
                // Each service record is mapped to a display view model; BankBranchCode is filled
                // from BankBranchName as written.
                this.OuBankList = new ObservableCollection<OuBankAccountViewModel>(result.Select(t=> new OuBankAccountViewModel()
                {
                    AccountName = t.AccName,
                    AccountNo = t.AccNo,
                    BankBranchCode = t.BankBranchName,
                    BankLogoPicPath = t.BankLogoPicPath,
                    BankBranchName = t.BankBranchName,
                    BankCode = t.BankCode,
                    BankName = t.BankName,
                    Id = t.Id,
                    OuId = t.OuId,
                    Description = t.Description
                }));
                // The indicator is hidden again in finally, so on success HideLoading runs twice.
                dialogService.HideLoading();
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
                // The user sees nothing here, and OuBankList keeps its previous value, which is
                // null on the first load.
                var mailservice = DependencyService.Get<Services.ISendMailService>();
                if (mailservice != null)
                    mailservice.Send(ex.ToString());
            }
            finally
            {
                dialogService.HideLoading();
            }
        }        
        #endregion

        #region <<< Life Cycle >>>                

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Base handling runs before the theme music starts.
            base.OnNavigatedTo(parameters);
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        #endregion
    }
}
