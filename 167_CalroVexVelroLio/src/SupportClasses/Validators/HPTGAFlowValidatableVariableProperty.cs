using System;
using System.Collections.Generic;

namespace CalroVex.VelroLio.SupportClasses.Validators {
    /// <summary>
    /// One blending gas flow tied to a variable. While Enabled, its value is range checked and the
    /// sum of its own flow and the enabled flows of its linked properties must not exceed
    /// MaxTotalValue.
    /// </summary>
    public class HPTGAFlowValidatableVariableProperty : ValidatableVariableProperty, IHPTGAFlowValidatableVariableProperty {
        private readonly List<IHPTGAFlowValidatableVariableProperty> _references = new List<IHPTGAFlowValidatableVariableProperty>();
        private readonly double _maxTotalValue;
        private bool _enabled;

        public HPTGAFlowValidatableVariableProperty(double min, double max, double value, Guid variable, bool enabled, double maxTotalValue, bool truncate = false)
            : base(min, max, value, variable, truncate) {
            _enabled = enabled;
            _maxTotalValue = maxTotalValue;
        }

        [HPTGABlendingFlowValidator("MinValue", "MaxValue", "VariableGuid", "TotalValue", "MaxTotalValue", "Enabled")]
        public override string Value {
            get { return base.Value; }
            set {
                base.Value = value;
                // The linked flows share the total, so their error state follows this value too.
                foreach(var reference in _references) {
                    reference.ReValidate();
                }
            }
        }

        public bool Enabled {
            get { return _enabled; }
            set {
                if(_enabled == value) {
                    return;
                }
                _enabled = value;
                RaisePropertyChanged("Enabled");
                ReValidate();
                foreach(var reference in _references) {
                    reference.ReValidate();
                }
            }
        }

        /// <summary>
        /// This flow plus the flows of the linked properties that are enabled.
        /// </summary>
        public double TotalValue {
            get {
                var total = DoubleValue;
                foreach(var reference in _references) {
                    if(reference.Enabled) {
                        total += reference.DoubleValue;
                    }
                }
                return total;
            }
        }

        public double MaxTotalValue {
            get { return _maxTotalValue; }
        }

        /// <summary>
        /// Links the property the reference holds now; a null reference is not linked.
        /// </summary>
        public void AddReferenceProperty(ref IHPTGAFlowValidatableVariableProperty property) {
            if(property != null && !_references.Contains(property)) {
                _references.Add(property);
            }
        }

        public void ClearReferences() {
            _references.Clear();
        }

        /// <summary>
        /// The clone has no linked properties; the owner links the clones again.
        /// </summary>
        public override object Clone() {
            var cloneObject = new HPTGAFlowValidatableVariableProperty(MinValue, MaxValue, DoubleValue, VariableGuid, Enabled, MaxTotalValue, Truncate);
            cloneObject.CopyFrom(this);
            return cloneObject;
        }
    }
}
