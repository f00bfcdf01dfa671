/*
 * Manages a T1 kCell (cell constant) calibration: it holds analysis rows grouped by standard,
 * keeps track of which rows are applied, and averages the applied rows into the instrument's
 * cell-constant response. The main constructor reads the rows from a results file, reduces the
 * applied flags to one standard, builds the response, subscribes to row changes and fills the
 * averages. Later ApplyKCell toggles go through FileOnPropertyChanged, which keeps the applied set
 * to one standard. For a coin-cell instrument on T1, a table of per-standard rows is built, either
 * from fresh averages or from the entries already stored in the response. Cloning and binary
 * reading both end in RestoreKCellDisplayFromInput, which rebuilds this derived state from the
 * restored rows.
 */
namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Runtime.CompilerServices;
    using Immutable2;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.InstrumentMercuryDSC;
    using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using CalroVex.InstrumentTriosMercuryDSC;
    using CalroVex.MercuryCommonCalibrationService;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.Mercury.General.CalibrationSummary;
    using CalroVex.ThermalCommon;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.MercuryCommonContainer;
    using ThermalResources.Properties;
    using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;

    /// <summary>
    /// This class manages all the data that is shown for a T1 kCell calibration
    /// </summary>
    public class KcellCalData : DscCalData, IKcellCalData
    {

        /// <summary>
        /// Per-standard analysis rows; the source for every average and for the coin-cell table.
        /// Assign it through KCellInputAnalysis so that bindings are notified.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _kCellInputAnalysis = null;
        /// <summary>
        /// The standard whose rows stay applied on a non-coin-cell instrument;
        /// FileOnPropertyChanged compares against its Standard and UserTemperature.
        /// </summary>
        private MercuryTemperatureKCellStandard _selectedStandard = null;
        /// <summary>
        /// Gate for FillResponseWithAverageApplied: while false, no averages are written into the
        /// response.
        /// </summary>
        private bool _kcellAppliedChecked = false;
        /// <summary>
        /// Recomputed only in UpdateCoinCellT1StandardsTableVisibility, and read by three computed
        /// visibility properties.
        /// </summary>
        private bool _showCoinCellT1KCellStandardsTable = false;

        /// <summary>
        /// One row per standard with averaged T1 values; it is cleared and refilled by
        /// FillResponseWithAverageApplied or RebuildCoinCellT1StandardRowsFromInstrumentResponse.
        /// </summary>
        public ObservableCollection<CoinCellKCellT1StandardRow> CoinCellKCellT1StandardRows { get; } = new ObservableCollection<CoinCellKCellT1StandardRow>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrumentService"></param>
        /// <param name="testService"></param>
        /// <param name="analysisFile"></param>
        public KcellCalData(IDSCInstrument instrumentService, ITestService testService, IResultsFile analysisFile) : base(instrumentService, testService, analysisFile, CalibrationTypes.T1KCell)
        {
            this.CoinCellKCellT1StandardRows = new ObservableCollection<CoinCellKCellT1StandardRow>();
            // The main bucket of the scalar pool supplies the ID of the calibration this one
            // depends on.
            var pool = analysisFile.ScalarPool.MainBucket;

            // The rows come from the results file metadata entry "TempCalRows"; the code below
            // dereferences them with no null check.
            KCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>;
            // The applied checked rows should be preselected based on previous processing.
            // But, if there is more than a single standard, only the rows of one standard stay applied

            if (KCellInputAnalysis.Count > 1 && IsCoinCell == false)
            {
                // Non-coin-cell case with several standards: if Indium is present, only Indium
                // rows keep ApplyKCell. Otherwise only the rows of the first key in the
                // dictionary's enumeration order keep it. Coin cells keep every standard applied.
                if (KCellInputAnalysis.ContainsKey(DefaultStandardsEnum.Indium))
                {
                    foreach (var standard in KCellInputAnalysis.Keys)
                    {
                        if(standard != DefaultStandardsEnum.Indium)
                            foreach (var row in KCellInputAnalysis[standard])
                            {
                                // Clearing the flag here, before HookUpPropertyChangeForAnalysis
                                // runs, does not call FileOnPropertyChanged.
                                row.ApplyKCell = false;
                            }
                    }
                }
                else
                {
                    foreach (var standard in KCellInputAnalysis.Keys)
                    {
                        // FirstOrDefault is evaluated again on each pass, but it yields the same
                        // first key every time.
                        if (standard != KCellInputAnalysis.Keys.FirstOrDefault())
                            foreach (var row in KCellInputAnalysis[standard])
                            {
                                row.ApplyKCell = false;
                            }
                    }
                }
            }

            // Now make the single instrument response for the cell constant that is to be stored with the calibration of the instrument
            InstrumentResponse = new DSCCmdGetCellConstantCalibrationResponse(instrumentService.Cortex.Model);
            // All rows are flattened so that the applied check and the initial selection look
            // across every standard.
            var allRows = new List<TempCalKCellAnalysis>();
            foreach (var standard in KCellInputAnalysis.Keys)
            {
                allRows.AddRange(KCellInputAnalysis[standard]);
            }
            
            // This must run before FillResponseWithAverageApplied, which returns null without
            // touching the response while KcellAppliedChecked is false.
            if(allRows.Any(x => x.ApplyKCell))
                KcellAppliedChecked = true;
            // The initial selection is the standard of the first row in the flattened list,
            // whether or not that row is applied.
            SelectedStandard = allRows.FirstOrDefault().Standard;

            // Subscribed after the pruning above so that later user toggles of ApplyKCell reach
            // FileOnPropertyChanged.
            HookUpPropertyChangeForAnalysis();

            // Fill the instrument response with the average of the applied rows
            FillResponseWithAverageApplied();

            // The dependency type depends on the heat flow type: T1 depends on a TZero calibration
            // and any other type on THeatCap. Both use the GUID string stored under the scalar ID
            // TZereoCalId.
            Dependencies = new Dictionary<Thermal.Mercury.InstrumentSupport.CalibrationTypes, Guid>()
            {
                {SelectedHeatFlowType == MercuryHeatFlowType.HeatFlowT1 ? CalibrationTypes.TZero : CalibrationTypes.THeatCap, new Guid(pool[ThermalScalarIds.TZereoCalId].GetString())},
            };

            // The response GUID reuses the results file's procedureGUID when it is present and
            // parses. Guid.TryParse leaves Guid.Empty on failure, and that case falls through to a
            // new GUID.
            var guid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
            }

            if(InstrumentResponse != null)
                InstrumentResponse.GUID = guid != Guid.Empty ? guid : Guid.NewGuid();
        }

        /// <summary>
        /// This constructor is called when starting a calibration and there was no previous saved calibration
        /// </summary>
        /// <param name="instrumentService"></param>
        /// <param name="testService"></param>
        public KcellCalData(IDSCInstrument instrumentService, ITestService testService) : base(instrumentService, testService) { }

        /// <summary>
        /// This constructor is called for the ResultsRequestHandler data into the model of the test wizard
        /// </summary>
        /// <param name="triosInstrument"></param>
        /// <param name="instrumentResponse"></param>
        public KcellCalData(TriosMercuryDSCInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) : base((IDSCInstrument)triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            // Used when loading from a stored instrument response: the response is converted back
            // into a one-row analysis so that the rest of the class has rows to work with.
            var cellConstantResponse = instrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
            // If the response is not a cell-constant response, this dictionary stays empty rather
            // than null.
            var analysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            // Need to turn the instrumentresponse into an analysis
            if (cellConstantResponse != null)
            {
                // The single row is filed under SA9999 with the unknown name and zero numeric
                // values, because the stored response keeps no standard details.
                var temporarySatndard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.SA9999, Resources.Unknown, 0f, 0f);
                // Only the three measured kCell values are copied over from the response's main
                // entry.
                var tempCalRow = new TempCalKCellAnalysis
                {
                    KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                    {
                        {MercuryHeatFlowType.HeatFlowT4P, new FloatPropertyChangeWrapper{Float = cellConstantResponse.KcellEntry.KCellT4P} },
                        {MercuryHeatFlowType.HeatFlowT4, new FloatPropertyChangeWrapper{Float = cellConstantResponse.KcellEntry.KCellT4} },
                        {MercuryHeatFlowType.HeatFlowT1, new FloatPropertyChangeWrapper{Float = cellConstantResponse.KcellEntry.KCellT1} },
                    },
                    Standard = temporarySatndard
                };
                // The dictionary is new here, so this always adds a one-element list.
                if (analysis.ContainsKey(temporarySatndard.Standard))
                    analysis[temporarySatndard.Standard].Add(tempCalRow);
                else
                    analysis.Add(temporarySatndard.Standard, new List<TempCalKCellAnalysis> { tempCalRow });
            }
            KCellInputAnalysis = analysis;

            // The selection is a separate SA9999 instance, not the row's standard object.
            this.SelectedStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.SA9999, Resources.Unknown, 0f, 0f);
            // No averaging is done on this path; the coin-cell table comes directly from the
            // stored response entries.
            RebuildCoinCellT1StandardRowsFromInstrumentResponse();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public KcellCalData()
        {
        }

        /// <summary>
        /// Container for this data
        /// </summary>
        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> KCellInputAnalysis
        {
            get
            {
                return _kCellInputAnalysis;
            }
            set
            {
                _kCellInputAnalysis = value;
                RaisePropertyChanged(nameof(KCellInputAnalysis));
            }
        }

        /// <summary>
        /// Indicates the instrument is a Fusion Coin Cell (Mercury_FusionCoinCell). The number of t1 standards
        /// can be various and we need to do some different things in that context
        /// </summary>
        private bool IsCoinCell
        {
            get
            {
                return _instrumentService?.Cortex?.Model == MercuryInstrumentModels.COINCELLDSC;
            }
        }

        /// <summary>
        /// True when coin-cell T1 has two or more standards with T1 KCell (multi-row UI).
        /// </summary>
        public bool ShowCoinCellT1KCellStandardsTable => _showCoinCellT1KCellStandardsTable;

        /// <summary>
        /// Legacy single T1 KCell control (e.g. K_Exo) — not used when the coin-cell standards table is shown.
        /// </summary>
        public bool ShowLegacyT1KCellSingleValueFields => SelectedHeatFlowType == MercuryHeatFlowType.HeatFlowT1 && !_showCoinCellT1KCellStandardsTable;

        /// <summary>
        /// Header line: legacy T1 with single value shows standard name on the KCell row; coin-cell table uses row headers instead.
        /// </summary>
        public bool ShowStandardUserNameBesideKCellLabel => SelectedHeatFlowType != MercuryHeatFlowType.HeatFlowT1 || !_showCoinCellT1KCellStandardsTable;

        /// <summary>
        /// Container for the currently selected standard if the PC is in engineering mode
        /// </summary>
        public MercuryTemperatureKCellStandard SelectedStandard
        {
            get
            {
                return _selectedStandard;
            }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged(nameof(SelectedStandard));
            }
        }

        /// <summary>
        /// Indicates cell constant should be applied to the instrument
        /// </summary>
        public bool KcellAppliedChecked
        {
            get
            {
                return _kcellAppliedChecked;
            }
            set
            {
                _kcellAppliedChecked = value;
                RaisePropertyChanged(nameof(KcellAppliedChecked));
            }
        }

        /// <summary>
        /// Fills the response that gets stored with the instrument wtih the average applied values
        /// </summary>
        /// <returns></returns>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            // The table is cleared first so that it reflects only this pass; the early returns
            // leave it empty.
            CoinCellKCellT1StandardRows.Clear();

            // With nothing applied, the response keeps its current values and only the table
            // visibility is refreshed.
            if (!KcellAppliedChecked)
            {
                UpdateCoinCellT1StandardsTableVisibility();
                return null;
            }

            // Also create an analysis per standard that holds the averaged applied values
            var averageAnalysis = new List<TempCalKCellAnalysis>();
            // When KCellInputAnalysis is null, the method skips all work and returns an empty list
            // rather than null.
            if (KCellInputAnalysis != null)
            {
                // Need to refill the instrument response kcell entry based upon the applied values
                var response = this.InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
                // Only a cell-constant response can hold kCell entries; any other response type
                // returns null.
                if (response == null)
                {
                    UpdateCoinCellT1StandardsTableVisibility();
                    return null;
                }
                // AdditionalEntries is replaced on every call, so repeated fills do not pile up
                // points.
                response.AdditionalEntries = new List<KCellPoint>();

                // Writes the main KcellEntry from one standard only: the first in enumeration
                // order that has an applied row. The per-standard loop below adds all standards to
                // AdditionalEntries.
                SingleKcellImplementation(response);

                // Each standard with applied rows yields one KCellPoint and one averaged analysis
                // row.
                foreach (DefaultStandardsEnum standard in KCellInputAnalysis.Keys)
                {
                    var applyKCells = KCellInputAnalysis[standard].Where(x => x.ApplyKCell);
                    // Skipping standards with no applied rows also keeps requiredRows above zero
                    // for the divisions below.
                    if (applyKCells.Count() == 0)
                        continue;

                    // The "product" sums are really sums of per-row cell constants, each computed
                    // as enthalpy divided by measured value.
                    float product4P = 0;
                    float product4 = 0;
                    float product1 = 0;

                    float onsetProduct4P = 0;
                    float onsetProduct4 = 0;
                    float onsetProduct1 = 0;

                    // The melt temperature, the name and the enthalpy of the averaged row all come
                    // from the first applied row's standard.
                    var standardValue = applyKCells.FirstOrDefault().Standard;
                    int requiredRows = 0;
                    foreach (var row in applyKCells)
                    {
                        if (row.ApplyKCell)
                        {
                            // Example: UserEnthalpy 30 with measured values 25 and 30 gives 1.2 +
                            // 1.0, so KcellT4P = 2.2 / 2 = 1.1.
                            product4P += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT4P].Float;
                            product4 += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT4].Float;
                            product1 += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT1].Float;

                            // Onset slopes are plain arithmetic means of the applied rows' values.
                            onsetProduct4P += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT4P].Float;
                            onsetProduct4 += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT4].Float;
                            onsetProduct1 += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT1].Float;
                            requiredRows++;
                        }
                    }

                    // The averages are stored as the point for this standard, with the standard's
                    // UserTemperature as its known melt temperature.
                    var kPoint = new KCellPoint();
                    kPoint.KcellT4P = product4P / requiredRows;
                    kPoint.KcellT4 = product4 / requiredRows;
                    kPoint.KcellT1 = product1 / requiredRows;

                    // The temperature comes from the standard's user value, not from the measured
                    // temperature.
                    kPoint.KnownMeltTemp = standardValue.UserTemperature;

                    kPoint.OnsetSlopeT4P = onsetProduct4P / requiredRows;
                    kPoint.OnsetSlopeT4 = onsetProduct4 / requiredRows;
                    kPoint.OnsetSlopeT1 = onsetProduct1 / requiredRows;

                    response.AdditionalEntries.Add(kPoint);

                    // Table rows are only produced for coin-cell instruments on T1; otherwise the
                    // table stays empty and hidden.
                    if (IsCoinCell && SelectedHeatFlowType == MercuryHeatFlowType.HeatFlowT1)
                    {
                        CoinCellKCellT1StandardRows.Add(
                            new CoinCellKCellT1StandardRow(
                                standardValue.UserName,
                                standardValue.UserTemperature,
                                kPoint.KcellT1,
                                kPoint.OnsetSlopeT1));
                    }

                    // The averaged row turns each constant back into a measured value: with the
                    // example above, 30 / 1.1 ≈ 27.27.
                    averageAnalysis.Add(new TempCalKCellAnalysis
                    {
                        KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {MercuryHeatFlowType.HeatFlowT4P, new FloatPropertyChangeWrapper{Float = standardValue.UserEnthalpy / kPoint.KcellT4P } },
                            {MercuryHeatFlowType.HeatFlowT4, new FloatPropertyChangeWrapper{Float = standardValue.UserEnthalpy / kPoint.KcellT4 } },
                            {MercuryHeatFlowType.HeatFlowT1, new FloatPropertyChangeWrapper{Float = standardValue.UserEnthalpy / kPoint.KcellT1 } }
                        },
                        OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {MercuryHeatFlowType.HeatFlowT4P, new FloatPropertyChangeWrapper{Float = kPoint.OnsetSlopeT4P } },
                            {MercuryHeatFlowType.HeatFlowT4, new FloatPropertyChangeWrapper{Float = kPoint.OnsetSlopeT4 } },
                            {MercuryHeatFlowType.HeatFlowT1, new FloatPropertyChangeWrapper{Float = kPoint.OnsetSlopeT1 } }
                        },
                        Standard = standardValue,
                        ApplyKCell = true
                    });
                }
            }

            // Reached with any number of table rows, including zero.
            UpdateCoinCellT1StandardsTableVisibility();
            return averageAnalysis;
        }

        /// <summary>
        /// Mirrors DSC new-test two-standard UI: coin cell with multiple T1 rows shows the standards table;
        /// legacy T1 single-value fields apply otherwise.
        /// </summary>
        private void UpdateCoinCellT1StandardsTableVisibility()
        {
            // The table shows when there is at least one row, and only for a coin cell on T1.
            _showCoinCellT1KCellStandardsTable =
                IsCoinCell &&
                SelectedHeatFlowType == MercuryHeatFlowType.HeatFlowT1 &&
                CoinCellKCellT1StandardRows.Count > 0;
            // All three flags derive from _showCoinCellT1KCellStandardsTable and
            // SelectedHeatFlowType, so each needs its own notification.
            RaisePropertyChanged(nameof(ShowCoinCellT1KCellStandardsTable));
            RaisePropertyChanged(nameof(ShowLegacyT1KCellSingleValueFields));
            RaisePropertyChanged(nameof(ShowStandardUserNameBesideKCellLabel));
        }

        /// <summary>
        /// When applying was off (or results were loaded without the fill path) the coin-cell T1 table was never
        /// repopulated from <see cref="DSCCmdGetCellConstantCalibrationResponse.AdditionalEntries"/>. Rebuild the
        /// same rows from the instrument response so the temperature page still offers two-or-more standard rows.
        /// </summary>
        private void RebuildCoinCellT1StandardRowsFromInstrumentResponse()
        {
            // The rows come from values already stored in the response, not from averaging the
            // analysis rows.
            CoinCellKCellT1StandardRows.Clear();

            var response = InstrumentResponse as DSCCmdGetCellConstantCalibrationResponse;
            // Outside a coin cell on T1, or without a cell-constant response, the table ends up
            // empty and hidden.
            if (!IsCoinCell || SelectedHeatFlowType != MercuryHeatFlowType.HeatFlowT1 || response == null)
            {
                UpdateCoinCellT1StandardsTableVisibility();
                return;
            }

            // Per-standard AdditionalEntries are preferred; the main KcellEntry is used only when
            // there are none.
            if (response.AdditionalEntries != null && response.AdditionalEntries.Count > 0)
            {
                foreach (var kPoint in response.AdditionalEntries)
                {
                    // Points with a NaN T1 constant produce no row.
                    if (float.IsNaN(kPoint.KcellT1))
                        continue;
                    // A NaN melt temperature shows as 0 and resolves to the unknown name.
                    CoinCellKCellT1StandardRows.Add(new CoinCellKCellT1StandardRow(
                        ResolveStandardDisplayNameForKnownMeltTemperature(kPoint.KnownMeltTemp),
                        float.IsNaN(kPoint.KnownMeltTemp) ? 0f : kPoint.KnownMeltTemp,
                        kPoint.KcellT1,
                        kPoint.OnsetSlopeT1));
                }
            }
            else if (!float.IsNaN(response.KcellEntry.KCellT1))
            {
                // This single-row fallback uses the main entry, provided its T1 constant is a
                // number.
                CoinCellKCellT1StandardRows.Add(new CoinCellKCellT1StandardRow(
                    ResolveStandardDisplayNameForKnownMeltTemperature(response.KcellEntry.KnownMeltTemp),
                    float.IsNaN(response.KcellEntry.KnownMeltTemp) ? 0f : response.KcellEntry.KnownMeltTemp,
                    response.KcellEntry.KCellT1,
                    response.KcellEntry.OnsetSlopeT1));
            }

            UpdateCoinCellT1StandardsTableVisibility();
        }

        /// <summary>
        /// Maps stored temperature (°C) back to a catalog standard name when UI rows were not retained.
        /// </summary>
        private string ResolveStandardDisplayNameForKnownMeltTemperature(float knownMeltTempC)
        {
            // With no temperature or no rows to search, the name falls back to the unknown label.
            if (float.IsNaN(knownMeltTempC) || KCellInputAnalysis == null)
                return Resources.Unknown;

            // The first row in any standard whose UserTemperature lies within 0.15 °C of the
            // stored value gives its name.
            foreach (var list in KCellInputAnalysis.Values)
            {
                foreach (var row in list)
                {
                    // Example: a stored 156.6 matches a standard at 156.7 (difference 0.1), but
                    // not one at 157.0 (difference 0.4).
                    if (Math.Abs(row.Standard.UserTemperature - knownMeltTempC) < 0.15f)
                        return row.Standard.UserName;
                }
            }

            // Without a match, the temperature itself becomes the label with up to two decimals,
            // so 231.928 becomes "231.93 °C".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:0.##} °C", knownMeltTempC);
        }

        /// <summary>
        /// Implyment the single KCell implementation.  Basically what we had in MTA.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private TempCalKCellAnalysis SingleKcellImplementation(DSCCmdGetCellConstantCalibrationResponse response)
        {
            // The sums and averaging follow the per-standard loop in
            // FillResponseWithAverageApplied, but the result goes into the response's main
            // KcellEntry.
            float product4P = 0;
            float product4 = 0;
            float product1 = 0;
            float onsetProduct4P = 0;
            float onsetProduct4 = 0;
            float onsetProduct1 = 0;

            // Counts only applied rows, so it equals the number of terms added to each sum.
            int itemCount = 0;

            // The chosen standard is the first dictionary entry that has at least one applied row.
            var standard = KCellInputAnalysis.FirstOrDefault(x => x.Value.Any(apply => apply.ApplyKCell));

            // Every row of that standard is visited, and non-applied rows are skipped inside the
            // loop.
            foreach (var row in KCellInputAnalysis[standard.Key])
            {
                if (row.ApplyKCell)
                {
                    product4P += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT4P].Float;
                    product4 += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT4].Float;
                    product1 += row.Standard.UserEnthalpy / row.KCellMeasured[MercuryHeatFlowType.HeatFlowT1].Float;

                    onsetProduct4P += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT4P].Float;
                    onsetProduct4 += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT4].Float;
                    onsetProduct1 += row.OnsetSlope[MercuryHeatFlowType.HeatFlowT1].Float;
                    itemCount++;
                }
            }
            // Example: two applied rows giving cell constants of 1.2 and 1.0 store KCellT4P = 1.1.
            response.KcellEntry.KCellT4P = product4P / itemCount;
            response.KcellEntry.KCellT4 = product4 / itemCount;
            response.KcellEntry.KCellT1 = product1 / itemCount;

            // The melt temperature is taken from the first row of the standard, whether or not
            // that row is applied.
            response.KcellEntry.KnownMeltTemp = KCellInputAnalysis[standard.Key].FirstOrDefault().Standard.UserTemperature;

            // Onset slopes are averaged over the same applied rows as the constants.
            response.KcellEntry.OnsetSlopeT4P = onsetProduct4P / itemCount;
            response.KcellEntry.OnsetSlopeT4 = onsetProduct4 / itemCount;
            response.KcellEntry.OnsetSlopeT1 = onsetProduct1 / itemCount;

            // The returned row converts the averaged constants back to measured values using the
            // first row's enthalpy, and is marked as applied.
            return new TempCalKCellAnalysis
            {
                KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {MercuryHeatFlowType.HeatFlowT4P, new FloatPropertyChangeWrapper{Float = (float)(KCellInputAnalysis[standard.Key].FirstOrDefault().Standard.UserEnthalpy / response.KcellEntry.KCellT4P)} },
                            {MercuryHeatFlowType.HeatFlowT4, new FloatPropertyChangeWrapper{Float = (float)(KCellInputAnalysis[standard.Key].FirstOrDefault().Standard.UserEnthalpy / response.KcellEntry.KCellT4)} },
                            {MercuryHeatFlowType.HeatFlowT1, new FloatPropertyChangeWrapper{Float = (float)(KCellInputAnalysis[standard.Key].FirstOrDefault().Standard.UserEnthalpy / response.KcellEntry.KCellT1)} }
                        },
                OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>()
                        {
                            {MercuryHeatFlowType.HeatFlowT4P, new FloatPropertyChangeWrapper{Float = response.KcellEntry.OnsetSlopeT4P} },
                            {MercuryHeatFlowType.HeatFlowT4, new FloatPropertyChangeWrapper{Float = response.KcellEntry.OnsetSlopeT4} },
                            {MercuryHeatFlowType.HeatFlowT1, new FloatPropertyChangeWrapper{Float = response.KcellEntry.OnsetSlopeT1} }
                        },
                Standard = KCellInputAnalysis[standard.Key].FirstOrDefault().Standard,
                ApplyKCell = true
            };
        }

        /// <summary>
        /// Subscribes to the property changes of every analysis row
        /// </summary>
        private void HookUpPropertyChangeForAnalysis()
        {
            // Each row gets one handler; Dispose removes these subscriptions, and
            // RestoreKCellDisplayFromInput calls this method as well.
            foreach (var standard in KCellInputAnalysis.Keys)
            {
                foreach (var row in KCellInputAnalysis[standard])
                {
                    row.PropertyChanged += FileOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Responding to a change in one of the TempCalKCellAnalysis
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void FileOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Events from any other sender type are ignored.
            var analysis = sender as TempCalKCellAnalysis;
            if (analysis == null)
            {
                return;
            }

            // Only ApplyKCell changes matter. This handler does not recompute averages; it only
            // adjusts flags and the selection.
            if (propertyChangedEventArgs.PropertyName == nameof(TempCalKCellAnalysis.ApplyKCell))
            {
                // Turning a row on sets KcellAppliedChecked to true; turning rows off never sets
                // it back to false.
                if (analysis.ApplyKCell)
                {
                    // Now set the selected transition standard to be this one
                    if (IsCoinCell == false)
                    {
                        // Only users at Engineer level or above move the selection to the toggled
                        // row's standard, and only on non-coin-cell instruments.
                        if (this._testService.ApplicationService.UserLevel >= CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Engineer)
                            SelectedStandard = analysis.Standard;
                    }

                    // We always want to compute the average if we are specified one needs to be applied
                    KcellAppliedChecked = true;
                }
                // Only one kcell standard in the the applied set
                if (_testService.ApplicationService.UserLevel <= CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.User)
                    return;

                // Co-In Cell has a different ApplyKCell logic 
                if (IsCoinCell == true)
                {
                    return;
                }

                // From here on, for non-coin-cell users above User level, rows outside the
                // selected standard are switched off so that only one standard stays applied.
                foreach(var standard in KCellInputAnalysis.Keys)
                {
                    // Rows of the selected standard keep their flags, except under SA9995 as
                    // handled below.
                    if (standard == SelectedStandard.Standard)
                    {
                        // Under SA9995, one key can hold rows with different user temperatures.
                        // Only the rows whose temperature equals the selected standard's stay
                        // applied.
                        if (SelectedStandard.Standard == DefaultStandardsEnum.SA9995)
                        {
                            //Find the duplicate standards
                            var duplicates = KCellInputAnalysis[standard].GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).ToList();
                            //Only apply KCell to the selected standard if it is duplicated
                            foreach (var duplicate in duplicates)
                            {
                                // Grouping by temperature does not change the result: every row is
                                // still checked against the selected temperature.
                                foreach (var row in duplicate)
                                {
                                    // The float Equals compares exact values, so a temperature
                                    // that differs only slightly counts as a different standard.
                                    if (!row.Standard.UserTemperature.Equals(SelectedStandard.UserTemperature) && row.ApplyKCell)
                                    {
                                        row.ApplyKCell = false;
                                    }
                                }
                            }
                        }

                    }

                    else // Turn off all other standards
                    {
                        // Every applied row of a non-selected standard is cleared.
                        foreach (var row in KCellInputAnalysis[standard])
                        {
                            if (row.ApplyKCell)
                            {
                                row.ApplyKCell = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Make a copy of this object
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Creates an empty instance and fills it through CopyFrom while holding the same lock.
            lock (Key)
            {
                var returnValue = new KcellCalData();
                returnValue.CopyFrom(this);
                return returnValue;
            }
        }

        /// <summary>
        /// Copies one to this object
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base state is copied before the argument is checked and cast.
                base.CopyFrom(o);
                CheckParameter.ForNull(o);
                var triosFile = o as KcellCalData;
                CheckParameter.ForAsFailure(triosFile);

                // Builds new row objects and new dictionaries so that the copy's structure is
                // separate from the source's.
                var kCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
                // The selected standard is cloned, so the copy does not share that object with the
                // source.
                SelectedStandard = (MercuryTemperatureKCellStandard)triosFile.SelectedStandard.Clone();

                // Keys keep the source's enumeration order, which matters for the first-key
                // choices made elsewhere.
                foreach (var standard in triosFile.KCellInputAnalysis.Keys)
                {
                    kCellInputAnalysis.Add(standard, new List<TempCalKCellAnalysis>());
                    foreach (var row in triosFile.KCellInputAnalysis[standard])
                    {
                        // Each TempCalKCellAnalysis is rebuilt field by field with a cloned
                        // standard. Each dictionary is new, though its values are the same wrapper
                        // instances.
                        kCellInputAnalysis[standard].Add(new TempCalKCellAnalysis
                        {
                            Standard = (MercuryTemperatureKCellStandard)row.Standard.Clone(),
                            TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> (row.TempMeasured),
                            KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(row.KCellMeasured),
                            OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(row.OnsetSlope),
                            ApplyTempOffset = row.ApplyTempOffset,
                            ApplyKCell = row.ApplyKCell,
                            ResultFileProcedureGuid = row.ResultFileProcedureGuid
                        });
                    }
                }
                // Assigned through the property so that listeners hear of the new rows before the
                // derived state is rebuilt.
                KCellInputAnalysis = kCellInputAnalysis;
                // Rebuilding hooks row events and recomputes the averages or the coin-cell table
                // for the copied rows.
                RestoreKCellDisplayFromInput();
            }
        }

        #region FastSerialization support

        /// <summary>
        /// Type ID written into the object header; Read hands it to the read helper along with
        /// Version.
        /// </summary>
        private short ObjectTypeId { get { return 13579; } }

        /// <summary>
        /// Format version of this class's content, written with each object.
        /// </summary>
        private byte Version { get { return 1; } }

        /// <summary>
        /// Write this object out using the writer (Immutable format)
        /// </summary>
        /// <param name="writer">The FastSerialization writer object</param>
        /// <param name="context">any context needed for writing</param>
        /// <param name="entityIdToUse">An EntityId can be passed in here if the caller already has the id assigned for this
        /// object</param>
        /// <param name="elementKeyword"></param>
        /// <returns>the EntityId associated with this object</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The writer owns the header and calls FastWriteContent to write the body.
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, this.FastWriteContent);
        }

        /// <summary>
        /// Read method that will read the contents of this object from the reader
        /// </summary>
        /// <param name="reader">The BinaryReader to use to read the data (can be binary writer, database, web etc)</param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper is constructed with this class's type ID and version.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // PreRead reports the version actually written and the total byte count of the object.
            bool startSucceeded = helper.PreRead(out byte writtenVersion, out int totalObjectByteCount);

            // If the header fails, nothing is read and false is returned.
            if (startSucceeded)
            {
                // Content is read in the same order that FastWriteContent writes it.
                this.FastReadContent(reader, log, writtenVersion, o);
                helper.PostRead();
            }

            return startSucceeded;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base content comes first, matching base.Read at the start of FastReadContent.
            base.Write(writer, context, entityId);
            Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> localKCellInputAnalysis = this.KCellInputAnalysis;
            // The standard count goes only into the legacy format, where FastReadContent reads it
            // back as an Int32.
            writer.WriteLegacyFormatOnly(localKCellInputAnalysis.Count);
            foreach (KeyValuePair<DefaultStandardsEnum, List<TempCalKCellAnalysis>> valuePair in localKCellInputAnalysis)
            {
                // Each standard gets its own entity, carrying the enum value and links to its
                // rows.
                EntityId entityId1 = writer.GetNextEntityId();
                // The key is written as an enum field in both text and binary targets; the reader
                // gets it back as an Int32.
                writer.WriteEnumField(entityId1, Common.LegacyTriFileFormat.Fields.MercuryDefaultStandard, typeof(DefaultStandardsEnum), typeof(Common.LegacyTriFileFormat.StandardMaterialType), (int)valuePair.Key, TargetFormatFlags.Text | TargetFormatFlags.Binary);
                var listFroStandard = valuePair.Value;
                int count = listFroStandard.Count;
                // The row count is also legacy-only and precedes the rows it counts.
                writer.WriteLegacyFormatOnly(count);
                for (int index = 0; index < count; ++index)
                {
                    // Each row writes itself as a separate entity, and the returned ID is used
                    // twice below.
                    EntityId? nullable = listFroStandard[index].Write((IWriter)writer, (object)null, new EntityId?(), (Keyword)null);
                    // The position keeps the row order within its standard; it is written to text
                    // targets only.
                    writer.WriteField(nullable.Value, Common.LegacyTriFileFormat.Fields.PositionInParent, index, TargetFormatFlags.Text);
                    // Links the row entity into the standard entity.
                    writer.WriteField<Field<long>>(entityId1, Common.LegacyTriFileFormat.Fields.TemperatureCalibrationKCellAnalysis, nullable);
                }
                // Links the standard entity into this object's entity once its rows are written.
                writer.WriteField<Field<long>>(entityId, Common.LegacyTriFileFormat.Fields.TemperatureCalibrationKCellAnalysisByMaterialStandardType, new EntityId?(entityId1));
            }
            // The selected standard is written last, matching the read order.
            EntityId? nullable1 = this.SelectedStandard.Write((IWriter)writer, (object)0);
            writer.WriteField<Field<long>>(entityId, Common.LegacyTriFileFormat.Fields.MercuryTemperatureKCellStandard, nullable1);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            // A count of zero gives an empty dictionary rather than null.
            int standardCount = reader.ReadInt32();
            // Assigned to the field directly; the property change is raised later, in
            // RestoreKCellDisplayFromInput.
            this._kCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
            for (int standardIndex = 0; standardIndex < standardCount; ++standardIndex)
            {
                // Each key is stored as an Int32 and cast back to DefaultStandardsEnum.
                DefaultStandardsEnum key = (DefaultStandardsEnum)reader.ReadInt32();
                this._kCellInputAnalysis.Add(key, new List<TempCalKCellAnalysis>());
                // The key is added before its rows are read, so a standard with no rows keeps an
                // empty list.
                int analysisCount = reader.ReadInt32();
                for (int analysisIndex = 0; analysisIndex < analysisCount; ++analysisIndex)
                {
                    TempCalKCellAnalysis calKcellAnalysis = new TempCalKCellAnalysis();
                    // A row whose Read returns false is left out of the list.
                    if (calKcellAnalysis.Read(reader, (IFastSerializationLog)null, (object)null))
                        this._kCellInputAnalysis[key].Add(calKcellAnalysis);
                }
            }
            // The selected standard is read with its own ReadFromBinary method, not through a read
            // helper.
            MercuryTemperatureKCellStandard temperatureKcellStandard = new MercuryTemperatureKCellStandard();
            int version = 0;
            // The version value passed here is the local zero, not the writtenVersion from the
            // header.
            temperatureKcellStandard.ReadFromBinary(reader, (int)(byte)version);
            this._selectedStandard = temperatureKcellStandard;
            // The derived display state is rebuilt, just as at the end of CopyFrom.
            RestoreKCellDisplayFromInput();
        }

        private void RestoreKCellDisplayFromInput()
        {
            // The applied flag is recomputed from the rows: it is true if any row of any standard
            // is applied, and false when there are no rows.
            KcellAppliedChecked = _kCellInputAnalysis?.Values.SelectMany(list => list).Any(x => x.ApplyKCell) ?? false;
            // Rows read or copied in have no subscriptions yet, so they are hooked here.
            HookUpPropertyChangeForAnalysis();
            // With applied rows, the averages refill both the response and the coin-cell table.
            // Otherwise the table is rebuilt from values already in the response.
            if (KcellAppliedChecked)
                FillResponseWithAverageApplied();
            else
                RebuildCoinCellT1StandardRowsFromInstrumentResponse();
            // Raised at the end because FastReadContent sets the backing field without notifying.
            RaisePropertyChanged(nameof(KCellInputAnalysis));
            RaisePropertyChanged(nameof(InstrumentResponse));
        }

        public override void Dispose()
        {
            // Base disposal runs before the row handlers are removed.
            base.Dispose();
            if (KCellInputAnalysis != null)
            {
                // Every row handler is removed so that rows no longer hold references back to this
                // object.
                foreach (var standard in KCellInputAnalysis.Keys)
                {
                    foreach (var row in KCellInputAnalysis[standard])
                    {
                        row.PropertyChanged -= FileOnPropertyChanged;
                    }
                }
                // Clearing leaves an empty dictionary, not null, for any later caller.
                KCellInputAnalysis.Clear();
            }
        }

        #endregion
    }
}
