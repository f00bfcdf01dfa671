/*
 * Sets up the shared part of a Prism and Unity application for Mercury instruments: it registers
 * the common services, builds the module catalog from a XAML resource, and checks at Init that the
 * execution, calibration and scheduling services resolve. The panel properties hand out user
 * controls taken from the container. Each get first calls InitApp, then attaches the container's
 * region manager to the control and updates the regions so that region content inside the control
 * gets filled. Derived bootstrappers add the instrument's own registrations and modules, and may
 * override ControlPanel and ToolStripPanel, which return null here.
 */
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSchedulingService;
using Prism.Unity;
using Prism.Modularity;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Prism.Regions;
using CalroVex.MercuryCommonCalibrationService;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonUnitsService;


namespace CalroVex.MercuryCommonBootstrapper
{
    public abstract class Bootstrapper : AppCommonBootstrapper.Bootstrapper
    {
        /// <summary>
        /// Each read resolves the panel from the container again, so whether callers get a new
        /// control or the same one depends on how TablePanel is registered.
        /// </summary>
        public UserControl TablePanel
        {
            get
            {
                InitApp();
                IRegionManager regionManager = Container.TryResolve<IRegionManager>();
                TablePanel tableControlPanel = Container.TryResolve<TablePanel>();
                RegionManager.SetRegionManager(tableControlPanel, regionManager);
                RegionManager.UpdateRegions();


                return tableControlPanel;
            }
        }

        public UserControl MainWindow
        {
            get
            {
                InitApp();
                IRegionManager regionManager = Container.TryResolve<IRegionManager>();
                Shell mainWindowPanel = Container.TryResolve<Shell>();
                RegionManager.SetRegionManager(mainWindowPanel, regionManager);
                RegionManager.UpdateRegions();

                return mainWindowPanel;
            }
        }


        /// <summary>
        /// Virtual so that an instrument's bootstrapper can supply a control panel; this base runs
        /// InitApp and returns null, as ToolStripPanel below also does.
        /// </summary>
        public virtual UserControl ControlPanel
        {
            get
            {
                InitApp();
                return null;
            }
        }

        public virtual UserControl ToolStripPanel
        {
            get
            {
                InitApp();
                return null;
            }
        }

        public UserControl CalibrationPanel
        {
                get
                {
                    InitApp();
                    CalibrationPanel calibrationPanel = Container.TryResolve<CalibrationPanel>(); 
                    IRegionManager regionManager = Container.TryResolve<IRegionManager>();
                    RegionManager.SetRegionManager(calibrationPanel, regionManager);
                    RegionManager.UpdateRegions();
                    // The tab panel beside the selection list shows the tab the list chose.
                    calibrationPanel.TabPanelHost.Content = CalibrationTabPanel;
                    return calibrationPanel;
                }

        }

        public UserControl CalibrationTabPanel
        {
            get
            {
                InitApp();
                CalibrationTabPanel calTabPanel = Container.TryResolve<CalibrationTabPanel>();
                IRegionManager regionManager = Container.TryResolve<IRegionManager>();
                RegionManager.SetRegionManager(calTabPanel, regionManager);
                RegionManager.UpdateRegions();
                return calTabPanel;
            }
        }


        /// <summary>
        /// The services every Mercury instrument shares, one object each, built from the container:
        /// the instrument's bootstrapper registers the instrument and its own test and calibration
        /// services.
        /// </summary>
        protected override void ConfigureContainer()
        {
            // The base registrations run first. These calls add a mapping only where none exists,
            // so a derived ConfigureContainer that registers its own implementation of one of
            // these interfaces before calling this one keeps that implementation.
            base.ConfigureContainer();
            RegisterTypeIfMissing(typeof(IUnitsService), typeof(UnitsService), true);
            RegisterTypeIfMissing(typeof(MercuryCommonSignalsService.ISignalsService), typeof(MercuryCommonSignalsService.SignalsService), true);
            RegisterTypeIfMissing(typeof(INotificationService), typeof(NotificationService.NotificationService), true);
            RegisterTypeIfMissing(typeof(IApplicationService), typeof(ApplicationService), true);
            RegisterTypeIfMissing(typeof(IHistoryService), typeof(HistoryService), true);
            RegisterTypeIfMissing(typeof(IExecutionService), typeof(ExecutionService), true);
            RegisterTypeIfMissing(typeof(ISchedulingService), typeof(SchedulingService), true);
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            // The base catalog is cast to ModuleCatalog so modules can be added to it, and the
            // modules from the XAML are appended after whatever it already holds.
            ModuleCatalog catalog = base.CreateModuleCatalog() as ModuleCatalog;
            // The module list comes from this part's ModulesCatalog.xaml compiled into this assembly,
            // found by the assembly's own name and the part's path in a pack URI. If that resource
            // is not a ModuleCatalog, the cast gives null and the loop throws.
            var moduleInfo = Application.LoadComponent(new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/025_CalroVex/src/MercuryCommonBootstrapper/ModulesCatalog.xaml", UriKind.Relative)) as ModuleCatalog;
            foreach (var module in moduleInfo.Modules)
            {
                catalog.AddModule(module);
            }

            // Returns the base catalog with this part's modules added.
            return catalog;
        }

        /// <summary>
        /// Appends the modules of a part's ModulesCatalog.xaml (its path in this assembly) to the
        /// catalog, as this bootstrapper appends its own.
        /// </summary>
        protected static ModuleCatalog AddModules(ModuleCatalog catalog, string path)
        {
            // GetExecutingAssembly names the assembly that holds this method, so the XAML must be
            // compiled into this bootstrapper's assembly even when a derived class in another
            // assembly calls it. The path is taken relative to that assembly's component root.
            var moduleInfo = Application.LoadComponent(new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + path, UriKind.Relative)) as ModuleCatalog;
            foreach (var module in moduleInfo.Modules)
            {
                catalog.AddModule(module);
            }
            // The catalog passed in is changed in place and returned, so calls can be chained.
            return catalog;
        }

        public override void Init()
        {
            base.Init();
            // Each service is resolved with TryResolve and checked at once. A missing service
            // stops Init with a NullReferenceException before any of the three fields is set.
            IExecutionService theExecutionService = Container.TryResolve<IExecutionService>();
            if (theExecutionService == null)
            {
                throw new NullReferenceException();
            }
            // ICalibrationService is not registered in ConfigureContainer above, so it must have
            // been registered by the time Init runs, or Init throws here.
            ICalibrationService theCalibrationService = Container.TryResolve<ICalibrationService>();
            if (theCalibrationService == null)
            {
                throw new NullReferenceException();
            }
            ISchedulingService theSchedulingService = Container.TryResolve<ISchedulingService>();
            if (theSchedulingService == null)
            {
                throw new NullReferenceException();
            }

            // The fields are assigned only after all three lookups succeed, so they are set
            // together or not at all.
            _theExecutionService = theExecutionService;
            _theCalibrationService = theCalibrationService;
            _theSchedulingService = theSchedulingService;
        }
    }
}
