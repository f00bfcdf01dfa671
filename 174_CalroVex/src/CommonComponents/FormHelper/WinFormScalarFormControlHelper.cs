/*
 * Connects the controls of a Windows Forms tree to scalars in both directions. InitializeForm
 * walks the tree, tags each control named for a scalar with that scalar's Id, records it under the
 * Id, attaches change handlers and shows the current value. User edits reach ControlToData through
 * those handlers, which stores the value and marks or clears an error. Changes to scalars arrive
 * in OnScalarsChanged, which moves to the UI thread and writes the values back. The
 * _updatingControls flag keeps these two directions from triggering each other, and Dispose
 * detaches every handler that was attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// Links the Windows Forms controls of a form to the scalars of a scalar pool (see
    /// CScalarFormControlHelper for the control names). Values typed into a text box are stored
    /// when the box is left or Enter is pressed; check boxes, combo boxes, numeric up-downs and
    /// radio buttons store their value at once. A combo box whose part is N or L (L for list) is
    /// the scalar's choice: the index of the item chosen is the value. A value that cannot be
    /// stored is shown in the error provider and counted in ControlsInError; a text box keeps the
    /// refused text, so the value is not stored again until it is corrected. The controls follow
    /// the scalars as they change.
    /// </summary>
    public class WinFormScalarFormControlHelper : CScalarFormControlHelper
    {
        /// <summary>
        /// Used only to reach the UI thread in OnScalarsChanged; when it is null, Form is used
        /// instead.
        /// </summary>
        private readonly Control _parentControl;
        /// <summary>
        /// Maps a scalar Id to the controls showing it, so OnScalarsChanged can find the controls
        /// to refresh. InitializeControl adds each control to a list at most once.
        /// </summary>
        private readonly Dictionary<Guid, List<Control>> _linkedControls = new Dictionary<Guid, List<Control>>();
        /// <summary>
        /// Holds each control whose handlers were attached, so calling InitializeForm again never
        /// attaches them twice. It also lists the controls that Dispose must unhook.
        /// </summary>
        private readonly HashSet<Control> _hookedControls = new HashSet<Control>();
        /// <summary>
        /// Stays true while DataToControl writes to a control, so the change events raised by those
        /// writes are not stored back into the scalar.
        /// </summary>
        private bool _updatingControls;

        public WinFormScalarFormControlHelper(ScalarPool scalars, IVariablesHandler variablesHandler, IVariablePreferences preferences,
            List<ILimitsPool> limits, IScalarsEditable scalarsEditable, int viewType, Control parentControl)
            : base(scalars, variablesHandler, preferences, limits, scalarsEditable, viewType)
        {
            _parentControl = parentControl;
        }

        /// <summary>
        /// The form (panel) whose controls are linked.
        /// </summary>
        public Control Form { get; set; }

        /// <summary>
        /// Optional. When it is null, errors are recorded only in ControlsInError.
        /// </summary>
        public ErrorProvider ErrorProvider { get; set; }

        public bool KeepTrailingZeroes { get; set; }

        public bool UseSystemOverrides { get; set; }

        /// <summary>
        /// Links every control of the form named for a scalar and shows the scalars' values.
        /// Returns the problems found (unknown scalar names), one a line; empty when none.
        /// </summary>
        public string InitializeForm(Control form)
        {
            // A null form yields no problems and leaves Form unchanged.
            if (form == null)
            {
                return string.Empty;
            }
            // Only the first form passed is kept. UpdateForm(null) and thread marshalling keep
            // using it even after other forms are linked.
            if (Form == null)
            {
                Form = form;
            }

            var errors = new List<string>();
            foreach (Control control in LinkedControls(form))
            {
                // Returns null when the control was linked.
                string error = InitializeControl(control);
                if (error != null)
                {
                    errors.Add(error);
                }
            }
            // For example, two unknown names give two lines joined by Environment.NewLine, and no
            // unknown names give an empty string.
            return string.Join(Environment.NewLine, errors.ToArray());
        }

        /// <summary>
        /// Stores the values of all the value controls of the form, marking those that cannot be
        /// stored.
        /// </summary>
        public void ValidateForm(Control form)
        {
            // A null form yields no controls here, so nothing is stored; Form is not used as a
            // fallback.
            foreach (Control control in LinkedControls(form))
            {
                string scalarName, part;
                ParseLinkName(control.Name, out scalarName, out part);
                // A control is stored only if it is enabled, has the value part and carries a Guid
                // tag, which InitializeControl sets. All other linked controls are skipped.
                if (part == ValuePart && control.Tag is Guid && control.Enabled)
                {
                    ControlToData(control);
                }
            }
        }

        /// <summary>
        /// Shows again the values of the scalars linked to the controls of the form (of Form when
        /// form is null).
        /// </summary>
        public void UpdateForm(Control form)
        {
            foreach (Control control in LinkedControls(form ?? Form))
            {
                // The tag is a Guid only on controls that InitializeControl linked; a scalar that
                // is no longer in the pool gives null and is skipped.
                Scalar scalar = (control.Tag is Guid) ? GetScalar((Guid)control.Tag) : null;
                if (scalar != null)
                {
                    string scalarName, part;
                    ParseLinkName(control.Name, out scalarName, out part);
                    DataToControl(control, scalar, part);
                }
            }
        }

        /// <summary>
        /// Enables each linked control of the form when its scalar may be edited.
        /// </summary>
        public void UpdateFormEnable(Control form)
        {
            foreach (Control control in LinkedControls(form))
            {
                Scalar scalar = (control.Tag is Guid) ? GetScalar((Guid)control.Tag) : null;
                if (scalar != null)
                {
                    control.Enabled = IsScalarEditable(scalar);
                }
            }
        }

        /// <summary>
        /// Stores the value shown by the control in its scalar. Returns false (and marks the
        /// control) when the value cannot be stored.
        /// </summary>
        public bool ControlToData(Control control)
        {
            // A control that is null or not linked is neither stored nor marked.
            if (control == null || !(control.Tag is Guid))
            {
                return false;
            }
            Scalar scalar = GetScalar((Guid)control.Tag);
            if (scalar == null)
            {
                return false;
            }

            string scalarName, part;
            ParseLinkName(control.Name, out scalarName, out part);

            string error = null;
            CheckBox checkBox = control as CheckBox;
            RadioButton radioButton = control as RadioButton;
            ComboBox comboBox = control as ComboBox;
            NumericUpDown upDown = control as NumericUpDown;
            int choice;

            // The numeric part is the value of this button, so a button whose part is "2" stores 2
            // when checked. An unchecked button stores nothing and has its error cleared; the
            // checked button of the group stores the value.
            if (radioButton != null && int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out choice))
            {
                if (radioButton.Checked)
                {
                    error = StoreNumber(scalar, null, choice);
                }
            }
            else if (checkBox != null)
            {
                // Numeric scalars receive 1 or 0; any other scalar receives the bool directly.
                if (IsNumeric(scalar))
                {
                    error = StoreNumber(scalar, null, checkBox.Checked ? 1 : 0);
                }
                else
                {
                    // No error is reported on this path, so the control's mark is cleared.
                    scalar.SetValue(checkBox.Checked);
                }
            }
            else if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDownList && IsNumeric(scalar))
            {
                // SelectedIndex is -1 when nothing is chosen; then nothing is stored and the error
                // is cleared.
                if (comboBox.SelectedIndex >= 0)
                {
                    error = StoreNumber(scalar, null, comboBox.SelectedIndex);
                }
            }
            else if (upDown != null)
            {
                // The up-down's decimal goes through the same text path as a text box, formatted
                // in the current culture.
                error = StoreText(scalar, upDown.Value.ToString(CultureInfo.CurrentCulture));
            }
            else
            {
                error = StoreText(scalar, control.Text);
            }

            // A null error clears any earlier mark on the control.
            SetError(control, error);
            // Controls other than text boxes are reset to the scalar's stored value so they never
            // show a refused value. Text boxes keep the user's text so it can be corrected.
            if (error != null && !(control is TextBoxBase))
            {
                DataToControl(control, scalar, part);
            }
            return error == null;
        }

        private string InitializeControl(Control control)
        {
            string scalarName, part;
            ParseLinkName(control.Name, out scalarName, out part);

            string error;
            // When the name matches no scalar, the message from FindLinkedScalar becomes the
            // control's line in InitializeForm's result.
            Scalar scalar = FindLinkedScalar(scalarName, out error);
            if (scalar == null)
            {
                return error;
            }

            control.Tag = scalar.Id;
            List<Control> controls;
            if (!_linkedControls.TryGetValue(scalar.Id, out controls))
            {
                controls = new List<Control>();
                _linkedControls.Add(scalar.Id, controls);
            }
            // Calling InitializeForm again on the same form adds no duplicates.
            if (!controls.Contains(control))
            {
                controls.Add(control);
            }
            Hook(control, part);
            DataToControl(control, scalar, part);
            return null;
        }

        /// <summary>
        /// The first matching part wins: units, then numeric radio parts, then the value, then N/L
        /// combo boxes, then V/P, then D/N/L. Reordering these changes which branch an N or L combo
        /// box takes.
        /// </summary>
        private void DataToControl(Control control, Scalar scalar, string part)
        {
            // The flag is reset in finally, so an exception while showing a value does not leave
            // user edits ignored.
            _updatingControls = true;
            try
            {
                int choice;

                if (part == UnitsPart)
                {
                    control.Text = GetUnits(scalar);
                }
                else if (control is RadioButton && int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out choice))
                {
                    ((RadioButton)control).Checked = (int)Math.Round(scalar.GetDouble()) == choice;
                    control.Enabled = IsScalarEditable(scalar);
                }
                else if (part == ValuePart)
                {
                    ShowValue(control, scalar);
                    control.Enabled = IsScalarEditable(scalar);
                }
                else if ((part == "N" || part == "L") && control is ComboBox)
                {
                    // Unlike the value part, an N/L combo box keeps its Enabled state here.
                    ShowValue(control, scalar);
                }
                else if (part == "V" || part == "P")
                {
                    control.Text = FormatValue(scalar);
                }
                else if ((part == "D" || part == "N" || part == "L") && string.IsNullOrEmpty(control.Text))
                {
                    control.Text = GetDescription(scalar);
                }
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private void ShowValue(Control control, Scalar scalar)
        {
            CheckBox checkBox = control as CheckBox;
            ComboBox comboBox = control as ComboBox;
            NumericUpDown upDown = control as NumericUpDown;

            if (checkBox != null)
            {
                // For numeric scalars any nonzero value checks the box.
                checkBox.Checked = IsNumeric(scalar) ? scalar.GetDouble() != 0 : scalar.GetBool();
            }
            else if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDownList && IsNumeric(scalar))
            {
                int index = (int)Math.Round(scalar.GetDouble());
                // An index outside the item list clears the selection: value 5 with 3 items gives
                // -1.
                comboBox.SelectedIndex = (index >= 0 && index < comboBox.Items.Count) ? index : -1;
            }
            else if (upDown != null)
            {
                decimal value;
                // If the formatted value does not parse as a decimal, the up-down keeps its old
                // value.
                if (decimal.TryParse(FormatValue(scalar), NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                {
                    // Clamped because NumericUpDown.Value throws on values outside
                    // Minimum..Maximum. For example, 150 with Maximum 100 shows 100.
                    upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value));
                }
            }
            else
            {
                control.Text = FormatValue(scalar);
            }
        }

        private void Hook(Control control, string part)
        {
            // Add returns false for a control that is already hooked.
            if (!_hookedControls.Add(control))
            {
                return;
            }

            // Radio buttons are hooked whatever their part, since their part is the choice number.
            if (control is RadioButton)
            {
                ((RadioButton)control).CheckedChanged += OnValueChanged;
            }
            else if (part != ValuePart && !((part == "N" || part == "L") && control is ComboBox))
            {
                // Units, description and display parts only show values, so no handler is
                // attached; the control still stays in _hookedControls.
                return;
            }
            else if (control is CheckBox)
            {
                ((CheckBox)control).CheckedChanged += OnValueChanged;
            }
            else if (control is ComboBox)
            {
                ((ComboBox)control).SelectedIndexChanged += OnValueChanged;
            }
            else if (control is NumericUpDown)
            {
                ((NumericUpDown)control).ValueChanged += OnValueChanged;
            }
            else
            {
                // Text controls store on leaving the control (Validating) or on Enter, never on
                // each keystroke.
                control.Validating += OnValidating;
                control.KeyDown += OnKeyDown;
            }
        }

        /// <summary>
        /// Each type is checked on its own and every handler is removed. Removing a handler that
        /// was never attached has no effect, so display-only controls are safe to pass.
        /// </summary>
        private void Unhook(Control control)
        {
            if (control is RadioButton)
            {
                ((RadioButton)control).CheckedChanged -= OnValueChanged;
            }
            if (control is CheckBox)
            {
                ((CheckBox)control).CheckedChanged -= OnValueChanged;
            }
            if (control is ComboBox)
            {
                ((ComboBox)control).SelectedIndexChanged -= OnValueChanged;
            }
            if (control is NumericUpDown)
            {
                ((NumericUpDown)control).ValueChanged -= OnValueChanged;
            }
            control.Validating -= OnValidating;
            control.KeyDown -= OnKeyDown;
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (!_updatingControls)
            {
                // A refused value does not stop the change; it is only marked.
                ControlToData(sender as Control);
            }
        }

        private void OnValidating(object sender, CancelEventArgs e)
        {
            // e.Cancel is never set, so focus can leave a control whose value was refused.
            if (!_updatingControls)
            {
                ControlToData(sender as Control);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // e.Handled is left unset, so the form still receives the Enter key.
            if (e.KeyCode == Keys.Enter && !_updatingControls)
            {
                ControlToData(sender as Control);
            }
        }

        private void SetError(Control control, string error)
        {
            if (ErrorProvider != null)
            {
                // An empty string removes the provider's icon for the control.
                ErrorProvider.SetError(control, error ?? string.Empty);
            }
            // ControlsInError is keyed by the control's name and receives null when the error is
            // cleared.
            ControlsInError.SetError(control.Name, error);
        }

        protected override void OnScalarsChanged(IList<Guid> changedScalarIds)
        {
            // Scalar changes may be reported from another thread, and controls may only be touched
            // on the thread that owns them.
            Control invoker = _parentControl ?? Form;
            if (invoker != null && invoker.InvokeRequired)
            {
                // With no handle, or once disposed, the update is dropped because there is no
                // thread to post to.
                if (!invoker.IsDisposed && invoker.IsHandleCreated)
                {
                    // BeginInvoke posts this same method to the UI thread and returns without
                    // waiting.
                    invoker.BeginInvoke(new Action<IList<Guid>>(OnScalarsChanged), changedScalarIds);
                }
                return;
            }

            foreach (Guid scalarId in changedScalarIds)
            {
                List<Control> controls;
                Scalar scalar = GetScalar(scalarId);
                // Ids that no linked control shows, or scalars no longer in the pool, are skipped.
                if (scalar != null && _linkedControls.TryGetValue(scalarId, out controls))
                {
                    foreach (Control control in controls)
                    {
                        // A control being edited keeps the user's text until it is stored.
                        if (control.IsDisposed || (control.Focused && control is TextBoxBase))
                        {
                            continue;
                        }
                        string scalarName, part;
                        ParseLinkName(control.Name, out scalarName, out part);
                        DataToControl(control, scalar, part);
                    }
                }
            }
        }

        /// <summary>
        /// The linked controls within the control, at any depth.
        /// </summary>
        private static IEnumerable<Control> LinkedControls(Control parent)
        {
            // A null parent yields no controls.
            if (parent == null)
            {
                yield break;
            }
            foreach (Control child in parent.Controls)
            {
                // The search continues into a linked control's children as well.
                if (ControlIsLinked(child.Name))
                {
                    yield return child;
                }
                foreach (Control descendant in LinkedControls(child))
                {
                    yield return descendant;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooking keeps the forms' events from holding references to this helper after it is
            // disposed.
            if (disposing)
            {
                foreach (Control control in _hookedControls)
                {
                    Unhook(control);
                }
                _hookedControls.Clear();
                _linkedControls.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
