// Stand-in for Prism.DryIoc.Forms' PrismApplication: a Xamarin.Forms Application that makes
// the container, registers the navigation and dialog services, lets the platform and the app
// register their types, then starts the app (OnInitialized).
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new PrismContainer();
            ContainerLocator.Current = container;
            Container = container;
            NavigationService = new PageNavigationService(container, null);
            container.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            container.RegisterInstance(typeof(IPageDialogService), new PageDialogService());
            container.RegisterInstance(typeof(IContainerProvider), container);
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
