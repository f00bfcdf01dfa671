using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    /// <summary>
    /// Binds a numeric scalar as a validated value. A value set on the property is written to
    /// the scalar, and a change made to the scalar elsewhere is read back. With limit pools the
    /// range comes from the first pool holding a limit for the scalar's range id, or for
    /// OverridenRangeId while that is set.
    /// </summary>
    public class ValidatableScalarProperty : ValidatableVariableProperty, IValidatableScalarProperty
    {
        private readonly SuperValue _superValue;
        private readonly int _index = -1;
        private Guid _overridenRangeId = Guid.Empty;
        private bool _updating;

        public ValidatableScalarProperty(Scalar scalar, List<ILimitsPool> limits)
            : base(0, 0, scalar.GetNumericValue(), scalar.VariableId)
        {
            _superValue = scalar;
            Limits = limits;
            ApplyLimits();
            Attach();
        }

        /// <summary>
        /// Wraps the element at index of a list scalar.
        /// </summary>
        public ValidatableScalarProperty(Scalar scalar, int index, List<ILimitsPool> limits)
            : base(0, 0, scalar.GetDouble(index), scalar.VariableId)
        {
            _superValue = scalar;
            _index = index;
            Limits = limits;
            ApplyLimits();
            Attach();
        }

        public ValidatableScalarProperty(SuperValue value, double min, double max, int precision)
            : base(min, max, value.GetNumericValue(), (value as Scalar)?.VariableId ?? Guid.Empty, false, precision)
        {
            _superValue = value;
            Attach();
        }

        public Scalar ScalarReference
        {
            get { return _superValue as Scalar; }
        }

        public List<ILimitsPool> Limits { get; private set; }

        public int ValueAsInt
        {
            get { return (int)DoubleValue; }
            set { DoubleValue = value; }
        }

        /// <summary>
        /// Guid.Empty goes back to the scalar's own range id.
        /// </summary>
        public Guid OverridenRangeId
        {
            get { return _overridenRangeId; }
            set
            {
                if (_overridenRangeId == value)
                {
                    return;
                }
                _overridenRangeId = value;
                ApplyLimits();
                RaisePropertyChanged("OverridenRangeId");
            }
        }

        private void Attach()
        {
            _superValue.SuperValueChanged += OnSuperValueChanged;
            PropertyChanged += OnOwnPropertyChanged;
        }

        private void ApplyLimits()
        {
            if (Limits == null || ScalarReference == null)
            {
                return;
            }
            var rangeId = _overridenRangeId != Guid.Empty ? _overridenRangeId : ScalarReference.RangeId;
            foreach (var pool in Limits)
            {
                if (pool != null && pool.HasLimit(rangeId))
                {
                    // A side whose error flag is off (NaN) is open, as the range validator reads an infinite bound.
                    var range = pool.GetRange(rangeId, out _);
                    MinValue = double.IsNaN(range.Min) ? double.NegativeInfinity : range.Min;
                    MaxValue = double.IsNaN(range.Max) ? double.PositiveInfinity : range.Max;
                    return;
                }
            }
        }

        private void OnOwnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_updating || (e.PropertyName != "Value" && e.PropertyName != "DoubleValue"))
            {
                return;
            }
            if (ScalarValue.Equals(_value))
            {
                return;
            }
            _updating = true;
            try
            {
                if (_index < 0)
                {
                    _superValue.SetValue(_value);
                }
                else
                {
                    _superValue.SetValue(_index, _value);
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private double ScalarValue
        {
            get { return _index < 0 ? _superValue.GetNumericValue() : _superValue.GetDouble(_index); }
        }

        private void OnSuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // A list element follows only changes to its own index that leave it in the list.
            if (_updating || (_index >= 0 && (e.Index != _index || _index >= _superValue.Count)))
            {
                return;
            }
            _updating = true;
            try
            {
                DoubleValue = ScalarValue;
            }
            finally
            {
                _updating = false;
            }
        }

        public override object Clone()
        {
            ValidatableScalarProperty cloneObject;
            if (Limits != null && ScalarReference != null)
            {
                cloneObject = _index < 0
                    ? new ValidatableScalarProperty(ScalarReference, Limits)
                    : new ValidatableScalarProperty(ScalarReference, _index, Limits);
            }
            else
            {
                cloneObject = new ValidatableScalarProperty(_superValue, MinValue, MaxValue, Precision);
            }
            cloneObject.CopyFrom(this);
            return cloneObject;
        }

        public override void Dispose()
        {
            _superValue.SuperValueChanged -= OnSuperValueChanged;
            PropertyChanged -= OnOwnPropertyChanged;
            base.Dispose();
        }
    }
}
