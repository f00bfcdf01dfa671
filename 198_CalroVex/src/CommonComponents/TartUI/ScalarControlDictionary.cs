using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using ResultsHandler.InstrumentGeneral;
    using Variables;

    /// <summary>
    /// Guid to Control dictionary. Automated routines to push
    /// scalar changes to and from associated controls.
    /// </summary>
    public class ScalarControlDictionary : Dictionary<Guid, Control>
    {
        private readonly ScalarPool scalarPool;
        private readonly IVariablePreferences varPrefs;
        private readonly IVariablesHandler varHdlr;

        /// <summary>
        /// Initializes a new instance of the ScalarControlDictionary class.
        /// </summary>
        /// <param name="scalarPool">The Scalar Pool to use for the ID lookup</param>
        /// <param name="varPrefs">Variable preferences object to use for the format of the string output</param>
        /// <param name="varHdlr">The variables handler used to look up the variables of the scalars</param>
        public ScalarControlDictionary(ScalarPool scalarPool, IVariablePreferences varPrefs, IVariablesHandler varHdlr)
        {
            // The dictionary starts empty with event handling off, so scalar changes are ignored
            // until a caller sets HdlEvents after filling the controls.
            this.varHdlr = varHdlr;
            this.scalarPool = scalarPool;
            this.varPrefs = varPrefs;
            this.HdlEvents = false;
        }

        /// <summary>
        /// Finalizes an instance of the ScalarControlDictionary class,
        /// unhooking the scalar events.
        /// </summary>
        ~ScalarControlDictionary()
        {
            // Unhooks from every scalar still keyed here so the pool's scalars no longer call back
            // into this dictionary.
            foreach (var id in this.Keys)
            {
                Scalar s = this.scalarPool[id];
                s.ScalarVisibilityChanged -= this.s_ScalarVisibilityChanged;
                s.SuperValueChanged -= this.s_SuperValueChanged;
            }
        }

        /// <summary>
        /// Get the units string for the given scalar Id
        /// </summary>
        /// <param name="id">The Scalar Id to get the units from</param>
        /// <returns>A string representing the units.</returns>
        public string UnitsStr(Guid id)
        {
            Scalar scalar = this.scalarPool[id];
            // Scalars with no variable have no unit conversion, so the label shows the literal
            // "none".
            if (scalar.HasVariable)
            {
                IVariableDisplay varDsp = this.varHdlr.GetVariable(scalar.VariableId);
                return varDsp.GetCurrentUnits(this.varHdlr.VariablePreferences, null);
            }
            else
            {
                return "none";
            }
        }

        /// <summary>
        /// Set the units of the scalar associated with the id
        /// into the label specified.
        /// </summary>
        /// <param name="id">The scalar id to use</param>
        /// <param name="lbl">The label to update</param>
        public void SetUnits(Guid id, Label lbl)
        {
            lbl.Text = UnitsStr(id);
        }

        /// <summary>
        /// Sets the value of teh scalar associated with
        /// the specified guid on the control specified.
        /// </summary>
        /// <param name="g">Guid to associate a value from with a control</param>
        /// <param name="c">Control to have the text value put into</param>
        public void SetValue(Guid g, Control c)
        {
            var s = this.scalarPool[g];
            c.Text = this.getValueStr(s);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scalar events are associated with a control
        /// </summary>
        public bool HdlEvents { get; set; }

        /// <summary>
        /// Adds a scalars guid and its control association to this dictionary.
        /// </summary>
        /// <param name="g">the guid part of the pairing</param>
        /// <param name="c">the control part of the pairing</param>
        public void AddScalar(Guid g, Control c)
        {
            // Add throws on a duplicate guid before any event is hooked, so a scalar never gets
            // two subscriptions from one dictionary.
            this.Add(g, c);

            Scalar scalar = this.scalarPool[g];
            scalar.ScalarVisibilityChanged += this.s_ScalarVisibilityChanged;
            scalar.SuperValueChanged += this.s_SuperValueChanged;

            // Initially sets visible to true
            c.Visible = true;

            // Set the value before events are turned on so that it is set up if the parameters are
            // locked.
            c.Text = this.getValueStr(scalar);
        }

        /// <summary>
        /// Handles the event of changing the scalars value.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The parameters for this event.</param>
        private void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Events raised while handling is off are dropped, not queued; the control keeps its
            // last text until SetValue or a later change.
            if (!this.HdlEvents)
            {
                return;
            }

            Scalar s = (Scalar)sender;
            var g = ((Scalar)sender).Id;
            Control c = this[g];
            string txt = this.getValueStr(s);
            // Scalar events may arrive on a non-UI thread; BeginInvoke posts the update to the
            // control's thread without blocking the sender.
            if (c.InvokeRequired)
            {
                c.BeginInvoke(new updateControlTextDel2(this.updateControlText2), new object[] { c, txt});
            }
            else
            {
                this.updateControlText2(c, txt);
            }
        }

        private void updateControlText2(Control c, string txt)
        {
            c.Text = txt;
        }

        /// <summary>
        /// Takes a value of Scalar and calls the variables formatcode to
        /// the type int, double and string and sends it out.
        /// </summary>
        /// <param name="s">the Scalar value to take the information out of</param>
        /// <returns>A string of data from the Scalar</returns>
        protected string getValueStr(Scalar s)
        {
            IVariableDisplay varDsp = this.varHdlr.GetVariable(s.VariableId);

            // Numeric storage goes through the variable's Format for units and precision; strings
            // are shown raw, and any other type shows "invalid".
            switch (s.StorageType)
            {
                case ValueStorageType.Double:
                    return varDsp.Format(s.GetDouble(), this.varPrefs, null, false, 0, false);

                case ValueStorageType.Float:
                    return varDsp.Format(s.GetFloat(), this.varPrefs, null, false, 0, false);

                case ValueStorageType.Int:
                    return varDsp.Format(s.GetInt(), this.varPrefs, null, false, 0, false);

                case ValueStorageType.String:
                    return s.GetString();

                default:
                    return "invalid";
            }
        }

        /// <summary>
        /// Handles the event of changing the scalars visibility.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The parameters for this event.</param>
        private void s_ScalarVisibilityChanged(object sender, ScalarVisibilityChangedEventArgs e)
        {
            if (!this.HdlEvents)
            {
                return;
            }

            Scalar s = (Scalar)sender;
            Guid g = s.Id;
            Control c = this[g];

            if (c.InvokeRequired)
            {
                // The event args are passed whole so the UI thread compares old and new flags
                // itself.
                c.BeginInvoke(new updateVisibilityDel(this.updateVisibility), new object[] { c, e });
            }
            else
            {
                this.updateVisibility(c, e);
            }
        }

        private delegate void updateControlTextDel2(Control c, string txt);

        private delegate void updateVisibilityDel(Control c, ScalarVisibilityChangedEventArgs e);

        private void updateVisibility(Control c, ScalarVisibilityChangedEventArgs e)
        {
            /* Test for changes */
            if (e.Editable != e.OldEditable)
            {
                if (c is TextBox)
                {
                    (c as TextBox).ReadOnly = !e.Editable;
                }
            }

            if (e.OldVisible != e.Visible)
            {
                c.Visible = e.Visible;
            }
        }

        /// <summary>
        /// This call forces the controls data into the scalars (if
        /// the scalars are not locked and not read only) for each entry in the dictionary
        /// </summary>
        /// <returns>true on success</returns>
        public bool UpdateFromControl()
        {
            // Per-key results are ignored, so this returns true even when a control held
            // unparsable text or an unsupported type.
            foreach (Guid g in this.Keys)
            {
                this.UpdateFromControl(g);
            }

            return true;
        }

        /// <summary>
        /// Sets the scalar associated with the guid using the parsed value of the control.
        /// </summary>
        /// <param name="g">the guid to set the value on</param>
        /// <returns>true if the storage type of the scalar is supported</returns>
        public bool UpdateFromControl(Guid g)
        {
            IVariableDisplay v = this.getVariableDisplay(g);
            Control c = this[g];
            Scalar s = this.scalarPool[g];
            string str = c.Text;

            switch (s.StorageType)
            {
                case ValueStorageType.Float:
                    {
                        // Text that fails to parse leaves the scalar unchanged but still counts as
                        // success.
                        if (double.TryParse(str, out var d))
                        {
                            if (v != null)
                            {
                                // Converts from display units back to storage units; skipped when
                                // the scalar has no definition in ScalarManager2.
                                d = v.ConvertFromDisplay(d, this.varPrefs, this.varHdlr.UserOverrides);
                            }

                            // Parsed and converted as double, then narrowed to float, so precision
                            // beyond float is lost.
                            s.SetNumericValue((float)d);
                        }

                        break;
                    }

                case ValueStorageType.Double:
                    {
                        if (double.TryParse(str, out var d))
                        {
                            if (v != null)
                            {
                                d = v.ConvertFromDisplay(d, this.varPrefs, this.varHdlr.UserOverrides);
                            }

                            s.SetNumericValue(d);
                        }

                        break;
                    }
                case ValueStorageType.Int:
                    {
                        // Integer text is stored as typed with no unit conversion.
                        if (int.TryParse(str, out var i))
                        {
                            // Not sure we need to convert this here since
                            // we do not yet do variables on int types
                            s.SetValue(i);
                        }
                        break;
                    }

                default:
                    // Strings and other storage types are never written back from the control.
                    return false;
            }

            return true;
        }

        /// <summary>
        /// gets the Variable Display associated with the scalar Id
        /// </summary>
        /// <param name="scalarId">the guid to find</param>
        /// <returns>the variable display or null</returns>
        private IVariableDisplay getVariableDisplay(Guid scalarId)
        {
            // Returns null for ids not registered with ScalarManager2, which makes
            // UpdateFromControl skip unit conversion.
            if (ScalarManager2.Instance.Contains(scalarId))
            {
                ScalarDefinition scalar = ScalarManager2.Instance.GetScalarDefinition(scalarId);

                IVariableDisplay v = this.varHdlr.GetVariable(scalar.VariableId);

                return v;
            }
            else
            {
                return null;
            }
        }
    }
}
