/*
 * Builds the normal position spring offset calibration panel in code and drives a
 * NormalPosnCalDaemon from it. The daemon is created and started when the panel is built, and its
 * offset and position events keep two labels current. Calculate awaits the daemon's search, shows
 * the offset it found and enables Commit only on success. Commit passes the choice to the daemon.
 * Cancel detaches the handlers, closes the daemon and then closes the enclosing calibration tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration panel of the normal position spring offset: Calculate searches for the offset
    /// that zeroes the normal spring position (about two minutes), showing each trial offset and
    /// the position read back; Commit saves the offset found.
    /// </summary>
    public class CalibrationNormalPositionSpringOffsetPanel : TartPanel
    {
        public const string KeyStr = "CalibrationNormalPositionSpringOffsetPanel";

        /// <summary>
        /// One daemon per panel, created in the constructor. After Cancel calls Close on it, this
        /// panel has no way to start another.
        /// </summary>
        private readonly NormalPosnCalDaemon daemon;
        private Label lblOffset;
        private Label lblPosition;
        private TextBox txtResult;
        private Button btnCalculate;
        private Button btnCommit;
        private Button btnCancel;

        public CalibrationNormalPositionSpringOffsetPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
            // Layout is suspended while the controls are added by hand, and resumed once they are
            // all in place.
            SuspendLayout();
            BackColor = SystemColors.Window;
            Label lblPrompt = new Label { Text = "Click \"Calculate\" to find the normal position spring offset.", Location = new Point(12, 12), AutoSize = true };
            btnCalculate = new Button { Text = "C&alculate", Location = new Point(12, 40), Size = new Size(75, 23) };
            btnCalculate.Click += btnCalculate_Click;
            Label l1 = new Label { Text = "Trial offset:", Location = new Point(12, 80), AutoSize = true };
            lblOffset = new Label { Location = new Point(120, 80), AutoSize = true };
            Label l2 = new Label { Text = "Position:", Location = new Point(12, 105), AutoSize = true };
            lblPosition = new Label { Location = new Point(120, 105), AutoSize = true };
            Label l3 = new Label { Text = "Calculated offset:", Location = new Point(12, 135), AutoSize = true };
            txtResult = new TextBox { Location = new Point(120, 132), Size = new Size(100, 20), ReadOnly = true, TabStop = false };
            btnCommit = new Button { Text = "&Commit", Location = new Point(12, 170), Size = new Size(75, 23), Enabled = false };
            btnCommit.Click += btnCommit_Click;
            btnCancel = new Button { Text = "Ca&ncel", Location = new Point(95, 170), Size = new Size(75, 23) };
            btnCancel.Click += btnCancel_Click;
            Controls.AddRange(new Control[] { lblPrompt, btnCalculate, l1, lblOffset, l2, lblPosition, l3, txtResult, btnCommit, btnCancel });
            Size = new Size(600, 210);
            ResumeLayout(false);
            PerformLayout();

            daemon = new NormalPosnCalDaemon(instr.SuperTart);
            daemon.Start();
            daemon.OnOffsetChng += daemon_OnOffsetChng;
            daemon.OnPositionChng += daemon_OnPositionChng;
            // Seeds the trial offset label from the daemon's current offset, so it shows a value
            // before the first offset event arrives.
            lblOffset.Text = formatDbl(daemon.CurrentOffset);
        }

        private void daemon_OnOffsetChng(double dval)
        {
            invokeTextUpdate(lblOffset, formatDbl(dval));
        }

        private void daemon_OnPositionChng(double dval)
        {
            invokeTextUpdate(lblPosition, formatDbl(dval));
        }

        /// <summary>
        /// Both buttons stay disabled across the await, so a second search cannot start and Commit
        /// cannot fire while a search runs.
        /// </summary>
        private async void btnCalculate_Click(object sender, EventArgs e)
        {
            btnCalculate.Enabled = false;
            btnCommit.Enabled = false;
            txtResult.Text = string.Empty;
            bool found = await daemon.CalculateAsync();
            // The calculated offset is shown even when the search fails, although only a
            // successful search pushes it to the instrument.
            txtResult.Text = formatDbl(daemon.CalculatedOffset);
            if (found)
            {
                // The search leaves its last trial on the instrument; the offset found is pushed
                // so that it is the one Commit saves.
                daemon.Update(daemon.CalculatedOffset);
            }
            // Commit needs both a successful search and the daemon's CanCommit. Otherwise it stays
            // disabled until the next Calculate.
            btnCommit.Enabled = found && daemon.CanCommit;
            btnCalculate.Enabled = true;
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            daemon.Commit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The handlers are detached before Close, so nothing the daemon raises while closing
            // reaches this panel's labels.
            daemon.OnOffsetChng -= daemon_OnOffsetChng;
            daemon.OnPositionChng -= daemon_OnPositionChng;
            // Close stops a running search and puts back an offset that was not committed.
            daemon.Close();
            // The tab is found as the panel's grandparent. If it is not a CalDocTab, the daemon is
            // still closed but the tab stays open.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
