/*
 * Layout for one tab page, which SgTab shows or hides by Id.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using Xamarin.Forms;

        public class SgTabDetailItem : StackLayout
        {
                public SgTabDetailItem()
                {
                }
        }
}
