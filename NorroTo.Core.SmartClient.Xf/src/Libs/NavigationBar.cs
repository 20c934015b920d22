using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// The bar at the top of a form page.
    /// </summary>
    public class NavigationBar : ContentView
    {
    }
}
