using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// An image whose Source is a web address.
    /// </summary>
    public class UrlImage : Image
    {
    }
}
