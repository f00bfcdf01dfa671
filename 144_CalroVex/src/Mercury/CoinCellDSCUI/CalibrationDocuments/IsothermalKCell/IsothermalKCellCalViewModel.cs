/*
 * Drives an isothermal cell-constant (K-cell) calibration screen built from a calorimetry results
 * file. The constructor first finds or creates the persisted calibration summary and then builds
 * one zone row per matching zone. Each zone row holds one pulse row per pulse, seeded from the
 * zone's comments and then from any saved pulse data. Edits to current, pulse length, applied
 * flags or integration limits recompute heat and K-cell and are copied back into the persisted
 * summary. Applying sends each applied zone whose average K-cell lies between 0.5 and 3.0 to the
 * instrument. On success it registers a matching calibration summary. The _isHydrating flag and
 * the three _active* fields are the shared state that ties the event handlers to this flow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.AppCommonContainer;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using System.Windows.Forms;
using System.Threading.Tasks;
using CalroVex.Utils;
using CalroVex.TextImport;
using CalroVex.ThermalCommon;
using Prism.Mvvm;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    /// <summary>
    /// Exposes zone rows, summary rows, display strings and commands for binding. All loading
    /// happens in the constructor, so the view is complete once construction returns.
    /// </summary>
    public class IsothermalKCellCalViewModel : NotificationObject
    {
        /// <summary>
        /// Underline written below the title in PrintString.
        /// </summary>
        private const string PrintSeparator = "====================================";

        /// <summary>
        /// Tolerance in seconds for pulse-length consistency warning.
        /// </summary>
        private const double PulseLengthWarningThresholdSeconds = 1.0;

        /// <summary>
        /// PopulateZoneRows builds rows only for zones whose RampType equals this value and skips
        /// every other zone.
        /// </summary>
        private const int IsothermalConstantLimitsRampType = 28;

        // ── Fields ──────────────────────────────────────────────────────────

        private readonly IAppDoc _document;
        /// <summary>
        /// Null when the document is not a results document or its results are of another type;
        /// most methods check for null and then do nothing.
        /// </summary>
        private readonly ResultsFileMercuryCalAnalysis _analysisFile;
        /// <summary>
        /// Null under the same conditions as _analysisFile; CanApplyCalibration then always returns
        /// false.
        /// </summary>
        private readonly TriosMercuryCommonInstrument _instrument;

        /// <summary>
        /// The summary that stores per-zone input analyses so edits survive reopening. It is null
        /// when there is no analysis file, and then the sync methods quietly do nothing.
        /// </summary>
        private readonly IsothermalKcellCalData _calSummary;

        /// <summary>
        /// The pulse being edited in the open peak integration editor. OpenPeakIntegrationEditor
        /// sets it, CleanupActiveAnalysis clears it, and OnCalibrationAnalysisChng writes new
        /// limits into it.
        /// </summary>
        private IsothermalKCellPulseRow _activePulseRow;
        /// <summary>
        /// The zone that owns _activePulseRow; needed to reintegrate with the right zone data and
        /// heat-flow variable.
        /// </summary>
        private IsothermalKCellZoneRow _activeZoneRow;
        /// <summary>
        /// Kept so its StateChanged subscription can be removed before another editor is opened.
        /// </summary>
        private AnalysisModel _activeAnalysisModel;

        /// <summary>
        /// True while rows are built and saved flags are restored. PulseRow_PropertyChanged then
        /// returns early, so half-restored values are not written back and warnings are not
        /// recomputed once per pulse.
        /// </summary>
        private bool _isHydrating;

        // ── Read-only display ───────────────────────────────────────────────

        public ObservableCollection<IsothermalKCellZoneRow> ZoneRows { get; }
        /// <summary>
        /// A fixed value that does not depend on the document or instrument.
        /// </summary>
        public double ResistanceOhms => 1000.0;
        /// <summary>
        /// Empty when no instrument is attached.
        /// </summary>
        public string InstrumentSerial => _instrument?.SerialNumber ?? string.Empty;

        /// <summary>
        /// Raw scalar text; empty when the scalar is missing or reading it throws.
        /// </summary>
        public string CoolerTypeDisplay => GetScalarString(ThermalScalarIds.CoolerTypeId);

        /// <summary>
        /// Localized lid name when the stored text parses as a lid enum, otherwise the raw text.
        /// </summary>
        public string LidTypeDisplay => FormatLidTypeDisplay();

        public string PanTypeDisplay => GetScalarString(ThermalScalarIds.PanTypeId);

        /// <summary>
        /// Uses the same gas-source precedence as RegisterCalibrationSummary.
        /// </summary>
        public string GasTypeDisplay => GetGasTypeDisplay();

        /// <summary>
        /// Calibration Summary rows – only applied zones with valid K-cell values.
        /// </summary>
        public ObservableCollection<IsothermalKCellSummaryRow> CalibrationSummaryRows { get; } = new ObservableCollection<IsothermalKCellSummaryRow>();

        // ── Commands ────────────────────────────────────────────────────────

        public ICommand ImportPotentiostatDataCommand { get; }
        public ICommand RecalculateCommand { get; }
        /// <summary>
        /// The only command with a can-execute check. RefreshApplyCalibrationCommand re-queries it
        /// after every change to pulse state.
        /// </summary>
        public ICommand ApplyCalibrationCommand { get; }
        public ICommand GoToZoneCommand { get; }
        public ICommand GoToPulseCommand { get; }

        // ── Constructor ─────────────────────────────────────────────────────

        public IsothermalKCellCalViewModel(IAppDoc doc)
        {
            _document = doc;

            // A non-results document leaves both fields null, so the view shows no zones.
            var resultsDoc = doc as IResultsDoc;
            _analysisFile = resultsDoc?.Results as ResultsFileMercuryCalAnalysis;
            _instrument = resultsDoc?.Instrument as TriosMercuryCommonInstrument;

            // Must run before PopulateZoneRows, which reads the saved input analyses from this
            // summary to restore limits, currents and applied flags.
            _calSummary = FindOrCreateCalSummary();

            ZoneRows = new ObservableCollection<IsothermalKCellZoneRow>();

            // Import, zone and pulse commands receive the bound zone row or pulse row as their
            // parameter and ignore any other type.
            ImportPotentiostatDataCommand = new StrongDelegateCommand<object>(OnImportPotentiostatData);
            RecalculateCommand = new StrongDelegateCommand<object>(OnRecalculate);
            ApplyCalibrationCommand = new StrongDelegateCommand<object>(OnApplyCalibration, CanApplyCalibration);
            GoToZoneCommand = new StrongDelegateCommand<object>(OnGoToZone);
            GoToPulseCommand = new StrongDelegateCommand<object>(OnGoToPulse);

            // The order matters: warnings compare pulse lengths across all rows, and the summary
            // reads each zone's applied state, so both need the rows to exist.
            PopulateZoneRows();
            UpdatePulseLengthWarnings();
            RefreshCalibrationSummary();
        }

        // ── Persistence ─────────────────────────────────────────────────────

        private IsothermalKcellCalData FindOrCreateCalSummary()
        {
            // Reuses the first summary of this type already in the file, so reopening the document
            // restores the earlier work.
            var existing = _analysisFile?.AnalysisSummaries
                ?.OfType<IsothermalKcellCalData>()
                .FirstOrDefault();
            if (existing != null) return existing;

            // Without an analysis file there is nowhere to store a new summary, so callers get
            // null.
            if (_analysisFile == null) return null;

            // Uses the instrument-bound constructor when a DSC instrument is available and falls
            // back to the parameterless one otherwise.
            var instrument = _instrument?.TheMercuryInstrument as IDSCInstrument;
            var newSummary = instrument != null
                ? new IsothermalKcellCalData(instrument, _instrument.TheTestService)
                : new IsothermalKcellCalData();
            // Gives the new summary a response object stamped with the creation time. The real
            // calibration GUID and time are set on the separate objects built in
            // OnApplyCalibration.
            newSummary.InstrumentResponse = new IsothermalKCellCalibrationResponse
            {
                GUID = Guid.Empty,
                TimeApplied = DateTime.Now
            };

            // The list may be null in a file that has no summaries yet.
            if (_analysisFile.AnalysisSummaries == null)
                _analysisFile.AnalysisSummaries = new List<ICalibrationSummaryBase>();
            // Added to the file's list, so later lookups in this session find it instead of
            // creating another one.
            _analysisFile.AnalysisSummaries.Add(newSummary);

            return newSummary;
        }

        /// <summary>
        /// Looks up the saved entry by the zone's procedure step GUID first, then by zone index.
        /// This keeps an entry tied to its zone by identity where a GUID exists.
        /// </summary>
        private IsothermalKCellInputAnalysis GetInputAnalysis(int zoneIndex)
        {
            var summary = _calSummary?.InputAnalyses;
            if (summary == null) return null;

            // The bounds check keeps an out-of-range index from reaching the indexer; such an
            // index falls through to the index match.
            if (_analysisFile != null && zoneIndex >= 0 && zoneIndex < _analysisFile.Count)
            {
                var procGuid = _analysisFile[zoneIndex].ProcedureStepId;
                // An empty GUID cannot identify a zone, so only the index match is used.
                if (procGuid != Guid.Empty)
                {
                    var byGuid = summary.FirstOrDefault(r => r.ResultFileProcedureGuid == procGuid);
                    if (byGuid != null) return byGuid;
                }
            }

            return summary.FirstOrDefault(r => r.ZoneIndex == zoneIndex);
        }

        /// <summary>
        /// Returns the saved entry or appends a new one. It returns null only when there is no
        /// summary, and callers then skip syncing.
        /// </summary>
        private IsothermalKCellInputAnalysis GetOrCreateInputAnalysis(int zoneIndex, IResultsZone zone)
        {
            var existing = GetInputAnalysis(zoneIndex);
            if (existing != null) return existing;
            // Reached only when no entry exists; a null summary means nothing can be created.
            if (_calSummary == null) return null;

            if (_calSummary.InputAnalyses == null)
                _calSummary.InputAnalyses = new List<IsothermalKCellInputAnalysis>();

            // Records both the index and the procedure GUID so either lookup in GetInputAnalysis
            // can find it again.
            var entry = new IsothermalKCellInputAnalysis
            {
                ZoneIndex = zoneIndex,
                ResultFileProcedureGuid = zone != null ? zone.ProcedureStepId : Guid.Empty
            };
            _calSummary.InputAnalyses.Add(entry);
            return entry;
        }

        // ── Initialization ──────────────────────────────────────────────────

        private void PopulateZoneRows()
        {
            if (_analysisFile == null) return;

            for (int zoneIdx = 0; zoneIdx < _analysisFile.Count; zoneIdx++)
            {
                IResultsZone zone = _analysisFile[zoneIdx];
                // Only zones of the isothermal ramp type become rows. ZoneIndex keeps the zone's
                // position in the file, so indices in ZoneRows can have gaps.
                if (zone.RampType != IsothermalConstantLimitsRampType) continue;

                // The zone's comments provide the hold temperature, pulse count, per-pulse limits
                // and possibly a heat-flow variable.
                var parsed = IsothermalKCellAnalysisHelper.ParseZoneComments(zone);
                // A heat-flow variable named in the comments wins; otherwise one is chosen from
                // the zone's data matrix.
                Guid heatFlowVar = parsed.HeatFlowVariable != Guid.Empty
                    ? parsed.HeatFlowVariable
                    : IsothermalKCellAnalysisHelper.SelectHeatFlowVariable(zone.Matrix);

                // May be null for a zone never edited; then only the comment values are used.
                var savedInputAnalysis = GetInputAnalysis(zoneIdx);

                var zoneRow = new IsothermalKCellZoneRow
                {
                    ZoneIndex = zoneIdx,
                    HoldTemperature = parsed.HoldTemperature,
                    SourceFileName = zone.Name,
                    HeatFlowVariable = heatFlowVar,
                    Zone = zone,
                    PotentiostatFileName = savedInputAnalysis?.PotentiostatFileName ?? string.Empty
                };

                // Always builds at least one pulse, even when the comments give a count of zero or
                // none.
                int pulseCount = Math.Max(1, parsed.PulseCount);

                // Suppresses the change handler while rows are built; BuildPulseRow subscribes to
                // each row before returning.
                _isHydrating = true;
                try
                {
                    for (int pulseIdx = 0; pulseIdx < pulseCount; pulseIdx++)
                    {
                        zoneRow.Pulses.Add(BuildPulseRow(zone, heatFlowVar, pulseIdx, parsed.PulseLimits, savedInputAnalysis));
                    }
                }
                finally
                {
                    _isHydrating = false;
                }

                // Multi-pulse zones start expanded so their pulse rows are visible.
                if (pulseCount > 1)
                    zoneRow.IsExpanded = true;

                // Restores applied flags only when there is a saved entry. A saved flag is
                // honoured only if the pulse can still be applied with its restored values.
                if (savedInputAnalysis != null)
                {
                    _isHydrating = true;
                    try
                    {
                        for (int pi = 0; pi < zoneRow.Pulses.Count; pi++)
                        {
                            // Saved pulses use 1-based PulseIndex, so row 0 matches PulseIndex 1.
                            var savedPulse = savedInputAnalysis.Pulses
                                .FirstOrDefault(pp => pp.PulseIndex == pi + 1);
                            if (savedPulse != null && savedPulse.IsApplied && zoneRow.Pulses[pi].CanApplyPulse)
                                zoneRow.Pulses[pi].IsApplied = true;
                            // Clears the dirty state so restored values do not look like fresh
                            // edits.
                            zoneRow.Pulses[pi].ResetDirty();
                        }
                        // Derives the zone's applied state from its pulses after all flags are
                        // set.
                        zoneRow.SyncParentAppliedState();
                    }
                    finally
                    {
                        _isHydrating = false;
                    }
                }

                zoneRow.RefreshDisplayProperties();
                ZoneRows.Add(zoneRow);
            }
        }

        /// <summary>
        /// pulseIdx is 0-based. It keys pulseLimits directly, while the row's PulseIndex and saved
        /// pulses are 1-based.
        /// </summary>
        private IsothermalKCellPulseRow BuildPulseRow(
            IResultsZone zone,
            Guid heatFlowVar,
            int pulseIdx,
            Dictionary<int, Tuple<double, double>> pulseLimits,
            IsothermalKCellInputAnalysis inputAnalysis)
        {
            // Limits stay 0 to 0 when the comments give none for this pulse.
            double left = 0, right = 0;
            if (pulseLimits.TryGetValue(pulseIdx, out var lim))
            {
                left = lim.Item1;
                right = lim.Item2;
            }

            // Saved limits override the limits parsed from the comments; the null-conditional
            // yields null when there is no saved entry.
            var savedPulse = inputAnalysis?.Pulses
                .FirstOrDefault(p => p.PulseIndex == pulseIdx + 1);
            if (savedPulse != null)
            {
                left = savedPulse.LeftTimeLimit;
                right = savedPulse.RightTimeLimit;
            }

            // Measured heat is integrated at once from the chosen limits, so the row always
            // reflects them.
            var pulse = new IsothermalKCellPulseRow
            {
                PulseIndex = pulseIdx + 1,
                LeftTimeLimit = left,
                RightTimeLimit = right,
                MeasuredHeat = IsothermalKCellAnalysisHelper.IntegrateHeatFlow(zone, heatFlowVar, left, right)
            };

            // Restores current and pulse length only when at least one was saved as positive. A
            // pulse saved with both at zero stays in its default state.
            if (savedPulse != null && (savedPulse.MeasuredCurrentMilliAmps > 0 || savedPulse.PulseLengthSeconds > 0))
            {
                pulse.HydrateFromStorage(savedPulse.MeasuredCurrentMilliAmps, savedPulse.PulseLengthSeconds);
                pulse.ResetDirty();
            }

            // Subscribes last, after all initial values are set.
            pulse.PropertyChanged += PulseRow_PropertyChanged;

            return pulse;
        }

        // ── Event handlers ──────────────────────────────────────────────────

        private void PulseRow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignores changes made while rows are being built or restored.
            if (_isHydrating) return;

            // A new current or pulse length changes the pulse's computed values, so the pulse is
            // recalculated, the zone display refreshed, the pulse saved and the apply state
            // re-checked.
            if (e.PropertyName == nameof(IsothermalKCellPulseRow.MeasuredCurrentMilliAmps) ||
                e.PropertyName == nameof(IsothermalKCellPulseRow.PulseLengthSeconds))
            {
                var pulse = sender as IsothermalKCellPulseRow;
                pulse?.Recalculate();

                var zoneRow = FindZoneContaining(pulse);
                zoneRow?.RefreshDisplayProperties();

                SyncPulseToSummary(zoneRow, pulse);
                UpdatePulseLengthWarnings();
                RefreshApplyCalibrationCommand();
            }
            else if (e.PropertyName == nameof(IsothermalKCellPulseRow.IsApplied))
            {
                var pulse = sender as IsothermalKCellPulseRow;
                var zoneRow = FindZoneContaining(pulse);
                zoneRow?.SyncParentAppliedState();

                SyncPulseToSummary(zoneRow, pulse);
                UpdatePulseLengthWarnings();
                RefreshApplyCalibrationCommand();
            }
        }

        /// <summary>
        /// Copies the pulse's full state, and the zone fields it belongs to, into the persisted
        /// summary. It creates the zone entry and the pulse record when they are missing.
        /// </summary>
        private void SyncPulseToSummary(IsothermalKCellZoneRow zoneRow, IsothermalKCellPulseRow pulse)
        {
            if (zoneRow == null || pulse == null) return;

            var entry = GetOrCreateInputAnalysis(zoneRow.ZoneIndex, zoneRow.Zone);
            if (entry == null) return;

            // Fills in the procedure GUID for entries created before the zone's GUID was known.
            if (entry.ResultFileProcedureGuid == Guid.Empty && zoneRow.Zone != null)
                entry.ResultFileProcedureGuid = zoneRow.Zone.ProcedureStepId;

            entry.HoldTemperature = zoneRow.HoldTemperature;
            entry.HeatFlowVariable = zoneRow.HeatFlowVariable;
            entry.PotentiostatFileName = zoneRow.PotentiostatFileName ?? string.Empty;

            // Pulse records are matched by 1-based PulseIndex; a pulse with no match gets a new
            // record.
            var pProp = entry.Pulses.FirstOrDefault(p => p.PulseIndex == pulse.PulseIndex);
            if (pProp == null)
            {
                pProp = new IsothermalKCellPulseInputAnalysis { PulseIndex = pulse.PulseIndex };
                entry.Pulses.Add(pProp);
            }

            pProp.LeftTimeLimit = pulse.LeftTimeLimit;
            pProp.RightTimeLimit = pulse.RightTimeLimit;
            pProp.MeasuredCurrentMilliAmps = pulse.MeasuredCurrentMilliAmps;
            pProp.PulseLengthSeconds = pulse.PulseLengthSeconds;
            pProp.MeasuredHeat = pulse.MeasuredHeat;
            pProp.ActualHeat = pulse.ActualHeat;
            pProp.KCell = pulse.KCell;
            pProp.IsApplied = pulse.IsApplied;
        }

        /// <summary>
        /// Same zone-level copy as SyncPulseToSummary, without touching pulse records.
        /// </summary>
        private void SyncZoneToSummary(IsothermalKCellZoneRow zoneRow)
        {
            if (zoneRow == null) return;

            var entry = GetOrCreateInputAnalysis(zoneRow.ZoneIndex, zoneRow.Zone);
            if (entry == null) return;

            if (entry.ResultFileProcedureGuid == Guid.Empty && zoneRow.Zone != null)
                entry.ResultFileProcedureGuid = zoneRow.Zone.ProcedureStepId;

            entry.HoldTemperature = zoneRow.HoldTemperature;
            entry.HeatFlowVariable = zoneRow.HeatFlowVariable;
            entry.PotentiostatFileName = zoneRow.PotentiostatFileName ?? string.Empty;
        }

        /// <summary>
        /// A linear search over all zones; returns null when the pulse belongs to no row.
        /// </summary>
        private IsothermalKCellZoneRow FindZoneContaining(IsothermalKCellPulseRow pulse)
        {
            if (pulse == null) return null;
            return ZoneRows.FirstOrDefault(z => z.Pulses.Contains(pulse));
        }

        // ── Recalculation ───────────────────────────────────────────────────

        private void OnRecalculate(object arg)
        {
            // Reintegrates every pulse with its current limits and recomputes it. The change
            // handler does not react to MeasuredHeat, so each pulse is synced here explicitly.
            foreach (var zoneRow in ZoneRows)
            {
                foreach (var pulse in zoneRow.Pulses)
                {
                    pulse.MeasuredHeat = IsothermalKCellAnalysisHelper
                        .IntegrateHeatFlow(zoneRow.Zone, zoneRow.HeatFlowVariable, pulse.LeftTimeLimit, pulse.RightTimeLimit);
                    pulse.Recalculate();
                    SyncPulseToSummary(zoneRow, pulse);
                }
                zoneRow.RefreshDisplayProperties();
            }

            UpdatePulseLengthWarnings();
            RefreshApplyCalibrationCommand();
        }

        // ── Apply / CanApply ────────────────────────────────────────────────

        private void RefreshApplyCalibrationCommand()
        {
            ((StrongDelegateCommand<object>)ApplyCalibrationCommand).RaiseCanExecuteChanged();
            // Rebuilds the summary together with the can-execute refresh, since both depend on
            // applied states and K-cell values.
            RefreshCalibrationSummary();
        }

        private void RefreshCalibrationSummary()
        {
            // Rebuilt from scratch each time, so rows for zones no longer applied disappear.
            CalibrationSummaryRows.Clear();

            // A null applied state counts as not applied.
            foreach (var zoneRow in ZoneRows.Where(z => z.IsApplied.GetValueOrDefault()))
            {
                // Keeps zone averages from 0.5 to 3.0 inclusive and drops NaN. For example 0.49 is
                // dropped and 3.0 is kept.
                if (double.IsNaN(zoneRow.AverageKCell) || zoneRow.AverageKCell < 0.5 ||
                    zoneRow.AverageKCell > 3.0)
                    continue;

                CalibrationSummaryRows.Add(new IsothermalKCellSummaryRow
                {
                    Temperature = zoneRow.HoldTemperature,
                    KCell = zoneRow.AverageKCell
                });
            }
        }

        private bool CanApplyCalibration(object arg)
        {
            // Disabled whenever the instrument is missing or offline.
            if (_instrument == null || !_instrument.IsOnline) return false;

            var appliedPulses = ZoneRows
                .SelectMany(z => z.Pulses)
                .Where(p => p.IsApplied)
                .ToList();

            // At least one applied pulse is required.
            if (appliedPulses.Count == 0) return false;

            if (appliedPulses.Any(p => p.HasErrors)) return false;

            // Checks each applied pulse, which is stricter than the zone-average filter used
            // elsewhere. Pulses of 0.6 and 3.2 block applying even though their average of 1.9
            // would pass.
            if (appliedPulses.Any(p => double.IsNaN(p.KCell)
                    || p.KCell < 0.5
                    || p.KCell > 3.0))
                return false;

            return true;
        }

        private void OnApplyCalibration(object arg)
        {
            var mercuryInstrument = _instrument?.TheMercuryInstrument;
            var cortex = mercuryInstrument?.Cortex;
            // Without a controller connection nothing can be sent, and the method returns
            // silently.
            if (cortex == null) return;

            // The instrument must be idle. Otherwise an error dialog is raised from a background
            // task and nothing is sent.
            if (cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Idle)
            {
                Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(
                    NotificationLevel.Error, ErrorLogIdDef.Analysis,
                    ThermalResources.Properties.Resources.InstrumentNotIdle, null, false, false));
                return;
            }

            // One GUID and one time are shared by the firmware response and the registered
            // summary, so the two records match.
            var calGuid = Guid.NewGuid();
            var calTime = DateTime.Now;

            var calResponse = new DSCCmdGetIsoKcellCalibrationResponse
            {
                GUID = calGuid,
                TimeApplied = calTime,
                Entries = new List<IsoKcellFirmwareEntry>()
            };

            // The list is taken once and passed to RegisterCalibrationSummary, so both records
            // cover the same zones.
            var appliedZoneRows = ZoneRows.Where(z => z.IsApplied.GetValueOrDefault()).ToList();
            foreach (var zoneRow in appliedZoneRows)
            {
                // Same 0.5 to 3.0 filter as the summary table, so zones out of range are left out
                // of the firmware list.
                if (double.IsNaN(zoneRow.AverageKCell) || zoneRow.AverageKCell < 0.5 || zoneRow.AverageKCell > 3.0)
                    continue;

                // The firmware entry stores single-precision values, so temperature and K-cell are
                // narrowed to float.
                calResponse.Entries.Add(new IsoKcellFirmwareEntry
                {
                    Temperature = (float)zoneRow.HoldTemperature,
                    KCell = (float)zoneRow.AverageKCell
                });
            }

            // The summary is registered only when SetCalibration reports success; on failure only
            // an error dialog is shown.
            if (cortex.SetCalibration(calResponse, null))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Informational, ErrorLogIdDef.Calibration,
                    string.Format(ThermalResources.Properties.Resources.CalibrationSentToInstrumentSuccessfully, ThermalResources.Properties.Resources.IsothermalCellConstantCalibration),
                    null, false);

                RegisterCalibrationSummary(calGuid, calTime, appliedZoneRows);
            }
            else
            {
                Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(
                    NotificationLevel.Error, ErrorLogIdDef.Analysis,
                    string.Format(ThermalResources.Properties.Resources.FailedToSendCalibrationToInstrument, ThermalResources.Properties.Resources.IsothermalCellConstantCalibration),
                    null, false, false));
            }
        }

        /// <summary>
        /// Builds a new summary record, separate from _calSummary, describing what was sent, and
        /// saves it through the instrument's calibration service.
        /// </summary>
        private void RegisterCalibrationSummary(Guid calGuid, DateTime calTime, List<IsothermalKCellZoneRow> appliedRows)
        {
            // Any exception here becomes an error dialog and is not rethrown to the command.
            try
            {
                var calibration = new IsothermalKcellCalData(
                    (_instrument as TriosMercuryCommonInstrument)?.TheMercuryInstrument as IDSCInstrument,
                    _instrument.TheTestService);
                var calibrationResponse = new IsothermalKCellCalibrationResponse();
                calibrationResponse.GUID = calGuid;
                calibrationResponse.TimeApplied = calTime;

                // Applies the same range filter as OnApplyCalibration, so the entries match what
                // was sent.
                foreach (var zoneRow in appliedRows)
                {
                    if (double.IsNaN(zoneRow.AverageKCell) || zoneRow.AverageKCell < 0.5 || zoneRow.AverageKCell > 3.0)
                        continue;

                    // Unlike the firmware entries, these keep the zone's displayed measured and
                    // actual heat and full double precision.
                    calibrationResponse.Entries.Add(new IsothermalKcellEntry
                    {
                        Temperature = zoneRow.HoldTemperature,
                        MeasuredHeat = zoneRow.DisplayMeasuredHeat,
                        ActualHeat = zoneRow.DisplayActualHeat,
                        KCell = zoneRow.AverageKCell
                    });
                }

                calibration.InstrumentResponse = calibrationResponse;

                calibration.Date = calTime;
                calibration.Name = _analysisFile?.Name ?? string.Empty;
                calibration.InstrumentSerial = _instrument?.SerialNumber ?? string.Empty;
                calibration.Dependencies = new Dictionary<CalibrationTypes, Guid>();

                // Joins each entry's temperature to one decimal with the degrees text; zones at 25
                // and 40 give "25.0" and "40.0" each followed by that text, comma-separated.
                calibration.Description = string.Join(", ",
                    calibrationResponse.Entries.Select(e => e.Temperature.ToString("F1") + " " + ThermalResources.Properties.Resources.DegreesC));

                // Pan and gas type come from the analysis file's scalars. They are left unset when
                // the bucket or a scalar is missing or the pan text does not parse.
                var coilBucket = _analysisFile?.ScalarPool?.MainBucket;
                if (coilBucket != null)
                {
                    if (coilBucket.Contains(CalroVex.ThermalCommon.ThermalScalarIds.PanTypeId) &&
                        Enum.TryParse(coilBucket[CalroVex.ThermalCommon.ThermalScalarIds.PanTypeId].GetString(), out MercuryPanTypesEnum panType))
                        calibration.PanType = panType;

                    if (coilBucket.Contains(ThermalScalarIds.GasSourceSelection))
                    {
                        // A gas source selection of 1 means nitrogen; any other selection uses the
                        // second gas-type scalar when present.
                        if (coilBucket[ThermalScalarIds.GasSourceSelection].GetInt() == 1)
                            calibration.GasType = MercurySourceTwoGasType.Nitrogen;
                        else if (coilBucket.Contains(ThermalScalarIds.GasType2Id))
                            calibration.GasType = (MercurySourceTwoGasType)coilBucket[ThermalScalarIds.GasType2Id].GetInt();
                    }
                }

                // The summary is added to the instrument's list, the default set is updated, and
                // then all calibrations are saved, in that order.
                _instrument.UpdateCalSummaries(calibration);
                _instrument.TheCalibrationService.UpdateDefaultSet();
                _instrument.SaveCalibrationSummaries(_instrument.TheCalibrationService.AllCalibrations, "");
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(
                    NotificationLevel.Error, ErrorLogIdDef.Calibration,
                    ex.Message, null, false, false));
            }
        }

        /// <summary>
        /// A zone-level click works only when the zone exposes a single pulse; otherwise nothing
        /// happens.
        /// </summary>
        private void OnGoToZone(object arg)
        {
            var zoneRow = arg as IsothermalKCellZoneRow;
            if (zoneRow == null) return;
            var pulse = zoneRow.SinglePulse;
            if (pulse == null) return;
            OpenPeakIntegrationEditor(zoneRow, pulse);
        }

        private void OnGoToPulse(object arg)
        {
            var pulse = arg as IsothermalKCellPulseRow;
            if (pulse == null) return;

            // Pulses from a zone not in ZoneRows are ignored.
            var zoneRow = ZoneRows.FirstOrDefault(z => z.Pulses.Contains(pulse));
            if (zoneRow == null) return;

            OpenPeakIntegrationEditor(zoneRow, pulse);
        }

        /// <summary>
        /// Opens a graph of the zone with experiment time on axis 0 and heat flow on axis 2. It
        /// sets up a peak integration over the pulse's limits, accepts it, switches to edit mode,
        /// and listens for the result.
        /// </summary>
        private void OpenPeakIntegrationEditor(IsothermalKCellZoneRow zoneRow, IsothermalKCellPulseRow pulse)
        {
            if (zoneRow.Zone == null || _document == null)
                return;

            var docView = MainApp.App as IDocViewApp;
            if (docView == null) return;

            // Detaches any earlier editor first, so only the newest editor's results are written
            // back.
            CleanupActiveAnalysis();

            // Falls back to the standard heat-flow variable when the zone has none recorded.
            var savedHeatFlowVar = zoneRow.HeatFlowVariable != Guid.Empty
                ? zoneRow.HeatFlowVariable
                : VariableConstants.HeatFlow;

            var defaults = new GraphAxisDefaultsCollection();
            defaults.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
            defaults.AddVariable(2, savedHeatFlowVar);
            docView.AddGraphView(_document, new List<Guid> { zoneRow.Zone.Id }, defaults);

            // Relies on the view just added being the last physical view of the document.
            var analyseable = _document.PhysicalViews.LastOrDefault() as IAnalyseableView;
            if (analyseable == null) return;

            var peakModel = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration) as PeakIntegrationModel;
            if (peakModel == null) return;

            // Sets a linear straight-connect baseline with onset off on the template model before
            // it is initialized.
            if (peakModel.Step is PeakIntegrationStep peakStep)
            {
                peakStep.BaselineType = PeakIntegrationBaseline.Linear;
                peakStep.LinearBaselineType = PeakIntegrationLinearBaseline.StraightConnect;
                peakStep.CalculateOnset = false;
                ConfigureUnnormalizedEnthalpyLabels(peakStep);
            }

            var setupModel = analyseable.CreateAndInitializeAnalysis(peakModel);
            if (setupModel == null) return;

            // Labels are configured again on the initialized model's step, since that step may be
            // a different object from the template's.
            ConfigureUnnormalizedEnthalpyLabels(setupModel.Step as PeakIntegrationStep);

            // Limits are stored in base seconds and must be converted to the graph's axis units
            // first.
            SetLimitsInAxisUnits(setupModel, pulse.LeftTimeLimit, pulse.RightTimeLimit);

            analyseable.UseUIThreadForNextAnalysis = true;
            analyseable.AcceptAnalysis();
            analyseable.ExecuteCommand("AnalysisEdit", null);

            // Subscribes after accepting and entering edit mode, and records the editor, pulse and
            // zone for OnCalibrationAnalysisChng.
            setupModel.StateChanged += OnCalibrationAnalysisChng;
            _activeAnalysisModel = setupModel;
            _activePulseRow = pulse;
            _activeZoneRow = zoneRow;
        }

        /// <summary>
        /// Shows two output labels and hides three by parameter name; a null step is ignored.
        /// </summary>
        private static void ConfigureUnnormalizedEnthalpyLabels(PeakIntegrationStep step)
        {
            if (step == null) return;

            step.LabelVisibility.SetVisibility("OutputParameter1", true);
            step.LabelVisibility.SetVisibility("OutputParameter2", false);
            step.LabelVisibility.SetVisibility("OutputParameter4", false);
            step.LabelVisibility.SetVisibility("OutputParameter8", true);
            step.LabelVisibility.SetVisibility("OutputParameter18", false);
        }

        private void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            var model = e.Model as PeakIntegrationModel;
            // Only a finished analysis updates the pulse; intermediate states are ignored.
            if (model == null || model.State != AnalysisStepState.Finished)
                return;

            if (_activePulseRow == null || _activeZoneRow == null)
                return;

            // Limit parameters 0 and 5 are the left and right limits, the same slots
            // SetLimitsInAxisUnits writes.
            var axisLeftValue = model.LimitParameters[0].Value;
            var axisRightValue = model.LimitParameters[5].Value;

            // When the analysis works in graph values, the limits come back in axis units and are
            // converted back to base seconds.
            if (model.NeedGraphValues != null && model.NeedGraphValues[0])
            {
                var axes = model.AnalysedAxes;
                if (axes != null && axes.Length > 0 && axes[0] != null)
                {
                    IAnalyseableViewAxis iAnalyseableViewAxis = axes[0];
                    axisLeftValue = iAnalyseableViewAxis.AxisValueToBaseValue(axisLeftValue, VariableConstants.ExperimentTimeSeconds);
                    axisRightValue = iAnalyseableViewAxis.AxisValueToBaseValue(axisRightValue, VariableConstants.ExperimentTimeSeconds);
                }
            }

            _activePulseRow.LeftTimeLimit = axisLeftValue;
            _activePulseRow.RightTimeLimit = axisRightValue;

            // Measured heat is recomputed with this class's own integration over the new limits,
            // not taken from the peak analysis result.
            _activePulseRow.MeasuredHeat = IsothermalKCellAnalysisHelper.IntegrateHeatFlow(_activeZoneRow.Zone, _activeZoneRow.HeatFlowVariable,
                axisLeftValue, axisRightValue);
            _activePulseRow.Recalculate();

            _activeZoneRow.RefreshDisplayProperties();
            // Writes the limits into the zone comments, so the next parse of the zone restores
            // them.
            PersistLimitsToComment(_activeZoneRow, _activePulseRow);
            SyncPulseToSummary(_activeZoneRow, _activePulseRow);

            UpdatePulseLengthWarnings();
            RefreshApplyCalibrationCommand();
        }

        /// <summary>
        /// The inverse of the conversion in OnCalibrationAnalysisChng: base seconds become axis
        /// values when the model works in graph values, otherwise they pass through unchanged.
        /// </summary>
        private static void SetLimitsInAxisUnits(AnalysisModel model, double leftBaseSec, double rightBaseSec)
        {
            var peakStep = model?.Step as PeakIntegrationStep;
            if (peakStep == null) return;

            double leftVal = leftBaseSec;
            double rightVal = rightBaseSec;

            if (model.NeedGraphValues != null && model.NeedGraphValues[0])
            {
                var axes = model.AnalysedAxes;
                if (axes != null && axes.Length > 0 && axes[0] != null)
                {
                    IAnalyseableViewAxis iAnalyseableViewAxis = axes[0];
                    leftVal = iAnalyseableViewAxis.BaseValueToAxisValue(leftBaseSec, VariableConstants.ExperimentTimeSeconds);
                    rightVal = iAnalyseableViewAxis.BaseValueToAxisValue(rightBaseSec, VariableConstants.ExperimentTimeSeconds);
                }
            }

            peakStep.LimitParameters[0].Value = leftVal;
            peakStep.LimitParameters[5].Value = rightVal;
        }

        internal static void PersistLimitsToComment(IsothermalKCellZoneRow zoneRow, IsothermalKCellPulseRow pulse)
        {
            if (zoneRow?.Zone == null) return;

            // Multi-pulse zones tag by 0-based pulse number, so PulseIndex 2 gives "ISO_1";
            // single-pulse zones use "ISO".
            string stepTag = zoneRow.IsMultiPulse ? $"ISO_{pulse.PulseIndex - 1}" : "ISO";
            var newComment = IsothermalKCellAnalysisHelper.FormatLimitComment(stepTag, pulse.LeftTimeLimit, pulse.RightTimeLimit);

            var resultsZone = zoneRow.Zone;
            for (int c = 0; c < resultsZone.CommentCount; c++)
            {
                var existing = resultsZone.GetComment(c);
                // Matching the tag plus a comma keeps "ISO_1," from matching "ISO_10,", and "ISO,"
                // from matching any numbered tag. Only the first match is replaced.
                if (existing.StartsWith(stepTag + ","))
                {
                    resultsZone.SetComment(c, newComment);
                    return;
                }
            }
            // No comment carried this tag yet, so a new one is appended.
            resultsZone.AddComment(newComment);
        }

        /// <summary>
        /// Unsubscribes the previous editor so its later completion cannot overwrite a different
        /// pulse.
        /// </summary>
        private void CleanupActiveAnalysis()
        {
            if (_activeAnalysisModel != null)
            {
                _activeAnalysisModel.StateChanged -= OnCalibrationAnalysisChng;
                _activeAnalysisModel = null;
            }
            _activePulseRow = null;
            _activeZoneRow = null;
        }

        // ── Display helpers ──────────────────────────────────────────────────

        private string FormatLidTypeDisplay()
        {
            var raw = GetScalarString(ThermalScalarIds.LidType);
            if (string.IsNullOrEmpty(raw)) return string.Empty;
            if (Enum.TryParse<MercuryLidTypeEnum>(raw, out var lidEnum))
            {
                MercuryInstrumentModels? rev = null;
                // The instrument model is passed only for this instrument type; otherwise it stays
                // null.
                if (_analysisFile?.InstrumentType == InstrumentType.TRIOSMercuryDSC)
                {
                    rev = MercuryInstrumentModels.MercuryDsc;
                }

                return MercuryLidTypeLocalizedDisplay.GetDisplayString(lidEnum, rev);
            }
            // Text that is not a lid enum name is shown as stored.
            return raw;
        }

        private string GetScalarString(Guid scalarId)
        {
            // Any failure while reading the scalar gives an empty string instead of an exception.
            try
            {
                var bucket = _analysisFile?.ScalarPool?.MainBucket;
                if (bucket != null && bucket.Contains(scalarId))
                    return bucket[scalarId].GetString();
            }
            catch { }
            return string.Empty;
        }

        private string GetGasTypeDisplay()
        {
            try
            {
                var bucket = _analysisFile?.ScalarPool?.MainBucket;
                if (bucket == null) return string.Empty;
                // A selection of 1 means nitrogen, matching RegisterCalibrationSummary; otherwise
                // the second gas type is shown when present.
                if (bucket.Contains(ThermalScalarIds.GasSourceSelection) &&
                    bucket[ThermalScalarIds.GasSourceSelection].GetInt() == 1)
                    return MercurySourceTwoGasType.Nitrogen.ToString();
                if (bucket.Contains(ThermalScalarIds.GasType2Id))
                    return ((MercurySourceTwoGasType)bucket[ThermalScalarIds.GasType2Id].GetInt()).ToString();
            }
            catch { }
            return string.Empty;
        }

        // ── Import potentiostat data ────────────────────────────────────────

        private void OnImportPotentiostatData(object arg)
        {
            var zoneRow = arg as IsothermalKCellZoneRow;
            if (zoneRow == null) return;

            string filePath;
            using (var dlg = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                // Returns the picked file name or, through the last delegate, a cancel result with
                // an empty name.
                var (dialogResult, picked) = dlg.ShowDialog(
                    (d) =>
                    {
                        d.Filter = ThermalResources.Properties.Resources.PotentiostatFileDialogFilter;
                        d.FilterIndex = 0;
                        d.RestoreDirectory = true;
                    },
                    (res, d) => d.FileName,
                    () => (DialogResult.Cancel, string.Empty));

                if (dialogResult != DialogResult.OK || string.IsNullOrEmpty(picked))
                    return;
                filePath = picked;
            }

            var log = new NullSerializationLog();
            var resultsFile = ResultsFileLoaderText.LoadFile(filePath, log);
            // A failed load or a cancelled log stops the import without a message.
            if (resultsFile == null || log.Cancelled) return;

            // Yields the pulse current and the pulse length in seconds from the text file, or null
            // when extraction fails, which raises an error dialog.
            var extracted = IsothermalKCellAnalysisHelper.ExtractPotentiostatTimeSeries(
                resultsFile,
                ThermalVariableConstants.IdCyclerCurrentA,
                VariableConstants.ExperimentTimeSeconds);

            if (extracted == null)
            {
                Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(
                    NotificationLevel.Error, ErrorLogIdDef.Analysis,
                    ThermalResources.Properties.Resources.PotentiostatImportFailed,
                    null, false, false));
                return;
            }

            var currentVar = VariablesManager.Instance.FindVariable(ThermalVariableConstants.IdCyclerCurrentA);
            if (currentVar == null) return;

            var prefs = (MainApp.App as IVariablesApp)?.VariablesHandler?.VariablePreferences;
            // The current is converted to the user's display unit for the current variable before
            // being shown.
            double currentDisplayValue = currentVar.ConvertToDisplay(extracted.Item1, prefs, null);
            double pulseLengthSeconds = extracted.Item2;

            // Only the file name is kept, not the directory.
            zoneRow.PotentiostatFileName = Path.GetFileName(filePath);

            // The same current and length go to every pulse of the zone. They are written through
            // the text properties, so the current is rounded to four decimals and 12.34 s becomes
            // the text "12.3".
            foreach (var pulse in zoneRow.Pulses)
            {
                pulse.CurrentText = currentDisplayValue.ToString("F4", CultureInfo.CurrentCulture);
                pulse.PulseLengthText = pulseLengthSeconds.ToString("F1", CultureInfo.CurrentCulture);
                pulse.Recalculate();
                SyncPulseToSummary(zoneRow, pulse);
            }

            // Records the imported file name at zone level after the per-pulse syncs.
            SyncZoneToSummary(zoneRow);
            zoneRow.RefreshDisplayProperties();
            UpdatePulseLengthWarnings();
            RefreshApplyCalibrationCommand();
        }

        // ── Pulse-length consistency warning ────────────────────────────────

        /// <summary>
        /// Check all pulses that have entered a pulse length and flag any whose
        /// pulse length deviates from the first entered pulse length by more than the threshold.
        /// </summary>
        private void UpdatePulseLengthWarnings()
        {
            // Only pulses with a positive length take part; pulses without a length are never
            // flagged.
            var allPulses = ZoneRows
                .SelectMany(z => z.Pulses)
                .Where(p => p.PulseLengthSeconds > 0)
                .ToList();

            // With fewer than two lengths there is nothing to compare, so every warning is
            // cleared.
            if (allPulses.Count < 2)
            {
                foreach (var zone in ZoneRows)
                    foreach (var pulse in zone.Pulses)
                        pulse.HasPulseLengthWarning = false;
                return;
            }

            // The reference is the first entered length in zone order, then pulse order.
            double reference = allPulses.First().PulseLengthSeconds;

            foreach (var zone in ZoneRows)
            {
                foreach (var pulse in zone.Pulses)
                {
                    // Flags a difference strictly greater than the threshold. With lengths 10.0,
                    // 10.8 and 11.5, only 11.5 is flagged, and a difference of exactly 1.0 is not.
                    pulse.HasPulseLengthWarning = pulse.PulseLengthSeconds > 0
                        && Math.Abs(pulse.PulseLengthSeconds - reference) > PulseLengthWarningThresholdSeconds;
                }
            }
        }

        // ── Print string ────────────────────────────────────────────────────

        public string PrintString
        {
            get
            {
                // Rebuilt on every read, so it always reflects the current rows.
                var sb = new StringBuilder();

                sb.AppendLine(ThermalResources.Properties.Resources.IsothermalKCellCalibrationResults);
                sb.AppendLine(PrintSeparator);

                foreach (var zoneRow in ZoneRows)
                {
                    sb.AppendFormat(ThermalResources.Properties.Resources.PrintTempFormat, zoneRow.HoldTemperature, zoneRow.SourceFileName);
                    sb.AppendLine();

                    foreach (var pulse in zoneRow.Pulses)
                    {
                        sb.AppendFormat(ThermalResources.Properties.Resources.PrintPulseFormat, pulse.PulseIndex, pulse.MeasuredHeat, pulse.ActualHeat, pulse.KCell);
                        sb.AppendLine();
                    }

                    // The average line is printed only for multi-pulse zones, since a single
                    // pulse's K-cell is already its average.
                    if (zoneRow.IsMultiPulse)
                    {
                        sb.AppendFormat(ThermalResources.Properties.Resources.PrintAvgKCellFormat, zoneRow.AverageKCell);
                        sb.AppendLine();
                    }
                }

                return sb.ToString();
            }
        }
    }
}
