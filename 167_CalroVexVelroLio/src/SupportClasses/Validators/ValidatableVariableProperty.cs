using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.VelroLio.SupportClasses.Validators {
    /// <summary>
    /// A ValidatableProperty tied to a variable: the value is held in the variable's base units and
    /// shown and entered in the user's units of it. Without a variable (Guid.Empty) it behaves as
    /// a plain ValidatableProperty.
    /// </summary>
    public class ValidatableVariableProperty : ValidatableProperty, IValidatableVariableProperty {
        public ValidatableVariableProperty(double min, double max, double value, Guid variable, bool truncate = false, int precision = -1, bool isCritical = true)
            : base(min, max, value, precision) {
            VariableGuid = variable;
            Truncate = truncate;
            IsCritical = isCritical;
            _lastInput = Value;
        }

        public Guid VariableGuid { get; }

        /// <summary>
        /// Set from the constructor; false marks a setting whose errors are not critical.
        /// </summary>
        public bool IsCritical { get; }

        /// <summary>
        /// When set, extra decimals of the entered text are cut at Precision before parsing.
        /// </summary>
        public bool Truncate { get; set; }

        public IVariablesHandler VariablesHandler {
            get { return AppVariablesHelper.VariablesHandler; }
        }

        public IVariableDisplay Variable {
            get { return VariableGuid == Guid.Empty ? null : VariablesHandler.GetVariable(VariableGuid); }
        }

        public string Units {
            get {
                var variable = Variable;
                return variable == null ? string.Empty : variable.GetCurrentUnits(VariablesHandler.VariablePreferences, null);
            }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "VariableGuid", ErrorMessageResourceName = "RangeErrorUnits")]
        public override string Value {
            get {
                var variable = Variable;
                if(!FormatValue || variable == null) {
                    return base.Value;
                }
                return variable.Format(_value, VariablesHandler.VariablePreferences, VariablesHandler.UserOverrides);
            }
            set {
                var parse = Variable as IVariableParse;
                if(parse == null) {
                    base.Value = value;
                    return;
                }
                _lastInput = value;
                var text = Truncate && Precision != -1 ? TruncateStringValue(value, Precision) : value;
                if(parse.TryParse(text, VariablesHandler.VariablePreferences, (VariableOverride)null, out double newValue, out NumberParseErrorCode errorCode)
                   && errorCode == NumberParseErrorCode.None) {
                    SetProperty(ref _value, newValue);
                    return;
                }
                ErrorsContainer.SetErrors("Value", new List<string> { Resources.InvalidCharInput });
                RaisePropertyChanged("Value");
            }
        }

        public override object Clone() {
            var cloneObject = new ValidatableVariableProperty(MinValue, MaxValue, DoubleValue, VariableGuid, Truncate, Precision, IsCritical);
            cloneObject.CopyFrom(this);
            return cloneObject;
        }
    }
}
