using NorroTo.Lf.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.Xf.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignPage
    {
    }
}
