using NorroTo.Core.SmartClient.Extensions;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.Rendering.Pages;  
using NorroTo.Lf.SmartClient.Xf.ViewModels;
using NorroTo.Lf.SmartClient.Xf.Libs;
using Xamarin.Forms;
using LibsLf = NorroTo.Lf.SmartClient.Xf.Libs;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    /// <summary>
    /// A form that is used to view campaign information
    /// </summary>
    public partial class CampaignPage : DefaultPage
    {
     
    }
}
