/*
 * Shows a modal choice among "use the default", "don't use" and each named template for one
 * extension, and can delete templates through TextImportExtensionTemplates. Each combo item
 * carries a key: two sentinel keys stand for the fixed choices, and every other key is a template
 * name. The chosen template is looked up in the template store when OK is clicked, not taken from
 * the set passed in. ShowAndGetTemplate returns it together with the dialog result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.TextImport.Properties;

namespace CalroVex.TextImport
{
    /// <summary>
    /// Dialog shown when the user selects a file with an extension that has one or more custom templates.
    /// Lets the user choose Use default template, Don't use, or a named template.
    /// </summary>
    public sealed class TextImportTemplateSelectDialog : Form
    {
        /// <summary>
        /// Sentinel keys for the two fixed combo items; every other item's key is a template name
        /// passed to the template store.
        /// </summary>
        private const string UseDefaultKey = "__UseDefault__";
        private const string DontUseKey = "__DontUse__";

        private readonly ComboBox _combo;
        private readonly string _extension;
        private readonly ExtensionTemplateSet _set;
        /// <summary>
        /// Stays null unless the OK handler resolves a template; "don't use" also leaves it null.
        /// </summary>
        private TextImportTemplate _selectedTemplate;

        /// <summary>
        /// Creates the dialog for the given extension and template set.
        /// </summary>
        /// <param name="extension">File extension (e.g. ".txt").</param>
        /// <param name="templateSet">Saved template set for this extension. Can be null or empty Templates.</param>
        public TextImportTemplateSelectDialog(string extension, ExtensionTemplateSet templateSet)
        {
            _extension = extension ?? "";
            // A null set is replaced with an empty one so the code below only has to check
            // Templates.
            _set = templateSet ?? new ExtensionTemplateSet { Templates = new List<NamedTemplateEntry>() };
            _selectedTemplate = null;

            Text = Resources.TextImportChooseTemplateTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(400, 195);

            var label = new Label
            {
                Text = string.Format(Resources.TemplatesFoundForExtensionFormat, _extension),
                AutoSize = true,
                Location = new Point(12, 12),
                MaximumSize = new Size(360, 0)
            };

            _combo = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(12, 40),
                Width = 360
            };

            // Shows the name that the default lookup would fall back to; for example, with no
            // default name and templates [A, B], the item reads "(A)".
            var defaultName = string.IsNullOrEmpty(_set.DefaultTemplateName) && _set.Templates != null && _set.Templates.Count > 0
                ? _set.Templates[0].Name
                : _set.DefaultTemplateName;
            _combo.Items.Add(new ComboItem(UseDefaultKey, Resources.UseDefaultTemplate + (string.IsNullOrEmpty(defaultName) ? "" : " (" + defaultName + ")")));
            _combo.Items.Add(new ComboItem(DontUseKey, Resources.DontUseTemplate));
            if (_set.Templates != null)
            {
                foreach (var t in _set.Templates)
                {
                    _combo.Items.Add(new ComboItem(t.Name, t.Name));
                }
            }
            // Starts on "use default", so the remove button starts disabled.
            _combo.SelectedIndex = 0;

            var removeBtn = new Button
            {
                Text = Resources.RemoveTemplate,
                Location = new Point(12, 113),
                Size = new Size(75, 24)
            };
            removeBtn.Click += RemoveBtn_Click;
            // Evaluated after the initial selection is set, and kept in sync by the
            // SelectedIndexChanged handler below.
            removeBtn.Enabled = CanRemoveSelected();

            // Because DialogResult is set on these buttons they close the dialog, and Ok_Click
            // still runs before ShowDialog returns.
            var okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(212, 113), Size = new Size(75, 24) };
            var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 113), Size = new Size(75, 24) };

            AcceptButton = okBtn;
            CancelButton = cancelBtn;

            Controls.Add(label);
            Controls.Add(_combo);
            Controls.Add(removeBtn);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            _combo.SelectedIndexChanged += (s, e) => removeBtn.Enabled = CanRemoveSelected();
            okBtn.Click += Ok_Click;
        }

        private bool CanRemoveSelected()
        {
            var it = _combo.SelectedItem as ComboItem;
            return it != null && it.Key != UseDefaultKey && it.Key != DontUseKey;
        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            var it = _combo.SelectedItem as ComboItem;
            // Guards against removing the fixed choices, since their keys are not template names.
            if (it == null || it.Key == UseDefaultKey || it.Key == DontUseKey)
                return;
            var result = MessageBox.Show(this,
                string.Format(Resources.RemoveTemplateConfirmFormat, it.Display),
                Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return;
            // False covers both a name that no longer exists and a failed save.
            if (!TextImportExtensionTemplates.RemoveTemplate(_extension, it.Key))
            {
                MessageBox.Show(this, Resources.SaveTemplateFailed, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Invalidating first makes the following lookup reread the file rather than the cache.
            TextImportExtensionTemplates.InvalidateCache();
            var updated = TextImportExtensionTemplates.GetTemplateSetForExtension(_extension);
            // The list is rebuilt with the same layout as the constructor, from the reloaded set,
            // and selection returns to "use default".
            _combo.Items.Clear();
            var defaultName = updated != null && updated.Templates != null && updated.Templates.Count > 0
                ? (string.IsNullOrEmpty(updated.DefaultTemplateName) ? updated.Templates[0].Name : updated.DefaultTemplateName)
                : "";
            _combo.Items.Add(new ComboItem(UseDefaultKey, Resources.UseDefaultTemplate + (string.IsNullOrEmpty(defaultName) ? "" : " (" + defaultName + ")")));
            _combo.Items.Add(new ComboItem(DontUseKey, Resources.DontUseTemplate));
            if (updated?.Templates != null)
            {
                foreach (var t in updated.Templates)
                    _combo.Items.Add(new ComboItem(t.Name, t.Name));
            }
            _combo.SelectedIndex = 0;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            var it = _combo.SelectedItem as ComboItem;
            if (it == null)
                return;
            if (it.Key == DontUseKey)
            {
                _selectedTemplate = null;
            }
            else if (it.Key == UseDefaultKey)
            {
                // The default is looked up in the store at click time, so a removal made in this
                // dialog is taken into account.
                _selectedTemplate = TextImportExtensionTemplates.GetDefaultTemplateForExtension(_extension);
            }
            else
            {
                // Can return null if the template no longer exists, which the caller cannot tell
                // apart from "don't use".
                _selectedTemplate = TextImportExtensionTemplates.GetTemplateByName(_extension, it.Key);
            }
        }

        /// <summary>
        /// Gets the template to use: null if "Don't use", otherwise the chosen template (or default).
        /// </summary>
        public TextImportTemplate GetSelectedTemplate()
        {
            return _selectedTemplate;
        }

        /// <summary>
        /// Shows the dialog and returns OK with the selected template, or Cancel with null.
        /// </summary>
        public static (DialogResult Result, TextImportTemplate Template) ShowAndGetTemplate(IWin32Window owner, string extension, ExtensionTemplateSet templateSet)
        {
            using (var dlg = new TextImportTemplateSelectDialog(extension, templateSet))
            {
                var result = dlg.ShowDialog(owner);
                // Any result other than OK is returned as Cancel with a null template, so a null
                // template with OK means no template applies.
                return result == DialogResult.OK ? (result, dlg.GetSelectedTemplate()) : (DialogResult.Cancel, null);
            }
        }

        /// <summary>
        /// Pairs a key with display text; ToString supplies the text the combo box shows.
        /// </summary>
        private sealed class ComboItem
        {
            public readonly string Key;
            public readonly string Display;

            public ComboItem(string key, string display)
            {
                Key = key;
                Display = display;
            }

            public override string ToString() => Display;
        }
    }
}
