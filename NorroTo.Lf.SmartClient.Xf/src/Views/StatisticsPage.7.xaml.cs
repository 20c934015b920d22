using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.Xf.Components;
using NorroTo.Lf.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.Xf.Both.Components;
using NorroTo.Lf.SmartClient.ServiceMethodSet.DBModel;
using NorroTo.Lf.SmartClient.Common.Models.ClassInOut;
using NorroTo.Lf.SmartClient.Xf.Both.Generates;
using ServiceMethodSet;
using VeldeLin.In.Platform32.AppServiceContract;
using VeldeLin.En.AppServiceContract;
using VeldeLin.En.AppServiceContract.Models.ClassesInOut;
using NorroTo.Core.SmartClient.DataModel.CommRefs;
using FFImageLoading.Forms;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatisticsPage : DefaultPage
    {
    }
}
