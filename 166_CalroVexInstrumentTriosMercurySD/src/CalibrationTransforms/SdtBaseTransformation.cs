/*
 * Checks and metadata copying shared by the SDT calibration transformations. CanTransform adds two
 * SDT checks on top of the base check. Every input must be an SDT results file, and every file
 * must hold a thermocouple-type record whose decoded type name is the same across all files. It
 * sets LastResult to give the reason when it refuses. SetAnalysisScalarsAndMeta runs the base
 * metadata step first, then decodes the thermocouple type and up to three gas settings from the
 * first input file only into the analysis file's main scalar bucket. Each decoded record is found
 * by its Substatus among the file's MercuryGetRecords and parsed after its first four data bytes
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// Base transformation used for both baseline and weight calibrations SDT version. Contains common functionality shared by both transformations.
    /// </summary>
    public abstract class SdtBaseTransformation : MercuryTransformationBase
    {
        /// <summary>
        /// The base check runs first, so its refusal and its LastResult take precedence; the SDT
        /// checks below only see input the base already accepted. A full pass ends with LastResult
        /// set to Success.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Make sure MercuryTransformationBase CanTransform passes
            if (!base.CanTransform(results))
            {
                return false;
            }

            // SDT can only transform SDT results
            // ReSharper disable once PossibleMultipleEnumeration
            // ReSharper disable once SimplifyLinqExpression
            if (!results.All(file => file is ResultsFileMercurySDT))
            {
                if (CanTransformLoggingEnabled)
                {
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, A file is not a SDT Mercury file");
                }
                LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.InvalidFiles;
                return false;
            }

            // Reference thermocouple name: the first file's decoded name becomes the reference and
            // each later file must match it.
            string thermocoupleType = "";

            // ReSharper disable once PossibleMultipleEnumeration
            foreach (var file in results)
            {
                // Only MercuryGetRecords are searched; other record types in the file are ignored.
                List<MercuryGetRecord> getRecords =
                    (file as ResultsFileMercurySDT).Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

                Exception nonBlockColumnCheckErr;
                SDTCmdGetThermocoupleTypeResponse sdtCmdGetThermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();
                string SDTThermocoupleTypeName = "";
                // The first record with this Substatus is decoded as a thermocouple-type response;
                // any later duplicates are ignored.
                MercuryGetRecord fileSDTMercuryGetRecord = getRecords.FirstOrDefault(x => x.Substatus == 0x03000002);
                if (fileSDTMercuryGetRecord != null)
                {
                    // The first four bytes of the record data are skipped and the rest is parsed
                    // with protocol version 0. The comparison below uses the localized type name,
                    // not the enum value.
                    InstrumentItemBase.FromBinary(sdtCmdGetThermocoupleTypeResponse, fileSDTMercuryGetRecord.Data.GetRange(4, fileSDTMercuryGetRecord.Data.Count() - 4), 0, out nonBlockColumnCheckErr);
                    SDTThermocoupleTypeName =
                        LocalizedEnumsValues.ThermalCoupleType(sdtCmdGetThermocoupleTypeResponse
                            .ThermocoupleType);
                }
                else
                {
                    // A file without the record refuses the transform; LastResult is not changed
                    // on this path, so it keeps whatever the base check left.
                    MainAppNotify.NotifyNoDialogDebug(
                        "Cannot transform Weight Calibration: Thermocouple Type missing in file");
                    return false;
                }

                // Check all files for mismatches in Thermocouple Type
                if (thermocoupleType == "")
                {
                    thermocoupleType = SDTThermocoupleTypeName;
                }
                else
                {
                    // Example: if the first file decodes to R and the second to S, the second
                    // iteration returns ThermocoupleMissMatch. Three files of the same type pass
                    // with the reference unchanged.
                    if (SDTThermocoupleTypeName != thermocoupleType)
                    {
                        MainAppNotify.NotifyNoDialogDebug(
                            "Selected Files Thermocouple type mismatch, calibration options disabled");
                        LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.ThermocoupleMissMatch;
                        return false;
                    }

                    thermocoupleType = SDTThermocoupleTypeName;
                }
            }

            LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.Success;
            return true;
        }

        /// <summary>
        /// Reads settings from the first input file only; CanTransform has already required all
        /// inputs to share one thermocouple type.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles,
            ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            Exception nonBlockColumnCheckErr;
            // The cast gives null for a non-SDT file, so this depends on CanTransform having
            // accepted the inputs.
            var sdtFile = inputFiles[0] as ResultsFileMercurySDT;
            List<MercuryGetRecord> getRecords =
                sdtFile.Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            ScalarBucket analysisBucket = analysisFile.ScalarPool.MainBucket;

            SDTCmdGetThermocoupleTypeResponse sdtCmdGetThermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();
            MercuryGetRecord fileSDTCmdGetThermocoupleTypeResponse =
                getRecords.FirstOrDefault(x => x.Substatus == 0x03000002);
            if (fileSDTCmdGetThermocoupleTypeResponse != null)
            {
                // Unlike CanTransform, parsing here uses the file's own protocol version. The
                // scalar is set through the indexer with no Add, so ThermocoupleType_int must
                // already exist in the bucket. If the record is absent, the value the base call
                // left stays in place.
                InstrumentItemBase.FromBinary(sdtCmdGetThermocoupleTypeResponse,
                    fileSDTCmdGetThermocoupleTypeResponse.Data.GetRange(4, fileSDTCmdGetThermocoupleTypeResponse.Data.Count() - 4), sdtFile.InstrumentProtocolVersion, out nonBlockColumnCheckErr);
                analysisBucket[ThermalCommon.ThermalScalarIds.ThermocoupleType_int]
                    .SetValue((int)sdtCmdGetThermocoupleTypeResponse.ThermocoupleType);
            }

            //Gets the GasType
            fileSDTCmdGetThermocoupleTypeResponse = getRecords.FirstOrDefault(x => x.Substatus == 0x01008007);
            // This is the whole ScalarPool; its MainBucket is the same bucket as analysisBucket
            // above.
            var analysisBucket2 = analysisFile.ScalarPool;
            // The lookup variable is reused for three gas records. Each block runs only when its
            // record exists and leaves its scalar untouched otherwise.
            if (fileSDTCmdGetThermocoupleTypeResponse != null)
            {
                var mercuryGDMGetSampleGasInputResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSampleGasInputResponse();
                InstrumentItemBase.FromBinary(mercuryGDMGetSampleGasInputResponse,
                        fileSDTCmdGetThermocoupleTypeResponse.Data.GetRange(4, fileSDTCmdGetThermocoupleTypeResponse.Data.Count() - 4), ((ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out nonBlockColumnCheckErr);

                // Gas scalars are added to the main bucket first when missing, so the indexer
                // assignment below finds them.
                if (!analysisBucket2.MainBucket.Contains(ThermalCommon.ThermalScalarIds.GasSourceSelection))
                {
                    analysisBucket2.MainBucket.Add(ThermalCommon.ThermalScalarIds.GasSourceSelection);
                }
                // The enum value is stored as an int.
                analysisBucket2.MainBucket[ThermalCommon.ThermalScalarIds.GasSourceSelection].SetValue((int) mercuryGDMGetSampleGasInputResponse.SampleGasInput);
            }

            fileSDTCmdGetThermocoupleTypeResponse = getRecords.FirstOrDefault(x => x.Substatus == 0x01008008);
            if (fileSDTCmdGetThermocoupleTypeResponse != null)
            {
                var mercuryGDMGetSourceTwoGasTypeResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSourceTwoGasTypeResponse();
                InstrumentItemBase.FromBinary(mercuryGDMGetSourceTwoGasTypeResponse,
                    fileSDTCmdGetThermocoupleTypeResponse.Data.GetRange(4, fileSDTCmdGetThermocoupleTypeResponse.Data.Count() - 4), ((ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out nonBlockColumnCheckErr);

                if (!analysisBucket2.MainBucket.Contains(ThermalCommon.ThermalScalarIds.GasType2Id))
                {
                    analysisBucket2.MainBucket.Add(ThermalCommon.ThermalScalarIds.GasType2Id);
                }
                analysisBucket2.MainBucket[ThermalCommon.ThermalScalarIds.GasType2Id].SetValue((int)mercuryGDMGetSourceTwoGasTypeResponse.SourceTwoSampleGas);
            }

            fileSDTCmdGetThermocoupleTypeResponse = getRecords.FirstOrDefault(x => x.Substatus == 0x0100800a);
            if (fileSDTCmdGetThermocoupleTypeResponse != null)
            {
                var mercurySDTGetSourceOneGasResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM.MercuryGDMGetSourceOneGasResponse();
                InstrumentItemBase.FromBinary(mercurySDTGetSourceOneGasResponse,
                    fileSDTCmdGetThermocoupleTypeResponse.Data.GetRange(4, fileSDTCmdGetThermocoupleTypeResponse.Data.Count() - 4), ((ResultsFileMercury)inputFiles[0]).InstrumentProtocolVersion, out nonBlockColumnCheckErr);

                if (!analysisBucket2.MainBucket.Contains(ThermalCommon.ThermalScalarIds.GasType1Id))
                {
                    analysisBucket2.MainBucket.Add(ThermalCommon.ThermalScalarIds.GasType1Id);
                }
                analysisBucket2.MainBucket[ThermalCommon.ThermalScalarIds.GasType1Id].SetValue((int)mercurySDTGetSourceOneGasResponse.SourceOneSampleGas);
            }
        }
    }
}
