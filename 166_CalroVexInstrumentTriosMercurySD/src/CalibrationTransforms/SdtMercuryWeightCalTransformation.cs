/*
 * Computes a weight calibration from two result files: an empty run with no sample or reference
 * mass, and a weighted run with both masses set. CanTransform checks the pair and records, in
 * shared fields, which input is which run, the thermocouple types and the masses; Transform reads
 * those fields, so it calls CanTransform first. Transform runs the baseline transformation on the
 * empty run to get a baseline summary, and builds a delta-T table from the empty run. It then
 * reads both beams of each run at 200 degrees and at 100 degrees below the last temperature, and
 * derives beam weights, gains, a weight ratio and a delta-T line. SetAnalysisScalarsAndMeta writes
 * these into the output file's scalars and names the file, and SetAnalysisSummarries adds the
 * weight summary after the baseline one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.MercurySDTTestService;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    public class SdtMercuryWeightCalTransformation : SdtBaseTransformation
    {
        /// <summary>
        /// Position in the input list of the empty run and of the weighted run. CanTransform resets
        /// both to -1 and then assigns them; Transform and UpperTemperature read them afterwards.
        /// </summary>
        private int _emptyRunIndex;
        private int _sampleRunIndex;
        /// <summary>
        /// Column numbers in TAMatrix copies built from _requiredSignals. They follow that list's
        /// order, so the literal columns 0, 1, 2 and 4 used in Transform mean temperature, sample
        /// weight, reference weight and delta T.
        /// </summary>
        const int TemperatureColumn = 0;
        const int SampleWeightColumn = 1;
        const int ReferenceWeightColumn = 2;
        const int RawTemperatureColumn = 3;
        const int DeltaTColumn = 4;
        /// <summary>
        /// Per-input values indexed like the results list. The masses are the test's calibration
        /// masses scaled by 1e-6, and _isTypeR records whether that file reported a type R
        /// thermocouple.
        /// </summary>
        private readonly double[] _sampleMass = new double[ 2];
        private readonly double[] _referenceMass = new double[ 2];
        private readonly bool[] _isTypeR = new bool[2]; 
        /// <summary>
        /// Fixed lower fit temperature, also written out as the lower temperature limit scalar.
        /// </summary>
        const double LowerTemperature = 200;

        /// <summary>
        /// Signals that each input file's first step must contain. The order is relied on:
        /// Transform takes index 3 as the signal whose first valid point starts the delta-T table,
        /// and it reads matrix columns by position.
        /// </summary>
        private readonly List<Guid> _requiredSignals = new List<Guid>
                                                           {
                                                               VariableConstants.Temperature,
                                                               SDTWeightCalAnalysisVariables.SampleWeightVariable,
                                                               SDTWeightCalAnalysisVariables.RefWeightVariable,
                                                               SDTWeightCalAnalysisVariables.UncalibratedReferenceTemperature,
                                                               SDTWeightCalAnalysisVariables.UncalibratedTemperatureDifference
                                                   
                                                           };

        private double UpperTemperature
        {
            get
            {
                // Reads _emptyRunIndex, so it means something only after CanTransform has found
                // the empty run. A type R thermocouple gives 1400 and any other type gives 1100.
                if (!_isTypeR[_emptyRunIndex])
                {
                    return 1100; 
                }
                return 1400; 
            }
        }

        /// <summary>
        /// Results of the last Transform call, kept as fields so SetAnalysisScalarsAndMeta can
        /// write them: beam weights, 200-degree readings, gains, masses, weight ratio, delta-T line
        /// and temperature range.
        /// </summary>
        private double _rbw;
        private double _rbw200;
        private double _rbg;
        private double _sbw;
        private double _sbw200;
        private double _sbg;
        private double _wr;
        private double _ws;
        private double _wRatio;
        private double _deltaTSlope;
        private double _deltaTOffset;
        private double _stopTemperature;
        private double _startTemperature;
        private double _lastTemperature;



        public override string Type
        {
            get
            {
                return MercurySdtTransformationTypes.Weight;
            }
        }

        public override string FileNameModifier
        {
            get
            {
                return Resources.FileNameModifierWeightCalibration;
            }
        }

        public override string TransformationName
        {
            get
            {
                return Resources.TransformationNameWeightCalibration;
            }
        }


        public override bool CanTransform(List<IResultsFile> results)
        {
            // LastResult starts at None and is overwritten by each failing check, so after a false
            // return it names the last problem found. Only a full pass sets Success.
            LastResult = AutoCalResult.None;

            if (!base.CanTransform(results))
            {
                return false;
            }
            LastResult = AutoCalResult.None;

            // Exactly two files are needed, because one must be the empty run and the other the
            // weighted run.
            if (results.Count != 2)
            {
                return false;
            }

            // Reset so that an assignment left over from a previous call cannot satisfy the check
            // after the loop.
            _emptyRunIndex = -1;
            _sampleRunIndex = -1;

            for (int i = 0; i < 2; i++)
            {
                ResultsFileMercurySDT testFile = results[i] as ResultsFileMercurySDT;

                if (testFile == null ||
                    testFile.ProcedurePreamble == null ||
                    testFile.ProcedurePreamble.Test_TestType != MercuryProcedureType.CalibrationWeightCalibration)
                {
                    return false;
                }

                // Only get records are searched for the thermocouple type.
                List<MercuryGetRecord> records = testFile.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

                if (
                     testFile.Sample is SampleThermal)
                {
                    SDTCmdGetThermocoupleTypeResponse cmdResponse = new SDTCmdGetThermocoupleTypeResponse();

                    // Only the first record with this substatus is decoded. If no such record
                    // exists, the file fails with a thermocouple result.
                    MercuryGetRecord tcTypeLastRecord = records.FirstOrDefault(x => x.Substatus == 0x03000002);

                    if (tcTypeLastRecord != null)
                    {
                        Exception err;
                        // The first four data bytes are skipped before the rest is parsed as the
                        // thermocouple type response.
                        InstrumentItemBase.FromBinary(cmdResponse, tcTypeLastRecord.Data.GetRange(4, tcTypeLastRecord.Data.Count() - 4),
                                                              testFile.InstrumentProtocolVersion, out err);
                        _isTypeR[i] = cmdResponse.ThermocoupleType == MercuryThermocoupleTypeEnum.R;
                    }

                    else
                    {
                        LastResult = AutoCalResult.SampleThermocoupleTypeMismatch;
                        MainAppNotify.NotifyNoDialogDebug("Cannot transform Weight Calibration: Thermocouple Type missing in file", null, false);
                        return false;
                    }

                    // Masses are scaled by 1e-6 here and multiplied by 1e6 again when written as
                    // scalars, so a value of 12.5 is stored as 12.5e-6 and reported as 12.5.
                    double sampleMass = ((ISdtTest)testFile.TestObject).SampleMassCal.DoubleValue * 1e-6;
                    double referenceMass = ((ISdtTest)testFile.TestObject).ReferenceMassCal.DoubleValue * 1e-6;
                    _sampleMass[i] = sampleMass;
                    _referenceMass[i] = referenceMass;

                    // A mass counts as empty when it is NaN or near zero.
                    bool emptySample = double.IsNaN(sampleMass) || sampleMass.IsZeroish();
                    bool emptyRef = double.IsNaN(referenceMass) || referenceMass.IsZeroish();

                    // Both masses empty marks the empty run, both set marks the weighted run, and
                    // one of each fails at once. Two empty files leave _sampleRunIndex at -1 and
                    // two weighted files leave _emptyRunIndex at -1; both cases fail after the
                    // loop.
                    if (emptySample && emptyRef)
                    {
                        _emptyRunIndex = i;
                    }
                    else if (!emptySample && !emptyRef)
                    {
                        _sampleRunIndex = i;
                    }
                    else
                    {
                        LastResult = AutoCalResult.SampleReferenceMassMismatch;
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Reference and Sample Size mismatch");
                        return false;
                    }
                }
                else
                {
                    LastResult = AutoCalResult.SampleInformationNotFound;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Sample information null");
                    return false;
                }
                // Each file must hold exactly one step, and that step's matrix must contain every
                // required signal. Both problems can be reported for one file, and LastResult then
                // holds the missing-signal result.
                if (testFile.Count != 1 || testFile[0].Matrix.ContainsVariables(_requiredSignals) == false)
                {
                    if (testFile.Count != 1)
                    {
                        LastResult = AutoCalResult.IncorrectStepCount;
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Incorrect number of steps.");
                    }
                    // The Count > 0 guard keeps testFile[0] from being read when the file has no
                    // steps.
                    if (testFile.Count > 0 && testFile[0].Matrix.ContainsVariables(_requiredSignals) == false)
                    {
                        LastResult = AutoCalResult.IncorrectSignalMissing;
                        System.Text.StringBuilder missingValues = new System.Text.StringBuilder();
                        foreach (Guid guid in _requiredSignals)
                        {
                            if (!testFile[0].Matrix.ContainsVariable(guid))
                            {
                                // Each missing signal's Guid is appended with a leading comma and
                                // space.
                                missingValues.Append(", " + guid);
                            }
                        }
                       MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification,
                            "Cannot transform Weight Calibration: Missing Signals: " + missingValues);
                    }
                    return false;

                }
            }

            if (_emptyRunIndex == -1 || _sampleRunIndex == -1)
            {
                if (_emptyRunIndex == -1)
                {
                    LastResult = AutoCalResult.SampleReferenceMassMismatch;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Could not find empty run file");
                }
                if (_sampleRunIndex == -1)
                {
                    LastResult = AutoCalResult.SampleReferenceMassMismatch;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Could not find weighted run file");
                }
                return false;
            }

            // Both runs must report the same thermocouple type.
            if (_isTypeR[0] != _isTypeR[1])
            {
                LastResult = AutoCalResult.SampleThermocoupleTypeMismatch;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Thermocouple types mismatch between two files");
                return false;
            }

            // Each pass reads the empty run's temperature at its last valid index, limited to the
            // shorter file's length and truncated. A last temperature of 349 gives 249 and fails;
            // 350 gives 250 and passes.
            foreach (IResultsFile file in results)
            {
                int pointCount = Math.Min(((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.PointCount,
                                          ((IResultsFileMain)results[_sampleRunIndex])[0].Matrix.PointCount);

                double[] tempData = ((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.GetDoubles(SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, pointCount, true);

                var lastValidIndex = ((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.GetLastValidDefinedAndNotHiddenIndex(SDTHeatFlowAnalysisVariables.TemperatureVariable);

                // The last valid temperature is clamped to the shorter file's point count and
                // truncated to an integer. Less 100, it must reach 250, so the upper fit point lies
                // at least 50 degrees above the 200 degree lower fit point.
                _lastTemperature = (int)tempData[Math.Min(lastValidIndex, pointCount - 1)];
                //Make sure we have at least 50 degrees to fit.
                if (_lastTemperature - 100 < 250)
                {
                    LastResult = AutoCalResult.NotEnoughData;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Cannot transform Weight Calibration: Not enough data in file");
                    return false;
                }
            }

            LastResult = AutoCalResult.Success;
            return true;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            //this transformation takes two files and no step indices
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // The single output file is the base on every path, including the null return.
            baseFileIndex = 0;

            // CanTransform fills in the run indices, masses and thermocouple types that the rest
            // of this method reads. If it fails, null is returned.
            if (CanTransform(results))
            {
                _emptyFile = results[_emptyRunIndex];
                ResultsFileMercurySdtCalAnalysis file = new ResultsFileMercurySdtCalAnalysis();

                // This zone receives the delta-T table built below.
                IResultsZone zone = file.AddZone(ProcedureType.SdtMercuryWeightCal, false, false, false, false);
                zone.Name = Resources.DeltaTCalibration;
                zone.RampType = 8;

                // Index 3 is the uncalibrated reference temperature signal. Its first valid index
                // selects the table's starting temperature.
                Guid signal = _requiredSignals[3];

                //It is possible that the files have different numbers of points. 
                int pointCount = Math.Min(((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.PointCount,
                                          ((IResultsFileMain)results[_sampleRunIndex])[0].Matrix.PointCount);

                double[] tempData = ((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.GetDoubles(SDTWeightCalAnalysisVariables.TemperatureVariable, 0, pointCount, true);

                _startTemperature = LowerTemperature;

                var lastValidIndex = ((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.GetLastValidDefinedAndNotHiddenIndex(SDTWeightCalAnalysisVariables.TemperatureVariable);

                // This is the same truncated last temperature that CanTransform checked. It ends
                // the delta-T table and, less 100, gives the upper fit point.
                _lastTemperature = (int)tempData[Math.Min(lastValidIndex, pointCount - 1)];
                // Rounds down to a multiple of 50, so 1187 gives 1187 - 37 = 1150. The value is
                // used only as the upper temperature limit scalar.
                _stopTemperature = (_lastTemperature - (_lastTemperature % _temperatureIncrementForHeatFlowandWeight_C));

                // These notifications log intermediate values at error level; the calculation
                // continues after each one.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: Start temp found to be = " + _startTemperature);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: last temp found to be = " + _lastTemperature);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: Upper temp used is = " + (_lastTemperature - 100));


                // Summaries are added in a fixed order, baseline first and weight second, and
                // SetAnalysisSummarries checks for exactly two.
                file.AnalysisSummaries = new List<ICalibrationSummaryBase>();

                // If the first file's document has no such instrument, no baseline summary or
                // delta-T table is built, and no weight summary is added at the end.
                TriosMercuryCommonInstrument instrument = ((IResultsFileMain)results[0]).Doc.Instrument as TriosMercuryCommonInstrument;
                //Calculate Delta Temperature for Base File
                if (instrument != null)
                {
                    // RemoveNaN is applied only to this copy, which feeds the table interpolation.
                    // The empty-run matrix used for the weight fit below is built again without
                    // it.
                    TAMatrix baseMatrix = new TAMatrix(((IResultsFileMain)results[_emptyRunIndex])[0].Matrix, _requiredSignals, false);

                    baseMatrix.RemoveNaN();

                    SdtMercuryBaselineCalTransformation baseTransformer = new SdtMercuryBaselineCalTransformation();
                    int outParamId;
                    List<IResultsFile> tempBaseFile = new List<IResultsFile>();
                    // The baseline transformation runs on the empty run alone, and its out
                    // parameter is ignored.
                    List<IResultsFile> baseFiles = baseTransformer.Transform(new List<IResultsFile> { results[_emptyRunIndex] }, out outParamId);
                    // On this path only the weight summary is added, so SetAnalysisSummarries
                    // returns false. The file is then returned without the fitted scalars or its
                    // file name.
                    if (baseFiles == null)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification,
                        "Heat flow calibration: Failed to create Baseline Calibration from input files");
                        SetAnalysisSummarries(file, instrument);
                        return new List<IResultsFile> { file };
                    }

                    tempBaseFile.Add(baseFiles[0]);

                    // The baseline file is given the analysis file's experiment id, so both
                    // summaries carry the same id.
                    ScalarBucket scalars = file.ScalarPool.MainBucket;
                    ((IHasScalars)tempBaseFile[0]).ScalarPool.MainBucket[ThermalScalarIds.ExperimentId].SetValue(scalars[ThermalScalarIds.ExperimentId].GetString());
                    ICalibrationSummaryBase baseSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.Baseline, tempBaseFile[0]);
                    file.AnalysisSummaries.Add(baseSummary);

                    // The starting temperature is the empty run's temperature at the first valid
                    // point of the reference-temperature signal.
                    double tempTemp = tempData[((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.GetFirstValidDefinedAndNotHiddenIndex(signal)];
                    // Rows run every 5 degrees from the start up to the last temperature,
                    // truncated. For example, start 30 and last 1187 give 1157 / 5 = 231.4, so 231
                    // + 1 = 232 rows ending at 1185.
                    int tempTableSize = (int)((_lastTemperature - tempTemp) / _temperatureIncrementForDeltaT_C) + 1;

                    ResultsMatrix matrix = zone.Matrix;
                    matrix.AddVariable(SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature);
                    matrix.AddVariable(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference);

                    matrix.AddPoint(tempTableSize);

                    for (int index = 0; index < tempTableSize; index++)
                    {
                        double tempValue = tempTemp + (_temperatureIncrementForDeltaT_C) * (index);
                        matrix.SetValue(SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature, index, tempValue, FromExperiment.Yes);
                        // Delta T (column 4) is interpolated against temperature (column 0) of the
                        // NaN-cleaned empty run.
                        double deltaTValue = baseMatrix.LinearInterpolate(0, 4, tempValue, false);
                        matrix.SetValue(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference, index, deltaTValue, FromExperiment.Yes);
                    }
                }

                //Do Delta Temperature Calculations

                /*reference beam - empty and weighted runs*/

                TAMatrix emptyMatrix = new TAMatrix(((IResultsFileMain)results[_emptyRunIndex])[0].Matrix, _requiredSignals, false);

                // In the empty run, column 1 (sample beam) supplies the y values and column 2
                // (reference beam) the x values. Each is read at 200 degrees and at 100 degrees
                // below the last temperature.
                double yAtLowerTemperature = emptyMatrix.LinearInterpolate(0, 1, LowerTemperature, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: sln  = " + yAtLowerTemperature);
                double yAtUpperTemperature = emptyMatrix.LinearInterpolate(0, 1, _lastTemperature - 100, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: shn  = " + yAtUpperTemperature);
                double xRbwAtLowerTemperature = emptyMatrix.LinearInterpolate(0, 2, LowerTemperature, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: rln  = " + xRbwAtLowerTemperature);
                double xRbwAtUpperTemperature = emptyMatrix.LinearInterpolate(0, 2, _lastTemperature - 100, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: rhn  = " + xRbwAtUpperTemperature);

                /*sample beam*/

                TAMatrix weightedMatrix = new TAMatrix(((IResultsFileMain)results[_sampleRunIndex])[0].Matrix, new List<Guid>
                {
                    VariableConstants.Temperature,
                    ThermalVariableConstants.SampleWeightRawMV, ThermalVariableConstants.ReferenceWeightRawMV
                }, ((IResultsFileMain)results[_emptyRunIndex])[0].Matrix.PointCount);

                // The weighted run uses its raw sample and reference weight signals in the same
                // column order, read at the same two temperatures.
                double ySbwAtLowerTemperature = weightedMatrix.LinearInterpolate(0, 1, LowerTemperature, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: slw  = " + ySbwAtLowerTemperature);
                double ySbwAtUpperTemperature = weightedMatrix.LinearInterpolate(0, 1, _lastTemperature - 100, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: shw  = " + ySbwAtUpperTemperature);
                double xSbwAtLowerTemperature = weightedMatrix.LinearInterpolate(0, 2, LowerTemperature, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: rlw  = " + xSbwAtLowerTemperature);
                double xSbwAtUpperTemperature = weightedMatrix.LinearInterpolate(0, 2, _lastTemperature - 100, false);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: rhw  = " + xSbwAtUpperTemperature);



                // Both masses come from the weighted run, because the empty run's masses are empty
                // by construction.
                _wr = _referenceMass[_sampleRunIndex];
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _wr  = " + _wr);
                _ws = _sampleMass[_sampleRunIndex];
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _ws  = " + _ws);
                // Take reference readings of 1.0 and 1.2 empty and 1.5 and 1.8 weighted. The
                // offset at 200 degrees is 0.5, the empty rise is 0.2 and the weighted rise is
                // 0.3, giving 0.5 * 0.2 / (0.3 - 0.2) = 1.0. Equal rises make the denominator
                // zero, which in double arithmetic gives infinity or NaN rather than an exception.
                _rbw = (xSbwAtLowerTemperature - xRbwAtLowerTemperature) * (xRbwAtUpperTemperature - xRbwAtLowerTemperature) / (xSbwAtUpperTemperature - xSbwAtLowerTemperature - (xRbwAtUpperTemperature - xRbwAtLowerTemperature));
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _rbw  = " + _rbw);
                // The same formula applied to the sample beam's readings.
                _sbw = (ySbwAtLowerTemperature - yAtLowerTemperature) * (yAtUpperTemperature - yAtLowerTemperature) / (ySbwAtUpperTemperature - ySbwAtLowerTemperature - (yAtUpperTemperature - yAtLowerTemperature));
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _sbw  = " + _sbw);
                // Gain is the mass divided by the 200-degree reading difference, so a mass of
                // 10e-6 over 0.5 gives 2e-5.
                _rbg = _wr / (xSbwAtLowerTemperature - xRbwAtLowerTemperature);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _rbg  = " + _rbg);
                _sbg = _ws / (ySbwAtLowerTemperature - yAtLowerTemperature);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _sbg  = " + _sbg);
                // The sample beam's extra rise times the reference offset, divided by the sample
                // offset times the reference beam's extra rise. With sample readings of 2.0 and
                // 2.3 empty and 2.4 and 2.8 weighted, plus the reference example above, this is
                // 0.1 * 0.5 / (0.4 * 0.1) = 1.25.
                _wRatio = (ySbwAtUpperTemperature - ySbwAtLowerTemperature - (yAtUpperTemperature - yAtLowerTemperature)) * (xSbwAtLowerTemperature - xRbwAtLowerTemperature) / ((ySbwAtLowerTemperature - yAtLowerTemperature) * (xSbwAtUpperTemperature - xSbwAtLowerTemperature - (xRbwAtUpperTemperature - xRbwAtLowerTemperature)));
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _wRatio  = " + _wRatio);

                // The empty run's readings at 200 degrees are kept unscaled here and multiplied by
                // 1000 only when written out.
                _rbw200 = xRbwAtLowerTemperature;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _rbw200  = " + _rbw200);
                _sbw200 = yAtLowerTemperature;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _sbw200  = " + _sbw200);

                // A straight line is fitted through two points: the empty-run reference beam at
                // 200 degrees and at 100 degrees below the last temperature. The slope is (y2 - y1) / (x2 - x1), so
                // 1.0 at 200 and 1.2 at 1100 give 0.2 / 900.
                Statistics deltaT = new Statistics();
                deltaT.AddPoint(LowerTemperature, xRbwAtLowerTemperature);
                deltaT.AddPoint(_lastTemperature - 100, xRbwAtUpperTemperature);

                _deltaTSlope = deltaT.Slope;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation:Delta T Slope and offsets, x1 = " + LowerTemperature + " y1 = " + xRbwAtLowerTemperature + " x2 = " + (_lastTemperature - 100) + " y2 = " + xRbwAtUpperTemperature);



                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _deltaTSlope  = " + _deltaTSlope);
                _deltaTOffset = deltaT.Intercept;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorStatus.UnexpectedNotification, "Weight Transformation: _deltaTOffset  = " + _deltaTOffset);

                // Scalars are read from the fields set above, so this call must come after all of
                // them.
                SetAnalysisScalarsAndMeta(results, file);

                // The instrument is looked up again the same way, because the weight summary needs
                // it.
                instrument = ((IResultsFileMain)results[0]).Doc.Instrument as TriosMercuryCommonInstrument;
                if (instrument != null)
                {
                    SetAnalysisSummarries(file, instrument);
                }

                return new List<IResultsFile> { file };
            }

            // Null means CanTransform rejected the inputs, and its LastResult gives the reason.
            return null;
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // A new object is created on each read, adding the summary view to the defaults.
                return new ResultsDocDefaultViews(false)
                           {
                               AdditionalViews =
                                   {
                                       AppViewType.SummaryView
                                   }
                           };
            }
        }

        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            //create summary for transformed file
            ICalibrationSummaryBase summary = instrument.CreateSpecificCalSummary(CalibrationTypes.Weight, file);

            // Without a summary, nothing is added and false is returned.
            if (summary == null)
            {
                return false;
            }

            file.AnalysisSummaries.Add(summary);

            // True only when the baseline summary was added earlier, giving baseline plus weight.
            // On the baseline-failure path the count is 1.
            if (file.AnalysisSummaries.Count != 2)
            {
                return false;
            }
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // Base scalars are set first, then the calibration values below.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);


            ScalarBucket scalars = analysisFile.ScalarPool.MainBucket;
            // The lower limit is 200; the upper limit is the last temperature rounded down to a
            // multiple of 50.
            scalars[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
            scalars[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);

            // Beam values are multiplied by 1000, and gains by 1e6 / 1000, which is also 1000; a
            // gain of 2e-5 is stored as 0.02.
            scalars[ThermalScalarIds.ReferenceBeamWeight_mv].SetNumericValue(_rbw * 1000);
            scalars[ThermalScalarIds.ReferenceBeamWeight200_mv].SetNumericValue(_rbw200 * 1000);
            scalars[ThermalScalarIds.ReferenceBeamGain_mg_mv].SetNumericValue(_rbg * (1e6) / 1000);

            scalars[ThermalScalarIds.SampleBeamWeight_mv].SetNumericValue(_sbw * 1000);
            scalars[ThermalScalarIds.SampleBeamWeight200_mv].SetNumericValue(_sbw200 * 1000);
            scalars[ThermalScalarIds.SampleBeamGain_mg_mv].SetNumericValue(_sbg * (1e6) / 1000);

            scalars[ThermalScalarIds.WeightRatio_float].SetNumericValue(_wRatio);
            // Masses undo the 1e-6 scaling applied in CanTransform.
            scalars[ThermalScalarIds.ReferenceWeight_mg].SetNumericValue(_wr * 1e6);
            scalars[ThermalScalarIds.SampleWeight_mg].SetNumericValue(_ws * 1e6);

            // The delta-T line's slope and intercept are scaled by 1e6.
            scalars[ThermalScalarIds.BaselineSlope_uv_C].SetNumericValue(_deltaTSlope * 1.0e6);
            scalars[ThermalScalarIds.BaselineOffset_uv].SetNumericValue(_deltaTOffset * 1.0e6);

            //Create filename
            DateTime date = DateTime.Now;

            // The stamp is the unpadded year, then two-digit month and day, an underscore, and
            // two-digit hour and minute, all in local time.
            string dateString = string.Format("{0}{1}{2}_{3}{4}", date.Year, date.Month.ToString("D2"),
                                                                   date.Day.ToString("D2"), date.Hour.ToString("D2"),
                                                                   date.Minute.ToString("D2"));

            // The template receives the instrument serial number followed by the date string.
            string fileName = string.Format((Resources.WeightCalFileNameTemplate), GetSerialNumber(analysisFile), dateString);

            ((ResultsFile)analysisFile).FullFileName = "[override]" + fileName;

        }

        #region Private Members

        /// <summary>
        /// Holds the empty-run input of the last successful Transform call.
        /// </summary>
        private IResultsFile _emptyFile;

        #endregion

        #region Private Members

        /// <summary>
        /// Step between rows of the delta-T table.
        /// </summary>
        private const double _temperatureIncrementForDeltaT_C = 5;
        /// <summary>
        /// Step to which the stop temperature is rounded down.
        /// </summary>
        private const double _temperatureIncrementForHeatFlowandWeight_C = 50;

        #endregion

    }

}
