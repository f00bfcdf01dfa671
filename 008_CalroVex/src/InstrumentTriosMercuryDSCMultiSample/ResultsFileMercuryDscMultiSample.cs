/*
 * Builds a Mercury DSC multi-sample results file on top of the single-sample DSC results file,
 * keeping one X3Sample that carries pan and mass data for samples A, B and C. Samples loaded from
 * a stream are read either as a SampleThermal, whose scalars are copied across, or directly as an
 * X3Sample. The file-level UseSample flags then fill in any that the sample lacks. As instrument
 * records arrive, GET records for the procedure or the lid type are parsed and written into the
 * shared main scalar bucket and the current sample, with the record's values overwriting earlier
 * ones. The class also supplies the multi-sample calculator, set-procedure command and localized
 * signal list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    public partial class ResultsFileMercuryDscMultiSample : ResultsFileMercuryDSC
    {
        /// <summary>
        /// Fixed positions 0, 1 and 2 for samples A, B and C.
        /// </summary>
        public const int SampleAIndex = 0;
        public const int SampleBIndex = 1;
        public const int SampleCIndex = 2;

         /// <summary>
         /// Fixed type identifier this class reports in place of the base class value.
         /// </summary>
         protected override short ObjectTypeId
        {
            get
            {
                return 13810;
            }
        }

        /// <summary>
        /// Sets the instrument type, loads the thermal variables and then stores CalorimeterFront
        /// in the sensor-location scalar. The loader call comes before that scalar is fetched from
        /// the main bucket, which is indexed directly and cast to SuperValue with no presence
        /// check.
        /// </summary>
        public ResultsFileMercuryDscMultiSample()
            : base()
        {
            InstrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.MercuryDSCMultiSample;

            ThermalCommonVariablesLoader.Instance.EnsureLoaded();

            ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation]).SetValue((int)MultiSampleFileSensorLocationValue.CalorimeterFront);
        }

        /// <summary>
        /// Returns a new X3Sample on each call, so callers never share a default instance.
        /// </summary>
        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample GetDefaultSample()
        {
            return new X3Sample();
        }

        /// <summary>
        /// Always returns an X3Sample. Streams tagged 12368 are read as SampleThermal first, and
        /// only its ScalarPool and UserScalars are copied into the new sample. After reading, each
        /// of the three UseSample flags is taken from the file's main bucket only when the bucket
        /// has it and the sample does not. For example, a bucket with UseSampleB true and a sample
        /// without that scalar yields UseSampleB true, while a sample that already holds the scalar
        /// keeps its own value.
        /// </summary>
        protected override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample LoadSample(short objectTypeId, BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            var sample = new X3Sample();

            if (objectTypeId == 12368)
            {
                var sampleThermal = new SampleThermal();
                sampleThermal.Read(reader, log, o);

                sample.ScalarPool.CopyFrom(sampleThermal.ScalarPool);
                sample.UserScalars.CopyFrom(sampleThermal.UserScalars);
            }
            else
            {
                sample.Read(reader, log, o);
            }

            // backwards compatibility for USE_SAMPLE_A scalar
            if (ScalarPool.MainBucket.Contains(ThermalScalarIds.UseSampleA) &&
                !sample.ScalarPool.ContainsScalar(ThermalScalarIds.UseSampleA))
            {
                sample.UseSampleA = ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.UseSampleA]).GetBool();
            }
            if (ScalarPool.MainBucket.Contains(ThermalScalarIds.UseSampleB) &&
                !sample.ScalarPool.ContainsScalar(ThermalScalarIds.UseSampleB))
            {
                sample.UseSampleB = ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.UseSampleB]).GetBool();
            }
            if (ScalarPool.MainBucket.Contains(ThermalScalarIds.UseSampleC) &&
                !sample.ScalarPool.ContainsScalar(ThermalScalarIds.UseSampleC))
            {
                sample.UseSampleC = ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.UseSampleC]).GetBool();
            }

            return sample;
        }

        /// <summary>
        /// The base class handles the record first. Further work happens only for records tagged
        /// "GET " that are MercuryGetRecord instances; any other record, or another substatus,
        /// changes nothing here.
        /// </summary>
        public override void AddRecord(IMercuryRecord record)
        {
            base.AddRecord(record);

            if (record.Tag == "GET ")
            {
                var getRecord = record as MercuryGetRecord;
                if (getRecord != null)
                {
                    // Any exception inside this block is reported and then swallowed, including
                    // parse errors rethrown from FromBinary, so AddRecord does not throw for a bad
                    // GET record. Scalars written before the failure point stay written.
                    try
                    {
                        Exception ex;
                        switch (getRecord.Substatus)
                        {
                            // Procedure record. The payload after its first four bytes is parsed
                            // into a get-procedure action, and the setup section is read as
                            // multi-sample setup data.
                            case 16777237u:
                                var procedureGetAction = new DSCCmdGetProcedureAction(false);
                                var setupSection = procedureGetAction.SetupSection as DSCMultiSampleSetupSectionData;
                                InstrumentItemBase.FromBinary(procedureGetAction, getRecord.Data.GetRange(4, getRecord.Data.Count - 4), InstrumentProtocolVersion, out ex);
                                if (ex != null)
                                    throw ex;

                                // The pan type scalar is added if missing and then set to the pan
                                // type's string form.
                                if (!(ScalarPool.MainBucket.Contains(ThermalScalarIds.PanTypeId)))
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.PanTypeId);                                
                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.PanTypeId]).SetValue(setupSection.MercuryPanType.ToString());

                                // Sample fields are updated only when the current Sample is an
                                // X3Sample; otherwise only the pan type scalar changes.
                                var x3Sample = Sample as X3Sample;
                                if (x3Sample != null)
                                {
                                    // Each mass or size goes through decimal to double and is
                                    // multiplied by 1.0E-06, so a raw 25000 becomes 0.025. A
                                    // difference above 1.0E-09 from the stored value only raises a
                                    // debug notice. The record's value is assigned either way, so
                                    // the instrument's procedure always overrides the test
                                    // procedure.
                                    var refPanMass = Convert.ToDouble(Convert.ToDecimal(setupSection.ReferencePanMass)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.ReferencePanMass - refPanMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("REFERENCE PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                refPanMass,
                                                x3Sample.ReferencePanMass));
                                    x3Sample.ReferencePanMass = refPanMass;

                                    var refSampleMass = Convert.ToDouble(Convert.ToDecimal(setupSection.ReferenceSize)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.ReferenceSize - refSampleMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("REFERENCE SAMPLE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                refSampleMass,
                                                x3Sample.ReferenceSize));
                                    x3Sample.ReferenceSize = refSampleMass;


                                    // Pan numbers are compared exactly, and the record's number is
                                    // cast to int and stored whether or not they match.
                                    if (x3Sample.ReferencePanNumber != setupSection.ReferencePanNumberToLoad)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("REFERENCE PAN NUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                setupSection.ReferencePanNumberToLoad,
                                                x3Sample.ReferencePanNumber));
                                    }
                                    x3Sample.ReferencePanNumber = (int)setupSection.ReferencePanNumberToLoad;

                                    // Sample A uses the unlettered SamplePanMass, SampleSize and
                                    // SamplePanNumber fields, while samples B and C use lettered
                                    // ones.
                                    var sampleAMass = Convert.ToDouble(Convert.ToDecimal(setupSection.SamplePanMass)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SamplePanMass - sampleAMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                sampleAMass,
                                                x3Sample.SamplePanMass));
                                    x3Sample.SamplePanMass = sampleAMass;

                                    var sampleAMasss = Convert.ToDouble(Convert.ToDecimal(setupSection.SampleSize)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SampleSize - sampleAMasss) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE A SAMPLE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                sampleAMasss,
                                                x3Sample.SampleSize));
                                    x3Sample.SampleSize = sampleAMasss;

                                    if (x3Sample.SamplePanNumber != setupSection.SamplePanNumberToLoad)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE PAN NUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                setupSection.SamplePanNumberToLoad,
                                                x3Sample.SamplePanNumber));
                                    }
                                    x3Sample.SamplePanNumber = (int)setupSection.SamplePanNumberToLoad;

                                    // Sample B: mass, then pan number, then pan mass, each scaled,
                                    // compared and overwritten like the fields above.
                                    var sampleBMass = Convert.ToDouble(Convert.ToDecimal(setupSection.SampleBSize)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SampleBSize - sampleBMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE B SAMPLE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                sampleBMass,
                                                x3Sample.SampleBSize));
                                    x3Sample.SampleBSize = sampleBMass;

                                    var bPanNumber = (int) setupSection.SampleBPanNumberToLoad;
                                    if (x3Sample.SampleBPanNumber != bPanNumber)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE B PAN NUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                bPanNumber,
                                                x3Sample.SampleBPanNumber));
                                    }
                                    x3Sample.SampleBPanNumber = bPanNumber;

                                    var bPanMass = Convert.ToDouble(Convert.ToDecimal(setupSection.SampleBPanMass)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SampleBPanMass - bPanMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE B PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                bPanMass,
                                                x3Sample.SampleBPanMass));
                                    x3Sample.SampleBPanMass = bPanMass;


                                    // Sample C info
                                    var sampleCMass = Convert.ToDouble(Convert.ToDecimal(setupSection.SampleCSize)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SampleCSize - sampleCMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE C SAMPLE MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                sampleCMass,
                                                x3Sample.SampleCSize));
                                    x3Sample.SampleCSize = sampleCMass;

                                    var cPanNumber = (int)setupSection.SampleCPanNumberToLoad;
                                    if (x3Sample.SampleCPanNumber != cPanNumber)
                                    {
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE C PAN nUMBER IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                cPanNumber,
                                                x3Sample.SampleCPanNumber));
                                    }
                                    x3Sample.SampleCPanNumber = cPanNumber;

                                    var cPanMass = Convert.ToDouble(Convert.ToDecimal(setupSection.SampleCPanMass)) * 1.0E-06;
                                    if (Math.Abs(x3Sample.SampleCPanMass - cPanMass) > 1.0E-09)
                                        MainAppNotify.NotifyNoDialogDebug(
                                            string.Format("SAMPLE C PAN MASS IN PROCEDURE GET RECORD ({0}) DOES NOT MATCH VALUE IN TEST PROCEDURE ({1})",
                                                cPanMass,
                                                x3Sample.SampleCPanMass));
                                    x3Sample.SampleCPanMass = cPanMass;
                                }
                                break;
                            // Lid type record. It is parsed from the bytes after the first four,
                            // and the LidType scalar is created if absent and set to the lid
                            // type's string form.
                            case 16777227u:
                                var getLidTypeResponse = new DSCCmdGetLidTypeResponse();
                                InstrumentItemBase.FromBinary(getLidTypeResponse, getRecord.Data.GetRange(4, getRecord.Data.Count - 4), InstrumentProtocolVersion, out ex);
                                if (ex != null)
                                    throw ex;

                                if (ScalarPool.MainBucket.Contains(ThermalScalarIds.LidType) == false)
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.LidType);

                                ((SuperValue)ScalarPool.MainBucket[ThermalScalarIds.LidType]).SetValue(getLidTypeResponse.LidType.ToString());
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // The inner exception is put in the message when present; otherwise the
                        // exception itself is reported.
                        MainAppNotify.NotifyNoDialogDebug("Exception creating scalar bucket in results file: " + (e.InnerException ?? e), ex: null, debugOnly: false);
                    }
                }
            }
        }

        /// <summary>
        /// Supplies the multi-sample DSC set-procedure command built with its flag set to true,
        /// while the parsing code here builds the get-procedure action with false.
        /// </summary>
        public override CalroVex.InstrumentMercury.MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return new DSCCmdSetProcedureAction(true);
        }

        /// <summary>
        /// Creation runs under a lock on Key so it is serialized with other code locking the same
        /// object. The matrix goes through the null check before the multi-sample calculator is
        /// built around it.
        /// </summary>
        public override CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator CreateCalculator(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorMercuryMultiDsc(matrix);
            }
        }

        /// <summary>
        /// Labels each signal in the recorded procedure. Only the first GET record with the
        /// procedure substatus is used. With no such record, a default-constructed procedure
        /// supplies the signal list. Any parse error from FromBinary is left in ex and not acted
        /// on.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            MercuryGetRecord procedureRecord = getBucket.FirstOrDefault(x => x.Substatus == 16777237u);

            var procedure = new DSCCmdGetProcedureAction(false);
            if (procedureRecord != null)
            {
                Exception ex;
                InstrumentItemBase.FromBinary(procedure, procedureRecord.Data.GetRange(4, procedureRecord.Data.Count() - 4), InstrumentProtocolVersion, out ex);
            }
            // Maps signal ids to display text, and it is filled only when the running app is an
            // IVariablesApp. Otherwise every signal falls back to its enum name.
            var signalDictionary = new Dictionary<int, string>();
            var varApp = MainApp.App as IVariablesApp;
            if (varApp != null)
            {
                IVariablePreferences prefs = varApp.VariablesHandler.VariablePreferences;
                foreach (var item in SignalsService.GetEnumerator(MercuryInstrumentTypes.MercuryDSCMultiSample))
                {
                    var mVariable = item.Value;
                    var variable = VariablesManager.Instance.FindVariable(item.Value.VariableDisplay.Id);
                    // A non-empty description wins over the variable's current name under the
                    // user's preferences. Units are appended in parentheses only when non-empty,
                    // so "Heat Flow" with units "W/g" gives "Heat Flow (W/g)", and with empty
                    // units it gives just "Heat Flow".
                    if (item.Value.Description != "")
                        signalDictionary.Add(item.Key, item.Value.Description + (mVariable.Units == "" ? "" : (" (" + mVariable.Units + ")")));
                    else
                        signalDictionary.Add(
                            item.Key,
                            variable.GetCurrentName(prefs) + (mVariable.Units == "" ? "" : (" (" + mVariable.Units + ")"))
                            );

                }

            }
            // The result is a deferred LINQ query, so the strings are built when the caller
            // enumerates it. Unmapped ids use the DSCSignalIds name with its first two characters
            // removed. The label is Resources.Signal formatted with the 1-based position, so the
            // third signal gets 3. Because IndexOf finds the first match, a repeated id reuses its
            // first position.
            return procedure.SignalSection
                .Select(signal => new { signal, localizedString = signalDictionary.TryGetValue(signal, out var value) ? value : ((DSCSignalIds)signal).ToString().Remove(0, 2) })
                .Select(e => ParameterInformation.CreateString(e.localizedString, null,
                    string.Format(Resources.Signal,
                                    (procedure.SignalSection.IndexOf(e.signal) + 1)),
                    Guid.Empty, "Signal"));
        }
    }
}
