/*
 * Declares an internal class with no members beyond an empty constructor.
 */
using CalroVex.InstrumentGartanorTypesTga.Segments;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	internal class JalraRixPrepEndSegmentEx
	{
		public JalraRixPrepEndSegmentEx()
		{
		}
	}
}
