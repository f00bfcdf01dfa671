/*
 * Checks, as a data-annotation attribute, that a numeric value lies between bounds read at
 * validation time from two properties of the validated object, or exactly equals a value in a list
 * property of that object. IsValid finds the three properties by reflection and reads the bounds.
 * It then resolves an optional variable guid and parses the value either as a plain double or
 * through that variable, which also formats the bounds and the list for the message. A null return
 * means success, and any other outcome returns a ValidationResult carrying the range message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.VelroLio.Properties;
namespace CalroVex.VelroLio.SupportClasses.Validators {
    /// <summary>
    /// The constructor takes property names rather than values, so one attribute instance can check
    /// ranges that change at runtime. absoluteRange compares the magnitude of the value instead of
    /// its signed value.
    /// </summary>
    public class DynamicRangeInclusionValidator : ValidationAttribute {
        private readonly string _maxPropertyName;
        private readonly string _minPropertyName;
        private readonly string _variableConstant;
        private string _inclusionsPropName;
        private Guid _variableGuid = Guid.Empty;
        private readonly bool _absoluteRange;
        public string Range;
        public DynamicRangeInclusionValidator(string minPropertyName, string maxPropertyName, string inclusionsPropertyName, string variableConstant, bool absoluteRange = false) {
            _minPropertyName = minPropertyName;
            _maxPropertyName = maxPropertyName;
            // A variableConstant that parses as a guid is stored in _variableGuid and the name is
            // replaced, so IsValid falls back to that guid when the replacement name matches no
            // member. Any other text is kept as a member name to look up.
            _variableConstant = Guid.TryParse(variableConstant, out _variableGuid) ? Guid.Empty.ToString() : variableConstant;
            _inclusionsPropName = inclusionsPropertyName;
            _absoluteRange = absoluteRange;
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            var minProperty = validationContext.ObjectType.GetProperty(_minPropertyName);
            var maxProperty = validationContext.ObjectType.GetProperty(_maxPropertyName);
            var inclusionsProperty = validationContext.ObjectType.GetProperty(_inclusionsPropName);
            var variablesHandler = AppVariablesHelper.VariablesHandler;
            if(minProperty == null) {
                return new ValidationResult(string.Format("Unknown property {0}", _minPropertyName));
            }
            if(maxProperty == null) {
                return new ValidationResult(string.Format("Unknown property {0}", _maxPropertyName));
            }
            if(inclusionsProperty == null) {
                return new ValidationResult(string.Format("Unknown property {0}", _inclusionsPropName));
            }
            if(variablesHandler == null && _variableGuid != Guid.Empty) {
                return new ValidationResult("No Variable Handler found");
            }
            if(_variableConstant == null && _variableGuid != Guid.Empty) {
                return new ValidationResult(string.Format("Unknown property {0}", @"_variableConstant"));
            }
            // Both bound properties must hold non-null values whose text double.Parse accepts in
            // the current culture, or an exception escapes instead of a ValidationResult. The
            // inclusions property must return a List<double>.
            var min = double.Parse(minProperty.GetValue(validationContext.ObjectInstance, null).ToString());
            var max = double.Parse(maxProperty.GetValue(validationContext.ObjectInstance, null).ToString());
            var inclusions = (List<double>)inclusionsProperty.GetValue(validationContext.ObjectInstance, null);
            // An infinite lower or upper bound turns the whole check off, even when the other
            // bound is finite: min = -∞ with max = 10 accepts 50.
            if(double.IsNegativeInfinity(min) || double.IsPositiveInfinity(max)) {
                return null;
            }
            Guid variableGuid = _variableGuid;
            double doubleValue = 0;
            string minValue = "";
            string maxValue = "";
            List<string> inclusionStringValues = new();
            // The name is tried first as a property of the validated object returning a Guid, then
            // as a static field on VariableConstants, then on ThermalVariableConstants. If none
            // match, any guid passed to the constructor is kept; if that is empty, plain parsing is used.
            if(_variableConstant != null) {
                var variableConstantPropertyInfo = validationContext.ObjectType.GetProperty(_variableConstant);
                if(variableConstantPropertyInfo != null) {
                    variableGuid = (Guid)variableConstantPropertyInfo.GetValue(validationContext.ObjectInstance, null);
                } else {
                    var variableConstantFieldInfo = typeof(VariableConstants).GetField(_variableConstant);
                    variableConstantFieldInfo ??= typeof(ThermalVariableConstants).GetField(_variableConstant);
                    if(variableConstantFieldInfo != null) {
                        variableGuid = (Guid)variableConstantFieldInfo.GetValue(null);
                    }
                }
            }
            // Without a variable, the value is parsed as a plain double. Text that does not parse
            // passes here, and the bounds are shown with default number formatting.
            if(variableGuid == Guid.Empty) {
                if(value is string) {
                    if(!double.TryParse((string)value, out doubleValue))
                        // assuming another validation has handled this
                    {
                        return null;
                    }
                } else if(!double.TryParse(value.ToString(), out doubleValue)) {
                    return null;
                }
                minValue = min.ToString();
                maxValue = max.ToString();
            } else {
                if(variablesHandler == null) {
                    return new ValidationResult("No Variable Handler found");
                }
                var variable = variablesHandler.GetVariable(variableGuid);
                // Through a variable, the input is parsed with the user's variable preferences,
                // and the bounds and every inclusion are formatted in the same units. If the
                // variable does not implement IVariableParse, doubleValue stays 0 and the message
                // bounds stay empty, so 0 is what gets range checked.
                if(variable is IVariableParse variableParse && variablesHandler != null) {
                    NumberParseErrorCode errorCode;
                    if(variablesHandler == null) {
                        return new ValidationResult(string.Format("Cannot get {0}", @"VariablesHandler"));
                    }
                    variableParse.TryParse(value?.ToString(), variablesHandler.VariablePreferences, null, out doubleValue, out errorCode);
                    minValue = variable.Format(min, variablesHandler.VariablePreferences, variablesHandler.UserOverrides);
                    maxValue = variable.Format(max, variablesHandler.VariablePreferences, variablesHandler.UserOverrides);
                    foreach(var inclusion in inclusions) {
                        inclusionStringValues.Add(variable.Format(inclusion, variablesHandler.VariablePreferences, variablesHandler.UserOverrides));
                    }
                    variable.GetCurrentUnits(variablesHandler.VariablePreferences, null);
                }
            }
            // Error message logic
            string errorMessage;
            // Formatted inclusion text is used when the variable branch produced it. Otherwise
            // each inclusion's default ToString is used, so inclusions [0, 5] with plain parsing
            // give "0, 5". IndexOf returns the first match, which has the same text for duplicate
            // values.
            if(inclusions.Count > 0) {
                StringBuilder sb = new StringBuilder();
                foreach(var inclusion in inclusions) {
                    if(inclusionStringValues.Count > inclusions.IndexOf(inclusion)) {
                        sb.Append(inclusionStringValues[inclusions.IndexOf(inclusion)] + ", ");
                    } else {
                        sb.Append(inclusion.ToString() + ", ");
                    }
                }
                // Drops the trailing ", " left by the loop; at least one entry exists because the
                // list is non-empty here.
                sb.Remove(sb.Length - 2, 2);
                errorMessage = string.Format(CommonStrings.RangeErrorInclusion, minValue, maxValue, sb.ToString());
            } else {
                errorMessage = string.Format(CommonStrings.RangeError, minValue, maxValue);
            }
            // Termination logic
            if(_absoluteRange) {
                // With absoluteRange the magnitude is tested, so min 2 and max 5 accept -3 because
                // |-3| = 3. An exact match in the inclusions list passes whether or not it is in
                // range.
                if((Math.Abs(doubleValue) >= min && Math.Abs(doubleValue) <= max) || inclusions.Contains(doubleValue)) {
                    return null;
                }
            } else {
                if((!double.IsNaN(doubleValue) && doubleValue >= min && doubleValue <= max) || inclusions.Contains(doubleValue)) {
                    return null;
                }
            }
            errorMessage ??= @"Unknown error";
            return new ValidationResult(errorMessage);
        }
    }
}
