// Stand-in for Rg.Plugins.Popup: popup pages kept on a stack above the application's page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // True closes the popup on a tap outside its content.
        protected virtual bool OnBackgroundClicked() => true;

        // What the platform calls on a tap outside the content.
        public void SendBackgroundClick()
        {
            // Rg's PopupPage returns its CloseWhenBackgroundIsClicked property, true by default,
            // from OnBackgroundClicked. This stub has no such property, so only an override can
            // keep the popup open on a background tap.
            if (OnBackgroundClicked()) PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    // Changes run on the main thread; a pushed popup's parent is the main page, so it finds the
    // application's resources. No animation.
    class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack;

        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(() =>
        {
            if (_stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            page.Parent = Application.Current.MainPage;
            _stack.Add(page);
            page.SendAppearing();
        });

        public Task PopAsync(bool animate = true) => OnMainThread(() =>
        {
            if (_stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            Remove(_stack.Last());
        });

        public Task PopAllAsync(bool animate = true) => OnMainThread(() =>
        {
            if (_stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            foreach (var page in _stack.ToList()) Remove(page);
        });

        public Task RemovePageAsync(PopupPage page, bool animate = true) => OnMainThread(() =>
        {
            if (!_stack.Contains(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            Remove(page);
        });

        void Remove(PopupPage page)
        {
            _stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }

        static Task OnMainThread(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            void Run()
            {
                try { action(); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            }
            if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(Run); else Run();
            return done.Task;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);
        public static Task PopPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAsync(animate);
        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAllAsync(animate);
        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}

namespace Rg.Plugins.Popup.Enums
{
    // Rg's move-animation directions; here so that `using Rg.Plugins.Popup.Enums;` compiles (no animation is used).
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}
