/*
 * Top of the value chain: a segment with five numeric parameters, each with units, limits and a
 * raw value, joined in text by four separators.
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
	/// Fifth level; the abstract Value5 supplies the text of the fifth value.
	/// </summary>
	public abstract class SegmentType5 : SegmentType4
	{
		protected double _value5;

		/// <summary>
		/// Here separator2 is taken before the third value group, unlike SegmentType3, but it is
		/// forwarded to the base in the base's order.
		/// </summary>
		protected SegmentType5(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId,
		                       bool adjustableLimits, Guid unitsGuid, double value, double minValue, double maxValue, string separator,
		                       Guid unitsGuid2, double value2, double minValue2, double maxValue2, string separator2, Guid unitsGuid3, double value3, double minValue3,
		                       double maxValue3,
		                       string separator3, Guid unitsGuid4, double value4, double minValue4, double maxValue4, string separator4, Guid unitsGuid5,
		                       double value5, double minValue5, double maxValue5)
			: base(type, name, unitsService, instrumentService, subCommandId, adjustableLimits, unitsGuid, value, minValue, maxValue, separator, unitsGuid2,
			       value2, minValue2, maxValue2, unitsGuid3, value3, minValue3, maxValue3, separator2, unitsGuid4, value4, minValue4, maxValue4, separator3)
		{
			// Separator4 sits between Value4 and Value5 in ToString.
			Separator4 = separator4;
			UnitsGuid5 = unitsGuid5;
			MinValue5 = minValue5;
			MaxValue5 = maxValue5;
			_value5 = value5;
		}

		public abstract string Value5 { get; set; }

		public string Separator4 { get; set; }

		public Guid UnitsGuid5 { get; set; }

		public string Units5
		{
			get
			{
				if (UnitsGuid5 != Guid.Empty)
				{
					return UnitsService.GetDisplayUnits(UnitsGuid5);
				}
				return "";
			}
		}

		public double MinValue5 { get; set; }

		public double MaxValue5 { get; set; }

		public override void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			SegmentType5 seg = o as SegmentType5;
			CommonCheckParameter.ForAsFailure(seg);
			// The base chain copies the first four values, separators one to three and all shared
			// segment state.
			base.CopyFrom(o);
			Separator4 = seg.Separator4;
			UnitsGuid5 = seg.UnitsGuid5;
			MinValue5 = seg.MinValue5;
			MaxValue5 = seg.MaxValue5;
			// Direct field assignment raises no PropertyChanged for Value5.
			_value5 = seg._value5;
		}

		public override string ToString()
		{
			if (_backupString == null)
			{
				// For example, values 1 to 5 with separators '/' and units a to e give 'Name 1 a /
				// 2 b / 3 c / 4 d / 5 e'.
				return base.ToString() + string.Format(" {0} {1} {2}", Separator4, Value5, Units5);
			}
			return _backupString;
		}
	}
}
