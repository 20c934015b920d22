using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    /// <summary>
    /// The deposit entry: one way to top up, by bank transfer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositPage : DefaultPage
    {
        public DepositPage()
        {
            InitializeComponent();
        }
    }
}
