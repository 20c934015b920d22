/*
 * Flyout root page; App walks its Detail and opens it through IsPresented.
 */
using Xamarin.Forms;

namespace NorroTo.App.Views
{
    public partial class MainPage : MasterDetailPage
    {

        public MainPage()
        {
            InitializeComponent();
        }
    }
}
