/*
 * Abstract segment holding one numeric parameter: a raw double with min and max limits, a units id
 * and the last formatted input text, while derived types supply the Value string. ToString renders
 * name, value and units, and CopyFrom extends the base copy with these fields.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CommonCheckParameter = CalroVex.CommonComponents.General.CheckParameter;
namespace CalroVex.MercuryCommonTestService.Model
{
	/// <summary>
	/// First level of a chain in which each subclass adds another value, separator and units.
	/// </summary>
	public abstract class SegmentType1 : Segment
	{
		protected Guid _unitsGuid;
		protected double _value;
		protected string _lastInput = "";
		private bool _formatValue = true;
		private double _minValue;

		protected SegmentType1(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId,
		                       bool adjustableLimits, Guid unitsGuid, double value, double minValue, double maxValue)
			: base(type, name, unitsService, unitsGuid, instrumentService, subCommandId, adjustableLimits)
		{
			_value = value;
			// Required call to set the fields to the right units
			UnitsGuid = unitsGuid;
			MinValue = minValue;
			MaxValue = maxValue;
			// Value is abstract, so the derived getter runs here, after _value, units and limits
			// are set.
			_lastInput = Value;
		}

		/// <summary>
		/// Sets the raw double without going through the Value setter, then refreshes the Value and
		/// AsString bindings.
		/// </summary>
		public void SetBackingDouble1(double value)
		{
			_value = value;
			RaisePropertyChanged(() => Value);
			RaisePropertyChanged(() => AsString);
		}

		public abstract string Value { get; set; }

		public bool FormatValue
		{
			get { return _formatValue; }
			set
			{
				_formatValue = value;
				RaisePropertyChanged(() => FormatValue);
				RaisePropertyChanged(() => Value);
				if (_formatValue)
				{
					// Turning formatting on resets the last input to the freshly formatted text.
					_lastInput = Value;
				}
			}
		}

		public virtual bool ValueAsBool { get; set; }

		public double MinValue
		{
			get { return _minValue; }
			set { _minValue = value; }
		}

		public double MaxValue { get; set; }

		public string Units
		{
			get
			{
				if (UnitsGuid != Guid.Empty)
				{
					return UnitsService.GetDisplayUnits(UnitsGuid);
				}
				return "";
			}
		}

		public double DoubleValue
		{
			get { return _value; }
		}

		public override string ToString()
		{
			if (_backupString == null)
			{
				return string.Format("{0} {1} {2}", Name, Value, Units);
			}
			return _backupString;
		}

		public override void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			SegmentType1 seg = o as SegmentType1;
			CommonCheckParameter.ForAsFailure(seg);
			base.CopyFrom(o);
			UnitsGuid = seg.UnitsGuid;
			MinValue = seg.MinValue;
			MaxValue = seg.MaxValue;
			// FormatValue and _lastInput are not copied.
			_value = seg._value;
		}
	}
}
