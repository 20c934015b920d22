// Stand-in for Prism.Unity.Forms 7.0's application class and its Unity container wrapper
// (Prism, Prism.Ioc, Prism.Unity).
using System;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Unity;
using Unity.Injection;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterInstance(Type type, object instance);
        void RegisterSingleton(Type from, Type to);
        void Register(Type from, Type to);
        void Register(Type from, Type to, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    public static class IContainerRegistryExtensions
    {
        public static void RegisterInstance<T>(this IContainerRegistry registry, T instance) => registry.RegisterInstance(typeof(T), instance);
        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        public static void Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom => registry.Register(typeof(TFrom), typeof(TTo));
        public static void Register<TFrom, TTo>(this IContainerRegistry registry, string name) where TTo : TFrom => registry.Register(typeof(TFrom), typeof(TTo), name);

        // The page is created by name with its parameterless constructor (NavigationPage has another);
        // the view model, if given, becomes its BindingContext.
        public static void RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) where TView : Page
            => registry.GetContainer().RegisterType(typeof(object), typeof(TView), name ?? typeof(TView).Name, new InjectionConstructor());

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            PageNavigationService.ViewModels[typeof(TView)] = typeof(TViewModel);
            registry.RegisterForNavigation<TView>(name);
        }
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
    }
}

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        public UnityContainerExtension(IUnityContainer container) => Instance = container;

        public IUnityContainer Instance { get; }

        public void RegisterInstance(Type type, object instance) => Instance.RegisterInstance(type, instance);
        public void RegisterSingleton(Type from, Type to) => Instance.RegisterSingleton(from, to);
        public void Register(Type from, Type to) => Instance.RegisterType(from, to);
        public void Register(Type from, Type to, string name) => Instance.RegisterType(from, to, name);
        public object Resolve(Type type) => Instance.Resolve(type);
        public object Resolve(Type type, string name) => Instance.Resolve(type, name);
    }

    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerProvider provider) => ((UnityContainerExtension)provider).Instance;
        public static IUnityContainer GetContainer(this IContainerRegistry registry) => ((UnityContainerExtension)registry).Instance;
    }

    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainerExtension(new UnityContainer());
            Container = container;
            // Prism's application also registers services such as IPageDialogService,
            // ILoggerFacade and IDeviceService; this stub registers only the container, the event
            // aggregator and the navigation service.
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterInstance(typeof(IContainerRegistry), container);
            container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            // Resolved without a page, a navigation service works from Application.MainPage.
            container.Register(typeof(INavigationService), typeof(PageNavigationService));
            Prism.Mvvm.ViewModelLocator.Container = ((IContainerProvider)container).GetContainer();
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = Container.Resolve<INavigationService>();
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; set; }

        protected virtual void RegisterTypes(IContainerRegistry containerRegistry) { }

        protected abstract void OnInitialized();
    }
}

namespace Prism.Mvvm
{
    // Prism's view model locator: a page marked AutowireViewModel gets the view model registered
    // for it (RegisterForNavigation), with a navigation service bound to that page.
    public static class ViewModelLocator
    {
        internal static global::Unity.IUnityContainer Container;

        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel",
            typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Prism's locator also wires a view model to a view that is not a Page and finds
                // the type by naming convention. This stub wires only a Page, and only with a
                // registered view model type.
                if ((bool?)newValue == true && bindable is Page page)
                    PageNavigationService.Autowire(Container, page);
            });

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);
    }
}

namespace Prism.Services
{
    // Prism's dialog service; here only so that `using Prism.Services;` compiles (nothing in it is used).
    public interface IPageDialogService { }
}

namespace Prism.Logging
{
    // Prism's logger; here only so that `using Prism.Logging;` compiles (nothing in it is used).
    public interface ILoggerFacade { }
}
