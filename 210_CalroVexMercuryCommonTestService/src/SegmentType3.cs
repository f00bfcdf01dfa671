/*
 * Adds a third numeric parameter to the two-value segment, with its own units, limits and raw
 * value and a second separator.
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
	/// Third level of the value chain; Separator2 sits between the second and third values in text.
	/// </summary>
	public abstract class SegmentType3 : SegmentType2
	{
		protected double _value3;

		/// <summary>
		/// Separator2 comes last in the parameter list, although it is shown before the third
		/// value.
		/// </summary>
		protected SegmentType3(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId,
		                       bool adjustableLimits, Guid unitsGuid, double value, double minValue, double maxValue, string separator, Guid unitsGuid2,
		                       double value2, double minValue2, double maxValue2, Guid unitsGuid3, double value3, double minValue3, double maxValue3,
		                       string separator2)
			: base(type, name, unitsService, instrumentService, subCommandId, adjustableLimits, unitsGuid, value, minValue, maxValue, separator, unitsGuid2,
			       value2, minValue2, maxValue2)
		{
			Separator2 = separator2;
			UnitsGuid3 = unitsGuid3;
			MinValue3 = minValue3;
			MaxValue3 = maxValue3;
			_value3 = value3;
		}

		public abstract string Value3 { get; set; }

		public string Separator2 { get; set; }

		public Guid UnitsGuid3 { get; set; }

		public string Units3
		{
			get
			{
				if (UnitsGuid3 != Guid.Empty)
				{
					// Units3 is looked up on each read, so a change of units shows without any
					// caching.
					return UnitsService.GetDisplayUnits(UnitsGuid3);
				}
				return "";
			}
		}

		public double DoubleValue3
		{
			get { return _value3; }
		}

		public double MinValue3 { get; set; }

		public double MaxValue3 { get; set; }

		/// <summary>
		/// Changes the third raw value without parsing and refreshes Value3 and AsString.
		/// </summary>
		public void SetBackingDouble3(double value)
		{
			_value3 = value;
			RaisePropertyChanged(() => Value3);
			RaisePropertyChanged(() => AsString);
		}

		public override void CopyFrom(object o)
		{
			CommonCheckParameter.ForNull(o);
			SegmentType3 seg = o as SegmentType3;
			CommonCheckParameter.ForAsFailure(seg);
			// Runs the copy for Segment, SegmentType1 and SegmentType2 first, and each of them
			// re-checks the source type.
			base.CopyFrom(o);
			Separator2 = seg.Separator2;
			UnitsGuid3 = seg.UnitsGuid3;
			MinValue3 = seg.MinValue3;
			MaxValue3 = seg.MaxValue3;
			_value3 = seg._value3;
		}

		public override string ToString()
		{
			if (_backupString == null)
			{
				// For example, separators '/' and units a, b and c give 'Name 1 a / 2 b / 3 c'.
				return base.ToString() + string.Format(" {0} {1} {2}", Separator2, Value3, Units3);
			}
			return _backupString;
		}
	}
}
