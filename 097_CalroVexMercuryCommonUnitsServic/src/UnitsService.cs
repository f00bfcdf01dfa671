/*
 * Converts between stored double values and display strings for variables, and reports their
 * display units and precision. Calls with a non-empty Guid find the variable through the shared
 * AppVariablesHelper handler, but formatting and parsing use this instance's own VariablesHandler
 * preferences and user overrides. The constructor loads thermal variables and then creates a
 * FullVariablesHandler. Replacing the handler moves the preference-change subscription to the new
 * handler, and every preference change is raised again as a "VariablesHandler" property change.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PrismUtility;
using CalroVex.ThermalCommon;
using System.Globalization;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercuryCommonUnitsService
{
    public class UnitsService : SelfService<IUnitsService>, IUnitsService
    {
        public UnitsService()
        {
            // Variables are loaded before the handler is built, ahead of any Guid lookup.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();

            this.VariablesHandler = new FullVariablesHandler();
        }

        #region Public Methods
        public double ConvertFromDisplay(Guid id, string value, out NumberParseErrorCode error)
        {
            // An empty Guid means there is no variable, so the text is parsed as a plain double in
            // the current culture. On failure TryParse leaves numberval at 0, so 0 is returned
            // together with InvalidNumberSubstring.
            if (id == Guid.Empty)
            {
                if (double.TryParse(value, out double numberval))
                {
                    error = NumberParseErrorCode.NoError;
                }
                else
                {
                    error = NumberParseErrorCode.InvalidNumberSubstring;
                }
                return numberval;
            }
            return this.ConvertFromDisplay(AppVariablesHelper.VariablesHandler.GetVariable(id), value, out error);
        }
        public double ConvertFromDisplay(IVariableDisplay variable, string value, out NumberParseErrorCode error)
        {
            // Any variable that cannot parse, null included, ends up here and throws.
            if (variable is not IVariableParse variableParse)
            {
                throw new ArgumentNullException(nameof(variable));
            }
            double ret = 0.0;
            // The bool result is ignored, so callers rely on the error code. Parsing follows this
            // instance's preferences.
            variableParse.TryParse(value, this.VariablesHandler.VariablePreferences, null, out ret, out error);
            return ret;
        }
        public string ConvertToDisplay(Guid id, double value, bool removeTrailingZeroes = false, int precision = 0)
        {
            if (id == Guid.Empty)
            {
                // override should exist for items without ID, but just in case we return value with current culture
                if (precision == 0)
                    return value.ToString(CultureInfo.CurrentCulture);

                // Extra digits are cut off, not rounded. For example, 3.14159 with precision 2 in
                // a culture that uses "." gives separator index 1. The fraction length is 7 - 2 =
                // 5, which is more than 2, so Remove(4) yields "3.14". A string without a
                // separator is left as it is.
                var valueString = value.ToString(CultureInfo.CurrentCulture);
                int separatorIndex = valueString.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (separatorIndex > 0 && valueString.Length - (separatorIndex + 1) > precision)
                    valueString = valueString.Remove(separatorIndex + 1 + precision);

                return valueString;
            }
            return this.ConvertToDisplay(AppVariablesHelper.VariablesHandler.GetVariable(id), value, removeTrailingZeroes, precision);
        }
        public string ConvertToDisplay(IVariableDisplay variable, double value, bool removeTrailingZeroes = false, int precision = 0)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            // With no handler or preferences, the literal text "Null" is returned instead of
            // throwing.
            if (VariablesHandler == null || VariablesHandler.VariablePreferences == null)
            {
                return "Null";
            }
            // Precision 0 keeps the variable's own precision settings.
            if (precision == 0)
            {
                return variable.Format(value, this.VariablesHandler.VariablePreferences,
                VariablesHandler.UserOverrides, removeTrailingZeroes, 0, false);
            }

            // A nonzero precision wraps the variable in a temporary override with a
            // DisplayPrecision setting and a DisplayUnits setting of 2. The wrapper is disposed
            // once the string is built.
            VariableOverride varOverride = new VariableOverride();
            varOverride.AddSetting(OverrideSetting.DisplayUnits, new VariablePreferences(), 2);
            varOverride.AddSetting(OverrideSetting.DisplayPrecision, new VariablePreferences(), precision);
            using (VariableWithOverride variable2 = new VariableWithOverride(variable, null, null, varOverride))
            {
                return variable2.Format(value, this.VariablesHandler.VariablePreferences,
                VariablesHandler.UserOverrides, removeTrailingZeroes, 0, false);
            }
        }
        public string GetDisplayUnits(Guid id)
        {
            // No empty-Guid check is made here. If the lookup yields null, the overload below
            // throws ArgumentNullException.
            return this.GetDisplayUnits(AppVariablesHelper.VariablesHandler.GetVariable(id));
        }
        public string GetDisplayUnits(IVariableDisplay variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            if (VariablesHandler == null || VariablesHandler.VariablePreferences == null)
            {
                return "Null";
            }

            return variable.GetCurrentUnits(this.VariablesHandler.VariablePreferences, this.VariablesHandler.UserOverrides);
        }
        public bool TryGetVariablePrecision(Guid id, out int precision)
        {
            precision = 0;
            // Returns false with precision 0 when the variable is not found or has no settings.
            if (!TryGetVariableWithOverride(id, out var variable))
                return false;

            if (variable is not IVariableSettings settings)
                return false;

            // Precision is read with the shared handler's preferences, not this instance's.
            precision = settings.GetPrecision(AppVariablesHelper.VariablesHandler.VariablePreferences, null);
            return true;
        }
        #endregion Public Methods
        #region Properties

        private IVariablesHandler _variablesHandler;
        /// <summary>
        /// Provides preferences and user selected variable overrides for interrogating variables
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return this._variablesHandler;
            }
            set
            {
                // The service unsubscribes from the old handler before replacing it, so it stops
                // reacting to that handler's preference changes.
                if (this._variablesHandler != null)
                {
                    this._variablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
                }
                this._variablesHandler = value;
                if (this._variablesHandler != null)
                {
                    this._variablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
                }
                RaisePropertyChanged("VariablesHandler");
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Setting the handler to null removes the last preference subscription.
            VariablesHandler = null;
        }

        /// <summary>
        /// Returns the variable from the shared handler unchanged; the result is false only when
        /// the lookup gives null.
        /// </summary>
        private bool TryGetVariableWithOverride(Guid id, out IVariableDisplay variableWithOverride)
        { 
            variableWithOverride = AppVariablesHelper.VariablesHandler.GetVariable(id);
            return variableWithOverride != null;
        }

        #endregion Properties
        #region Event Handling
        /// <summary>
        /// Every preference change is surfaced as a "VariablesHandler" change, so listeners can
        /// query the formatted values again.
        /// </summary>
        private void VariablePreferences_PreferenceChanged(object? sender, VariablePreferenceEventArgs e)
        {
            RaisePropertyChanged("VariablesHandler");
        }
        #endregion
    }
}
