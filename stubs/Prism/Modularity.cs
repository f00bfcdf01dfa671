// Stands in for Prism (Prism.Wpf, namespace Prism.Modularity), which no package registry serves:
// the module catalog (also loadable from XAML) and the manager that makes and initializes each
// listed module through the container. Written from the calls the parts make.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    /// <summary>One module: its name, the name of its type and the modules it needs first.</summary>
    public class ModuleInfo
    {
        public ModuleInfo()
        {
            DependsOn = new Collection<string>();
        }

        public ModuleInfo(string name, string type)
            : this()
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; set; }

        /// <summary>The type's name, assembly-qualified or not.</summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }

        public Collection<string> DependsOn { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    [ContentProperty("Items")]
    public class ModuleCatalog : IModuleCatalog
    {
        public ModuleCatalog()
        {
            Items = new Collection<ModuleInfo>();
        }

        public Collection<ModuleInfo> Items { get; }

        public IEnumerable<ModuleInfo> Modules
        {
            get { return Items; }
        }

        public virtual IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            Items.Add(moduleInfo ?? throw new ArgumentNullException(nameof(moduleInfo)));
            return this;
        }
    }

    public interface IModuleManager
    {
        void Run();
    }

    /// <summary>
    /// Makes every module of the catalog that is to load when available, those it depends on
    /// first, and lets it register its types and then initialize.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _catalog;
        private readonly IContainerExtension _container;

        public ModuleManager(IModuleCatalog moduleCatalog, IContainerExtension containerExtension)
        {
            _catalog = moduleCatalog ?? throw new ArgumentNullException(nameof(moduleCatalog));
            _container = containerExtension ?? throw new ArgumentNullException(nameof(containerExtension));
        }

        public void Run()
        {
            var done = new HashSet<ModuleInfo>();
            foreach (ModuleInfo module in _catalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList())
            {
                Load(module, done, new HashSet<ModuleInfo>());
            }
        }

        private void Load(ModuleInfo module, HashSet<ModuleInfo> done, HashSet<ModuleInfo> visiting)
        {
            if (done.Contains(module))
            {
                return;
            }
            if (!visiting.Add(module))
            {
                throw new ModularityException(module.ModuleName, "Module " + module.ModuleName + " depends on itself through its dependencies.");
            }
            foreach (string dependency in module.DependsOn ?? Enumerable.Empty<string>())
            {
                ModuleInfo needed = _catalog.Modules.FirstOrDefault(m => m.ModuleName == dependency);
                if (needed == null)
                {
                    throw new ModularityException(module.ModuleName, "Module " + module.ModuleName + " depends on module " + dependency + ", which is not in the catalog.");
                }
                Load(needed, done, visiting);
            }

            Type type = FindType(module.ModuleType);
            if (type == null)
            {
                throw new ModuleTypeLoaderNotFoundException(module.ModuleName, "The type " + module.ModuleType + " of module " + module.ModuleName + " could not be found.", null);
            }
            var instance = (IModule)_container.Resolve(type);
            instance.RegisterTypes(_container);
            instance.OnInitialized(_container);
            done.Add(module);
        }

        /// <summary>
        /// By its full name as given, else by the namespace-qualified part alone among the loaded
        /// assemblies (the catalog may name an assembly the type has since moved out of).
        /// </summary>
        private static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName, false);
            if (type != null)
            {
                return type;
            }
            string fullName = typeName.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fullName, false))
                .FirstOrDefault(t => t != null);
        }
    }

    public class ModularityException : Exception
    {
        public ModularityException(string moduleName, string message)
            : this(moduleName, message, null)
        {
        }

        public ModularityException(string moduleName, string message, Exception innerException)
            : base(message, innerException)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; set; }
    }

    /// <summary>Thrown when no way is found to load a module's type.</summary>
    public class ModuleTypeLoaderNotFoundException : ModularityException
    {
        public ModuleTypeLoaderNotFoundException(string moduleName, string message, Exception innerException)
            : base(moduleName, message, innerException)
        {
        }
    }
}
