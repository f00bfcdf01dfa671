/*
 * Defines a segment that adds no data to its base: only a fixed identifier, a Name and a display
 * UserName. Clone creates a new instance and copies the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixMeasure3Segment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Equal to the base length, since the segment adds no fields.
				return base.Length;
			}
		}

		public JalraRixMeasure3Segment() : base(196643U)
		{
			this.Name = "JalraRixMeasure3Segment";
			this.UserName = "Measure3";
		}

		public override object Clone()
		{
			JalraRixMeasure3Segment rtn = new JalraRixMeasure3Segment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
