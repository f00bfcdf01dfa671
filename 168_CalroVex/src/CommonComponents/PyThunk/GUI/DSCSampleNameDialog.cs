/*
 * Shows a fixed-size form with four text boxes for sample name, operator, project and notes,
 * filled from the caller's values. On OK, QuerySampleNameEx hands the edited texts back through
 * its ref parameters and sends them to the current test as one SetProperties request.
 * DSCMultiSampleNameDialog also calls SetOnCurrentTest, after showing this form through its own
 * wrapper.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk.GUI
{
    /// <summary>
    /// Asks for the sample information (sample name, operator, notes, project) of the current test
    /// and, when accepted, sets it on the current test itself.
    /// </summary>
    public class DSCSampleNameDialog : Form, ISampleNameDialog
    {
        private readonly TextBox _sampleName = new TextBox();
        private readonly TextBox _operatorName = new TextBox();
        /// <summary>
        /// Notes is the only multiline box, 60 pixels high with a vertical scroll bar.
        /// </summary>
        private readonly TextBox _notes = new TextBox { Multiline = true, Height = 60, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox _project = new TextBox();

        public DSCSampleNameDialog()
        {
            Text = "Sample Information";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Two columns, label then box, so each AddRow call fills one row. Rows appear in the
            // order added, which puts Project above Notes.
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            AddRow(table, "Sample name:", _sampleName);
            AddRow(table, "Operator:", _operatorName);
            AddRow(table, "Project:", _project);
            AddRow(table, "Notes:", _notes);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // RightToLeft puts the first added button, Cancel, at the far right, with OK to its
            // left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8) };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            Controls.Add(table);
            Controls.Add(buttons);
            // Enter presses OK and Escape presses Cancel. Each button's DialogResult closes the
            // modal form with that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The setters turn null into an empty string, so a null argument comes back as "" after
        /// OK.
        /// </summary>
        internal string SampleName { get { return _sampleName.Text; } set { _sampleName.Text = value ?? string.Empty; } }
        internal string OperatorName { get { return _operatorName.Text; } set { _operatorName.Text = value ?? string.Empty; } }
        internal string Notes { get { return _notes.Text; } set { _notes.Text = value ?? string.Empty; } }
        internal string Project { get { return _project.Text; } set { _project.Text = value ?? string.Empty; } }

        /// <summary>
        /// Shows the dialog with the given values; on OK they are set on the current test and
        /// handed back. Cancel leaves them and the test unchanged and returns false.
        /// </summary>
        public bool QuerySampleNameEx(ref string sampleName, ref string operatorName, ref string notes, ref string project)
        {
            SampleName = sampleName;
            OperatorName = operatorName;
            Notes = notes;
            Project = project;

            // Shown modally over the application's main form.
            if (ShowDialog(MainApp.App.MainForm) != DialogResult.OK)
                return false;

            sampleName = SampleName;
            operatorName = OperatorName;
            notes = Notes;
            project = Project;
            // By this point the ref arguments are already updated. A false result here means the
            // request center did not handle the update, not that the user cancelled.
            return SetOnCurrentTest(sampleName, operatorName, notes, project);
        }

        /// <summary>
        /// Sets the sample fields of the current test through the request center.
        /// </summary>
        internal static bool SetOnCurrentTest(string sampleName, string operatorName, string notes, string project)
        {
            // The keys are the current test's property names, and each value is the text as typed,
            // empty boxes included.
            var request = new RequestCenter.Request
            {
                Facility = "CurrentTest",
                Command = "SetProperties",
                Info = new Dictionary<string, string>()
                {
                    { "SAMPLE_NAME", sampleName },
                    { "TEST_OPERATOR", operatorName },
                    { "TEST_NOTES", notes },
                    { "TEST_PROJECT", project }
                }
            };
            return RequestCenter.RequestCenter.Manager.HandleRequest(request);
        }

        private static void AddRow(TableLayoutPanel table, string label, TextBox box)
        {
            // Every box gets the same 260-pixel width so the second column lines up.
            box.Width = 260;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) });
            table.Controls.Add(box);
        }
    }
}
