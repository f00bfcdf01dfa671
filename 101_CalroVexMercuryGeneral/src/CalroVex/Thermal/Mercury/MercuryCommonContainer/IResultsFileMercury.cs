/*
 * Extends a results file with lookups from a results zone to its procedure segment, and from a
 * segment to its source step Guid.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.MercuryCommonContainer {
    /// <summary>
    /// This interface replaces ResultsFile
    /// </summary>
    public interface IResultsFileMercury : IResultsFile
    {
        IMercurySegment GetProcedureSegment(IResultsZone zone);
        System.Guid GetSourceStepIdFromSegment(IMercurySegment segment);
    }
}
