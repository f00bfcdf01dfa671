/*
 * Builds the parameter export dialog from the shared file export control plus a separator
 * drop-down, and reports the user's choices through read-only properties. The constructor lays out
 * the controls, then hands the results documents to the file control. The file list, the target
 * directory and whether the original directory is used all come straight from that control. The
 * separator is turned into a character here.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Parameter export dialog: the files whose parameters are written, where the text files go
    /// (from the shared file export control), and the character that separates name and value.
    /// </summary>
    public class ParameterExportTextForm : Form
    {
        /// <summary>
        /// Owns the list of files and the directory choice; this form only forwards its values.
        /// </summary>
        private readonly FileExportFilesControl _filesControl = new FileExportFilesControl();
        private readonly ComboBox _separatorComboBox = new ComboBox();

        public ParameterExportTextForm(List<ResultsDoc> resultsDocs)
        {
            Text = "Export Parameters";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 360);

            _filesControl.SetBounds(12, 12, 496, 280);
            Controls.Add(_filesControl);

            var separatorLabel = new Label { Text = "Separator:", AutoSize = true, Location = new Point(12, 305) };
            // DropDownList stops the user from typing free text, so the selected index always
            // matches one of the two listed entries.
            _separatorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _separatorComboBox.SetBounds(120, 302, 200, 21);
            _separatorComboBox.Items.AddRange(new object[] { "Tab", "Comma" });
            // Tab is preselected, so a user who never opens the list exports tab-separated values.
            _separatorComboBox.SelectedIndex = 0;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(352, 328, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(433, 328, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { separatorLabel, _separatorComboBox, ok, cancel });

            // The documents are given to the control only after the whole dialog is built.
            _filesControl.Set(resultsDocs);
        }

        /// <summary>
        /// The files to export.
        /// </summary>
        public List<ResultsDoc> ResultsDoc => _filesControl.ResultsDocs;

        /// <summary>
        /// Only index 1 ("Comma") gives ','. Index 0, or -1 if nothing were selected, gives a tab
        /// character.
        /// </summary>
        public char ColumnSeparator => _separatorComboBox.SelectedIndex == 1 ? ',' : '\t';

        /// <summary>
        /// When true, the caller writes next to each source file and GetDirectory is presumably not
        /// used; the choice itself lives in the file control.
        /// </summary>
        public bool UseOriginalDirectory => _filesControl.UseOriginalDirectory;

        public string GetDirectory => _filesControl.Directory;
    }
}
