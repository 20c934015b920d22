/*
 * Sets up the profile page, gives it a translated title and passes its AddressList to the
 * ProfileViewModel in its BindingContext.
 */
using PropertyChanged;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient.Xf.ViewModels;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Views
{
    [DoNotNotify]
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePage : DefaultPage
	{
		public ProfilePage()
		{
			// Runs before the cast below, which throws unless BindingContext is a ProfileViewModel
			// by then.
			this.InitializeComponent();

		    this.Title = "Profile_Title".Translate();

		    ((ProfileViewModel) this.BindingContext).AddressList = this.AddressList;
		}
	}
}
