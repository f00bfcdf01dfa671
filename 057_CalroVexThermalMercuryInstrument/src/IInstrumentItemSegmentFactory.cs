/*
 * Builds a segment from a numeric id, and exposes the segment keys and segment instances that this
 * factory supports.
 */
using System.Collections.Generic;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IInstrumentItemSegmentFactory
    {
        IMercurySegment CreateSegmentForId(uint id);

        List<string> SupportedSegmentKeys { get; }
        List<InstrumentItemSegment> SupportedSegmentInstances { get; }
    }
}
