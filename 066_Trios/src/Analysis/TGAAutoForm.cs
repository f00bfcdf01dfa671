/*
 * Lets the user edit the automatic TGA options (a positive threshold and two display switches) and
 * hands them to the given handler. The constructor snapshots the handler's options twice: a
 * working copy the controls edit and a copy kept for Cancel. The Load event fills the controls
 * from the working copy. Apply, Save as Defaults, OK and Enter all go through
 * WriteToOptionsAndUpdateHandler. OnCompletion is called with false after a successful accept and
 * with true on cancel.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;
using Trios.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace Trios.Analysis
{
    /// <summary>
    /// Options panel of the automatic TGA analysis, shown in the analysis settings window. Works
    /// like DSCAutoForm: edits a copy of the handler's options, Apply pushes them to the handler,
    /// Accept pushes and closes, Cancel restores the starting options when revertOnCancel is set.
    /// </summary>
    public class TGAAutoForm : UserControl, ITARoundedFormContent, IAutoAnalysisOptionsForm
    {
        private readonly TextBox textBoxThreshold;
        private readonly CheckBox checkBoxIndividualColors;
        private readonly CheckBox checkBoxArrows;
        private readonly Button buttonUpdate;
        private readonly Label labelWorking;
        /// <summary>
        /// Marks the threshold box while its text is invalid; owned by this control and released in
        /// Dispose.
        /// </summary>
        private readonly ErrorProvider errorProvider1 = new ErrorProvider();

        private bool RevertOnCancel { get; set; }
        /// <summary>
        /// True only while ReadFromOptions fills the controls, so their change events neither
        /// enable Apply nor write options.
        /// </summary>
        private bool EventsSuspended { get; set; }

        private ITGAAutoOptionsHandler Handler { get; set; }

        /// <summary>
        /// Options as they were when the panel opened; Cancel gives them back to the handler only
        /// when RevertOnCancel is set.
        /// </summary>
        private TGAAutoOptions OptionsOnCancel { get; set; } = new TGAAutoOptions();
        /// <summary>
        /// Working copy that the controls write into and the handler receives.
        /// </summary>
        private TGAAutoOptions Options { get; set; } = new TGAAutoOptions();

        /// <summary>
        /// Receives true when the panel is cancelled and false when it is accepted.
        /// </summary>
        private System.Action<bool> OnCompletion { get; set; }

        public TGAAutoForm(ITGAAutoOptionsHandler handler, bool revertOnCancel, System.Action<bool> onCompletion)
        {
            Options.CopyFrom(handler.TGAOptions);
            OptionsOnCancel.CopyFrom(handler.TGAOptions);
            Handler = handler;
            RevertOnCancel = revertOnCancel;
            OnCompletion = onCompletion;

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(6) };

            layout.Controls.Add(new Label { Text = "Threshold:", AutoSize = true, Anchor = AnchorStyles.Left });
            textBoxThreshold = new TextBox { Width = 100 };
            // Any edit to a control turns Apply on, unless EventsSuspended is set.
            textBoxThreshold.TextChanged += (s, e) => EnableApply();
            layout.Controls.Add(textBoxThreshold);

            checkBoxIndividualColors = new CheckBox { Text = "Individual colors", AutoSize = true };
            checkBoxIndividualColors.CheckedChanged += (s, e) => EnableApply();
            layout.Controls.Add(checkBoxIndividualColors);
            layout.SetColumnSpan(checkBoxIndividualColors, 2);

            checkBoxArrows = new CheckBox { Text = "Arrows", AutoSize = true };
            checkBoxArrows.CheckedChanged += (s, e) => EnableApply();
            layout.Controls.Add(checkBoxArrows);
            layout.SetColumnSpan(checkBoxArrows, 2);

            labelWorking = new Label { AutoSize = true, Text = "...", Visible = false };
            layout.Controls.Add(labelWorking);
            layout.SetColumnSpan(labelWorking, 2);

            var buttonSaveAsDefaults = new Button { Text = "Save as Defaults", AutoSize = true };
            buttonSaveAsDefaults.Click += buttonSetAsDefaults_Click;
            buttonUpdate = new Button { Text = "Apply", AutoSize = true };
            buttonUpdate.Click += buttonUpdate_Click;
            var buttonAccept = new Button { Text = "OK", AutoSize = true };
            buttonAccept.Click += (s, e) => Accept(false);
            var buttonCancel = new Button { Text = "Cancel", AutoSize = true };
            buttonCancel.Click += (s, e) => CancelPressed();

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonAccept);
            buttons.Controls.Add(buttonUpdate);
            buttons.Controls.Add(buttonSaveAsDefaults);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);

            Controls.Add(layout);

            // Controls are filled when the panel loads, and Apply is turned off again because
            // nothing has been edited yet.
            Load += (s, e) =>
            {
                ReadFromOptions();
                DisableApply();
            };

            DisableApply();
        }

        private void ReadFromOptions()
        {
            EventsSuspended = true;
            // Formatted with the current culture, which is the same culture the threshold is
            // parsed with later.
            textBoxThreshold.Text = Options.Threshold.ToString(CultureInfo.CurrentCulture);
            checkBoxIndividualColors.Checked = Options.IndividualColors;
            checkBoxArrows.Checked = Options.Arrows;
            EventsSuspended = false;
        }

        /// <summary>
        /// Validates the threshold (a number above zero) and, when valid, writes every option and
        /// hands the options to the handler. With forceClose an invalid threshold is dropped and
        /// the rest is still written.
        /// </summary>
        private bool WriteToOptionsAndUpdateHandler(bool forceClose = false)
        {
            bool ok = true;
            if (!EventsSuspended)
            {
                // For example, "2.5" in an invariant-style culture gives 2.5 and is kept, while
                // "0", "-1" or "abc" fail this test.
                if (double.TryParse(textBoxThreshold.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double threshold) && threshold > 0.0)
                {
                    Options.Threshold = threshold;
                }
                else if (!forceClose)
                {
                    errorProvider1.SetError(textBoxThreshold, Resources.EnterNumber);
                    ok = false;
                }

                if (ok)
                {
                    errorProvider1.SetError(textBoxThreshold, string.Empty);
                    Options.IndividualColors = checkBoxIndividualColors.Checked;
                    Options.Arrows = checkBoxArrows.Checked;
                    // Apply, Save as Defaults and OK all reach the handler only through this
                    // assignment.
                    Handler.TGAOptions = Options;
                }
            }
            // Also returns true when events are suspended, even though nothing was written in that
            // case.
            return ok;
        }

        private void DisableApply()
        {
            buttonUpdate.Enabled = false;
        }

        private void EnableApply()
        {
            if (!EventsSuspended)
                buttonUpdate.Enabled = true;
        }

        private void Accept(bool forceClose)
        {
            // The panel stays open when the threshold is invalid, because OnCompletion runs only
            // after the write succeeds.
            if (WriteToOptionsAndUpdateHandler(forceClose))
            {
                OnCompletion(false);
            }
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            labelWorking.Visible = true;
            // Refresh repaints the label at once, because the update that follows runs on the UI
            // thread before control returns to the message loop.
            labelWorking.Refresh();
            WriteToOptionsAndUpdateHandler();
            DisableApply();
            labelWorking.Visible = false;
        }

        private void buttonSetAsDefaults_Click(object sender, EventArgs e)
        {
            labelWorking.Visible = true;
            labelWorking.Refresh();
            // New defaults are stored only when the entries are valid: the working options are
            // copied into the shared analysis options and then saved.
            if (WriteToOptionsAndUpdateHandler())
            {
                AnalysisOptions.Instance.TGAAuto.CopyFrom(Options);
                AnalysisOptions.Instance.SaveDefaults();
            }
            DisableApply();
            labelWorking.Visible = false;
        }

        public void CancelPressed()
        {
            // Without RevertOnCancel, any options already pushed by Apply stay with the handler.
            if (RevertOnCancel)
            {
                Handler.TGAOptions = OptionsOnCancel;
            }
            OnCompletion(true);
        }

        public void EnterPressed(bool forceClose = false)
        {
            Accept(forceClose);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                errorProvider1.Dispose();
            base.Dispose(disposing);
        }
    }
}
