/*
 * Keeps one selected calibration per SDT calibration type for a calibration data tab and sends set
 * and unset requests to the instrument. UpdateLists splits Model.AllCalibrations by calibration
 * type into the Available* lists. InitializeSelected then picks a selection per type: first the
 * calibration the instrument reports as current, else LastUnsetCal when ValidateLastUnsetCal
 * accepts it, else the first summary of that type. Every Selected* setter rebuilds
 * Model.SelectedCalibrations from all eight selections, and the K-cell setter also refills the
 * K-cell table on the application dispatcher. Heat-flow calibrations are linked by GUID to dual
 * delta-T and dual weight calibrations, which are selected, set and unset along with them.
 */
namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
    using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
    using CalroVex.MercuryCommonCalibrationService;
    using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    ///     The sdt calibration data tab view model.
    /// </summary>
    public class SdtCalibrationDataTabViewModel
        : BaseCalibrationDataTabViewModel,
          ISdtCalibrationDataTabViewModel
    {
        #region Fields

        /// <summary>
        /// Setting this through SelectedHeatFlowCalibration also moves the dual delta-T and dual
        /// weight selections to entries that share its GUID.
        /// </summary>
        private ICalibrationSummaryBase _selectedHeatFlowCalibration;

        private ICalibrationSummaryBase _selectedKcellData;

        private ICalibrationSummaryBase _selectedTempCalData;

        private ICalibrationSummaryBase _selectedBaselineCalibration;

        private ICalibrationSummaryBase _selectedWeightCal;

        /// <summary>
        /// UpdateLists replaces each Available* list with a whole new list on every refresh, and
        /// this class never edits them in place, so bindings learn of each change through the
        /// property notification.
        /// </summary>
        private List<ICalibrationSummaryBase> _availableKCellData;

        private List<ICalibrationSummaryBase> _availableTempCalData;

        private List<ICalibrationSummaryBase> _availableBaselineCalibrations;

        private List<ICalibrationSummaryBase> _availableWeightCalibrations;

        private List<ICalibrationSummaryBase> _availableHeatFlowCalibrations;

        private List<ICalibrationSummaryBase> _availableDualWeightCalibrations;

        private List<ICalibrationSummaryBase> _availableDualDeltaTCalibrations;

        private ICalibrationSummaryBase _selectedDualDeltaTCal;

        private ICalibrationSummaryBase _selectedDualWeightCal;

        private ICalibrationSummaryBase _selectedRevHeatCap;

        private List<ICalibrationSummaryBase> _availableRevHeatCpData;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The sdt calibration data tab view model.
        /// </summary>
        public SdtCalibrationDataTabViewModel()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the other selection setters, this one also refills KCellDataItems. A value that
        /// is not an SdtKCellCalData, including null, passes null to the fill method, which leaves
        /// the existing table rows in place.
        /// </summary>
        public ICalibrationSummaryBase SelectedKcellData
        {
            get => _selectedKcellData;
            set
            {
                _selectedKcellData = value;
                RaisePropertyChanged(nameof(SelectedKcellData));
                UpdateSelectedCalibrations();
                // The as-cast yields null for other summary types, and in that case the table is
                // not touched.
                PopualateKCellDataItems(_selectedKcellData as SdtKCellCalData);
            }
        }

        /// <summary>
        /// Like the setters that follow, this stores the value, notifies, and then rebuilds
        /// Model.SelectedCalibrations. There is no equality check, so assigning the same value
        /// again still triggers the rebuild.
        /// </summary>
        public ICalibrationSummaryBase SelectedTempCalData
        {
            get => _selectedTempCalData;
            set
            {
                _selectedTempCalData = value;
                RaisePropertyChanged(nameof(SelectedTempCalData));
                UpdateSelectedCalibrations();
            }
        }

        public ICalibrationSummaryBase SelectedBaselineCalibration
        {
            get => _selectedBaselineCalibration;
            set
            {
                _selectedBaselineCalibration = value;
                RaisePropertyChanged(nameof(SelectedBaselineCalibration));
                UpdateSelectedCalibrations();
            }
        }

        public ICalibrationSummaryBase SelectedWeightCal
        {
            get => _selectedWeightCal;
            set
            {
                _selectedWeightCal = value;
                RaisePropertyChanged(nameof(SelectedWeightCal));
                UpdateSelectedCalibrations();
            }
        }

        /// <summary>
        /// Assigning this directly changes only the dual delta-T choice. Matching it to the
        /// heat-flow selection by GUID happens only in the heat-flow setter.
        /// </summary>
        public ICalibrationSummaryBase SelectedDualDeltaTCal
        {
            get => _selectedDualDeltaTCal;
            set
            {
                _selectedDualDeltaTCal = value;
                RaisePropertyChanged(nameof(SelectedDualDeltaTCal));
                UpdateSelectedCalibrations();
            }
        }

        public ICalibrationSummaryBase SelectedDualWeightCal
        {
            get => _selectedDualWeightCal;
            set
            {
                _selectedDualWeightCal = value;
                RaisePropertyChanged(nameof(SelectedDualWeightCal));
                UpdateSelectedCalibrations();
            }
        }

        public ICalibrationSummaryBase SelectedRevHeatCap
        {
            get => _selectedRevHeatCap;
            set
            {
                _selectedRevHeatCap = value;
                RaisePropertyChanged(nameof(SelectedRevHeatCap));
                UpdateSelectedCalibrations();
            }
        }

        /// <summary>
        /// UpdateLists fills this with eCTKCell entries only. HandleDefaultKCell treats a null or
        /// empty list as having no K-cell to select.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableKCellData
        {
            get => _availableKCellData;
            set
            {
                _availableKCellData = value;
                RaisePropertyChanged(nameof(AvailableKCellData));
            }
        }

        /// <summary>
        /// When the instrument reports no temperature calibration, InitializeTemperature clears
        /// SelectedTempCalData if this list is null or empty.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableTempCalData
        {
            get => _availableTempCalData;
            set
            {
                _availableTempCalData = value;
                RaisePropertyChanged(nameof(AvailableTempCalData));
            }
        }

        public List<ICalibrationSummaryBase> AvailableBaselineCalibrations
        {
            get => _availableBaselineCalibrations;
            set
            {
                _availableBaselineCalibrations = value;
                RaisePropertyChanged(nameof(AvailableBaselineCalibrations));
            }
        }

        /// <summary>
        /// The heat-flow setter searches this list by GUID. UpdateLists must therefore have filled
        /// it before a non-null heat flow is selected, because calling FirstOrDefault on a null
        /// list throws.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableDualWeightCalibrations
        {
            get => _availableDualWeightCalibrations;
            set
            {
                _availableDualWeightCalibrations = value;
                RaisePropertyChanged(nameof(AvailableDualWeightCalibrations));
            }
        }

        /// <summary>
        /// The heat-flow setter also searches this list by GUID, so it carries the same requirement
        /// that UpdateLists has filled it first.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableDualDeltaTCalibrations
        {
            get => _availableDualDeltaTCalibrations;
            set
            {
                _availableDualDeltaTCalibrations = value;
                RaisePropertyChanged(nameof(AvailableDualDeltaTCalibrations));
            }
        }

        /// <summary>
        /// Holds RevCp entries. When the instrument reports no RevCp calibration, InitializeRevCp
        /// clears SelectedRevHeatCap if this list is null or empty.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableRevHeatCpData
        {
            get => _availableRevHeatCpData;
            set
            {
                _availableRevHeatCpData = value;
                RaisePropertyChanged(nameof(AvailableRevHeatCpData));
            }
        }

        /// <summary>
        /// When the instrument has no weight calibration, InitializeWeight clears SelectedWeightCal
        /// if this list is null or empty.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableWeightCalibrations
        {
            get => _availableWeightCalibrations;
            set
            {
                _availableWeightCalibrations = value;
                RaisePropertyChanged(nameof(AvailableWeightCalibrations));
            }
        }

        /// <summary>
        /// No initializer checks this list for emptiness. The heat-flow fallback takes the first
        /// match straight from Model.AllCalibrations, which gives null when there is none.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableHeatFlowCalibrations
        {
            get => _availableHeatFlowCalibrations;
            set
            {
                _availableHeatFlowCalibrations = value;
                RaisePropertyChanged(nameof(AvailableHeatFlowCalibrations));
            }
        }

        /// <summary>
        /// Holds the rows shown for the selected K-cell calibration, one per temperature-table
        /// entry. PopualateKCellDataItems changes its contents only on the application dispatcher.
        /// </summary>
        private ObservableCollection<KCellDataItemViewModel> _kCellDataItems =
            new ObservableCollection<KCellDataItemViewModel>();

        /// <summary>
        /// Replacing the collection raises a notification. PopualateKCellDataItems, by contrast,
        /// clears and refills whichever instance is current.
        /// </summary>
        public ObservableCollection<KCellDataItemViewModel> KCellDataItems
        {
            get => _kCellDataItems;
            set
            {
                _kCellDataItems = value;
                RaisePropertyChanged(nameof(KCellDataItems));
            }
        }

        /// <summary>
        /// A non-null heat flow also selects the dual delta-T and dual weight calibrations whose
        /// InstrumentResponse GUID equals its own. The dual fields are written directly rather than
        /// through their setters, so Model.SelectedCalibrations is rebuilt once at the end instead
        /// of three times. If no dual entry shares the GUID, the earlier dual selection is kept.
        /// Selecting null leaves both dual selections unchanged.
        /// </summary>
        public ICalibrationSummaryBase SelectedHeatFlowCalibration
        {
            get => _selectedHeatFlowCalibration;
            set
            {
                _selectedHeatFlowCalibration = value;
                RaisePropertyChanged(nameof(SelectedHeatFlowCalibration));

                if (_selectedHeatFlowCalibration != null)
                {
                    // Example: for a heat flow with GUID G and a dual delta-T list holding entries
                    // with GUIDs F and G, this picks the G entry. With only F present, cal is null
                    // and the current dual delta-T stays selected.
                    var cal = AvailableDualDeltaTCalibrations
                        .FirstOrDefault(
                            x => x.InstrumentResponse.GUID == _selectedHeatFlowCalibration.InstrumentResponse.GUID);
                    var weightCal = AvailableDualWeightCalibrations
                        .FirstOrDefault(
                            x => x.InstrumentResponse.GUID == _selectedHeatFlowCalibration.InstrumentResponse.GUID);

                    if (cal != null)
                    {
                        _selectedDualDeltaTCal = cal;
                        RaisePropertyChanged(nameof(SelectedDualDeltaTCal));
                    }

                    if (weightCal != null)
                    {
                        _selectedDualWeightCal = weightCal;
                        RaisePropertyChanged(nameof(SelectedDualWeightCal));
                    }
                }

                // This runs whether or not the value is null, so clearing the heat flow still
                // removes it from Model.SelectedCalibrations.
                UpdateSelectedCalibrations();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the chosen calibration to the instrument. The checks run in order: an offline
        /// instrument or a non-summary argument returns silently, while a procedure that is not
        /// idle logs error 2008 with the InstrumentNotIdle text and sends nothing. A summary whose
        /// InstrumentResponse is null is also ignored.
        /// </summary>
        protected override void OnSetCalibration(object arg)
        {
            if (!InstrumentService.Cortex.IsOnline)
            {
                return;
            }

            // A null argument fails this type test as well, so it also returns without a message.
            if (!(arg is ICalibrationSummaryBase))
            {
                return;
            }

            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ePSIdle)
            {
                string notIdle = ThermalResources.Properties.Resources.InstrumentNotIdle;
                NotificationService.LogErrorMessage(2008, notIdle, true, null);
                return;
            }

            if ((arg as ICalibrationSummaryBase).InstrumentResponse != null)
            {
                // The chosen calibration is sent first. For a heat flow, its partners follow.
                InstrumentService.Cortex.SetCalibration(
                    (arg as ICalibrationSummaryBase).InstrumentResponse, null);

                // Heat flow is paired by GUID. For a heat flow with GUID G, the dual delta-T and
                // dual weight entries in Model.AllCalibrations that also carry GUID G are sent
                // right after it. A missing partner is skipped.
                if (((ICalibrationSummaryBase)arg).InstrumentResponse.CalibrationType
                    == CalibrationTypes.eCTHeatFlow)
                {
                    var heatFlow = (ICalibrationSummaryBase)arg;
                    // This search runs over Model.AllCalibrations and matches both GUID and type,
                    // whereas the heat-flow setter searches the Available* dual lists by GUID
                    // alone.
                    var dDtCal = Model.AllCalibrations.FirstOrDefault(
                        x => x.InstrumentResponse.GUID == heatFlow.InstrumentResponse.GUID
                             && x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualDeltaT);
                    var dWCal = Model.AllCalibrations.FirstOrDefault(
                        x => x.InstrumentResponse.GUID == heatFlow.InstrumentResponse.GUID
                             && x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualWeight);

                    if (dDtCal != null)
                    {
                        InstrumentService.Cortex.SetCalibration(
                            dDtCal.InstrumentResponse,
                            null);
                    }

                    if (dWCal != null)
                    {
                        InstrumentService.Cortex.SetCalibration(
                            dWCal.InstrumentResponse,
                            null);
                    }
                }

                // This runs after every SetCalibration call for the request, so the model's
                // default set is updated once, with the heat flow and its partners included.
                Model.UpdateDefaultSet();
            }
        }

        /// <summary>
        /// Uses the same guards as OnSetCalibration, then asks the instrument to unset by passing
        /// only the calibration type, not the GUID.
        /// </summary>
        protected override void OnUnsetCalibration(object arg)
        {
            if (!InstrumentService.Cortex.IsOnline)
            {
                return;
            }

            if (!(arg is ICalibrationSummaryBase))
            {
                return;
            }

            if (InstrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ePSIdle)
            {
                string notIdle = ThermalResources.Properties.Resources.InstrumentNotIdle;
                NotificationService.LogErrorMessage(2008, notIdle, true, null);
                return;
            }

            if ((arg as ICalibrationSummaryBase).InstrumentResponse != null)
            {
                // Recorded before the unset so that the Initialize* fallbacks can pick this
                // calibration again for its type when ValidateLastUnsetCal accepts it.
                LastUnsetCal = arg as ICalibrationSummaryBase;
                InstrumentService.Cortex.UnsetCalibration(
                    (arg as ICalibrationSummaryBase).InstrumentResponse.CalibrationType,
                    null);

                // Unsetting heat flow also unsets both dual types, whatever their GUIDs. No lookup
                // in Model.AllCalibrations is needed because the request goes by type.
                if (((ICalibrationSummaryBase)arg).InstrumentResponse.CalibrationType
                    == CalibrationTypes.eCTHeatFlow)
                {
                    InstrumentService.Cortex.UnsetCalibration(CalibrationTypes.eCTDualWeight, null);
                    InstrumentService.Cortex.UnsetCalibration(CalibrationTypes.eCTDualDeltaT, null);
                }

                Model.UpdateDefaultSet();
            }
        }

        /// <summary>
        /// Splits Model.AllCalibrations by InstrumentResponse.CalibrationType into eight lists,
        /// keeping source order. Entries of any other type land in no list. When AllCalibrations is
        /// null, the previous lists stay as they are. Each assignment raises its own notification.
        /// </summary>
        protected override void UpdateLists()
        {
            if (Model.AllCalibrations == null)
            {
                return;
            }

            AvailableKCellData = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTKCell).ToList();

            AvailableTempCalData = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTTemperature).ToList();
            AvailableHeatFlowCalibrations = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTHeatFlow).ToList();
            AvailableBaselineCalibrations = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTBaseline).ToList();
            AvailableWeightCalibrations = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTWeight).ToList();
            AvailableDualDeltaTCalibrations = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualDeltaT).ToList();
            AvailableDualWeightCalibrations = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualWeight).ToList();

            AvailableRevHeatCpData = Model.AllCalibrations
                .Where(item => item.InstrumentResponse.CalibrationType == CalibrationTypes.RevCp).ToList();
        }

        /// <summary>
        /// Chooses each selection from the instrument state. When the instrument is offline, or
        /// Model.AllCalibrations is null, every current selection is kept.
        /// </summary>
        protected override void InitializeSelected()
        {
            if (!InstrumentService.Cortex.IsOnline)
            {
                return;
            }

            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
            {
                return;
            }

            // Order matters. Heat flow runs first and its setter may pull in dual calibrations by
            // GUID. The dual initializers then run and can replace those with what the instrument
            // reports or with the fallback, so the later choice wins.
            InitializeHeatFlow();
            InitializeDualDeltaT();
            InitializeDualWeight();
            InitializeBaseLine();
            // The K-cell, temperature, weight and RevCp fallbacks read the Available* lists as
            // last filled by UpdateLists, not Model.AllCalibrations directly.
            InitializeKCell();
            InitializeTemperature();
            InitializeWeight();
            InitializeRevCp();
        }

        /// <summary>
        /// Rebuilds Model.SelectedCalibrations from scratch on every call, adding the non-null
        /// selections in a fixed order: weight, baseline, temperature, K-cell, heat flow, dual
        /// delta-T, dual weight, RevCp. Example: with only heat flow and K-cell chosen, the list is
        /// K-cell then heat flow. A fresh list is assigned each time.
        /// </summary>
        protected override void UpdateSelectedCalibrations()
        {
            var newCals = new List<ICalibrationSummaryBase>();

            if (SelectedWeightCal != null)
            {
                newCals.Add(SelectedWeightCal);
            }

            if (SelectedBaselineCalibration != null)
            {
                newCals.Add(SelectedBaselineCalibration);
            }

            if (SelectedTempCalData != null)
            {
                newCals.Add(SelectedTempCalData);
            }

            if (SelectedKcellData != null)
            {
                newCals.Add(SelectedKcellData);
            }

            if (SelectedHeatFlowCalibration != null)
            {
                newCals.Add(SelectedHeatFlowCalibration);
            }

            if (SelectedDualDeltaTCal != null)
            {
                newCals.Add(SelectedDualDeltaTCal);
            }

            if (SelectedDualWeightCal != null)
            {
                newCals.Add(SelectedDualWeightCal);
            }

            if (SelectedRevHeatCap != null)
            {
                newCals.Add(SelectedRevHeatCap);
            }

            Model.SelectedCalibrations = newCals;
        }

        /// <summary>
        /// Applies a saved set. Each entry of SelectedCalSet.Calibrations pairs a calibration type
        /// (Key) with a GUID (Value). The matching summary, or null when no summary has both that
        /// GUID and type, is written to the selection for that type, so an entry with no match
        /// clears that slot. Types outside the switch are ignored, and types absent from the set
        /// keep their selection.
        /// </summary>
        protected override void UpdateSelectedCalSets()
        {
            if (SelectedCalSet == null)
            {
                return;
            }

            foreach (var cal in SelectedCalSet.Calibrations)
            {
                ICalibrationSummaryBase summaryCal = null;
                if (Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.GUID == cal.Value
                         && x.InstrumentResponse.CalibrationType == cal.Key))
                {
                    summaryCal = Model.AllCalibrations.FirstOrDefault(
                        x => x.InstrumentResponse.GUID == cal.Value
                             && x.InstrumentResponse.CalibrationType == cal.Key);
                }

                // Each assignment goes through the property setter, so Model.SelectedCalibrations
                // is rebuilt once per entry. A heat-flow entry also realigns the dual selections,
                // so whichever of the heat-flow entry and a dual entry is applied later decides
                // the dual choice.
                switch (cal.Key)
                {
                    case CalibrationTypes.eCTWeight:
                        SelectedWeightCal = summaryCal;
                        break;
                    case CalibrationTypes.eCTBaseline:
                        SelectedBaselineCalibration = summaryCal;
                        break;
                    case CalibrationTypes.eCTTemperature:
                        SelectedTempCalData = summaryCal;
                        break;
                    case CalibrationTypes.eCTKCell:
                        SelectedKcellData = summaryCal;
                        break;
                    case CalibrationTypes.eCTHeatFlow:
                        SelectedHeatFlowCalibration = summaryCal;
                        break;
                    case CalibrationTypes.eCTDualDeltaT:
                        SelectedDualDeltaTCal = summaryCal;
                        break;
                    case CalibrationTypes.eCTDualWeight:
                        SelectedDualWeightCal = summaryCal;
                        break;
                    case CalibrationTypes.RevCp:
                        SelectedRevHeatCap = summaryCal;
                        break;
                }
            }
        }

        /// <summary>
        /// Changes the collection only inside Dispatcher.Invoke, which blocks until the work is
        /// done on the application's dispatcher thread. A null argument leaves the current rows
        /// untouched. A response that is not an SDTCmdGetKCellCalibrationResponse clears the rows
        /// and adds none. Otherwise one row is added per TemperatureTableList entry, holding its
        /// Temperature and CellConstant, in list order.
        /// </summary>
        private void PopualateKCellDataItems(SdtKCellCalData kCellData)
        {
            if (kCellData != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    () =>
                    {
                        // Clearing first means repeated calls for the same calibration produce the
                        // same rows rather than duplicates.
                        KCellDataItems.Clear();
                        var cmdGetKCellCalibrationResponse =
                            kCellData.InstrumentResponse as SDTCmdGetKCellCalibrationResponse;

                        if (cmdGetKCellCalibrationResponse != null)
                            foreach (var tableEntry in cmdGetKCellCalibrationResponse.TemperatureTableList)
                            {
                                var item = new KCellDataItemViewModel(
                                    tableEntry.Temperature, 
                                    tableEntry.CellConstant);
                                KCellDataItems.Add(item);
                            }
                    });
            }
        }

        /// <summary>
        /// Called only when the instrument's Calibrations contains an eCTHeatFlow entry. Two checks
        /// must both pass: some heat-flow summary exists, and some summary of any type carries the
        /// instrument's heat-flow GUID. If either fails, the current selection is kept. If the GUID
        /// belongs only to a summary of another type, the search over heat-flow entries finds
        /// nothing and the selection becomes null.
        /// </summary>
        private void HandleHeatFlow()
        {
            if (Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.CalibrationType
                         == CalibrationTypes.eCTHeatFlow)
                && Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTHeatFlow].GUID))
            {
                var dataList = new List<ICalibrationSummaryBase>(
                    Model.AllCalibrations.Where(
                        item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTHeatFlow));

                SelectedHeatFlowCalibration = dataList.FirstOrDefault(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTHeatFlow].GUID);
            }
        }

        /// <summary>
        /// Follows the same rule as HandleHeatFlow, for the dual delta-T entry. The result goes
        /// through the dual delta-T setter, which does not touch the heat-flow selection.
        /// </summary>
        private void HandleDualDeltaT()
        {
            if (Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.CalibrationType
                         == CalibrationTypes.eCTDualDeltaT)
                && Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTDualDeltaT].GUID))
            {
                var dataList = new List<ICalibrationSummaryBase>(
                    Model.AllCalibrations.Where(
                        item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualDeltaT));

                SelectedDualDeltaTCal = dataList.FirstOrDefault(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTDualDeltaT].GUID);
            }
        }

        /// <summary>
        /// Follows the same two-check rule as HandleHeatFlow, for the dual weight entry.
        /// </summary>
        private void HandleDualWeight()
        {
            if (Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.CalibrationType
                         == CalibrationTypes.eCTDualWeight)
                && Model.AllCalibrations.Any(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTDualWeight].GUID))
            {
                var dataList = new List<ICalibrationSummaryBase>(
                    Model.AllCalibrations.Where(
                        item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTDualWeight));

                SelectedDualWeightCal = dataList.FirstOrDefault(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTDualWeight].GUID);
            }
        }

        /// <summary>
        /// Follows the same two-check rule as HandleHeatFlow, for the baseline entry.
        /// </summary>
        private void HandleBaseLine()
        {
            if (Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTBaseline)
                && Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.GUID
                        == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTBaseline].GUID))
            {
                var dataList = new List<ICalibrationSummaryBase>(
                    Model.AllCalibrations.Where(
                        item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTBaseline));

                SelectedBaselineCalibration = dataList.FirstOrDefault(
                    x =>
                        x.InstrumentResponse.GUID
                        == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTBaseline].GUID);
            }
        }

        /// <summary>
        /// Here the GUID check runs over K-cell entries only. So when the instrument's K-cell GUID
        /// belongs to no K-cell summary, the selection is kept rather than set to null. The setter
        /// already refills the table, and the extra PopualateKCellDataItems call rebuilds the same
        /// rows.
        /// </summary>
        private void HandleKCell()
        {
            if (Model.AllCalibrations.Any(
                x =>
                    x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTKCell))
            {
                var dataList = Model.AllCalibrations.Where(
                    item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTKCell);
                if (dataList.Any(
                    x => x.InstrumentResponse.GUID
                         == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTKCell].GUID))
                {
                    SelectedKcellData = dataList.FirstOrDefault(
                        x => x.InstrumentResponse.GUID == InstrumentService.Cortex
                                 .Calibrations[CalibrationTypes.eCTKCell].GUID);
                    PopualateKCellDataItems(SelectedKcellData as SdtKCellCalData);
                }
            }
        }

        /// <summary>
        /// The outer check needs any temperature entry. The inner check accepts the instrument's
        /// GUID on a summary of any type, so a GUID held only by another type sets
        /// SelectedTempCalData to null.
        /// </summary>
        private void HandleTemperature()
        {
            if (Model.AllCalibrations.Any(
                x =>
                    x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTTemperature))
            {
                var dataList = Model.AllCalibrations.Where(
                    item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTTemperature);
                if (Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.GUID
                        == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTTemperature].GUID))
                {
                    SelectedTempCalData = dataList.FirstOrDefault(
                        x => x.InstrumentResponse.GUID == InstrumentService.Cortex
                                 .Calibrations[CalibrationTypes.eCTTemperature].GUID);
                }
            }
        }

        /// <summary>
        /// Follows the same two-check rule as HandleHeatFlow, for the weight entry.
        /// </summary>
        private void HandleWeight()
        {
            if (Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTWeight)
                && Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.GUID
                        == InstrumentService.Cortex.Calibrations[CalibrationTypes.eCTWeight].GUID))
            {
                var dataList = Model.AllCalibrations.Where(
                    item => item.InstrumentResponse.CalibrationType == CalibrationTypes.eCTWeight);
                SelectedWeightCal = dataList.FirstOrDefault(
                    x => x.InstrumentResponse.GUID == InstrumentService.Cortex
                             .Calibrations[CalibrationTypes.eCTWeight].GUID);
            }
        }

        /// <summary>
        /// The final search matches on GUID alone over all of Model.AllCalibrations, not only RevCp
        /// entries. So the first summary of any type that carries the instrument's RevCp GUID is
        /// chosen.
        /// </summary>
        private void HandleRevCp()
        {
            if (Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.CalibrationType == CalibrationTypes.RevCp)
                && Model.AllCalibrations.Any(
                    x =>
                        x.InstrumentResponse.GUID
                        == InstrumentService.Cortex.Calibrations[CalibrationTypes.RevCp].GUID))
            {
                SelectedRevHeatCap = Model.AllCalibrations.FirstOrDefault(
                    x => x.InstrumentResponse.GUID == InstrumentService.Cortex
                             .Calibrations[CalibrationTypes.RevCp].GUID);
            }
        }

        /// <summary>
        /// Used when the instrument reports no K-cell calibration. A null or empty
        /// AvailableKCellData clears the selection. Otherwise LastUnsetCal is chosen when
        /// ValidateLastUnsetCal accepts it for eCTKCell, else the first K-cell in
        /// Model.AllCalibrations.
        /// </summary>
        private void HandleDefaultKCell()
        {
            if (AvailableKCellData == null || AvailableKCellData.Count == 0)
            {
                SelectedKcellData = null;
            }
            else
            {
                SelectedKcellData = ValidateLastUnsetCal(CalibrationTypes.eCTKCell)
                                        ? LastUnsetCal
                                        : Model.AllCalibrations.FirstOrDefault(
                                            x => x.InstrumentResponse.CalibrationType
                                                 == CalibrationTypes.eCTKCell);

                // The setter above has already refilled the table when the chosen summary is an
                // SdtKCellCalData. In the fallback branch the table is filled from the first
                // K-cell that is an SdtKCellCalData. That can be a later entry than the selected
                // one when the first K-cell is of another summary type.
                if (ValidateLastUnsetCal(CalibrationTypes.eCTKCell))
                {
                    if (LastUnsetCal is SdtKCellCalData)
                    {
                        PopualateKCellDataItems(LastUnsetCal as SdtKCellCalData);
                    }
                }
                else
                {
                    var tmp = Model.AllCalibrations.FirstOrDefault(
                        x => x.InstrumentResponse.CalibrationType == CalibrationTypes.eCTKCell
                             && x is SdtKCellCalData) as SdtKCellCalData;
                    PopualateKCellDataItems(tmp);
                }
            }
        }

        /// <summary>
        /// With an eCTHeatFlow entry on the instrument, the GUID match decides. Otherwise the
        /// choice is LastUnsetCal when accepted for eCTHeatFlow, else the first heat flow in
        /// Model.AllCalibrations, or null. Every assignment goes through the setter, so dual
        /// selections sharing the chosen GUID are pulled in.
        /// </summary>
        private void InitializeHeatFlow()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTHeatFlow))
            {
                HandleHeatFlow();
            }
            else
            {
                SelectedHeatFlowCalibration = ValidateLastUnsetCal(CalibrationTypes.eCTHeatFlow)
                                                  ? LastUnsetCal
                                                  : Model.AllCalibrations.FirstOrDefault(
                                                      x => x.InstrumentResponse.CalibrationType
                                                           == CalibrationTypes.eCTHeatFlow);
            }
        }

        /// <summary>
        /// Follows the same pattern as InitializeHeatFlow, for dual delta-T. It runs after
        /// InitializeHeatFlow and can replace the dual choice the heat-flow setter made.
        /// </summary>
        private void InitializeDualDeltaT()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTDualDeltaT))
            {
                HandleDualDeltaT();
            }
            else
            {
                SelectedDualDeltaTCal = ValidateLastUnsetCal(CalibrationTypes.eCTDualDeltaT)
                                            ? LastUnsetCal
                                            : Model.AllCalibrations.FirstOrDefault(
                                                x => x.InstrumentResponse.CalibrationType
                                                     == CalibrationTypes.eCTDualDeltaT);
            }
        }

        /// <summary>
        /// Follows the same pattern for dual weight, and likewise can replace the dual weight
        /// chosen through the heat-flow setter.
        /// </summary>
        private void InitializeDualWeight()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTDualWeight))
            {
                HandleDualWeight();
            }
            else
            {
                SelectedDualWeightCal = ValidateLastUnsetCal(CalibrationTypes.eCTDualWeight)
                                            ? LastUnsetCal
                                            : Model.AllCalibrations.FirstOrDefault(
                                                x => x.InstrumentResponse.CalibrationType
                                                     == CalibrationTypes.eCTDualWeight);
            }
        }

        /// <summary>
        /// Follows the same pattern as InitializeHeatFlow, for the baseline calibration.
        /// </summary>
        private void InitializeBaseLine()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTBaseline))
            {
                HandleBaseLine();
            }
            else
            {
                SelectedBaselineCalibration = ValidateLastUnsetCal(CalibrationTypes.eCTBaseline)
                                                  ? LastUnsetCal
                                                  : Model.AllCalibrations.FirstOrDefault(
                                                      x => x.InstrumentResponse.CalibrationType
                                                           == CalibrationTypes.eCTBaseline);
            }
        }

        /// <summary>
        /// K-cell has its own fallback method so that the table is refilled along with the
        /// selection.
        /// </summary>
        private void InitializeKCell()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTKCell))
            {
                HandleKCell();
            }
            else
            {
                HandleDefaultKCell();
            }
        }

        /// <summary>
        /// Unlike the heat-flow, dual and baseline initializers, this fallback first checks
        /// AvailableTempCalData. It clears the selection when that list is null or empty, before
        /// trying LastUnsetCal.
        /// </summary>
        private void InitializeTemperature()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTTemperature))
            {
                HandleTemperature();
            }
            else
            {
                if (AvailableTempCalData == null || AvailableTempCalData.Count == 0)
                {
                    SelectedTempCalData = null;
                }
                else
                {
                    SelectedTempCalData = ValidateLastUnsetCal(CalibrationTypes.eCTTemperature)
                                              ? LastUnsetCal
                                              : Model.AllCalibrations.FirstOrDefault(
                                                  x => x.InstrumentResponse.CalibrationType
                                                       == CalibrationTypes.eCTTemperature);
                }
            }
        }

        /// <summary>
        /// Follows the same fallback shape as InitializeTemperature: an empty or null weight list
        /// clears the selection, otherwise LastUnsetCal or the first weight entry is chosen.
        /// </summary>
        private void InitializeWeight()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.eCTWeight))
            {
                HandleWeight();
            }
            else
            {
                if (AvailableWeightCalibrations == null || AvailableWeightCalibrations.Count == 0)
                {
                    SelectedWeightCal = null;
                }
                else
                {
                    SelectedWeightCal = ValidateLastUnsetCal(CalibrationTypes.eCTWeight)
                                            ? LastUnsetCal
                                            : Model.AllCalibrations.FirstOrDefault(
                                                x => x.InstrumentResponse.CalibrationType
                                                     == CalibrationTypes.eCTWeight);
                }
            }
        }

        /// <summary>
        /// Follows the same fallback shape for RevCp, using AvailableRevHeatCpData for the
        /// emptiness check.
        /// </summary>
        private void InitializeRevCp()
        {
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.RevCp))
            {
                HandleRevCp();
            }
            else
            {
                if (AvailableRevHeatCpData == null || AvailableRevHeatCpData.Count == 0)
                {
                    SelectedRevHeatCap = null;
                }
                else
                {
                    SelectedRevHeatCap = ValidateLastUnsetCal(CalibrationTypes.RevCp)
                                             ? LastUnsetCal
                                             : Model.AllCalibrations.FirstOrDefault(
                                                 x => x.InstrumentResponse.CalibrationType
                                                      == CalibrationTypes.RevCp);
                }
            }
        }

        #endregion
    }
}
