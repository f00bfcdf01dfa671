/*
 * A fixed-size modal form that collects a template name and a "set as default for this extension"
 * flag. The static Show method builds the form, runs it modally and returns a tuple. A Cancel
 * result comes back with a null name and a false flag. A FormClosing handler blocks an OK close
 * while the trimmed name is blank: it warns the user and returns focus to the name box.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.TextImport.Properties;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Dialog for entering a new template name and optionally setting it as the default for the file extension.
    /// </summary>
    public sealed class SaveTemplateDialog : Form
    {
        private readonly TextBox _nameBox;
        private readonly CheckBox _setAsDefaultCheck;

        /// <summary>
        /// The extension appears only in the checkbox label; a null extension is shown as an empty
        /// string.
        /// </summary>
        public SaveTemplateDialog(string extension)
        {
            Text = Resources.SaveTemplateDialogTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(360, 170);

            var nameLabel = new Label
            {
                Text = Resources.TemplateNameLabel,
                AutoSize = true,
                Location = new Point(12, 14)
            };
            // MaxLength limits typed or pasted input to 128 characters.
            _nameBox = new TextBox
            {
                Location = new Point(12, 34),
                Width = 320,
                MaxLength = 128
            };

            // Starts checked, so a new template becomes the default unless the user opts out.
            _setAsDefaultCheck = new CheckBox
            {
                Text = string.Format(Resources.SetAsDefaultForExtensionFormat, extension ?? ""),
                AutoSize = true,
                Location = new Point(12, 62),
                Checked = true
            };

            // Clicking either button closes the form with that button's DialogResult, and that
            // close runs the FormClosing validation.
            var okButton = new Button { Text = Resources.SaveTemplateSaveButton, DialogResult = DialogResult.OK, Location = new Point(172, 100), Size = new Size(75, 26) };
            var cancelButton = new Button { Text = Resources.SaveTemplateCancelButton, DialogResult = DialogResult.Cancel, Location = new Point(257, 100), Size = new Size(75, 26) };

            // Enter triggers Save and Esc triggers Cancel, so keyboard closes pass through the
            // same validation.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormClosing += SaveTemplateDialog_FormClosing;

            Controls.Add(nameLabel);
            Controls.Add(_nameBox);
            Controls.Add(_setAsDefaultCheck);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
        }

        /// <summary>
        /// The name is trimmed, so "  abc " is returned as "abc"; a name of only spaces becomes "".
        /// </summary>
        public string TemplateName => _nameBox?.Text?.Trim() ?? "";
        public bool SetAsDefault => _setAsDefaultCheck?.Checked ?? true;

        private void SaveTemplateDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only OK closes are validated, so Cancel or the window's close box always succeeds
            // even with an empty name.
            if (DialogResult == DialogResult.OK && string.IsNullOrWhiteSpace(TemplateName))
            {
                e.Cancel = true;
                MessageBox.Show(this, Resources.SaveTemplateNameRequired, Resources.SaveTemplateDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _nameBox.Focus();
            }
        }

        public static (DialogResult result, string templateName, bool setAsDefault) Show(IWin32Window owner, string extension)
        {
            using (var dlg = new SaveTemplateDialog(extension))
            {
                // Every result other than OK is reported as Cancel, and the name and flag are
                // discarded.
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                    return (DialogResult.OK, dlg.TemplateName, dlg.SetAsDefault);
                return (DialogResult.Cancel, null, false);
            }
        }
    }
}
