/*
 * Reads the instrument's settings and calibration data out of a Mercury DSC results file's get
 * records and turns them into exotherm direction, applied calibration entries, k-cell parameter
 * rows and k-cell text output. Each lookup takes the first MercuryGetRecord with a given
 * substatus, drops the first four data elements and parses the rest into a typed response using
 * InstrumentProtocolVersion. Applied calibration entries are tagged with the serial number record
 * and with the heat flow type held in the SelectHeatFlow scalar. Clone and CloneSelectedZones
 * build new instances under the Key lock, and Dispose also releases the owned test service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Class that reads and writes Trios files for Mercury DSC instruments.
    /// </summary>
    public partial class ResultsFileMercuryDSC : ResultsFileMercury, IThermalKCellResults
    {


        #region private members

        // Gets the exotherm direction from the record collection contained in the ResultsFile.
        private bool GetExothermDirection(out bool exoThermDown)
        {
            // Returns true only when the record with substatus 16777225 is present; when it is
            // absent, exoThermDown keeps its default of true.
            bool success = false;
            exoThermDown = true;
            // Only get records are searched; other record kinds in Records are ignored.
            List<MercuryGetRecord> MercuryGetRecords = (from item in Records.OfType<MercuryGetRecord>() select item).ToList();

            DSCCmdGetExothermDownResponse dscCmdGetExothermDownResponse = new DSCCmdGetExothermDownResponse();

            // FirstOrDefault means that if several records share this substatus, only the earliest
            // one is used.
            MercuryGetRecord record = MercuryGetRecords.FirstOrDefault(x => x.Substatus == 16777225);

            // if record not found, then the record is missing, and the thermal result should probably not be used
            if (record != null)
            {
                Exception exception;
                MercuryRecord mercuryRecord = record;
                // The first four data elements come before the response payload, so they are
                // skipped and only the remainder is parsed.
                dscCmdGetExothermDownResponse.FromBinary(mercuryRecord.Data.GetRange(4, mercuryRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);

                // Any direction other than ExothermDown maps to false.
                exoThermDown = dscCmdGetExothermDownResponse.ExothermDirection == MercuryExothermDirectionEnum.ExothermDown;

                success = true;
            }

            return success;
        }


        #endregion private members


        #region methods

       /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override object Clone()
        {
            // Locking Key while copying keeps other code that locks Key from changing this object
            // partway through the copy.
            lock (Key)
            {
                ResultsFileMercuryDSC newResultsFile = new ResultsFileMercuryDSC();

                // The new instance starts empty and takes all of its state from CopyFrom, so Clone
                // returns the derived DSC type rather than a base results file.
                newResultsFile.CopyFrom(this);

                return newResultsFile;
            }
        }

        /// <summary>
        /// Creates a copy of this object with selected zones being cloned.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileMercuryDSC newResultsFile = new ResultsFileMercuryDSC();

                // Only the zones listed in zoneIndices are carried over; everything else comes
                // from the base copy logic.
                newResultsFile.CopyFromSelectedZones(this, zoneIndices);

                return newResultsFile;
            }
        }

        /// <summary>
        /// Creates an empty test by the actual type.
        /// </summary>
        /// <returns>The empty test.</returns>
        protected override ITest CreateEmptyTestForDeserializing()
        {
            // The instrument is null if Doc is not IHasInstrument or its instrument is not a
            // TriosMercuryCommonInstrument, and the fallback test below handles that case.
            TriosMercuryCommonInstrument instrument = (this.Doc as IHasInstrument)
                ?.Instrument as TriosMercuryCommonInstrument;

            if (instrument == null)
            {
                // Without an instrument, the test is still built so deserializing can go on, but
                // with no units service, instrument or application service.
                return new DscTest(TestService, Dispatcher.CurrentDispatcher, null, null, null, MercuryTestStatus.NoAction);
            }

            // Dispatcher.CurrentDispatcher ties the test to the calling thread's dispatcher, so
            // this should run on the thread that will own the test.
            return new DscTest(TestService, Dispatcher.CurrentDispatcher, instrument.TheUnitsService, instrument.TheMercuryInstrument, instrument.TheApplicationService, MercuryTestStatus.NoAction);
        }

        protected override MercuryPrintHelper GetPrintHelper()
        {
            return new MercuryDscPrintHelper(Doc);
        }

        private DSCCmdGetCellConstantCalibrationResponse CreateCellConstantResponseForThisInstrument()
        {
            // The cell constant layout depends on the model, so coin cell files get the
            // DSC_Coin_Cell model and every other instrument type gets DSC.
            return new DSCCmdGetCellConstantCalibrationResponse(InstrumentType == CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DiscoveryDSCCoinCell
                ? Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC_Coin_Cell
                : Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC);
        }

        /// <summary>
        /// The heat flow type the file's heat flow get record set (the SelectHeatFlow scalar);
        /// Invalid when the file has none.
        /// </summary>
        protected MercuryHeatFlowType HeatFlowTypeDsc
        {
            get
            {
                MercuryHeatFlowType heatFlowType;
                // Enum.TryParse accepts either an enum name such as "T4" or its numeric text. A
                // missing scalar or unparseable text falls through to Invalid.
                if (ScalarPool.MainBucket.Contains(ThermalScalarIds.SelectHeatFlow) &&
                    Enum.TryParse(((CommonComponents.General.SuperValue)ScalarPool.MainBucket[ThermalScalarIds.SelectHeatFlow]).GetString(), out heatFlowType))
                {
                    return heatFlowType;
                }
                return MercuryHeatFlowType.Invalid;
            }
        }

        /// <summary>
        /// Adds to the test's applied calibrations one entry for each of the file's single-sample
        /// calibration get records (T-zero, temperature, cell constant), labelled with the
        /// instrument serial number from the serial number get record ("Unknown" without one).
        /// </summary>
        protected virtual void PopulateAppliedCalibrationsFromGetRecords()
        {
            // The record list is built once and shared by the serial number lookup and all three
            // calibration lookups.
            List<MercuryGetRecord> getRecords = Records.OfType<MercuryGetRecord>().ToList();
            Exception ex;
            string serialNumber = "Unknown";
            // Substatus 2 is the record parsed as the serial number response; if it is absent, the
            // label stays "Unknown".
            MercuryGetRecord record = getRecords.FirstOrDefault(x => x.Substatus == 2);
            if (record != null)
            {
                var serialResponse = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetSerialNumberResponse();
                InstrumentItemBase.FromBinary(serialResponse, record.Data.GetRange(4, record.Data.Count - 4), InstrumentProtocolVersion, out ex);
                serialNumber = serialResponse.SerialNumber;
            }

            // The sub-command ids are used directly as substatus values. This call order sets the
            // order of the added entries: T-zero, then temperature, then cell constant.
            AddAppliedCalibrationFromGetRecord(getRecords, InstrumentMercuryTypesDsc.DSCCommsSubCommandId.DSCCmdGetTZeroCalibrationCommand, new DSCCmdGetTZeroCalibrationResponse(), serialNumber);
            AddAppliedCalibrationFromGetRecord(getRecords, InstrumentMercuryTypesDsc.DSCCommsSubCommandId.DSCCmdGetTemperatureCalibrationCommand, new DSCCmdGetTemperatureCalibrationResponse(), serialNumber);
            // The cell constant response must be built for the file's model before parsing, so a
            // coin cell record is read with the coin cell layout.
            AddAppliedCalibrationFromGetRecord(getRecords, InstrumentMercuryTypesDsc.DSCCommsSubCommandId.DSCCmdGetCellConstantCalibrationCommand, CreateCellConstantResponseForThisInstrument(), serialNumber);
        }

        private void AddAppliedCalibrationFromGetRecord(List<MercuryGetRecord> getRecords, uint substatus, IMercuryCalibrationWritable response, string serialNumber)
        {
            // Only the first record with this substatus counts, and a missing record adds nothing.
            MercuryGetRecord record = getRecords.FirstOrDefault(x => x.Substatus == substatus);
            if (record == null)
            {
                return;
            }
            Exception ex;
            InstrumentItemBase.FromBinary(response, record.Data.GetRange(4, record.Data.Count - 4), InstrumentProtocolVersion, out ex);
            // An entry is added only when parsing raised no exception, so a malformed record is
            // silently skipped.
            if (ex == null)
            {
                // HeatFlowTypeDsc is read at the time of each call, so every entry records the
                // scalar's value as it stands then, or Invalid if it is absent.
                TestObject.AppliedCalibrations.Add(new CalibrationSummaryDsc.DscCalData(serialNumber, HeatFlowTypeDsc, response));
            }
        }

        private static DSCCmdGetCellConstantCalibrationResponse SelectCellConstForCoinCellT1MultiRowDisplay(
            DSCCmdGetCellConstantCalibrationResponse fromEmbeddedRecord,
            ICalibrationSummaryBase kCellCalSummary)
        {
            // Treats a null response or null AdditionalEntries as zero entries, so neither source
            // needs a separate null check.
            int AdditionalCount(DSCCmdGetCellConstantCalibrationResponse r)
            {
                return r?.AdditionalEntries != null ? r.AdditionalEntries.Count : 0;
            }

            // The embedded record wins whenever it has at least one additional entry, even if the
            // summary has more.
            if (AdditionalCount(fromEmbeddedRecord) > 0)
            {
                return fromEmbeddedRecord;
            }

            // The summary response is used only when it is a cell constant response; any other
            // response type becomes null and counts as zero entries.
            DSCCmdGetCellConstantCalibrationResponse fromSummary =
                kCellCalSummary?.InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;

            if (AdditionalCount(fromSummary) > 0)
            {
                return fromSummary;
            }

            // When neither source has entries, the embedded record is returned anyway, which may
            // itself be null or hold no entries.
            return fromEmbeddedRecord;
        }

        private static void AppendCoinCellT1KCellParametersForShowParameters(
            ParameterInformationList items,
            DSCCmdGetCellConstantCalibrationResponse cellConst,
            string units)
        {
            // The standard index is 1-based, so the first entry produces labels such as "Standard
            // 1" and the id "DscCoinCellKCellT1Std1Standard".
            int standardIndex = 0;
            // cellConst and its AdditionalEntries must be non-null here; each entry adds a
            // standard row, a k-cell row and possibly a slope row.
            foreach (KCellPoint pt in cellConst.AdditionalEntries)
            {
                standardIndex++;
                // A NaN melt temperature is shown as the Unknown resource; otherwise it is
                // formatted in the current culture with a degree Celsius suffix, for example 156.6
                // °C.
                string stdLabel = float.IsNaN(pt.KnownMeltTemp)
                    ? Resources.Unknown
                    : string.Format(CultureInfo.CurrentCulture, "{0} \u00B0C", pt.KnownMeltTemp);

                items.Add(ParameterInformation.CreateString(
                    stdLabel,
                    null,
                    string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.Standard, standardIndex),
                    default(Guid),
                    "DscCoinCellKCellT1Std" + standardIndex + "Standard",
                    false,
                    null,
                    null,
                    ParameterInformationExportMode.Export));

                // A k-cell of exactly 1 or NaN counts as not applied, since 1 is a multiplier that
                // leaves data unchanged.
                bool kCellT1Valid = pt.KcellT1 != 1f && !float.IsNaN(pt.KcellT1);

                if (!kCellT1Valid)
                {
                    // The not-applied row keeps the same id as the numeric row, so exports use one
                    // stable key whichever form is written.
                    items.Add(ParameterInformation.CreateString(
                        Resources.NotApplied,
                        null,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.T1KCell, standardIndex),
                        default(Guid),
                        "DscCoinCellKCellT1Std" + standardIndex + "KCell",
                        false,
                        null,
                        null,
                        ParameterInformationExportMode.Export));
                }
                else
                {
                    items.Add(ParameterInformation.CreateSingle(
                        pt.KcellT1,
                        Calibration.KCellT1,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.T1KCell, standardIndex),
                        pt.KcellT1.ToString(CultureInfo.CurrentCulture),
                        default(Guid),
                        "DscCoinCellKCellT1Std" + standardIndex + "KCell",
                        false,
                        null,
                        null,
                        ParameterInformationExportMode.Export));
                }

                // The slope row appears only alongside a valid k-cell, so an unapplied standard
                // never shows a slope.
                if (kCellT1Valid && !float.IsNaN(pt.OnsetSlopeT1))
                {
                    // The stored slope is scaled by 1000 for display, for example 0.0025 becomes
                    // 2.5 shown with the given units.
                    float slopeDisplay = pt.OnsetSlopeT1 * 1000f;
                    items.Add(ParameterInformation.CreateSingle(
                        slopeDisplay,
                        Calibration.OnsetSlope,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.OnsetSlope, standardIndex),
                        slopeDisplay.ToString(CultureInfo.CurrentCulture) + " " + units,
                        default(Guid),
                        "DscCoinCellKCellT1Std" + standardIndex + "Slope",
                        false,
                        null,
                        units,
                        ParameterInformationExportMode.Export));
                }
            }
        }

        private static void AppendCoinCellT1KCellParametersFromStandardRows(
            ParameterInformationList items,
            IEnumerable<CoinCellKCellT1StandardRow> rows,
            string units)
        {
            // Same 1-based numbering as the additional-entry variant, but ids use the "Row"
            // prefix, for example "DscCoinCellKCellT1Row1KCell", so the two sources never share
            // keys.
            int index = 0;
            foreach (CoinCellKCellT1StandardRow row in rows)
            {
                index++;

                // Label precedence is a non-blank standard name, then the reference temperature in
                // °C, then Unknown when the temperature is NaN.
                string stdLabel = string.IsNullOrWhiteSpace(row.StandardName)
                    ? (float.IsNaN(row.ReferenceTemperatureC)
                        ? Resources.Unknown
                        : string.Format(CultureInfo.CurrentCulture, "{0} \u00B0C", row.ReferenceTemperatureC))
                    : row.StandardName;

                items.Add(ParameterInformation.CreateString(
                    stdLabel,
                    null,
                    string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.Standard, index),
                    default(Guid),
                    "DscCoinCellKCellT1Row" + index + "Standard",
                    false,
                    null,
                    null,
                    ParameterInformationExportMode.Export));

                // Same rule as for additional entries: an applied k-cell of exactly 1 or NaN is
                // reported as not applied.
                bool kCellT1Valid = row.AppliedKCellT1 != 1f && !float.IsNaN(row.AppliedKCellT1);

                if (!kCellT1Valid)
                {
                    items.Add(ParameterInformation.CreateString(
                        Resources.NotApplied,
                        null,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.T1KCell, index),
                        default(Guid),
                        "DscCoinCellKCellT1Row" + index + "KCell",
                        false,
                        null,
                        null,
                        ParameterInformationExportMode.Export));
                }
                else
                {
                    items.Add(ParameterInformation.CreateSingle(
                        row.AppliedKCellT1,
                        Calibration.KCellT1,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.T1KCell, index),
                        row.AppliedKCellT1.ToString(CultureInfo.CurrentCulture),
                        default(Guid),
                        "DscCoinCellKCellT1Row" + index + "KCell",
                        false,
                        null,
                        null,
                        ParameterInformationExportMode.Export));
                }

                if (kCellT1Valid && !float.IsNaN(row.OnsetSlopeT1))
                {
                    // Scaled by 1000 for display, matching the additional-entry variant and the
                    // Onset Slope text written by WriteKCell.
                    float slopeDisplay = row.OnsetSlopeT1 * 1000f;
                    items.Add(ParameterInformation.CreateSingle(
                        slopeDisplay,
                        Calibration.OnsetSlope,
                        string.Format(CultureInfo.CurrentCulture, "{0} {1}", Resources.OnsetSlope, index),
                        slopeDisplay.ToString(CultureInfo.CurrentCulture) + " " + units,
                        default(Guid),
                        "DscCoinCellKCellT1Row" + index + "Slope",
                        false,
                        null,
                        units,
                        ParameterInformationExportMode.Export));
                }
            }
        }

        /// <summary>
        /// Writes the k-cell data to a text writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="sample">The sample.</param>
        public virtual void WriteKCell(TextWriter writer, SampleThermal sample)
        {
            // Writes nothing unless all of these succeed in turn: Records is present, the heat
            // flow type record parses, and the cell constant record parses.
            if (Records != null)
            {
                List<MercuryGetRecord> MercuryGetRecords = (from item in Records.OfType<MercuryGetRecord>() select item).ToList();

                // get the current heat flow type record
                DSCCmdGetHeatFlowTypeResponse heatFlowType = new DSCCmdGetHeatFlowTypeResponse();
                // Substatus 16777226 is the record parsed as the heat flow type; without it, no
                // k-cell text is written.
                MercuryGetRecord record = MercuryGetRecords.FirstOrDefault(x => x.Substatus == 16777226);
                if (record != null)
                {
                    Exception exception;
                    MercuryRecord mercuryRecord = record;
                    heatFlowType.FromBinary(mercuryRecord.Data.GetRange(4,
                        mercuryRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                    
                    // if the heat flow type was read, the cell constants are looked up
                    if (exception == null)
                    {
                        // get the cell constants stored in the results file
                        DSCCmdGetCellConstantCalibrationResponse cellConstantsFromResultsFile =
                            CreateCellConstantResponseForThisInstrument();
                        // The cell constants come from the record with substatus 16777220, parsed
                        // with this file's model layout.
                        record = MercuryGetRecords.FirstOrDefault(x => x.Substatus == 16777220);
                        if (record != null)
                        {
                            MercuryRecord mercuryRecord1 = record;
                            cellConstantsFromResultsFile.FromBinary(mercuryRecord1.Data.GetRange(4,
                                mercuryRecord1.Data.Count() - 4), InstrumentProtocolVersion, out exception);

                            // Write the cell constants for the current heat flow type
                            if (exception == null)
                            {
                                // Both values start as NaN, so a heat flow type that no case
                                // handles, including Invalid, writes no lines.
                                float kCell = float.NaN;
                                float onsetSlope = float.NaN;

                                switch (heatFlowType.HeatFlowType)
                                {
                                    case MercuryHeatFlowType.T1:
                                        kCell = cellConstantsFromResultsFile.KcellEntry.KCellT1;
                                        onsetSlope = cellConstantsFromResultsFile.KcellEntry.OnsetSlopeT1;
                                        break;

                                    case MercuryHeatFlowType.T4:
                                        kCell = cellConstantsFromResultsFile.KcellEntry.KCellT4;
                                        onsetSlope = cellConstantsFromResultsFile.KcellEntry.OnsetSlopeT4;
                                        break;

                                    // The deprecated T4p value reads the same T4P constants as the
                                    // current one, so older files still resolve.
                                    case MercuryHeatFlowType.T4p:
                                    case MercuryHeatFlowType.T4p_deprecated:
                                        kCell = cellConstantsFromResultsFile.KcellEntry.KCellT4P;
                                        onsetSlope = cellConstantsFromResultsFile.KcellEntry.OnsetSlopeT4P;
                                        break;
                                }

                                if (!float.IsNaN(kCell))
                                {
                                    // Produces a tab-separated line such as "Kcell\t1.02", where
                                    // the number is formatted by StringBuilder.Append in the
                                    // current culture.
                                    StringBuilder builder = new StringBuilder("Kcell");
                                    builder.Append("\t");
                                    builder.Append(kCell);
                                    writer.WriteLine(builder.ToString());
                                }

                                if (!float.IsNaN(onsetSlope))
                                {
                                    StringBuilder builder = new StringBuilder("Onset Slope");
                                    builder.Append("\t");
                                    // The slope is scaled by 1000 before writing, for example
                                    // 0.0025 becomes 2.5, followed by the units text built from
                                    // the mW and DegreesC resources.
                                    builder.Append(onsetSlope * 1000);
                                    builder.Append(" " + Resources.mW + "/" + Resources.DegreesC);
                                    writer.WriteLine(builder.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally, releases the managed resources.
        /// </summary>
        /// <param name="isDisposing">If true, release both managed and unmanaged resources, otherwise, only release unmanaged resources.</param>
        protected override void Dispose(bool isDisposing)
        {
            // Captured before base.Dispose runs, so the check below sees whether this instance had
            // already been disposed before this call.
            bool wasDisposed = AlreadyDisposed;

            // The field is set before the base call, so the value is in place while base.Dispose
            // runs.
            _isDisposing = isDisposing;
            base.Dispose(isDisposing);

            // The test service is released only on the first managed disposal; setting it to null
            // stops a later call from disposing it again.
            if ((_isDisposing) && (wasDisposed == false) && _testService != null)
            {
                _testService.Dispose();
                _testService = null;
            }
        }


        #endregion methods
    }
}
