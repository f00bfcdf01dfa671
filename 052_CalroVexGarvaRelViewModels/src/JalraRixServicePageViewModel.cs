/*
 * Backs a service page for editing and applying a Curie temperature calibration and a
 * room-temperature correction. The constructor resolves services, builds commands, seeds
 * CurieCalToSet with an empty response, and seeds RoomTemperature's Correct from the instrument's
 * current room-temperature calibration, or 0. Cortex property changes are handled in a started
 * task once the node is initialized: they refresh the Curie display, command state and serial
 * number, and re-read the room temperature. The apply handlers stamp a new GUID, send the data
 * with SetCalibration and show a message box for the result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using TGACmdGetRoomTemperatureResponse = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGACmdGetRoomTemperatureResponse;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.GarvaRel.ViewModels
{
    public class JalraRixServicePageViewModel : ViewModel<IMercuryInstrument>, IRuboTgaServicePageViewModel
    {
        #region Private Fields
        private readonly IApplicationService _applicationService;
        /// <summary>
        /// The editable Curie calibration: OnAddRow appends rows to it and OnApplyTempCal sends it.
        /// </summary>
        private IMercuryCalibrationBinaryReadableWritable _curieCalToSet;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// The editable room-temperature values that OnApplyRoomTemp sends.
        /// </summary>
        private IMercuryCalibrationBinaryReadableWritable _roomTemperature; 
        /// <summary>
        /// The room-temperature calibration last read from the instrument.
        /// </summary>
        private IMercuryCalibration _roomTemperatureOnInstrument;
        private string _instrumentSerialNumber;
        #endregion

        #region Constructor

        public JalraRixServicePageViewModel() : base()
        {
            _applicationService = Resolve<IApplicationService>();
            _notificationService = Resolve<INotificationService>();
            ApplyCurieCalibration = new StrongDelegateCommand<object>(OnApplyTempCal, CanApplyTempCal);
            GetCurieCalibration = new StrongDelegateCommand<object>(OnGetTempCal, CanGetTempCal);
            AddCurieCalibrationRow = new StrongDelegateCommand<object>(OnAddRow);
            ResetFurnaceTime = new StrongDelegateCommand<object>(OnResetFurnaceTime);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
            RefreshTime = new StrongDelegateCommand<object>(OnRefreshFurnaceTime);
            ApplyRoomTemp = new StrongDelegateCommand<object>(OnApplyRoomTemp, CanApplyRoomTemp);

            // Raising this prompts bindings to re-read CurieCalOnInstrument, which queries the
            // cortex on every get.
            if (Model.Cortex.IsOnline)
            {
                RaisePropertyChanged("CurieCalOnInstrument");
            }
            // This must be the concrete response type, because OnApplyTempCal and OnAddRow cast
            // CurieCalToSet to it.
            CurieCalToSet = new CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse();

            // The serial number and room-temperature calibration are read only when online.
            // Offline, RoomTemperatureOnInstrument stays null and Correct starts at 0.
            if (Model.Cortex.IsOnline)
            {
                InstrumentSerialNumber = Model.Cortex.SerialNumber;
                var result = Model.Cortex.GetCalibration(CalibrationTypes.RoomTemperature);
                RoomTemperatureOnInstrument = result as IMercuryCalibration;
            }
            RoomTemperature = new TGACmdGetRoomTemperatureResponse();
            
            // When a calibration was read, its Correct is copied into the editable object. The
            // cast requires the instrument's value to be a TGACmdGetRoomTemperatureResponse.
            if (RoomTemperatureOnInstrument == null)
                RoomTemperature = new TGACmdGetRoomTemperatureResponse() {Correct = 0 };
            else
                (RoomTemperature as TGACmdGetRoomTemperatureResponse).Correct = (RoomTemperatureOnInstrument as TGACmdGetRoomTemperatureResponse).Correct;

            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                // Each notification is handled in a task started with Task.Factory.StartNew, so
                // the handler returns without waiting for the room-temperature SendCommand round
                // trip.
                Task.Factory.StartNew(() =>
                {
                    // Every notification is ignored while the node is not initialized, including a
                    // NodeInitialized change to false.
                    if (!Model.Cortex.NodeInitialized)
                        return;

                    if (args.PropertyName == "Temperature" || args.PropertyName == "NodeInitialized")
                    {
                        RaisePropertyChanged("CurieCalOnInstrument");
                    }

                    if (args.PropertyName == "IsOnline")
                    {
                        // Both ApplyCurieCalibration and ApplyRoomTemp are re-evaluated here.
                        AssertCanExecuteChanges();
                    }

                    if (args.PropertyName == "ProcedureRunStatus")
                    {
                        AssertCanExecuteChanges();
                    }

                    // Keeps the displayed serial number in step with the cortex after
                    // construction.
                    if (args.PropertyName == "SerialNumber")
                    {
                        InstrumentSerialNumber = Model.Cortex.SerialNumber;
                    }

                    if (args.PropertyName == "RoomTemperature" || args.PropertyName == "NodeInitialized")
                    {
                        // A fresh read is made on RoomTemperature or NodeInitialized changes.
                        // RoomTemperatureOnInstrument is replaced only on Success and keeps its
                        // previous value otherwise. The editable RoomTemperature is not touched
                        // here.
                        var result = Model.SendCommand(new TGACmdGetRoomTemperatureCommand());
                        if (result.Result == InstrumentCommandResult.Success)
                        {
                            RoomTemperatureOnInstrument = result.Response as IMercuryCalibration;
                        }
                    }
                });
                
            };
                }
        /// <summary>
        /// Only the two apply commands have predicates that can change. The get command always
        /// returns true and the others have no predicate.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ApplyCurieCalibration, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ApplyRoomTemp, this.Dispatcher);
        }
        #endregion



        #region Methods
        private bool CanApplyTempCal(object arg)
        {
            // Applying the Curie calibration is allowed only while the cortex is online.
            return Model.Cortex.IsOnline;               
        }

        private void OnApplyTempCal(object obj)
        {

            _notificationService.LogDebugButtonPressMessage("Apply Temp Cal button pressed from service page");
            var curieCal = (CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse)CurieCalToSet;
            // NumberOfPoints is set from the row count just before sending, so the header matches
            // the table. For example, three added rows give 3.
            curieCal.NumberOfPoints = (uint)curieCal.TemperatureTableList.Count;
            curieCal.GUID = Guid.NewGuid(); //new guid so the calibration status triggers on the instrument
            // SetCalibration returns a bool, and the outcome is reported to the user in a message
            // box.
            var result = Model.Cortex.SetCalibration(curieCal);
            if (result)
                TAMessageBox.Show("Successfully Applied Curie Cal", "Calibration Applied", MessageBoxIcon.Information);
            else
                TAMessageBox.Show("Failed to apply Curie Cal", "Calibration Failed", MessageBoxIcon.Information, "Instrument set failed");



        }

    

        private void OnGetTempCal(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Get Temp Cal button pressed from service page");
            // Re-initializes the cortex. The displayed calibration comes from
            // CurieCalOnInstrument, which the handler above refreshes on Temperature or
            // NodeInitialized changes.
            Model.Cortex.Init();
        }

        private void OnAddRow(object arg)
        {
            // Each new row starts with Correct 0. Raising CurieCalToSet makes bindings re-read the
            // object after the list is modified in place.
            var row = new JalraRixTemperatureOffsetTable();
            row.Correct = 0.0f;
            (CurieCalToSet as CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse).TemperatureTableList.Add(row);
            RaisePropertyChanged("CurieCalToSet");
        }

        private bool CanGetTempCal(object obj)
        {
            return true;
        }

        private void OnResetFurnaceTime(object obj)
        {
        }

        private void OnViewLoaded(object obj)
        {
        }

        private void OnRefreshFurnaceTime(object obj)
        {
        }

        private void OnApplyRoomTemp(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Room Temperature button pressed from service page");

            // The as-cast gives null if RoomTemperature holds another type. In that case the user
            // is warned and nothing is sent.
            TGACmdGetRoomTemperatureResponse rt = RoomTemperature as TGACmdGetRoomTemperatureResponse;
            if (rt == null)
            {
                TAMessageBox.Show("Failed to Create the Room Temperature command from the Room Temp Interface", "Failed", MessageBoxIcon.Warning);
                return;
            }
            rt.GUID = Guid.NewGuid();
            var signalStatus = (MercuryRealTimeSignalsStatus)Model.Cortex.RealTimeSignalsStatus;
            // Measured is taken from entry 18 of the current real-time signal list at the moment
            // of applying.
            rt.Measured = signalStatus.SignalList[18];
            // TimeApplied is stamped with local time.
            rt.TimeApplied = DateTime.Now;
            var result = Model.Cortex.SetCalibration(rt);
            if (result)
                TAMessageBox.Show("Successfully sent the RoomTemperature values to the instrument", "Success", MessageBoxIcon.Information);
            else
                TAMessageBox.Show("Failed to send the RoomTemperature to the instrument", "Failed", MessageBoxIcon.Warning);
        }

        private bool CanApplyRoomTemp(object arg)
        {
            // Allowed only while no procedure is running. It is re-evaluated on ProcedureRunStatus
            // and IsOnline changes.
            return Model.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.MERCURY_PROCEDURE_NO_RUN;
        }

        #endregion

        #region Commands
        public ICommand ViewLoaded { get; protected set; }
        public ICommand ViewUnloaded { get; protected set; }
        public IMercuryCalibrationBinaryReadableWritable RoomTemperature
        {
            get { return _roomTemperature; }
            set { _roomTemperature = value; RaisePropertyChanged(nameof(RoomTemperature)); }
        }
        public IMercuryCalibration RoomTemperatureOnInstrument
        {
            get { return _roomTemperatureOnInstrument; }
            // The setter raises change notification on every assignment, even when the value is
            // the same.
            set { _roomTemperatureOnInstrument = value; RaisePropertyChanged(nameof(RoomTemperatureOnInstrument)); }
        }
        public ICommand ApplyRoomTemp { get; set; }
        // Parts CommandBindings
        public IMercuryCalibration CurieCalOnInstrument
        {
            get
            {
                // There is no backing field, so each read goes to the cortex for its current
                // temperature calibration.
                var result = Model.Cortex.GetCalibration(CalibrationTypes.Temperature);
                return result;
            }
        }
        public IMercuryCalibrationBinaryReadableWritable CurieCalToSet
        {
            get { return _curieCalToSet; }
            set { _curieCalToSet = value; RaisePropertyChanged(nameof(CurieCalToSet)); }
        }
        public ICommand ApplyCurieCalibration { get; set; }
        public ICommand GetCurieCalibration { get; set; }
        public ICommand AddCurieCalibrationRow { get; set; }
        public ICommand ResetFurnaceTime { get; set; }
        public ICommand RefreshTime { get; set; }

        public string InstrumentSerialNumber
        {
            get { return _instrumentSerialNumber; }
            set { _instrumentSerialNumber = value; RaisePropertyChanged("InstrumentSerialNumber"); }
        }

        public IApplicationService ApplicationService => _applicationService;
        #endregion
    }
}
