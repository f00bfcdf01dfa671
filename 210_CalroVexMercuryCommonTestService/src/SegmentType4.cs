/*
 * Extends the three-value segment with a fourth parameter: units, limits, a raw value and a third
 * separator placed before it in text.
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
	/// Fourth level; the raw number lives in _value4 and the abstract Value4 provides its text.
	/// </summary>
	public abstract class SegmentType4 : SegmentType3
	{
		protected double _value4;

		/// <summary>
		/// Separator3 is the last parameter and precedes the fourth value in ToString.
		/// </summary>
		protected SegmentType4(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId,
		                       bool adjustableLimits, Guid unitsGuid, double value, double minValue, double maxValue, string separator,
		                       Guid unitsGuid2, double value2, double minValue2, double maxValue2, Guid unitsGuid3, double value3, double minValue3, double maxValue3,
		                       string separator2, Guid unitsGuid4, double value4, double minValue4, double maxValue4, string separator3)
			: base(type, name, unitsService, instrumentService, subCommandId, adjustableLimits, unitsGuid, value, minValue, maxValue, separator, unitsGuid2,
			       value2, minValue2, maxValue2, unitsGuid3, value3, minValue3, maxValue3, separator2)
		{
			Separator3 = separator3;
			UnitsGuid4 = unitsGuid4;
			MinValue4 = minValue4;
			MaxValue4 = maxValue4;
			_value4 = value4;
		}

		public abstract string Value4 { get; set; }

		public string Separator3 { get; set; }

		public Guid UnitsGuid4 { get; set; }

		public string Units4
		{
			get
			{
				if (UnitsGuid4 != Guid.Empty)
				{
					// An empty UnitsGuid4 yields an empty string without calling the units
					// service.
					return UnitsService.GetDisplayUnits(UnitsGuid4);
				}
				return "";
			}
		}

		public double MinValue4 { get; set; }

		public double MaxValue4 { get; set; }

		public override void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			SegmentType4 seg = o as SegmentType4;
			CommonCheckParameter.ForAsFailure(seg);
			// The base chain copies the first three values and checks the source against each
			// level's type.
			base.CopyFrom(o);
			Separator3 = seg.Separator3;
			UnitsGuid4 = seg.UnitsGuid4;
			MinValue4 = seg.MinValue4;
			MaxValue4 = seg.MaxValue4;
			// The raw field is assigned directly, so no PropertyChanged is raised for Value4.
			_value4 = seg._value4;
		}

		public override string ToString()
		{
			if (_backupString == null)
			{
				// Each level adds ' separator value units', so this text has four value groups
				// after the name.
				return base.ToString() + string.Format(" {0} {1} {2}", Separator3, Value4, Units4);
			}
			return _backupString;
		}
	}
}
