/*
 * Adds a second numeric parameter with its own units, limits and raw value, joined to the first in
 * text by a separator.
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
	/// Each level validates and copies its own fields after base.CopyFrom, and ToString appends to
	/// the base text.
	/// </summary>
	public abstract class SegmentType2 : SegmentType1
	{
		protected double _value2;

		protected SegmentType2(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId,
		                       bool adjustableLimits, Guid unitsGuid, double value, double minValue, double maxValue, string separator,
		                       Guid unitsGuid2, double value2, double minValue2, double maxValue2)
			: base(type, name, unitsService, instrumentService, subCommandId, adjustableLimits, unitsGuid, value, minValue, maxValue)

		{
			Separator = separator;
			UnitsGuid2 = unitsGuid2;
			MinValue2 = minValue2;
			MaxValue2 = maxValue2;
			// _value2 is still 0 while the base constructor reads Value.
			_value2 = value2;
		}

		public string Separator { get; set; }

		public Guid UnitsGuid2 { get; set; }

		/// <summary>
		/// Updates the raw second value directly and refreshes Value2 and AsString.
		/// </summary>
		public void SetBackingDouble2(double value)
		{
			_value2 = value;
			RaisePropertyChanged(() => Value2);
			RaisePropertyChanged(() => AsString);
		}

		public string Units2
		{
			get
			{
				if (UnitsGuid2 != Guid.Empty)
				{
					return UnitsService.GetDisplayUnits(UnitsGuid2);
				}
				return "";
			}
		}

		public double MinValue2 { get; set; }

		public double MaxValue2 { get; set; }

		public double DoubleValue2
		{
			get { return _value2; }
		}

		public override void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			SegmentType2 seg = o as SegmentType2;
			CommonCheckParameter.ForAsFailure(seg);
			// base.CopyFrom repeats the null and type checks for SegmentType1 and Segment before
			// these fields are copied.
			base.CopyFrom(o);
			Separator = seg.Separator;
			UnitsGuid2 = seg.UnitsGuid2;
			MinValue2 = seg.MinValue2;
			MaxValue2 = seg.MaxValue2;
			_value2 = seg._value2;
		}

		public abstract string Value2 { get; set; }

		public override string ToString()
		{
			if (_backupString == null)
			{
				// With Separator 'to' and units a and b this gives 'Name 20 a to 80 b'; empty
				// units leave a trailing space.
				return base.ToString() + string.Format(" {0} {1} {2}", Separator, Value2, Units2);
			}
			return _backupString;
		}
	}
}
