/*
 * Slides the PartR element of a settings page off-screen and back whenever its SettingViewModel
 * raises TransitionOut or TransitionIn. Handlers are attached in OnAppearing and in
 * OnBindingContextChanged, and detached in OnDisappearing, so the view model drives the animation
 * only while the page is shown.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf.Libs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorroTo.Core.SmartClient.Xf.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SettingPage : DefaultPage
  {
    public SettingPage()
    {
      this.InitializeComponent();
    }

    public async Task Vm_TransitionOut(object sender, EventArgs e)
    {
      // Moves PartR 1000 units to the right over 1000 ms.
      await this.PartR.TranslateTo(1000.0, 0.0, 1000U);
    }

    public async Task Vm_TransitionIn(object sender, EventArgs e)
    {
      await Task.Run(() =>
      {
        // Returns PartR to its resting position over 1000 ms.
        this.PartR.TranslateTo(0.0, 0.0, 1000U);
      });
    }

    protected override void OnDisappearing()
    {
      SettingViewModel vm = this.BindingContext as SettingViewModel;
      if (vm != null)
      {
        // Detaching mirrors OnAppearing, so a hidden page stops reacting to the view model.
        vm.TransitionOut -= new Func<object, EventArgs, Task>(this.Vm_TransitionOut);
        vm.TransitionIn -= new Func<object, EventArgs, Task>(this.Vm_TransitionIn);
      }
      base.OnDisappearing();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      SettingViewModel vm = this.BindingContext as SettingViewModel;
      if (vm != null)
      {
        vm.TransitionOut += new Func<object, EventArgs, Task>(this.Vm_TransitionOut);
        vm.TransitionIn += new Func<object, EventArgs, Task>(this.Vm_TransitionIn);
      }
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      SettingViewModel vm = this.BindingContext as SettingViewModel;
      if (vm != null)
      {
        // Removing first means binding the same view model again does not register a second
        // handler.
        vm.TransitionOut -= new Func<object, EventArgs, Task>(this.Vm_TransitionOut);
        vm.TransitionIn -= new Func<object, EventArgs, Task>(this.Vm_TransitionIn);
        vm.TransitionOut += new Func<object, EventArgs, Task>(this.Vm_TransitionOut);
        vm.TransitionIn += new Func<object, EventArgs, Task>(this.Vm_TransitionIn);
      }
    }
  }
}
