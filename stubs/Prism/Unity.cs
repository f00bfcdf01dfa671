// Stands in for Prism (Prism.Unity, namespace Prism.Unity), which no package registry serves: the
// bootstrapper that builds the application on a Unity container (NuGet package Unity), and the
// helpers that hand Prism's container calls on to that container.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using Prism.Services.Dialogs;
using Unity;
using Unity.Exceptions;

namespace Prism.Unity
{
    /// <summary>Prism's container calls, carried out by a Unity container.</summary>
    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container ?? throw new ArgumentNullException(nameof(container));
        }

        public IUnityContainer Instance { get; }

        public void FinalizeExtension()
        {
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterSingleton(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.RegisterType(from, to, name);
            return this;
        }

        public bool IsRegistered(Type type)
        {
            return Instance.IsRegistered(type);
        }

        public bool IsRegistered(Type type, string name)
        {
            return Instance.IsRegistered(type, name);
        }

        public object Resolve(Type type)
        {
            return Instance.Resolve(type);
        }

        public object Resolve(Type type, string name)
        {
            return Instance.Resolve(type, name);
        }
    }

    public static class PrismIocExtensions
    {
        /// <summary>The Unity container behind a container registry.</summary>
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
        {
            return ((IContainerExtension<IUnityContainer>)containerRegistry).Instance;
        }

        /// <summary>The Unity container behind a container provider.</summary>
        public static IUnityContainer GetContainer(this IContainerProvider containerProvider)
        {
            return ((IContainerExtension<IUnityContainer>)containerProvider).Instance;
        }
    }

    public static class UnityContainerHelper
    {
        /// <summary>The resolved <typeparamref name="T"/>, or its default where the container cannot make one.</summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            object result = TryResolve(container, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        /// <summary>The resolved object, or null where the container cannot make one.</summary>
        public static object TryResolve(this IUnityContainer container, Type typeToResolve)
        {
            try
            {
                return container.Resolve(typeToResolve);
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        public static bool IsTypeRegistered(this IUnityContainer container, Type type)
        {
            return container.IsRegistered(type);
        }
    }

    /// <summary>Lets CommonServiceLocator's ServiceLocator.Current hand out what the Unity container makes.</summary>
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }

    /// <summary>
    /// Builds the application: the module catalog, a Unity container holding the framework's
    /// services, the service locator, the shell (given the region manager) and then the modules.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public IUnityContainer Container { get; protected set; }

        public void Run()
        {
            Run(true);
        }

        public virtual void Run(bool runWithDefaultConfiguration)
        {
            _useDefaultConfiguration = runWithDefaultConfiguration;

            Logger = CreateLogger() ?? throw new InvalidOperationException("CreateLogger returned no logger.");
            Logger.Log("Creating the module catalog.", Category.Debug, Priority.Low);
            ModuleCatalog = CreateModuleCatalog() ?? throw new InvalidOperationException("CreateModuleCatalog returned no catalog.");
            ConfigureModuleCatalog();

            Logger.Log("Creating and configuring the Unity container.", Category.Debug, Priority.Low);
            Container = CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned no container.");
            ConfigureContainer();
            ConfigureServiceLocator();

            // Prism's UnityBootstrapper also configures the view model locator, the region adapter
            // mappings, the default region behaviors and the framework exception types before it
            // creates the shell; this stub skips those steps and goes straight from the service
            // locator to the shell.
            Logger.Log("Creating the shell.", Category.Debug, Priority.Low);
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }

            if (Container.IsRegistered<IModuleManager>())
            {
                Logger.Log("Initializing the modules.", Category.Debug, Priority.Low);
                InitializeModules();
            }
            Logger.Log("Bootstrapper sequence completed.", Category.Debug, Priority.Low);
        }

        private bool _useDefaultConfiguration = true;

        protected virtual ILoggerFacade CreateLogger()
        {
            return new TraceLogger();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>
        /// Registers the logger, the catalog and the container itself, then (with the default
        /// configuration) each framework service that is not registered yet, as one shared object.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(Logger);
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);
            var extension = new UnityContainerExtension(Container);
            Container.RegisterInstance<IContainerExtension>(extension);
            Container.RegisterInstance<IContainerRegistry>(extension);
            Container.RegisterInstance<IContainerProvider>(extension);

            // With the default configuration, Prism's UnityBootstrapper also registers, where they
            // are missing, the service locator adapter, the module initializer, the region adapter
            // mappings, the region view registry, the region behavior factory and the region
            // navigation types; this stub registers only the five types below.
            if (_useDefaultConfiguration)
            {
                RegisterTypeIfMissing(typeof(IModuleManager), typeof(ModuleManager), true);
                RegisterTypeIfMissing(typeof(IRegionManager), typeof(RegionManager), true);
                RegisterTypeIfMissing(typeof(IEventAggregator), typeof(EventAggregator), true);
                RegisterTypeIfMissing(typeof(IDialogService), typeof(DialogService), true);
                RegisterTypeIfMissing(typeof(IDialogWindow), typeof(DialogWindow), false);
            }
        }

        protected void RegisterTypeIfMissing(Type fromType, Type toType, bool registerAsSingleton)
        {
            if (Container.IsRegistered(fromType))
            {
                Logger.Log("Type " + fromType.Name + " is already registered; the default is not used.", Category.Debug, Priority.Low);
            }
            else if (registerAsSingleton)
            {
                Container.RegisterSingleton(fromType, toType);
            }
            else
            {
                Container.RegisterType(fromType, toType);
            }
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = new UnityServiceLocatorAdapter(Container);
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            Container.Resolve<IModuleManager>().Run();
        }
    }
}
