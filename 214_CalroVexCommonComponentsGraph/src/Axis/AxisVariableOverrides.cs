/*
 * Builds and holds one axis's list of variable entries, each carrying temporary display overrides
 * for units, tick number format and precision taken from graph axis settings. MakeVariableOverride
 * disposes and empties the previous list, creates a new VariableWithOverride for each displayed
 * variable, and attaches a VariableOverride built by AddOverridesToVariable, or clears the
 * override when the axis sets none. When dual variables are allowed and the first displayed entry
 * is a variable list, the entries come from that list's variable ids, resolved through
 * VariablesManager. Callers call MakeVariableOverride first, then read the result through Count,
 * the indexer or GetDisplayedVariableWithOverride.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxisVariableOverrides
    {
        #region Methods

        /// <summary>
        /// The flag is fixed here and only matters when the first displayed entry is a variable
        /// list.
        /// </summary>
        public AxisVariableOverrides(bool allowDualVariables)
        {
            AllowDualVariables = allowDualVariables;
        }

        public int Count
        {
            get
            {
                return _variablesWithOverride.Count;
            }
        }

        /// <summary>
        /// Unlike GetDisplayedVariableWithOverride, an out-of-range index here throws from the List
        /// indexer instead of returning null.
        /// </summary>
        public IVariableWithOverride this[int index]
        {
            get
            {
                return _variablesWithOverride[index];
            }
        }

        /// <summary>
        /// Returns null both for an index outside the list and for an entry that does not implement
        /// IVariableDisplay.
        /// </summary>
        public IVariableDisplay GetDisplayedVariableWithOverride(int index)
        {
            if (index < 0 || index >= _variablesWithOverride.Count)
            {
                return null;
            }

            return _variablesWithOverride[index] as IVariableDisplay;
        }

        public void MakeVariableOverride(VariableDisplayCollection displayedVariables, IVariablePreferences preferences,
            GraphAxisDefaults axisSettings)
        {
            MakeVariableOverride(displayedVariables, preferences, axisSettings.Overrides);
        }

        public void MakeVariableOverride(VariableDisplayCollection displayedVariables, IVariablePreferences preferences,
            GraphAxisOverrides axisOverrides)
        {
            // A null or empty collection still clears the list, so results from an earlier call
            // never survive.
            if (displayedVariables != null && displayedVariables.Count > 0)
            {
                ClearVariablesWithOverride();
                for (int i = 0; i < displayedVariables.Count; ++i)
                {
                    IVariableDisplay variableDisplay = displayedVariables[i];
                    // Only index 0 can start the dual-axis path, and the break means every other
                    // displayed variable is then ignored.
                    if (variableDisplay.IsVariableList && i == 0 && AllowDualVariables)
                    {
                        MakeVariableOverridesDualAxis(variableDisplay, axisOverrides);
                        break;
                    }
                    // The new VariableWithOverride, not the displayed entry, receives the override
                    // and is added to the list.
                    VariableWithOverride variableWithOverride = 
                        new VariableWithOverride(displayedVariables[i] as VariableWithOverride);
                    CheckParameter.ForNull(variableWithOverride, "variableWithOverride");
                    // The flag is true for index 0 and for a later entry whose current units
                    // compare equal to index 0's. For example, if the first entry shows degrees
                    // and the second shows pressure, the second gets no units override but can
                    // still get tick and precision overrides.
                    bool canOverrideUnits = false;
                    
                    // We can overrides units only if the VariableList is homogenous
                    if (i == 0)
                    {
                        canOverrideUnits = true;
                    }
                    else if (displayedVariables[0].GetCurrentUnits(preferences, null) ==
                             displayedVariables[i].GetCurrentUnits(preferences, null))
                    {
                        canOverrideUnits = true;
                    }

                    // With none of the three axis overrides set, SetOverride with null removes any
                    // temporary override from the new entry.
                    if (IsUnitsOverridden(axisOverrides) ||
                        IsTickDisplayOverridden(axisOverrides) ||
                        IsPrecisionOverridden(axisOverrides))
                    {
                        // If the wrapped variable is not a Variable, no SetOverride call is made
                        // for this entry.
                        Variable overriddenVariable = variableWithOverride.Variable as Variable;
                        CheckParameter.ForNull(overriddenVariable, null);
                        if (overriddenVariable != null)
                        {
                            AddOverridesToVariable(overriddenVariable, variableWithOverride,
                                canOverrideUnits, axisOverrides);
                        }
                    }
                    else
                    {
                        variableWithOverride.SetOverride(VariableOverrideType.Temporary, null);
                    }
                    _variablesWithOverride.Add(variableWithOverride);
                }
            }
            else
            {
                ClearVariablesWithOverride();
            }
        }

        /// <summary>
        /// Collects every applicable axis setting into one VariableOverride. It is applied only if
        /// at least one setting was added; otherwise the entry's temporary override is left
        /// untouched.
        /// </summary>
        private void AddOverridesToVariable(Variable overriddenVariable, VariableWithOverride variableWithOverride,
            bool canOverrideUnits, GraphAxisOverrides axisOverrides)
        {
            bool atLeastOneOverride = false;
            var overrides = new VariableOverride();
            if (IsUnitsOverridden(axisOverrides) && canOverrideUnits)
            {
                // Units are accepted only if the unit type has at least one converter, every
                // non-null converter's MaximumIndex exceeds the requested preference, and
                // MatchingUnits accepts the units. For example, MaximumIndex 3 accepts preference
                // 2 but rejects preference 3.
                bool canOverrideUnitsWithSpecificUnits = true;
                var converters = overriddenVariable.UnitType.Converters;
                if (converters != null && converters.Count > 0)
                {
                    for (int index = 0; index < converters.Count; ++index)
                    {
                        ConverterData converterData = converters[index];
                        if (converterData.Converter != null &&
                            axisOverrides.OverriddenUnits.Preference >= converterData.Converter.MaximumIndex)

                        {
                            canOverrideUnitsWithSpecificUnits = false;
                            break;
                        }
                    }
                }
                else
                {
                    canOverrideUnitsWithSpecificUnits = false;
                }

                if (canOverrideUnitsWithSpecificUnits)
                {
                    if (!overriddenVariable.UnitType.MatchingUnits(axisOverrides.OverriddenUnits.Units, out var _))
                    {
                        canOverrideUnitsWithSpecificUnits = false;
                    }
                }

                if (canOverrideUnitsWithSpecificUnits)
                {
                    overrides.AddSetting(OverrideSetting.Units, new VariablePreferences(), axisOverrides.OverriddenUnits.Units);
                    overrides.AddSetting(OverrideSetting.UnitPreference, new VariablePreferences(),
                        axisOverrides.OverriddenUnits.Preference);
                    for (int i = 0; i < axisOverrides.OverriddenUnits.MultiplierTypes.Length; ++i)
                    {
                        // Multiplier i is stored under the OverrideSetting value
                        // PreferenceMultiplierIndex1 + i, so the array order fixes which setting
                        // each multiplier fills.
                        overrides.AddSetting(OverrideSetting.PreferenceMultiplierIndex1 + i,
                            (int)axisOverrides.OverriddenUnits.MultiplierTypes[i]);
                    }

                    atLeastOneOverride = true;
                }
                else
                {
                    // Rejected units are reported as an error naming AxisName, the units and the
                    // preference.
                    string format = Properties.Resources.InvalidUnitsOverrideFound;
                    string message = string.Format(format, AxisName,
                        axisOverrides.OverriddenUnits.Units,axisOverrides.OverriddenUnits.Preference);
                    MainAppNotify.NotifyNoDialog(PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        13002, message, null, false);
                    // Nulling OverriddenUnits on the shared axisOverrides makes IsUnitsOverridden
                    // false from then on. Later iterations of the caller's loop therefore skip the
                    // units check and raise no repeated notification.
                    axisOverrides.OverriddenUnits = null;
                }
            }
            // Tick format and precision are applied regardless of whether the units override was
            // allowed or rejected.
            if (IsTickDisplayOverridden(axisOverrides))
            {
                overrides.AddSetting(OverrideSetting.NumberFormat, new VariablePreferences(),
                    (int)axisOverrides.NumberFormat);
                atLeastOneOverride = true;
            }
            if (IsPrecisionOverridden(axisOverrides))
            {
                overrides.AddSetting(OverrideSetting.Precision, new VariablePreferences(), axisOverrides.Precision);
                atLeastOneOverride = true;
            }
            if (atLeastOneOverride)
            {
                variableWithOverride.SetOverride(VariableOverrideType.Temporary, overrides);
            }
        }

        /// <summary>
        /// Only the first resolved id gets the axis overrides, with units always allowed. A later
        /// Temperature id gets a fixed precision of 1, and any other later id has its override
        /// cleared. Ids that do not resolve to a VariableWithOverride are skipped and do not count
        /// as the first.
        /// </summary>
        private void MakeVariableOverridesDualAxis(IVariableDisplay axisVariable, GraphAxisOverrides axisOverrides)
        {
            var variableIds = axisVariable.GetVariableIds();
            bool isFirst = true;
            foreach (var variableId in variableIds)
            {
                var variableWithOverride = VariablesManager.Instance.FindVariable(variableId) as VariableWithOverride;
                if (variableWithOverride != null)
                {
                    VariableWithOverride tempVariableWithOverride = new VariableWithOverride(variableWithOverride);
                    if (isFirst)
                    {
                        var overriddenVariable = variableWithOverride.Variable as Variable;
                        CheckParameter.ForNull(overriddenVariable, null);
                        if (overriddenVariable != null)
                        {
                            AddOverridesToVariable(overriddenVariable, tempVariableWithOverride, true, axisOverrides);
                        }
                        else
                        {
                            tempVariableWithOverride.SetOverride(VariableOverrideType.Temporary, null);
                        }
                    }
                    else
                    {
                        if (variableId == VariableConstants.Temperature)
                        {
                            var overriddenVariable = tempVariableWithOverride.Variable as Variable;
                            if (overriddenVariable != null)
                            {
                                var overrides = new VariableOverride();
                                overrides.AddSetting(OverrideSetting.Precision, new VariablePreferences(), 1);

                                tempVariableWithOverride.SetOverride(VariableOverrideType.Temporary, overrides);
                            }
                        }
                        else
                        {
                            tempVariableWithOverride.SetOverride(VariableOverrideType.Temporary, null);
                        }
                    }
                    // Setting isFirst only after a successful add means an unresolved leading id
                    // does not stop the next id from receiving the axis overrides.
                    _variablesWithOverride.Add(tempVariableWithOverride);
                    isFirst = false;
                }
            }
        }

        /// <summary>
        /// The list holds VariableWithOverride instances created by this class, so each is disposed
        /// before the list is emptied.
        /// </summary>
        private void ClearVariablesWithOverride()
        {
            if (_variablesWithOverride != null)
            {
                foreach (var variable in _variablesWithOverride)
                {
                    var variableWithOverride = variable as VariableWithOverride;
                    variableWithOverride?.Dispose();
                }
                _variablesWithOverride.Clear();
            }
        }

        public bool IsUnitsOverridden(GraphAxisOverrides axisOverrides)
        {
            // Null means no units override. AddOverridesToVariable also sets it to null when it
            // rejects the units.
            return axisOverrides.OverriddenUnits != null;
        }

        public bool IsTickDisplayOverridden(GraphAxisOverrides axisOverrides)
        {
            // TickDisplay.Automatic is the only value that counts as not overridden.
            return axisOverrides.NumberFormat != TickDisplay.Automatic;
        }

        public bool IsPrecisionOverridden(GraphAxisOverrides axisOverrides)
        {
            // Any negative precision means not overridden. A precision of 0 is a real override.
            return axisOverrides.Precision >= 0;
        }

        #endregion

        #region Properties
        
        private bool AllowDualVariables { get; set; }

        /// <summary>The name of the axis. Only used to generate a warning
        /// message when necessary and can be null.</summary>
        public string AxisName { get; set; }

        /// <summary>
        /// This readonly list is reused across MakeVariableOverride calls and is emptied through
        /// ClearVariablesWithOverride, never replaced.
        /// </summary>
        private readonly List<IVariableWithOverride> _variablesWithOverride = new List<IVariableWithOverride>();

        #endregion
    }
}
