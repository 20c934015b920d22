using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A tab button image that shows SelectedImage or UnselectedImage.
    /// </summary>
    public class BetterTabImageButton : Image
    {
        public ImageSource SelectedImage { get; set; }
        public ImageSource UnselectedImage { get; set; }
    }

    public class BetterTabImageButtons : StackLayout
    {
    }
}
