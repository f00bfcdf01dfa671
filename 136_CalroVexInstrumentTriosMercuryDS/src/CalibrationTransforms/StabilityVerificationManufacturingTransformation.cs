/*
 * Compares repeated stabilization runs pair by pair to decide whether the signal has settled
 * between consecutive runs. CanTransform accepts a set of runs only when each run is a
 * stabilization test, all runs have the same zone count in multiples of three, and every zone
 * holds the required signals. Transform then sorts the runs by run date and builds a sampling grid
 * from the earliest run's first three zones. It interpolates DeltaT, and optionally DeltaT0, from
 * both runs of each pair on that grid and writes their differences as zones of a calibration
 * analysis file. The overall verdict is left in the static Result.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    
    
    
    public class StabilityVerificationManufacturingTransformation : ResultsTransformation
    {
        /// <summary>
        /// Thresholds indexed like _zoneNames: variable index times 3 plus segment, with DeltaT at
        /// 0–2 and DeltaT0 at 3–5. Transform overwrites them from instrument settings only when the
        /// instrument is online; otherwise the 1E-8 defaults or values from an earlier call remain.
        /// </summary>
        private readonly List<double> _passCriteria = new List<double> { 1E-8, 1E-8, 1E-8, 1E-8, 1E-8, 1E-8 };

        private readonly List<string> _zoneNames = new List<string> { "DeltaT low iso", "DeltaT ramp", "DeltaT high iso",
                                                                        "DeltaT0 low iso", "DeltaT0 ramp", "DeltaT0 high iso" };

        /// <summary>
        /// Undefined is the value of the static Result before any Transform call, since it is the
        /// enum's first member.
        /// </summary>
        public enum StabilityVerificationResult
        {
            Undefined,
            Pass,
            Fail,
            TooFewRuns,
            MaxRunsExceeded
        }

        /// <summary>
        /// Below this run count, no difference counts toward the verdict: zones are named
        /// "Untested" and Result stays TooFewRuns.
        /// </summary>
        private int _minRunCount = 4;

        /// <summary>
        /// When at least this many runs exist and any comparison still fails, Result becomes
        /// MaxRunsExceeded instead of Fail.
        /// </summary>
        private int _maxRunCount = 16;

        /// <summary>
        /// Static, so it is shared by every instance; each Transform call first resets it to
        /// TooFewRuns.
        /// </summary>
        public static StabilityVerificationResult Result { get; private set; }
        
        /// <summary>
        /// When true, only the ramp segment and only DeltaT are compared, giving one zone per run
        /// pair instead of six.
        /// </summary>
        private bool _deltaTRampOnly;
        
        /// <summary>
        /// Column indexes into matrices built from _requiredSignals, which lists the signals in
        /// this same order.
        /// </summary>
        private const int TimeColumn = 0;
        private const int TemperatureColumn = 1;
        private const int DeltaTColumn = 2;
        private const int DeltaT0Column = 3;

        private readonly List<Guid> _requiredSignals = new List<Guid> { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, ThermalVariableConstants.DeltaTUV, ThermalVariableConstants.DeltaT0UV };

        public override string Type
        {
            get { return MercuryDscTransformationTypes.MfgStability; }
        }

        public override string FileNameModifier
        {
            get { return "-mstability"; }
        }

        public override string TransformationName
        {
            get { return "Stability Verification"; }
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            bool result = false;

            // Any user level other than these three returns false.
            if (MainApp.App.UserLevel == UserLevels.Service || MainApp.App.UserLevel == UserLevels.Manufacturing || MainApp.App.UserLevel == UserLevels.TA)
            {
                // At least one results file is required. An empty list returns false from
                // CanTransform.
                if (results.Count > 0)
                {
                    result = true;

                    int pointsPerRun = -1;

                    foreach (IResultsFile resultsFile in results)
                    {
                        var resultsFileMercury = resultsFile as ResultsFileMercuryDSC;

                        // Once result turns false it never becomes true again, so the checks below
                        // simply skip the remaining files.
                        if (resultsFileMercury == null || resultsFileMercury.ProcedurePreamble == null || resultsFileMercury.ProcedurePreamble.Test_TestType != MercuryProcedureType.MfgStabilization)
                            result = false;

                        if (result)
                        {
                            // Transform pairs the first three zones of every run by index, so the
                            // zone count must be a multiple of three and the same for each run.
                            // Example: counts 3, 3, 6 fail at the third file.
                            int pointsThisRun = resultsFile.Count;
                            if (pointsThisRun % 3 != 0)
                                result = false;
                            else if (pointsPerRun != -1 && pointsThisRun != pointsPerRun)
                                result = false;
                            pointsPerRun = pointsThisRun;
                        }

                        if (result)
                        {
                            foreach (IResultsZone zone in resultsFile)
                            {
                                if (!zone.Matrix.ContainsVariables(_requiredSignals))
                                    result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            bool allInfo;
            // A missing or unparsable setting leaves allInfo false, so the default is the
            // ramp-only comparison.
            bool.TryParse((string)MainApp.App.Prefs.GetUserSetting("Manufacturing", "DSCStabilityAllInfo"), out allInfo);

            _deltaTRampOnly = !allInfo;

            var triosInstrument = ((IHasInstrument)MainApp.App).Instrument as TriosMercuryDSCInstrument;
            if (triosInstrument != null && triosInstrument.IsOnline)
            {
                var instSetting = triosInstrument.TheMercuryInstrument.Settings as DSCInstrumentSettings;
                if (instSetting != null)
                {
                    // Dividing by 1E9 turns a setting of 10 into 1E-8, the same value as the
                    // default threshold.
                    _passCriteria[0] = instSetting.MfgStabilizationThresholdDeltaTnVLowIso / 1E9;
                    _passCriteria[1] = instSetting.MfgStabilizationThresholdDeltaTnVRamp / 1E9;
                    _passCriteria[2] = instSetting.MfgStabilizationThresholdDeltaTnVHighIso / 1E9;

                    _passCriteria[3] = instSetting.MfgStabilizationThresholdDeltaT0nVLowIso / 1E9;
                    _passCriteria[4] = instSetting.MfgStabilizationThresholdDeltaT0nVRamp / 1E9;
                    _passCriteria[5] = instSetting.MfgStabilizationThresholdDeltaT0nVHighIso / 1E9;

                    _minRunCount = instSetting.MinMfgStabilizeRuns;
                    _maxRunCount = instSetting.MaxMfgStabilizationRuns;
                }
            }

            baseFileIndex = 0;
            IResultsFile resultsFile = null;
            // Result is left as TooFewRuns when CanTransform rejects the runs or fewer than
            // _minRunCount runs exist.
            Result = StabilityVerificationResult.TooFewRuns;
            bool createReturnDoc = true;

            if (CanTransform(results))
            {
                var segmentsPassed = true;

                // A false createReturnDoc means an open document already holds the analysis file;
                // it is updated in place and null is returned at the end.
                resultsFile = FindOrCreateTransformationFile(results, out createReturnDoc);

                using (Transaction.On(resultsFile))
                {
                    int runCount = results.Count;

                    var runDates = new DateTime[runCount];

                    // Zones from a previous transform are cleared so that reruns do not accumulate
                    // zones.
                    resultsFile.RemoveAllZones();

                    for (int run = 0; run < runCount; ++run)
                        runDates[run] = results[run].ScalarPool[ScalarIds.RunDateTime].GetDateTime();

                    IResultsFile[] resultsArray = results.ToArray();

                    // Sorts the result files by their run dates, so index i is always earlier than
                    // i+1 and the grid comes from the earliest run.
                    Array.Sort(runDates, resultsArray);

                    var exptTimeTemperatures = new TAVector[3];
                    var tmpColumns = new int[3];
                    for (int i = 0; i < 3; ++i)
                    {
                        //skip maintain segment if needed
                        var matrix = new TAMatrix(resultsArray[0][i].Matrix, _requiredSignals);
                        // An empty zone uses 0 as its first time.
                        double firstTime = matrix.RowCount > 0 ? matrix[0, 0] : 0;
                        // Trims the start of each grid segment relative to its first time plus 120
                        // in column 0; the other runs are not trimmed, only sampled at these
                        // points.
                        matrix.RemoveLessThan(0, firstTime + 120);

                        // The ramp segment (index 1) is sampled against temperature, and the
                        // isothermal segments against time.
                        tmpColumns[i] = (i == 1) ? 1 : 0;
                        exptTimeTemperatures[i] = matrix.GetColumn(tmpColumns[i]);
                    }
                    
                    // One comparison per consecutive pair, so n runs give n-1 pairs, and a single
                    // run produces no zones.
                    for (int i = 0; i < runCount - 1; ++i)
                    {
                        int startSegment = 0;
                        int endSegment;

                        if (_deltaTRampOnly)
                        {
                            startSegment = 1;
                            endSegment = 1;
                        }
                        else
                            endSegment = 2;

                        //do the deltaT stabilization tests then the deltaT0 stabilization tests

                        for (int segment = startSegment; segment <= endSegment; ++segment)
                        {
                            TAVector exptsAndTemperaturesThisSegment = exptTimeTemperatures[segment];
                            int tempColumn = tmpColumns[segment];
                            int pointsThisSegment = exptsAndTemperaturesThisSegment.Count;

                            var lastResultTable = new TAMatrix(resultsArray[i][segment].Matrix, _requiredSignals);

                            var resultTable = new TAMatrix(resultsArray[i + 1][segment].Matrix, _requiredSignals);

                            int startVariable;

                            if (_deltaTRampOnly)
                                startVariable = 2;
                            else
                                startVariable = 3;

                            // diffCol 2 is DeltaT and 3 is DeltaT0. Example: diffCol 3 in segment
                            // 1 gives index 4, threshold _passCriteria[4] and the name "DeltaT0
                            // ramp".
                            for (int diffCol = 2; diffCol <= startVariable; ++diffCol)
                            {
                                //get segment and zone name
                                double passCriteria = _passCriteria[(diffCol - 2)*3 + segment];
                                Guid diffVar = diffCol == 2 ? ThermalVariableConstants.DeltaTResidual : ThermalVariableConstants.DeltaT0Residual;

                                IResultsZone destZone = resultsFile.AddZone(ProcedureType.UserDefined);
                                destZone.RampType = RampType.Isothermal;
                                destZone.Matrix.AddVariable(_requiredSignals[tempColumn]);
                                destZone.Matrix.AddVariable(diffVar);

                                // A zone starts as Pass once enough runs exist and switches to
                                // Fail as soon as one point exceeds the threshold.
                                string passCheck = results.Count >= _minRunCount ? "Pass" : "Untested";

                                if (pointsThisSegment > 0)
                                {
                                    destZone.Matrix.AddPoint(pointsThisSegment);
                                    destZone.Matrix.SetValues(0, 0, pointsThisSegment, exptsAndTemperaturesThisSegment.ToArray());
                                    var diff = new double[pointsThisSegment];
                                    for (int point = 0; point < pointsThisSegment; ++point)
                                    {
                                        // Both runs are interpolated at the grid's x values, so
                                        // runs sampled at different times can still be subtracted
                                        // point by point; the difference is the earlier run minus
                                        // the later one.
                                        double x1 = lastResultTable.LinearInterpolate(tempColumn, diffCol, exptsAndTemperaturesThisSegment[point]);
                                        double x2 = resultTable.LinearInterpolate(tempColumn, diffCol, exptsAndTemperaturesThisSegment[point]);
                                        diff[point] = x1 - x2;

                                        //fail check
                                        if (results.Count >= _minRunCount && Math.Abs(diff[point]) > passCriteria)
                                        {
                                            segmentsPassed = false;
                                            passCheck = "Fail";
                                        }
                                    }
                                    destZone.Matrix.SetValues(1, 0, pointsThisSegment, diff);
                                }
                                else
                                {
                                    // An empty grid segment fails even below _minRunCount, but
                                    // Result only uses segmentsPassed once the run count reaches
                                    // the minimum.
                                    segmentsPassed = false;
                                    passCheck = "Fail";
                                }

                                // Run numbers are 1-based, e.g. "DeltaT ramp 2-3 Fail" for the
                                // second and third runs by date.
                                destZone.Name = string.Format("{0} {1}-{2} {3}", _zoneNames[(diffCol - 2)*3 + segment], i + 1, i + 2,
                                                              passCheck);
                            }
                        }
                    }

                    // Views are rebuilt only when the file is attached to a document.
                    if (resultsFile.Doc != null)
                    {
                        resultsFile.Doc.RemoveAllViews();
                        resultsFile.Doc.CreateDefaultViews(ResultsDocDefaultViewType.StabilityVerificationManufacturing);
                    }
                }
                

                // Example with min 4 and max 16: with any failing point, 16 runs give
                // MaxRunsExceeded and 10 give Fail; with every point within its threshold, the
                // result is Pass at any count from 4 upward.
                if (results.Count >= _minRunCount)
                    Result = segmentsPassed ? StabilityVerificationResult.Pass : (results.Count >= _maxRunCount ? StabilityVerificationResult.MaxRunsExceeded : StabilityVerificationResult.Fail);
                
            }

            if (resultsFile != null)
            {
                // Only a newly created file is handed back for the caller to open.
                if (createReturnDoc)
                {
                    return new List<IResultsFile> { resultsFile };
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every open document and, since the loop does not stop at a match, takes the last
        /// one whose results are a ResultsFileMercuryDscCalAnalysis. If none is found, it creates a
        /// new, unattached file and leaves createDoc true.
        /// </summary>
        private IResultsFile FindOrCreateTransformationFile(List<IResultsFile> results, out bool createDoc)
        {
            IResultsFile transformationResults = null;
            createDoc = true;

            if (MainApp.App is IDocViewApp)
            {
                var docManager = ((IDocViewApp)MainApp.App).DocumentManager;

                IAppDoc[] docs = docManager.GetDocuments().ToArray();

                foreach (IAppDoc doc in docs)
                {
                    if (doc is IResultsDoc)
                    {
                        ResultsFileMercuryDscCalAnalysis calAnal = ((IResultsDoc)doc).Results as ResultsFileMercuryDscCalAnalysis;
                        if (calAnal != null)
                        {
                            transformationResults = calAnal;
                            createDoc = false;
                        }
                    }
                }
            }

            if (transformationResults == null)
            {
                transformationResults = new ResultsFileMercuryDscCalAnalysis();
            }

            return transformationResults;
        }

        /// <summary>
        /// Uses the same view type that Transform rebuilds on an existing document.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get { return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.StabilityVerificationManufacturing); }
        }
    }
}
