/*
 * Binds WinForms controls to scalars held in a ScalarPool. The Fill methods read a scalar, format
 * it through the variable display found via its definition and user preferences, set the control's
 * state, then register the control. The Save methods write control contents back into the pool.
 * Registration maps each control to its scalar id and each id to a change-set number, and hooks a
 * handler for positive set numbers. That handler records changed ids, so callers fill, later poll
 * IsChanged per set, and clear with ResetChangeHdlr.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class ScalarVariableHelper
    {
        #region fields

        /// <summary>
        /// Source of the user's variable preferences and of the display objects that format,
        /// convert and label values.
        /// </summary>
        private readonly IVariablesHandler variablesHandler;

        private readonly ScalarPool scalars;

        /// <summary>
        /// Scalar id to change-set number; only the first registration of an id counts, so
        /// refilling it under another set keeps the original number.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Guid, int> chngSetDict = new System.Collections.Generic.Dictionary<Guid, int>();

        /// <summary>
        /// Lets the change handler map an event sender back to its scalar id.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Control, Guid> cntrlDict = new System.Collections.Generic.Dictionary<Control, Guid>();

        /// <summary>
        /// Ids whose controls fired a change since the last reset, each held once.
        /// </summary>
        private readonly System.Collections.Generic.List<Guid> chngIds = new System.Collections.Generic.List<Guid>();

        #endregion fields

        #region constructors

        public ScalarVariableHelper(ScalarPool scalars)
        {
            this.scalars = scalars;
            // Requires the app object to implement IVariablesApp; otherwise the as-cast gives null
            // and reading VariablesHandler throws.
            this.variablesHandler = (MainApp.App as IVariablesApp).VariablesHandler;
        }

        #endregion constructors

        #region properties

        public IVariablesHandler VariablesHandler { get { return this.variablesHandler; } }

        #endregion properties

        #region methods

        public void FillCombo(ComboBox cb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            // populate the combobox

            cb.Items.Clear();
            // GetVariable returns null when the scalar has no definition, and the next call then
            // throws a NullReferenceException.
            IVariableDisplay vDisp = this.GetVariable(id);
            string[] strs = vDisp.GetSwitchText(this.variablesHandler.VariablePreferences, null);
            foreach (string str in strs) cb.Items.Add(str);

            // set the current value

            int iVal = scalars[id].GetInt();
            // The stored integer is used directly as the item index, so 2 selects the third switch
            // text; a value outside -1 to Count-1 throws ArgumentOutOfRangeException.
            cb.SelectedIndex = iVal;

            // set whether it's enabled

            cb.Enabled = bEnabled;

            // add to list of elements that we're monitoring

            this.addChngDict(id, cb, iChngPool);
        }

        public void SaveCombo(ComboBox cb, Guid id)
        {
            // SelectedIndex is -1 when nothing is selected, and that is stored as is.
            scalars[id].SetValue(cb.SelectedIndex);
        }

        public void SaveRadio(RadioButton rb, Guid id)
        {
            scalars[id].SetValue(rb.Checked ? 1 : 0);
        }

        public string GetDisplayValue(Guid id)
        {
            // Any failure, including a missing definition that leaves the display null, yields an
            // empty string instead of an exception.
            try
            {
                Scalar s = this.scalars[id];
                var vDisp = this.GetVariable(id);
                var result = vDisp.Format(s.GetDouble(), this.variablesHandler.VariablePreferences,
                    null, false, 0, false);
                return result;
            }
            catch (Exception) { return ""; }
        }

        public string GetDisplayUnits(Guid id)
        {
            try
            {
                var vDisp = this.GetVariable(id);
                return vDisp.GetCurrentUnits(this.variablesHandler.VariablePreferences, null);
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Treats the scalar as two-state: 0 checks rb0, 1 checks rb1, and any other value leaves
        /// both unchecked. Both buttons register under the same id, so a change on either marks it.
        /// </summary>
        public void FillRadios(RadioButton rb0, RadioButton rb1, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            int iVal = scalars[id].GetInt();
            rb0.Checked = iVal == 0;
            rb1.Checked = iVal == 1;

            rb0.Enabled = bEnabled;
            rb1.Enabled = bEnabled;

            this.addChngDict(id, rb0, iChngPool);
            this.addChngDict(id, rb1, iChngPool);
        }

        #region textboxes

        public void FillTextBox(TextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            Scalar s = scalars[id];

            IVariableDisplay vDisp = this.GetVariable(id);

            // Int and Double values go through the display's formatting, Bool shows the raw
            // integer, String shows raw text, and any other storage type shows its type name.
            switch (s.StorageType)
            {
                case ValueStorageType.Int:
                case ValueStorageType.Double:
                    tb.Text = vDisp.Format(s.GetDouble(), this.variablesHandler.VariablePreferences,
                        null, false, 0, false);
                    break;

                case ValueStorageType.Bool:
                    tb.Text = s.GetInt().ToString();
                    break;

                case ValueStorageType.String:
                    tb.Text = s.GetString();
                    break;

                default:
                    tb.Text = s.StorageType.ToString();
                    break;
            }

            tb.ReadOnly = !bEnabled;

            // add to list of elements that we're monitoring

            this.addChngDict(id, tb, iChngPool);
        }

        public void FillTextBox(ScalarLimitTextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            tb.setLimits(id);
            // The cast picks the TextBox overload; without it the call resolves back to this
            // method and recurses.
            this.FillTextBox(tb as TextBox, id, iChngPool, bEnabled);
        }

        /// <summary>
        /// Shows the supplied value o rather than the pool's value, while the storage type still
        /// comes from the pool scalar. A boxed value of the wrong type falls back, e.g. an int 5
        /// for a Double scalar displays a formatted 0.
        /// </summary>
        public void FillTextBox(TextBox tb, Guid id, object o, int iChngPool = 0, bool bEnabled = true)
        {
            Scalar s = scalars[id];

            IVariableDisplay vDisp = this.GetVariable(id);

            switch (s.StorageType)
            {
                case ValueStorageType.Int:
                case ValueStorageType.Double:
                    double dVal = o is double ? (double)o : 0.0;
                    tb.Text = vDisp.Format(dVal, this.variablesHandler.VariablePreferences,
                        null, false, 0, false);
                    break;

                case ValueStorageType.Bool:
                    int iVal = o is int ? (int)o : 0;
                    tb.Text = iVal.ToString();
                    break;

                case ValueStorageType.String:
                    tb.Text = o is string ? (string)o : "";
                    break;

                default:
                    tb.Text = s.StorageType.ToString();
                    break;
            }

            tb.ReadOnly = !bEnabled;

            // add to list of elements that we're monitoring

            this.addChngDict(id, tb, iChngPool);
        }

        /// <summary>
        /// Does nothing when there is no definition. The clone keeps the pool value unchanged. The
        /// default is passed as a boxed double, so a Bool scalar shows 0 and a String scalar shows
        /// empty text.
        /// </summary>
        public void FillDefaultTextBox(TextBox tb, Guid id, int iChngPool = 0)
        {
            ScalarDefinition d = ScalarManager2.Instance.GetScalarDefinition(id);

            if (d != null)
            {
                Scalar s = (Scalar)this.scalars[id].Clone();
                s.SetValue(d.DefaultValue);

                this.FillTextBox(tb, id, s.GetDouble(), iChngPool, true);
            }
        }

        public void FillTextBox(ScalarLimitTextBox tb, Guid id, object o, int iChngPool = 0)
        {
            this.FillTextBox(tb as TextBox, id, o, iChngPool, true);
        }

        public void SaveTextBox(TextBox tb, Guid id)
        {
            // Unparseable text leaves the scalar unchanged without error. Parsing uses the current
            // culture, and the number is taken as display units and converted back to stored
            // units.
            if (double.TryParse(tb.Text, out double dVal))
            {
                IVariableDisplay vDisp = GetVariable(id);
                Scalar s = this.scalars[id];
                double dNewVal = vDisp.ConvertFromDisplay(dVal, this.variablesHandler.VariablePreferences, null);
                s.SetValue(dNewVal);
            }
        }

        /// <summary>
        /// Stores the raw text with no parsing or unit conversion.
        /// </summary>
        public void SaveTextBoxString(TextBox tb, Guid id)
        {
            Scalar s = this.scalars[id];
            s.SetValue(tb.Text);
        }

        #endregion textboxes

        #region checkboxes

        public void FillCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            Scalar s = scalars[id];
            checkBox.Checked = s.GetBool();
            checkBox.Enabled = bEnabled;

            // add to list of elements that we're monitoring

            this.addChngDict(id, checkBox, iChngPool);
        }

        public void SaveCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0)
        {
            scalars[id].SetValue(checkBox.Checked);
        }

        #endregion checkboxes

        public void SetUnits(Label lbl, Guid id)
        {
            IVariableDisplay vdisp = GetVariable(id);
            lbl.Text = vdisp.GetCurrentUnits(this.variablesHandler.VariablePreferences, null);
        }

        /// <summary>
        /// Resolves scalar id to definition to variable id to display object, returning null if no
        /// definition exists.
        /// </summary>
        private IVariableDisplay GetVariable(Guid scalarId)
        {
            IVariableDisplay vDisp = null;
            ScalarDefinition d = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (d != null)
            {
                vDisp = this.variablesHandler.GetVariable(d.VariableId);
            }
            return vDisp;
        }

        #region change handler stuff

        /// <summary>
        /// Clears only the recorded changes; registrations and handlers stay, so later edits are
        /// recorded again.
        /// </summary>
        public void ResetChangeHdlr() { this.chngIds.Clear(); }

        /// <summary>
        /// Every recorded id came from a registered control, whose id was added to chngSetDict at
        /// registration, so the lookup cannot miss. E.g. with A in set 1 and B in set 2 changed,
        /// IsChanged(2) is true and IsChanged(3) is false.
        /// </summary>
        public bool IsChanged(int chngSet)
        {
            foreach (Guid id in this.chngIds)
            {
                int iChngSet = this.chngSetDict[id];
                if (iChngSet == chngSet) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only the first time a control is seen, so refills never attach a second
        /// handler. Set numbers of zero or less attach none, and only text boxes, combo boxes and
        /// radio buttons are hooked, so check boxes are never tracked. Hooking happens after the
        /// value is set, so a first fill records no change, but refilling a hooked control does.
        /// </summary>
        private bool addChngDict(Guid id, Control c, int chngId)
        {
            if (!this.chngSetDict.ContainsKey(id)) this.chngSetDict.Add(id, chngId);

            if (!this.cntrlDict.ContainsKey(c))
            {
                this.cntrlDict.Add(c, id);
                if (chngId > 0)
                {
                    if (c is TextBox) (c as TextBox).TextChanged += this.scalarVariableHelper_FieldChanged;
                    else if (c is ComboBox) (c as ComboBox).SelectedIndexChanged += this.scalarVariableHelper_FieldChanged;
                    else if (c is RadioButton) (c as RadioButton).CheckedChanged += this.scalarVariableHelper_FieldChanged;
                }
                return true;
            }
            else return false;
        }

        private void scalarVariableHelper_FieldChanged(object sender, EventArgs e)
        {
            // Senders that were never registered are ignored.
            if (this.cntrlDict.ContainsKey(sender as Control))
            {
                Guid id = this.cntrlDict[sender as Control];
                if (!this.chngIds.Contains(id)) this.chngIds.Add(id);
            }
        }

        #endregion change handler stuff

        #endregion methods
    }
}
