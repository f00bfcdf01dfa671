/*
 * Builds a heat capacity calibration from a single SDT reversing heat capacity run. CanTransform
 * checks the file for the right test type, a usable second-to-last zone and the required signals.
 * Transform then takes the last zone with segment id 196614 and clips it near the run's start and
 * end temperatures. It smooths the measured Cp, computes the standard's Cp at each row, and
 * resamples both onto 500 evenly spaced temperatures with a calibration factor. The result is one
 * calibration results file whose scalars, file name and summaries are filled by
 * SetAnalysisScalarsAndMeta and SetAnalysisSummarries. The cpStd field is set by Transform and
 * read later in the same call.
 */
namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.Analysis.ThermalTransforms;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.MercuryCommonCalibrationService;
    using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.ThermalCommon;
    using CalroVex.ThermalCommon.Calibration;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;

    public class SdtMercuryHeatCapCalTransformation : SdtBaseTransformation
    {
        #region Constructors

        public SdtMercuryHeatCapCalTransformation()
        {

        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Column order matters. CanTransform checks these two signals on the second-to-last zone.
        /// Transform also uses them, in this order, as columns 0 and 1 of its working matrix, which
        /// is why iTemp is 0 and iCpMeas is 1.
        /// </summary>
        internal static List<Guid> RequiredSignalsMDSC =
            new List<Guid>()
            {
                ThermalCommon.Analysis.SDTHeatCapAnalysisVariables.Temperature,
                ThermalCommon.Analysis.SDTHeatCapAnalysisVariables.UncalibratedCapacityNormalized
            };

        public const int MinCalibrationPoints = 100;

        private const int iTemp = 0;
        private const int iCpMeas = 1;
        private const int iCpCalc = 2;
        /// <summary>
        /// Number of evenly spaced rows written to the output calibration matrix.
        /// </summary>
        private const int PtCount = 500;
        /// <summary>
        /// Added to the ramp segment's EquilibrateTemperature before that value is used as the
        /// clipping temperature.
        /// </summary>
        private const double TempOffset = 10.0;
        /// <summary>
        /// Fraction of the row count used as the FFT smoothing window, so a 1000-row matrix is
        /// smoothed with a window of 40.
        /// </summary>
        private const double smoothFactor = 0.04;  // 4% window
        private const double secPerMin = 60;

        /// <summary>
        /// Built afresh at the start of each Transform from the file's standard, then queried for
        /// every row of the working matrix.
        /// </summary>
        private ICpStandardEx cpStd;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the HeatCap key, "HeatCapCalTransformation", from MercurySdtTransformationTypes.
        /// </summary>
        public override string Type
        {
            get
            {
                return MercurySdtTransformationTypes.HeatCap;
            }
        }

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierCpCal; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameCpCal; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Asks the instrument for a heat capacity summary. If it gets null, it returns false and
        /// leaves the file's summaries untouched. Otherwise it replaces the whole summary list with
        /// that single entry.
        /// </summary>
        public override bool SetAnalysisSummarries(Mercury.General.ResultsFileMercuryCalAnalysis file, Mercury.General.TriosMercuryCommonInstrument instrument)
        {
            ICalibrationSummaryBase summ = instrument.CreateSpecificCalSummary(CalibrationTypes.HeatCapacity,
                                                                               file);

            if (summ == null)
            {
                return false;
            }
            else
            {
                file.AnalysisSummaries =
                    new List<ICalibrationSummaryBase>
                    {
                        summ
                    };
                return true;
            }
        }

        /// <summary>
        /// Runs the base scalar and meta setup first, then builds the report name from the resource
        /// template. Placeholder 0 is the serial number and placeholder 1 is a local timestamp: the
        /// year, zero-padded month and day, an underscore, then zero-padded hour and minute.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, Mercury.General.ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var mainBucket = analysisFile.ScalarPool.MainBucket;

            string format = Resources.RevHeatCapFileNameTemplate;

            DateTime now = DateTime.Now;
            string time = string.Format("{0}{1}{2}_{3}{4}",
                                        now.Year,
                                        now.Month.ToString("D2"),
                                        now.Day.ToString("D2"),
                                        now.Hour.ToString("D2"),
                                        now.Minute.ToString("D2")
                                        );

            //set name that we want for heat capacity calibration report
            string name = string.Format(format,
                                        GetSerialNumber(analysisFile),
                                        time);

            analysisFile.FullFileName =
                $"[override]{name}";   // this forces the result inspector to use this path
        }

        /// <summary>
        /// LastResult starts as UnknownFailure, so a false from the base check reports that. Each
        /// later check sets its own failure code before returning false. The checks run in order,
        /// and the first failure wins.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            this.LastResult = AutoCalResult.UnknownFailure;
            if (!base.CanTransform(results))
            {
                return false;
            }

            if (!base.CanTransform(results))
            {
                return false;
            }

            // Past this check the list holds exactly one file, so the loop below runs once.
            if (results.Count != 1)
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Only one file allowed for heat capacity calibrations");
                }
                this.LastResult = AutoCalResult.MultFilesSelected;
                return false;
            }


            foreach (var currRes in results)
            {
                var test = (currRes as ResultsFileMercurySDT).TestObject;

                // if we don't have the test, the file cannot be used for calibration
                if (test == null)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test object missing inside data file");
                    }
                    this.LastResult = AutoCalResult.TestObjectMissing;
                    return false;
                }

                // is it heat capacity?
                if (test.TestType != MercuryProcedureType.CalibrationRevHeatCapacity)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not Heat Capacity or Reversing Heat Capacity");
                    }
                    this.LastResult = AutoCalResult.InvalidType;
                    return false;
                }

                // look at the second to last zone
                int iZone = currRes.Count - 2;

                // quick check to see if its a ramp
                if (!Mercury.General.Transformations.MercuryTransformationBase.HasCalData(currRes,
                    iZone,   // zone index
                    200      // minimum number of points
                    ))
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Second to last zone is not a ramp, or does not have at least 200 points");
                    }
                    this.LastResult = AutoCalResult.NotEnoughData;
                    return false;
                }

                var errorList = new StringBuilder();
                // This failure is reported at Info level even when CanTransformLoggingEnabled is
                // off, and the message includes the names HasVariables collected.
                if (!Mercury.General.Transformations.MercuryTransformationBase.HasVariables(currRes, RequiredSignalsMDSC, iZone, out errorList))
                {
                    MainAppNotify.NotifyNoDialog(
                        Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, (ushort)10000,
                        string.Concat("Failed Cp Analysis condition: ", errorList?.ToString()));
                    this.LastResult = AutoCalResult.MissingData;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The step-index overload always declines, so this calibration is only offered through the
        /// whole-file list overload.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        /// <summary>
        /// Expects exactly one file. More than one throws here, and an empty list fails at
        /// results[0].
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            if (results.Count > 1)
            {
                throw new ArgumentOutOfRangeException("Mercury Heat Capacity Calibration only accepts one results file for now!");
            }

            baseFileIndex = 0;

            ResultsFileMercurySDT resFile = results[0] as ResultsFileMercurySDT;
            var pro = resFile.ProcedurePreamble;

            var std = pro.Test_Standard as MercuryHeatCpStandard;
            // The standard supplies Cp at any temperature from its limits and its temperature/Cp
            // tables, for use in the row loop below.
            cpStd =
                new CpTempToCpStandard(std.LowLimit, std.HighLimit, std.Temps, std.CPs);

            var firstSample = resFile.Sample;

            // A copy of the two required signals with Guid.Empty appended. The empty id becomes
            // working-matrix column 2 (iCpCalc), which the row loop fills with the standard's Cp.
            List<Guid> outputVariableIds = new List<Guid>(RequiredSignalsMDSC);
            outputVariableIds.Add(Guid.Empty);

            IMercuryProcedure proc = resFile.InstrumentLayerProcedure;
            bool isExoDown = (resFile.Sample as ThermalCommon.SampleThermal).IsExothermDown;

            // Find out what the initial temperature is. Equilibrate->segment id = 0x30006 -> AEN 196614.
            IMercurySegment equiSeg =
                proc.FirstOrDefault(x => x.Id == 196614u);
            if (equiSeg == null)
            {
                throw new Exception("Ramp Segment Missing in Heat Cp Transform");
            }
            // The clipping start temperature is the FinalTemperature of the segment with id
            // 196614.
            double initTemp = (equiSeg as MercuryRampSegment).FinalTemperature;

            // Find out what the final temperature is. Ramp->segment id = 0x30005 -> AEN 196613.
            IMercurySegment RampSeg =
                proc.FirstOrDefault(x => x.Id == 196613u);
            if (RampSeg == null)
            {
                throw new Exception("Equilibrate missing in Heat Cp Transform");
            }
            // The clipping end temperature is the EquilibrateTemperature of the segment with id
            // 196613.
            double finalTemp = (RampSeg as MercuryEquilibrateSegment).EquilibrateTemperature;

            // Add a minimum temp offset, not less than the initial "starting" temp.
            finalTemp += TempOffset;

            //Log this res file
            string cpFileName = "";
            string sampleName = "";
            double sampleMass = -1.0;

            // This is the data
            TAMatrix mat = null;
            #region BusyLoop From Hell

            // here we need to search the zones for the last one with an aen 196614
            IResultsZone tempXzone = new ResultsZone();
            // Only the last matching zone is kept. If no zone has a SegmentId of 196614, tempXzone
            // stays a new empty ResultsZone.
            foreach (ResultsZone zone in resFile)
            {
                if (zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId)
                    && (zone.ScalarPool.MainBucket[ThermalScalarIds.SegmentId] as SuperValue).GetUInt()
                    == 196614u)
                {
                    // set tempxzone
                    tempXzone = zone;
                }
            }

            // only apply cal methods when its a regular calibration
            if (results.Count == 1)
            {
                mat = new TAMatrix(
                                   tempXzone.Matrix,
                                   outputVariableIds,
                                   false);

                // reference file:
                cpFileName = resFile.Sample.FileName.Length == 0
                                 ? resFile.Name
                                 : resFile.Sample.FileName;

                // Sample size from the baseline file.
                sampleMass = (results[0].Sample as ThermalCommon.SampleThermal).SampleSize;

                sampleName = (resFile.Sample as ThermalCommon.SampleThermal).Name;
            }

            // clip the data matrix
            for (int i = 0; i < mat.RowCount; i++)
            {
                if (mat[i, 0] > finalTemp && mat[i, 1] > 0)
                {
                    // eliminate points of poor data due to noise
                    finalTemp = mat[i, 0];
                    break;
                }
            }
            // Scans downward from the last row to row 1 for the first row below initTemp with
            // positive measured Cp and moves initTemp there. Row 0 is never examined.
            for (int j = mat.RowCount - 1; j > 0; j--)
            {
                if (mat[j, 0] < initTemp && mat[j, 1] > 0)
                {
                    // eliminate points of poor data due to noise
                    initTemp = mat[j, 0];
                    break;
                }
            }

            // eliminate points beyond the clip points
            mat.ApplyLimits(iTemp, finalTemp, initTemp);
            // The window is computed from the row count left after the limits are applied.
            mat.FFTSmooth(iCpMeas, smoothingWindow(mat.RowCount));

            #endregion

            // Calculate the Cp counterpArt (Cp from TM standard)
            double hTemp = double.NegativeInfinity;
            double lTemp = double.PositiveInfinity;
            // Fills column 2 with the standard's Cp at each row's temperature and tracks the
            // minimum and maximum temperature in the same pass.
            for (int i = 0; i < mat.RowCount; i++)
            {
                double temp = mat[i, 0];
                mat[i, 2] = cpStd.Cp(temp);

                // establish temperature endpoints
                if (temp > hTemp)
                {
                    hTemp = temp;
                }

                if (temp < lTemp)
                {
                    lTemp = temp;
                }
            }

            List<IResultsFile> output =
                    new List<IResultsFile>();

            // Both bounds keep their starting infinities when the matrix has no rows left. In that
            // case the user is shown an error dialog and an empty list is returned.
            if (double.IsInfinity(hTemp) || double.IsInfinity(lTemp))
            {
                MainAppNotify.NotifyDialog(
                            Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort)10818,
                            Resources.HeatCapCal_DataRangeFailed);

                this.LastResult = AutoCalResult.InvalidResults;
                // bail
                return output;
            }
            else
            {
                var baseResultFile = new ResultsFileMercurySdtCalAnalysis();

                output.Add(baseResultFile);
                // The output file holds one zone, and every calibration result goes into it.
                IResultsZone r1 = baseResultFile.AddZone(ProcedureType.UserDefined, false, false, false, false);
                r1.RampType = 14;
                r1.Name = Resources.HeatCapCalTransformation_Transform_Calibration;
                // This matrix's column order differs from the working matrix: column 2 here is
                // measured Cp and column 3 is the standard's Cp. The writes below therefore use
                // literal indices rather than iCpMeas and iCpCalc.
                ResultsMatrix rm = r1.Matrix;

                // add variables to matrix
                rm.AddVariable(outputVariableIds[iTemp]);                           //0
                rm.AddVariable(ThermalVariableConstants.HeatCapacityCalFactor);     //1 == (from "Standard"/"CpMeasured")
                rm.AddVariable(outputVariableIds[iCpMeas]);                          //2 == Cp Measured
                rm.AddVariable(ThermalVariableConstants.NormalizedHeatCapStd);      //3 == Cp Calculated

                // All 500 rows are allocated before any values are set.
                rm.AddPoint(PtCount);
                // With lTemp 100 and hTemp 600, step is 1, so the rows cover 100 to 599. The grid
                // stops one step short of hTemp.
                double step = (hTemp - lTemp) / PtCount;
                for (int i = 0; i < PtCount; i++)
                {
                    double temp = lTemp + i * step;
                    double Cp = mat.LinearInterpolate(iTemp, iCpMeas, temp, true);
                    double CpCalc = mat.LinearInterpolate(iTemp, iCpCalc, temp, true);
                    // The calibration factor is the standard's Cp divided by the measured Cp, so a
                    // measured value above the standard gives a factor below 1. A zero measured Cp
                    // yields an infinite or NaN factor through double division.
                    double cal = CpCalc / Cp;
                    rm.SetValue(iTemp, i, temp, FromExperiment.Yes);      //1. Temperature
                    rm.SetValue(1, i, cal, FromExperiment.Yes);         //2. Calibration
                    rm.SetValue(2, i, Cp, FromExperiment.Yes);          //3. Cp
                    rm.SetValue(3, i, CpCalc, FromExperiment.Yes);      //4. CpCalc
                }

                // take the sample from the results file and stash it in the Zone of the calibration results file
                ThermalCommon.SampleThermal thesampsample = resFile.Sample as ThermalCommon.SampleThermal;
                if (thesampsample != null)
                {
                    // The sample size goes on the zone only when the sample is a SampleThermal.
                    r1.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize].SetValue(thesampsample.SampleSize);
                }

                // create hce scalars
                ScalarBucket refBucket = results[0].ScalarPool.MainBucket;
                string experimentId = "";
                // The "D" format writes the new file's Guid as 32 hex digits separated by hyphens.
                string calibrationId = baseResultFile.Id.ToString("D");

                #region Generate main bucket for analysis scalars from results
                ScalarBucket mb = baseResultFile.ScalarPool.MainBucket;
                // These are the clipped values, not the original segment temperatures.
                mb[ThermalScalarIds.LowerTempLimit].SetNumericValue(finalTemp);
                mb[ThermalScalarIds.UpperTempLimit].SetNumericValue(initTemp);
                // Copies the input file's heat flow calibration id so the new calibration records
                // which one it was measured with.
                mb[ThermalScalarIds.HeatFlowCalId].SetValue(refBucket[ThermalScalarIds.HeatFlowCalId].GetString());
                mb[ThermalScalarIds.ExperimentId].SetValue(experimentId);
                mb[ThermalScalarIds.CalibrationId].SetValue(calibrationId);
                mb[ThermalScalarIds.HeatCapRefFile].SetValue(cpFileName);
                mb[ScalarIds.ThermalSampleSize].SetNumericValue(sampleMass);
                mb[ScalarIds.Material].SetValue(sampleName);
                #endregion // Generate main bucket for analysis scalars from results

                // Also get instrument serial number and calibration times on the file by this func:
                SetAnalysisScalarsAndMeta(
                                results,
                                baseResultFile);

                // Get lower level calibration data
                var anInstrMercCommon =
                    (((results[0] as IResultsFileMain).Doc as IHasInstrument).Instrument as Mercury.General.TriosMercuryCommonInstrument);

                // Summaries are attached only when the document's instrument is the Mercury common
                // type. SetAnalysisSummarries's return value is not checked.
                if (anInstrMercCommon != null)
                {
                    SetAnalysisSummarries(
                        baseResultFile,
                        anInstrMercCommon
                        );
                }
            }

            return output;
        }

        /// <summary>
        /// Each read builds a new default view set with one extra view, the normalized heat
        /// capacity calibration curve.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var basic =
                    new ResultsDocDefaultViews(false)
                    {
                        AdditionalViews =
                        {
                            AppViewType.TempCalCurveNormHeatCapSn
                        }
                    };

                return basic;
            }
        }

        /// <summary>
        /// Returns a window in rows as a double, 4% of npts. 500 points gives 20.
        /// </summary>
        private double smoothingWindow(int npts)
        {
            return smoothFactor * npts;
        }

        #endregion Methods
    }
}
