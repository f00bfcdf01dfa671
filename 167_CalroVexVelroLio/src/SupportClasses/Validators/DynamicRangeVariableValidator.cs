/*
 * Range-checks a numeric value against bounds read by reflection from two properties of the
 * validated object. Messages come from a resource table and are filled with formatted bounds and
 * the variable's current unit. Besides the range test, it can reject any value listed in a list
 * property and can accept one extra value, read from an exclusion property, that lies outside the
 * range. Three further attributes reuse or mirror it: two run the base check only while an enable
 * flag property is true, the flow one then also caps a total against a maximum, and the gas one
 * requires a companion compatibility flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using CalroVex.VelroLio.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using System.Reflection;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
namespace CalroVex.VelroLio.SupportClasses.Validators {
    public class DynamicRangeVariableValidator : ValidationAttribute {
        private readonly string _maxPropertyName;
        private readonly string _minPropertyName;
        private readonly string _variableConstant;
        private string _exclusionPropertyName;
        /// <summary>
        /// Created on first use, then cached on this attribute instance for later calls.
        /// </summary>
        private ResourceManager _resourceManager;
        /// <summary>
        /// Names a List&lt;double&gt; property of the validated object whose values are rejected.
        /// </summary>
        private string _dynamicIndexValue;
        private Guid _variableGuid = Guid.Empty;
        private readonly bool _absoluteRange;
        // Set from the constructor; no check in this class reads it.
        private readonly bool _restrictGrayedRange;
        public string Range;
        /// <summary>
        /// The overloads chain into the seven-argument constructor. Only that one accepts an
        /// exclusion property name, and only it and this first overload accept a dynamic index
        /// property.
        /// </summary>
        public DynamicRangeVariableValidator(string minPropertyName, string maxPropertyName, string variableConstant, string dynamicIndexValue) : this(minPropertyName, maxPropertyName, null, variableConstant, dynamicIndexValue, false) { }
        public DynamicRangeVariableValidator(string minPropertyName, string maxPropertyName, string variableConstant, bool absoluteRange = false, bool restrictGrayedRange = true) : this(minPropertyName, maxPropertyName, null, variableConstant, null, absoluteRange, restrictGrayedRange) { }
        /// <summary>
        /// With no variable constant, the value is parsed as a plain double.
        /// </summary>
        public DynamicRangeVariableValidator(string minPropertyName, string maxPropertyName, bool absoluteRange = false) : this(minPropertyName, maxPropertyName, null, null, null, absoluteRange) { }
        public DynamicRangeVariableValidator(string minPropertyName, string maxPropertyName, string exclusionPropertyName, string variableConstant, string dynamicIndexValue, bool absoluteRange = false, bool restrictGrayedRange = true) {
            _minPropertyName = minPropertyName;
            _maxPropertyName = maxPropertyName;
            _variableConstant = Guid.TryParse(variableConstant, out _variableGuid) ? Guid.Empty.ToString() : variableConstant;
            _exclusionPropertyName = exclusionPropertyName;
            _absoluteRange = absoluteRange;
            _dynamicIndexValue = dynamicIndexValue;
            _restrictGrayedRange = restrictGrayedRange;
        }
        /// <summary>
        /// Whether the validated text must be a number of the variable. When false, text the
        /// variable's parser rejects passes instead of being range checked.
        /// </summary>
        public bool Numeric { get; set; } = true;
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            var minProperty = validationContext.ObjectType.GetProperty(_minPropertyName);
            var maxProperty = validationContext.ObjectType.GetProperty(_maxPropertyName);
            PropertyInfo exclusionValueProperty = null;
            var variablesHandler = AppVariablesHelper.VariablesHandler;
            if(minProperty == null) {
                return new ValidationResult(string.Format("Unknown property {0}", _minPropertyName));
            }
            if(maxProperty == null) {
                return new ValidationResult(string.Format("Unknown property {0}", _maxPropertyName));
            }
            if(variablesHandler == null && _variableGuid != Guid.Empty) {
                return new ValidationResult("No Variable Handler found");
            }
            if(_variableConstant == null && _variableGuid != Guid.Empty) {
                return new ValidationResult(string.Format("Unknown property {0}", @"_variableConstant"));
            }
            // Filling in the default writes to the attribute itself, so the first call fixes the
            // resource name for every later call on this instance. An ErrorMessageResourceName
            // that was set explicitly is left as given.
            if(ErrorMessageResourceName == null) {
                ErrorMessageResourceName = _absoluteRange ? "AbsoluteRangeErrorUnits" : "RangeErrorUnits";
            }
            // Bound properties must hold non-null values whose text double.Parse accepts. An
            // infinite lower or upper bound skips every check below, including the dynamic index
            // list.
            var min = double.Parse(minProperty.GetValue(validationContext.ObjectInstance, null).ToString());
            var max = double.Parse(maxProperty.GetValue(validationContext.ObjectInstance, null).ToString());
            if(double.IsNegativeInfinity(min) || double.IsPositiveInfinity(max)) {
                return null;
            }
            Guid variableGuid = _variableGuid;
            double doubleValue = 0;
            string minValue = "";
            string maxValue = "";
            string unit = "";
            // The variable guid is resolved in this order: a Guid property of the validated object
            // with that name, then a static field of VariableConstants, then one of
            // ThermalVariableConstants. With no match, the constructor's guid, possibly empty,
            // stays.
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
            // Plain parsing lets unparseable text pass, leaves the unit empty and shows the bounds
            // with default number formatting.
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
                var variable = AppVariablesHelper.VariablesHandler.GetVariable(variableGuid);
                if(variable is IVariableParse variableParse && variablesHandler != null) {
                    NumberParseErrorCode errorCode;
                    if(variablesHandler == null) {
                        return new ValidationResult(string.Format("Cannot get {0}", @"VariablesHandler"));
                    }
                    // In this branch value must be a string or null, because it is cast directly.
                    // The parse error code is consulted only when Numeric is false; otherwise
                    // whatever TryParse put in doubleValue is range checked.
                    variableParse.TryParse((string)value, variablesHandler.VariablePreferences, null, out doubleValue, out errorCode);
                    if(!Numeric && errorCode != NumberParseErrorCode.None) {
                        return null;
                    }
                    minValue = variable.Format(min, variablesHandler.VariablePreferences, variablesHandler.UserOverrides);
                    maxValue = variable.Format(max, variablesHandler.VariablePreferences, variablesHandler.UserOverrides);
                    // Bounds and unit are formatted with the variable's preferences and user
                    // overrides. A variable that does not implement IVariableParse leaves
                    // doubleValue at 0 and all three texts empty.
                    unit = variable.GetCurrentUnits(variablesHandler.VariablePreferences, null);
                }
            }
            string specificErrorMessage = "";
            string generalErrorMessage = "";
            // A qualified resource name is cut to its last segment, so
            // "CommonStrings.RangeErrorUnits" becomes "RangeErrorUnits" before the key lookup.
            if(ErrorMessageResourceName.Contains(".")) {
                var typeNameIndex = ErrorMessageResourceName.LastIndexOf('.');
                generalErrorMessage = ErrorMessageResourceName.Substring(typeNameIndex + 1);
            } else {
                generalErrorMessage = ErrorMessageResourceName;
            }
            // If creating the manager throws, the message stays "Unknown error" and the resource
            // lookup below is skipped.
            if(_resourceManager == null) {
                try {
                    var assembly = GetType().Assembly;
                    _resourceManager = new ResourceManager("CalroVex.Common.VelroLio.Properties.CommonStrings", assembly);
                } catch(Exception) {
                    specificErrorMessage = "Unknown error";
                }
            }
            if(specificErrorMessage != "Unknown error") {
                specificErrorMessage = _resourceManager.GetString(generalErrorMessage);
                // The resource text receives min, max and unit as format arguments 0, 1 and 2.
                specificErrorMessage = string.Format(specificErrorMessage, minValue, maxValue, unit);
            }
            // Values equal to any entry of the dynamic index list are rejected before the range
            // test, so they fail even inside the range. The comparison is exact double equality.
            if(_dynamicIndexValue != null) {
                var dynamicIndexProperty = validationContext.ObjectType.GetProperty(_dynamicIndexValue);
                if(dynamicIndexProperty != null) {
                    List<double> dynamicIndexes = (List<double>)dynamicIndexProperty.GetValue(validationContext.ObjectInstance, null);
                    foreach(var index in dynamicIndexes) {
                        if(doubleValue == index) {
                            return new ValidationResult(_resourceManager.GetString("DynamicIndexErrorMessage"));
                        }
                    }
                }
            }
            // With absoluteRange the magnitude is tested: min 2 and max 5 accept -3 but reject 6
            // and -6.
            if(_absoluteRange) {
                if(Math.Abs(doubleValue) >= min && Math.Abs(doubleValue) <= max) {
                    return null;
                }
            } else {
                if(!double.IsNaN(doubleValue) && doubleValue >= min && doubleValue <= max) {
                    return null;
                }
            }
            // The exclusion value is a second way to pass and is checked only after the range test
            // fails: with range 1 to 10 and exclusion 0, an input of 0 passes. The property must
            // return a boxed double, or the unboxing cast throws.
            if(_exclusionPropertyName != null) {
                exclusionValueProperty = validationContext.ObjectType.GetProperty(_exclusionPropertyName);
                if(exclusionValueProperty != null) {
                    object var = exclusionValueProperty.GetValue(validationContext.ObjectInstance, null);
                    if(doubleValue == (double)var) {
                        return null;
                    }
                }
            }
            specificErrorMessage ??= @"Unknown error";
            return new ValidationResult(specificErrorMessage);
        }
    }
    /// <summary>
    /// Passes without any check while the enable flag property is false. Otherwise a failing base
    /// range result is returned as is, and only a value in range is then tested against the total
    /// limit.
    /// </summary>
    public class HPTGABlendingFlowValidator : DynamicRangeVariableValidator {
        private readonly string _totalPropertyName;
        private readonly string _maxTotalPropertyName;
        private readonly string _enablePropertyName;
        /// <summary>
        /// Both constructors reach the base overload that takes a variable constant, with
        /// absoluteRange false. The second passes no constant, so values are parsed as plain
        /// doubles.
        /// </summary>
        public HPTGABlendingFlowValidator(string minPropertyName, string maxPropertyName, string variableConstant, string totalPropertyName, string maxTotalPropertyName, string enablePropertyName) : base(minPropertyName, maxPropertyName, variableConstant, false) {
            _totalPropertyName = totalPropertyName;
            _enablePropertyName = enablePropertyName;
            _maxTotalPropertyName = maxTotalPropertyName;
        }
        public HPTGABlendingFlowValidator(string minPropertyName, string maxPropertyName, string totalPropertyName, string maxTotalPropertyName, string enablePropertyName) : base(minPropertyName, maxPropertyName, null, false) {
            _totalPropertyName = totalPropertyName;
            _enablePropertyName = enablePropertyName;
            _maxTotalPropertyName = maxTotalPropertyName;
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            // The enable property must exist and return a bool, or the reflection call or the cast
            // throws.
            var enabled = (bool)validationContext.ObjectType.GetProperty(_enablePropertyName).GetValue(validationContext.ObjectInstance, null);
            if(!enabled) {
                return null;
            }
            var baseResult = base.IsValid(value, validationContext);
            if(baseResult != null) {
                return baseResult;
            }
            var maxTotalFlow = validationContext.ObjectType.GetProperty(_maxTotalPropertyName);
            var totalFlow = validationContext.ObjectType.GetProperty(_totalPropertyName);
            var max = double.Parse(maxTotalFlow.GetValue(validationContext.ObjectInstance, null).ToString());
            var total = double.Parse(totalFlow.GetValue(validationContext.ObjectInstance, null).ToString());
            // Both flow properties are read fresh from the object. A total equal to the maximum
            // passes, so a total of 120 against a max of 100 fails while 100 passes.
            return total > max ? new ValidationResult($"total flow is greater than {max}mL/min") : null;
        }
    }
    /// <summary>
    /// Only gates the base range check on the enable flag property, passing without a check while
    /// the flag is false.
    /// </summary>
    public class HPTGABlendingRateValidator : DynamicRangeVariableValidator {
        private readonly string _enablePropertyName;
        public HPTGABlendingRateValidator(string minPropertyName, string maxPropertyName, string variableConstant, string enablePropertyName) : base(minPropertyName, maxPropertyName, variableConstant, false) {
            _enablePropertyName = enablePropertyName;
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            var enabled = (bool)validationContext.ObjectType.GetProperty(_enablePropertyName).GetValue(validationContext.ObjectInstance, null);
            if(!enabled) {
                return null;
            }
            var baseResult = base.IsValid(value, validationContext);
            return baseResult;
        }
    }
    /// <summary>
    /// Checks a bool property: false passes, and true needs the named companion bool property to be
    /// true, or the incompatible-gases message is returned.
    /// </summary>
    public class HPTGAGasEnableValidator : ValidationAttribute {
        private readonly string _compatiblePropertyName;
        public HPTGAGasEnableValidator(string compatiblePropertyName) {
            _compatiblePropertyName = compatiblePropertyName;
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            // value must be a boxed bool; null or any other type makes the cast throw.
            var valueProperty = (bool)value;
            if(!valueProperty) {
                return null;
            }
            var compatibileProperty = (bool)validationContext.ObjectType.GetProperty(_compatiblePropertyName).GetValue(validationContext.ObjectInstance, null);
            if(compatibileProperty) {
                return null;
            }
            return new ValidationResult(Resources.IncompatibleGases);
        }
    }
}
