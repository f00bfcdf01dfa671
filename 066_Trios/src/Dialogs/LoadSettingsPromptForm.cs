/*
 * Collects which view settings to load and where they come from, then exposes the choices as
 * read-only properties the caller reads once the dialog closes. The two check boxes pick the parts
 * and the two radio buttons pick the source. Everything starts checked, with the settings file as
 * the source. AllowDataProcedureSettings is meant to be set before the dialog is shown, since
 * turning it off also clears the variables choice.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Asks which view settings are loaded (presentation, variables) and whether they come from a
    /// settings file or are the factory defaults. Variables may be chosen only when
    /// AllowDataProcedureSettings is set.
    /// </summary>
    public class LoadSettingsPromptForm : Form
    {
        /// <summary>
        /// Both check boxes start checked, so by default both parts are loaded.
        /// </summary>
        private readonly CheckBox _presentationCheckBox = new CheckBox();
        private readonly CheckBox _variablesCheckBox = new CheckBox();
        /// <summary>
        /// Both radio buttons sit directly on the form, so Windows Forms keeps exactly one of them
        /// checked once the user clicks either.
        /// </summary>
        private readonly RadioButton _fromFileRadioButton = new RadioButton();
        private readonly RadioButton _factoryDefaultsRadioButton = new RadioButton();

        public LoadSettingsPromptForm()
        {
            Text = "Load Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 160);

            _presentationCheckBox.Text = "Presentation settings";
            _presentationCheckBox.Checked = true;
            _presentationCheckBox.SetBounds(12, 12, 290, 20);
            _variablesCheckBox.Text = "Variable settings";
            _variablesCheckBox.Checked = true;
            _variablesCheckBox.SetBounds(12, 36, 290, 20);
            _fromFileRadioButton.Text = "Load from a settings file";
            _fromFileRadioButton.Checked = true;
            _fromFileRadioButton.SetBounds(12, 68, 290, 20);
            _factoryDefaultsRadioButton.Text = "Use the factory defaults";
            _factoryDefaultsRadioButton.SetBounds(12, 92, 290, 20);

            // Each button carries a DialogResult, so a click closes the modal dialog with that
            // result without a Click handler; AcceptButton and CancelButton map Enter and Esc to
            // them.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(152, 126, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(233, 126, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { _presentationCheckBox, _variablesCheckBox, _fromFileRadioButton, _factoryDefaultsRadioButton, ok, cancel });
        }

        /// <summary>
        /// Whether variable settings may be loaded.
        /// </summary>
        public bool AllowDataProcedureSettings
        {
            get { return _variablesCheckBox.Enabled; }
            set
            {
                // Disabling the box also unchecks it. If the setting is turned back on later, the
                // box comes back unchecked rather than keeping its old state.
                _variablesCheckBox.Enabled = value;
                if (!value)
                {
                    _variablesCheckBox.Checked = false;
                }
            }
        }

        public bool DoLoadPresentation => _presentationCheckBox.Checked;

        /// <summary>
        /// Both conditions are tested, so a box that was checked and then disabled never reports
        /// true.
        /// </summary>
        public bool DoLoadVariables => _variablesCheckBox.Enabled && _variablesCheckBox.Checked;

        /// <summary>
        /// False means the settings file was chosen, because only the two radio buttons exist and
        /// they exclude each other.
        /// </summary>
        public bool UseFactoryDefaults => _factoryDefaultsRadioButton.Checked;
    }
}
