/*
 * Defines a segment that adds no data to its base: only a fixed identifier, a Name and a display
 * UserName. Clone creates a new instance and copies the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixMeasureSegment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Equal to the base length, since the segment adds no fields.
				return base.Length;
			}
		}

		public JalraRixMeasureSegment() : base(50528286U)
		{
			this.Name = "JalraRixMeasureSegment";
			this.UserName = "MeasureSegment";
		}

		public override object Clone()
		{
			JalraRixMeasureSegment rtn = new JalraRixMeasureSegment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
