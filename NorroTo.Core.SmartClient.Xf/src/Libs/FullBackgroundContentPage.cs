/*
 * A ContentPage subclass that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
   public  class FullBackgroundContentPage:ContentPage
    {
        public FullBackgroundContentPage()
        {
          
        }

    }
}
