/*
 * Represents one axis as a list view row and keeps the axis, its own list of displayed variables,
 * the log-scale flag held as the row's Checked state, and a check box created on first use.
 * UpdateText rebuilds the caption from ToString, which joins the axis name, the variable names and
 * their units. When the check box is clicked, its state is copied to Checked and ItemChecked is
 * raised; the owning AxesListView passes that on and calls OnItemChecked, which writes Checked
 * back to the box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxesListViewItem : ListViewItem, IDisposable
    {
        /// <summary>
        /// This method used to release the unmanaged resources , so called when the framework Component Model dispose call made 
        /// to class derived from Component
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // A second dispose does nothing; the check box is disposed only on an explicit dispose
            // and only if it was created.
            if (_alreadyDisposed)
            {
                //do nothing
                return;
            }

            if (isDisposing)
            {
                // Release the managed resources.
                if (_checkBox != null)
                    _checkBox.Dispose();
            }

            // Note disposing has been done.
            _alreadyDisposed = true;
        }

        // Microsoft Coding Standards for Disposal follows .... where IDisposable is Implemented call this function I.E. inheriting the Dispose Method
        public void Dispose()
        {
            Dispose(true);
            //GC.SuppressFinalize informs the runtime system that the object's finalize method no longer needs to be called
            GC.SuppressFinalize(this);
        }

        private CheckBox _checkBox;
        private bool _alreadyDisposed = false;

        public AxesListViewItem(IAxis axis, IVariablePreferences preferences)
            : base(axis.AxisName)
        {
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(preferences, null);

            Axis = axis;
            VariablesDisplayed = new List<IVariableDisplay>();
            // The first DisplayedVariablesCount entries are copied into a new list, so later
            // changes to the axis's own list do not reach this row.
            for (int i = 0; i < axis.DisplayedVariablesCount; i++)
            {
                VariablesDisplayed.Add(axis.DisplayedVariables[i]);
            }
            Preferences = preferences;
            // The row starts checked when the axis is already on a log scale.
            Checked = axis.LogScale;
        }

        public IAxis Axis
        {
            get;
            private set;
        }

        public List<IVariableDisplay> VariablesDisplayed
        {
            get;
            set;
        }

        private IVariablePreferences Preferences { get; set; }

        public CheckBox CheckBox
        {
            get
            {
                // Created on first access, which AxesListView.ConnectItem triggers when check
                // boxes are shown; the box starts with the row's Checked value.
                if (_checkBox == null)
                {
                    _checkBox = new CheckBox();
                    _checkBox.Checked = Checked;
                    _checkBox.CheckedChanged += CheckBoxCheckedChanged;
                }
                return _checkBox;
            }
        }

        public bool IsLogScale
        {
            // Another name for Checked; setting it does not touch the check box directly, which is
            // brought into line through OnItemChecked.
            get
            {
                return Checked;
            }
            set
            {
                Checked = value;
            }
        }

        public AxisScaleTypes ScaleType
        {
            get
            {
                // Keeps every flag of the axis's own scale type but forces the Log flag to match
                // the row; e.g. an axis whose type includes Log is returned without Log while the
                // row is unchecked.
                AxisScaleTypes type;
                type = Axis.ScaleType;
                if (IsLogScale)
                {
                    type |= AxisScaleTypes.Log;
                }
                else
                {
                    type &= ~AxisScaleTypes.Log;
                }

                return type;
            }
        }

        public void OnItemChecked()
        {
            // Nothing to sync when the check box was never created.
            if (_checkBox != null)
            {
                _checkBox.Checked = Checked;
            }
        }

        public void UpdateText(Font font)
        {
            // The plain caption from ToString is expanded into rich text for the given font and
            // stored as Text, which AxesListView draws.
            Text = VariablesRichTextHelper.ExpandVariableTextToRichText(ToString(), font);
        }

        public override string ToString()
        {
            if (Axis != null)
            {
                // Builds the axis name and a colon followed by the displayed variable names. A
                // first pass decides whether all non-null variables share one unit, compared
                // without case in the current culture. If they do, the units are appended once
                // after the last name; otherwise each name carries its own units. Null entries are
                // skipped, and an empty list leaves just the name and colon.
                StringBuilder builder = new StringBuilder();
                builder.Append(Axis.AxisName);
                builder.Append(": ");

                bool allSameUnits = true;

                //check the variables to see if they have the same units
                string displayedVariableUnit = string.Empty;
                bool referenceUnitSet = false;
                foreach (var variableToTest in VariablesDisplayed)
                {
                    if (variableToTest != null)
                    {
                        string unit = variableToTest.GetCurrentUnits(Preferences, null);

                        // The first variable's unit, even if empty, becomes the reference unit.
                        // After that, a variable with empty units counts as different.
                        if (referenceUnitSet)
                        {
                            if (string.Compare(displayedVariableUnit, unit, true, CultureInfo.CurrentCulture) != 0)
                            {
                                //they have different units so use the full text with each variable having it's own units
                                allSameUnits = false;
                            }
                        }
                        else
                        {
                            displayedVariableUnit = unit;
                            referenceUnitSet = true;
                        }
                    }
                }

                int count = 0;
                IVariableDisplay lastDisplayedVariable = null;
                foreach (var variable in VariablesDisplayed)
                {
                    if (variable != null)
                    {
                        // Every name after the first is preceded by the same markup prefix used
                        // before units, followed by the culture's list separator.
                        if (count > 0)
                        {
                            builder.Append("\\f0 ");
                            builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                        }

                        string name = variable.GetCurrentName(Preferences, "{1}", null);
                        //Add a space after the derivative (prime) symbol
                        int index = name.LastIndexOf(Convert.ToChar(0x2032)); //search for prime (unicode)
                        // Only one space is inserted, after the last prime, or after the last
                        // double prime when there is no single prime; e.g. a prime at position 1
                        // gets a space at position 2.
                        if (index == -1)
                        {
                            index = name.LastIndexOf(Convert.ToChar(0x2033)); //search for double prime (unicode)
                        }
                        if (index != -1)
                        {
                            //Now insert a space
                            name = name.Insert(index + 1, " ");
                        }
                        builder.Append(name);

                        if (!allSameUnits)
                        {
                            AppendUnits(builder, variable);
                        }
                        lastDisplayedVariable = variable;
                        count++;
                    }
                }

                if (allSameUnits)
                {
                    if (lastDisplayedVariable != null)
                    {
                        AppendUnits(builder, lastDisplayedVariable);
                    }
                }

                return builder.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        private void AppendUnits(StringBuilder builder, IVariableDisplay variable)
        {
            string units = variable.GetCurrentUnits(Preferences, null);
            // Empty units add nothing, so a variable without units shows no empty parentheses.
            if (units.Length > 0)
            {
                builder.Append("\\f0\\r(");
                builder.Append(units);
                builder.Append(")");
            }
        }

        /// <summary>
        /// Raised only from the check box's CheckedChanged, not when Checked is set in code.
        /// </summary>
        public event ItemCheckedEventHandler ItemChecked;

        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (_checkBox != null)
            {
                // Checked is updated before the event fires, so handlers see the new log state.
                Checked = _checkBox.Checked;
                ItemCheckedEventHandler handler = ItemChecked;
                if (handler != null)
                {
                    handler(this, new ItemCheckedEventArgs(this));
                }
            }
        }
    }
}
