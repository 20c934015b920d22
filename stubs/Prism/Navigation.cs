// Stand-in for Prism.Forms 7.0's page navigation (Prism.Navigation): navigation by URI over
// Xamarin.Forms pages, a view model per page, and the navigation-aware callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public enum NavigationMode { Back, New }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware { }

    public interface INavigationService
    {
        /// <summary>
        /// Prism 7.0's INavigationService also has NavigateAsync overloads that take a Uri, but
        /// this stub takes the target only as a string.
        /// </summary>
        Task NavigateAsync(string name);
        Task NavigateAsync(string name, NavigationParameters parameters);
        Task<bool> GoBackAsync();
        Task<bool> GoBackAsync(NavigationParameters parameters);
    }

    // Parameters Prism keeps for itself (the navigation mode), apart from the caller's.
    public interface INavigationParametersInternal
    {
        void Add(string key, object value);
    }

    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>, INavigationParametersInternal
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();
        readonly Dictionary<string, object> _internal = new Dictionary<string, object>();

        internal NavigationMode? Mode
        {
            get => _internal.TryGetValue("__NavigationMode", out var mode) ? (NavigationMode?)mode : null;
            set => _internal["__NavigationMode"] = value;
        }

        void INavigationParametersInternal.Add(string key, object value) => _internal[key] = value;

        public NavigationParameters() { }

        // "?a=1&b=2", as a URI segment carries it.
        public NavigationParameters(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : null);
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key)
        {
            TryGetValue(key, out T value);
            return value;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                value = entry.Value == null ? default : entry.Value is T t ? t : (T)Convert.ChangeType(entry.Value, typeof(T));
                return true;
            }
            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class NavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this NavigationParameters parameters)
            => parameters.Mode ?? throw new ArgumentNullException("NavigationMode is not available");
    }

    // The navigation service of one page (Page), or of the application when Page is null.
    public class PageNavigationService : INavigationService
    {
        internal static readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();
        const string RemovePageSegment = "__RemovePage";
        readonly IUnityContainer _container;
        readonly Dictionary<Page, Page> _pushAfter = new Dictionary<Page, Page>();
        internal Page Page;

        public PageNavigationService(IUnityContainer container) => _container = container;

        Page CurrentPage => Page ?? Application.Current.MainPage;

        public Task NavigateAsync(string name) => NavigateAsync(name, null);

        // "/A/B" starts from a new root (MainPage); "A/B" starts from the current page; "../" removes it.
        public Task NavigateAsync(string name, NavigationParameters parameters)
        {
            if (name.StartsWith("../")) name = name.Replace("../", RemovePageSegment + "/");
            var segments = new Queue<string>(name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            return Process(name.StartsWith("/") ? null : CurrentPage, segments, parameters, null);
        }

        // Each segment's page is set up (and the rest of the URI beneath it) before it is shown.
        async Task Process(Page current, Queue<string> segments, NavigationParameters parameters, bool? modal)
        {
            if (segments.Count == 0) return;
            var segment = segments.Dequeue();
            if (segment == RemovePageSegment)
            {
                await RemoveAndProcess(current, segments, parameters);
                return;
            }
            var next = CreatePage(segment);
            if (current == null)
            {
                var old = Application.Current.MainPage;
                await Process(next, segments, parameters, null);
                await DoNavigateAction(CurrentPage, segment, next, parameters, () => Application.Current.MainPage = next);
                if (old != null) Destroy(old);
            }
            else if (current is MasterDetailPage master)
            {
                await Process(next, segments, parameters, !(next is NavigationPage));
                var old = master.Detail;
                await DoNavigateAction(Leaf(old), segment, next, parameters, null, () =>
                {
                    // Prism takes IsPresented from IsPresentedAfterNavigation when the
                    // master-detail page or its view model implements IMasterDetailPageOptions,
                    // and false otherwise; this stub has no such interface and always sets false.
                    master.IsPresented = false;
                    master.Detail = next;
                    if (old != null) Destroy(old);
                });
            }
            else if (current is NavigationPage navigationPage)
            {
                await Process(next, segments, parameters, false);
                await DoNavigateAction(current, segment, next, parameters, async () =>
                {
                    for (var page = next; page != null; page = TakePushAfter(page))
                        await navigationPage.PushAsync(page);
                });
            }
            else
            {
                await Process(next, segments, parameters, modal);
                var pushModal = modal ?? !(current.Parent is NavigationPage);
                // A page not yet in its NavigationPage (a deep link) has its next page pushed right after it.
                await DoNavigateAction(current, segment, next, parameters,
                    pushModal ? () => current.Navigation.PushModalAsync(next)
                    : current.Parent is NavigationPage ? () => current.Navigation.PushAsync(next)
                    : (Func<Task>)(() => { _pushAfter[current] = next; return Task.CompletedTask; }));
            }
        }

        async Task RemoveAndProcess(Page current, Queue<string> segments, NavigationParameters parameters)
        {
            if (!(current?.Parent is NavigationPage navigationPage))
                throw new InvalidOperationException("Removing views using the relative '../' syntax while navigating is only supported within a NavigationPage");
            var stack = navigationPage.Navigation.NavigationStack;
            var remove = new List<Page> { current };
            while (segments.Count > 0 && segments.Peek() == RemovePageSegment)
            {
                segments.Dequeue();
                remove.Add(stack[stack.Count - remove.Count - 1]);
            }
            await Process(current, segments, parameters, false);
            foreach (var page in remove)
            {
                navigationPage.Navigation.RemovePage(page);
                Destroy(page);
            }
        }

        Page TakePushAfter(Page page)
        {
            _pushAfter.TryGetValue(page, out var after);
            _pushAfter.Remove(page);
            return after;
        }

        public Task<bool> GoBackAsync() => GoBackAsync(null);

        // The same parameters go to OnNavigatingTo of the target, OnNavigatedFrom of the page left
        // and OnNavigatedTo of the target.
        public async Task<bool> GoBackAsync(NavigationParameters parameters)
        {
            var page = CurrentPage;
            var p = SegmentParameters(null, parameters, NavigationMode.Back);
            var modal = !(page.Parent is NavigationPage);
            var target = Leaf((modal ? null : Previous(page, page.Navigation.NavigationStack))
                ?? Previous(page, page.Navigation.ModalStack) ?? Application.Current.MainPage);
            Invoke<INavigatingAware>(target, a => a.OnNavigatingTo(p));
            var popped = !modal ? await page.Navigation.PopAsync()
                : page.Navigation.ModalStack.Count > 0 ? await page.Navigation.PopModalAsync() : null;
            if (popped == null) return false;
            Invoke<INavigatedAware>(page, a => a.OnNavigatedFrom(p));
            Invoke<INavigatedAware>(target, a => a.OnNavigatedTo(p));
            Destroy(popped);
            return true;
        }

        // A page from the container by its registered name, with its view model as BindingContext;
        // the view model gets a navigation service bound to this page.
        Page CreatePage(string segment)
        {
            var name = segment.Split('?')[0];
            var page = _container.Resolve<object>(name) as Page
                ?? throw new NullReferenceException($"No Page has been registered with the name '{name}'.");
            Autowire(_container, page);
            return page;
        }

        internal static void Autowire(IUnityContainer container, Page page)
        {
            // When no view model is registered, Prism finds one by naming convention, and it skips
            // a page whose AutowireViewModel is set to false. This stub uses only a type
            // registered with RegisterForNavigation<TView, TViewModel> and ignores that property.
            if (ViewModels.TryGetValue(page.GetType(), out var viewModel))
                page.BindingContext = container.Resolve(viewModel,
                    new DependencyOverride(typeof(INavigationService), new PageNavigationService(container) { Page = page }));
        }

        static async Task DoNavigateAction(Page from, string segment, Page to, NavigationParameters parameters,
            Func<Task> action, Action completed = null)
        {
            var p = SegmentParameters(segment, parameters, NavigationMode.New);
            Invoke<INavigatingAware>(to, a => a.OnNavigatingTo(p));
            if (action != null) await action();
            Invoke<INavigatedAware>(from, a => a.OnNavigatedFrom(p));
            completed?.Invoke();
            Invoke<INavigatedAware>(to, a => a.OnNavigatedTo(p));
        }

        static Task DoNavigateAction(Page from, string segment, Page to, NavigationParameters parameters, Action action)
            => DoNavigateAction(from, segment, to, parameters, () => { action(); return Task.CompletedTask; });

        static NavigationParameters SegmentParameters(string segment, NavigationParameters parameters, NavigationMode mode)
        {
            var query = segment != null && segment.Contains("?") ? segment.Substring(segment.IndexOf('?')) : null;
            var p = new NavigationParameters(query) { Mode = mode };
            foreach (var entry in parameters ?? new NavigationParameters()) p.Add(entry.Key, entry.Value);
            return p;
        }

        // The page itself and then its view model, where they take the call.
        static void Invoke<T>(Page page, Action<T> action)
        {
            if (page is T view) action(view);
            if (page?.BindingContext is T viewModel) action(viewModel);
        }

        static Page Previous(Page page, IReadOnlyList<Page> stack)
        {
            var index = stack.ToList().IndexOf(page);
            return index > 0 ? stack[index - 1] : null;
        }

        // The page shown inside a master-detail or navigation page.
        static Page Leaf(Page page) => page is MasterDetailPage master ? Leaf(master.Detail)
            : page is NavigationPage navigation ? Leaf(navigation.CurrentPage) : page;

        // A page left for good drops its view model, with the pages it holds.
        static void Destroy(Page page)
        {
            // Prism also destroys the pages of a TabbedPage or CarouselPage, calls Destroy on an
            // IDestructible page and view model, and clears the page's Behaviors. This stub only
            // walks master-detail and navigation pages and drops each BindingContext.
            if (page is MasterDetailPage master) { if (master.Master != null) Destroy(master.Master); if (master.Detail != null) Destroy(master.Detail); }
            if (page is NavigationPage navigation) foreach (var child in navigation.Navigation.NavigationStack.Reverse()) Destroy(child);
            page.BindingContext = null;
        }
    }
}
