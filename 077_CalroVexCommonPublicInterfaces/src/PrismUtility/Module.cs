using CommonServiceLocator;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// Base of the Prism modules: when the module is initialized, Initialize registers its view
    /// models in the application's container and its views with their regions, for navigation
    /// and as dialogs.
    /// </summary>
    public abstract class Module : IModule
    {
        /// <summary>
        /// The application's container.
        /// </summary>
        protected IUnityContainer Container
        {
            get { return ServiceLocator.Current.GetInstance<IUnityContainer>(); }
        }

        protected IRegionManager RegionManager
        {
            get { return ServiceLocator.Current.GetInstance<IRegionManager>(); }
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            Initialize();
        }

        /// <summary>
        /// Registers the module's view models and views.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Registers TImplementation as the type resolved for TInterface; with singleton, one
        /// instance serves every resolve.
        /// </summary>
        protected void Register<TInterface, TImplementation>(bool singleton = false)
            where TImplementation : TInterface
        {
            if (singleton)
            {
                Container.RegisterType<TInterface, TImplementation>(new ContainerControlledLifetimeManager());
            }
            else
            {
                Container.RegisterType<TInterface, TImplementation>();
            }
        }

        /// <summary>
        /// Shows TView in the named region and lets navigation reach it by its type name.
        /// </summary>
        protected void RegisterSimpleView<TView>(string regionName)
        {
            RegisterNavigationView<TView>(typeof(TView).Name);
            RegionManager.RegisterViewWithRegion(regionName, typeof(TView));
        }

        /// <summary>
        /// Lets region navigation reach TView by the given name.
        /// </summary>
        protected void RegisterNavigationView<TView>(string viewName)
        {
            Container.RegisterType(typeof(object), typeof(TView), viewName);
        }

        /// <summary>
        /// Lets the dialog service show TView by the given name.
        /// </summary>
        protected void RegisterDialogView<TView>(string dialogName)
        {
            Container.RegisterType(typeof(object), typeof(TView), dialogName);
        }
    }
}
