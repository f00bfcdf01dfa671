/*
 * Adapts the DSC results file to coin-cell instruments. It sets the coin-cell instrument type and
 * supplies coin-cell versions of the procedure preamble, test service, deserialization test and
 * matrix calculator. The static constructor registers two calibration transformations once.
 * Procedure parameters from the base pipeline lose pan-related rows, and a nominal-capacity row is
 * placed after the pan type row; configuration parameters lose heat-flow selection rows. After a
 * fast read, every zone matrix gets per-mAh variables added if they are missing. KCell text output
 * and the isothermal cell constant log section both find binary get records by substatus, parse
 * them after skipping a 4-byte prefix, and stop early when a record is absent or fails to parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using System.Globalization;
using System.IO;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Thermal.Mercury.InstrumentSupport;

using CalroVex.Common.General;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDSCTestService;
using CalroVex.MercuryCommonTestService;
using CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms;
using CalibrationSummaryDsc = CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    /// <summary>
    /// Most behaviour comes from the DSC base class; the overrides here either replace factory
    /// objects or post-process what the base produces.
    /// </summary>
    public class ResultsFileMercuryDscCoinCell : ResultsFileMercuryDSC
    {

        /// <summary>
        /// Ordinal comparison makes matching case-sensitive, so a ResourceId that differs only in
        /// letter case is kept in the procedure list.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<string> CoinCellProcedureParameterIdsToHide = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal)
        {
            "SamplePanMass",
            "ReferencePanMass",
            "SamplePanNumber",
            "ReferencePanNumber",
            "DiscardPanInWasteBin",
        };

        /// <summary>
        /// These ResourceIds are dropped from configuration output by
        /// FilterCoinCellConfigurationParameters; matching is ordinal and case-sensitive, as for
        /// the procedure set.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<string> CoinCellConfigurationParameterIdsToHide = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal)
        {
            "SelectedHeatFlow",
            "LicensedHeatFlow",
        };

        // Removes irrelevant panel-configuration and heat-flow entries for Coin Cell.
        public static void ApplyCoinCellProcedureParameterAdjustments(
            System.Collections.Generic.List<CalroVex.Utils.ParameterInformation> list,
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample,
            System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.ResultsParameterSection> excludedSections)
        {
            // Rows with a null ResourceId are always kept; only exact ordinal matches against the
            // hide set are removed, in place, from the caller's list.
            list.RemoveAll(delegate(CalroVex.Utils.ParameterInformation pi)
            {
                return pi.ResourceId != null && CoinCellProcedureParameterIdsToHide.Contains(pi.ResourceId);
            });

            // Any capacity row already in the list is removed unconditionally, so at most one
            // capacity row remains after the insert below, even when the base already produced
            // one.
            list.RemoveAll(delegate(CalroVex.Utils.ParameterInformation pi)
            {
                return pi.ResourceId == "NominalCapacityMah";
            });

            CalroVex.Utils.ParameterInformation coinCapacityParam = default(CalroVex.Utils.ParameterInformation);
            bool coinCapacityParamAdded = false;

            // A null excludedSections means nothing is excluded, so the capacity row is shown; it
            // is suppressed only when the Test section is explicitly excluded.
            bool showSampleThermalMetadata = excludedSections == null || !excludedSections.Contains(CommonComponents.ResultsHandler.ResultsParameterSection.Test);

            // A sample that is not SampleThermal, including null, leaves coinCapacityParamAdded
            // false, so the list simply ends up with no capacity row.
            CalroVex.ThermalCommon.SampleThermal sampleThermal = sample as CalroVex.ThermalCommon.SampleThermal;
            if (sampleThermal != null)
            {
                if (showSampleThermalMetadata)
                {
                    // The value is sanitized first and then formatted with the current culture, so
                    // the decimal separator follows the user's locale. The ResourceId
                    // "NominalCapacityMah" matches the removal above, which keeps repeated calls
                    // from piling up rows.
                    coinCapacityParam = CalroVex.Utils.ParameterInformation.CreateString(
                        CoinCellNominalMahHelper.Sanitize(sampleThermal.NominalCapacityMah).ToString(System.Globalization.CultureInfo.CurrentCulture),
                        null, CalroVex.ThermalResources.Properties.Resources.NominalCapacityMah, default(System.Guid), "NominalCapacityMah",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?));

                    coinCapacityParamAdded = true;
                }
            }

            if (coinCapacityParamAdded)
            {
                // Keeps the capacity row next to the pan type. For example, if PanType sits at
                // index 3, the capacity row goes to index 4 and later rows shift down by one.
                // Without a PanType row it is appended at the end.
                int panTypeIdx = list.FindIndex(delegate(CalroVex.Utils.ParameterInformation pi) { return pi.ResourceId == "PanType"; });
                if (panTypeIdx >= 0)
                {
                    list.Insert(panTypeIdx + 1, coinCapacityParam);
                }
                else
                {
                    list.Add(coinCapacityParam);
                }
            }
        }

        // Filters base configuration rows before building the ParameterInformationList.
        public static System.Collections.Generic.IEnumerable<CalroVex.Utils.ParameterInformation> FilterCoinCellConfigurationParameters(
            System.Collections.Generic.IEnumerable<CalroVex.Utils.ParameterInformation> baseConfigurationParameters)
        {
            // This is a lazy iterator, so nothing is filtered until the result is enumerated, and
            // the base sequence is walked again on each enumeration. Null ResourceIds always pass
            // through.
            foreach (CalroVex.Utils.ParameterInformation pi in baseConfigurationParameters)
            {
                if (pi.ResourceId == null || !CoinCellConfigurationParameterIdsToHide.Contains(pi.ResourceId))
                {
                    yield return pi;
                }
            }
        }

        /// <summary>
        /// The static constructor runs once before the type is first used, so each transformation
        /// is registered only once however many results files are created.
        /// </summary>
        static ResultsFileMercuryDscCoinCell()
        {
            AnalysisManager.Instance.RegisterTransformation(new BaselineVerificationManufacturingTransformationCoinCell());
            AnalysisManager.Instance.RegisterTransformation(new MercuryIsothermalKCellCalTransformationCoinCell());
        }

        protected override short ObjectTypeId => 13822;

        public ResultsFileMercuryDscCoinCell()
        {
            // This only sets the default for new instances; loaded files are corrected through
            // FixInstrumentType.
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DSC_CoinCell;
        }

        protected override MercuryProcedurePreamble CreateProcedurePreamble()
        {
            return new CoinCellMercuryProcedurePreamble(false);
        }

        protected override ITestService CreateTestService(TriosMercuryCommonInstrument instrument)
        {
            return new CoinCellDscTestService(
                instrument.TheUnitsService,
                instrument.TheMercuryInstrument,
                instrument.TheApplicationService,
                instrument.TheNotificationService,
                SignalsService);
        }

        protected override MercuryCommonTestService.ITest CreateEmptyTestForDeserializing()
        {
            // When there is no document or its instrument is not a TriosMercuryCommonInstrument,
            // the test is built with null units, instrument and application services. Callers must
            // tolerate that state.
            TriosMercuryCommonInstrument inst = Doc?.Instrument as TriosMercuryCommonInstrument;
            if (inst == null)
                return new CalroVex.MercuryDSCTestService.CoinCellDscTest(TestService, Dispatcher.CurrentDispatcher, null, null, null, MercuryTestStatus.StatusUnknown);
            return new CalroVex.MercuryDSCTestService.CoinCellDscTest(TestService, Dispatcher.CurrentDispatcher, inst.TheUnitsService, inst.TheMercuryInstrument, inst.TheApplicationService, MercuryTestStatus.StatusUnknown);
        }

        /// <summary>
        /// Returns true only when this override changed the type. If the type is already coin-cell,
        /// the decision is left to the base implementation.
        /// </summary>
        protected override bool FixInstrumentType()
        {
            if (InstrumentType != CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DSC_CoinCell)
            {
                InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DSC_CoinCell;
                return true;
            }
            return base.FixInstrumentType();
        }

        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            // Base scalars are set first and the coin-cell capacity values are layered on top. For
            // a non-thermal sample, both capacity scalars are left as the base left them.
            base.SetUniqueSummaryScalars(summaryScalars);
            SampleThermal st = Sample as SampleThermal;
            if (st != null)
            {
                summaryScalars[ScalarIds.CoinCellCapacityMah].SetValue(st.NominalCapacityMah);
                summaryScalars[ScalarIds.CoinCellCapacityMahAtRun].SetValue(st.NominalCapacityMahAtRun);
            }
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // Locks on Key, the same object EnsureCoinCellHeatFlowNormalizedPerMahOnAllZones uses,
            // so calculator creation cannot interleave with the per-mAh variable pass. A null
            // matrix fails the check before any calculator is built.
            lock (Key)
            {
                CheckParameter.ForNull( matrix, null );
                return new ResultsMatrixCalculatorMercuryDscCoinCell(matrix);
            }
        }

        // Trios4 XML: filtered procedure ParameterInformationList (same pipeline as DSC base).
        public override System.Collections.Generic.IEnumerable<CalroVex.Utils.ParameterInformation> GetProcedureParameters(
            System.Collections.Generic.List<MercuryGetRecord> getBucket,
            System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.ResultsParameterSection> excludedSections,
            CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // The base sequence is copied into a List because
            // ApplyCoinCellProcedureParameterAdjustments mutates it with RemoveAll and Insert.
            // Copying also enumerates the base result exactly once.
            System.Collections.Generic.List<CalroVex.Utils.ParameterInformation> items =
                new System.Collections.Generic.List<CalroVex.Utils.ParameterInformation>(
                    base.GetProcedureParameters(getBucket, excludedSections, exportModes));
            ApplyCoinCellProcedureParameterAdjustments(items, Sample, excludedSections);
            return items;
        }

        // Trios4 XML: filtered configuration list.
        public override System.Collections.Generic.IEnumerable<CalroVex.Utils.ParameterInformation> GetConfigurationParameters(
            System.Collections.Generic.List<MercuryGetRecord> getBucket,
            CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // The returned sequence is lazy, so the hidden rows are removed only as the caller
            // enumerates it.
            return FilterCoinCellConfigurationParameters(base.GetConfigurationParameters(getBucket, exportModes));
        }

        protected override void OnFastReadComplete()
        {
            // The base read must finish first so the zones and their matrices exist before per-mAh
            // variables are added to them.
            base.OnFastReadComplete();
            EnsureCoinCellHeatFlowNormalizedPerMahOnAllZones();
        }

        public override void WriteKCell(TextWriter writer, SampleThermal sample)
        {
            if (Records == null)
                return;
            // Materialized once so the two substatus lookups below do not re-enumerate Records. A
            // null Records writes nothing at all.
            List<MercuryGetRecord> getRecords = Records.OfType<MercuryGetRecord>().Select(item => item).ToList();

            // Deserialize the heat flow type response to determine which heat flow type the calibration applies to.
            var heatFlowTypeResponse = new DSCCmdGetHeatFlowTypeResponse();
            // The first record with this substatus is used. GetRange skips its first 4 bytes
            // before parsing, which needs at least 4 bytes of data.
            MercuryGetRecord hfRecord = getRecords.FirstOrDefault(x => x.Substatus == 0x0100000Au);
            if (hfRecord == null)
                return;
            Exception parseErr;
            InstrumentItemBase.FromBinary(heatFlowTypeResponse,
                hfRecord.Data.GetRange(4, hfRecord.Data.Count - 4),
                InstrumentProtocolVersion, out parseErr);
            // A missing record or a parse error ends the method silently, so the writer gets no
            // KCell lines at all.
            if (parseErr != null)
                return;

            // Both records must parse before anything is written, because the heat flow type
            // decides which fields of the cell constant response are read.
            var cellConst = new DSCCmdGetCellConstantCalibrationResponse(MercuryInstrumentModels.DscCoinCell);
            MercuryGetRecord ccRecord = getRecords.FirstOrDefault(x => x.Substatus == 0x01000004u);
            if (ccRecord == null)
                return;
            InstrumentItemBase.FromBinary(cellConst,
                ccRecord.Data.GetRange(4, ccRecord.Data.Count - 4),
                InstrumentProtocolVersion, out parseErr);
            if (parseErr != null)
                return;

            // Coin-cell heat flow writes T1 standard blocks instead of the single Kcell and Onset
            // Slope pair written below.
            if (heatFlowTypeResponse.HeatFlowType == MercuryHeatFlowType.CoinCell_HF)
            {
                WriteCoinCellT1KCellParameterLines(writer, cellConst);
                return;
            }

            // NaN acts as a "not set" marker. A heat flow type not listed in the switch leaves
            // both values NaN, so neither line is written.
            float kCell = float.NaN;
            float onsetSlope = float.NaN;
            switch (heatFlowTypeResponse.HeatFlowType)
            {
                case MercuryHeatFlowType.LowHeatFlow:
                    kCell = cellConst.KcellEntry.KCellT4;
                    onsetSlope = cellConst.KcellEntry.OnsetSlopeT4;
                    break;
                case MercuryHeatFlowType.HighHeatFlow:
                case MercuryHeatFlowType.NanoCalorimeter:
                    kCell = cellConst.KcellEntry.KCellT4P;
                    onsetSlope = cellConst.KcellEntry.OnsetSlopeT4P;
                    break;
            }
            if (!float.IsNaN(kCell))
            {
                StringBuilder kCellSb = new StringBuilder("Kcell");
                kCellSb.Append("\t");
                // Appending a float uses the current culture, so the decimal separator in this
                // line varies by locale.
                kCellSb.Append(kCell);
                writer.WriteLine(kCellSb.ToString());
            }
            if (!float.IsNaN(onsetSlope))
            {
                StringBuilder sb2 = new StringBuilder("Onset Slope");
                sb2.Append("\t");
                // The stored slope is scaled by 1000 for display with the mW/°C unit; for example,
                // 0.0025 is written as 2.5.
                sb2.Append(onsetSlope * 1000);
                sb2.Append(" " + CalroVex.ThermalResources.Properties.Resources.mW + "/" + CalroVex.ThermalResources.Properties.Resources.DegreesC);
                writer.WriteLine(sb2.ToString());
            }
        }

        private static void WriteCoinCellT1KCellParameterLines(TextWriter writer, DSCCmdGetCellConstantCalibrationResponse cellConst)
        {
            // Prefer multi-row AdditionalEntries when present,
            // then fall back to the single KcellEntry T1 block.
            System.Collections.Generic.List<KCellPoint> additional = cellConst.AdditionalEntries;
            // A null or empty AdditionalEntries list falls back to the single T1 block. When
            // entries exist, one block is written per entry, in list order, and the KcellEntry T1
            // values are ignored.
            if (additional != null && additional.Count > 0)
            {
                foreach (KCellPoint p in additional)
                {
                    WriteOneT1KCellStandardBlock(writer, p.KcellT1, p.OnsetSlopeT1, p.KnownMeltTemp);
                }
                return;
            }

            WriteOneT1KCellStandardBlock(
                writer,
                cellConst.KcellEntry.KCellT1,
                cellConst.KcellEntry.OnsetSlopeT1,
                cellConst.KcellEntry.KnownMeltTemp);
        }

        private static void WriteOneT1KCellStandardBlock(TextWriter writer, float kCellT1, float onsetSlopeT1, float knownMeltTempC)
        {
            // A NaN melt temperature prints the localized Unknown label. Otherwise the invariant
            // culture fixes the format; for example, 156.6 becomes "156.6 °C" in any locale.
            string meltLabel = float.IsNaN(knownMeltTempC)
                ? CalroVex.ThermalResources.Properties.Resources.Unknown
                : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} °C", knownMeltTempC);
            // The Standard line is always written, even when neither the KCell nor the onset slope
            // lines that would follow it are written.
            StringBuilder first = new StringBuilder(CalroVex.ThermalResources.Properties.Resources.Standard).Append("\t").Append(meltLabel);
            writer.WriteLine(first.ToString());

            // A value of exactly 1.0 is treated the same as NaN. In that case only the Standard
            // line appears, and the onset slope is suppressed as well, because its check also
            // requires hasUsefulKCell.
            bool hasUsefulKCell = kCellT1 != 1.0f && !float.IsNaN(kCellT1);
            if (hasUsefulKCell)
            {
                writer.WriteLine(new StringBuilder(CalroVex.ThermalResources.Properties.Resources.AppliedKCell).Append("\t").Append(kCellT1).ToString());
            }

            if (hasUsefulKCell && !float.IsNaN(onsetSlopeT1))
            {
                StringBuilder sb3 = new StringBuilder(CalroVex.ThermalResources.Properties.Resources.OnsetSlopemWC);
                sb3.Append("\t");
                // As in WriteKCell, the slope is multiplied by 1000 before the mW/°C unit; for
                // example, 0.004 prints as 4.
                sb3.Append(onsetSlopeT1 * 1000);
                sb3.Append(" ");
                sb3.Append(CalroVex.ThermalResources.Properties.Resources.mW);
                sb3.Append("/");
                sb3.Append(CalroVex.ThermalResources.Properties.Resources.DegreesC);
                writer.WriteLine(sb3.ToString());
            }
        }

        private void EnsureCoinCellHeatFlowNormalizedPerMahOnAllZones()
        {
            lock (Key)
            {
                // Iterates by index under the Key lock. Zones that are null or have no matrix are
                // skipped, and the helper only adds variables that are missing, so calling it
                // again is harmless.
                for (int idx = 0; idx < Count; idx++)
                {
                    IResultsZone zone = this[idx];
                    if (zone?.Matrix != null)
                        TriosCoinCellDSCInstrument.AddCoinCellPerMahVariablesIfMissing(zone.Matrix);
                }
            }
        }

        #region Extended Calibration & KCell Log Items

        // DSC Coin Cell: firmware stores multiple isothermal KCell entries (one per temperature).
        // Inject a dedicated group using the getBucket data and, when present, the applied
        // calibration summary of the test.
        protected override void AddExtendedCalibrationLogItems(
            CalroVex.Common.RenmeDor.ParameterInformationList items,
            List<MercuryGetRecord> getBucket,
            CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // The section header is added before any lookup, so the section appears in every case,
            // including when only a "not applied" or "error reading" row follows.
            items.Add(
                CalroVex.Utils.ParameterInformation.CreateSection(
                    CalroVex.ThermalResources.Properties.Resources.IsothermalCellConstantCalibration,
                    default(System.Guid),
                    default(OptionalArgument<string>),
                    "IsothermalCellConstantCalibration",
                    false,
                    null,
                    null,
                    ParameterInformationExportMode.TextFileOnly,
                    default(int?)));

            DSCCmdGetIsoKcellCalibrationResponse response =
                new DSCCmdGetIsoKcellCalibrationResponse();

            // Only the first record with this substatus is used; as elsewhere, its data must be at
            // least 4 bytes long for GetRange.
            MercuryGetRecord isoRecord =
                getBucket.FirstOrDefault(x => x.Substatus == 0x01000023u);

            if (isoRecord == null)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied,
                        default(System.Guid), "NotApplied",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
                return;
            }

            Exception err;
            InstrumentItemBase.FromBinary(
                response,
                isoRecord.Data.GetRange(4, isoRecord.Data.Count - 4),
                InstrumentProtocolVersion,
                out err);

            if (err != null)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading,
                        default(System.Guid), "ErrorReading",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
                return;
            }

            // A parsed response counts as not applied when its GUID is empty or it has no entries,
            // which gives the same output as a missing record.
            if (response.GUID == Guid.Empty || response.Entries == null || response.Entries.Count == 0)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied,
                        default(System.Guid), "NotApplied",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
                return;
            }

            // Applied calibration summary of the test when available; firmware bucket remains authoritative.
            CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase appliedDevice = null;
            // Without a test object, appliedDevice stays null, so only firmware data is listed.
            // The cast assumes every applied calibration's InstrumentResponse implements
            // IMercuryCalibration.
            if (TestObject != null)
            {
                appliedDevice = TestObject.AppliedCalibrations.FirstOrDefault(
                    x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType ==
                         CalibrationTypes.IsothermalKCell);
            }

            // The collection start marker groups the following rows as one calibration element; it
            // is added only after the early-return checks have passed.
            items.Add(CalroVex.Utils.ParameterInformation.CreateCollectionElementStart());

            items.Add(
                CalroVex.Utils.ParameterInformation.CreateString(
                    CalroVex.ThermalResources.Properties.Resources.IsothermalCellConstantCalibration,
                    Calibration.Name,
                    default(OptionalArgument<string>),
                    default(System.Guid),
                    null,
                    false,
                    null,
                    null,
                    ParameterInformationExportMode.IncludeAll,
                    default(int?)));

            // DateTime.MinValue means the response carries no time, so the date comes from the
            // applied summary instead. If neither source is present, no date row is written.
            if (response.TimeApplied != System.DateTime.MinValue)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateDateTime(
                        response.TimeApplied,
                        Calibration.Timestamp,
                        CalroVex.ThermalResources.Properties.Resources.DateApplied,
                        response.TimeApplied.ToString(CultureInfo.CurrentCulture),
                        default(System.Guid),
                        "IsoKcellCalDate",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
            }
            else if (appliedDevice != null)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateDateTime(
                        appliedDevice.Date,
                        Calibration.Timestamp,
                        CalroVex.ThermalResources.Properties.Resources.DateApplied,
                        appliedDevice.Date.ToString(CultureInfo.CurrentCulture),
                        default(System.Guid),
                        "IsoKcellCalDate",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
            }

            // Description, gas type, pan type and source file rows exist only when the test has an
            // applied isothermal KCell calibration.
            if (appliedDevice != null)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(
                        appliedDevice.Description,
                        Calibration.Description,
                        CalroVex.ThermalResources.Properties.Resources.Description,
                        default(System.Guid),
                        "DscIsoKCellCalDescription",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));

                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(
                        LocalizedEnums.GasSourceTypeToUserString(appliedDevice.GasType),
                        Calibration.GasType,
                        CalroVex.ThermalResources.Properties.Resources.GasType,
                        default(System.Guid),
                        "DscIsoKCellCalGasType",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));

                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(
                        MercuryPanTypes.GetName(appliedDevice.PanType),
                        Calibration.PanType,
                        CalroVex.ThermalResources.Properties.Resources.PanType,
                        default(System.Guid),
                        "DscIsoKCellCalPanType",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));

                // Source numbering starts at 1. For example, the second file gets the label
                // "SourceFiles 2" and the ResourceId "DscIsoKCellFilePaths2", so each ResourceId
                // is unique.
                int sourceIdx = 0;
                foreach (MercuryCommonTestService.ITest t in appliedDevice.SourceFiles)
                {
                    sourceIdx++;
                    items.Add(
                        CalroVex.Utils.ParameterInformation.CreateString(
                            t.AbsoluteFilePath,
                            null,
                            CalroVex.ThermalResources.Properties.Resources.SourceFiles + " " + sourceIdx.ToString(),
                            default(System.Guid),
                            "DscIsoKCellFilePaths" + sourceIdx.ToString(),
                            false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
                }
            }

            // The as-cast yields null when the applied summary is of another type or absent.
            // Firmware rows are then written without the measured and actual heat values.
            IEnumerable<CalibrationSummaryDsc.IsothermalKcellEntry> summaryPoints =
                (appliedDevice as CalibrationSummaryDsc.IsothermalKcellCalData)?.Entries;
            AddIsothermalKCellRows(items, response.Entries, summaryPoints);

            // The GUID row is added only when the application's user level compares at or below
            // Characterization.
            if (CalroVex.Utils.MainApp.App.UserLevel <= UserLevels.Characterization)
            {
                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(
                        response.GUID.ToString(),
                        null,
                        CalroVex.ThermalResources.Properties.Resources.GUID,
                        default(System.Guid),
                        "IsoKcellGUID",
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
            }
        }

        private static void AddIsothermalKCellRows(
            IParameterInformationList items,
            System.Collections.Generic.IEnumerable<IsoKcellFirmwareEntry> firmwareEntries,
            System.Collections.Generic.IEnumerable<CalibrationSummaryDsc.IsothermalKcellEntry> summaryEntries)
        {
            // Rows follow the firmware entry order. Row 1 gets no suffix on its ResourceId or
            // label, while row 2 becomes "IsoKcellEntry2" with label "Temperature 2".
            int row = 0;
            foreach (IsoKcellFirmwareEntry fw in firmwareEntries)
            {
                row++;
                CalibrationSummaryDsc.IsothermalKcellEntry matched = FindIsothermalSummaryEntry(summaryEntries, fw.Temperature);
                string idx = row == 1 ? string.Empty : row.ToString(CultureInfo.CurrentCulture);

                StringBuilder line = new StringBuilder();
                // AppendFormat without a provider uses the current culture. For example, a
                // temperature of 25 and a KCell of 1.02345 produce "25.0 °C  KCell: 1.0235", with
                // the unit and label localized.
                line.AppendFormat(
                    "{0:F1} {1}  {2}: {3:F4}",
                    fw.Temperature,
                    CalroVex.ThermalResources.Properties.Resources.DegreesC,
                    CalroVex.ThermalResources.Properties.Resources.KCell,
                    fw.KCell);
                // Measured and actual heat are appended only when a summary entry matches this
                // temperature, each with six decimals.
                if (matched != null)
                {
                    line.AppendFormat(
                        "  {0}: {1:F6}  {2}: {3:F6}",
                        CalroVex.ThermalResources.Properties.Resources.MeasuredHeatJ,
                        matched.MeasuredHeat,
                        CalroVex.ThermalResources.Properties.Resources.ActualHeatJ,
                        matched.ActualHeat);
                }

                items.Add(
                    CalroVex.Utils.ParameterInformation.CreateString(
                        line.ToString(),
                        null,
                        FormatIndexedName(CalroVex.ThermalResources.Properties.Resources.Temperature, row),
                        default(System.Guid),
                        "IsoKcellEntry" + idx,
                        false, null, null, ParameterInformationExportMode.ExcludeTextFile, default(int?)));
            }
        }

        /// <summary>
        /// Pairs a firmware entry with a summary entry by temperature, because the two lists are
        /// not matched by position.
        /// </summary>
        private static CalibrationSummaryDsc.IsothermalKcellEntry FindIsothermalSummaryEntry(
            System.Collections.Generic.IEnumerable<CalibrationSummaryDsc.IsothermalKcellEntry> summaryEntries,
            float targetTemperature)
        {
            if (summaryEntries == null)
            {
                return null;
            }

            // Uses a tolerance of 0.05 degrees, and the first match wins. For example, a firmware
            // temperature of 25.0 matches a summary entry at 25.04 but not one at 25.06.
            return summaryEntries.FirstOrDefault(
                x => Math.Abs(x.Temperature - targetTemperature) <= 0.05);
        }

        private static string FormatIndexedName(string label, int index)
        {
            // The first row keeps the bare label, matching the unsuffixed ResourceId chosen in
            // AddIsothermalKCellRows.
            if (index == 1)
            {
                return label;
            }

            // For later rows the index follows a space; for example, label "Temperature" with
            // index 3 gives "Temperature 3".
            return string.Format("{0} {1}", label, index.ToString(CultureInfo.CurrentCulture));
        }
        #endregion
    }
}
