/*
 * Runs the shaft mass compensation through a ShaftMassCompDaemon that the constructor creates and
 * starts. Two daemon events feed the panel: status changes go to the status label and compensation
 * values go to the compensation label. Run asks the daemon to update. Close detaches both
 * handlers, closes the daemon and then closes the enclosing calibration tab; there is no separate
 * Commit step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.TartUI.G3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;

namespace CalroVex.Rheology.ARES.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the shaft mass compensation: Run starts the compensation on the
    /// instrument and the panel shows the status and the compensation value it reports. Closing
    /// the panel saves the result of a finished run.
    /// </summary>
    public class ShaftMassCompensationPanel : TartPanel
    {
        public const string KeyStr = "ShaftMassCompensationPanel";

        private readonly ShaftMassCompDaemon daemon;
        private Label lblStatus;
        private Label lblCompensation;
        private Button btnRun;
        private Button btnClose;

        public ShaftMassCompensationPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            SuspendLayout();
            BackColor = SystemColors.Window;
            Label lblPrompt = new Label { Text = "Click \"Run\" to measure the shaft mass compensation. Click \"Close\" when the run is done to save the result.", Location = new Point(12, 12), AutoSize = true };
            btnRun = new Button { Text = "&Run", Location = new Point(12, 50), Size = new Size(75, 23) };
            btnRun.Click += btnRun_Click;
            lblStatus = new Label { Location = new Point(100, 55), AutoSize = true };
            Label lblComp = new Label { Text = "Compensation:", Location = new Point(12, 90), AutoSize = true };
            lblCompensation = new Label { Location = new Point(100, 90), AutoSize = true };
            // Close is never disabled, so it can also be clicked before or during a run.
            btnClose = new Button { Text = "&Close", Location = new Point(12, 125), Size = new Size(75, 23) };
            btnClose.Click += btnClose_Click;
            Controls.AddRange(new Control[] { lblPrompt, btnRun, lblStatus, lblComp, lblCompensation, btnClose });
            Size = new Size(600, 165);
            ResumeLayout(false);
            PerformLayout();

            daemon = new ShaftMassCompDaemon(instr.SuperTart);
            daemon.Start();
            // Both handlers are attached after Start, so the labels stay empty until the daemon
            // reports after that.
            daemon.OnCalStatusChanged += daemon_OnCalStatusChanged;
            daemon.OnCompensationChng += daemon_OnCompensationChng;
        }

        private void daemon_OnCalStatusChanged(CalStatus status)
        {
            invokeTextUpdate(lblStatus, status.ToString());
        }

        private void daemon_OnCompensationChng(int ival)
        {
            // The compensation arrives as an int and is shown as its decimal text, so 125 is shown
            // as "125".
            invokeTextUpdate(lblCompensation, ival.ToString());
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            // Only asks the daemon to update; the status and the compensation come back through
            // the events.
            daemon.Update();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Both handlers are removed before Close, so events raised while closing no longer
            // reach the labels.
            daemon.OnCalStatusChanged -= daemon_OnCalStatusChanged;
            daemon.OnCompensationChng -= daemon_OnCompensationChng;
            // The daemon saves the result itself when the run has finished.
            daemon.Close();
            // The tab is closed only when the grandparent control is a CalDocTab.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
