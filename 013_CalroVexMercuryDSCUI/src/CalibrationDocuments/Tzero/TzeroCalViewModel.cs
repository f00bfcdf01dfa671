/*
 * View model for Tzero calibration analysis. On construction it picks the TZero summary from the
 * calibration summaries, notes whether the response is the multi-sample kind, and runs any pending
 * auto-calibration once. It fills the Tzero print template with the baseline and sample run paths
 * and the cooler type. Through CanApply it decides whether the result may be applied, using
 * validity flags that the response objects compute.
 */
using System.Linq;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero
{
    /// <summary>
    /// Tzero Calibration Analysis ViewModel
    /// </summary>
    public class TzeroCalViewModel : CalibrationAnalysisBaseViewModel, ITzeroCalViewModel
    {
        private readonly bool _isMultiSample;

        private ICalibrationSummaryBase _tzeroSummary;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="doc"></param>
        public TzeroCalViewModel(IAppDoc doc) : base(doc)
        {
            // The search casts each summary's response to IMercuryCalibration. A TZero entry must
            // exist, because the next line reads from the result.
            TzeroSummary = CalibrationSummaries.Find(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TZero);
            _isMultiSample = TzeroSummary.InstrumentResponse is DSCCmdGetMultiTZeroResponse;

            // IsMultiSample has no setter, so its change is announced once here, after the
            // readonly field is filled.
            RaisePropertyChanged("IsMultiSample");

            if (AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(AnalysisMode);
                // Resetting to None keeps the auto-calibration from running again.
                AnalysisMode = AutoCalAction.None;
            }
        }

        public ICalibrationSummaryBase TzeroSummary
        {
            get { return _tzeroSummary; }
            set { _tzeroSummary = value; RaisePropertyChanged("TzeroSummary"); }
        }

        /// <summary>
        /// The print String
        /// </summary>
        public override string PrintString
        {
            get
            {
                string str = Resources.TZeroCalibrationTemplate;
                str = CommonPrintStringReplace(str);
                return str;
            }
        }

        public override string CommonPrintStringReplace(string input)
        {
            var str = base.CommonPrintStringReplace(input);

            // Uses the first summary, not TzeroSummary. The first source file with a sample mass
            // of exactly 0.0 is the baseline run, and the first with any other mass is the sample
            // run; masses 0.0 and 5.2 put the first file in <BRUN> and the second in <SRUN>.
            var baselineTest = CalibrationSummaries[0].SourceFiles.FirstOrDefault(x => x.SamplePan.SampleMass.DoubleValue == 0.0).AbsoluteFilePath;
            var sampleRun = CalibrationSummaries[0].SourceFiles.FirstOrDefault(x => x.SamplePan.SampleMass.DoubleValue != 0.0).AbsoluteFilePath;

            str = str
                .Replace("<BRUN>", baselineTest)
                .Replace("<SRUN>", sampleRun)
                .Replace("<CTYPE>", ((DscCalData)CalibrationSummaries[0]).CoolerType.ToString());

            return str;
        }

        public bool IsMultiSample
        {
            get { return _isMultiSample; }
        }

        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            if (!base.CanApply(out error, out reason)) return false;

            // A valid multi-sample response is accepted. An invalid one is reported as a
            // resistance fault first, then as a capacitance fault, then as a generic data error.
            if (IsMultiSample)
            {
                var multiResponse = TzeroSummary.InstrumentResponse as DSCCmdGetMultiTZeroResponse;
                if (!multiResponse.IsValid)
                {
                    if (!multiResponse.ResValuesValid)
                    {
                        error = MercuryTransformationErrors.Unknown;
                        reason = string.Format(Resources.ResistanceValueMustBeWithin, "1 - 150", multiResponse.BadResValue);
                        return false;
                    }

                    if (!multiResponse.CapValuesValid)
                    {
                        error = MercuryTransformationErrors.Unknown;
                        reason = string.Format(Resources.CapacitanceValueMustBeWithin, "0.001 - 0.1", multiResponse.BadCapValue);
                        return false;
                    }

                    error = MercuryTransformationErrors.Unknown;
                    reason = Resources.DataError;
                    return false;
                }

                return true;
            }

            var oldResp = TzeroSummary.InstrumentResponse as DSCCmdGetTZeroCalibrationResponse;

            var instrument = TriosMercuryCommonPlugin;
            // DSC-24 instruments skip the single-sample checks; a null plugin, instrument or
            // Cortex compares unequal and falls through to them.
            if (instrument?.TheMercuryInstrument?.Cortex?.Model == MercuryInstrumentModels.DSC_24) return true;

            // Capacitance is checked before resistance here, the reverse of the multi-sample
            // order; the range texts only fill the messages.
            if (!oldResp.CapValuesValid)
            {
                error = MercuryTransformationErrors.Unknown;
                reason = string.Format(Resources.CapacitanceValueMustBeWithin, "0.001 - 0.1", oldResp.BadCapValue);
                return false;
            }

            if (!oldResp.ResValuesValid)
            {
                error = MercuryTransformationErrors.Unknown;
                reason = string.Format(Resources.ResistanceValueMustBeWithin, "1 - 150", oldResp.BadResValue);
                return false;
            }

            return true;
        }

    }
}
