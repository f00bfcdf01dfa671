using Prism.Modularity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Unity;
using Prism.Regions;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscBootstrapper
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
			Container.RegisterInstance(typeof(IMercuryInstrument), _plugin.TheMercuryInstrument);
			Container.RegisterType(typeof(IPanTypeViewModel), typeof(PanTypeViewModel));
		}

		public override UserControl ControlPanel
		{
			get
			{
				InitApp();

				// Instantiate the regionmanager from unity and tell WPF to use it
				IRegionManager regionManager = Container.Resolve<IRegionManager>();
				// The region manager is attached to the shell before it is returned, so its
				// display regions are registered when the panel is shown.
				RegionManager.SetRegionManager(_theshell, regionManager);
				RegionManager.UpdateRegions();

				return _theshell;
			}
		}

        protected virtual Uri DscModulesCatalogUri
        {
			get
            {
				// The pack URI names the assembly that holds this code, so the catalog XAML must
				// be embedded here as a component resource.
				return new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/060_CalroVexMercuryDscBootstrapper/src/ModulesCatalog.xaml", UriKind.Relative);
			}
		}

		protected override IModuleCatalog CreateModuleCatalog()
		{
			// Shared modules from the base catalog come first, and the instrument-specific modules
			// are appended to that same catalog, so both lists load together.
			var shared = base.CreateModuleCatalog() as ModuleCatalog;

			var catalog = Application.LoadComponent(DscModulesCatalogUri) as ModuleCatalog;

			foreach (var module in catalog.Modules)
			{
				shared.AddModule(module);
			}

			return shared;
		}

		protected override DependencyObject CreateShell()
		{
			InitApp();

			_theshell = Container.Resolve<MercuryCommonBootstrapper.Shell>();
			return _theshell;
		}

	}

	public class CoinCellBootstrapper : Bootstrapper
	{	
		public CoinCellBootstrapper(TriosMercuryCommonInstrument plugin)
		: base(plugin)
		{
		}

		/// <summary>
		/// Only the instrument-specific list changes; the shared modules and registrations stay the
		/// same as in the base bootstrapper.
		/// </summary>
		protected override Uri DscModulesCatalogUri
		{
			get
			{
				return new Uri("/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/060_CalroVexMercuryDscBootstrapper/src/ModulesCatalogCoinCell.xaml", UriKind.Relative);
			}
		}
	}
}
