/*
 * Code-behind for a XAML-compiled page derived from DefaultPage; its constructor only builds the
 * content declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WatchAdsPage : DefaultPage
	{
		public WatchAdsPage ()
		{
			InitializeComponent ();
		}
	}
}
