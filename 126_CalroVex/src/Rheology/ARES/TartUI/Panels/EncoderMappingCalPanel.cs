/*
 * Runs the encoder mapping and impairments calibration through a MappingAndImpairments daemon that
 * is created and started together with the panel. Run asks the daemon to update. Each status
 * change the daemon raises is written to the status label and gates Commit through UpdateUI.
 * Cancel detaches the handler, closes the daemon and closes the enclosing calibration tab.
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
    /// Calibration panel of the encoder mapping and impairments: Run starts the analysis on the
    /// instrument (about 15 minutes), the status follows the instrument, and Commit stamps the
    /// calibration dates once the run is done.
    /// </summary>
    public class EncoderMappingCalPanel : TartPanel
    {
        public const string KeyStr = "EncoderMappingCalPanel";

        private readonly MappingAndImpairments daemon;
        private Label lblStatus;
        private Button btnRun;
        private Button btnCommit;
        private Button btnCancel;

        public EncoderMappingCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            SuspendLayout();
            BackColor = SystemColors.Window;
            Label lblPrompt = new Label { Location = new Point(12, 12), AutoSize = true };
            btnRun = new Button { Text = "&Run", Location = new Point(12, 80), Size = new Size(75, 23) };
            btnRun.Click += btnRun_Click;
            lblStatus = new Label { Location = new Point(100, 85), AutoSize = true };
            // Commit starts disabled and is enabled only when a status change finds the daemon
            // able to commit.
            btnCommit = new Button { Text = "&Commit", Location = new Point(12, 120), Size = new Size(75, 23), Enabled = false };
            btnCommit.Click += btnCommit_Click;
            btnCancel = new Button { Text = "C&ancel", Location = new Point(95, 120), Size = new Size(75, 23) };
            btnCancel.Click += btnCancel_Click;
            Controls.AddRange(new Control[] { lblPrompt, btnRun, lblStatus, btnCommit, btnCancel });
            Size = new Size(600, 160);
            ResumeLayout(false);
            PerformLayout();

            daemon = new MappingAndImpairments(instr.SuperTart);
            daemon.Start();
            // ExpectedRunTime divided by 60 is shown as minutes; for example, 900 gives 15.
            lblPrompt.Text = string.Format("Click \"Run\" to map the encoder and measure the impairments. The run takes about {0} minutes.", daemon.ExpectedRunTime / 60);
            // Attached after Start, so the daemon has taken the new status when this handler reads CanCommit.
            daemon.OnCalStatusChanged += daemon_OnCalStatusChanged;
        }

        private void daemon_OnCalStatusChanged(CalStatus status)
        {
            invokeTextUpdate(lblStatus, status.ToString());
            // The panel refresh is requested after the status text, so Commit can follow the new
            // status through UpdateUI.
            InvokeUpdateUI();
        }

        protected override void UpdateUI()
        {
            btnCommit.Enabled = daemon.CanCommit;
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            // Run only asks the daemon to update; progress arrives later through
            // OnCalStatusChanged.
            daemon.Update();
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            daemon.Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The handler is removed before Close, so status changes raised while closing no
            // longer touch this panel's controls.
            daemon.OnCalStatusChanged -= daemon_OnCalStatusChanged;
            daemon.Close();
            // Closes the CalDocTab two levels up when the panel is hosted in one.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
