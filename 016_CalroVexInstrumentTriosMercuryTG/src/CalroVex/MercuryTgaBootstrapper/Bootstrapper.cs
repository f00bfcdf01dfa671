// The TGA bootstrapper: wires the shared Mercury modules and the instrument into the container.
using System.Windows;
using System.Windows.Controls;
using Unity;
using Prism.Unity;
using Prism.Regions;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaBootstrapper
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
