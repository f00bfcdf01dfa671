/*
 * Shows the DSP command log in a read-only box under a checkbox that switches command tracing, and
 * polls the log every 500 ms on the UI thread. Both handlers do nothing while SuperTart is null. A
 * newly assigned SuperTart gets the checkbox state only when the checkbox next changes.
 */
using System;
using System.Windows.Forms;

using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
    /// <summary>
    /// Shows the DSP command trace of a TartDB; a timer reads the trace while the panel is shown.
    /// </summary>
    public class TartTracePanel : UserControl
    {
        private readonly TextBox traceBox;
        private readonly CheckBox traceCheck;
        private readonly Timer timer;

        public TartTracePanel()
        {
            traceBox = new TextBox();
            traceBox.Multiline = true;
            traceBox.ReadOnly = true;
            traceBox.ScrollBars = ScrollBars.Both;
            traceBox.WordWrap = false;
            traceBox.Dock = DockStyle.Fill;

            traceCheck = new CheckBox();
            traceCheck.Text = "Trace commands";
            traceCheck.Dock = DockStyle.Top;
            traceCheck.CheckedChanged += onTraceChanged;

            // The Fill box is added before the Top checkbox because docking lays out later-added
            // controls first, so the checkbox takes its strip before the box fills the rest.
            Controls.Add(traceBox);
            Controls.Add(traceCheck);

            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += onTick;
            timer.Enabled = true;
        }

        /// <summary>
        /// The database whose command trace is shown; null shows nothing.
        /// </summary>
        public ISuperTartDB SuperTart { get; set; }

        private void onTraceChanged(object sender, EventArgs e)
        {
            if (SuperTart != null)
                SuperTart.TraceCmd = traceCheck.Checked;
        }

        private void onTick(object sender, EventArgs e)
        {
            if (SuperTart == null)
                return;
            string cmdLog;
            // Text is replaced only when the log differs, since each assignment scrolls the box
            // back to its start; a false return keeps the old text.
            if (SuperTart.GetDSPCommandLog(out cmdLog) && cmdLog != traceBox.Text)
                traceBox.Text = cmdLog;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is in no container, so only this stops its ticks.
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
