using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Tool window of a Mercury instrument that shows the instrument's WPF control panel
    /// (the bootstrapper's ControlPanel) in the dock, keyed "MercuryRealTimePanel".
    /// </summary>
    public class MercuryRealTimePanel : DockCntrlBase
    {
        private readonly LifetimeProvidingElementHost _host;

        public MercuryRealTimePanel(System.Windows.Controls.UserControl controlPanel)
            : base(nameof(MercuryRealTimePanel))
        {
            Title = ThermalResources.Properties.Resources.ControlPanel;
            DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.FloatingWindow;
            DisposeOnToolWindowClosed = false;

            _host = new LifetimeProvidingElementHost
            {
                Dock = DockStyle.Fill,
                Child = controlPanel
            };
            Controls.Add(_host);
        }

        /// <summary>
        /// Width the panel docks with when it is (re)shown.
        /// </summary>
        public int InitialWidth { get; set; }

        /// <summary>
        /// Puts the dock width back to InitialWidth, keeping the current height.
        /// </summary>
        public void ResetWidth()
        {
            DockSize = new Size(InitialWidth, DockSize.Height);
        }
    }
}
