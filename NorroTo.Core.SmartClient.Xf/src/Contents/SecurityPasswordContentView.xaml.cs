/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML and compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Core.SmartClient.Xf.Contents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecurityPasswordContentView : ContentView
	{
		public SecurityPasswordContentView()
		{
			// Builds the controls declared in the paired XAML; the view stays empty until this
			// runs.
			InitializeComponent();
		}
	}
}
