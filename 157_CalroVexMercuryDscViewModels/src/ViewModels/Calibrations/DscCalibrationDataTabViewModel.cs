/*
 * Drives a DSC calibration-data tab: it builds the lists of calibrations a user may choose for
 * each type, preselects entries from what the instrument's cortex holds or from a chosen
 * calibration set, and publishes every non-null choice to Model.SelectedCalibrations. Each
 * selection setter raises its change notice and rebuilds that combined list; the temperature and
 * cell-constant setters also rebuild both heat-capacity lists. Visibility of the heat-capacity
 * sections follows the cortex's model and heat-flow type, so a subscription follows whichever
 * cortex the instrument service exposes. A cell-constant calibration on a single-sample instrument
 * is checked before it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations
{
    public class DscCalibrationDataTabViewModel : BaseCalibrationDataTabViewModel, IDscCalibrationDataTabViewModel, IViewModel<ICalibrationService>
    {
        /// <summary>
        /// The cortex whose PropertyChanged event is currently hooked, or null when none is.
        /// Keeping it lets a later call compare by reference and detach from exactly the object it
        /// attached to, even after InstrumentService.Cortex has moved on to another object.
        /// </summary>
        private System.ComponentModel.INotifyPropertyChanged _cortexSubscribedForHeatCapacityCalUi;

        /// <summary>
        /// The cortex may not exist yet when the view model is built, so the constructor listens to
        /// the instrument service for later changes and also tries to subscribe at once in case a
        /// cortex is already there.
        /// </summary>
        public DscCalibrationDataTabViewModel()
        {
            InstrumentService.PropertyChanged += OnInstrumentServicePropertyChangedForCortexSubscription;
            TrySubscribeCortexForHeatCapacityCalUi();
        }

        /// <summary>
        /// The base handler runs first. A new Model.Instrument can come with a different cortex, so
        /// the subscription is re-checked.
        /// </summary>
        protected override void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == nameof(Model.Instrument))
            {
                TrySubscribeCortexForHeatCapacityCalUi();
            }
        }

        /// <summary>
        /// Only a NodesInitialized change triggers a re-check; the cortex may appear or be replaced
        /// when the nodes are set up.
        /// </summary>
        private void OnInstrumentServicePropertyChangedForCortexSubscription(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InstrumentService.NodesInitialized))
                TrySubscribeCortexForHeatCapacityCalUi();
        }

        /// <summary>
        /// Moves the heat-capacity subscription to the current cortex. Calls are idempotent: with
        /// the same cortex it returns without re-subscribing, so the handler is never attached
        /// twice. With a new non-null cortex it detaches from the old one, attaches, and raises
        /// both Show flags so bindings re-read them.
        /// </summary>
        private void TrySubscribeCortexForHeatCapacityCalUi()
        {
            var cortex = InstrumentService?.Cortex;
            // Also covers null against null, where nothing is hooked and nothing needs to happen.
            if (ReferenceEquals(cortex, _cortexSubscribedForHeatCapacityCalUi))
                return;
            // Runs before the null check, so a cortex that has gone away (non-null to null) still
            // gets detached.
            UnsubscribeCortexForHeatCapacityCalUi();
            if (cortex == null)
                return;
            cortex.PropertyChanged += OnCortexPropertyChangedForHeatCapacityCalUi;
            _cortexSubscribedForHeatCapacityCalUi = cortex;
            RaisePropertyChanged(nameof(ShowReversingHeatCapacityCalData));
            RaisePropertyChanged(nameof(ShowDirectHeatCapacityCalData));
        }

        /// <summary>
        /// Does nothing when no cortex is hooked, so it can be called more than once, as Dispose
        /// and TrySubscribeCortexForHeatCapacityCalUi both do.
        /// </summary>
        private void UnsubscribeCortexForHeatCapacityCalUi()
        {
            if (_cortexSubscribedForHeatCapacityCalUi == null)
                return;
            _cortexSubscribedForHeatCapacityCalUi.PropertyChanged -= OnCortexPropertyChangedForHeatCapacityCalUi;
            _cortexSubscribedForHeatCapacityCalUi = null;
        }

        /// <summary>
        /// Only the cortex's Model and HeatFlowType feed the two Show flags, so other property
        /// changes are ignored.
        /// </summary>
        private void OnCortexPropertyChangedForHeatCapacityCalUi(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IMercuryCortex.Model) ||
                e.PropertyName == nameof(InstrumentMercuryDsc.Nodes.DSCCortexNode.HeatFlowType))
            {
                RaisePropertyChanged(nameof(ShowReversingHeatCapacityCalData));
                RaisePropertyChanged(nameof(ShowDirectHeatCapacityCalData));
            }
        }

        /// <summary>
        /// Detaches from the cortex and from the instrument service before the base disposes, so
        /// neither keeps calling back into this object.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeCortexForHeatCapacityCalUi();
            if (InstrumentService != null)
                InstrumentService.PropertyChanged -= OnInstrumentServicePropertyChangedForCortexSubscription;
            base.Dispose();
        }

        /// <summary>
        /// True when there is no instrument service or no cortex, and false only when the cortex
        /// reports the DSC25 model.
        /// </summary>
        public bool ShowReversingHeatCapacityCalData
        {
            get
            {
                if (InstrumentService == null)
                    return true;
                // With a null cortex the left side is null, which is not equal to DSC25, so the
                // result is true.
                return InstrumentService.Cortex?.Model != MercuryInstrumentModels.DSC25;
            }
        }

        /// <summary>
        /// Checks run in order and the first hit wins: DSC25 gives false, a multi-sample
        /// DSCInstrument gives false, a cortex that is not a DSCCortexNode (null included) gives
        /// false, then the heat-flow type decides.
        /// </summary>
        public bool ShowDirectHeatCapacityCalData
        {
            get
            {
                if (InstrumentService?.Cortex?.Model == MercuryInstrumentModels.DSC25)
                    return false;
                // Only applies when Model.Instrument is a DSCInstrument; other instrument objects
                // fall through to the cortex checks.
                if (Model?.Instrument is DSCInstrument instrument && instrument.IsMultiSample)
                    return false;

                if (!(InstrumentService?.Cortex is InstrumentMercuryDsc.Nodes.DSCCortexNode dscCortexNode))
                    return false;

                // UHF and HF hide the direct section; every other heat-flow type, such as X or AH,
                // shows it.
                switch (dscCortexNode.HeatFlowType)
                {
                    case MercuryHeatFlowType.UHF:
                    case MercuryHeatFlowType.HF:
                        return false;
                    default:
                        return true;
                }
            }
        }

        #region Properties
        
        // T1 calibration data holder.
        private ICalibrationSummaryBase _selectedT1CalData;
        /// <summary>
        /// Each selection setter below stores the value, raises its own change notice and then
        /// rebuilds Model.SelectedCalibrations, so any single change is reflected at once.
        /// </summary>
        public ICalibrationSummaryBase SelectedT1CalData
        {
            get => _selectedT1CalData;
            set
            {
                _selectedT1CalData = value;
                RaisePropertyChanged(nameof(SelectedT1CalData));
                UpdateSelectedCalibrations();
            }
        }

        // Tzero calibration data holder.
        private ICalibrationSummaryBase _selectedTzeroCalData;
        public ICalibrationSummaryBase SelectedTzeroCalData
        {
            get => _selectedTzeroCalData;
            set
            {
                _selectedTzeroCalData = value;
                RaisePropertyChanged(nameof(SelectedTzeroCalData));
                UpdateSelectedCalibrations();
            }
        }
        
        // K seletected cell calibration data holder.
        private ICalibrationSummaryBase _selectedKcellData;
        /// <summary>
        /// The heat-capacity lists are rebuilt before the combined selection, since a direct or
        /// reversing Cp entry is only offered when a cell-constant selection exists.
        /// </summary>
        public ICalibrationSummaryBase SelectedKcellData
        {
            get => _selectedKcellData;
            set
            {
                _selectedKcellData = value;
                RaisePropertyChanged(nameof(SelectedKcellData));
                UpdateHeatCpList();
                UpdateSelectedCalibrations();
            }
        }

        // Temperature selected calibration data holder.
        private ICalibrationSummaryBase _selectedTempCalData;
        /// <summary>
        /// As with the cell-constant setter, a temperature selection is required before any
        /// heat-capacity entry is listed, so those lists are rebuilt here too.
        /// </summary>
        public ICalibrationSummaryBase SelectedTempCalData
        {
            get => _selectedTempCalData;
            set
            {
                _selectedTempCalData = value;
                RaisePropertyChanged(nameof(SelectedTempCalData));
                UpdateHeatCpList();
                UpdateSelectedCalibrations();
            }
        }
        
        /// <summary>
        /// Gathers the seven selection slots in a fixed order (Tzero, T1, temperature, cell
        /// constant, direct Cp, reversing Cp, isothermal cell constant), skipping nulls. For
        /// example, with only T1 and temperature set, the model gets a two-item list: T1 then
        /// temperature.
        /// </summary>
        protected override void UpdateSelectedCalibrations()
        {
            var selectedCals = new List<ICalibrationSummaryBase>();

            if (SelectedTzeroCalData != null) selectedCals.Add(SelectedTzeroCalData);
            if (SelectedT1CalData != null) selectedCals.Add(SelectedT1CalData);
            if (SelectedTempCalData != null) selectedCals.Add(SelectedTempCalData);
            if (SelectedKcellData != null) selectedCals.Add(SelectedKcellData);
            if (SelectedDirectHeatCap != null) selectedCals.Add(SelectedDirectHeatCap);
            if (SelectedRevHeatCap != null) selectedCals.Add(SelectedRevHeatCap);
            if (SelectedIsothermalKcellData != null) selectedCals.Add(SelectedIsothermalKcellData);

            // A new list is assigned on every call instead of changing the old one, so the model
            // always receives a fresh reference.
            Model.SelectedCalibrations = selectedCals;

        }

        private ICalibrationSummaryBase _selectedDirectHeatCap;
        public ICalibrationSummaryBase SelectedDirectHeatCap
        {
            get => _selectedDirectHeatCap;
            set
            {
                _selectedDirectHeatCap = value;
                RaisePropertyChanged(nameof(SelectedDirectHeatCap));
                UpdateSelectedCalibrations();
            }
        }

        private ICalibrationSummaryBase _selectedRevHeatCap;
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
        /// The Available lists below feed the choices for each slot; each setter swaps in a whole
        /// list and raises its change notice.
        /// </summary>
        private List<ICalibrationSummaryBase> _availableKCellData;
        public List<ICalibrationSummaryBase> AvailableKCellData
        {
            get => _availableKCellData;
            set
            {
                _availableKCellData = value;
                RaisePropertyChanged(nameof(AvailableKCellData));
            }
        }

        private List<ICalibrationSummaryBase> _availableTempCalData;
        public List<ICalibrationSummaryBase> AvailableTempCalData
        {
            get => _availableTempCalData;
            set
            {
                _availableTempCalData = value;
                RaisePropertyChanged(nameof(AvailableTempCalData));
            }
        }

        private List<ICalibrationSummaryBase> _availableDirectCpData;
        public List<ICalibrationSummaryBase> AvailableDirectCpData
        {
            get => _availableDirectCpData;
            set
            {
                _availableDirectCpData = value;
                RaisePropertyChanged(nameof(AvailableDirectCpData));
            }
        }

        private List<ICalibrationSummaryBase> _availableRevHeatCpData;
        public List<ICalibrationSummaryBase> AvailableRevHeatCpData
        {
            get => _availableRevHeatCpData;
            set
            {
                _availableRevHeatCpData = value;
                RaisePropertyChanged(nameof(AvailableRevHeatCpData));
            }
        }

        // Isothermal KCell Calibration data holder.
        private ICalibrationSummaryBase _selectedIsothermalKcellData;
        /// <summary>
        /// Like the other setters, a change here rebuilds the combined selection; it has no effect
        /// on the heat-capacity lists.
        /// </summary>
        public ICalibrationSummaryBase SelectedIsothermalKcellData 
        {
            get => _selectedIsothermalKcellData;
            set
            {
                _selectedIsothermalKcellData = value;
                RaisePropertyChanged(nameof(SelectedIsothermalKcellData));
                UpdateSelectedCalibrations();
            }
        }

        // Available Isothermal KCell Calibration List holder.
        private List<ICalibrationSummaryBase> _availableIsothermalKCellData;
        public List<ICalibrationSummaryBase> AvailableIsothermalKCellData
        {
            get => _availableIsothermalKCellData;
            set
            {
                _availableIsothermalKCellData = value;
                RaisePropertyChanged(nameof(AvailableIsothermalKCellData));
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the cell-constant, temperature, isothermal cell-constant and both heat-capacity
        /// lists from Model.AllCalibrations. When that collection is null it returns early and the
        /// existing lists stay as they were.
        /// </summary>
        protected override void UpdateLists()
        {
            if (Model.AllCalibrations == null)
                return;

            // KCell list assembly
            List<ICalibrationSummaryBase> kCellList = new List<ICalibrationSummaryBase>();
            // Each entry's InstrumentResponse is cast to IMercuryCalibration to read its type, so
            // every entry in AllCalibrations is expected to carry such a response.
            foreach (var item in Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL))
            {
                // A multi-sample instrument lists every cell-constant calibration. Otherwise an
                // entry is kept when its TZERO dependency equals the GUID of the TZERO calibration
                // the cortex holds (and a Tzero is selected), or else when its T1 dependency
                // matches the cortex's T1 the same way. An entry with neither match is dropped.
                if (((DSCInstrument)Model.Instrument).IsMultiSample)
                {
                    kCellList.Add(item);
                }
                else
                {
                    // Check each dependency
                    if (item.Dependencies.ContainsKey(CalibrationTypes.TZERO) && SelectedTzeroCalData != null 
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TZERO) && ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TZERO]).GUID == item.Dependencies[CalibrationTypes.TZERO])
                    {
                        kCellList.Add(item);
                    }
                    else if (item.Dependencies.ContainsKey(CalibrationTypes.T1) && SelectedT1CalData != null 
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.T1) && ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.T1]).GUID == item.Dependencies[CalibrationTypes.T1])
                    {
                        kCellList.Add(item);
                    }
                }
            }
            AvailableKCellData = kCellList;
            
            // Temperature list assembly
            List<ICalibrationSummaryBase> tempList = new List<ICalibrationSummaryBase>();
            // Same rules as the cell-constant list: all entries on a multi-sample instrument,
            // otherwise a match on the cortex's TZERO or, failing that, T1 GUID.
            foreach (var item in Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.TEMPERATURE))
            {
                if (((DSCInstrument)Model.Instrument).IsMultiSample)
                {
                    tempList.Add(item);
                }
                else
                {
                    // Check each dependency
                    if (item.Dependencies.ContainsKey(CalibrationTypes.TZERO) && SelectedTzeroCalData != null 
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TZERO) && ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TZERO]).GUID == item.Dependencies[CalibrationTypes.TZERO])
                    {
                        tempList.Add(item);
                    }
                    else if (item.Dependencies.ContainsKey(CalibrationTypes.T1) && SelectedT1CalData != null 
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.T1) && ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.T1]).GUID == item.Dependencies[CalibrationTypes.T1])
                    {
                        tempList.Add(item);
                    }
                }
            }
            AvailableTempCalData = tempList;

            // isothermal KCell list assembly
            List<ICalibrationSummaryBase> isokCellList = new List<ICalibrationSummaryBase>();

            // Isothermal cell-constant entries are listed with no dependency filter.
            foreach (var item in Model.AllCalibrations.Where(item =>
                         ((IMercuryCalibration)item.InstrumentResponse).CalibrationType ==
                         CalibrationTypes.KCELL_ISOTHERMAL))
            {
                isokCellList.Add(item);
            }

            AvailableIsothermalKCellData = isokCellList;

            // CP list assembly
            UpdateHeatCpList();
        }
        
        /// <summary>
        /// Picks the starting selection for each slot. When the cortex holds a calibration of a
        /// type, the entry with that GUID is chosen; if none matches, the slot is left as it was.
        /// Otherwise it falls back to LastUnsetCal when ValidateLastUnsetCal accepts it for that
        /// type, or else to the first entry of that type. Order matters: setting temperature and
        /// cell constant reruns UpdateHeatCpList, so the Cp lists are current before their own
        /// fallback checks run.
        /// </summary>
        protected override void InitializeSelected() 
        {
            // Nothing is preselected while the cortex is offline.
            if (!InstrumentService.Cortex.IsOnline)
                return;

            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
                return;

            // Preselect T1 calibration
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.T1))
            {
                // Both conditions must hold: some T1 entry exists, and some entry carries the GUID
                // of the T1 calibration the cortex holds.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.T1)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.T1]).GUID) )
                {
                    var t1List = new List<ICalibrationSummaryBase>(
                        Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.T1));
                    SelectedT1CalData = t1List.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.T1]).GUID);
                }
            }
            else
            {
                // With no T1 on the cortex and no valid LastUnsetCal, FirstOrDefault gives null
                // when there are no T1 entries, which clears the slot.
                SelectedT1CalData = ValidateLastUnsetCal(CalibrationTypes.T1) ?
                    this.LastUnsetCal
                    : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.T1);
            }


            // Preselect T0 calibration
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TZERO))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TZERO)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TZERO]).GUID))
                {
                    var tzeroList = new List<ICalibrationSummaryBase>(
                        Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.TZERO));
                    SelectedTzeroCalData = tzeroList.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TZERO]).GUID);
                }
            }
            else 
            {
                SelectedTzeroCalData = ValidateLastUnsetCal(CalibrationTypes.TZERO) ?
                    this.LastUnsetCal
                    : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TZERO);
            }
            
            // Preselect Cell Constant calibration.
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.KCELL))
            {
                // Unlike T1 and Tzero, the GUID is searched only among the cell-constant entries;
                // when no entry matches, SelectedKcellData is left unchanged.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL))
                {
                    var kcellList = Model.AllCalibrations.Where(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL);
                    if (kcellList.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL]).GUID))
                        SelectedKcellData = kcellList.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL]).GUID);
                }
            }
            else
            {
                // An empty or missing cell-constant list clears the selection. Otherwise the
                // fallback is drawn from all cell-constant entries in AllCalibrations, not only
                // those in the filtered list.
                if (AvailableKCellData == null || AvailableKCellData.Count == 0)
                {
                    SelectedKcellData = null;
                }
                else
                {
                    SelectedKcellData = ValidateLastUnsetCal(CalibrationTypes.KCELL) ?
                    this.LastUnsetCal
                    : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL);
                }
            }
            
            // Preselect Temp calibration.
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TEMPERATURE))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TEMPERATURE)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TEMPERATURE]).GUID) )
                {
                    var tempList = new List<ICalibrationSummaryBase>(
                        Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.TEMPERATURE));
                    SelectedTempCalData = tempList.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TEMPERATURE]).GUID);
                }
            }
            else
            {
                // Same fallback rule as the cell constant: an empty temperature list clears the
                // slot, otherwise LastUnsetCal or the first temperature entry is used.
                if (AvailableTempCalData == null || AvailableTempCalData.Count == 0)
                {
                    SelectedTempCalData = null;
                }
                else
                {
                    SelectedTempCalData = ValidateLastUnsetCal(CalibrationTypes.TEMPERATURE) ?
                        this.LastUnsetCal
                        : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TEMPERATURE);
                }
            }

            // CP

            if (InstrumentService.Cortex?.Model == MercuryInstrumentModels.DSC25)
            {
                // DSC25 never gets a direct heat-capacity selection, which matches
                // ShowDirectHeatCapacityCalData being false for that model.
                SelectedDirectHeatCap = null;
            }
            else if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.DIRECT_CP))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DIRECT_CP)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.DIRECT_CP]).GUID) )
                    SelectedDirectHeatCap = Model.AllCalibrations.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.DIRECT_CP]).GUID) ;
            }
            else
            {
                // AvailableDirectCpData was just rebuilt by the temperature and cell-constant
                // setters above, so this count reflects those selections.
                if (AvailableDirectCpData == null || AvailableDirectCpData.Count == 0)
                {
                    SelectedDirectHeatCap = null;
                }
                else
                {
                    SelectedDirectHeatCap = ValidateLastUnsetCal(CalibrationTypes.DIRECT_CP) ?
                        this.LastUnsetCal
                        : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DIRECT_CP);
                }
            }

            // Isothermal Kcell
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.KCELL_ISOTHERMAL))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL_ISOTHERMAL)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL_ISOTHERMAL]).GUID))
                {
                    var isoKcellList = Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL_ISOTHERMAL);
                    if (isoKcellList.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL_ISOTHERMAL]).GUID))
                        SelectedIsothermalKcellData = isoKcellList.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL_ISOTHERMAL]).GUID);
                }
            }
            else
            {
                // Empty or missing isothermal list clears the slot; otherwise LastUnsetCal or the
                // first isothermal cell-constant entry is used.
                if (AvailableIsothermalKCellData == null || AvailableIsothermalKCellData.Count == 0)
                {
                    SelectedIsothermalKcellData = null;
                }
                else
                {
                    SelectedIsothermalKcellData = ValidateLastUnsetCal(CalibrationTypes.KCELL_ISOTHERMAL) ?
                        this.LastUnsetCal
                        : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.KCELL_ISOTHERMAL);
                }
            }

            // DSC25 clears the reversing heat-capacity slot and ends here. This is the last step,
            // so every other slot has already been set.
            if (InstrumentService.Cortex?.Model == MercuryInstrumentModels.DSC25)
            {
                SelectedRevHeatCap = null;
                return;
            }

            // The cortex's stored reversing Cp is picked by GUID across all of AllCalibrations.
            if (InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.REV_CP))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.REV_CP)
                    && Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.REV_CP]).GUID) )
                    SelectedRevHeatCap = Model.AllCalibrations.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.REV_CP]).GUID) ;
            }
            else
            {
                // Same fallback as the direct Cp slot, using the reversing list that
                // UpdateHeatCpList built.
                if (AvailableRevHeatCpData == null || AvailableRevHeatCpData.Count == 0)
                {
                    SelectedRevHeatCap = null;
                }
                else
                {
                    SelectedRevHeatCap = ValidateLastUnsetCal(CalibrationTypes.REV_CP) ?
                        this.LastUnsetCal
                        : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.REV_CP);
                }
            }
        }

        /// <summary>
        /// Applies a chosen calibration set: for each type and GUID pair in
        /// SelectedCalSet.Calibrations, the matching entry is put in that type's slot.
        /// </summary>
        protected override void UpdateSelectedCalSets()
        {
            // A null set leaves every current selection untouched.
            if (SelectedCalSet == null)
                return; // if we have a 0 calset selected, nothing else to do.

            // Each assignment goes through a setter, so Model.SelectedCalibrations is rebuilt once
            // for each pair handled.
            foreach (var cal in SelectedCalSet.Calibrations)
            {
                ICalibrationSummaryBase selectedCal = null;

                // An entry must match both GUID and type. When none does, selectedCal stays null
                // and the slot for that type is cleared.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value && ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key))
                {
                    selectedCal = Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value && ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key);
                }

                // Types not listed here are skipped, so their pairs change nothing.
                switch (cal.Key)
                {
                    case CalibrationTypes.T1:
                        SelectedT1CalData = selectedCal;
                        break;
                    case CalibrationTypes.TZERO:
                        SelectedTzeroCalData = selectedCal;
                        break;
                    case CalibrationTypes.TEMPERATURE:
                        SelectedTempCalData = selectedCal;
                        break;
                    case CalibrationTypes.KCELL:
                        SelectedKcellData = selectedCal;
                        break;
                    case CalibrationTypes.DIRECT_CP:
                        // On DSC25 both heat-capacity slots are always cleared, whatever the set
                        // holds.
                        SelectedDirectHeatCap = (InstrumentService.Cortex?.Model == MercuryInstrumentModels.DSC25) ? null : selectedCal;
                        break;
                    case CalibrationTypes.REV_CP:
                        SelectedRevHeatCap = (InstrumentService.Cortex?.Model == MercuryInstrumentModels.DSC25) ? null : selectedCal;
                        break;
                    // Send IsoKCell to the selectedcal
                    case CalibrationTypes.KCELL_ISOTHERMAL:
                        SelectedIsothermalKcellData= selectedCal;
                        break;
                      
                }
            }
        }

        /// <summary>
        /// updates the two heat capacity lists. 2 lists necessary as direct and rev turned out to be available in some, but not by both devices.
        /// </summary>
        private void UpdateHeatCpList()
        {
            // Fresh lists are assigned first, so on DSC25 (or with no matching entries) both lists
            // end up empty rather than keeping old entries.
            AvailableDirectCpData = new List<ICalibrationSummaryBase>();

            // With a null cortex the comparison is true and the loop runs; the cortex is then
            // dereferenced inside the condition.
            if (InstrumentService.Cortex?.Model != MercuryInstrumentModels.DSC25)
            {
                // Check each dependency
                foreach (var item in Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.DIRECT_CP))
                {
                    // An entry is offered only when temperature and cell-constant selections
                    // exist, the cortex holds both types, and the entry's TEMPERATURE and KCELL
                    // dependencies equal the GUIDs of those cortex calibrations. The Dependencies
                    // lookups use the indexer, so each such entry is expected to carry both keys.
                    if (SelectedTempCalData != null && SelectedKcellData != null
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TEMPERATURE)
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.KCELL)
                        && item.Dependencies[CalibrationTypes.TEMPERATURE] == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TEMPERATURE]).GUID
                        && item.Dependencies[CalibrationTypes.KCELL] == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL]).GUID
                        )
                    {
                        AvailableDirectCpData.Add(item);
                    }
                }
            }

            // The reversing list is built with the same rules as the direct list.
            AvailableRevHeatCpData = new List<ICalibrationSummaryBase>();

            if (InstrumentService.Cortex?.Model != MercuryInstrumentModels.DSC25)
            {
                // Check each dependency
                foreach (var item in Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.REV_CP))
                {
                    if (SelectedTempCalData != null && SelectedKcellData != null
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.TEMPERATURE)
                        && InstrumentService.Cortex.Calibrations.ContainsKey(CalibrationTypes.KCELL)
                        && item.Dependencies[CalibrationTypes.TEMPERATURE] == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.TEMPERATURE]).GUID
                        && item.Dependencies[CalibrationTypes.KCELL] == ((IMercuryCalibration)InstrumentService.Cortex.Calibrations[CalibrationTypes.KCELL]).GUID
                        )
                    {
                        AvailableRevHeatCpData.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Checks cell-constant calibrations before they are applied. When a check fails, an error
        /// is logged and the base is not called, so the calibration is not set; every other case
        /// goes straight to the base.
        /// </summary>
        protected override void OnSetCalibration(object arg)
        {
            // The check only runs on a single-sample instrument for a non-null argument whose
            // response is of type KCELL; multi-sample instruments skip it.
            if (!((DSCInstrument)Model.Instrument).IsMultiSample && arg != null && (arg as ICalibrationSummaryBase).InstrumentResponse != null
                && ((IMercuryCalibration)(arg as ICalibrationSummaryBase).InstrumentResponse).CalibrationType == CalibrationTypes.KCELL)
            {
                // Error if the calibration values are out of tolerance for the HF XF instruments.
                var response = (arg as ICalibrationSummaryBase).InstrumentResponse as InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetCellConstantCalibrationResponse;

                // With a cortex that is not a DSCCortexNode, node is null, status stays true and
                // the calibration passes through.
                var node = InstrumentService.Cortex as InstrumentMercuryDsc.Nodes.DSCCortexNode;
                // Starts as passing; each failed check below clears it and overwrites the message.
                bool status = true;
                string message = "";

                if (node != null)
                {
                    // Each heat-flow type reads its own value and validity flag: UHF uses KCellT1
                    // and T1valid, HF uses KCellT4 and T4valid, X and AH use KCellT4P and
                    // T4Pvalid.
                    switch (node.HeatFlowType)
                    {
                        case CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.UHF:
                            if (response != null)
                            {
                                // A value exactly equal to 1.0 fails with the OffsetCannotBeZero
                                // message. If the response is not a
                                // DSCCmdGetCellConstantCalibrationResponse, response is null and
                                // both checks are skipped.
                                if (response.KcellEntry.KCellT1.Equals(1.0f))
                                {
                                    message = string.Format(Resources.OffsetCannotBeZero, (Resources.CellConstant));
                                    status = false;
                                }
                            }
                            // Runs after the value check, so when both fail the out-of-range
                            // message wins. Example: HF with KCellT4 = 1.0 and T4valid false sets
                            // the OffsetCannotBeZero message, then replaces it with
                            // ValueIsOutOfRange.
                            if (response != null && !response.T1valid)
                            {
                                message = string.Format(Resources.ValueIsOutOfRange, (Resources.KCell));
                                status = false;
                            }
                            break;

                        case CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.HF:
                            if (response != null)
                            {
                                if (response.KcellEntry.KCellT4.Equals(1.0f))
                                {
                                    message = string.Format(Resources.OffsetCannotBeZero, (Resources.CellConstant));
                                    status = false;
                                }
                            }
                            if (response != null && !response.T4valid)
                            {
                                message = string.Format(Resources.ValueIsOutOfRange, (Resources.KCell));
                                status = false;
                            }
                            break;

                        // X and AH share the same check on KCellT4P and T4Pvalid.
                        case CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.X:
                        case CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.AH:
                            if (response != null)
                            {
                                if (response.KcellEntry.KCellT4P.Equals(1.0f))
                                {
                                    message = string.Format(Resources.OffsetCannotBeZero, (Resources.CellConstant));
                                    status = false;
                                }
                            }
                            if (response != null && !response.T4Pvalid)
                            {
                                message = string.Format(Resources.ValueIsOutOfRange, (Resources.KCell));
                                status = false;
                            }
                            break;

                        // Any other heat-flow type has no check, so the calibration passes.
                        default:
                            break;
                    }
                }

                if (!status)
                {
                    // Logs with code 2008 and stops before the base handler runs.
                    NotificationService.LogErrorMessage(2008, message, true, null);
                    return;
                }
            }

            // Reached when the check does not apply or all of its conditions pass.
            base.OnSetCalibration(arg);
        }
    }
}
