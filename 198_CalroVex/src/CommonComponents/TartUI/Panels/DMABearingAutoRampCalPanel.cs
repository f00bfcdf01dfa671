using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA air bearing automatic ramp. The instrument's script reports each
    /// ramp to process through a semaphore, which the panel last opened shows.
    /// </summary>
    public class DMABearingAutoRampCalPanel : TartPanel
    {
        public const string KeyStr = "DMABearingAutoRampCalPanel";

        private static DMABearingAutoRampCalPanel activePanel;
        private readonly Label statusLbl = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };

        public DMABearingAutoRampCalPanel()
        {
            Name = KeyStr;
            Controls.Add(statusLbl);
        }

        public DMABearingAutoRampCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            Controls.Add(statusLbl);
            activePanel = this;
        }

        /// <summary>
        /// Passes the process-ramp semaphore to the open panel; without one it is
        /// dropped.
        /// </summary>
        public static void ProcessRamp(Seq1Semaphore seq)
        {
            DMABearingAutoRampCalPanel panel = activePanel;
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
