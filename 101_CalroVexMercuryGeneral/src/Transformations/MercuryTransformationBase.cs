/*
 * Decides whether a selection of results files can be used for a Mercury calibration, and prepares
 * the calibration analysis file from them. CanTransform runs a fixed series of checks, stops at
 * the first failure and records its reason in LastResult. The overload with an out parameter turns
 * on debug logging for that one run and maps a pass to CalibrationSuccessful. HasCalData and
 * HasVariables test a single zone for enough points and for the required variables.
 * SetAnalysisScalarsAndMeta copies scalars from the first input file into the analysis file and
 * stores each input's test, serialized back to back, in its metadata; derived classes fill in
 * summaries through SetAnalysisSummarries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using Path = System.IO.Path;
using SortOrder = System.Windows.Forms.SortOrder;

namespace CalroVex.Mercury.General.Transformations
{
    public abstract class MercuryTransformationBase : ResultsTransformation, IMercuryTransformationBase, IMercuryAutoCalSupportedTransformation
    {
        /// <summary>
        /// Set by the failing check of a CanTransform call; a call that passes leaves the previous
        /// value in place.
        /// </summary>
        public CalroVex.ThermalCommon.Calibration.AutoCalResult LastResult { get; protected set; }
        
        /// <summary>
        /// Gates most debug messages in CanTransform; it is true only while the overload with the
        /// out parameter runs.
        /// </summary>
        protected bool CanTransformLoggingEnabled;

        public bool CanTransform(List<IResultsFile> results, out CalroVex.ThermalCommon.Calibration.AutoCalResult result)
        {
            try
            {
                CanTransformLoggingEnabled = true;
                // CanTransform(results) does not set LastResult when it passes, so a pass is
                // mapped to CalibrationSuccessful here; on failure LastResult holds the reason.
                result = CanTransform(results) ? AutoCalResult.CalibrationSuccessful: LastResult;
                CanTransformLoggingEnabled = false;
            }
            finally
            {
                // Clears the flag even if a check throws, so later plain CanTransform calls stay
                // unlogged.
                CanTransformLoggingEnabled = false;
            }
            return result == AutoCalResult.CalibrationSuccessful;
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            //no files selected
            if ((results == null) || (results.Count == 0))
            {
                if (CanTransformLoggingEnabled)
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, No files selected");
                LastResult = AutoCalResult.CalibrationNoFiles;
                return false;
            }

            // A user without calibration permission is rejected with a failure reason.
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting))
            {
                // This failure is recorded without a log message even when logging is on.
                LastResult = AutoCalResult.CalibrationFailed;
                return false;
            }

            // Get the mercury instrument
            IHasInstrument instrument = MainApp.App as IHasInstrument;
            if (instrument == null)
            {
                if (CanTransformLoggingEnabled)
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, MainApp as IHasInstrument is null");
                LastResult = AutoCalResult.CalibrationFailed;
                return false;
            }

            // Check each file for validity
            string sn = null;
            // Each file must be a ResultsFileMercury with a test object, and its instrument must
            // be a TriosMercuryCommonInstrument of the connected instrument's type. Otherwise the
            // loop stops with CalFileTypeMismatch or CalInstrumentMismatch.
            foreach (IResultsFile file in results)
            {
                ResultsFileMercury mercuryFile = file as ResultsFileMercury;
                if (mercuryFile == null)
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Results file is not a ResultsFileMercury Type");
                    LastResult = AutoCalResult.CalFileTypeMismatch;
                    return false;
                }

                if (mercuryFile.TestObject == null)
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Test Object in result file is null");
                    LastResult = AutoCalResult.CalFileTypeMismatch;
                    return false;
                }

                if ((file.Doc.RunningState == RunningState.Running) && (CanTransformLoggingEnabled == false))
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Result file is still running: " + file.Name);
                    LastResult = AutoCalResult.CalFileIsRunning;
                    return false;
                }

                // The instrument checks look at the current file on every iteration.
                if ((file.Doc.Instrument == null) || !(file.Doc.Instrument is TriosMercuryCommonInstrument))
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Results file instrument is not a Trios Mercury Common Instrument");
                    LastResult = AutoCalResult.CalFileTypeMismatch;
                    return false;
                }

                // The as-cast cannot be null here, because the check above rejects any other
                // instrument.
                if (instrument.Instrument.InstrumentType != (file.Doc.Instrument as TriosMercuryCommonInstrument).InstrumentType)
                {
                    if (CanTransformLoggingEnabled)
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Connected instrument type does not match result file instrument type");
                    LastResult = AutoCalResult.CalInstrumentMismatch;
                    return false;
                }

                ScalarBucket bucket = file.ScalarPool.MainBucket;

                // All result files must be from the same instrument serial number
                if ((results[0].Doc.Instrument as TriosMercuryCommonInstrument).InstrumentType !=
                    InstrumentType.TriosMercuryHfsaSim)
                {
                    // The first file's serial number is kept. A later file with a different one
                    // ends the check with CalFileInstrumentSerialsDifferent, and this message is
                    // logged even when logging is off.
                    if (sn == null)
                    {
                        // set to first file id
                        sn = bucket[ScalarIds.InstrumentSerialNumber].GetString();
                    }
                    else 
                    {
                        if (bucket[ScalarIds.InstrumentSerialNumber].GetString() != sn)
                        {
                            MainAppNotify.NotifyNoDialogDebug("Selected Files Instrument Serial number mismatch, calibration options disabled");
                            LastResult = AutoCalResult.CalFileInstrumentSerialsDifferent;
                            return false;
                        }
                        sn = bucket[ScalarIds.InstrumentSerialNumber].GetString();
                    }
                }
                
            }
            // Reached only when every file passed; LastResult is left as it was.
            return true;
        }
        
        public static bool HasCalData(IResultsFile file, int iZoneIndex, int minPts)
        {
            // Returns true only when the index is in range, the zone has a matrix and it holds at
            // least minPts points; with minPts of 100, a zone of 99 points gives false.
            if (file.Count <= iZoneIndex || iZoneIndex < 0)
                return false;

            if (file[iZoneIndex].Matrix == null)
                return false;

            if (file[iZoneIndex].Matrix.PointCount < minPts)
                return false;

            return true;
        }

        /// <summary>
        /// The interface member forwards to the static check.
        /// </summary>
        bool IMercuryTransformationBase.HasCalData(IResultsFile file, int zone, int minPts)
        {
            return HasCalData(file, zone, minPts);
        }

        public static bool HasVariables(IResultsFile rf, List<Guid> variables, int zone, out StringBuilder missingVariablesText)
        {
            bool flag = false;
            // The text starts with the generic error. Each missing variable adds a line with its
            // current display name, or UNKNOWN when the variable manager does not find it.
            missingVariablesText = new StringBuilder(Resources.CalibrationMissingVariablesError);

            // A missing zone or matrix returns false with the no-data text before the instrument
            // check, so only zones with data can reach the throw below.
            if (rf.Count <= zone || zone < 0 || rf[zone].Matrix == null)
            {
                missingVariablesText.Append(Resources.CalibrationNoData);
                return false;
            }

            if (!(rf.Doc.Instrument is TriosMercuryCommonInstrument))
            {
                // A file whose instrument is not a TriosMercuryCommonInstrument throws here
                // instead of returning false.
                throw new Exception("TZero Transfom could not retrieve Common instrument out of the result file");
            }

            foreach (var variableId in variables)
            {
                if (rf[zone].Matrix.ContainsVariable(variableId) == false)
                {
                    string name = "UNKNOWN";
                    Variable var = VariablesManager.Instance.FindVariable(variableId);
                    if (var != null)
                        name = var.GetCurrentName((MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null, null);
                    flag = true;
                    missingVariablesText.AppendLine();
                    missingVariablesText.Append(name);
                }
            }
            return !flag;  // returns FALSE if we are missing ANY variable
        }

        public virtual void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            ScalarBucket analysisMainBucket = analysisFile.ScalarPool.MainBucket;
            // Every scalar copied below comes from the first input file, so the list needs at
            // least one entry.
            ScalarBucket inputFileMainBucket = inputFiles[0].ScalarPool.MainBucket;

            //Set the Instrument/Transducer Serial Number
            AutoCalAction action = AutoCalThermalFactory.AutoAnalyisFromString(Parameter);
            
            // The action parsed from Parameter is stored as its integer value.
            analysisMainBucket[ThermalScalarIds.AutoAnalysisMode].SetValue((int)action);
            analysisMainBucket[ThermalScalarIds.PanTypeId].SetValue(inputFileMainBucket[ThermalScalarIds.PanTypeId].GetString());
            analysisMainBucket[ThermalScalarIds.GasTypeId].SetValue(inputFileMainBucket[ThermalScalarIds.GasTypeId].GetString());
            analysisMainBucket[ThermalScalarIds.TransducerSerialNumber].SetValue(inputFileMainBucket[ThermalScalarIds.TransducerSerialNumber].GetString());

            // The gas source and both gas type ids are copied only when the input file contains
            // them.
            if (inputFileMainBucket.Contains(ThermalScalarIds.GasSourceSelection))
            {
                analysisMainBucket[ThermalScalarIds.GasSourceSelection].SetValue(inputFileMainBucket[ThermalScalarIds.GasSourceSelection].GetInt());
            }
            
            if (inputFileMainBucket.Contains(ThermalScalarIds.GasType2Id))
            {
                analysisMainBucket[ThermalScalarIds.GasType2Id].SetValue(inputFileMainBucket[ThermalScalarIds.GasType2Id].GetInt());
            }

            if (inputFileMainBucket.Contains(ThermalScalarIds.GasType1Id))
            {
                analysisMainBucket[ThermalScalarIds.GasType1Id].SetValue(inputFileMainBucket[ThermalScalarIds.GasType1Id].GetInt());
            }

            //Set the Experiment ID
            analysisMainBucket[ThermalScalarIds.ExperimentId].SetValue(Guid.NewGuid().ToString());

            //Set the instrument protocol version
            analysisFile.InstrumentProtocolVersion = ((ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion;

            // For each input that has a test, its instrument-layer procedure and then the test are
            // appended to the same stream; inputs without a test add nothing.
            using (MemoryStream testsStream = new MemoryStream())
            {
                foreach (var inputFile in inputFiles)
                {
                    var rfm = inputFile as ResultsFileMercury;
                    MercuryCommonTestService.ITest test = rfm.ProcedurePreamble.Test;

                    if (test != null)
                    {
                        try
                        {
                            // leaveOpen set to true keeps testsStream open when this writer is
                            // disposed, so later inputs can append to it.
                            using (BinaryWriter bw = new BinaryWriter(testsStream, new UTF8Encoding(), true))
                                using(LegacyTriFileFormatWriter lfmw = new LegacyTriFileFormatWriter(bw, true))
                                {
                                    MercuryInstrumentItemBinaryWriter.WriteToBinary(rfm.InstrumentLayerProcedure, bw);
                                    test.Write(lfmw, null);
                                }
                        }
                        catch (Exception)
                        {
                            // A failure is reported with the input's index, and the loop goes on
                            // to the next input.
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed to set input test (index: " + inputFiles.IndexOf(inputFile) + ") into the analysis file");
                        }
                    }
                }
                // All inputs' bytes together are stored as one array under this key.
                analysisFile.MetadataEx["InputFilesTestsStream"] = testsStream.ToArray();
            }
        }

        protected CalroVex.CommonComponents.ResultsHandler.IResultsZone GetRampZone(IResultsFile file)
        {
            foreach (IResultsZone zone in file)
            {
                // Returns the first zone whose segment id equals this value, or null. The Contains
                // test keeps zones without a segment id from being read.
                if (zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) &&
                    zone.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == 196614)
                {
                    return zone;
                }
            }
            return null;
        }

        protected string GetSerialNumber(ResultsFileMercuryCalAnalysis analysisFile)
        {
            string name = analysisFile.ScalarPool.MainBucket[ThermalScalarIds.TransducerSerialNumber].GetString();
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            // Every character listed by GetInvalidFileNameChars is removed from the transducer
            // serial number.
            return new string(name.Where(x => !invalidChars.Contains(x)).ToArray());   
        }

        protected void LogInputFiles(List<IResultsFile> results)
        {
            StringBuilder buildStr = new StringBuilder();
            foreach (var res in results)
            {
                // Example: files named a and b give "Transformation analyzing files: , a, b".
                buildStr.Append(", " + res.FullFileName);
            }
            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1000, "Transformation analyzing files: " + buildStr);
        }

        /// <summary>
        /// Each derived transformation fills in the analysis file's summaries for the given
        /// instrument.
        /// </summary>
        public abstract bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument);

    }
}
