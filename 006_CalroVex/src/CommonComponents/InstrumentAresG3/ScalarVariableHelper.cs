using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// A collection of handy methods to help fill GUI components with Scalar or Variable data.
    /// </summary>
    public sealed class ScalarVariableHelper : IScalarVariableHelper
    {

        private readonly IVariablesHandler variablesHandler;
        private readonly ScalarPool scalars;

        /// <summary>
        /// Scalar (chng) dictionary.  First Guid is the scalarId, second is the int (chng set).
        /// </summary>
        private readonly Dictionary<Guid, int> chngSetDict = new Dictionary<Guid, int>();

        /// <summary>
        /// Control, ScalarId dictionary.  Used to detected user changes in scalar entry fields.
        /// </summary>
        private readonly Dictionary<Control, Guid> cntrlDict = new Dictionary<Control, Guid>();

        /// <summary>
        /// List of changed Id's.
        /// </summary>
        private readonly List<Guid> chngIds = new List<Guid>();


        /// <summary>
        /// Creates the helper using the application's VariablesHandler.
        /// </summary>
        public ScalarVariableHelper(ScalarPool scalars)
        {
            this.scalars = scalars;
            // The handler is taken from the running application, so this constructor needs
            // MainApp.App to implement IVariablesApp.
            variablesHandler = (MainApp.App as IVariablesApp).VariablesHandler;
        }


        /// <summary>
        /// This constructor was for unit tests.
        /// </summary>
        public ScalarVariableHelper(ScalarPool scalars, IVariablesHandler variablesHandler)
        {
            this.scalars = scalars;
            // This overload lets the caller supply the handler instead of reading it from the
            // application.
            this.variablesHandler = variablesHandler;
        }


        /// <summary>
        /// Property for the VariablesHandler.
        /// </summary>
        public IVariablesHandler VariablesHandler => variablesHandler;



        /// <summary>
        /// Fills a drop down switch combo list.
        /// </summary>
        /// <param name="cb">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="bEnabled">Enables the control if true.</param>
        public void FillCombo(ComboBox cb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            cb.Items.Clear();
            var variable = GetVariable(id);
            // The switch texts follow the current variable preferences, so the displayed wording
            // matches the active units and naming.
            var switchTextList = variable.GetSwitchText(variablesHandler.VariablePreferences, null);
            foreach (var s in switchTextList)
                cb.Items.Add(s);

            int switchValue = scalars[id].GetInt();

            // The stored integer is used directly as the list position. This assumes the switch
            // texts are ordered by value, 0 first.
            cb.SelectedIndex = switchValue;
            cb.Enabled = bEnabled;

            // This registers the combo so that later changes to its selection can be tracked under
            // iChngPool.
            addChngDict(id, cb, iChngPool);
        }



        /// <summary>
        /// Captures the SelectedIndex from the combo.
        /// </summary>
        /// <param name="cb">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        public void SaveCombo(ComboBox cb, Guid id)
        {
            // The selected position is saved as the value. A combo with no selection gives -1.
            scalars[id].SetValue(cb.SelectedIndex);
        }



        /// <summary>
        /// Sets the integer value in the Radio button pair
        /// </summary>
        /// <param name="rb">The control in question</param>
        /// <param name="id">The Guid of the scalar</param>
        public void SaveRadio(RadioButton rb, Guid id)
        {
            // Checked maps to 1, so pass the button that FillRadios tied to value 1.
            scalars[id].SetValue(rb.Checked ? 1 : 0);
        }


        /// <summary>
        /// Gets the scalar value and converts it to the proper units, convert to a string
        /// and returns the string representing the scalar with units.
        /// 
        /// This is a utility method for getting a display value from a scalar that is not
        /// associated with a form (no TextBox).
        /// </summary>
        /// <param name="id">The Guid of the scalar</param>
        /// <returns>string</returns>
        public string GetDisplayValue(Guid id)
        {
            try
            {
                // Any failure while looking up or formatting the value returns an empty string
                // instead of throwing, including a missing definition, which makes the variable
                // null.
                var scalar = scalars[id];
                var variable = GetVariable(id);
                return variable.Format(scalar.GetDouble(), variablesHandler.VariablePreferences);
            }
            catch(Exception)
            {

            }
            return "";
        }


        /// <summary>
        /// Gets the scalar units
        /// 
        /// This is a utility method for getting a display value from a scalar.
        /// </summary>
        /// <param name="id">The Guid of the scalar</param>
        /// <returns>string</returns>
        public string GetDisplayUnits(Guid id)
        {
            try
            {
                var variable = GetVariable(id);
                return variable.GetCurrentUnits(variablesHandler.VariablePreferences);
            }
            catch (Exception)
            {
                // A missing variable or any other failure gives an empty units string.
                return "";
            }
        }




        /// <summary>
        /// Call this method to fill a paired radio button with an integer
        /// from a scalar.  This method assumes rb0 is associated with the value
        /// 0, and rb1 is assocated with 1.  If none match no buttons are checked.
        /// </summary>
        /// <param name="rb0">Button 0</param>
        /// <param name="rb1">Button 1</param>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="bEnabled">Enables the control if true.</param>
        public void FillRadios(RadioButton rb0, RadioButton rb1, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            int switchValue = scalars[id].GetInt();
            // A stored value other than 0 or 1 leaves both buttons unchecked.
            rb0.Checked = (switchValue == 0);
            rb1.Checked = (switchValue == 1);
            rb0.Enabled = bEnabled;
            rb1.Enabled = bEnabled;
            addChngDict(id, rb0, iChngPool);
            addChngDict(id, rb1, iChngPool);
        }


        /// <summary>
        /// Call this method to fill the TextBox box with a string representing the scalar without units.
        /// 
        /// If it is a string, it just displays the string.
        /// </summary>
        /// <param name="tb">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="bEnabled">Enables the control if true.</param>
        public void FillTextBox(TextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            var scalar = scalars[id];
            var variable = GetVariable(id);


            switch (scalar.StorageType)
            {
                case ValueStorageType.Int:
                case ValueStorageType.Double:
                    tb.Text = variable.Format(scalar.GetDouble(), variablesHandler.VariablePreferences);
                    break;

                case ValueStorageType.Guid:
                    // Guid-stored scalars are shown through their integer value, not as a Guid.
                    tb.Text = scalar.GetInt().ToString();
                    break;

                case ValueStorageType.String:
                    tb.Text = scalar.GetString();
                    break;

                default:
                    // An unhandled storage type shows its type name as the text.
                    tb.Text = scalar.StorageType.ToString();
                    break;
            }


            // The box stays enabled but becomes read-only, so its text can still be selected and
            // copied.
            tb.ReadOnly = !bEnabled;
            addChngDict(id, tb, iChngPool);
        }


        public void FillTextBox(ScalarLimitTextBox tb, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            // The limits are set before the text is filled, so the box knows its range when the
            // text arrives.
            tb.setLimits(id);
            FillTextBox((TextBox)tb, id, iChngPool, bEnabled);
        }

        public string GetToolTipString(TextBox tb, Guid id)
        {
            var scalar = scalars[id];
            var variable = GetVariable(id);
            var varPrefs = CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;

            string toolTip = string.Empty;
            List<ILimitsPool> limitsPools = new List<ILimitsPool>{ ((AresG3Instrument)(CalroVex.Utils.MainApp.App as IHasInstrument).Instrument).Limits };
            // Only numeric scalars with a range get a tooltip. All others return an empty string.
            if (scalar.IsNumeric)
            {
               if (scalar.HasRange && limitsPools != null)
                {
                   
                    toolTip = LimitsPool.MakeRangeString(scalar, variable, varPrefs.VariablePreferences, limitsPools);
               }
            }
            return toolTip;
        }

        public void CheckScalarWithinLimitsEx(TextBox tb, Guid id, ErrorProvider errorProvider, string messageFormat)
        {
            var scalar = scalars[id];
            var variable = GetVariable(id);
            var varPrefs = CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;

            List<ILimitsPool> limitsPools = new List<ILimitsPool>{ ((AresG3Instrument)(CalroVex.Utils.MainApp.App as IHasInstrument).Instrument).Limits };
            string errorMessage = null;
            if (scalar.IsNumeric)
            {
                // Text that does not parse is flagged as not a valid number.
                if (double.TryParse(tb.Text, out double tbVal))
                {
                    // The limits are checked in stored units, so the display value is converted
                    // back first.
                    var tbValUnitless = variable.ConvertFromDisplay(tbVal, varPrefs.VariablePreferences);
                    errorMessage = LimitsPool.CheckValueInRange(tbValUnitless, scalar, variable, varPrefs.VariablePreferences, limitsPools, messageFormat, out _);

                }
                else
                    errorMessage = CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.EnterNumber;
                // An empty string removes the error icon from the ErrorProvider.
                errorProvider.SetError(tb, errorMessage ?? string.Empty);
            }
            else errorProvider.SetError(tb, string.Empty);
        }

        /// <summary>
        /// Call this method to fill the TextBox box with a string representing the scalar without units.
        /// 
        /// If it is a string, it just displays the string.
        /// </summary>
        /// <param name="tb">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="o">The object to represent.</param>
        /// <param name="bEnabled">Enables the control if true.</param>
        public void FillTextBox(TextBox tb, Guid id, object o, int iChngPool = 0, bool bEnabled = true)
        {
            var scalar = scalars[id];
            var variable = GetVariable(id);


            switch (scalar.StorageType)
            {
                case ValueStorageType.Int:
                case ValueStorageType.Double:
                    // Only a boxed double is shown. Any other object, including a boxed int,
                    // displays as 0 in display units.
                    var dVar = o is double d ? d : 0.0;
                    tb.Text = variable.Format(dVar, variablesHandler.VariablePreferences);
                    break;

                case ValueStorageType.Guid:
                    // Only a boxed int is shown. Anything else displays as 0.
                    var iVar = o is int i ? i : 0;
                    tb.Text = iVar.ToString();
                    break;

                case ValueStorageType.String:
                    // A non-string object displays as an empty field.
                    tb.Text = o is string ? (string)o : "";
                    break;

                default:
                    tb.Text = scalar.StorageType.ToString();
                    break;
            }

            tb.ReadOnly = !bEnabled;
            addChngDict(id, tb, iChngPool);
        }

        public void FillDefaultTextBox(TextBox tb, Guid id, int iChngPool = 0)
        {
            var def = ScalarManager2.Instance.GetScalarDefinition(id);
            // A scalar with no definition leaves the box untouched.
            if (def != null)
            {
                // The stored scalar is cloned so that applying the default only affects the
                // display copy. The stored value is left as it was.
                var dflt = (Scalar) scalars[id].Clone();
                dflt.SetValue(def.DefaultValue);
                // The value is passed as a double, so it reaches the Int/Double branch of the
                // object overload. The box is always filled as editable.
                FillTextBox(tb, id, dflt.GetDouble(), iChngPool);
            }
        }

        public void FillTextBox(ScalarLimitTextBox tb, Guid id, object o, int iChngPool = 0)
        {
            FillTextBox((TextBox)tb, id, o, iChngPool, true);
        }


        

        /// <summary>
        /// Handler for the TextBox.  Parses the string, makes sure it's valid, and then
        /// saves it out to the appropriate scalar.
        /// </summary>
        /// <param name="tb">The control.</param>
        public void SaveTextBox(TextBox tb, Guid id)
        {
            // Text that does not parse leaves the scalar unchanged. A parsed value is converted
            // from display units back to stored units before saving.
            if (double.TryParse(tb.Text, out double v))
            {
                var variable = GetVariable(id);
                var scalar = scalars[id];
                var varInUnits = variable.ConvertFromDisplay(v, variablesHandler.VariablePreferences);
                scalar.SetValue(varInUnits);
            }
        }


        /// <summary>
        /// Handler for the TextBox.  Parses the string, makes sure it's valid, and then
        /// saves it out to the appropriate scalar.
        /// </summary>
        /// <param name="tb">The control.</param>
        /// <param name="id">The Guid of the scalar</param>
        public void SaveTextBoxString(TextBox tb, Guid id)
        {
            var scalar = scalars[id];
            // The text is stored as given, with no parsing or unit conversion.
            scalar.SetValue(tb.Text);
        }



        /// <summary>
        /// Call this method to fill the checkbox with the scalar setting.
        /// </summary>
        /// <param name="checkBox">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="bEnabled">Enables the control if true.</param>
        public void FillCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0, bool bEnabled = true)
        {
            var scalar = scalars[id];
            checkBox.Checked = scalar.GetBool();
            checkBox.Enabled = bEnabled;
            addChngDict(id, checkBox, iChngPool);
        }

        /// <summary>
        /// Call this method from a CheckBox's CheckChanged event handler.
        /// </summary>
        /// <param name="checkBox">The control in question.</param>
        /// <param name="id">The Guid of the scalar</param>
        public void SaveCheckBox(CheckBox checkBox, Guid id, int iChngPool = 0)
        {
            var scalar = scalars[id];
            // This does not add the box to change tracking. Check boxes are registered in
            // FillCheckBox without a change handler.
            scalar.SetValue(checkBox.Checked);
        }


        /// <summary>
        /// Sets the units associated with the variable.
        /// </summary>
        /// <param name="lbl">Control in question</param>
        /// <param name="id">Guid of the scalar</param>
        public void SetUnits(Label lbl, Guid id)
        {
            var variable = GetVariable(id);
            lbl.Text = variable.GetCurrentUnits(variablesHandler.VariablePreferences);
        }



        /// <summary>
        /// Retrieves the variable from the VariablesHandler with a scalar identifier as a parameter.
        /// </summary>
        /// <param name="scalarId">Identifier of the scalar to look up</param>
        /// <returns></returns>
        private IVariableDisplay GetVariable(Guid scalarId)
        {
            IVariableDisplay result = null;

            // This returns null when the scalar has no definition. Callers that dereference the
            // result without a try block will throw.
            var def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (def != null)
            {
                result = variablesHandler.GetVariable(def.VariableId);
            }

            return result;
        }




        /// <summary>
        /// Call this method before an operation (like clicking the Apply or OK button) of a form to clear
        /// the changed scalars.  Call IsChanged after.
        /// </summary>
        public void ResetChangeHdlr()
        {
            // This clears only the recorded changes. Control registrations and change-set
            // assignments stay, so a form does not need to fill its controls again after the
            // reset.
            chngIds.Clear();
        }


        /// <summary>
        /// Determines if a change occured since the last call to ResetChangeHdlr.
        /// </summary>
        /// <param name="chngSet">Choose 0, or a changset number greater than 0</param>
        /// <returns></returns>
        public bool IsChanged(int chngSet)
        {
            // Change set 0 holds controls without handlers, so a query for 0 only matches scalars
            // that were first filled under a different set.
            foreach (var id in chngIds)
            {
                // Every id in chngIds came through the handler from a registered control, and
                // addChngDict adds the id here before it registers the control, so this lookup
                // always finds a key.
                var s = chngSetDict[id];

                if (s == chngSet)
                    return true;
            }
            return false;
        }




        /// <summary>
        /// This method allows the scalar fill helper to detect field changes.
        /// </summary>
        /// <param name="id">The Guid of the scalar</param>
        /// <param name="c">The control</param>
        /// <param name="chngId">A set/pool/group id or 0 if you're not interested in change notification
        /// for this control.  But it's required that you must call a scalar FillXxx method for this control.
        /// This is probably only useful if you're loading a control other than one from this form.</param>
        /// <returns></returns>
        private bool addChngDict(Guid id, Control c, int chngId)
        {
            // The first fill of a scalar fixes its change set. A later fill of the same id with a
            // different chngId does not move it.
            if (!chngSetDict.ContainsKey(id))
                chngSetDict.Add(id, chngId);

            if (!cntrlDict.ContainsKey(c))
            {
                cntrlDict.Add(c, id);
                if (chngId > 0)
                {
                    if (c is TextBox)
                        (c as TextBox).TextChanged += new EventHandler(scalarVariableHelper_FieldChanged);
                    else if (c is ComboBox)
                        (c as ComboBox).SelectedIndexChanged += new EventHandler(scalarVariableHelper_FieldChanged);
                    else if (c is RadioButton)
                        (c as RadioButton).CheckedChanged += new EventHandler(scalarVariableHelper_FieldChanged);
                }
                return true;
            }
            else
                return false;
        }



        /// <summary>
        /// Handles changes in scalar text fields for this test definition.  If the definition
        /// can't be found it the text might belong to a sub-dialog.  Proceed and hope a
        /// subdialog's Save button is pressed before we exit.
        /// </summary>
        private void scalarVariableHelper_FieldChanged(object sender, EventArgs e)
        {
            // This is subscribed only after the Fill method has set the control's value, so the
            // first fill is never recorded as a change. Filling an already registered control
            // again will fire this and mark its scalar as changed.
            if (cntrlDict.ContainsKey(sender as Control))
            {
                Guid id = cntrlDict[sender as Control];
                // Several controls can share one scalar, such as a radio pair, so the id is stored
                // once per change.
                if (!chngIds.Contains(id))
                    chngIds.Add(id);
            }
        }



        /// <summary>
        /// Calls IVariablesHandler.GetVariable(Guid) with the default scalar guid.
        /// then returns the Name.
        /// </summary>
        /// <param name="versionScalarId">The scalar for which name has to be returned.</param>
        /// <returns>The name in string format.</returns>
        public string GetVersionScalarDisplayName(Guid versionScalarId)
        {
            // The id is passed straight to the handler as a variable id, without going through the
            // scalar definition as GetVariable does.
            var variab = variablesHandler.GetVariable(versionScalarId);
            return variab.GetCurrentName(variablesHandler.VariablePreferences);
        }


        /// <summary>
        /// The version text is read from the scalar's stored string.
        /// </summary>
        public string GetVersionScalarVersion(Guid versionScalarId) => scalars.GetScalar(versionScalarId).GetString();


        public (string name, string version) GetVersionScalarDisplayNameAndVersion(Guid versionScalarId)
            => (GetVersionScalarDisplayName(versionScalarId), GetVersionScalarVersion(versionScalarId));
    }
}
