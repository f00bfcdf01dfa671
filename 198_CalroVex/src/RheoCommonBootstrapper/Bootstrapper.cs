using System.Windows;
using System.Windows.Controls;
using Unity;
using CalroVex.RheoCommonContainer;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.RheoCommonBootstrapper
{
    /// <summary>
    /// The Prism bootstrapper of the rheometers hosted in Euphyllia: it holds the rheometer plugin,
    /// whose tool windows the instrument UI wrappers reach through Plugin, and registers the
    /// plugin's Mercury instrument in the container.
    /// </summary>
    public class Bootstrapper : AppCommonBootstrapper.Bootstrapper
    {
        private UserControl _theshell;

        public Bootstrapper(RheoCommonInstrument plugin)
        {
            Plugin = plugin;
        }

        public RheoCommonInstrument Plugin { get; private set; }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.RegisterInstance(typeof(IMercuryInstrument), Plugin.TheMercuryInstrument);
        }

        protected override DependencyObject CreateShell()
        {
            InitApp();
            _theshell = new UserControl();
            return _theshell;
        }
    }
}
