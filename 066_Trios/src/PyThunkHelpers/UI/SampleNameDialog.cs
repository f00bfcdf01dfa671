/*
 * Builds a non-resizable form of four labelled text boxes that lets a script ask the user to
 * confirm or change sample details. QuerySampleName creates the form and shows it through the
 * modal-dialog wrapper on the main form's thread. It reads the four boxes only when OK was pressed
 * and then writes them back to the caller's variables. The text box fields exist so that this read
 * can reach them after the user closes the form.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using static CalroVex.Utils.MainApp;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>
    /// Asks a script's user for the sample name, operator, notes and project, starting from the
    /// values given.
    /// </summary>
    public class SampleNameDialog : Form
    {
        private readonly TextBox _textSampleName;
        private readonly TextBox _textOperator;
        private readonly TextBox _textNotes;
        private readonly TextBox _textProject;

        public SampleNameDialog(string sampleName, string operatorName, string notes, string project)
        {
            Text = "Sample Information";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Two columns, caption then box, so each AddRow call fills one row; rows appear in
            // call order, which puts notes last even though it is the third parameter.
            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            _textSampleName = AddRow(layout, "Sample name:", sampleName, false);
            _textOperator = AddRow(layout, "Operator:", operatorName, false);
            _textProject = AddRow(layout, "Project:", project, false);
            _textNotes = AddRow(layout, "Notes:", notes, true);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Right-to-left flow puts Cancel, added first, at the far right with OK to its left,
            // and the strip spans both columns under the rows.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            // Enter presses OK and Escape presses Cancel, except that Enter inside the multiline
            // notes box adds a new line because that box accepts returns.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static TextBox AddRow(TableLayoutPanel layout, string caption, string value, bool multiline)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            var box = new TextBox { Text = value ?? string.Empty, Width = 300, Multiline = multiline };
            if (multiline)
            {
                box.Height = 80;
                box.ScrollBars = ScrollBars.Vertical;
                box.AcceptsReturn = true;
            }
            layout.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Shows the dialog on the user-interface thread (the caller may be a script's thread). On
        /// OK the four values are replaced by what the user entered and true is returned; otherwise
        /// they are left as they were. Where no dialog may be shown, it counts as cancelled.
        /// </summary>
        public static bool QuerySampleName(ref string sampleName, ref string operatorName, ref string notes, ref string project)
        {
            // Ref parameters cannot be used inside a lambda, so the values travel through this
            // array and flag, which the lambda can capture and update.
            string[] values = { sampleName, operatorName, notes, project };
            bool accepted = false;

            Action show = () =>
            {
                using (var wrapper = DialogWrapper.CreateFromForm(new SampleNameDialog(values[0], values[1], values[2], values[3])))
                {
                    // The first delegate reads the boxes in the same order as the array: sample,
                    // operator, notes, project.
                    var (result, entered) = wrapper.ShowDialog(
                        App.MainForm,
                        (res, dlg) => new[] { dlg._textSampleName.Text, dlg._textOperator.Text, dlg._textNotes.Text, dlg._textProject.Text },
                        () => (DialogResult.Cancel, values));
                    if (result == DialogResult.OK)
                    {
                        values = entered;
                        accepted = true;
                    }
                }
            };

            var mainForm = App.MainForm;
            // Invoke blocks until show has run on the UI thread, so accepted and values are final
            // when the copy below reads them; with no main form the dialog is shown on the calling
            // thread.
            if (mainForm != null && mainForm.InvokeRequired)
                mainForm.Invoke(show);
            else
                show();

            if (accepted)
            {
                sampleName = values[0];
                operatorName = values[1];
                notes = values[2];
                project = values[3];
            }
            return accepted;
        }
    }
}
