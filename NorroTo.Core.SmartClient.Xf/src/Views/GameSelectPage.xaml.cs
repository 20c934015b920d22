/*
 * Slides the page's PartR element sideways when its GameSelectViewModel raises transition events.
 * Handlers are attached when the page appears or gets a new binding context, and detached when it
 * disappears.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using NorroTo.Core.SmartClient.Xf.Libs;
namespace NorroTo.Core.SmartClient.Xf.Views {
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class GameSelectPage : DefaultPage {
		public GameSelectPage ()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			
			base.OnAppearing();
			if (BindingContext is ViewModels.GameSelectViewModel vm)
			{
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		protected override void OnBindingContextChanged()
		{
			
			base.OnBindingContextChanged();
			if (BindingContext is ViewModels.GameSelectViewModel vm)
			{
				// Removing first means the same view model cannot end up holding a handler twice
				// when the context is set again.
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionOut += Vm_TransitionOut;
				vm.TransitionIn += Vm_TransitionIn;
			}
		}

		public async Task Vm_TransitionOut(object sender, EventArgs e)
		{
			// Moves PartR 1000 units right over 1000 ms; awaiting lets the caller wait for the
			// slide to finish.
			await this.PartR.TranslateTo(1000, 0, 1000);
		}

		public async Task Vm_TransitionIn(object sender, EventArgs e)
		{
			// Brings PartR back to its layout position over 1000 ms.
			await Task.Run(() => { PartR.TranslateTo(0, 0, 1000); });
		}

		protected override void OnDisappearing()
		{
			if (BindingContext is ViewModels.GameSelectViewModel vm)
			{
				vm.TransitionOut -= Vm_TransitionOut;
				vm.TransitionIn -= Vm_TransitionIn;
			}
			base.OnDisappearing();
		}
	}
}
