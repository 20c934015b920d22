namespace NorroTo.Lf.SmartClient.Xf.Views
{
    using NorroTo.Core.SmartClient.Xf.Libs;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatisticsPage : DefaultPage
    {
    }
}
