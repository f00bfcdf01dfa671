/*
 * Export options dialog built around a shared FileExportFilesControl. The constructors build the
 * layout and hand that control either a list of documents or one document with chosen step
 * indices. The file, step and directory properties only read back from that control. The remaining
 * options live in this form's own combo boxes and checkboxes and are read through properties once
 * it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace Trios.Dialogs
{
    /// <summary>
    /// Text export dialog: the files and steps to export and where to (from the shared file
    /// export control), the amount of header detail, the column separator, and whether hidden
    /// points, parameters and analyses are included. Like the Excel export dialog, the last detail
    /// level chosen is kept for the next dialog of the session.
    /// </summary>
    public class FileExportTextForm : Form
    {
        /// <summary>
        /// Static, so one value is shared by every instance for the life of the process; it seeds
        /// each new dialog's detail choice.
        /// </summary>
        private static FileExportDetails _defaultDetailsType = FileExportDetails.SelectedSettings;

        private readonly FileExportFilesControl _filesControl = new FileExportFilesControl();
        private readonly ComboBox _detailsComboBox = new ComboBox();
        private readonly ComboBox _separatorComboBox = new ComboBox();
        private readonly CheckBox _includeHiddenPointsCheckBox = new CheckBox();
        private readonly CheckBox _includeParametersCheckBox = new CheckBox();
        private readonly CheckBox _includeAnalysesCheckBox = new CheckBox();
        private FileExportDetails _detailsType;

        /// <summary>
        /// Build runs before the files control is given documents, in both constructors that load
        /// data.
        /// </summary>
        public FileExportTextForm(List<ResultsDoc> resultsDocs)
        {
            Build();
            _filesControl.Set(resultsDocs);
        }

        /// <summary>
        /// One document becomes a one-item list and takes the list path, without step indices.
        /// </summary>
        public FileExportTextForm(ResultsDoc resultsDoc)
            : this(new List<ResultsDoc> { resultsDoc })
        {
        }

        public FileExportTextForm(ResultsDoc resultsDoc, List<int> thisStepIndices)
        {
            Build();
            _filesControl.Set(resultsDoc, thisStepIndices);
        }

        public List<ResultsDoc> ResultsDocs => _filesControl.ResultsDocs;
        /// <summary>
        /// Read from the field that the combo box's handler keeps, not from the combo box itself.
        /// </summary>
        public FileExportDetails DetailsType => _detailsType;
        public List<bool> IncludeViewsOnly => _filesControl.IncludeViewsOnly;
        public List<List<int>> StepIndices => _filesControl.StepIndices;
        public bool UseOriginalDirectory => _filesControl.UseOriginalDirectory;
        public string Directory => _filesControl.Directory;

        public TextColumnSeparator ColumnSeparator
        {
            // Index 1 reads as Comma; any other index, including -1, reads as Tab. Setting any
            // value other than Comma selects Tab.
            get { return _separatorComboBox.SelectedIndex == 1 ? TextColumnSeparator.Comma : TextColumnSeparator.Tab; }
            set { _separatorComboBox.SelectedIndex = value == TextColumnSeparator.Comma ? 1 : 0; }
        }

        public bool IncludeHiddenPoints
        {
            get { return _includeHiddenPointsCheckBox.Checked; }
            set { _includeHiddenPointsCheckBox.Checked = value; }
        }

        public bool IncludeParameters
        {
            get { return _includeParametersCheckBox.Checked; }
            set { _includeParametersCheckBox.Checked = value; }
        }

        public bool IncludeAnalyses
        {
            get { return _includeAnalysesCheckBox.Checked; }
            set { _includeAnalysesCheckBox.Checked = value; }
        }

        private void Build()
        {
            Text = "Export to Text";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 470);

            _filesControl.SetBounds(12, 12, 496, 280);
            Controls.Add(_filesControl);

            var detailsLabel = new Label { Text = "Details:", AutoSize = true, Location = new Point(12, 305) };
            _detailsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _detailsComboBox.SetBounds(120, 302, 200, 21);
            // The items are in FileExportDetails order, so the index is the value.
            _detailsComboBox.Items.AddRange(new object[] { FileExportDetails.None, FileExportDetails.Headings, FileExportDetails.HeadingsAndNotes });
            _detailsType = _defaultDetailsType;
            // The index is set before the handler is attached below, so loading the default does
            // not store it again.
            _detailsComboBox.SelectedIndex = (int)_detailsType;
            _detailsComboBox.SelectedIndexChanged += (s, e) =>
            {
                // Each change is written to the static default at once, so it carries to the next
                // dialog even when this one is cancelled. Choosing Headings, index 1, makes the
                // next dialog open on Headings.
                _detailsType = (FileExportDetails)_detailsComboBox.SelectedIndex;
                _defaultDetailsType = _detailsType;
            };

            var separatorLabel = new Label { Text = "Separator:", AutoSize = true, Location = new Point(12, 335) };
            _separatorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _separatorComboBox.SetBounds(120, 332, 200, 21);
            _separatorComboBox.Items.AddRange(new object[] { "Tab", "Comma" });
            // Tab is the starting separator unless the caller sets ColumnSeparator.
            _separatorComboBox.SelectedIndex = 0;

            // The three include options start unchecked; callers set them through the properties
            // before showing the form.
            _includeHiddenPointsCheckBox.Text = "Include hidden points";
            _includeHiddenPointsCheckBox.SetBounds(12, 362, 300, 20);
            _includeParametersCheckBox.Text = "Include parameters";
            _includeParametersCheckBox.SetBounds(12, 384, 300, 20);
            _includeAnalysesCheckBox.Text = "Include analyses";
            _includeAnalysesCheckBox.SetBounds(12, 406, 300, 20);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(352, 436, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(433, 436, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            // The files control was already added earlier in Build, so it is left out here.
            Controls.AddRange(new Control[] { detailsLabel, _detailsComboBox, separatorLabel, _separatorComboBox,
                _includeHiddenPointsCheckBox, _includeParametersCheckBox, _includeAnalysesCheckBox, ok, cancel });
        }
    }
}
