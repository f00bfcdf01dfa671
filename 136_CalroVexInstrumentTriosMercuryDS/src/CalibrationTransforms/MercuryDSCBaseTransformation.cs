/*
 * Decides whether a set of selected result files may go into a DSC calibration, and copies
 * DSC-specific scalars from the first input file into the calibration analysis file. CanTransform
 * builds on the base class checks. Every file must be a DSC results file, all files must share one
 * cooler type and one pan type, and any file with a test object must have at least one ramp
 * segment. Each failed check stores a reason in LastResult and returns false. The three helpers
 * each look for a Get record with a fixed substatus and decode its payload after the first four
 * bytes, using the file's protocol version. If the file, the record or the decode is missing, they
 * return a default value instead.
 */
namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using CalroVex.Mercury.General.Transformations;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.ThermalCommon;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Utils;
    using CalroVex.ThermalCommon.Calibration;
    using CalroVex.CommonComponents.General;
    using CalroVex.Mercury.General;
    using Enums = CalroVex.MercuryCommonTestService.Enums;

    /// <summary>
    /// Base class of dsc calibration transformations
    /// </summary>
    public abstract class MercuryDSCBaseTransformation : MercuryTransformationBase
    {
        /// <summary>
        /// Specify whether transformation can run. 
        /// </summary>
        /// <param name="results">the</param>
        /// <returns>boolean</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // The base checks run first; when they fail, LastResult keeps whatever the base class
            // set.
            if (!base.CanTransform(results))
            {
                return false;
            }

            // All returns true for an empty list, so this check alone does not reject one.
            if (!results.All(file => file is ResultsFileMercuryDSC))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, All selected files are not DSC files");
                }
                LastResult = AutoCalResult.ALL_FILES_NOT_DSC;
                return false;
            }

            // Null means no file has been seen yet. The first file sets the reference value and
            // each later file is compared with it, so cooler types A, A, B fail on the third file
            // with FILES_COOLER_TYPE_ERROR.
            string coolerType = null;
            string panType = null;

            foreach (var file in results)
            {
                ScalarBucket scalarsBucket = file.ScalarPool.MainBucket;

                if (coolerType == null)
                {
                    coolerType = scalarsBucket[ThermalScalarIds.CoolerTypeId].GetString();
                }
                else
                {
                    if (scalarsBucket[ThermalScalarIds.CoolerTypeId].GetString() != coolerType)
                    {
                        // Unlike the other rejection messages, the mismatch messages are logged
                        // whether or not CanTransformLoggingEnabled is set.
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Selected Files cooler type mismatch");
                        LastResult = AutoCalResult.FILES_COOLER_TYPE_ERROR;
                        return false;
                    }
                    coolerType = scalarsBucket[ThermalScalarIds.CoolerTypeId].GetString();
                }

                if (panType == null)
                {
                    panType = scalarsBucket[ThermalScalarIds.PanTypeId].GetString();
                }
                else
                {
                    if (scalarsBucket[ThermalScalarIds.PanTypeId].GetString() != panType)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Selected Files pan type mismatch");
                        LastResult = AutoCalResult.FILES_PAN_TYPE_ERROR;
                        return false;
                    }
                    panType = scalarsBucket[ThermalScalarIds.PanTypeId].GetString();
                }

                // Files without a test object skip the ramp check entirely.
                if (file is ResultsFileMercuryDSC fileDsc && fileDsc.TestObject != null)
                {
                    // All is also true for an empty segment list, so a procedure with no segments
                    // is rejected here as well.
                    if (fileDsc.TestObject.Procedure.Segments.All(x => x.Type != Enums.SegmentType.Ramp))
                    {
                        if (CanTransformLoggingEnabled)
                        {
                            MainAppNotify.NotifyNoDialogDebug("Selected File missing a ramp segment, calibration options disabled");
                        }
                        LastResult = AutoCalResult.NO_RAMP_SEGMENT;
                        return false;
                    }
                }
            }

            // Reached only when every file passed the cooler, pan and ramp checks.
            return true;
        }
        /// <inheritdoc/>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // Base scalars are set first. The DSC scalars are then taken from inputFiles[0] alone,
            // so the list must be non-empty; CanTransform's matching rule makes that file's cooler
            // type stand for every input.
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            ScalarBucket mainBucketCal = analysisFile.ScalarPool.MainBucket;
            ScalarBucket mainBucketInput = inputFiles[0].ScalarPool.MainBucket;
            //DSC Scalars
            mainBucketCal[ThermalScalarIds.CellSerialNumber].SetValue(mainBucketInput[ThermalScalarIds.CellSerialNumber].GetString());
            mainBucketCal[ThermalScalarIds.CoolerTypeId].SetValue(mainBucketInput[ThermalScalarIds.CoolerTypeId].GetString());
            mainBucketCal[ThermalScalarIds.SelectHeatFlow].SetValue(mainBucketInput[ThermalScalarIds.SelectHeatFlow].GetString());
            mainBucketCal[ThermalScalarIds.LidType].SetValue(mainBucketInput[ThermalScalarIds.LidType].GetString());
            mainBucketCal[ThermalScalarIds.GasSourceSelection].SetValue(mainBucketInput[ThermalScalarIds.GasSourceSelection].GetInt());
            mainBucketCal[ThermalScalarIds.GasType2Id].SetValue(mainBucketInput[ThermalScalarIds.GasType2Id].GetInt());
        }

        /// <summary>
        /// Gets TZeroGuid from calfile, returns empty guid if it can't be found
        /// </summary>
        /// <param name="file">file to get guid from</param>
        /// <returns>the TZeroGui</returns>
        protected virtual string GetTzeroGuidFromFile(ResultsFileMercuryDSC file)
        {
            if (file == null)
            {
                return Guid.Empty.ToString();
            }
            // OfType keeps only Get records and drops every other record kind.
            List<MercuryGetRecord> records = file.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            var command = new DSCCmdGetTZeroCalibrationResponse();
            // If several records share this substatus, the first one is used.
            MercuryGetRecord record = records.FirstOrDefault(x => x.Substatus == 0x01000002);
            if (record == null)
            {
                return Guid.Empty.ToString();
            }

            // The first four bytes of Data are skipped before decoding, so Data must hold at least
            // four bytes or GetRange throws. A decode failure comes back through ex rather than as
            // a thrown exception.
            command.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), file.InstrumentProtocolVersion, out Exception ex);
            if (ex != null)
            {
                return Guid.Empty.ToString();
            }
            // Returned in Guid's default string form, the same format as the Guid.Empty fallbacks,
            // so callers can compare the two directly.
            return command.GUID.ToString();
        }

        /// <summary>
        /// Gets T1Guid from calfile, returns empty guid if it can't be found
        /// </summary>
        /// <param name="file">file to get guid from</param>
        /// <returns>the t1 guid</returns>
        protected string GetT1GuidFromFile(ResultsFileMercuryDSC file)
        {
            if (file == null)
            {
                return Guid.Empty.ToString();
            }

            List<MercuryGetRecord> records = file.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            var command = new DSCCmdGetT1CalibrationResponse();
            // Works the same way as the TZero lookup but uses its own substatus and response type.
            // Unlike GetTzeroGuidFromFile, it is not virtual, so subclasses cannot replace it.
            MercuryGetRecord record = records.FirstOrDefault(x => x.Substatus == 0x0100000D);
            if (record == null)
            {
                return Guid.Empty.ToString();
            }

            command.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), file.InstrumentProtocolVersion, out Exception ex);
            if (ex != null)
            {
                return Guid.Empty.ToString();
            }

            return command.GUID.ToString();
        }

        /// <summary>
        /// Returns the heat-flow type decoded from the file's Get record, falling back to HF90mW
        /// when the file is null or has no matching record.
        /// </summary>
        protected MercuryHeatFlowType GetHeatFlowFromFile(ResultsFileMercuryDSC file)
        {
            if (file == null)
            {
                return MercuryHeatFlowType.HF90mW;
            }

            List<MercuryGetRecord> records = file.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            var command = new DSCCmdGetHeatFlowTypeResponse();
            MercuryGetRecord record = records.FirstOrDefault(x => x.Substatus == 0x0100000A);
            if (record == null)
            {
                return MercuryHeatFlowType.HF90mW;
            }

            // A decode error returns the same 90 mW fallback used for a null file or missing
            // record.
            command.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), file.InstrumentProtocolVersion, out Exception ex);
            if (ex != null)
            {
                return MercuryHeatFlowType.HF90mW;
            }

            return command.HeatFlowType;
        }
    }
}
