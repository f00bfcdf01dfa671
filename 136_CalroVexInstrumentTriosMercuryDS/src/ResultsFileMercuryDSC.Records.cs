/*
 * Turns records from a Mercury DSC results file into scalar values and thermal sample settings,
 * and keeps the exotherm direction of the sample and the data matrices in step. AddRecord first
 * passes each record to the base class. For GET records it then picks a response type by
 * substatus, parses the payload that follows the first four bytes, and writes a calibration id or
 * instrument setting into the main scalar bucket. The procedure record also overwrites the
 * sample's pan and mass values. GetGraphTextItem and CompleteReloadData push the direction
 * reported by GetExothermDirection into the SampleThermal, while MakeDataConsistent toggles a
 * matrix whose stored direction differs from the sample's.
 */
namespace CalroVex.InstrumentTriosMercuryDSC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Common.RenmeDor;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.InstrumentMercury;
    using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
    using CalroVex.Mercury.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.ThermalCommon;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.Utils;

    public partial class ResultsFileMercuryDSC : ResultsFileMercury, IThermalKCellResults
    {
        /// <summary>
        /// Extension hook for derived classes to add more calibration entries to an export list
        /// built from the GET records. This implementation adds nothing, so callers see an
        /// unchanged list unless a subclass overrides it.
        /// </summary>
        protected virtual void AddExtendedCalibrationLogItems(ParameterInformationList items, List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
        }

        /// <summary>
        /// Copies the pan type, pan numbers, pan masses and sample size from the sample into the
        /// summary bucket. Sample must be a SampleThermal, because the direct casts throw
        /// InvalidCastException otherwise. Each id must already be present in the bucket and hold a
        /// SuperValue, since nothing here adds entries.
        /// </summary>
        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            ((SuperValue) summaryScalars[ScalarIds.ThermalPanType]).SetValue(((SampleThermal) this.Sample).PanType);
            ((SuperValue) summaryScalars[ScalarIds.ThermalSamplePanNumber]).SetValue(((SampleThermal) this.Sample).SamplePanNumber);
            ((SuperValue) summaryScalars[ScalarIds.ThermalSampleSize]).SetValue(((SampleThermal) this.Sample).SampleSize);
            ((SuperValue) summaryScalars[ScalarIds.ThermalReferencePanMass]).SetValue(((SampleThermal) this.Sample).ReferencePanMass);
            ((SuperValue) summaryScalars[ScalarIds.ThermalReferencePanNumber]).SetValue(((SampleThermal) this.Sample).ReferencePanNumber);
            ((SuperValue) summaryScalars[ScalarIds.ThermalSamplePanMass]).SetValue(((SampleThermal) this.Sample).SamplePanMass);
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // Locks on Key so that building a calculator cannot overlap other code that also locks
            // on Key for this results file.
            lock (this.Key)
            {
                // Rejects a null matrix before it reaches the constructor. Each call returns a new
                // DSC-specific calculator rather than a shared one.
                CheckParameter.ForNull(matrix, null);
                return new CalroVex.InstrumentTriosMercuryDSC.ResultsMatrixCalculatorMercuryDsc(matrix);
            }
        }

        public override void AddRecord(IMercuryRecord record)
        {
            // The base class handles the record first, so it is stored even if the DSC-specific
            // parsing below fails.
            base.AddRecord(record);
            // The tag comparison is exact and includes the trailing space, so only that
            // four-character tag reaches the parsing.
            if (record.Tag == "GET ")
            {
                Exception exception;
                // A record that carries the GET tag but is not a MercuryGetRecord is passed over
                // silently.
                MercuryGetRecord getRecord = record as MercuryGetRecord;
                if (getRecord != null)
                {
                    try
                    {
                        DSCCmdGetFEPCoolerTypeResponse coolerTypeResponse;
                        DSCCmdGetHeatFlowTypeResponse heatFlowTypeResponse;
                        DSCCmdGetTZeroCalibrationResponse tZeroResponse;
                        DSCCmdGetMultiTZeroResponse multiTZeroResponse;
                        DSCCmdGetT1CalibrationResponse t1Response;
                        DSCCmdGetTemperatureCalibrationResponse temperatureResponse;
                        DSCCmdGetMultiTemperatureCalibrationResponse multiTemperatureResponse;
                        DSCCmdGetCellConstantCalibrationResponse cellConstantResponse;
                        DSCCmdGetMultiCellConstantCalibrationResponse multiCellConstantResponse;
                        DSCCmdGetCellConstantCalibrationResponse directCpResponse;
                        DSCCmdGetMultiSampleHeatCapacityCalibrationResponse multiHeatCapacityResponse;
                        DSCCmdGetRevHeatCapacityCalibrationResponse revHeatCapacityResponse;
                        DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse multiRevHeatCapacityResponse;
                        DSCCmdGetProcedureAction procedureAction;
                        DSCSetupSectionData data;
                        SampleThermal thermal;
                        DSCCmdGetLidTypeResponse lidTypeResponse;
                        // The substatus decides which response type parses the payload. Any
                        // substatus not listed falls to the default case and adds no scalar.
                        uint substatus = getRecord.Substatus;
                        MercuryCoolerTypeEnum coolerType;
                        switch (substatus)
                        {
                            case 0x100000a:
                                heatFlowTypeResponse = new DSCCmdGetHeatFlowTypeResponse();
                                // GetRange(4, Count - 4) drops the first four payload bytes before
                                // parsing. For example, a 20-byte payload yields the 16 bytes from
                                // index 4 onward. A payload shorter than four bytes makes GetRange
                                // throw, and the catch below reports it. The same slicing is
                                // repeated in every case.
                                InstrumentItemBase.FromBinary(heatFlowTypeResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                // Contains guards Add, so the id is added only once and later GET
                                // records with this substatus overwrite the value instead of
                                // adding another entry. Every case below follows the same pattern.
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.SelectHeatFlow))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.SelectHeatFlow);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.SelectHeatFlow]).SetValue(heatFlowTypeResponse.HeatFlowType.ToString());
                                break;

                            case 0x1000002:
                                tZeroResponse = new DSCCmdGetTZeroCalibrationResponse();
                                InstrumentItemBase.FromBinary(tZeroResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                // Three substatuses write to this same TZereoCalId scalar, this
                                // one and the two below. Whichever of them is added last
                                // determines the stored GUID text.
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.TZereoCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.TZereoCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId]).SetValue(tZeroResponse.GUID.ToString());
                                break;

                            case 0x1000017:
                                multiTZeroResponse = new DSCCmdGetMultiTZeroResponse();
                                InstrumentItemBase.FromBinary(multiTZeroResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.TZereoCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.TZereoCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId]).SetValue(multiTZeroResponse.GUID.ToString());
                                break;

                            case 0x100000d:
                                t1Response = new DSCCmdGetT1CalibrationResponse();
                                InstrumentItemBase.FromBinary(t1Response, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                // The T1 calibration response stores its GUID under the same
                                // TZereoCalId as the T-zero cases, so it replaces any earlier
                                // T-zero value.
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.TZereoCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.TZereoCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId]).SetValue(t1Response.GUID.ToString());
                                break;

                            case 0x1000003:
                                temperatureResponse = new DSCCmdGetTemperatureCalibrationResponse();
                                InstrumentItemBase.FromBinary(temperatureResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                // The single and multi temperature calibration responses share
                                // TempCalId, so the last one added wins.
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.TempCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.TempCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.TempCalId]).SetValue(temperatureResponse.GUID.ToString());
                                break;

                            case 0x1000018:
                                multiTemperatureResponse = new DSCCmdGetMultiTemperatureCalibrationResponse();
                                InstrumentItemBase.FromBinary(multiTemperatureResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.TempCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.TempCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.TempCalId]).SetValue(multiTemperatureResponse.GUID.ToString());
                                break;

                            case 0x1000004:
                                // Unlike the other cases, the response object comes from
                                // CreateCellConstantResponseForThisInstrument instead of a plain
                                // constructor. This response and the multi cell constant case
                                // below both store into KCellCalId.
                                cellConstantResponse = this.CreateCellConstantResponseForThisInstrument();
                                InstrumentItemBase.FromBinary(cellConstantResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.KCellCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.KCellCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.KCellCalId]).SetValue(cellConstantResponse.GUID.ToString());
                                break;

                            case 0x1000019:
                                multiCellConstantResponse = new DSCCmdGetMultiCellConstantCalibrationResponse();
                                InstrumentItemBase.FromBinary(multiCellConstantResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.KCellCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.KCellCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.KCellCalId]).SetValue(multiCellConstantResponse.GUID.ToString());
                                break;

                            case 0x1000005:
                                // The same response class as the cell constant case is built here
                                // with the DSC9000 model, and its GUID goes to DirectCpCalId. The
                                // multi-sample heat capacity case below stores into that same id.
                                directCpResponse = new DSCCmdGetCellConstantCalibrationResponse(MercuryInstrumentModels.DSC9000);
                                InstrumentItemBase.FromBinary(directCpResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.DirectCpCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.DirectCpCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.DirectCpCalId]).SetValue(directCpResponse.GUID.ToString());
                                break;

                            case 0x100001a:
                                multiHeatCapacityResponse = new DSCCmdGetMultiSampleHeatCapacityCalibrationResponse();
                                InstrumentItemBase.FromBinary(multiHeatCapacityResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.DirectCpCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.DirectCpCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.DirectCpCalId]).SetValue(multiHeatCapacityResponse.GUID.ToString());
                                break;

                            case 0x1000006:
                                revHeatCapacityResponse = new DSCCmdGetRevHeatCapacityCalibrationResponse();
                                InstrumentItemBase.FromBinary(revHeatCapacityResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                // The single and multi-sample reversing heat capacity responses
                                // share RevCpCalId, so the last one added wins.
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.RevCpCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.RevCpCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.RevCpCalId]).SetValue(revHeatCapacityResponse.GUID.ToString());
                                break;

                            case 0x100001b:
                                multiRevHeatCapacityResponse = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse();
                                InstrumentItemBase.FromBinary(multiRevHeatCapacityResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.RevCpCalId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.RevCpCalId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.RevCpCalId]).SetValue(multiRevHeatCapacityResponse.GUID.ToString());
                                break;

                            case 0x1000000:
                                procedureAction = new DSCCmdGetProcedureAction(true);
                                // The setup section is fetched before parsing and read after it.
                                // If it is not a DSCSetupSectionData, data is null, and the
                                // MercuryPanType access below throws into the catch, leaving the
                                // sample untouched.
                                data = ((MercuryProcedure) procedureAction).SetupSection as DSCSetupSectionData;
                                InstrumentItemBase.FromBinary(procedureAction, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.PanTypeId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.PanTypeId);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.PanTypeId]).SetValue(data.MercuryPanType.ToString());
                                // The sample fields below are updated only when Sample is a
                                // SampleThermal. Otherwise only the pan type scalar is written.
                                thermal = this.Sample as SampleThermal;
                                if (thermal != null)
                                {
                                    // Raw setup values pass through decimal to double and are
                                    // scaled by 0.000001. For example, a raw 25000 becomes 0.025.
                                    double referencePanMass = Convert.ToDouble(Convert.ToDecimal(data.ReferencePanMass)) * 0.000001;
                                    // A difference above 1e-09 only produces a debug notice, which
                                    // quotes the record value first and the test procedure value
                                    // second. The record value is assigned either way.
                                    if (Math.Abs((double) (thermal.ReferencePanMass - referencePanMass)) > 1e-09)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("REFERENCE PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", referencePanMass, thermal.ReferencePanMass), null, false);
                                    }
                                    // The procedure record overrides the reference pan mass held
                                    // by the test procedure. The mass and pan number fields that
                                    // follow are overridden the same way.
                                    thermal.ReferencePanMass = referencePanMass;
                                    double referenceSize = Convert.ToDouble(Convert.ToDecimal(data.ReferenceSize)) * 0.000001;
                                    if (Math.Abs((double) (thermal.ReferenceSize - referenceSize)) > 1e-09)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("REFERENCE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", referenceSize, thermal.ReferenceSize), null, false);
                                    }
                                    thermal.ReferenceSize = referenceSize;
                                    // Pan numbers are compared exactly, not within a tolerance,
                                    // and then cast to int for storage.
                                    if (thermal.ReferencePanNumber != data.ReferencePanNumberToLoad)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("REFERENCE PAN NUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", data.ReferencePanNumberToLoad, thermal.ReferencePanNumber), null, false);
                                    }
                                    thermal.ReferencePanNumber = (int) data.ReferencePanNumberToLoad;
                                    double samplePanMass = Convert.ToDouble(Convert.ToDecimal(data.SamplePanMass)) * 0.000001;
                                    if (Math.Abs((double) (thermal.SamplePanMass - samplePanMass)) > 1e-09)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("SAMPLE PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", samplePanMass, thermal.SamplePanMass), null, false);
                                    }
                                    thermal.SamplePanMass = samplePanMass;
                                    double sampleSize = Convert.ToDouble(Convert.ToDecimal(data.SampleSize)) * 0.000001;
                                    if (Math.Abs((double) (thermal.SampleSize - sampleSize)) > 1e-09)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("SAMPLE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", sampleSize, thermal.SampleSize), null, false);
                                    }
                                    thermal.SampleSize = sampleSize;
                                    if (thermal.SamplePanNumber != data.SamplePanNumberToLoad)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(string.Format("SAMPLE PAN NUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})", data.SamplePanNumberToLoad, thermal.SamplePanNumber), null, false);
                                    }
                                    thermal.SamplePanNumber = (int) data.SamplePanNumberToLoad;
                                }
                                break;

                            case 0x100000b:
                                lidTypeResponse = new DSCCmdGetLidTypeResponse();
                                InstrumentItemBase.FromBinary(lidTypeResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.LidType))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.LidType);
                                }
                                ((SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.LidType]).SetValue(lidTypeResponse.LidType.ToString());
                                break;

                            case 0x1006002:
                                coolerTypeResponse = new DSCCmdGetFEPCoolerTypeResponse();
                                // The cooler type comes from an FEP command response rather than
                                // the CORTEX-type responses above, and is stored as its ToString
                                // text.
                                InstrumentItemBase.FromBinary(coolerTypeResponse, getRecord.Data.GetRange(4, getRecord.Data.Count<byte>() - 4), base.InstrumentProtocolVersion, out exception);
                                if (!base.ScalarPool.MainBucket.Contains(ThermalScalarIds.CoolerTypeId))
                                {
                                    base.ScalarPool.MainBucket.Add(ThermalScalarIds.CoolerTypeId);
                                }
                                SuperValue superValue = (SuperValue) base.ScalarPool.MainBucket[ThermalScalarIds.CoolerTypeId];
                                coolerType = coolerTypeResponse.CoolerType;
                                superValue.SetValue(coolerType.ToString());
                                break;

                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while slicing, parsing or setting a scalar is reported as a
                        // failure notification carrying the exception text and is not rethrown.
                        // Scalars already written by this call remain.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Failure, 0x2710, "Exception creating scalar bucket in results file: " + ex, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Answers the IsExothermDown graph text item with the direction from GetExothermDirection
        /// and applies that direction to the sample as a side effect. All other ids, or a direction
        /// that cannot be determined, go to the base class.
        /// </summary>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            bool isExothermDown;
            // Short-circuit evaluation means GetExothermDirection runs only for the IsExothermDown
            // id.
            if ((scalarId == ScalarIds.IsExothermDown) && this.GetExothermDirection(out isExothermDown))
            {
                try
                {
                    // Each zone whose calculator is a ResultsMatrixCalculatorThermal gets
                    // IgnoreSampleChanged set to true before the sample changes, so those
                    // calculators skip their sample-changed handling. Each zone must implement
                    // IResultsZoneMain, because the direct cast throws otherwise.
                    for (int i = 0; i < base.Count; i++)
                    {
                        if (((CalroVex.CommonComponents.ResultsHandler.IResultsZoneMain) this[i]).Matrix.Calculator is ResultsMatrixCalculatorThermal)
                        {
                            ((ResultsMatrixCalculatorThermal) ((CalroVex.CommonComponents.ResultsHandler.IResultsZoneMain) this[i]).Matrix.Calculator).IgnoreSampleChanged = true;
                        }
                    }
                    this.SetExotherm(isExothermDown);
                }
                finally
                {
                    // The finally block sets the flag back to false on every thermal calculator
                    // even if SetExotherm throws. It sets false regardless of the value the flag
                    // held before.
                    for (int j = 0; j < base.Count; j++)
                    {
                        if (((CalroVex.CommonComponents.ResultsHandler.IResultsZoneMain) this[j]).Matrix.Calculator is ResultsMatrixCalculatorThermal)
                        {
                            ((ResultsMatrixCalculatorThermal) ((CalroVex.CommonComponents.ResultsHandler.IResultsZoneMain) this[j]).Matrix.Calculator).IgnoreSampleChanged = false;
                        }
                    }
                }
                // A fresh Scalar is returned on each call, so changing it does not affect the
                // sample.
                Scalar scalar = new Scalar(ScalarIds.IsExothermDown);
                scalar.SetValue(isExothermDown);
                return scalar;
            }
            return base.GetGraphTextItem(scalarId);
        }

        /// <summary>
        /// Writes the direction into the sample, and does nothing when Sample is not a
        /// SampleThermal.
        /// </summary>
        private void SetExotherm(bool isExothermDown)
        {
            SampleThermal sample = base.Sample as SampleThermal;
            if (sample != null)
            {
                sample.IsExothermDown = isExothermDown;
            }
        }

        /// <summary>
        /// Runs after a reload to push the stored direction into the sample. The return value of
        /// GetExothermDirection is not checked, so the out value is applied as is. No calculator
        /// flags are suppressed here, unlike in GetGraphTextItem.
        /// </summary>
        public override void CompleteReloadData()
        {
            bool isExothermDown;
            this.GetExothermDirection(out isExothermDown);
            this.SetExotherm(isExothermDown);
        }

        /// <summary>
        /// Flips the matrix data only when the sample tracks exotherm direction and the direction
        /// read from the file is known and differs from the sample's flag. For example, a sample
        /// flag of false and a file direction of true triggers one ToggleExotherm call. The sample
        /// flag itself is not changed.
        /// </summary>
        public override void MakeDataConsistent(ResultsMatrix matrix)
        {
            SampleThermal sample = base.Sample as SampleThermal;
            bool isExothermDown = false;
            // Because of short-circuit order, GetExothermDirection is called only when the sample
            // is a SampleThermal with ContainsExothermDown set.
            if (((sample != null) && sample.ContainsExothermDown) && (this.GetExothermDirection(out isExothermDown) && (isExothermDown != sample.IsExothermDown)))
            {
                ResultsMatrixCalculatorThermal.ToggleExotherm(matrix);
            }
        }
    }
}
