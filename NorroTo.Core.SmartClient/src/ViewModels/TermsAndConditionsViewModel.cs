/*
 * Backs the terms-and-conditions view with a view model that has no state or behaviour of its own.
 * The constructor only passes the navigation service, container, resource name and assembly to
 * ViewModelBase, and Initial does nothing.
 */
using Unity;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Service;
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Libs;
using VeldeLin.Core;
using Xamarin.Essentials;
using System.Reflection;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class TermsAndConditionsViewModel : ViewModelBase
    {
        public TermsAndConditionsViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(TermsAndConditionsViewModel).GetTypeInfo().Assembly, false)
        {
        }

        public void Initial()
        {
        }
    }
}
