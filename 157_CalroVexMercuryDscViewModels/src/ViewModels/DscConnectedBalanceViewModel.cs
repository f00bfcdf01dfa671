/*
 * Keeps a list of sample rows for weighing on a connected balance, runs the weighing of incomplete
 * rows through a measure view model, and sends complete rows to the design queue. In multi-sample
 * mode the rows go to a grouping dialog instead. The constructor reads the instrument's heat flow
 * type and connection state to decide which inputs are required, creates the measure view model,
 * hooks its events and the app-closing event, and then restores rows saved earlier. Each row is
 * subscribed for deletion and completion events, so command availability is refreshed whenever the
 * rows change. When the application closes, the rows are written to an XML file named after the
 * instrument serial number.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Prism.Regions;
using Prism.Services.Dialogs;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Support;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DscConnectedBalanceViewModel : ViewModel<ITestService>, IDscConnectedBalanceViewModel
    {
        private bool _isPanMassRequired;
        private bool _isInMeasureMode;
        private bool _isPanNumberRequired;
        private bool _isReferencePanRequired;
        private bool _isInX3Mode;
        private DscConnectedBalanceRowViewModel _selectedRow;

        public ObservableCollection<DscConnectedBalanceRowViewModel> ConnectedBalanceRows { get; set; }

        public IDialogService DialogService { get; }
        public ICommand SendToDesignViewCommand { get; set; }
        public ICommand AddSampleToWeighCommand { get; set; }
        public ICommand StartMeasureCommand { get; set; }
        public ICommand DeleteAllRowsCommand { get; set; }
        public bool IsPanMassRequired
        {
            get { return _isPanMassRequired; }
            set { SetProperty(ref _isPanMassRequired, value); }
        }
        public bool IsInMeasureMode
        {
            get { return _isInMeasureMode; }
            set { SetProperty(ref _isInMeasureMode, value); }
        }
        public bool IsPanNumberRequired
        {
            get { return _isPanNumberRequired; }
            set { SetProperty(ref _isPanNumberRequired, value); }
        }
        public bool IsReferencePanRequired
        {
            get { return _isReferencePanRequired; }
            set { SetProperty(ref _isReferencePanRequired, value); }
        }
        public bool IsInX3Mode
        {
            get { return _isInX3Mode; }
            set { SetProperty(ref _isInX3Mode, value); }
        }
        public DscConnectedBalanceMeasureViewModel MeasureViewModel { get; set; }
        /// <summary>
        /// The setter clears IsSelected on the previous row before storing the new one and then
        /// sets it on the new row, so this property marks at most one row as selected. Assigning
        /// null only clears the mark.
        /// </summary>
        public DscConnectedBalanceRowViewModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                if (_selectedRow != null)
                {
                    _selectedRow.IsSelected = false;
                }
                SetProperty(ref _selectedRow, value);
                if (_selectedRow != null)
                {
                    _selectedRow.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The order matters: commands must exist before rows are loaded, because adding a row
        /// refreshes them. MeasureViewModel must also be created before Subscribe attaches to its
        /// events.
        /// </summary>
        public DscConnectedBalanceViewModel(IDialogService dialogService)
        {
            DialogService = dialogService;
            var dscInstrument = Model.InstrumentService as DSCInstrument;
            // Multi-sample mode is on only when the instrument service is a DSCInstrument whose
            // IsMultiSample is true. Any other service type gives false.
            IsInX3Mode = dscInstrument != null && dscInstrument.IsMultiSample;
            ConnectedBalanceRows = new ObservableCollection<DscConnectedBalanceRowViewModel>();

            SetupCommands();

            MercuryHeatFlowType heatFlowType = ((IDSCCortexNode)Model.InstrumentService.Cortex).HeatFlowType;
            // Standard pan, crucible XXL and baseline-plus need neither pan mass nor a reference
            // pan. Crucible, other pans and unknown need pan mass, and they need a reference pan
            // only while connected. Any other heat flow value throws, so a new enum member must be
            // placed in one of these groups.
            if (heatFlowType == MercuryHeatFlowType.TzeroStandardPan ||
                heatFlowType == MercuryHeatFlowType.TzeroCrucibleXxl ||
                heatFlowType == MercuryHeatFlowType.BaselinePlusHeatFlow)
            {
                IsPanMassRequired = false;
                IsReferencePanRequired = false;
            }
            else if (heatFlowType == MercuryHeatFlowType.TzeroCrucible ||
                    heatFlowType == MercuryHeatFlowType.TzeroOtherPans ||
                    heatFlowType == MercuryHeatFlowType.Unknown)
            {
                IsPanMassRequired = true;
                IsReferencePanRequired = Model.InstrumentService.IsConnected;
            }
            else
            {
                throw new Exception("Unknown heat flow type " + heatFlowType.ToString());
            }

            IsPanNumberRequired = true;
            // While disconnected the autosampler is treated as available. While connected it
            // counts only if AutoSampler is non-null and reports IsAvailable, so a null
            // autosampler gives false.
            bool autoSamplerAvailable = Model.InstrumentService.IsConnected ?
                Model.InstrumentService.AutoSampler?.IsAvailable == true :
                true;
            IsPanNumberRequired = autoSamplerAvailable;
            
            // The first argument is false for standard pan and crucible XXL and true for every
            // other heat flow type accepted above.
            MeasureViewModel = new DscConnectedBalanceMeasureViewModel(heatFlowType != MercuryHeatFlowType.TzeroStandardPan && heatFlowType != MercuryHeatFlowType.TzeroCrucibleXxl, autoSamplerAvailable);

            Subscribe();
            UpdateAllCommands();
            LoadRowData();
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method take effect only in builds
        /// that define DEBUG, where it turns on all four input flags.
        /// </summary>
        [Conditional("DEBUG")]
        private void SetupDebugStatesWhenIsDebugBuild()
        {
            IsReferencePanRequired = true;
            IsInX3Mode = true;
            IsPanNumberRequired = true;
            IsPanMassRequired = true;
        }

        private void SetupCommands()
        {
            SendToDesignViewCommand = new StrongDelegateCommand<object>(OnSendToDesignView, CanSendToDesignView);
            AddSampleToWeighCommand = new StrongDelegateCommand<object>(OnAddSampleToWeighCommand);
            StartMeasureCommand = new StrongDelegateCommand<object>(OnStartMeasuring, CanStartMeasuring);
            DeleteAllRowsCommand = new StrongDelegateCommand<object>(OnDeleteAllRows, CanDeleteAllRows);
        }

        /// <summary>
        /// Delete All is enabled only outside measure mode and only when at least one row exists.
        /// </summary>
        private bool CanDeleteAllRows(object arg)
        {
            if (!IsInMeasureMode && ConnectedBalanceRows.Count > 0)
            {
                return true;
            }
            return false;
        }

        private void OnDeleteAllRows(object obj)
        {
            // Each row is unsubscribed before the clear, so removed rows no longer call back into
            // this view model.
            foreach (DscConnectedBalanceRowViewModel connectedBalanceRow in ConnectedBalanceRows)
            {
                UnSubscribeFromRowEvents(connectedBalanceRow);
            }
            ConnectedBalanceRows.Clear();
            UpdateAllCommands();
        }

        /// <summary>
        /// Returns true as soon as one row is incomplete, and false for an empty list. It ignores
        /// IsInMeasureMode, so the same command stays usable for stopping while incomplete rows
        /// remain.
        /// </summary>
        private bool CanStartMeasuring(object arg)
        {
            foreach (DscConnectedBalanceRowViewModel connectedBalanceRow in ConnectedBalanceRows)
            {
                if (!connectedBalanceRow.IsRowComplete)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sending is enabled only when at least one row is complete. For example, three rows with
        /// one complete enables it, and no complete rows disables it.
        /// </summary>
        private bool CanSendToDesignView(object arg)
        {
            bool canSend = false;
            if (ConnectedBalanceRows.Count > 0)
            {
                int count = ConnectedBalanceRows.Where(x => x.IsRowComplete).Count();
                if (count > 0)
                {
                    canSend = true;
                }
            }
            return canSend;
        }

        /// <summary>
        /// The command toggles. Stopping leaves IsInMeasureMode unchanged here, because that flag
        /// is cleared in OnRowMeasuringCompleted.
        /// </summary>
        private void OnStartMeasuring(object t)
        {
            if (IsInMeasureMode)
            {
                MeasureViewModel.StopWeighing();
                UpdateAllCommands();
            }
            else
            {
                IsInMeasureMode = true;
                // Only incomplete rows are handed over, as a separate list, so later changes to
                // ConnectedBalanceRows do not change the set being weighed.
                MeasureViewModel.StartWeighing(ConnectedBalanceRows.Where(x => !x.IsRowComplete).ToList());
            }
        }

        private void OnAddSampleToWeighCommand(object obj)
        {
            DscConnectedBalanceRowViewModel lastRow = ConnectedBalanceRows.LastOrDefault();
            // The pan number follows the last row in the list and wraps past PanNumberMax. An
            // empty list gives 1, a last pan of 7 gives 8, and with a maximum of 8 a last pan of 8
            // gives 9, which wraps to 1.
            int panNumber = (lastRow == null ? 1 : lastRow.PanNumber + 1);
            if (panNumber > Model.PanNumberMax)
            {
                panNumber = 1;
            }
            // The new row's id is one more than the highest existing id, so it stays unique after
            // a deletion.
            int rowId = ConnectedBalanceRows.Count == 0 ? 0 : ConnectedBalanceRows.Max(x => x.RowId) + 1;
            var rowVm = new DscConnectedBalanceRowViewModel(rowId, Model.InstrumentService.PanTypesList, panNumber);
            AddRowItemViewModel(rowVm);
        }

        /// <summary>
        /// Both newly added and restored rows pass through here. Each gets a read-only sample name
        /// and pan type, is subscribed and becomes the selected row. Delete All is refreshed here
        /// because the row count changed.
        /// </summary>
        private void AddRowItemViewModel(DscConnectedBalanceRowViewModel vm)
        {
            vm.IsSampleNameReadOnly = true;
            vm.IsPanTypeReadOnly = true;
            SubscribeToRowEvents(vm);
            ConnectedBalanceRows.Add(vm);
            SelectedRow = vm;
            UpdateStartMeasureCommand();
            UpdateDeleteAllRowsCommand();
            UpdateSendToDesignViewCommand();
        }

        /// <summary>
        /// A change in completion affects only start and send. Delete All depends only on the row
        /// count and measure mode.
        /// </summary>
        private void OnRowCompleteChanged(object sender, bool e)
        {
            UpdateStartMeasureCommand();
            UpdateSendToDesignViewCommand();
        }

        /// <summary>
        /// Like Delete All, single-row removal refreshes the commands here.
        /// </summary>
        private void OnRowDeletionRequested(object sender, int e)
        {
            // A sender that is not a row view model is ignored.
            DscConnectedBalanceRowViewModel rowVm = sender as DscConnectedBalanceRowViewModel;
            if (rowVm != null)
            {
                UnSubscribeFromRowEvents(rowVm);
                ConnectedBalanceRows.Remove(rowVm);
                UpdateAllCommands();
            }
        }

        private void SubscribeToRowEvents(DscConnectedBalanceRowViewModel rowVm)
        {
            rowVm.RowDeletionRequested += OnRowDeletionRequested;
            rowVm.RowCompleteChanged += OnRowCompleteChanged;
        }

        private void UnSubscribeFromRowEvents(DscConnectedBalanceRowViewModel rowVm)
        {
            rowVm.RowDeletionRequested -= OnRowDeletionRequested;
            rowVm.RowCompleteChanged -= OnRowCompleteChanged;
        }

        private void OnSendToDesignView(object obj)
        {
            if (IsInX3Mode)
            {
                HandleX3ModeSendToDesignView();
            }
            else
            {
                HandleNonX3ModeSendToDesignView();
            }
        }

        private void HandleX3ModeSendToDesignView()
        {
            // The complete rows are passed as a list under the "rows" key to the dialog registered
            // as "DscX3GroupingDialog".
            var dialogParameters = new DialogParameters
            {
                { "rows", ConnectedBalanceRows.Where(x => x.IsRowComplete).ToList() }
            };
            if (dialogParameters.Count > 0)
            {
                DialogService.ShowDialog("DscX3GroupingDialog", dialogParameters, OnGroupingDialogClosed);
            }
        }

        private void OnGroupingDialogClosed(IDialogResult result)
        {

        }
        
        /// <summary>
        /// For each complete row, a reference-pan row copies its pan type and masses onto the tray
        /// pan with the same number and puts it on the reference sensor. If no tray pan matches,
        /// that row has no effect. Every other row becomes a new test.
        /// </summary>
        private void HandleNonX3ModeSendToDesignView()
        {
            foreach (DscConnectedBalanceRowViewModel row in ConnectedBalanceRows.Where(x => x.IsRowComplete))
            {
                if (row.IsReferencePan)
                {
                    var refPan = Model.Tray.FirstOrDefault(x => x.PanNumber == row.PanNumber);
                    if (refPan != null)
                    {
                        refPan.PanType = row.SelectedPanType.PanType;
                        refPan.PanMass.DoubleValue = row.PanMass;
                        refPan.SampleMass.DoubleValue = row.SampleMass;
                        refPan.SensorPosition = MercurySensorLocation.ReferenceSensor;
                    }
                }
                else
                {
                    // Each non-reference row becomes a not-started SsiStandard test carrying the
                    // row's sample name, pan number and masses. A matching tray pan, if one
                    // exists, is placed on the test sensor.
                    DscTest test = (DscTest)Model.CreateTest(MercuryTestStatus.NotStarted);
                    test.TestType = MercuryProcedureType.SsiStandard;
                    test.Status = MercuryTestStatus.NotStarted;
                    test.SampleName = row.SampleName;
                    test.SamplePanNumber = row.PanNumber;
                    test.SamplePan.PanMass.DoubleValue = row.PanMass;
                    test.SamplePan.SampleMass.DoubleValue = row.SampleMass;
                    var pan = Model.Tray.FirstOrDefault(x => x.PanNumber == row.PanNumber);
                    if (pan != null)
                    {
                        pan.SensorPosition = MercurySensorLocation.TestSensor;
                    }
                    Model.Add(test);
                }
            }
            // The tray is saved once after all rows are processed, and the design queue is shown
            // even if no row was complete.
            Model.TriosPluginDelegate.SaveTray(Model.Tray);
            Model.ApplicationService.DisplayDesignQueue();
        }

        private void Subscribe()
        {
            MeasureViewModel.RowMeasuringStarted += OnRowMeasuringStarted;
            MeasureViewModel.RowMeasuringCompleted += OnRowMeasuringCompleted;
            App.ApplicationClosing += OnAppClosing;
        }

        /// <summary>
        /// Measuring has ended, so the view leaves measure mode, clears the selection and refreshes
        /// all three commands, since both the mode and row completion may have changed.
        /// </summary>
        private void OnRowMeasuringCompleted(object sender, System.EventArgs e)
        {
            IsInMeasureMode = false;
            SelectedRow = null;
            UpdateAllCommands();
        }

        /// <summary>
        /// Selects the row whose RowId matches the event value. If no row matches, the selection is
        /// cleared.
        /// </summary>
        private void OnRowMeasuringStarted(object sender, int e)
        {
            SelectedRow = ConnectedBalanceRows.FirstOrDefault(x => x.RowId == e);
        }

        private void RaiseCanExecuteChanged<T>(StrongDelegateCommand<T> command)
        {
            // BeginInvoke queues the refresh on the UI dispatcher, so this can be called from any
            // thread, and CanExecute is queried again after the current call finishes. A null
            // command is skipped.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => command?.RaiseCanExecuteChanged()));
        }

        private void UpdateStartMeasureCommand()
        {
            // The cast relies on the property still holding the StrongDelegateCommand<object> that
            // SetupCommands assigned. Any other command type put through the public setter throws
            // InvalidCastException.
            RaiseCanExecuteChanged((StrongDelegateCommand<object>) StartMeasureCommand);
        }

        private void UpdateSendToDesignViewCommand()
        {
            RaiseCanExecuteChanged((StrongDelegateCommand<object>) SendToDesignViewCommand);
        }

        private void UpdateDeleteAllRowsCommand()
        {
            RaiseCanExecuteChanged((StrongDelegateCommand<object>) DeleteAllRowsCommand);
        }

        private void UpdateAllCommands()
        {
            UpdateStartMeasureCommand();
            UpdateSendToDesignViewCommand();
            UpdateDeleteAllRowsCommand();
        }

        private void OnAppClosing(object sender, System.EventArgs e)
        {
            SaveRowData();
        }

        private void SaveRowData()
        {
            // A row with no selected pan type is saved with the instrument's default pan type.
            // Every row is saved, complete or not.
            var rowsToSave = ConnectedBalanceRows.Select(rowVm => new DscConnectedBalanceRowModel(rowVm.RowId,
                rowVm.PanNumber,
                rowVm.IsReferencePan,
                rowVm.SelectedPanType != null ? rowVm.SelectedPanType.PanType : Model.InstrumentService.GetDefaultPanType().PanType,
                rowVm.SampleName,
                rowVm.SampleMass,
                rowVm.PanMass,
                rowVm.IsRowComplete,
                rowVm.RowMeasureState)).ToList();
            XmlSerializerSupport.Serialize(GetPersistentDataFilePath(), new DscConnectedBalancePersistentDataModel(rowsToSave));
        }

        private void LoadRowData()
        {
            // If the file cannot be read into the persistent model, the list starts empty.
            // Restored rows keep their saved RowId, so the next added row continues after the
            // highest saved id.
            if (XmlSerializerSupport.TryDeserialize<DscConnectedBalancePersistentDataModel>(GetPersistentDataFilePath(), out var previousRows))
            {
                foreach (DscConnectedBalanceRowModel dscConnectedBalanceRow in previousRows.Rows)
                {
                    var rowVm = new DscConnectedBalanceRowViewModel(dscConnectedBalanceRow.RowId, Model.InstrumentService.PanTypesList, dscConnectedBalanceRow.PanNumber,
                        dscConnectedBalanceRow.IsReferencePan, dscConnectedBalanceRow.PanType, dscConnectedBalanceRow.SampleName, dscConnectedBalanceRow.SampleMass,
                        dscConnectedBalanceRow.PanMass, dscConnectedBalanceRow.IsRowComplete, dscConnectedBalanceRow.RowMeasureState);
                    AddRowItemViewModel(rowVm);
                }
            }
        }

        private string GetPersistentDataFilePath()
        {
            var userSettingsPath = Model.ApplicationService.UserSettingsPath;
            var serialNumber = Model.InstrumentService.SerialNumber;
            // The file lives in the user settings folder and is keyed by serial number, so each
            // instrument has its own rows. For serial S1 the name is "S1_EasyMass.xml".
            return System.IO.Path.Combine(userSettingsPath, $"{serialNumber}_EasyMass.xml");
        }
    }
}
