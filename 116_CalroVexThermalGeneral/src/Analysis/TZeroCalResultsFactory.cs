/*
 * Decides whether two thermal runs form a T-zero calibration pair, builds the calibration results
 * file from them, and reads the finished table back as a float array. A valid pair is one baseline
 * run and one sapphire run, either both with pans or both bare, from the same instrument and the
 * same method. CanCalibrate checks loaded results and sorts each run by sample masses and sizes
 * through ResultsType, while CanBeTransformed makes a lighter check from file paths.
 * BuildTZeroCalDoc first takes optional registry overrides from tweakTZero, then calls
 * CanCalibrate. It puts the runs in baseline, sapphire order, corrects and smooths both, and
 * writes one calibration zone plus scalars. TZeroBlob reads that zone back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class TZeroCalResultsFactory
    {
        /// <summary>
        /// Compared with the sample template that NGDataFileInfoSet reports for the whole pair, so
        /// both runs must have been started from this calibration template.
        /// </summary>
        private const string TZeroCalName = "DSC.CalibrationTypes.TZero";

        /// <summary>
        /// Every one of these signals must be present in a zone for ResultsType to sort a run;
        /// zones that lack any of them are logged and skipped.
        /// </summary>
        internal static List<Guid> RequiredSignals = new List<Guid> {
            VariableConstants.ExperimentTimeSeconds,
            ThermalVariableConstants.SampleTCUnc,
            ThermalVariableConstants.DeltaTUncUVFilt,
            ThermalVariableConstants.DeltaT0UncUVFilt,
            ThermalVariableConstants.T0CFilt
        };

        /// <summary>
        /// The order here sets the column order of the output matrix: calibration column i is
        /// written to variable i, and TZeroBlob and the CSV export read columns 0 to 4 by that
        /// order.
        /// </summary>
        private static readonly List<Guid> resultsList = new List<Guid>() {

            VariableConstants.Temperature,
            ThermalVariableConstants.CoefficientRr,
            ThermalVariableConstants.CoefficientRs,
            ThermalVariableConstants.CoefficientCr,
            ThermalVariableConstants.CoefficientCs
        };

        /// <summary>
        /// Column indexes passed to the CSV writer, covering all five output variables.
        /// </summary>
        private static readonly List<Int32> tzeroCSVCols = new List<Int32>() { 0,1,2,3,4 };

        public static bool CanCalibrate(List<IResultsFile> results, out bool hasPans)
        {
            // Runs the full check and drops the detailed reason.
            AutoCalResult discard;
            return CanCalibrate(results, out hasPans, out discard);
        }

        public static bool CanCalibrate(List<IResultsFile> results, out bool hasPans, out AutoCalResult autoCal)
        {
            // The success code is preset, and each failure path replaces it before returning
            // false, so callers can show why a pair was refused.
            hasPans = false;
            autoCal = AutoCalResult.ZeroPptAndRang;

            // Any count other than exactly two falls through to ZeroFileCount.
            if (results.Count == 2)
            {

                // On/Off, Pan/Bare Same

                var setmeta = new NGDataFileInfoSet(results);
                if (setmeta.SampleTemplate != TZeroCalName)
                {
                    autoCal = AutoCalResult.NotStarted;
                    return false;
                }

                // Both runs must be finished; a run still being recorded is refused before any
                // data is read.
                if (!setmeta[0].DFI.IsClosed ||
                    !setmeta[1].DFI.IsClosed)
                {
                    autoCal = AutoCalResult.RunIncomplete;
                    return false;
                }

                // A result of any other type becomes null here and is reported as ZeroFile1.
                var rf0 = results[0] as ResultsFileThermalNG;
                var rf1 = results[1] as ResultsFileThermalNG;

                if (rf0 == null || rf1 == null)
                {
                    autoCal = AutoCalResult.ZeroFile1;
                    return false;
                }


                // ZeroFile2 is reported both for differing methods and for a bad baseline/sapphire
                // pairing below.
                if (!CalmethodHelper.SameAs(rf0, rf1))
                {
                    autoCal = AutoCalResult.ZeroFile2;
                    return false;
                }

                if (rf0.DatafileInfo == null || rf1.DatafileInfo == null)
                {
                    autoCal = AutoCalResult.ZeroFile3;
                    return false;
                }

                var serial0 = rf0.DatafileInfo.InstrumentSerialNo;
                var serial1 = rf1.DatafileInfo.InstrumentSerialNo;

                if (serial0 != serial1)
                {
                    autoCal = AutoCalResult.ZeroFile4;
                    return false;
                }

                // The permission check comes after all file checks, so a user who lacks the
                // calibrate setting only sees ZeroFile for a pair that otherwise matches.
                if (!MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting))
                {
                    autoCal = AutoCalResult.ZeroFile;
                    return false;
                }


                var t0 = ResultsType(rf0);
                var t1 = ResultsType(rf1);

                bool valid = false;

                // The pair is valid only as one baseline and one sapphire with the same pan kind,
                // in either order. hasPans follows t1 alone, so t0 = BaselineBare with t1 =
                // SapphirePans sets hasPans true yet returns false. Invalid falls through every
                // case and stays false.
                switch (t1)
                {
                    case CalResultsType.BaselineBare:
                        valid = t0 == CalResultsType.SapphireBare;
                        break;
                    case CalResultsType.BaselinePans:
                        hasPans = true;
                        valid = t0 == CalResultsType.SapphirePans;
                        break;
                    case CalResultsType.SapphireBare:
                        valid = t0 == CalResultsType.BaselineBare;
                        break;
                    case CalResultsType.SapphirePans:
                        hasPans = true;
                        valid = t0 == CalResultsType.BaselinePans;
                        break;
                }

                autoCal = valid ? AutoCalResult.ZeroPptAndRang : AutoCalResult.ZeroFile2;
                return valid;
            }

            autoCal = AutoCalResult.ZeroFileCount;
            return false;
        }

        /// <summary>
        /// File-path form of the pair check: it needs no finished runs, no permission and no signal
        /// check, and it sorts runs with ResultsType2.
        /// </summary>
        public static bool CanBeTransformed(List<String> files, out bool hasPans)
        {
            hasPans = false;
            bool ret = false;

            if (files.Count == 2)
            {

                // On/Off, Pan/Bare Same

                var setmeta = new NGDataFileInfoSet(files);
                if (setmeta.SampleTemplate != TZeroCalName)
                    return false;

                // Each path is opened into its own results file only to read its metadata and
                // sample.
                var dfi0 = new NGDataFileInfo(files[0], true);
                var rf0 = new ResultsFileThermalNG(dfi0) { };
                var dfi1 = new NGDataFileInfo(files[1], true);
                var rf1 = new ResultsFileThermalNG(dfi1) { };

                if (!CalmethodHelper.SameAs(rf0, rf1))
                    return false;

                if (rf0.DatafileInfo == null || rf1.DatafileInfo == null)
                    return false;

                var serial0 = rf0.DatafileInfo.InstrumentSerialNo;
                var serial1 = rf1.DatafileInfo.InstrumentSerialNo;

                if (serial0 != serial1)
                    return false;

                var t0 = ResultsType2(rf0);
                var t1 = ResultsType2(rf1);

                switch (t1)
                {
                    case CalResultsType.BaselineBare:
                        ret = t0 == CalResultsType.SapphireBare;
                        break;
                    case CalResultsType.BaselinePans:
                        hasPans = true;
                        ret = t0 == CalResultsType.SapphirePans;
                        break;
                    case CalResultsType.SapphireBare:
                        ret = t0 == CalResultsType.BaselineBare;
                        break;
                    case CalResultsType.SapphirePans:
                        hasPans = true;
                        ret = t0 == CalResultsType.BaselinePans;
                        break;
                }
            }


            return ret;
        }

        /// <summary>
        /// Sorts a run by its sample alone. Pans count only when both pan masses are not near zero,
        /// and size only when both sizes are not near zero. For example, pan masses 50 and 51 with
        /// sizes 0 and 0 give BaselinePans, while adding sizes 25 and 24 gives SapphirePans.
        /// </summary>
        internal static CalResultsType ResultsType2(IResultsFile rf)
        {
            if (rf.Sample is SampleThermal stSample)
            {
                bool hasPan = stSample.ReferencePanMass.NotZeroish() && stSample.SamplePanMass.NotZeroish();
                bool hasSize = stSample.SampleSize.NotZeroish() && stSample.ReferenceSize.NotZeroish();

                return hasPan ? hasSize ? CalResultsType.SapphirePans : CalResultsType.BaselinePans :
                    hasSize ? CalResultsType.SapphireBare : CalResultsType.BaselineBare;
            }

            return CalResultsType.Invalid;
        }
        /// <summary>
        /// Same sorting as ResultsType2, but only for a thermal results file with at least three
        /// zones, and only once some zone holds all RequiredSignals. Otherwise it returns Invalid.
        /// </summary>
        internal static CalResultsType ResultsType(IResultsFile rf)
        {
            if (rf.Count < 3)
                return CalResultsType.Invalid;

            if (rf is ResultsFileThermalNG)
            {
                // The first zone that has every required signal and a thermal sample decides the
                // type; later zones are not looked at.
                foreach (var zone in rf)
                {
                    if (zone.Matrix.ContainsVariables(RequiredSignals))
                    {
                        if (rf.Sample is SampleThermal stSample)
                        {
                            bool hasPan = stSample.ReferencePanMass.NotZeroish() && stSample.SamplePanMass.NotZeroish();
                            bool hasSize = stSample.SampleSize.NotZeroish() && stSample.ReferenceSize.NotZeroish();

                            return hasPan ? hasSize ? CalResultsType.SapphirePans : CalResultsType.BaselinePans :
                                hasSize ? CalResultsType.SapphireBare : CalResultsType.BaselineBare;
                        }
                    }
                    else
                    {
                        // Logs each required signal missing from this zone, then moves on to the
                        // next zone.
                        foreach (var req in RequiredSignals)
                        {
                            if (!zone.Matrix.ContainsVariable(req))
                            {
                                var v = VariablesManager.Instance.FindVariable(req);
                                Trace.WriteLine("Missing TZero variable: " + req + " name: " + v.Name);
                            }
                        }
                    }
                }
            }
            return CalResultsType.Invalid;
        }
        /// <summary>
        /// Reads optional overrides from a current-user registry key. Each absent value keeps the
        /// caller's default, and a missing key changes nothing and sends no notice. Values are
        /// unboxed as int, so a value stored as another type throws InvalidCastException.
        /// </summary>
        private static void tweakTZero(ref int ptsIn, ref int ptsOut, ref double smoothIn, ref double smoothOut, ref double hTime, ref double hWidth,
            ref string csvFile)
        {

            using (RegistryKey tztweaker = Registry.CurrentUser.OpenSubKey(@"Software\CalroVex\Trios\1.0\NGDSCTZero"))
            if (tztweaker != null)
            {

                var x = tztweaker.GetValue("SourcePts");
                ptsIn = x != null ? (int)x : ptsIn;

                x = tztweaker.GetValue("TZeroPts");
                ptsOut = x != null ? (int)x : ptsOut;

                x = tztweaker.GetValue("SmoothIn");
                smoothIn = x != null ? (int)x : smoothIn;

                x = tztweaker.GetValue("SmoothOut");
                smoothOut = x != null ? (int)x : smoothOut;

                x = tztweaker.GetValue("HookTime");
                hTime = x != null ? (int)x : hTime;

                x = tztweaker.GetValue("HookWidth");
                hWidth = x != null ? (int)x : hWidth;

                x = tztweaker.GetValue("csvFile");
                csvFile = x != null ? (string)x : csvFile;

                // The notice reports points, smoothing and CSV name; hook time and width are not
                // part of the message.
                string prefsUsed = Resources.TZeroCalResultsFactory_tweakTZero_TZeroTweak__pts___0_____1__Smoothing___2_____3__CSVFile___4_;
                prefsUsed = string.Format(prefsUsed, ptsIn, ptsOut, smoothIn, smoothOut, csvFile);

                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Kind,
                    (ushort)10890,
                    prefsUsed);
            }
        }
        /// <summary>
        /// Returns a new results file in every case; it stays empty when CanCalibrate refuses the
        /// pair, so callers get no null.
        /// </summary>
        public static IResultsFile BuildTZeroCalDoc(List<IResultsFile> results, AutoCalAction analysisMode)
        {

            bool hasPans = false;

            // Defaults for resampled input and output points, FFT smoothing before and after
            // calibration, and hook levelling, all of which tweakTZero may replace.
            int ptsOut = 500;
            int ptIn = 1000;
            double smoothIn = 8.0;
            double smoothOut = 8.0;
            double hookTime = 30.0;
            double hookWidth = 30.0;

            string csvFile = "";

            tweakTZero(ref ptIn, ref ptsOut, ref smoothIn, ref smoothOut, ref hookTime, ref hookWidth, ref csvFile);

            var newRF = new ResultsFileThermalNG(InstrumentType.Discovery);

            if (CanCalibrate(results, out hasPans))
            {
                var t0 = ResultsType(results[0]);

                ResultsFileThermalNG rf0, rf1;

                if (hasPans)
                {
                    // After this, rf0 is always the baseline run and rf1 the sapphire run. For
                    // example, if results[0] is SapphirePans, then t0 is not BaselinePans, so rf0
                    // = results[1] and rf1 = results[0].
                    rf0 = (ResultsFileThermalNG)(t0 == CalResultsType.BaselinePans ? results[0] : results[1]);
                    rf1 = (ResultsFileThermalNG)(t0 == CalResultsType.BaselinePans ? results[1] : results[0]);
                }
                else
                {
                    rf0 = (ResultsFileThermalNG)(t0 == CalResultsType.BaselineBare ? results[0] : results[1]);
                    rf1 = (ResultsFileThermalNG)(t0 == CalResultsType.BaselineBare ? results[1] : results[0]);
                }

                var peeker0 = new NGDataFileInfoPeeker(rf0);
                var peeker1 = new NGDataFileInfoPeeker(rf1);

                // Sample and reference sizes come from the sapphire run, and the pan type comes
                // from the baseline run.
                var stSample0 = rf1.Sample as SampleThermal;
                var stSample1 = rf0.Sample as SampleThermal;
                double sampleSize = stSample0.SampleSize;
                double refSize = stSample0.ReferenceSize;
                string panType = stSample1.PanTypeId;

                // Each metadata field keeps the shared value when both runs agree, otherwise it
                // holds the mismatch text, so the saved calibration shows which fields differed.
                string instSN = peeker0.InstrumentSerialNumber == peeker1.InstrumentSerialNumber ? peeker0.InstrumentSerialNumber : Resources.CalibrationStr_Mismatch;
                string cellSN = peeker0.CellSerialNumber == peeker1.CellSerialNumber ? peeker0.CellSerialNumber : Resources.CalibrationStr_Mismatch;
                string gasType = peeker0.GasType == peeker1.GasType ? peeker0.GasType : Resources.CalibrationStr_Mismatch;
                string coolerType = peeker0.CoolerType == peeker1.CoolerType ? peeker0.CoolerType : Resources.CalibrationStr_Mismatch;

                var id1 = rf1.Id.ToString("D");
                var id2 = rf0.Id.ToString("D");

                string expIDs;
                // Puts the procedure ids in ascending order of their run GUID strings, so the same
                // two runs always give the same joined string whatever order they were passed in.
                if (string.Compare(id1, id2, StringComparison.Ordinal) > 0)
                    expIDs = peeker0.ProcId + "|" + peeker1.ProcId;
                else
                    expIDs = peeker1.ProcId + "|" + peeker0.ProcId;

                // A fresh GUID is made on every build, so each calibration gets its own id.
                var calID = Guid.NewGuid().ToString("D");


                // Both baseline lines come only from the baseline run and are then taken away from
                // both runs, one for the DeltaT signal and one for the DeltaT0 signal.
                GetIsoRampIsoSlope(rf0, 10, ThermalVariableConstants.T0CFilt, ThermalVariableConstants.DeltaTUncUVFilt,
                    out double slope, out double xOffset, out double yOffset);

                GetIsoRampIsoSlope(rf0, 10, ThermalVariableConstants.T0CFilt, ThermalVariableConstants.DeltaT0UncUVFilt,
                    out double slope0, out double xOffset0, out double yOffset0);

                //
                // Baseline
                //
                var baselineMatrix = TZCalMatrix.BuildMatrix(rf0, ptIn);
                // Takes the baseline line away from columns 2 and 3, using column 1 as the x
                // value. With slope 0.002, xOffset 30 and yOffset 0.1, a row at 130 loses
                // 0.002*100+0.1 = 0.3.
                for (int i = 0; i < baselineMatrix.RowCount; ++i)
                {
                    var currentTemp = baselineMatrix[i, 1];
                    baselineMatrix[i, 2] -= slope * (currentTemp - xOffset) + yOffset;
                    baselineMatrix[i, 3] -= slope0 * (currentTemp - xOffset0) + yOffset0;
                }

                // A smoothing value of zero or less, such as SmoothIn set to 0 in the registry,
                // skips all input smoothing.
                if (smoothIn > 0.0)
                {
                    baselineMatrix.FFTSmooth(1, smoothIn);
                    baselineMatrix.FFTSmooth(9, smoothIn);
                    baselineMatrix.FFTSmooth(2, smoothIn);
                    baselineMatrix.FFTSmooth(3, smoothIn);
                }

                baselineMatrix.CalcSignals();

                // These columns are smoothed only after CalcSignals, so whatever it writes into
                // them is what gets filtered.
                if (smoothIn > 0.0)
                {
                    baselineMatrix.FFTSmooth(7, smoothIn);
                    baselineMatrix.FFTSmooth(8, smoothIn);
                    baselineMatrix.FFTSmooth(10, smoothIn);
                }

                //
                // Sapphire
                //
                var sapphireMatrix = TZCalMatrix.BuildMatrix(rf1, ptIn);
                for (int i = 0; i < sapphireMatrix.RowCount; ++i)
                {
                    var currentTemp = sapphireMatrix[i, 1];
                    sapphireMatrix[i, 2] -= slope * (currentTemp - xOffset) + yOffset;
                    sapphireMatrix[i, 3] -= slope0 * (currentTemp - xOffset0) + yOffset0;
                }

                if (smoothIn > 0.0)
                {
                    sapphireMatrix.FFTSmooth(1, smoothIn);
                    sapphireMatrix.FFTSmooth(2, smoothIn);
                    sapphireMatrix.FFTSmooth(3, smoothIn);
                    sapphireMatrix.FFTSmooth(9, smoothIn);
                }

                sapphireMatrix.CalcSignals();

                if (smoothIn > 0.0)
                {
                    sapphireMatrix.FFTSmooth(7, smoothIn);
                    sapphireMatrix.FFTSmooth(8, smoothIn);
                }

                //
                // CAL
                //
                TZCalResults calResults;
                // The pan constructor also takes the pan masses of both runs; the bare one works
                // from sizes and the two matrices alone.
                if (hasPans)
                {
                    var massPanRef0 = ((SampleThermal)rf0.Sample).ReferencePanMass;
                    var massPanSpl0 = ((SampleThermal)rf0.Sample).SamplePanMass;
                    var massPanRef = ((SampleThermal)rf1.Sample).ReferencePanMass;
                    var massPanSpl = ((SampleThermal)rf1.Sample).SamplePanMass;

                    calResults = new TZCalResults(ptsOut, sampleSize, refSize, massPanSpl0, massPanRef0, massPanSpl, massPanRef, baselineMatrix, sapphireMatrix);
                }
                else
                    calResults = new TZCalResults(ptsOut, sampleSize, refSize, baselineMatrix, sapphireMatrix);

                // Level the hooks
                calResults.ExtrapolateAwayHook(hookTime, hookWidth, 3);
                calResults.ExtrapolateAwayHook(hookTime, hookWidth, 4);
                calResults.ExtrapolateAwayHook(hookTime, hookWidth, 1);
                calResults.ExtrapolateAwayHook(hookTime, hookWidth, 2);

                // Output smoothing runs after hook levelling, so the levelled ends are smoothed
                // too.
                if (smoothOut > 0.0)
                {
                    calResults.FFTSmooth(4, smoothOut);
                    calResults.FFTSmooth(3, smoothOut);
                    calResults.FFTSmooth(2, smoothOut);
                    calResults.FFTSmooth(1, smoothOut);
                }

                var newZone = newRF.AddZone();
                newZone.Name = Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_TZero_Cal;
                newZone.ProcedureType = ProcedureType.TzSensorCal;
                // TzSensorCal with RampType 1 is exactly what TZeroBlob checks before reading this
                // zone back.
                newZone.RampType = 1;

                var matrix = newZone.Matrix;


                using (var trans = Transaction.On(matrix))
                {
                    // Variables are added and points are filled inside one transaction on the
                    // matrix.
                    foreach (var il in resultsList)
                        matrix.AddVariable(il);

                    matrix.AddPoint(ptsOut);
                    // calResults is indexed as row, column, while SetValue takes column, then
                    // point.
                    for (int j = 0; j < ptsOut; ++j)
                        for (int i = 0; i < calResults.ColumnCount; ++i)
                            matrix.SetValue(i, j, calResults[j, i]);
                }

                // The scalars record the mode, the line fits and the shared metadata that go with
                // the table.
                var bucket = newRF.ScalarPool.MainBucket;

                ((SuperValue)bucket[ThermalScalarIds.TZeroCalMode]).SetValue(hasPans ? 1 : 0);
                ((SuperValue)bucket[ThermalScalarIds.AutoAnalysisMode]).SetValue((int)analysisMode);

                ((SuperValue)bucket[ThermalScalarIds.LowerTempLimit]).SetNumericValue(matrix.GetDouble(0, 0));
                ((SuperValue)bucket[ThermalScalarIds.UpperTempLimit]).SetNumericValue(matrix.GetDouble(0, matrix.PointCount - 1));
                ((SuperValue)bucket[ThermalScalarIds.DeltaTCalSlope]).SetNumericValue(slope);
                ((SuperValue)bucket[ThermalScalarIds.DeltaTCalOffset]).SetNumericValue(yOffset);
                ((SuperValue)bucket[ThermalScalarIds.DeltaTZeroCalSlope]).SetNumericValue(slope0);
                ((SuperValue)bucket[ThermalScalarIds.DeltaTZeroCalOffset]).SetNumericValue(yOffset0);

                ((SuperValue)bucket[ScalarIds.InstrumentSerialNumber]).SetValue(instSN);
                ((SuperValue)bucket[ThermalScalarIds.CellSerialNumber]).SetValue(cellSN);
                ((SuperValue)bucket[ThermalScalarIds.CoolerTypeId]).SetValue(coolerType);
                ((SuperValue)bucket[ScalarIds.HeatingRate]).SetNumericValue(calResults.RampRate);
                ((SuperValue)bucket[ScalarIds.ThermalSampleSize]).SetNumericValue(sampleSize);
                ((SuperValue)bucket[ThermalScalarIds.PanTypeId]).SetValue(panType);
                ((SuperValue)bucket[ThermalScalarIds.GasTypeId]).SetValue(gasType);

                ((SuperValue)bucket[ThermalScalarIds.ExperimentId]).SetValue(expIDs);
                ((SuperValue)bucket[ThermalScalarIds.CalibrationId]).SetValue(calID);

                ((SuperValue)bucket[ThermalScalarIds.TZeroBaselineRefFile]).SetValue(rf0.Sample.FileName.Length == 0 ? rf0.Name : rf0.Sample.FileName);
                ((SuperValue)bucket[ThermalScalarIds.TZeroSapphireRefFile]).SetValue(rf1.Sample.FileName.Length == 0 ? rf1.Name : rf1.Sample.FileName);

                // CSV export only happens when a file name came from the registry, since the
                // default is empty, and only when the app exposes an instrument for its data
                // folder.
                if (MainApp.App is IHasInstrument && csvFile.Length > 0)
                {
                    var instType = ((IHasInstrument)MainApp.App).Instrument.InstrumentTypeName;
                    var tzFilePath = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Shared, instType);
                    if (!System.IO.Directory.Exists(tzFilePath))
                        System.IO.Directory.CreateDirectory(tzFilePath);
                    var path = System.IO.Path.Combine(tzFilePath, csvFile);
                    // A notice is sent only when the write succeeds; a failed write is silent
                    // here.
                    if (ThermalUtils.WriteCSVFile(matrix, path, tzeroCSVCols))
                    {
                        string oob = Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_Wrote_TZero_CSV_file__ + path;
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Kind,
                          (ushort)10890,
                          oob);
                    }
                }

                // At this user level the corrected baseline and sapphire matrices are added as
                // extra zones, after the calibration zone, which stays zone 0.
                if (MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.Basic)
                {
                    analysisHelper.WrapMatrixToZone(newRF, Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_Baseline, baselineMatrix, TZCalMatrix.ColNames);
                    analysisHelper.WrapMatrixToZone(newRF, Resources.TZeroCalResultsFactory_BuildTZeroCalDoc_Sapphire, sapphireMatrix, TZCalMatrix.ColNames);
                }

                var now = DateTime.Now;

                // Run id from local time: four-digit year, two-digit month and day, an underscore,
                // then two-digit hour and minute.
                var currentRunId = $"{now.Year}{now.Month:D2}{now.Day:D2}_{now.Hour:D2}{now.Minute:D2}";

                var name = string.Format(Resources.TZeroFileNameTemplate, cellSN, currentRunId);
                ((IResultsFileEx)newRF).FullFileName = "[override]" + name;
            }

            return newRF;
        }
        /// <summary>
        /// Copies the five calibration columns of zone 0 into a rows-by-5 float array, narrowing
        /// each double to single precision.
        /// </summary>
        public static float[,] TZeroBlob(IResultsFile rf)
        {
            var zone = rf[0];

            // Only a zone written by BuildTZeroCalDoc passes; any other zone gives a 1-by-5 array
            // of zeros.
            if (zone.ProcedureType == ProcedureType.TzSensorCal && zone.RampType == 1)
            {
                var mtrx = zone.Matrix;
                int rows = mtrx.PointCount;

                var result = new float[rows, 5];
                using (Transaction.On(mtrx))
                {
                    for (int i = 0; i < rows; ++i)
                    {
                        result[i, 0] = (Single)mtrx.GetDouble(0, i);
                        result[i, 1] = (Single)mtrx.GetDouble(1, i);
                        result[i, 2] = (Single)mtrx.GetDouble(2, i);
                        result[i, 3] = (Single)mtrx.GetDouble(3, i);
                        result[i, 4] = (Single)mtrx.GetDouble(4, i);
                    }
                }

                return result;
            }
            return new Single[1, 5];
        }


        /// <summary>
        /// Fits a line through two points: the averages of the last windowWidth points of zone 0
        /// and of zone 2. For example, (20, 0.05) and (320, 0.65) give slope 0.6/300 = 0.002, with
        /// the line anchored at x 20, y 0.05.
        /// </summary>
        private static bool GetIsoRampIsoSlope(IResultsFile rf, int windowWidth, Guid xId, Guid yId,
            out double slope, out double xOffset, out double yOffset)
        {
            var iso = rf[0].Matrix;
            // The window starts windowWidth points before the end, so only the last points of each
            // zone are averaged.
            double x1 = ThermalUtils.AverageRange(iso, xId, iso.PointCount - windowWidth, windowWidth);
            double y1 = ThermalUtils.AverageRange(iso, yId, iso.PointCount - windowWidth, windowWidth);

            var ramp = rf[2].Matrix;
            double x2 = ThermalUtils.AverageRange(ramp, xId, ramp.PointCount - windowWidth, windowWidth);
            double y2 = ThermalUtils.AverageRange(ramp, yId, ramp.PointCount - windowWidth, windowWidth);
            slope = (y2 - y1) / (x2 - x1);

            // The offsets are the zone 0 point, so the caller's slope*(x-xOffset)+yOffset equals
            // y1 at x1.
            yOffset = y1;
            xOffset = x1;

            return true;
        }
    }
}
