using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A tab-like button of a form.
    /// </summary>
    public class NextFocusButton : Button
    {
    }
}
