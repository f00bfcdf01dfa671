/*
 * Runs one calibration of the orthogonal normal position through a daemon that the panel creates
 * and starts when it is built. Run and Stop pass straight to the daemon. Apply sends the peak the
 * operator typed to the daemon, then shows the corrected factor. Commit stays disabled until the
 * daemon reports that the factor can be committed. Cancel stops and closes the daemon and closes
 * the tab that holds the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration panel of the orthogonal normal position: Run drives the orthogonal motion, the
    /// operator enters the measured peak displacement, the scale factor is corrected from it, and
    /// Commit saves the factor when it lies in the accepted range.
    /// </summary>
    public class OrthogonalNormalPositionPanel : TartPanel
    {
        public const string KeyStr = "OrthogonalNormalPositionPanel";

        private readonly OrthoNormalPosnCal daemon;
        private TextBox txtPeak;
        private TextBox txtScaleFactor;
        private Button btnRun;
        private Button btnStop;
        private Button btnApply;
        private Button btnCommit;
        private Button btnCancel;

        public OrthogonalNormalPositionPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            // The daemon is created and started before the controls are built, because the range
            // label and showScaleFactor read their values from it.
            daemon = new OrthoNormalPosnCal(instr.SuperTart);
            daemon.Start();

            SuspendLayout();
            BackColor = SystemColors.Window;
            Label lblPrompt = new Label { Text = "Click \"Run\" to drive the orthogonal motion, then enter the measured peak displacement.", Location = new Point(12, 12), AutoSize = true };
            btnRun = new Button { Text = "&Run", Location = new Point(12, 40), Size = new Size(75, 23) };
            btnRun.Click += (s, e) => daemon.Run();
            btnStop = new Button { Text = "S&top", Location = new Point(95, 40), Size = new Size(75, 23) };
            btnStop.Click += (s, e) => daemon.Stop();
            Label lblPeak = new Label { Text = "Peak displacement:", Location = new Point(12, 80), AutoSize = true };
            txtPeak = new TextBox { Location = new Point(150, 77), Size = new Size(100, 20) };
            btnApply = new Button { Text = "&Apply", Location = new Point(260, 75), Size = new Size(75, 23) };
            btnApply.Click += btnApply_Click;
            Label lblScale = new Label { Text = "Scale factor:", Location = new Point(12, 115), AutoSize = true };
            // This box is read-only because its text is set only by showScaleFactor from the
            // daemon's value.
            txtScaleFactor = new TextBox { Location = new Point(150, 112), Size = new Size(100, 20), ReadOnly = true, TabStop = false };
            Label lblRange = new Label { Text = string.Format("Acceptable range = {0}-{1}", formatDbl(daemon.ScaleFactorMin), formatDbl(daemon.ScaleFactorMax)), Location = new Point(260, 115), AutoSize = true };
            btnCommit = new Button { Text = "&Commit", Location = new Point(12, 155), Size = new Size(75, 23) };
            btnCommit.Click += btnCommit_Click;
            btnCancel = new Button { Text = "C&ancel", Location = new Point(95, 155), Size = new Size(75, 23) };
            btnCancel.Click += btnCancel_Click;
            Controls.AddRange(new Control[] { lblPrompt, btnRun, btnStop, lblPeak, txtPeak, btnApply, lblScale, txtScaleFactor, lblRange, btnCommit, btnCancel });
            Size = new Size(600, 195);
            ResumeLayout(false);
            PerformLayout();

            // This shows the daemon's starting factor and Commit state before any Apply.
            showScaleFactor();
        }

        private void showScaleFactor()
        {
            txtScaleFactor.Text = formatDbl(daemon.ScaleFactor);
            // Commit is enabled from CanCommit only here, so its state changes only at
            // construction and after a successful Apply.
            btnCommit.Enabled = daemon.CanCommit;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            double peak;
            // Text that does not parse, and any value of zero or less such as "0" or "-1.5", shows
            // "Out of range" and leaves the factor unchanged.
            if (Double.TryParse(txtPeak.Text, out peak) && peak > 0)
            {
                daemon.Update(peak);
                showScaleFactor();
            }
            else
                MessageBox.Show(this, "Out of range", Name);
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            // The display is not refreshed and the panel stays open after a commit.
            daemon.Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Motion is stopped before the factor is restored and the daemon is closed.
            daemon.Stop();
            // Puts back the last committed factor, so a trial value does not stay on the instrument.
            daemon.Restore();
            daemon.Close();
            // The tab is closed only when the panel's grandparent is a CalDocTab. Otherwise the
            // daemon is closed but the panel stays on screen.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
