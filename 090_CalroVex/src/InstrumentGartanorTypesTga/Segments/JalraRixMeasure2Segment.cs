/*
 * Defines a segment that adds no data to its base: only a fixed identifier, a Name and a display
 * UserName. Clone creates a new instance and copies the base state.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixMeasure2Segment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				// Equal to the base length, since the segment adds no fields.
				return base.Length;
			}
		}

		public JalraRixMeasure2Segment() : base(196642U)
		{
			this.Name = "JalraRixMeasure2Segment";
			this.UserName = "Measure2";
		}

		public override object Clone()
		{
			JalraRixMeasure2Segment rtn = new JalraRixMeasure2Segment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
