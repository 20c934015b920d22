/*
 * View model for the ads page. Its constructor only forwards the navigation service, the Unity
 * container, the AppResources resource base name, this assembly and false to ViewModelBase.
 */
using Prism.Navigation;
using Prism.Services;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Core.SmartClient.Services;
using System.Reflection;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class WatchAdsViewModel : ViewModelBase
    {
        public WatchAdsViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources",
                 typeof(WatchAdsViewModel).GetTypeInfo().Assembly, false
            )
        {
        }
        public void Initial()
        {


        }
 
    }
}
