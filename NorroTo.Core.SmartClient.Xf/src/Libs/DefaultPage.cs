/*
 * Base content page that applies the app-wide page template and background image and hides the
 * navigation bar. Each time it appears, it gives its Navigation to a ViewModelBase binding context
 * and records whether it is the root of the stack. The hardware back button is consumed here and
 * becomes an exit request.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using System;
        using System.Linq;
        using ViewModels;
        using Xamarin.Forms;

        public class DefaultPage : FullBackgroundContentPage
        {
                public DefaultPage()
                {
                        // Searches the application resources for the key "PageTemplate". When that
                        // key is absent, FirstOrDefault yields an empty pair whose null Value
                        // leaves ControlTemplate null.
                        var findTemplate = Application.Current.Resources.Where(t => t.Key == "PageTemplate").FirstOrDefault();
                        this.ControlTemplate = findTemplate.Value as ControlTemplate;
                        this.BackgroundImage = "background.jpg";
                        NavigationPage.SetHasNavigationBar(this, false);
                }

                protected override void OnAppearing()
                {
                        base.OnAppearing();

                        var vm = this.BindingContext as ViewModelBase;

                        if (vm != null)
                        {
                                vm.Navigation = this.Navigation;

                                // A single page on the stack means this page is the root. For
                                // example, a page pushed over the root sees a count of 2 and gets
                                // IsMainPage false.
                                if (this.Navigation.NavigationStack.Count() > 1)
                                {
                                        vm.IsMainPage = false;
                                }
                                else
                                {
                                        vm.IsMainPage = true;
                                }
                        }
                }

                protected override void OnDisappearing()
                {
                    base.OnDisappearing();
                }

                /// <summary>
                /// Returning true marks the press as handled, so the platform does not pop the
                /// page. The press only leads to the view model's exit path, and only when its exit
                /// command can execute.
                /// </summary>
                protected override bool OnBackButtonPressed()
                {
                        var vm = this.BindingContext as ViewModelBase;

                        // 終了コマンド
                        if(vm != null && vm.ExitApplicationCommand.CanExecute())
                        {
                                vm.ExitApplication();
                        }

                        return true;
                }
        }
}
