// The SA bootstrapper: wires the shared Mercury modules and the instrument into the container.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Prism.Unity;
using Prism.Regions;
using Prism.Modularity;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaBootstrapper
{
	public class Bootstrapper : MercuryCommonBootstrapper.Bootstrapper
	{
		TriosMercuryCommonInstrument _plugin;
		protected UserControl _theshell;

		public Bootstrapper(TriosMercuryCommonInstrument plugin)
		{
			_plugin = plugin;
		}

		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();

			// One instrument instance from the plugin is registered, so every resolved view model
			// gets that same object.
			Container.RegisterInstance<IMercuryInstrument>(_plugin.TheMercuryInstrument);
			// The SA's own test and calibration services, one object each, as the shared services use them.
			RegisterTypeIfMissing(typeof(ITestService), typeof(MercurySATestService.SaTestService), true);
			RegisterTypeIfMissing(typeof(ICalibrationService), typeof(MercurySACalibrationService.SACalibrationService), true);
		}

		protected override IModuleCatalog CreateModuleCatalog()
		{
			// The instrument's modules (this folder's ModulesCatalog.xaml) are appended to the shared
			// ones, so both lists load together.
			return AddModules(base.CreateModuleCatalog() as ModuleCatalog, "020_CalroVex/src/CalroVex/MercurySaBootstrapper/ModulesCatalog.xaml");
		}

		public override UserControl ControlPanel
		{
			get
			{
				InitApp();

				IRegionManager regionManager = Container.TryResolve<IRegionManager>();
				RegionManager.SetRegionManager(_theshell, regionManager);
				RegionManager.UpdateRegions();

				return _theshell;
			}
		}

		protected override DependencyObject CreateShell()
		{
			InitApp();

			_theshell = Container.TryResolve<MercuryCommonBootstrapper.Shell>();
			return _theshell;
		}
	}
}
