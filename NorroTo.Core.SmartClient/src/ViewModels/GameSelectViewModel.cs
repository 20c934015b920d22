/*
 * Loads the active promotion messages when the view model is built and exposes their texts as a
 * list of strings for the game selection screen. The same list is registered in the Unity
 * container under the name "PromotionMessage", so other code can resolve it. Service failures are
 * turned into the base class's popup or error handlers, and unexpected errors are sent through a
 * mail service when the platform provides one. Every time the page is shown, the theme music
 * starts.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using Unity;
using Unity.Lifetime;
using NorroTo.Core.AppServiceContract;
using Fs.SmartClient.Client;
using System.ServiceModel;
using Alrato.Core;
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Services;
using NorroTo.Core.SmartClient.Libs;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class GameSelectViewModel : ViewModelBase
    {
        private List<string> scrollList;

        public IPromotionMessageService PromotionMessageService { get; set; }
        public GameSelectViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(GameSelectViewModel).GetTypeInfo().Assembly, false)
        {
            // Loading runs here, so the messages are fetched once for each instance.
            Initial();
        }

        /// <summary>
        /// The empty list is assigned first, so ScrollList is not null if the fetch throws. The
        /// service must be resolved before ChangeScrollList, which calls it.
        /// </summary>
        public void Initial()
        {
            ScrollList = new List<string>();
            PromotionMessageService = Container.Resolve<IPromotionMessageService>();

            ChangeScrollList();
        }

        public List<string> ScrollList { 
            get { 
                return scrollList; 
            }
            set
            {
                scrollList = value;
            }
            
        }

        private void ChangeScrollList()
        {
            try
            {
                // Each active message becomes one string, in the order the service returns them.
                List<PromotionMessageData> promotionMessageData = PromotionMessageService.GetAllActiveMessage().ToList();
                ScrollList = promotionMessageData.Select(t => t.Message).ToList();
                // Registration only happens on success, and the container-controlled lifetime
                // makes later resolves return this same list instance.
                Container.RegisterInstance(typeof(List<string>), "PromotionMessage", ScrollList, new ContainerControlledLifetimeManager());
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Only a data-validation fault shows the server's own message text. The other
                // known failures go to the base handlers.
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException <Alrato.Core.UserNotLoginException> ex)
            {
                UserNotLogin();
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                InternetFailed(false);
            }
            catch (XmlException ex)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Any other error is swallowed after it is mailed, or silently if no mail service
                // is registered.
                ISendMailService send = DependencyService.Get<ISendMailService>();
                if (send != null)
                {
                    send.Send(ex.ToString());
                }
                
            }

        }

        /// <summary>
        /// These navigation overrides only pass through to the base class.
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

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The base class handles the navigation first, then the theme music starts.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);

        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
    }
}
