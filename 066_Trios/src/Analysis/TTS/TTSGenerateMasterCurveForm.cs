/*
 * Dialog that edits a master-curve options object in place: where the curve is generated, the
 * value used there, and the shift model. The generate-at combo lists the positions of
 * _generateAtChoices, so a combo index is also an index into that list. The frequency entries are
 * left out when suppressFrequency is Yes. OK validates the value and writes all three settings
 * before closing; Cancel leaves the options untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.Variables;

namespace Trios.Analysis.TTS
{
    /// <summary>
    /// Sets where the master curve is generated and with which shift model. The options given are
    /// changed only when the form closes with OK. With suppressFrequency Yes, the frequency choices
    /// are not offered.
    /// </summary>
    public class TTSGenerateMasterCurveForm : Form
    {
        private readonly TTSGenerateMasterCurveOptions _options;
        private readonly ComboBox _comboGenerateAt;
        private readonly ComboBox _comboModel;
        private readonly TextBox _textValue;
        private readonly ErrorProvider _errorProvider = new ErrorProvider();
        /// <summary>
        /// Parallel to the items of _comboGenerateAt: item i of the combo shows choice i of this
        /// list.
        /// </summary>
        private readonly List<TTSMasterCurveGenerateAt> _generateAtChoices = new List<TTSMasterCurveGenerateAt>();

        public TTSGenerateMasterCurveForm(TTSGenerateMasterCurveOptions options, IVariablePreferences preferences, TTSMasterCurveSuppressFrequency suppressFrequency)
        {
            _options = options;

            Text = "Generate Master Curve";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _generateAtChoices.Add(TTSMasterCurveGenerateAt.ReferenceTemperature);
            _generateAtChoices.Add(TTSMasterCurveGenerateAt.ExplicitTemperature);
            if (suppressFrequency != TTSMasterCurveSuppressFrequency.Yes)
            {
                _generateAtChoices.Add(TTSMasterCurveGenerateAt.ExplicitFrequency);
                _generateAtChoices.Add(TTSMasterCurveGenerateAt.ExplicitAngularFrequency);
            }

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };

            layout.Controls.Add(new Label { Text = "Generate at:", AutoSize = true, Anchor = AnchorStyles.Left });
            _comboGenerateAt = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            foreach (var choice in _generateAtChoices)
                _comboGenerateAt.Items.Add(choice.ToString());
            layout.Controls.Add(_comboGenerateAt);

            layout.Controls.Add(new Label { Text = "Value:", AutoSize = true, Anchor = AnchorStyles.Left });
            // Filled even when generating at the reference temperature, where the box is disabled
            // and its text is ignored.
            _textValue = new TextBox { Width = 200, Text = options.Value.ToString(CultureInfo.CurrentCulture) };
            layout.Controls.Add(_textValue);

            layout.Controls.Add(new Label { Text = "Model:", AutoSize = true, Anchor = AnchorStyles.Left });
            _comboModel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            // The model combo holds the enum values themselves, so selecting options.Model and
            // casting SelectedItem back both work without a lookup.
            foreach (TTSMasterCurveModel model in Enum.GetValues(typeof(TTSMasterCurveModel)))
                _comboModel.Items.Add(model);
            _comboModel.SelectedItem = options.Model;
            layout.Controls.Add(_comboModel);

            var ok = new Button { Text = "OK" };
            // Cancel closes through its DialogResult. OK has no DialogResult and closes only from
            // its click handler, after validation.
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            AcceptButton = ok;
            CancelButton = cancel;

            // An option not offered here gives -1 and falls back to the first choice. For example,
            // ExplicitFrequency with frequencies suppressed ends up as ReferenceTemperature.
            int index = _generateAtChoices.IndexOf(options.GenerateAt);
            // Hooked before the selection is set, so the first selection already updates whether
            // the value box is enabled.
            _comboGenerateAt.SelectedIndexChanged += (s, e) => _textValue.Enabled = SelectedGenerateAt != TTSMasterCurveGenerateAt.ReferenceTemperature;
            _comboGenerateAt.SelectedIndex = index >= 0 ? index : 0;
            _textValue.Enabled = SelectedGenerateAt != TTSMasterCurveGenerateAt.ReferenceTemperature;

            ok.Click += (s, e) =>
            {
                double value = _options.Value;
                // When the value box is disabled, the stored value is kept without parsing. A
                // parse failure leaves the dialog open and the options unchanged.
                if (_textValue.Enabled && !double.TryParse(_textValue.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                {
                    _errorProvider.SetError(_textValue, Properties.Resources.EnterNumber);
                    return;
                }
                _errorProvider.SetError(_textValue, string.Empty);
                _options.GenerateAt = SelectedGenerateAt;
                _options.Model = (TTSMasterCurveModel)_comboModel.SelectedItem;
                _options.Value = value;
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        /// <summary>
        /// Maps "no selection" (-1) to the first choice, so the getter never indexes out of range.
        /// </summary>
        private TTSMasterCurveGenerateAt SelectedGenerateAt => _generateAtChoices[Math.Max(0, _comboGenerateAt.SelectedIndex)];

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
