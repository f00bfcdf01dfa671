using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryDSCTestService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.MercuryDeviceSupport.WorkFlow.IdeExtensions;
using CalroVex.TriosCommon;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero
{
    /// <summary>
    /// Mercury DSC bldel to analyze and calculate baseline and sample resutls into a calibration file
    /// </summary>
    public class MercuryTzeroMultiSampleTransformation : MercuryDSCBaseTransformation
    {
        /// <summary>
        /// The order of this list fixes the output column order, and it must match the column order
        /// of TZCalMultiSampleResults. Temperature has to stay first because the temperature limit
        /// scalars read column 0.
        /// </summary>
        private static readonly List<Guid> resultsList = new List<Guid>
        {
            VariableConstants.Temperature,
            ThermalVariableConstants.CoefficientRr,
            ThermalVariableConstants.CoefficientRsA,     ThermalVariableConstants.CoefficientRsB,     ThermalVariableConstants.CoefficientRsC,
            ThermalVariableConstants.CoefficientCr,
            ThermalVariableConstants.CoefficientCsA,          ThermalVariableConstants.CoefficientCsB,          ThermalVariableConstants.CoefficientGarvaNex
        };
        readonly Guid _timeGuid = VariableConstants.ExperimentTimeSeconds;
        readonly Guid _deltaT0A = MultiSampleVariableConstants.IdDeltaT0AuVUnc;
        readonly Guid _deltaT0B = MultiSampleVariableConstants.IdDeltaT0BuVUnc;
        readonly Guid _deltaT0C = MultiSampleVariableConstants.IdDeltaT0CuVUnc;
        readonly Guid _deltaT0R = MultiSampleVariableConstants.IdDeltaT0RuVUnc;
        readonly Guid _t0Guid = ThermalVariableConstants.T0UncorrectedCFilt;

        /// <summary>
        /// The temp offset and thermal diff slopes for all of the sensors used in the data analysis
        /// </summary>
        private Dictionary<SampleLocationEnum,SlopesOffsets> _deltaT0SlopesOffsets = new Dictionary<SampleLocationEnum, SlopesOffsets>();
        private IResultsFile _rfBase, _rfSaph;
        /// <summary>
        /// The number of rows written to the calibration zone, shared by the results table and the
        /// copy loop.
        /// </summary>
        private const int _numPtsOut = 500;
        private const int _numPtsIn = 1000;
        private const double _smoothingWindow = 8d;
        private const double _smoothingWindowOut = 8d;
        private const double _hookTime = 30d;
        private const double _hookWidth = 30d;

        /// <summary>
        /// The number of trailing points averaged in each isothermal zone to find the slopes and
        /// offsets.
        /// </summary>
        private const int _numberPointsAverageOffsets = 20;

        /// <summary>
        /// The minumum number of points in a TZero Calibration
        /// </summary>
        public const int MinCalibrationPoints = 100;

        //--------------------------------------------------------------------------
        // Public Static Methods
        //--------------------------------------------------------------------------
        public static List<Guid> StaticRequiredSignals
        {
            get
            {
                return new List<Guid> {
                    VariableConstants.ExperimentTimeSeconds,
                    ThermalVariableConstants.T0UncorrectedCFilt,
                    MultiSampleVariableConstants.IdDeltaT0AuVUnc, MultiSampleVariableConstants.IdDeltaT0BuVUnc, MultiSampleVariableConstants.IdDeltaT0CuVUnc,
                    MultiSampleVariableConstants.IdDeltaT0RuVUnc
                };
            }
        }

        //--------------------------------------------------------------------------
        // Public Properties
        //--------------------------------------------------------------------------
        /// <summary>
        /// The type id for TZero Calibration
        /// </summary>
        public override string Type
        {
            get
            {
                return CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.MercuryDscTransformationTypes.TZeroMultiSample;
            }
        }

        /// <summary>
        /// The file name modification to add to the results file name of data generated by this transform
        /// </summary>
        public override string FileNameModifier
        {
            get
            {
                return Resources.FileNameModifierTZeroCalibration;
            }
        }

        /// <summary>
        /// The name of the transform
        /// </summary>
        public override string TransformationName
        {
            get
            {
                return Resources.TransformationNameTZeroCalibration;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Returns true if this transform can process the given set of results
        /// </summary>
        //--------------------------------------------------------------------------
        public override bool CanTransform(List<IResultsFile> results)
        {
            // LastResult is reset on every call, so each return leaves the reason for its own
            // outcome.
            LastResult = AutoCalResult.Success;

            if (!base.CanTransform(results))
            {
                return false;
            }

            // Exactly two files are required, one baseline and one sapphire. Fewer and more give
            // different results so the caller can report which case it was.
            if (results.Count != 2)
            {
                if (results.Count < 2)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Less than two files selected, TZero calibration must have 2 files selected ");
                    }
                    LastResult = AutoCalResult.NotEnoughFiles;
                    return false;
                }
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: More than two files selected, TZero calibration must have 2 files selected ");
                }
                LastResult = AutoCalResult.TooManyFiles;
                return false;
            }

            // Ensure that file data matches the connected instrument...
            if (!(results[0].Doc.Instrument is TriosMercuryDSCMultiSampleInstrument))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Data file instrumnet type does not match connected instrument");
                }
                LastResult = AutoCalResult.NotConnected;
                return false;
            }


            StringBuilder failedConditionNames = null;
            foreach (var result in results)
            {
                // Every file must carry the sensor-location scalar with the value 4. A missing
                // scalar and a wrong value are both reported as IncorrectScalars.
                if (result.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
                {
                    if (((SuperValue)result.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation]).GetInt() != 4)
                    {
                        LastResult = AutoCalResult.IncorrectScalars;
                        return false;
                    }
                }
                else
                {
                    LastResult = AutoCalResult.IncorrectScalars;
                    return false;
                }

                ResultsFileMercury resultsFile = (ResultsFileMercury)result;
                if (resultsFile.TestObject == null)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Failed to read test object");
                    }
                    LastResult = AutoCalResult.FailedReadingTestObject;
                    return false;
                }

                if (resultsFile.TestObject.TestType != Thermal.Mercury.InstrumentSupport.MercuryProcedureType.TZeroMultiSample)
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Test type is not TZero Calibration");
                    }
                    LastResult = AutoCalResult.IncorrectTestType;
                    return false;
                }

                // The calibration data is checked in the second-to-last zone, so a file with fewer
                // than two zones gives a negative index here.
                int zoneIndex = result.Count - 2;

                if (!MercuryTransformationBase.HasCalData(result, zoneIndex, MinCalibrationPoints))
                {
                    if (CanTransformLoggingEnabled)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled: Second to last zone is not a ramp or does not have 100 points");
                    }
                    LastResult = AutoCalResult.FailedReadingTestObject;
                    return false;
                }

                // Time, temperature and the reference delta signal are always required. A delta
                // signal for A, B or C is required only when that file's procedure uses that
                // sample.
                var requiredSignals = new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    ThermalVariableConstants.T0UncorrectedCFilt,
                    MultiSampleVariableConstants.IdDeltaT0RuVUnc
                };

                var tzCalTest = ((ResultsFileMercury)result).TestObject.Procedure as IDscProcedure;
                if (tzCalTest.UseSampleA)
                {
                    requiredSignals.Add(MultiSampleVariableConstants.IdDeltaT0AuVUnc);
                }
                if (tzCalTest.UseSampleB)
                {
                    requiredSignals.Add(MultiSampleVariableConstants.IdDeltaT0BuVUnc);
                }
                if (tzCalTest.UseSampleC)
                {
                    requiredSignals.Add(MultiSampleVariableConstants.IdDeltaT0CuVUnc);
                }

                if (!MercuryTransformationBase.HasVariables(result, requiredSignals, zoneIndex, ref failedConditionNames))
                {
                    LastResult = AutoCalResult.IncorrectScalars;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, "Failed TZero Analysis condition: " + failedConditionNames);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calibration by step indices within a single file is never supported.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Transforms the input datafile document list into a new datafile document
        /// </summary>
        //--------------------------------------------------------------------------
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // TZero calibration does not use the concept of base file index, and will always return 0 because the
            // software will always use these files for the calibration if it performs the calculation - it should never use a
            // different baseline file
            baseFileIndex = 0;

            // Retrieve mode from Parameter
            AutoCalAction analysisMode;
            // A failed parse leaves the mode at the enum's default value, and processing continues
            // with it.
            Enum.TryParse(this.Parameter, out analysisMode);

            List<IResultsFile> newFiles = new List<IResultsFile>();
            IResultsFile outFile = new ResultsFile();


            LogInputFiles(results);
            // Any failure while building the document is reported and recorded as RuntimeError. In
            // that case the returned list is empty rather than null.
            try
            {
                outFile = BuildMercuryTZeroCalDoc(results, analysisMode);
                newFiles.Add(outFile);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10804, ex.Message);
                LastResult = AutoCalResult.RuntimeError;
            }
            return newFiles;
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// The default view states for new documents created by this transform
        /// </summary>
        //--------------------------------------------------------------------------
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.None)
                {
                    AdditionalViews =
                        {
                            Utils.AppViewType.TZeroCalibrationAnalysis
                        }
                };
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// adds system independent calibration summaries to analysis file
        /// </summary>
        //--------------------------------------------------------------------------
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, Mercury.General.TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.TZero, file);
            if (summary == null) return false;
            // An existing summary list is left as it is, and the new summary is not added to it.
            // The method still returns true in that case.
            if (file.AnalysisSummaries == null)
                file.AnalysisSummaries = new List<ICalibrationSummaryBase>
            {
                    summary
            };
            return true;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// computes the slope and offset between the start and end points of the input data
        /// </summary>
        //--------------------------------------------------------------------------
        private static void GetIsoRampIsoSlope(IResultsFile rf, int windowWidth, SlopesOffsets slopeAndOffsets)
        {

            bool startDataCaptured = false;
            ResultsMatrix valuesZoneIndex0 = null, valuesZoneIndex2 = null;
            for (int i = 0; i < rf.Count; i++)
            {
                IResultsZone zone = rf[i];
                if (zone == null) continue;
                IMercurySegment seg = ((ResultsFileMercury)rf).GetProcedureSegment(zone);
                // Only zones whose procedure segment has this id count. The first such zone
                // supplies the starting window, and the last one supplies the final window. If no
                // zone matches, the start matrix stays null and the AverageRange calls below
                // receive null. If only one zone matches, the final matrix is also null.
                if (seg == null || seg.Id != 196612) continue;
                if (!startDataCaptured)
                {
                    startDataCaptured = true;
                    valuesZoneIndex0 = zone.Matrix;
                }
                else
                    valuesZoneIndex2 = zone.Matrix;
            }
            // Each average is taken over the last windowWidth points of its zone. For example,
            // with 20 points and a zone of 300 points, the window covers indices 280 to 299.
            double averageOffsetA = ThermalUtils.AverageRange(valuesZoneIndex0, slopeAndOffsets.XVariable,
                valuesZoneIndex0.PointCount - windowWidth, windowWidth);
            double averageOffsetB = ThermalUtils.AverageRange(valuesZoneIndex0, slopeAndOffsets.YVariable,
                valuesZoneIndex0.PointCount - windowWidth, windowWidth);
            double averageFinalA = ThermalUtils.AverageRange(valuesZoneIndex2, slopeAndOffsets.XVariable,
                valuesZoneIndex2.PointCount - windowWidth, windowWidth);
            double averageFinalB = ThermalUtils.AverageRange(valuesZoneIndex2, slopeAndOffsets.YVariable,
                valuesZoneIndex2.PointCount - windowWidth, windowWidth);
            // This is the slope of the delta signal against temperature between the two isothermal
            // windows. If both windows have the same average temperature, the divisor is zero and
            // the slope becomes infinite or NaN.
            slopeAndOffsets.Slope = (averageFinalB - averageOffsetB) / (averageFinalA - averageOffsetA);
            // Offset and TempOffset hold the start-window averages. SubtractSlopeOffsets later
            // removes Slope * (T - TempOffset) + Offset, which makes the corrected signal zero at
            // the start average temperature.
            slopeAndOffsets.Offset = averageOffsetB;
            slopeAndOffsets.TempOffset = averageOffsetA;



        }



        //--------------------------------------------------------------------------
        /// <summary>
        /// copies tzero calibration values to final output file
        /// </summary>
        /// <param name="tzResults">a reference to the output analysis file</param>
        /// <param name="tzCal">a reference to a tzero calibration results matrix</param>
        //--------------------------------------------------------------------------
        private void CopyResultsToOutputFile
        (
            ResultsFileMercuryDscMultiSampleCalAnalysis tzResults,
            TZCalMultiSampleResults tzCal
        )
        {
            ResultsFile results = tzResults;
            // The calibration zone is inserted at index 0. The lower and upper temperature limits
            // are read from zone 0, column 0, so Temperature must stay the first entry in
            // resultsList.
            IResultsZone zone = results.InsertZone(0, false, false, false, false);
            zone.Name = Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_TZero_Cal;
            zone.ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Cal;
            zone.RampType = 18;


            ResultsMatrix resultsMatrix = zone.Matrix;

            // All variable and point changes to the matrix are made inside a single transaction.
            using (Transaction.On(resultsMatrix))
            {

                foreach (Guid var in resultsList)
                {
                    resultsMatrix.AddVariable(var);
                }

                // Write outputs
                resultsMatrix.AddPoint(_numPtsOut);

                for (int row = 0; row < _numPtsOut; row++)
                {
                    for (int col = 0; col < tzCal.ColumnCount; col++)
                    {
                        resultsMatrix.SetValue(col, row, tzCal[row, col], CommonComponents.ResultsHandler.FromExperiment.Radio);
                    }
                }
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// performs calculations on the heat flow and temperature signals within an input data matrix
        /// </summary>
        /// <param name="matrix">a reference to an input data matrix</param>
        //--------------------------------------------------------------------------
        private void CalculateSignalsAndSmooth(TZCalMultiSampleMatrix matrix)
        {
            // The order matters. The baseline slope and offset come off the raw delta signals
            // first, then the temperature and delta signals are smoothed. Derived signals are
            // calculated from those smoothed columns, and only then are the derivatives smoothed.
            SubtractSlopeOffsets(matrix);

            SmoothDeltaTZeroSignals(matrix, _smoothingWindow);

            matrix.CalcSignals();

            SmoothDerivatives(matrix, _smoothingWindow);
        }

        private void PopulateBaselineAndSapphireResults(List<IResultsFile> results, bool withPans)
        {
            // Only the first file is classified, and the other file is taken to be its
            // counterpart. When the first file is Unknown, it ends up in the second role in either
            // mode.
            CalResultsType resultsType1 = ResultsType2(results[0]);
            if (withPans)
            {
                _rfBase = resultsType1 == CalResultsType.Baseline ? results[0] : results[1];
                _rfSaph = resultsType1 == CalResultsType.Baseline ? results[1] : results[0];
            }
            else
            {
                _rfBase = resultsType1 == CalResultsType.Sans ? results[0] : results[1];
                _rfSaph = resultsType1 == CalResultsType.Sans ? results[1] : results[0];
            }
        }

        private void SmoothDerivatives(TZCalMultiSampleMatrix matrix, double smoothingWindow)
        {
            if (smoothingWindow > 0)
            {
                if (TZCalMultiSampleMatrix.UseSampleA)
                {
                    matrix.FFTSmooth((int)CalCols.dCdTssA, smoothingWindow);
                    matrix.FFTSmooth((int)CalCols.dRdTssA, smoothingWindow);
                }
                if (TZCalMultiSampleMatrix.UseSampleB)
                {
                    matrix.FFTSmooth((int)CalCols.dCdTssB, smoothingWindow);
                    matrix.FFTSmooth((int)CalCols.dRdTssB, smoothingWindow);
                }
                if (TZCalMultiSampleMatrix.UseSampleC)
                {
                    matrix.FFTSmooth((int)CalCols.dCdTssC, smoothingWindow);
                    matrix.FFTSmooth((int)CalCols.dRdTssC, smoothingWindow);
                }
                matrix.FFTSmooth((int)CalCols.dCdTssR, smoothingWindow);
                matrix.FFTSmooth((int)CalCols.dRdTssR, smoothingWindow);

            }
        }

        private void SmoothDeltaTZeroSignals(TZCalMultiSampleMatrix matrix, double window)
        {
            if (window > 0)
            {
                matrix.FFTSmooth((int)CalCols.T, window);


                if (TZCalMultiSampleMatrix.UseSampleA)
                {
                    matrix.FFTSmooth((int)CalCols.T0A, window);
                    matrix.FFTSmooth((int)CalCols.dTA, window);
                }
                if (TZCalMultiSampleMatrix.UseSampleB)
                {
                    matrix.FFTSmooth((int)CalCols.T0B, window);
                    matrix.FFTSmooth((int)CalCols.dTB, window);
                }
                if (TZCalMultiSampleMatrix.UseSampleC)
                {
                    matrix.FFTSmooth((int)CalCols.T0C, window);
                    matrix.FFTSmooth((int)CalCols.dTC, window);
                }
            }
        }

        /// <summary>
        /// This uses the column T of each row as the temperature. SubtractSlopeOffsets needs
        /// GetIsoRampSlopeOffsets to have run first, because it reads the dictionary built there.
        /// </summary>
        private void SubtractSlopeOffsets(TZCalMultiSampleMatrix matrix)
        {
            for (int i = 0; i < matrix.RowCount; i++)
            {
                double x = matrix[i, (int)CalCols.T];

                if (TZCalMultiSampleMatrix.UseSampleA)
                    matrix[i, (int)CalCols.dTA] -= (_deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Slope
                        * (x - _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].TempOffset) + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Offset);
                if (TZCalMultiSampleMatrix.UseSampleB)
                    matrix[i, (int)CalCols.dTB] -= (_deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Slope
                        * (x - _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].TempOffset) + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Offset);
                if (TZCalMultiSampleMatrix.UseSampleC)
                    matrix[i, (int)CalCols.dTC] -= (_deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Slope
                        * (x - _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].TempOffset) + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Offset);
                matrix[i, (int)CalCols.dTR] -= (_deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Slope
                    * (x - _deltaT0SlopesOffsets[SampleLocationEnum.Ruo].TempOffset) + _deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Offset);

            }
        }




        private void GetIsoRampSlopeOffsets(IResultsFile rfBase, int windowWidth)
        {
            // The dictionary is rebuilt on every call, so values from an earlier run never carry
            // over. All four entries always exist, even for samples that are switched off. Those
            // entries keep their default values, so the debug log and the scalar writes can read
            // any key without failing.
            _deltaT0SlopesOffsets = new Dictionary<SampleLocationEnum, SlopesOffsets>()
            {
                {SampleLocationEnum.Sample_A,new SlopesOffsets(_t0Guid, _deltaT0A) },
                {SampleLocationEnum.Sample_B,new SlopesOffsets(_t0Guid, _deltaT0B) },
                 {SampleLocationEnum.Sample_C,new SlopesOffsets(_t0Guid, _deltaT0C) },
                 {SampleLocationEnum.Ruo,new SlopesOffsets(_t0Guid, _deltaT0R) }
            };
            // The sample switches come from the baseline file's procedure. The reference sensor is
            // always processed whatever those switches say.
            IDscProcedure _dscProcedure = (rfBase as ResultsFileMercury).TestObject.Procedure as IDscProcedure;
            if (_dscProcedure.UseSampleA)
            {
                GetIsoRampIsoSlope(rfBase, windowWidth, _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A]);
            }
            if (_dscProcedure.UseSampleB)
            {
                GetIsoRampIsoSlope(rfBase, windowWidth, _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B]);
            }
            if (_dscProcedure.UseSampleC)
            {
                GetIsoRampIsoSlope(rfBase, windowWidth, _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C]);
            }
            GetIsoRampIsoSlope(rfBase, windowWidth, _deltaT0SlopesOffsets[SampleLocationEnum.Ruo]);

        }


        //--------------------------------------------------------------------------
        /// <summary>
        /// populates resultsfile objects containing baseline and sample output
        /// </summary>
        /// <param name="results">a reference to a list of tech files</param>
        /// <param name="analysisMode">the auto calibration action to store in the output file</param>
        //--------------------------------------------------------------------------

        public IResultsFile BuildMercuryTZeroCalDoc(List<IResultsFile> results, AutoCalAction analysisMode)
        {
            ResultsFileMercuryDscMultiSampleCalAnalysis CalAnalysisFile = new ResultsFileMercuryDscMultiSampleCalAnalysis();

            bool withPans = false;

            // withPans is always false here, so the pair is split on the Sans type. The value 0 is
            // also what gets stored in the TZeroCalMode scalar.
            PopulateBaselineAndSapphireResults(results, withPans);
            // The cast gives null when the sapphire file's sample is not an X3Sample, and the size
            // reads below then throw. Transform catches that exception and reports it as a runtime
            // error.
            X3Sample sapphireSample = _rfSaph.Sample as X3Sample;
            var sample = _rfBase.Sample;
            var sapScalars = _rfSaph.ScalarPool.MainBucket;

            // Slopes and offsets come only from the baseline file. The same correction is then
            // applied to both the baseline matrix and the sapphire matrix.
            GetIsoRampSlopeOffsets(_rfBase, _numberPointsAverageOffsets);

            MainAppNotify.NotifyNoDialogDebug("DeltaT0 slopes Offsets: ");

            MainAppNotify.NotifyNoDialogDebug("Offset A: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Offset +
                        ", Slope A: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Slope +
                        ", TempOffset A: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].TempOffset);
            MainAppNotify.NotifyNoDialogDebug("Offset B: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Offset +
                        ", Slope B: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Slope +
                        ", TempOffset B: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].TempOffset);

            MainAppNotify.NotifyNoDialogDebug("Offset C: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Offset +
                        ", Slope C: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Slope +
                        ", TempOffset C: " + _deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].TempOffset);
            MainAppNotify.NotifyNoDialogDebug("Offset R: " + _deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Offset +
                        ", Slope R: " + _deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Slope +
                        ", TempOffset R: " + _deltaT0SlopesOffsets[SampleLocationEnum.Ruo].TempOffset);

            // Both input matrices are built at the same input point count before results6 combines
            // them. MatrixA is built as Sans from the baseline file.
            TZCalMultiSampleMatrix MatrixA = TZCalMultiSampleMatrix.BuildMatrix(_rfBase, _numPtsIn, CalResultsType.Sans);
            CalculateSignalsAndSmooth(MatrixA);

            TZCalMultiSampleMatrix MatrixB = TZCalMultiSampleMatrix.BuildMatrix(_rfSaph, _numPtsIn, CalResultsType.Sapphire);
            CalculateSignalsAndSmooth(MatrixB);

            // Sapphire sizes above 1 are divided by 1000000, and values of 1 or less pass through
            // unchanged. For example, 25000 becomes 0.025. The sizes for sample A, B, C and the
            // reference are scaled the same way, and they are passed in that order.
            TZCalMultiSampleResults results6 =
            new TZCalMultiSampleResults(
               _numPtsOut,
               sapphireSample.SampleSize > 1 ? sapphireSample.SampleSize / 1000000  : sapphireSample.SampleSize,
               sapphireSample.SampleBSize > 1 ? sapphireSample.SampleBSize / 1000000 : sapphireSample.SampleBSize,
                sapphireSample.SampleCSize > 1 ? sapphireSample.SampleCSize / 1000000 : sapphireSample.SampleCSize,
               sapphireSample.ReferenceSize > 1 ? sapphireSample.ReferenceSize / 1000000 : sapphireSample.ReferenceSize,
               MatrixA,
               MatrixB
               );
            // The hook at the start of the ramp is removed before the output smoothing. Smoothing
            // first would spread the hook into the neighbouring points.
            results6.ExtrapolateAwayHook(_hookTime, _hookWidth);
            results6.SmoothColumns(_smoothingWindowOut);

            CopyResultsToOutputFile(CalAnalysisFile, results6);

            ScalarBucket bucket = ((ResultsFile)CalAnalysisFile).ScalarPool.MainBucket;


            ((SuperValue)bucket[ThermalScalarIds.TZeroCalMode]).SetValue(withPans ? 1 : 0);


            // This is for auto calibration action
            ((SuperValue)bucket[ThermalScalarIds.AutoAnalysisMode]).SetValue((int)analysisMode);

            // Get start and end temperature
            ((SuperValue)bucket[ThermalScalarIds.LowerTempLimit]).SetNumericValue(((ResultsFile)CalAnalysisFile)[0].Matrix.GetDouble(0, 0));
            ((SuperValue)bucket[ThermalScalarIds.UpperTempLimit]).SetNumericValue(((ResultsFile)CalAnalysisFile)[0].Matrix.GetDouble(0, ((ResultsFile)CalAnalysisFile)[0].Matrix.PointCount - 1));

            ((SuperValue)bucket[CommonComponents.General.ScalarIds.HeatingRate])
                                                .SetNumericValue(results6.RampRate);

            // Get thermal sample size
            ((SuperValue)bucket[CommonComponents.General.ScalarIds.ThermalSampleSize])
                                               .SetNumericValue(sapphireSample.SampleSize > 1 ? sapphireSample.SampleSize / 1000000 : sapphireSample.SampleSize);

            ((SuperValue)bucket[ThermalScalarIds.CalibrationType])
                                               .SetValue(CalibrationTypes.TZero.ToString());
            // Slope Offset and Temp offset
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0RCalSlope])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Slope);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0RCalOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Ruo].Offset);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0RCalTempOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Ruo].TempOffset);


            ((SuperValue)bucket[ThermalScalarIds.DeltaT0ACalSlope])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Slope);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0ACalOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].Offset);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0ACalTempOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_A].TempOffset);

            ((SuperValue)bucket[ThermalScalarIds.DeltaT0BCalSlope])
                  .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Slope);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0BCalOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].Offset);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0BCalTempOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_B].TempOffset);


            ((SuperValue)bucket[ThermalScalarIds.DeltaT0CCalSlope])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Slope);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0CCalOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].Offset);
            ((SuperValue)bucket[ThermalScalarIds.DeltaT0CCalTempOffset])
                    .SetNumericValue(_deltaT0SlopesOffsets[SampleLocationEnum.Sample_C].TempOffset);




            // Baseline file name

            ((SuperValue)bucket[ThermalScalarIds.TZeroBaselineRefFile])
                .SetValue(_rfBase.Sample.FileName.Length == 0 ? _rfBase.Name : _rfBase.Sample.FileName);

            // Sapphire file name

            ((SuperValue)bucket[ThermalScalarIds.TZeroSapphireRefFile])
                .SetValue(_rfSaph.Sample.FileName.Length == 0 ? _rfSaph.Name : _rfSaph.Sample.FileName);

            ((SuperValue)bucket[ThermalScalarIds.ExperimentId])
                .SetValue(Guid.NewGuid().ToString());

            SetAnalysisScalarsAndMeta(results, CalAnalysisFile);

            Mercury.General.TriosMercuryCommonInstrument instrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
            if (instrument != null)
            {
                SetAnalysisSummarries(CalAnalysisFile, instrument);
            }

            return CalAnalysisFile;
        }


        //--------------------------------------------------------------------------
        /// <summary>
        /// scalars and meta data that are common for both the sans and pans results
        /// </summary>
        //--------------------------------------------------------------------------
        public override void SetAnalysisScalarsAndMeta
        (
            List<IResultsFile> inputFiles,
            ResultsFileMercuryCalAnalysis analysisFile
        )
        {
            // call base to get basic scalars set
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);


            ScalarBucket bucket = analysisFile.ScalarPool.MainBucket;


            DateTime time = DateTime.Now;
            // This builds a yyyyMMdd_HHmm timestamp from local time. For example, 5:07 pm on 3
            // March 2024 gives 20240303_1707.
            string fileNameTime = string.Format("{0}{1}{2}_{3}{4}", time.Year, time.Month.ToString("D2"), time.Day.ToString("D2"), time.Hour.ToString("D2"), time.Minute.ToString("D2"));
            string fileName = string.Format(Resources.TZeroFileNameTemplate, GetSerialNumber(analysisFile), fileNameTime);
            // The "[override]" prefix is placed before the templated name, which uses the serial
            // number and the timestamp.
            analysisFile.FullFileName = "[override]" + fileName;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// returns the type of results desired
        /// </summary>
        //--------------------------------------------------------------------------
        internal static CalResultsType ResultsType2(IResultsFile rf)
        {
            SampleThermal sample = rf.Sample as SampleThermal;
            if (sample == null) return CalResultsType.Unknown;
            // A file whose reference size is not near zero is treated as the sapphire run. A zero
            // reference size marks the empty Sans run.
            return sample.ReferenceSize.NotZeroish() ? CalResultsType.Sapphire : CalResultsType.Sans;
        }
    }
}
