/*
 * Collects a library name, free-text notes and two flags in a fixed-size modal dialog. The caller
 * sets the four properties, shows the form, and reads the same properties back after it closes.
 * Each property reads and writes its control directly, so the form holds no values outside the
 * controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Asks for the name and notes under which an analysis is saved to the analysis library, and
    /// whether its limits and variables are saved as fixed.
    /// </summary>
    public class AnalysisLibraryNameForm : Form
    {
        private readonly TextBox _nameTextBox = new TextBox();
        private readonly TextBox _notesTextBox = new TextBox();
        private readonly CheckBox _fixedLimitsCheckBox = new CheckBox();
        private readonly CheckBox _fixedVariablesCheckBox = new CheckBox();

        public AnalysisLibraryNameForm()
        {
            // A fixed dialog border with no maximize or minimize box keeps the 360 by 220 layout
            // from being resized, since every control below is placed at absolute coordinates.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 220);

            var nameLabel = new Label { Text = "Name", AutoSize = true, Location = new Point(12, 15) };
            _nameTextBox.SetBounds(90, 12, 258, 20);
            var notesLabel = new Label { Text = "Notes", AutoSize = true, Location = new Point(12, 45) };
            // AcceptsReturn is left at false, so pressing Enter in this multiline box triggers the
            // OK button rather than starting a new line.
            _notesTextBox.Multiline = true;
            _notesTextBox.SetBounds(90, 42, 258, 70);
            _fixedLimitsCheckBox.Text = "Fixed limits";
            _fixedLimitsCheckBox.AutoSize = true;
            _fixedLimitsCheckBox.Location = new Point(90, 120);
            _fixedVariablesCheckBox.Text = "Fixed variables";
            _fixedVariablesCheckBox.AutoSize = true;
            _fixedVariablesCheckBox.Location = new Point(90, 145);

            // Each button's DialogResult closes a modal dialog with that result, so no click
            // handlers are needed. AcceptButton and CancelButton also map Enter and Escape to
            // these buttons.
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 182) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 182) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { nameLabel, _nameTextBox, notesLabel, _notesTextBox,
                _fixedLimitsCheckBox, _fixedVariablesCheckBox, okButton, cancelButton });
        }

        /// <summary>
        /// The text typed is returned even after Cancel, so callers check the dialog result before
        /// using it.
        /// </summary>
        public string LibraryName
        {
            get { return _nameTextBox.Text; }
            set { _nameTextBox.Text = value; }
        }

        public string LibraryNotes
        {
            get { return _notesTextBox.Text; }
            set { _notesTextBox.Text = value; }
        }

        public bool FixedLimits
        {
            get { return _fixedLimitsCheckBox.Checked; }
            set { _fixedLimitsCheckBox.Checked = value; }
        }

        public bool FixedVariables
        {
            get { return _fixedVariablesCheckBox.Checked; }
            set { _fixedVariablesCheckBox.Checked = value; }
        }
    }
}
