/*
 * Declares a Xamarin.Forms page derived from DefaultPage, with XAML compilation enabled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CampaignPage : NorroTo.Core.SmartClient.Xf.Libs.DefaultPage
	{
		public CampaignPage()
		{
		}
	}
}
