/*
 * Adds calibration analysis steps to the auto-cal transformation check: testing a zone of a file
 * for calibration data against a minimum point count, copying scalars and metadata into an
 * analysis file, and setting its summaries for an instrument.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
namespace CalroVex.Mercury.General.Transformations
{
    public interface IMercuryTransformationBase : IMercuryAutoCalSupportedTransformation
    {
        bool HasCalData(IResultsFile file, int zone, int minPts);
        void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile);
        bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument);
    }
}
