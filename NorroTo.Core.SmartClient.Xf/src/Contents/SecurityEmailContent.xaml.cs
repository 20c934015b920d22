using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Contents
{
    /// <summary>
    /// The first-login e-mail form; its submit leads on to GameSelect.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecurityEmailContent : ContentView
    {
        public SecurityEmailContent()
        {
            InitializeComponent();
        }
    }
}
