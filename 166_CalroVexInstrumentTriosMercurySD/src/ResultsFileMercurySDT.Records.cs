/*
 * Turns an instrument's stored records into results data and sample settings. AddRecord stores
 * each record through the base class, then decodes "GET " records by substatus. Most decoded
 * values go into the main scalar bucket; weight records set the sample's mass sizes instead. The
 * exotherm direction is read again on demand from the stored GET records. GetGraphTextItem,
 * CompleteReloadData and MakeDataConsistent use that value to keep the sample flag and matrix data
 * in agreement. Cloning and calculator creation lock on Key, and Dispose releases the owned test
 * service.
 */
using System;
using System.Linq;
using CalroVex.Utils;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalCommon;
using CheckParameter = CalroVex.CommonComponents.General.CheckParameter;
using Dispatcher = System.Windows.Threading.Dispatcher;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using MercuryExothermDirectionEnum = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryExothermDirectionEnum;
using NotificationLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;
using Point = System.Windows.Point;
using WeakReference = System.WeakReference;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Mercury.General;
using GetSubstatusEnum = CalroVex.InstrumentTriosMercurySDT.Sdt.GetSubstatusEnum;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Mercury SDT implementation
    /// </summary>
    public partial class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
    {
        #region Public Properties

        /// <summary>
        /// Builds the calculator variant for this instrument type. The lock on Key serialises this
        /// with Clone and CloneSelectedZones, and a null matrix is rejected before anything is
        /// constructed.
        /// </summary>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorMercurySdt(matrix);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the record.
        /// </summary>
        /// <param name="record">The record.</param>
        public override void AddRecord(IMercuryRecord record)
        {
            // The base class stores the record first, so the record stays in Records even if the
            // decoding below fails.
            base.AddRecord(record);


            // Only records tagged "GET " (four characters, trailing space included) are decoded
            // here; every other tag is just stored.
            if (record.Tag == "GET ")
            {
                var getRecord = record as MercuryGetRecord;
                if (getRecord != null)
                {
                    // The decoding error is checked only in the SampleMode case; the other cases
                    // store whatever the response object holds after parsing.
                    Exception error;
                    try
                    {
                        // Each case parses the record data starting four bytes in, so a record
                        // with fewer than four data bytes makes GetRange throw, which the catch
                        // below reports.
                        switch (getRecord.Substatus)
                        {
                            case (uint)Sdt.GetSubstatusEnum.ThermocoupleType:
                                var getThermocoupleTypeData = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetThermocoupleTypeResponse();
                                InstrumentItemBase.FromBinary(getThermocoupleTypeData, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                // Adding the id when it is missing guarantees the indexer on the
                                // next line finds an entry; a repeated GET record of the same kind
                                // simply overwrites the earlier value.
                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                                {
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.ThermocoupleType_int);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int]).SetValue((int)getThermocoupleTypeData.ThermocoupleType);

                                break;
                            case (uint)Sdt.GetSubstatusEnum.ExothermDirection:
                                var getExothermDirection = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetExothermDownResponse();
                                InstrumentItemBase.FromBinary(getExothermDirection, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                if (!ScalarPool.MainBucket.Contains(ScalarIds.IsExothermDown))
                                {
                                    ScalarPool.MainBucket.Add(ScalarIds.IsExothermDown);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ScalarIds.IsExothermDown]).SetValue(getExothermDirection.ExothermDirection == MercuryExothermDirectionEnum.ExothermDown);
                                break;

                            case (uint)Sdt.GetSubstatusEnum.DeltaTCalibration:
                                var getDeltaCal = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetDeltaTBaselineCalibrationResponse();
                                InstrumentItemBase.FromBinary(getDeltaCal, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.BaselineCalId))
                                {
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.BaselineCalId);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.BaselineCalId]).SetValue(getDeltaCal.GUID.ToString());

                                break;

                            case (uint)Sdt.GetSubstatusEnum.WeightCalibration:
                                var getWeightCal = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetWeightCalibrationResponse();
                                InstrumentItemBase.FromBinary(getWeightCal, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.WeightCalId))
                                {
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.WeightCalId);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.WeightCalId]).SetValue(getWeightCal.GUID.ToString());

                                break;
                            case (uint)Sdt.GetSubstatusEnum.HeatFlowCalibration:
                                var getHeatFlowCal = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetHeatFlowCalibrationResponse();
                                InstrumentItemBase.FromBinary(getHeatFlowCal, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.HeatFlowCalId))
                                {
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.HeatFlowCalId);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.HeatFlowCalId]).SetValue(getHeatFlowCal.GUID.ToString());

                                break;
                            case (uint)Sdt.GetSubstatusEnum.PanType:
                                SDTCmdGetProcedureAction proceedureaction = new SDTCmdGetProcedureAction();
                                // The pan type is taken from the action's setup section, cast to
                                // SDTSetupSectionData; if the section is some other type the cast
                                // yields null and the access below throws into the catch.
                                SDTSetupSectionData SetupData = proceedureaction.SetupSection as SDTSetupSectionData;
                                InstrumentItemBase.FromBinary(proceedureaction, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.PanTypeId))
                                {
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.PanTypeId);
                                }
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.PanTypeId]).SetValue(SetupData.MercuryPanType.ToString());

                                break;
                            case (uint)Sdt.GetSubstatus.InitialWeight:
                                var getInitialWeightCal = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetInitialWeightResponse();
                                bool isParsed = InstrumentItemBase.FromBinary(getInitialWeightCal, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                // The procedure type is recovered by parsing the TestType scalar
                                // text as a MercuryProcedureType name; a missing scalar or an
                                // unknown name throws and is reported by the catch.
                                var ScalarItem = ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.TestType]).GetString();
                                MercuryProcedureType ProcedureTypeObj = (MercuryProcedureType)Enum.Parse(typeof(MercuryProcedureType), ScalarItem);

                                // For these four procedure types the sample mass comes from the
                                // test's SampleMassCal rather than from the record. The same 1e-6
                                // factor is applied, so a value of 12.5 gives a SampleSize of
                                // 1.25e-5. If TestObject is null, the size is left unchanged.
                                if (ProcedureTypeObj == MercuryProcedureType.CalibrationRevHeatCapacity || ProcedureTypeObj == MercuryProcedureType.KCELL || ProcedureTypeObj == MercuryProcedureType.Modulated ||
                                    ProcedureTypeObj == MercuryProcedureType.StandardRamp)
                                {

                                    if (TestObject != null)
                                    {
                                        (Sample as SampleThermal).SampleSize = (TestObject as ISdtTest).SampleMassCal.DoubleValue * 1e-6;
                                    }

                                }
                                else if (isParsed)
                                {
                                    (Sample as SampleThermal).SampleSize = (getInitialWeightCal.Weight_mg) * 1e-6;
                                }
                                break;

                            // The reference size is set only when FromBinary reports success, for
                            // example 8 mg becoming 8e-6.
                            case (uint)Sdt.GetSubstatus.InitialReferenceWeight:
                                var getInitialReferenceWeight = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetInitialRefWeightResponse();
                                if (InstrumentItemBase.FromBinary(getInitialReferenceWeight, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error))
                                {
                                    (Sample as SampleThermal).ReferenceSize = (getInitialReferenceWeight.Weight_mg) * 1e-6;
                                }
                                break;
                            case (uint)Sdt.GetSubstatus.SampleMode:
                                var getDualSample = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetSampleModeResponse();
                                InstrumentItemBase.FromBinary(getDualSample, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out error);

                                // Dual-sample mode is recorded only when decoding produced no
                                // error, so a failed parse leaves any earlier value in place.
                                if (error == null)
                                {
                                    if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.IsDualSampleMode))
                                    {
                                        ScalarPool.MainBucket.Add(ThermalScalarIds.IsDualSampleMode);
                                    }
                                    ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.IsDualSampleMode]).SetValue(getDualSample.Mode == SampleModeEnum.Dual);
                                }

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are reported without a dialog and are not rethrown, so one
                        // bad record does not stop later records from being added.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Exception creating scalar bucket in results file: " + ex.ToString(), null, false);
                    }
                }
            }
        }

        protected override ITest CreateEmptyTestForDeserializing()
        {
            // Doc.Instrument must be a TriosMercuryCommonInstrument; any other instrument type
            // makes this cast throw InvalidCastException.
            var testServiceInstrument = (TriosMercuryCommonInstrument)Doc.Instrument;
            // The new test binds to the dispatcher of the calling thread and starts in the Idle
            // status, ready to be filled by deserialisation.
            return new SdtTest(TestService, Dispatcher.CurrentDispatcher, testServiceInstrument.TheUnitsService, testServiceInstrument.TheMercuryInstrument, testServiceInstrument.TheApplicationService, MercuryTestStatus.Idle);
        }

        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            // For the exotherm scalar, the value is rebuilt from the stored GET records rather
            // than read from the bucket. As a side effect, the sample's exotherm flag is updated
            // to match.
            if (scalarId == ScalarIds.IsExothermDown)
            {
                bool isExothermDownResult;
                if (GetExothermDirection(out isExothermDownResult))
                {
                    try
                    {
                        // Each thermal calculator is told to ignore sample changes while
                        // SetExotherm updates the sample, so changing the flag does not trigger
                        // their sample-change handling.
                        for (int i = 0; i < Count; i++)
                        {
                            var thermalCalculator = this[i].Matrix.Calculator as ResultsMatrixCalculatorThermal;
                            if (thermalCalculator != null)
                            {
                                thermalCalculator.IgnoreSampleChanged = true;
                            }
                        }
                        SetExotherm(isExothermDownResult);
                    }
                    finally
                    {
                        // The finally block restores normal sample-change handling even if
                        // SetExotherm throws.
                        for (int i = 0; i < Count; i++)
                        {
                            var thermalCalculator = this[i].Matrix.Calculator as ResultsMatrixCalculatorThermal;
                            if (thermalCalculator != null)
                            {
                                thermalCalculator.IgnoreSampleChanged = false;
                            }
                        }
                    }

                    // A new scalar holds the decoded direction. When no exotherm record exists,
                    // control falls through to the base lookup instead.
                    var scalar = new Scalar(ScalarIds.IsExothermDown);
                    ((SuperValue)scalar).SetValue(isExothermDownResult);
                    return scalar;
                }

            }

            return base.GetGraphTextItem(scalarId);

        }

        /// <summary>
        /// Does nothing when the sample is not a SampleThermal.
        /// </summary>
        private void SetExotherm(bool isExothermDown)
        {
            SampleThermal sampleThermal = Sample as SampleThermal;
            if (sampleThermal != null)
            {
                sampleThermal.IsExothermDown = isExothermDown;
            }
        }

        public override void CompleteReloadData()
        {
            // Sample data is not loaded in any particular order, so this sets the exotherms if they are already
            // loaded in the GET messages and doesn't wait for set exotherm to be hit in the state machine.
            bool isExothermDown;
            // The return value is ignored, so when no exotherm record exists the default of true
            // still marks the sample as exotherm down.
            GetExothermDirection(out isExothermDown);
            SetExotherm(isExothermDown);
        }

        /// <summary>
        /// Toggles the exotherm of the matrix when the stored direction differs from the sample's.
        /// </summary>
        public override void MakeDataConsistent(ResultsMatrix matrix)
        {
            // Nothing changes unless the sample is thermal, already has an exotherm-down setting,
            // and a stored record gives a direction. The matrix is toggled only when that
            // direction differs from the sample's current flag.
            SampleThermal sampleThermal = Sample as SampleThermal;
            if (sampleThermal != null && sampleThermal.ContainsExothermDown)
            {
                bool isExothermDown;
                if (GetExothermDirection(out isExothermDown))
                {
                    if (isExothermDown != sampleThermal.IsExothermDown)
                    {
                        ResultsMatrixCalculatorThermal.ToggleExotherm(matrix);
                    }
                }
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            lock (Key)
            {
                // A fresh instance copies this one's state while Key is held, so a copy cannot
                // interleave with other Key-locked members.
                var triRF = new ResultsFileMercurySDT();
                triRF.CopyFrom(this);
                return triRF;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var triRF = new ResultsFileMercurySDT();
                // Same as Clone, but only the zones at the given indices are copied.
                triRF.CopyFromSelectedZones(this, zoneIndices);
                return triRF;
            }
        }

        /// <summary>
        /// Writes at most one line, "Kcell", a tab, then the text of the first temperature table
        /// entry. Nothing is written if there are no records, no KCell GET record, a decoding
        /// error, or an empty table; the sample argument is not used.
        /// </summary>
        public void WriteKCell(System.IO.TextWriter writer, SampleThermal sample)
        {
            if (Records != null)
            {
                List<MercuryGetRecord> getRecordlist = (from item in Records.OfType<MercuryGetRecord>() select item).ToList();
                var kCell = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetKCellCalibrationResponse();
                // Only the first KCell record is used if several were stored.
                var getKCell = getRecordlist.FirstOrDefault(x => x.Substatus == (uint)GetSubstatusEnum.KCell);
                if (getKCell != null)
                {
                    Exception error;
                    // Unlike the decoding in AddRecord, this parses the record data from offset
                    // zero, including its first four bytes.
                    InstrumentItemBase.FromBinary(kCell, getKCell.Data.GetRange(0, getKCell.Data.Count()), InstrumentProtocolVersion, out error);

                    if (error == null && kCell.TemperatureTableList != null && kCell.TemperatureTableList.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder("Kcell");
                        sb.Append("\t");
                        sb.Append(kCell.TemperatureTableList[0]);
                        writer.WriteLine(sb.ToString());
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes of the resources (other than memory) used by this object.
        /// </summary>
        /// <param name="isDisposing">
        /// True to release both managed and unmanaged resources; False to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool isDisposing)
        {
            // AlreadyDisposed is read before the base call, so the check below reflects the state
            // on entry.
            bool isAlreadyDisposed = AlreadyDisposed;
            _isDisposing = isDisposing;
            base.Dispose(isDisposing);

            // The test service is disposed only on a first, managed (isDisposing true) disposal.
            // Clearing the field prevents a second Dispose call.
            if (_isDisposing && !isAlreadyDisposed && _testService != null)
            {
                _testService.Dispose();
                _testService = null;
            }
        }

        /// <summary>
        /// Returns Unknown only when no ExothermDirection record exists. Any decoded value other
        /// than ExothermUp, including whatever the response holds after a failed parse, is reported
        /// as ExothermDown.
        /// </summary>
        MercuryExothermDirectionEnum GetExothermDirection(IEnumerable<MercuryGetRecord> getBucket)
        {
            MercuryExothermDirectionEnum exothermDirection = MercuryExothermDirectionEnum.Unknown;
            var getExothermDirection = new CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.SDTCmdGetExothermDownResponse();
            // The first matching record wins if several are stored.
            var record = getBucket.FirstOrDefault(x => x.Substatus == (uint)Sdt.GetSubstatusEnum.ExothermDirection);
            if (record != null)
            {
                Exception error;
                // As in AddRecord, the payload is taken from four bytes into the record data.
                InstrumentItemBase.FromBinary(getExothermDirection, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out error);
                exothermDirection = getExothermDirection.ExothermDirection == MercuryExothermDirectionEnum.ExothermUp ? MercuryExothermDirectionEnum.ExothermUp : MercuryExothermDirectionEnum.ExothermDown;
            }
            return exothermDirection;
        }

        /// <summary>
        /// Returns true when a stored record supplied the direction. The out value defaults to true
        /// (exotherm down) and keeps that default when the method returns false.
        /// </summary>
        bool GetExothermDirection(out bool exoThermDown)
        {
            bool isGoodDirectionValue = false;
            exoThermDown = true;//default

            // Records must be non-null here, since it is filtered without a null check, unlike in
            // WriteKCell.
            var getRecords = (from item in Records.OfType<MercuryGetRecord>() select item).ToList();

            var exothermDirection = GetExothermDirection(getRecords);
            if (exothermDirection != MercuryExothermDirectionEnum.Unknown)
            {
                exoThermDown = exothermDirection == MercuryExothermDirectionEnum.ExothermDown;
                isGoodDirectionValue = true;
            }
            return isGoodDirectionValue;
        }

        protected override MercuryPrintHelper GetPrintHelper()
        {
            // A new print helper is created for the current Doc on each call.
            return new MercurySdtPrintHelper(Doc); ;
        }

        #endregion

        #region Private Methods

        #endregion
    }
}
