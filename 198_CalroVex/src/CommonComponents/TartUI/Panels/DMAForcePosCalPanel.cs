using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA force versus position. The instrument's script reports its
    /// progress (awaiting probe, compression done, tension done) through semaphores, which the
    /// panel last opened shows.
    /// </summary>
    public class DMAForcePosCalPanel : TartPanel
    {
        public const string KeyStr = "DMAForcePosCalPanel";

        private static DMAForcePosCalPanel activePanel;
        private readonly Label statusLbl = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };

        public DMAForcePosCalPanel()
        {
            Name = KeyStr;
            Controls.Add(statusLbl);
        }

        public DMAForcePosCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            Controls.Add(statusLbl);
            activePanel = this;
        }

        /// <summary>
        /// Passes a force/position calibration semaphore to the open panel; without one it is
        /// dropped.
        /// </summary>
        public static void SignalDMAFPosCalSemaphore(Seq1Semaphore seq)
        {
            DMAForcePosCalPanel panel = activePanel;
            if (panel == null || panel.IsDisposed)
                return;
            if (panel.InvokeRequired)
                panel.BeginInvoke(new MethodInvoker(() => panel.statusLbl.Text = seq.ToString()));
            else
                panel.statusLbl.Text = seq.ToString();
        }

        protected override void disconnect()
        {
            if (activePanel == this)
                activePanel = null;
            base.disconnect();
        }
    }
}
