/*
 * Defines a segment that adds no data to its base, with a fixed identifier and Name. Its display
 * UserName comes from a resource rather than a literal, and Clone copies the base state into a new
 * instance.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixVacuumSegment : InstrumentItemSegment
	{
		public override int Length
		{
			get
			{
				return base.Length;
			}
		}

		public JalraRixVacuumSegment() : base(196662U)
		{
			this.Name = "JalraRixVacuumSegment";
			// The display name is read from Resources.Vacuum, unlike the sibling segments, which
			// assign literal strings.
			this.UserName = Resources.Vacuum;
		}

		public override object Clone()
		{
			JalraRixVacuumSegment rtn = new JalraRixVacuumSegment();
			((InstrumentItemBase)rtn).CopyFrom(this);
			return rtn;
		}
	}
}
