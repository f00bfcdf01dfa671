/*
 * XML variant of the export dialog. The same shared files control supplies the documents, steps
 * and target directory. This form adds only two checkboxes, UseIUPACSchema and
 * IncludeHiddenPoints, which start unchecked and are read back after the form closes. Unlike the
 * detail level of the text dialog, nothing here is kept from one dialog to the next.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// XML export dialog: the files and steps to export and where to (from the shared file export
    /// control), whether the IUPAC schema is used, and whether hidden points are included.
    /// </summary>
    public class FileExportXmlForm : Form
    {
        private readonly FileExportFilesControl _filesControl = new FileExportFilesControl();
        private readonly CheckBox _useIUPACSchemaCheckBox = new CheckBox();
        private readonly CheckBox _includeHiddenPointsCheckBox = new CheckBox();

        /// <summary>
        /// Builds the layout, then loads the files control with either a list of documents or, in
        /// the second constructor, one document with its chosen step indices.
        /// </summary>
        public FileExportXmlForm(List<ResultsDoc> resultsDocs)
        {
            Build();
            _filesControl.Set(resultsDocs);
        }

        public FileExportXmlForm(ResultsDoc resultsDoc, List<int> thisStepIndices)
        {
            Build();
            _filesControl.Set(resultsDoc, thisStepIndices);
        }

        /// <summary>
        /// These forward to the files control, so they reflect its state at the moment they are
        /// read.
        /// </summary>
        public List<ResultsDoc> ResultsDocs => _filesControl.ResultsDocs;
        public List<bool> IncludeViewsOnly => _filesControl.IncludeViewsOnly;
        public List<List<int>> StepIndices => _filesControl.StepIndices;
        public bool UseOriginalDirectory => _filesControl.UseOriginalDirectory;
        public string Directory => _filesControl.Directory;

        public bool UseIUPACSchema
        {
            get { return _useIUPACSchemaCheckBox.Checked; }
            set { _useIUPACSchemaCheckBox.Checked = value; }
        }

        public bool IncludeHiddenPoints
        {
            get { return _includeHiddenPointsCheckBox.Checked; }
            set { _includeHiddenPointsCheckBox.Checked = value; }
        }

        private void Build()
        {
            Text = "Export to XML";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // Shorter than the text dialog because there are no detail or separator rows.
            ClientSize = new Size(520, 390);

            _filesControl.SetBounds(12, 12, 496, 280);
            Controls.Add(_filesControl);

            _useIUPACSchemaCheckBox.Text = "Use IUPAC schema";
            _useIUPACSchemaCheckBox.SetBounds(12, 302, 300, 20);
            _includeHiddenPointsCheckBox.Text = "Include hidden points";
            _includeHiddenPointsCheckBox.SetBounds(12, 324, 300, 20);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(352, 356, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(433, 356, 75, 23);
            // Enter accepts and Escape cancels.
            AcceptButton = ok;
            CancelButton = cancel;

            // The files control was added above, before the checkboxes were placed.
            Controls.AddRange(new Control[] { _useIUPACSchemaCheckBox, _includeHiddenPointsCheckBox, ok, cancel });
        }
    }
}
