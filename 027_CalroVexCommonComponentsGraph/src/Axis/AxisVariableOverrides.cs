/*
 * Builds and holds, for one graph axis, a list of copies of the displayed variables, each of which
 * may carry a local override made from the axis's units, tick number format and precision
 * settings. MakeVariableOverride rebuilds that list. It first disposes and clears the previous
 * entries. It then either expands a leading variable-list entry into separate variables (dual
 * mode) or copies each VariableWithOverride entry. AddOverridesToVariable gathers the axis
 * settings into one VariableOverride and attaches it only when at least one setting was added.
 * Callers read the result through Count, the indexer and GetDisplayedVariableWithOverride.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.Variables.Graph;

using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

# nullable enable

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxisVariableOverrides
    {
        /// <summary>
        /// Set only by the constructor; it decides whether a variable-list entry at position 0 is
        /// expanded into its separate variables.
        /// </summary>
        private bool AllowDualVariables { get; set; }

        public string? AxisName { get; set; }

        #region Overrides
        public AxisVariableOverrides(bool allowDualVariables)
        {
            AllowDualVariables = allowDualVariables;
        }

        /// <summary>
        /// Reflects the list built by the most recent MakeVariableOverride call, which can be
        /// shorter than the displayed collection because non-matching entries are skipped.
        /// </summary>
        public int Count => _variablesWithOverride.Count;

        public IVariableWithOverride this[int index] => _variablesWithOverride[index];

        /// <summary>
        /// Returns null for an index outside the list instead of throwing as the indexer does, and
        /// also returns null when the entry does not implement IVariableDisplay.
        /// </summary>
        public IVariableDisplay? GetDisplayedVariableWithOverride(int index)
        {
            if (index < 0
                || index >= _variablesWithOverride.Count)
            {
                return null;
            }
            else
            {
                return _variablesWithOverride[index] as IVariableDisplay;
            }
        }
        #endregion

        #region External Functions
        /// <summary>
        /// displayedVariables can be null. If an axis is not using variables then we need to clear any existing involvement with the variables
        /// and remove the related elements from the axis variables collection.
        /// </summary>
        public void MakeVariableOverride(VariableDisplayCollection? displayedVariables, IVariablePreferences preferences,
            GraphAxisDefaults axisSettings)
        {
            // Forwards only the Overrides part of the axis defaults to the overload that does the
            // work.
            MakeVariableOverride(displayedVariables, preferences, axisSettings.Overrides);
        }

        /// <summary>
        /// A null or empty collection only clears the current entries, so the axis ends up with no
        /// variables.
        /// </summary>
        public void MakeVariableOverride(VariableDisplayCollection? displayedVariables, IVariablePreferences preferences,
            GraphAxisOverrides axisOverrides)
        {
            if (displayedVariables != null
                && displayedVariables.Count > 0)
            {
                // Clearing first disposes the copies from an earlier call, so repeated calls
                // replace the list rather than append to it.
                ClearVariablesWithOverride();

                for (int i = 0; i < displayedVariables.Count; i++)
                {
                    IVariableDisplay variableDisplay = displayedVariables[i];

                    // Dual mode is only checked for the first entry. When it applies, the break
                    // ends the loop, so the list holds only the expanded variables and every later
                    // displayed entry is ignored.
                    if (variableDisplay.IsVariableList
                        && i == 0
                        && AllowDualVariables)
                    {
                        MakeVariableOverridesDualAxis(variableDisplay, axisOverrides);
                        break;
                    }
                    else
                    {
                        // The entry is copied, so overrides set here stay with this axis and do
                        // not touch the shared variable. The 'as' cast yields null for entries of
                        // any other type; such entries are skipped.
                        VariableWithOverride? sourceVariableWithOverride = displayedVariables[i] as VariableWithOverride;
                        if (sourceVariableWithOverride == null)
                        {
                            continue;
                        }
                        VariableWithOverride? variableWithOverride = new VariableWithOverride(sourceVariableWithOverride);

                        CheckParameter.ForNull(variableWithOverride, nameof(variableWithOverride));

                        // we allow the axis to over-ride the variable units 
                        // only if all the variables all have the same units
                        bool canOverrideUnits = false;
                        // The first variable may always take the axis units. A later one may take
                        // them only if its current units equal the first entry's. For example, if
                        // the first is in one unit and the second in another, canOverrideUnits is
                        // false for the second, yet it can still receive format and precision
                        // settings.
                        if (i == 0)
                        {
                            canOverrideUnits = true;
                        }
                        else
                        {
                            if (displayedVariables[0].GetCurrentUnits(preferences, null) == displayedVariables[i].GetCurrentUnits(preferences, null))
                            {
                                canOverrideUnits = true;
                            }
                        }

                        // When the axis overrides nothing, the copy's local override is set to
                        // null, so it shows with its own settings.
                        if (IsUnitsOverridden(axisOverrides)
                            || IsTickDisplayOverridden(axisOverrides)
                            || IsPrecisionOverridden(axisOverrides))
                        {
                            Variable? overriddenVariable = variableWithOverride.Variable as Variable;

                            CheckParameter.ForNull(overriddenVariable);

                            // If the variable is not a concrete Variable, no axis settings are
                            // applied, but the copy is still added below.
                            if (overriddenVariable != null)
                            {
                                AddOverridesToVariable(overriddenVariable, variableWithOverride, canOverrideUnits, axisOverrides);
                            }
                        }
                        else
                        {
                            variableWithOverride.SetOverride(VariableOverrideType.Local, null);
                        }
                        // Only entries that passed the cast reach this line, so list indices can
                        // differ from the displayed collection's indices.
                        _variablesWithOverride.Add(variableWithOverride);
                    }
                }
            }
            else
            {
                ClearVariablesWithOverride();
            }
        }

        private void AddOverridesToVariable(Variable overriddenVariable, VariableWithOverride variableWithOverride,
            bool canOverrideUnits, GraphAxisOverrides axisOverrides)
        {
            // Tracks whether any setting was added; the override is attached only when this is
            // true, so an empty override never replaces the copy's existing one.
            bool madeVariableOverride = false;

            VariableOverride axisOverride = new VariableOverride();
            // The units setting needs both an axis units override and permission from the caller;
            // tick format and precision below are applied regardless of canOverrideUnits.
            if (IsUnitsOverridden(axisOverrides) & canOverrideUnits)
            {
                bool canShowInExistingUnits = true;

                var overriddenUnitType = overriddenVariable.UnitType;
                var overriddenUnitTypeConverters = overriddenUnitType.Converters;   // to pass resharper code inspection
                // The preference index must be below the MaximumIndex of every converter that has
                // one. For example, Preference 3 against a converter with MaximumIndex 3 fails. A
                // unit type with no converters fails as well.
                if (overriddenUnitTypeConverters is not null
                    && overriddenUnitTypeConverters.Count > 0)
                {
                    for (int i = 0; i < overriddenUnitTypeConverters.Count; i++)
                    {
                        var converter = overriddenUnitTypeConverters[i];
                        if (converter.Converter is not null)
                        {
                            if (axisOverrides.OverriddenUnits.Preference >= converter.Converter.MaximumIndex)
                            {
                                canShowInExistingUnits = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    canShowInExistingUnits = false;
                }

                if (canShowInExistingUnits)
                {
                    var unitType = overriddenVariable.UnitType;
                    // A second check: the variable's unit type must match the axis's units value
                    // as well.
                    if (!unitType.MatchingUnits(axisOverrides.OverriddenUnits.Units, out ValueSettings unitSettings))
                    {
                        canShowInExistingUnits = false;
                    }
                }

                if (canShowInExistingUnits)
                {
                    // Units and their preference index are stored together so the variable shows
                    // in the axis's chosen unit and preference.
                    axisOverride.AddSetting(OverrideSetting.Units, new VariablePreferences(), axisOverrides.OverriddenUnits.Units);
                    axisOverride.AddSetting(OverrideSetting.UnitsIndex, new VariablePreferences(), axisOverrides.OverriddenUnits.Preference);

                    madeVariableOverride = true;
                }
                else
                {
                    // The error notification names the axis, units and preference. Setting
                    // OverriddenUnits to null changes the shared axis settings, so
                    // IsUnitsOverridden returns false for the remaining variables of this call and
                    // for later calls.
                    string msg = String.Format(Resources.InvalidUnitsOverrideFound,
                                               AxisName, axisOverrides.OverriddenUnits.Units,
                                               axisOverrides.OverriddenUnits.Preference);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 13002, msg, null, false);

                    axisOverrides.OverriddenUnits = null;
                }
            }

            if (IsTickDisplayOverridden(axisOverrides))
            {
                axisOverride.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), (int)axisOverrides.NumberFormat);
                madeVariableOverride = true;
            }

            if (IsPrecisionOverridden(axisOverrides))
            {
                axisOverride.AddSetting(OverrideSetting.Precision, new VariablePreferences(), axisOverrides.Precision);
                madeVariableOverride = true;
            }

            // If nothing was added, the copy's override is left as it was.
            if (madeVariableOverride)
            {
                variableWithOverride.SetOverride(VariableOverrideType.Local, axisOverride);
            }
        }

        /// <summary>
        /// Each id is looked up in VariablesManager, and ids that do not resolve to a Variable are
        /// skipped. firstItem stays true until a variable is found, so the first variable that
        /// resolves receives the axis overrides with units allowed.
        /// </summary>
        private void MakeVariableOverridesDualAxis(IVariableDisplay axisVariable, GraphAxisOverrides axisOverrides)
        {
            List<Guid> variableIds = axisVariable.GetVariableIds();

            bool firstItem = true;
            foreach (Guid id in variableIds)
            {
                if (VariablesManager.Instance.FindVariable(id) is Variable foundVariable)
                {
                    VariableWithOverride variableWithOverride = new VariableWithOverride(foundVariable);
                    // The second copy is the one that is configured and stored in the list.
                    VariableWithOverride? newVariableWithOverride = new VariableWithOverride(variableWithOverride);

                    if (firstItem)
                    {
                        Variable? overriddenVariable = variableWithOverride.Variable as Variable;

                        CheckParameter.ForNull(overriddenVariable);

                        if (overriddenVariable != null)
                        {
                            AddOverridesToVariable(overriddenVariable, newVariableWithOverride, true, axisOverrides);
                        }
                        else
                        {
                            // Reached only if the wrapped variable is not a Variable; the local
                            // override is cleared.
                            newVariableWithOverride.SetOverride(VariableOverrideType.Local, null);
                        }
                    }
                    else
                    {
                        // the problem is that with temperature then we have to limit the number so we do just Temperature for now.
                        if (id == VariableConstants.Temperature)
                        {
                            // Variables after the first ignore the axis settings. The temperature
                            // variable gets a fixed precision of 1, and any other variable has its
                            // local override cleared.
                            if (newVariableWithOverride.Variable is Variable overriddenVariable)
                            {
                                VariableOverride axisOverride = new VariableOverride();

                                axisOverride.AddSetting(OverrideSetting.Precision, new VariablePreferences(), 1);

                                newVariableWithOverride.SetOverride(VariableOverrideType.Local, axisOverride);
                            }
                        }
                        else
                        {
                            newVariableWithOverride.SetOverride(VariableOverrideType.Local, null);
                        }
                    }
                    // Entries are added in the order the ids were returned, with the first
                    // resolved variable at index 0.
                    _variablesWithOverride.Add(newVariableWithOverride);
                    firstItem = false;
                }
            }
        }

        /// <summary>
        /// Only concrete VariableWithOverride entries are disposed before the list is emptied;
        /// other implementations are just removed.
        /// </summary>
        private void ClearVariablesWithOverride()
        {
            if (_variablesWithOverride != null)
            {
                foreach (IVariableWithOverride variableWithOverride in _variablesWithOverride)
                {
                    if (variableWithOverride is VariableWithOverride tempVariableWithOverride)
                    {
                        tempVariableWithOverride.Dispose();
                    }
                }

                _variablesWithOverride.Clear();
            }
        }
        #endregion

        #region Data  
        /// <summary>
        /// A units override counts as present whenever the units object is non-null; its contents
        /// are checked only later, in AddOverridesToVariable.
        /// </summary>
        public bool IsUnitsOverridden(GraphAxisOverrides axisOverrides)
        {
            return axisOverrides.OverriddenUnits != null;
        }

        public bool IsTickDisplayOverridden(GraphAxisOverrides axisOverrides)
        {
            // The default number format means the axis leaves the tick format to each variable.
            return axisOverrides.NumberFormat != GraphAxisOverrides.DefaultNumberFormat;
        }

        /// <summary>
        /// Any negative precision means no override. Zero counts as an override.
        /// </summary>
        public bool IsPrecisionOverridden(GraphAxisOverrides axisOverrides)
        {
            return axisOverrides.Precision >= 0;
        }

        /// <summary>
        /// Holds the copies this class creates. ClearVariablesWithOverride disposes them, so they
        /// should not be stored elsewhere beyond the next rebuild.
        /// </summary>
        private readonly List<IVariableWithOverride> _variablesWithOverride = new List<IVariableWithOverride>();

        #endregion

    }
}
