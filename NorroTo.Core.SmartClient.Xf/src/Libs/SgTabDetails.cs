/*
 * Grid holding SgTabDetailItem pages; SgTab locates it by exact type.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using Xamarin.Forms;
        public class SgTabDetails : Grid
        {
                public SgTabDetails()
                {
                }
        }
}
