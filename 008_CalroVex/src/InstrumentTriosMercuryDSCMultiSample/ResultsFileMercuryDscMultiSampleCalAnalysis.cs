/*
 * Calibration-analysis results file for multi-sample DSC runs. When summaries are assigned, it
 * reads which of the three sample positions were used from the first summary's procedure. It
 * builds a multi-DSC matrix calculator while holding a lock on Key. It also turns down views for
 * TGA zones whose ramp type is 15. Holds no other state beyond the base class.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Mercury.General;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    public class ResultsFileMercuryDscMultiSampleCalAnalysis : ResultsFileMercuryCalAnalysis
    {
        /// <summary>
        /// All three flags start as true and change only when AnalysisSummaries is set with a
        /// non-empty list.
        /// </summary>
        public bool SampleAUsed { get; private set; } = true;
        public bool SampleBUsed { get; private set; } = true;
        public bool SampleCUsed { get; private set; } = true;

        public ResultsFileMercuryDscMultiSampleCalAnalysis()
        {
            InstrumentType = InstrumentType.UniversalMercuryCalibration;
        }

        protected override short ObjectTypeId => 13620;

        public override bool ShouldAddView(IResultsZone zone)
        {
	        // The zone must implement IResultsZoneMain or the cast throws; a view is refused only
	        // for TGA with ramp type 15, otherwise the base rule decides.
	        return (((IResultsZoneMain)zone).ProcedureType != ProcedureType.TGA ||
	                ((IResultsZoneMain)zone).RampType != 15) && base.ShouldAddView(zone);
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
	        lock (Key)
	        {
		        CheckParameter.ForNull(matrix, null);
		        return new ResultsMatrixCalculatorMercuryMultiDsc(matrix);
	        }
        }

        public override List<ICalibrationSummaryBase> AnalysisSummaries
        {
	        get => base.AnalysisSummaries;
	        set
	        {
		        // A null or empty list leaves the flags unchanged; in every case the list is still
		        // passed to the base setter, and only the first summary's first source file is
		        // read.
		        if (value != null && value.Count > 0)
		        {
			        IDscProcedure p = value[0].SourceFiles[0].Procedure as IDscProcedure;
			        SampleAUsed = p.UseSampleA;
			        SampleBUsed = p.UseSampleB;
			        SampleCUsed = p.UseSampleC;
		        }

		        base.AnalysisSummaries = value;
	        }
        }
    }
}
