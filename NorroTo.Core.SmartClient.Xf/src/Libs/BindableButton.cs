using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A button driven by its bound Command.
    /// </summary>
    public class BindableButton : Button
    {
    }
}
