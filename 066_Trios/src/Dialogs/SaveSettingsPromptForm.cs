/*
 * Collects which view settings to save and exposes the choices as read-only properties the caller
 * reads after the dialog closes. Presentation and variables each have a check box, and both start
 * checked. AllowDataProcedureSettings should be set before the dialog is shown, because switching
 * it off also unchecks the variables box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Asks which view settings are saved (presentation, variables). Variables may be chosen only
    /// when AllowDataProcedureSettings is set.
    /// </summary>
    public class SaveSettingsPromptForm : Form
    {
        /// <summary>
        /// Both boxes start checked, so the default is to save both parts.
        /// </summary>
        private readonly CheckBox _presentationCheckBox = new CheckBox();
        private readonly CheckBox _variablesCheckBox = new CheckBox();

        public SaveSettingsPromptForm()
        {
            Text = "Save Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 100);

            _presentationCheckBox.Text = "Presentation settings";
            _presentationCheckBox.Checked = true;
            _presentationCheckBox.SetBounds(12, 12, 290, 20);
            _variablesCheckBox.Text = "Variable settings";
            _variablesCheckBox.Checked = true;
            _variablesCheckBox.SetBounds(12, 36, 290, 20);

            // Buttons with a DialogResult close the modal dialog on click; Enter and Esc are
            // mapped through AcceptButton and CancelButton.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(152, 66, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(233, 66, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { _presentationCheckBox, _variablesCheckBox, ok, cancel });
        }

        /// <summary>
        /// Whether variable settings may be saved.
        /// </summary>
        public bool AllowDataProcedureSettings
        {
            get { return _variablesCheckBox.Enabled; }
            set
            {
                // Turning the setting off clears the check as well. A later re-enable therefore
                // starts unchecked instead of restoring the earlier choice.
                _variablesCheckBox.Enabled = value;
                if (!value)
                {
                    _variablesCheckBox.Checked = false;
                }
            }
        }

        public bool DoSavePresentation => _presentationCheckBox.Checked;

        /// <summary>
        /// Checked alone is not trusted; a disabled box never counts as a request to save
        /// variables.
        /// </summary>
        public bool DoSaveVariables => _variablesCheckBox.Enabled && _variablesCheckBox.Checked;
    }
}
