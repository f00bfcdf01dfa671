/*
 * Runs the loopback test through a LoopBackCal daemon that is created and started together with
 * the panel. Each StatusesChanged event rewrites the three result labels from the daemon's
 * Analog1, Analog2 and COM1 properties. Run asks the daemon to update and refreshes the labels at
 * once. Commit passes straight to the daemon, and Cancel detaches the handler, closes the daemon
 * and closes the enclosing calibration tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;

namespace CalroVex.Rheology.ARES.TartUI.Panels
{
    /// <summary>
    /// Loopback test panel: Run checks the two analog channels and COM1 by loopback and shows the
    /// result of each; Commit stamps the loopback test date.
    /// </summary>
    public class LoopBackTest : TartPanel
    {
        public const string KeyStr = "LoopBackTest";

        private readonly LoopBackCal daemon;
        private Label lblAnalog1;
        private Label lblAnalog2;
        private Label lblCom1;
        private Button btnRun;
        private Button btnCommit;
        private Button btnCancel;

        public LoopBackTest(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            SuspendLayout();
            BackColor = SystemColors.Window;
            Label lblPrompt = new Label { Text = "Connect the loopback connectors, then click \"Run\".", Location = new Point(12, 12), AutoSize = true };
            btnRun = new Button { Text = "&Run", Location = new Point(12, 40), Size = new Size(75, 23) };
            btnRun.Click += btnRun_Click;
            Label l1 = new Label { Text = "Analog 1:", Location = new Point(12, 80), AutoSize = true };
            // The result labels start empty and are filled only by the status handler.
            lblAnalog1 = new Label { Location = new Point(100, 80), AutoSize = true };
            Label l2 = new Label { Text = "Analog 2:", Location = new Point(12, 105), AutoSize = true };
            lblAnalog2 = new Label { Location = new Point(100, 105), AutoSize = true };
            Label l3 = new Label { Text = "COM1:", Location = new Point(12, 130), AutoSize = true };
            lblCom1 = new Label { Location = new Point(100, 130), AutoSize = true };
            // Commit is enabled from the start, and its state is not tied to the shown results.
            btnCommit = new Button { Text = "&Commit", Location = new Point(12, 165), Size = new Size(75, 23) };
            btnCommit.Click += btnCommit_Click;
            btnCancel = new Button { Text = "C&ancel", Location = new Point(95, 165), Size = new Size(75, 23) };
            btnCancel.Click += btnCancel_Click;
            Controls.AddRange(new Control[] { lblPrompt, btnRun, l1, lblAnalog1, l2, lblAnalog2, l3, lblCom1, btnCommit, btnCancel });
            Size = new Size(600, 205);
            ResumeLayout(false);
            PerformLayout();

            daemon = new LoopBackCal(instr.SuperTart);
            daemon.Start();
            // Subscribed after Start, so the labels stay empty until Run or the first
            // StatusesChanged event.
            daemon.StatusesChanged += daemon_StatusesChanged;
        }

        private void daemon_StatusesChanged(object sender, EventArgs e)
        {
            // The sender and event data are ignored and all three values are read from the daemon,
            // so the direct call from Run shows the same state an event would.
            invokeTextUpdate(lblAnalog1, daemon.Analog1.ToString());
            invokeTextUpdate(lblAnalog2, daemon.Analog2.ToString());
            invokeTextUpdate(lblCom1, daemon.COM1.ToString());
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            daemon.Update();
            // Update marks every channel not tested until the instrument reports.
            daemon_StatusesChanged(daemon, EventArgs.Empty);
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            daemon.Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Detached before Close, so a status change raised while closing no longer writes to
            // the labels.
            daemon.StatusesChanged -= daemon_StatusesChanged;
            daemon.Close();
            // Only a panel hosted inside a CalDocTab closes the tab as well.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
