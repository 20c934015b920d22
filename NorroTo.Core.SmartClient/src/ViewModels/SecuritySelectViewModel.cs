/*
 * Lets the user choose between setting a personal PIN and skipping straight to game selection.
 * NavigateToSecurityCommand takes a nullable bool: true raises ChangeToPasswordContent, while
 * false or null navigates to the GameSelect route. The password and email view models are filled
 * by Unity property injection.
 */
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Lf.AppServiceContract;
using System;
using System.Reflection;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class SecuritySelectViewModel : ViewModelBase
    {
        public AsyncEvent<EventArgs> ChangeToPasswordContent;
        public DelegateCommand<bool?> NavigateToSecurityCommand { get; set; }
        INavigationService NavigationService;


        /// <summary>
        /// Property injection runs after construction, so these are still null inside the
        /// constructor and Initial.
        /// </summary>
        [Dependency]
        public SecurityPasswordViewModel SecurityPasswordVM { get; set; }

        [Dependency]
        public SecurityEmailViewModel SecurityEmailViewModel { get; set; }

        public SecuritySelectViewModel(INavigationService navigationService, IUnityContainer container) :
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(SecuritySelectViewModel).GetTypeInfo().Assembly)
        {
            Container = container;
            NavigationService = navigationService;
            Initial();
        }

        #region Pre Construcor
        public void Initial()
        {
            NavigateToSecurityCommand = new DelegateCommand<bool?>(NavigateToSecurity);
        }
        #endregion

        private void NavigateToSecurity(bool? isUsePin)
        {
            // Both null and false fall through to game selection.
            if (isUsePin != null && isUsePin == true)
            {
                // Raised without awaiting; a subscriber is expected to swap in the password
                // content.
                ChangeToPasswordContent?.InvokeAsync(this, null);
            }
            else
            {
                NavigateToGameSelect(this, null);
            }
        }

        private void NavigateToGameSelect(object sender, EventArgs e)
        {
            // The menu is hidden before navigating away; OnNavigatingTo shows it again when this
            // page is entered.
            HideMenu = true;
            RegisterPopupEvent();
            Navigate("/Main/Navigation/GameSelect");
        }

        #region property
        /// <summary>
        /// Each read translates again, so the text follows the current resource culture.
        /// </summary>
        public string SecuritySelectLabel => Translate("SecuritySelect_Label_SelectSecuritySetting");
        public string SetPersonalPasswordLabel => Translate("SecuritySelect_Label_SetPersonalPassword");
        public string EnterEmailLabel => Translate("SecuritySelect_Label_EnterEmail");
        #endregion

        #region Navigated function
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            HideMenu = false;
            base.OnNavigatingTo(parameters);
        }
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        #endregion
    }
}
