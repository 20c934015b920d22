/*
 * Starts the deposit flow. NavigateToBankTransferCommand asks the deposit service whether the user
 * already has a bank account. If so it routes to BankTransferDetail, otherwise to
 * CreateBankAccount, where one can be added. Server faults and connection errors map to popups or
 * the base class's handlers.
 */
using System;
using System.Threading.Tasks;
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

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class DepositViewModel : ViewModelBase
    {
        public IDepositService DepositService { get; set; }

        public DelegateCommand NavigateToBankTransferCommand { get; set; }
             
        public DepositViewModel(INavigationService navigationService, IUnityContainer container) : 
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(DepositViewModel).GetTypeInfo().Assembly)
        {
            Initial();
        }

        #region "Method"

        public void Initial()
        {
            // The service is resolved before the command is created, so the command never runs
            // without it.
            DepositService = (IDepositService)Container.Resolve(typeof(IDepositService));
            NavigateToBankTransferCommand = new DelegateCommand(NavigateToBankTransfer);
        }

        private async void NavigateToBankTransfer()
        {
            try
            {   
                // CheckHasBankAccount is synchronous, so Task.Run moves it off the UI thread;
                // because this is async void, its errors must be caught here.
                var status = await System.Threading.Tasks.Task.Run(() => DepositService.CheckHasBankAccount());
                if (status)
                {
                    Navigate("BankTransferDetail");
                }
                else
                {
                    Navigate("CreateBankAccount");
                }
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
            catch (Exception)
            {

            }
        }

        #endregion

        #region "Life cycle"

        /// <summary>
        /// The theme is requested each time this page is shown, including on return from the pages
        /// it navigates to.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }

        #endregion
    }
}
