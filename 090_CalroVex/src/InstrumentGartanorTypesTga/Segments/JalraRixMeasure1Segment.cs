/*
 * Defines a segment that adds no data to its base: only a fixed identifier, a Name and a display
 * UserName. Clone creates a new instance and copies the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixMeasure1Segment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Equal to the base length, since the segment adds no fields.
				return base.Length;
			}
		}

		public JalraRixMeasure1Segment() : base(196641U)
		{
			this.Name = "JalraRixMeasure1Segment";
			this.UserName = "Measure1";
		}

		public override object Clone()
		{
			JalraRixMeasure1Segment rtn = new JalraRixMeasure1Segment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
