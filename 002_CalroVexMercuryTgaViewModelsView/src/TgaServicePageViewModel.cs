namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ICommand = System.Windows.Input.ICommand;

    using CalroVex.Common.MercuryDeviceSupport;
    using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
    using CalroVex.Common.PrismUtility;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Utils;
    using CalroVex.InstrumentMercuryTga.Nodes;
    using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands;
    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;

    /// <summary>
    /// Model gives the Cortex, PCU and Transducer nodes that calibration reads and writes go
    /// through. Most calibrations are held twice: an OnInstrument value that mirrors what a node
    /// returned, and a ToSet or ToSend object that the page edits and sends.
    /// </summary>
    public class TgaServicePageViewModel : ViewModel<IMercuryInstrument>, ITgaServicePageViewModel
    {
        private const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";
        private readonly ITGAASNode _tgaAutoNode = null;

        private readonly IApplicationService _applicationService;

        private IMercuryCalibrationBinaryReadableWritable _curieCalToSet;
        private IMercuryCalibrationBinaryReadableWritable _roomTemperature;
        private readonly INotificationService _notificationService;
        private readonly StrongDelegateCommand<object> _runTgaRestApiVerification;
        private readonly StrongDelegateCommand<object> _runTgaRestApiVerificationConfigurationOnly;
        private readonly StrongDelegateCommand<object> _openTgaRestApiVerificationReport;
        private readonly StrongDelegateCommand<object> _browseTgaRestApiVerificationProcedureFile;
        private readonly StrongDelegateCommand<object> _browseTgaRestApiVerificationSequenceFile;
        private MercuryResponse _panPunchCalibrationOnInstrument;
        private MercuryResponse _panPunchCalibrationToSend;
        private IMercuryCalibration _roomTemperatureOnInstrument;
        private string _instrumentSerialNumber;
        private IMercuryCalibrationBinaryReadableWritable _magnetCalToSend;
        private IMercuryCalibration _magnetCalOnInstrument;
        private IMercuryCalibration _dtaCalOnInstrument;
        private IMercuryCalibration _dtaCalToSet;

        /// <summary>
        /// Order matters here. The command fields must be assigned before the
        /// RefreshTgaRestApiVerificationAvailability call at the end, because that method calls
        /// RaiseCanExecuteChanged on them and would throw on a null field. Model is read
        /// throughout, so the base class must have it populated before this body runs.
        /// </summary>
        public TgaServicePageViewModel()
        {
            // The as cast leaves _tgaAutoNode null when the PCU node is some other type.
            this._tgaAutoNode = this.Model.PCU as ITGAASNode;
            this._applicationService = Resolve<IApplicationService>(); // this way it'll use whatever application service is set up

            this._notificationService = Resolve<INotificationService>();
            // ApplyCurieCalibration is gated on the Cortex being online, while
            // GetCurieCalibration's predicate always returns true.
            this.ApplyCurieCalibration = new StrongDelegateCommand<object>(this.OnApplyTempCal, this.CanApplyTempCal);
            this.GetCurieCalibration = new StrongDelegateCommand<object>(this.OnGetTempCal, this.CanGetTempCal);
            this.ApplyDtaCalibration = new StrongDelegateCommand<object>(this.OnApplyDta, this.CanApplyDta);
            this.GetDtaCalibration = new StrongDelegateCommand<object>(this.OnGetDta);
            this.AddCurieCalibrationRow = new StrongDelegateCommand<object>(this.OnAddRow);
            this.ApplyRoomTemp = new StrongDelegateCommand<object>(this.OnApplyRoomTemp, this.CanApplyRoomTemp);
            this.ApplyMagnetCal = new StrongDelegateCommand<object>(this.OnApplyMagnetCal);
            this.ApplyPanPunchCal = new StrongDelegateCommand<object>(this.OnApplyPanPunchCal);
            this.ResetFurnaceTime = new StrongDelegateCommand<object>(this.OnResetFurnaceTime);
            this.ViewLoaded = new StrongDelegateCommand<object>(this.OnViewLoaded);
            this.RefreshTime = new StrongDelegateCommand<object>(this.OnRefreshFurnaceTime);
            // Both verification commands share CanRunTgaRestApiVerification, so they become
            // available and unavailable together; they differ only in the configurationOnly flag
            // passed to RunTgaRestApiVerificationCore.
            this._runTgaRestApiVerification = new StrongDelegateCommand<object>(this.OnRunTgaRestApiVerification, this.CanRunTgaRestApiVerification);
            this._runTgaRestApiVerificationConfigurationOnly = new StrongDelegateCommand<object>(
                this.OnRunTgaRestApiVerificationConfigurationOnly,
                this.CanRunTgaRestApiVerification);
            this._openTgaRestApiVerificationReport = new StrongDelegateCommand<object>(this.OnOpenTgaRestApiVerificationReport, this.CanOpenTgaRestApiVerificationReport);
            this._browseTgaRestApiVerificationProcedureFile = new StrongDelegateCommand<object>(this.OnBrowseTgaRestApiVerificationProcedureFile);
            this._browseTgaRestApiVerificationSequenceFile = new StrongDelegateCommand<object>(this.OnBrowseTgaRestApiVerificationSequenceFile);
            // CurieCalOnInstrument has no backing field and asks the Cortex on every get, so
            // raising the change here makes a bound view fetch the current table.
            if (this.Model.Cortex.IsOnline)
            {
                this.RaisePropertyChanged("CurieCalOnInstrument");
            }

            // The editable Curie table starts as an empty response object; its rows come only from
            // OnAddRow.
            this.CurieCalToSet = new TGACmdGetTemperatureCalibrationResponse();

            // Instrument values are read only while the Cortex is online. The PCU and Transducer
            // reads are nested inside this check, so an offline Cortex leaves every OnInstrument
            // value null even if those nodes are online.
            if (this.Model.Cortex.IsOnline)
            {
                this.InstrumentSerialNumber = this.Model.Cortex.SerialNumber;
                this.RoomTemperatureOnInstrument = this.Model.Cortex.GetCalibration(CalibrationTypes.RoomTemperature);
                // The direct cast lets null through, but throws InvalidCastException if the node
                // returns a calibration of another type.
                var instrumentDtaCal = (TGACmdGetDtaCalibrationResponse)this.Model.Cortex.GetCalibration(CalibrationTypes.CalibrationTgaDta);
                if (instrumentDtaCal != null)
                {
                    // The clone keeps DtaCalOnInstrument a separate object from the one
                    // GetCalibration returned.
                    this.DtaCalOnInstrument = (TGACmdGetDtaCalibrationResponse)instrumentDtaCal.Clone();
                }
                if (this.Model.PCU.IsOnline)
                {
                    // This cast expects the PCU node to be a TGAPCUNode; any other type throws
                    // here.
                    this.PanPunchCalibrationOnInstrument = ((TGAPCUNode)this.Model.PCU).GetPanPunchCalibration();
                }
                if (this.Model.Transducer.IsOnline)
                {
                    this.MagnetCalOnInstrument = this.Model.Transducer.GetCalibration(CalibrationTypes.MagnetTemperature);
                }
            }

            // These defaults keep the to-send objects non-null when the instrument is offline. The
            // blocks below then replace them or fill them from the instrument values.
            this.RoomTemperature = new TGACmdGetRoomTemperatureResponse();
            this.MagnetCalToSend = new TGATransducerGetMagnetCalResponse();
            this.PanPunchCalibrationToSend = new TGAPCUGetPanPunchCalResponse();

            this.DtaCalToSet = new TGACmdGetDtaCalibrationResponse();

            // With no instrument value, a fresh object with Correct at zero is used. Otherwise
            // only Correct is copied from the instrument, and the other fields of the editable
            // object keep the values of a newly built response.
            if (this.RoomTemperatureOnInstrument == null)
            {
                this.RoomTemperature = new TGACmdGetRoomTemperatureResponse { Correct = 0.0f }; // de-default
            }
            else
            {
                ((TGACmdGetRoomTemperatureResponse)this.RoomTemperature).Correct = ((TGACmdGetRoomTemperatureResponse)this.RoomTemperatureOnInstrument).Correct;
            }

            // When a magnet calibration was read, only MagnetTemperatureAdcOffset and
            // MagnetTemperatureFactor are copied into the editable object.
            if (this.MagnetCalOnInstrument == null)
            {
                this.MagnetCalToSend = new TGATransducerGetMagnetCalResponse();
            }
            else
            {
                ((TGATransducerGetMagnetCalResponse)this.MagnetCalToSend).MagnetTemperatureAdcOffset = ((TGATransducerGetMagnetCalResponse)this.MagnetCalOnInstrument).MagnetTemperatureAdcOffset;
                ((TGATransducerGetMagnetCalResponse)this.MagnetCalToSend).MagnetTemperatureFactor = ((TGATransducerGetMagnetCalResponse)this.MagnetCalOnInstrument).MagnetTemperatureFactor;
            }

            // This assigns the same instance, not a copy. Until OnApplyPanPunchCal re-reads from
            // the PCU, both properties refer to one object, so edits to the to-send value also
            // appear in the on-instrument one.
            if (this.PanPunchCalibrationOnInstrument != null)
            {
                this.PanPunchCalibrationToSend = this.PanPunchCalibrationOnInstrument;
            }

            // Unlike pan punch, the editable DTA value is a clone, so edits never touch
            // DtaCalOnInstrument; with no instrument value a fresh object is used.
            if (this.DtaCalOnInstrument != null)
            {
                this.DtaCalToSet = (TGACmdGetDtaCalibrationResponse)((ICloneable)this.DtaCalOnInstrument).Clone();
            }
            else
            {
                this.DtaCalToSet = new TGACmdGetDtaCalibrationResponse();
            }

            // Each notification's work is moved onto a thread-pool task, so the node's event raise
            // returns without waiting for the commands sent below. Everything inside is skipped
            // until the Cortex reports NodeInitialized.
            this.Model.Cortex.PropertyChanged += (sender, args) =>
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        if (!this.Model.Cortex.NodeInitialized)
                        {
                            return;
                        }

                        // NodeInitialized appears in two conditions, so one initialization
                        // notification both refreshes the Curie display and re-reads the room
                        // temperature.
                        if (args.PropertyName == "Temperature" || args.PropertyName == "NodeInitialized")
                        {
                            this.RaisePropertyChanged("CurieCalOnInstrument");
                        }

                        // IsOnline feeds CanApplyTempCal and ProcedureRunStatus feeds
                        // CanApplyRoomTemp, so a change in either re-evaluates command
                        // availability.
                        if (args.PropertyName == "IsOnline")
                        {
                            this.AssertCanExecuteChanges();
                        }

                        if (args.PropertyName == "ProcedureRunStatus")
                        {
                            this.AssertCanExecuteChanges();
                        }

                        if (args.PropertyName == "RoomTemperature" || args.PropertyName == "NodeInitialized")
                        {
                            // Only a Success result replaces RoomTemperatureOnInstrument; on
                            // failure the previous value stays. The as cast yields null if the
                            // response is not an IMercuryCalibration.
                            var command = this.Model.SendCommand(new TGACmdGetRoomTemperatureCommand());
                            if (command.Result == InstrumentCommandResult.Success)
                            {
                                this.RoomTemperatureOnInstrument = command.Response as IMercuryCalibration;
                            }
                        }

                        if (args.PropertyName == "SerialNumber")
                        {
                            this.InstrumentSerialNumber = this.Model.Cortex.SerialNumber;
                        }
                    });
            };

            // Transducer changes are handled the same way but with no NodeInitialized gate. Each
            // MagnetTemperature change re-reads the magnet calibration, and only a Success result
            // replaces MagnetCalOnInstrument.
            this.Model.Transducer.PropertyChanged += (sender, args) =>
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == "MagnetTemperature")
                        {
                            var command = this.Model.SendCommand(new TGATransducerGetMagnetCalCommand());
                            if (command.Result == InstrumentCommandResult.Success)
                            {
                                this.MagnetCalOnInstrument = command.Response as IMercuryCalibration;
                            }
                        }
                    });
                };

            // Runs last so the status message and command availability reflect licensing, host and
            // script state from the start.
            RefreshTgaRestApiVerificationAvailability();
        }

        /// <summary>
        /// Called from the background tasks in the Cortex handler, so each command is handed to the
        /// helper together with the Dispatcher. Commands whose predicates are constant or absent
        /// are left out, since re-evaluating them changes nothing.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this.ApplyCurieCalibration, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this.ApplyRoomTemp, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this._runTgaRestApiVerification, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this._runTgaRestApiVerificationConfigurationOnly, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this._openTgaRestApiVerificationReport, this.Dispatcher);
        }

        private bool CanApplyTempCal(object arg)
        {
            return this.Model.Cortex.IsOnline;
        }

        /// <summary>
        /// Sends the edited Curie table with the node's SetCalibration, and both outcomes end in a
        /// message box.
        /// </summary>
        private void OnApplyTempCal(object obj)
        {
            this._notificationService.LogDebugButtonPressMessage("Apply Temp Cal button pressed from service page", false, null);

            var response = (TGACmdGetTemperatureCalibrationResponse)this.CurieCalToSet;
            // NumberOfPoints is recomputed from the table before each send; for example, three
            // rows added through OnAddRow give NumberOfPoints 3.
            response.NumberOfPoints = (uint)response.TemperatureTableList.Count;

            // A fresh GUID marks every send, including a repeat of the same table.
            response.GUID = Guid.NewGuid();

            if (this.Model.Cortex.SetCalibration(response))
            {
                TAMessageBox.Show("Successfully Applied Curie Cal", "Calibration Applied", MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Failed to apply Curie Cal", "Calibration Failed", MessageBoxIcon.Information, "Instrument set failed");
            }
        }

        /// <summary>
        /// Reads nothing itself. The view sees a new table only when CurieCalOnInstrument is
        /// re-read, and the Cortex handler triggers that on Temperature or NodeInitialized changes.
        /// </summary>
        private void OnGetTempCal(object obj)
        {
            this._notificationService.LogDebugButtonPressMessage("Get Temp Cal button pressed from service page", false, null);
            this.Model.Cortex.Init();
        }

        /// <summary>
        /// Appends a zeroed row and raises CurieCalToSet for the same object so bindings re-read
        /// the table. The cast throws if CurieCalToSet has been replaced by another implementation.
        /// </summary>
        private void OnAddRow(object arg)
        {
            TGATemperatureOffsetTable newRow = new TGATemperatureOffsetTable();
            newRow.Correct = 0;
            newRow.Measured = 0;

            ((TGACmdGetTemperatureCalibrationResponse)this.CurieCalToSet).TemperatureTableList.Add(newRow);
            this.RaisePropertyChanged("CurieCalToSet");
        }

        private void OnApplyRoomTemp(object arg)
        {
            this._notificationService.LogDebugButtonPressMessage("Apply Room Temperature button pressed from service page", false, null);

            // The as cast returns null when RoomTemperature holds another implementation, and the
            // check below turns that into a warning instead of an exception.
            var response = this.RoomTemperature as TGACmdGetRoomTemperatureResponse;

            if (response == null)
            {
                TAMessageBox.Show("Failed to Create the Room Temperature command from the Room Temp Interface", "Failed", MessageBoxIcon.Warning);
                return;
            }

            response.GUID = Guid.NewGuid();
            // VITAL that this gets set blank while we deal with hardware fire/not fire
            response.MeasuredLFATemperature = 0;

            // On success the sent response's string form is also logged, so the values that went
            // out can be checked later.
            if (this.Model.Cortex.SetCalibration(response))
            {
                TAMessageBox.Show("Successfully sent the RoomTemperature values to the instrument", "Success", MessageBoxIcon.Information);
                this._notificationService.LogDebugMessage("Room Temp sent to instrument: " + response, false, null);
            }
            else
            {
                TAMessageBox.Show("Failed to send the RoomTemperature to the instrument", "Failed", MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Applying is allowed only while the Cortex procedure run status is Idle; the Cortex
        /// handler re-evaluates this when ProcedureRunStatus changes.
        /// </summary>
        private bool CanApplyRoomTemp(object arg)
        {
            return this.Model.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle;
        }

        private bool CanGetTempCal(object obj)
        {
            return true;
        }

        /// <summary>
        /// A failure is only logged, with the second argument true, and success gives no feedback
        /// here. MagnetCalOnInstrument is updated only by the Transducer handler on a
        /// MagnetTemperature change.
        /// </summary>
        private void OnApplyMagnetCal(object obj)
        {
            if (!this.Model.Transducer.SetCalibration(this.MagnetCalToSend))
            {
                this._notificationService.LogDebugMessage(
                    "Failed to Send the calibration to the instrument.  Check logs for more info.",
                    true);
            }
        }

        /// <summary>
        /// Wraps the to-send response in a set command sent through Model.
        /// </summary>
        private void OnApplyPanPunchCal(object obj)
        {
            var result = this.Model.SendCommand(new TGAPCUSetPanPunchCalCommand(this.PanPunchCalibrationToSend));

            // On Success the displayed value is re-read from the PCU, which also ends the sharing
            // of one instance between the two properties that the constructor can set up. On
            // failure the result code is logged.
            if (result.Result == InstrumentCommandResult.Success)
            {
                this.PanPunchCalibrationOnInstrument = ((TGAPCUNode)this.Model.PCU).GetPanPunchCalibration();
            }
            else
            {
                this._notificationService.LogDebugMessage("Failed to send the Pan Punch calibration to the instrument: " + result.Result, true);
            }
        }

        /// <summary>
        /// This and the furnace-hours handlers below cast the Transducer to ITGATransducer and
        /// throw if it is another type.
        /// </summary>
        private void OnResetFurnaceTime(object obj)
        {
            ((ITGATransducer)this.Model.Transducer).ResetFurnaceLifespan();
        }

        /// <summary>
        /// Loading the view refreshes furnace hours and re-runs the availability check, which picks
        /// up licensing or host changes made since construction.
        /// </summary>
        private void OnViewLoaded(object obj)
        {
            ((ITGATransducer)this.Model.Transducer).RefreshFurnaceHours();
            this.RefreshTgaRestApiVerificationAvailability();
        }

        private void OnRefreshFurnaceTime(object obj)
        {
            ((ITGATransducer)this.Model.Transducer).RefreshFurnaceHours();
        }

        /// <summary>
        /// Sends the edited DTA baseline and then reads it back from the instrument.
        /// </summary>
        private void OnApplyDta(object obj)
        {
            this._notificationService.LogDebugButtonPressMessage("Apply DTA Baseline Cal button pressed from service page", false, null);

            var response = this.DtaCalToSet as TGACmdGetDtaCalibrationResponse;

            if (response == null)
            {
                TAMessageBox.Show("Failed to Create the DTA Baseline command from the DTA Interface", "Failed", MessageBoxIcon.Warning);
                return;
            }

            // The GUID is set on the edited object before the clone below is made, so the node
            // receives an object that carries the new GUID while the bound DtaCalToSet stays a
            // separate instance.
            response.GUID = Guid.NewGuid();

            if (this.Model.Cortex.SetCalibration((TGACmdGetDtaCalibrationResponse)((TGACmdGetDtaCalibrationResponse)this.DtaCalToSet).Clone()))
            {
                TAMessageBox.Show("Successfully sent the DTA values to the instrument", "Success", MessageBoxIcon.Information);
                this._notificationService.LogDebugMessage("DTA Baseline sent to instrument: " + response, false, null);
            }
            else
            {
                TAMessageBox.Show("Failed to send the DTA Baseline to the instrument", "Failed", MessageBoxIcon.Warning);
            }

            // Runs after either outcome, so DtaCalOnInstrument reflects what the instrument
            // reports after the attempt.
            this.OnGetDta(null);
        }

        private bool CanApplyDta(object arg)
        {
            return true;
        }

        private void OnGetDta(object obj)
        {
            this._notificationService.LogDebugButtonPressMessage("Get DTA Cal button pressed from service page", false, null);
            this.Model.Cortex.Init();
            // Init reloads the calibrations before the read. A node that returns no DTA
            // calibration leaves DtaCalOnInstrument null.
            this.DtaCalOnInstrument = (TGACmdGetDtaCalibrationResponse)((TGACmdGetDtaCalibrationResponse)this.Model.Cortex.GetCalibration(CalibrationTypes.CalibrationTgaDta))?.Clone();
        }

        #region Properties
        public ICommand ViewLoaded { get; protected set; }
        public ICommand ViewUnloaded { get; protected set; }

        /// <summary>
        /// Has no backing field: each get asks the Cortex, so the view shows whatever it fetched at
        /// the last change notification.
        /// </summary>
        public IMercuryCalibration CurieCalOnInstrument
        {
            get
            {
                return this.Model.Cortex.GetCalibration(CalibrationTypes.Temperature);
            }
        }

        /// <summary>
        /// The setter raises the change even when the same object is assigned again.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable CurieCalToSet
        {
            get
            {
                return this._curieCalToSet;
            }
            set
            {
                this._curieCalToSet = value;
                this.RaisePropertyChanged("CurieCalToSet");
            }
        }

        public ICommand ApplyCurieCalibration
        {
            get;
            set;
        }

        public ICommand GetCurieCalibration
        {
            get;
            set;
        }

        public ICommand AddCurieCalibrationRow
        {
            get;
            set;
        }

        public ICommand ApplyPanPunchCal
        {
            get;
            set;
        }

        public ICommand ResetFurnaceTime
        {
            get;
            set;
        }

        public ICommand RefreshTime
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the editable room temperature that OnApplyRoomTemp sends. Only Correct is seeded
        /// from the instrument.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable RoomTemperature
        {
            get
            {
                return this._roomTemperature;
            }
            set
            {
                this._roomTemperature = value;
                this.RaisePropertyChanged("RoomTemperature");
            }
        }

        /// <summary>
        /// Set in the constructor and by the Cortex handler after a successful re-read, the latter
        /// from a background task.
        /// </summary>
        public IMercuryCalibration RoomTemperatureOnInstrument 
        {
            get
            {
                return this._roomTemperatureOnInstrument;
            }
            set
            {
                this._roomTemperatureOnInstrument = value;
                this.RaisePropertyChanged("RoomTemperatureOnInstrument");
            }
        }

        /// <summary>
        /// Holds the editable magnet calibration that OnApplyMagnetCal passes to the Transducer.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable MagnetCalToSend
        {
            get
            {
                return this._magnetCalToSend;
            }
            set
            {
                this._magnetCalToSend = value;
                this.RaisePropertyChanged("MagnetCalToSend");
            }
        }

        /// <summary>
        /// Replaced by the Transducer handler after a successful re-read, from a background task.
        /// </summary>
        public IMercuryCalibration MagnetCalOnInstrument
        {
            get
            {
                return this._magnetCalOnInstrument;
            }
            set
            {
                this._magnetCalOnInstrument = value;
                this.RaisePropertyChanged("MagnetCalOnInstrument");
            }
        }

        /// <summary>
        /// The private setter means only the constructor and OnApplyPanPunchCal change this value.
        /// </summary>
        public MercuryResponse PanPunchCalibrationOnInstrument 
        {
            get
            {
                return this._panPunchCalibrationOnInstrument;
            }
            private set
            {
                this._panPunchCalibrationOnInstrument = value;
                this.RaisePropertyChanged("PanPunchCalibrationOnInstrument");
            }
        }

        public MercuryResponse PanPunchCalibrationToSend
        {
            get
            {
                return this._panPunchCalibrationToSend;
            }
            set
            {
                this._panPunchCalibrationToSend = value;
                this.RaisePropertyChanged("PanPunchCalibrationToSend");
            }
        }

        /// <summary>
        /// Written only by the constructor and OnGetDta; OnGetDta can set it to null.
        /// </summary>
        public IMercuryCalibration DtaCalOnInstrument
        {
            get
            {
                return this._dtaCalOnInstrument;
            }
            private set
            {
                this._dtaCalOnInstrument = value;
                this.RaisePropertyChanged("DtaCalOnInstrument");
            }
        }

        /// <summary>
        /// The editable DTA baseline. OnApplyDta sends a clone of it, not the object itself.
        /// </summary>
        public IMercuryCalibration DtaCalToSet
        {
            get
            {
                return this._dtaCalToSet;
            }
            set
            {
                this._dtaCalToSet = value;
                this.RaisePropertyChanged("DtaCalToSet");
            }
        }

        public ICommand ApplyDtaCalibration
        {
            get;
            set;
        }

        public ICommand GetDtaCalibration
        {
            get;
            set;
        }

        public ICommand ApplyMagnetCal
        {
            get;
            set;
        }

        public ICommand ApplyRoomTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Set from the Cortex in the constructor and again whenever the Cortex raises a
        /// SerialNumber change.
        /// </summary>
        public string InstrumentSerialNumber 
        {
            get
            {
                return this._instrumentSerialNumber;
            }
            set
            {
                this._instrumentSerialNumber = value;
                this.RaisePropertyChanged("InstrumentSerialNumber");
            }
        }

        /// <summary>
        /// These fields start as empty strings and the setters below coerce null to an empty
        /// string, so readers of these properties never get null.
        /// </summary>
        private string _tgaRestApiVerificationInstrumentUrl = "";
        private string _tgaRestApiVerificationStatusMessage = "";
        private string _tgaRestApiVerificationLastReportPath = "";
        private string _tgaRestApiVerificationProcedureFilePath = "";
        private string _tgaRestApiVerificationSequenceFilePath = "";

        /// <summary>
        /// Exposes the readonly field, so bindings get the same instance that
        /// RaiseCanExecuteChanged is called on.
        /// </summary>
        public ICommand RunTgaRestApiVerification { get { return this._runTgaRestApiVerification; } }

        public ICommand RunTgaRestApiVerificationConfigurationOnly { get { return this._runTgaRestApiVerificationConfigurationOnly; } }

        public ICommand OpenTgaRestApiVerificationReport { get { return this._openTgaRestApiVerificationReport; } }

        /// <summary>
        /// Written only by RefreshTgaRestApiVerificationAvailability; an empty value means no
        /// verification run is possible.
        /// </summary>
        public string TgaRestApiVerificationInstrumentUrl
        {
            get
            {
                return this._tgaRestApiVerificationInstrumentUrl;
            }
            private set
            {
                // The early return skips the notification when the value is unchanged.
                if (this._tgaRestApiVerificationInstrumentUrl == value)
                {
                    return;
                }

                this._tgaRestApiVerificationInstrumentUrl = value ?? "";
                this.RaisePropertyChanged("TgaRestApiVerificationInstrumentUrl");
            }
        }

        public string TgaRestApiVerificationStatusMessage
        {
            get
            {
                return this._tgaRestApiVerificationStatusMessage;
            }
            private set
            {
                if (this._tgaRestApiVerificationStatusMessage == value)
                {
                    return;
                }

                this._tgaRestApiVerificationStatusMessage = value ?? "";
                this.RaisePropertyChanged("TgaRestApiVerificationStatusMessage");
            }
        }

        /// <summary>
        /// Recorded only when a run completes or times out. Opening the report also requires the
        /// file to exist.
        /// </summary>
        public string TgaRestApiVerificationLastReportPath
        {
            get
            {
                return this._tgaRestApiVerificationLastReportPath;
            }
            private set
            {
                if (this._tgaRestApiVerificationLastReportPath == value)
                {
                    return;
                }

                this._tgaRestApiVerificationLastReportPath = value ?? "";
                this.RaisePropertyChanged("TgaRestApiVerificationLastReportPath");
            }
        }

        /// <summary>
        /// Public so binding and the browse command can set it. Each change re-runs the
        /// availability check, so the path note in the status message matches the current path.
        /// </summary>
        public string TgaRestApiVerificationProcedureFilePath
        {
            get
            {
                return this._tgaRestApiVerificationProcedureFilePath;
            }
            set
            {
                if (this._tgaRestApiVerificationProcedureFilePath == value)
                {
                    return;
                }

                this._tgaRestApiVerificationProcedureFilePath = value ?? "";
                this.RaisePropertyChanged("TgaRestApiVerificationProcedureFilePath");
                this.RefreshTgaRestApiVerificationAvailability();
            }
        }

        /// <summary>
        /// Behaves like the procedure path: a change re-runs the availability check to refresh the
        /// sequence note.
        /// </summary>
        public string TgaRestApiVerificationSequenceFilePath
        {
            get
            {
                return this._tgaRestApiVerificationSequenceFilePath;
            }
            
            set
            {
                if (this._tgaRestApiVerificationSequenceFilePath == value)
                {
                    return;
                }

                this._tgaRestApiVerificationSequenceFilePath = value ?? "";
                this.RaisePropertyChanged("TgaRestApiVerificationSequenceFilePath");
                this.RefreshTgaRestApiVerificationAvailability();
            }
        }

        public ICommand BrowseTgaRestApiVerificationProcedureFile { get { return this._browseTgaRestApiVerificationProcedureFile; } }

        public ICommand BrowseTgaRestApiVerificationSequenceFile { get { return this._browseTgaRestApiVerificationSequenceFile; } }
        #endregion

        #region rest api verification
        /// <summary>
        /// Checks run in a fixed order: option key, license for the connection, a host that
        /// supports verification, a base URL from that host, and finally the script file. The first
        /// check that fails sets the status message and returns. The three dependent commands are
        /// re-evaluated on every exit path.
        /// </summary>
        public void RefreshTgaRestApiVerificationAvailability()
        {
            // Cleared first so that any early return leaves the URL empty, which on its own makes
            // CanRunTgaRestApiVerification false.
            this.TgaRestApiVerificationInstrumentUrl = "";

            // The bit is passed unchanged to IsOptionKeysEnabled.
            const long restApiHttpServerOptionBit = 0x200000000;
            // The option check applies only when the app implements IKeyedOptionsApp and is
            // skipped otherwise; the license check below follows the same rule.
            var keyed = MainApp.App as IKeyedOptionsApp;
            if (keyed != null && !keyed.IsOptionKeysEnabled(restApiHttpServerOptionBit))
            {
                this.TgaRestApiVerificationStatusMessage =
                    "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
                this._runTgaRestApiVerification.RaiseCanExecuteChanged();
                this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            var licenseContext = MainApp.App as IRestApiLicenseContext;
            if (licenseContext != null && !licenseContext.IsRestApiHttpListenerPermitted())
            {
                this.TgaRestApiVerificationStatusMessage =
                    "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
                this._runTgaRestApiVerification.RaiseCanExecuteChanged();
                this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // Unlike the two checks above, a missing host interface stops the process here:
            // without it there is no way to get a URL.
            var host = MainApp.App as ITgaRestApiVerificationHost;
            if (host == null)
            {
                this.TgaRestApiVerificationStatusMessage = "This application host does not support REST API verification.";
                this._runTgaRestApiVerification.RaiseCanExecuteChanged();
                this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            string url, msg;
            // On failure the host's own message becomes the status message unchanged.
            if (!host.TryGetTgaInstrumentRestVerificationBaseUrl(out url, out msg))
            {
                this.TgaRestApiVerificationStatusMessage = msg;
                this._runTgaRestApiVerification.RaiseCanExecuteChanged();
                this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // The URL is set before the script check, so it is shown even when the script is
            // missing; CanRunTgaRestApiVerification still fails on its own file check.
            this.TgaRestApiVerificationInstrumentUrl = url;
            if (!File.Exists(GetTgaRestApiVerificationScriptPath()))
            {
                this.TgaRestApiVerificationStatusMessage =
                    "Verification script was not found next to TRIOS " +
                    "(expected RestApiVerification\\Tga\\run_tga_rest_validation_report.py).";
            }
            else
            {
                // The ready message joins the two mode descriptions with notes from the helper on
                // the optional procedure and sequence paths.
                this.TgaRestApiVerificationStatusMessage =
                    "Ready. “Configuration only” runs list/validate/add/remove without furnace, gas, autosampler, or experiment start. " +
                    "“Full verification” adds furnace, gas, autosampler, pre-weigh, and control/start|stop. " +
                    RestApiVerificationUiHelper.DescribeProcedurePathNote(
                        this.TgaRestApiVerificationProcedureFilePath,
                        "Optional procedure file") + " " +
                    RestApiVerificationUiHelper.DescribeSequencePathNote(
                        this.TgaRestApiVerificationSequenceFilePath) + " " +
                    "Save the HTML report when prompted.";
            }

            this._runTgaRestApiVerification.RaiseCanExecuteChanged();
            this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
            this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The script is located relative to the application base directory, as
        /// &lt;base&gt;\RestApiVerification\Tga\run_tga_rest_validation_report.py.
        /// </summary>
        private static string GetTgaRestApiVerificationScriptPath()
        {
            return System.IO.Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "RestApiVerification",
                "Tga",
                "run_tga_rest_validation_report.py");
        }

        /// <summary>
        /// Evaluated afresh each time. If the script is removed, the commands become unavailable at
        /// the next re-evaluation even without a refresh.
        /// </summary>
        private bool CanRunTgaRestApiVerification(object a)
        {
            if (string.IsNullOrWhiteSpace(this.TgaRestApiVerificationInstrumentUrl))
            {
                return false;
            }

            return File.Exists(GetTgaRestApiVerificationScriptPath());
        }

        /// <summary>
        /// Needs both a recorded path and an existing file. A timed-out run records the path even
        /// if no file was written, and the command then stays unavailable.
        /// </summary>
        private bool CanOpenTgaRestApiVerificationReport(object a)
        {
            return !string.IsNullOrWhiteSpace(this.TgaRestApiVerificationLastReportPath)
                   && File.Exists(this.TgaRestApiVerificationLastReportPath);
        }

        /// <summary>
        /// No owner window is passed. Only a confirmed, non-blank selection replaces the path, and
        /// assigning it re-runs the availability check through the setter.
        /// </summary>
        private void OnBrowseTgaRestApiVerificationProcedureFile(object a)
        {
            string selected;
            if (TryBrowseRestVerificationProcedureFile(
                owner: null,
                currentPath: this.TgaRestApiVerificationProcedureFilePath,
                selectedPath: out selected))
            {
                this.TgaRestApiVerificationProcedureFilePath = selected;
            }
        }

        /// <summary>
        /// Mirrors the procedure browse, but for the sequence path.
        /// </summary>
        private void OnBrowseTgaRestApiVerificationSequenceFile(object a)
        {
            string selected;
            if (TryBrowseRestVerificationSequenceFile(
                owner: null,
                currentPath: this.TgaRestApiVerificationSequenceFilePath,
                selectedPath: out selected))
            {
                this.TgaRestApiVerificationSequenceFilePath = selected;
            }
        }

        private void OnOpenTgaRestApiVerificationReport(object a)
        {
            try
            {
                // With UseShellExecute the report opens in the application associated with its
                // file type. Start can return null, hence the conditional Dispose, which releases
                // only the Process object and leaves the opened application running.
                Process.Start(new ProcessStartInfo
                {
                    FileName = this.TgaRestApiVerificationLastReportPath,
                    UseShellExecute = true
                })?.Dispose();
            }
            catch (Exception ex)
            {
                TAMessageBox.Show("Could not open the report: " + ex.Message, "REST API verification", MessageBoxIcon.Error);
            }
        }

        private void OnRunTgaRestApiVerification(object a)
        {
            this.RunTgaRestApiVerificationCore(false);
        }

        private void OnRunTgaRestApiVerificationConfigurationOnly(object a)
        {
            this.RunTgaRestApiVerificationCore(true);
        }

        /// <summary>
        /// Shared by both verification commands; configurationOnly changes only the default report
        /// name, the dialog title and the mode flag passed to the script's environment.
        /// </summary>
        private void RunTgaRestApiVerificationCore(bool configurationOnly)
        {
            // Refreshes first so the check below uses current state, not the result of the last
            // view load. When the check fails, the status message it left explains why.
            this.RefreshTgaRestApiVerificationAvailability();
            if (!this.CanRunTgaRestApiVerification(null))
            {
                TAMessageBox.Show(this.TgaRestApiVerificationStatusMessage, "REST API verification", MessageBoxIcon.Information);
                return;
            }

            var script = GetTgaRestApiVerificationScriptPath();
            // Cancelling the save dialog returns before any process is started.
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = "HTML report (*.html)|*.html|All files (*.*)|*.*";
                dlg.FileName = configurationOnly
                    ? "tga_rest_queue_verification_report.html"
                    : "tga_rest_full_verification_report.html";
                dlg.Title = configurationOnly
                    ? "Save TGA REST queue-only verification report"
                    : "Save TGA REST full verification report";
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var reportPath = dlg.FileName;
                // The script's folder is the working directory, so a script at
                // <base>\RestApiVerification\Tga\run_tga_rest_validation_report.py runs in
                // <base>\RestApiVerification\Tga. The base directory is used only if
                // GetDirectoryName returns null.
                var workDir = Path.GetDirectoryName(script) ?? AppDomain.CurrentDomain.BaseDirectory;
                Process proc = null;

                // Launch candidates are tried in order, and the first one that yields a non-null
                // Process ends the loop.
                foreach (var psi in TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(
                    script,
                    reportPath,
                    workDir))
                {
                    var psiCapture = psi;
                    // psiCapture is the same object as psi, so the environment applied here is on
                    // the ProcessStartInfo started below. It carries the base URL, the mode flag
                    // and both optional paths, and lists the variable names that may supply a
                    // sequence path.
                    RestApiVerificationUiHelper.ApplyLaunchEnvironment(psiCapture, new RestApiVerificationLaunchOptions
                    {
                        InstrumentBaseUrlVariable = "TRIOS_TGA_BASE_URL",
                        InstrumentBaseUrl = this.TgaRestApiVerificationInstrumentUrl,
                        ConfigurationOnly = configurationOnly,
                        ProcedurePathVariable = "TRIOS_TGA_PROCEDURE_PATH",
                        ProcedurePath = this.TgaRestApiVerificationProcedureFilePath,
                        SequencePathVariable = "TRIOS_TGA_SEQUENCE_PATH",
                        SequencePath = this.TgaRestApiVerificationSequenceFilePath,
                        SequencePathFallbackVariables = new[]
                        {
                            "TRIOS_TGA_SEQUENCE_PATH",
                            "TRIOS_DSC_SEQUENCE_PATH"
                        }
                    });
                    // An exception or a null return from one candidate moves on to the next, so a
                    // failing candidate never ends the search early.
                    try
                    {
                        proc = Process.Start(psi);
                        if (proc != null)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        proc = null;
                    }
                }

                // Reached when every candidate failed or none was offered; the message names the
                // ways to make a suitable Python available.
                if (proc == null)
                {
                    TAMessageBox.Show(
                        "Could not start the verification script (no Python launch succeeded). " +
                        "Install Python 3.12.x, ensure PATH includes python312.exe or the py launcher, or set " +
                        "environment variable TRIOS_PYTHON312_EXE to your python.exe before starting TRIOS.",
                        "REST API verification",
                        MessageBoxIcon.Warning);
                    return;
                }

                // The runner gets a ten-minute limit, the label TGA, a delegate that posts its
                // actions to the Dispatcher with BeginInvoke, and a completion callback.
                try
                {
                    RestApiVerificationProcessRunner.StartWaitAndNotify(
                        proc,
                        TimeSpan.FromMinutes(10),
                        "TGA",
                        a =>
                        {
                            this.Dispatcher.BeginInvoke(a);
                        },
                        (timedOut, exitCode) =>
                        {
                            // On timeout the report path is still recorded, so the open command
                            // becomes available if a file exists. Otherwise the status is built
                            // from the exit code, and the icon is Information only for exit code
                            // 0.
                            try
                            {
                                if (timedOut)
                                {
                                    this.TgaRestApiVerificationStatusMessage = "Verification timed out after 10 minutes.";
                                    this.TgaRestApiVerificationLastReportPath = reportPath;
                                    TAMessageBox.Show(this.TgaRestApiVerificationStatusMessage, "REST API verification", MessageBoxIcon.Warning);
                                    return;
                                }

                                this.TgaRestApiVerificationLastReportPath = reportPath;
                                this.TgaRestApiVerificationStatusMessage =
                                    RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);
                                TAMessageBox.Show(
                                    this.TgaRestApiVerificationStatusMessage,
                                    "REST API verification",
                                    exitCode == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                            }
                            catch (Exception exFinish)
                            {
                                this.TgaRestApiVerificationStatusMessage = "Error running verification: " + exFinish.Message;
                                TAMessageBox.Show(this.TgaRestApiVerificationStatusMessage, "REST API verification", MessageBoxIcon.Error);
                            }
                            finally
                            {
                                // Runs on every outcome so the open-report command reflects the
                                // newly recorded path.
                                this.RaiseTgaRestApiVerificationCanExecuteChanged();
                            }
                        });
                }
                catch (Exception ex)
                {
                    // Covers a failure while handing the process to the runner; the commands are
                    // re-evaluated here because the completion callback will not run.
                    this.TgaRestApiVerificationStatusMessage = "Error starting verification: " + ex.Message;
                    TAMessageBox.Show(this.TgaRestApiVerificationStatusMessage, "REST API verification", MessageBoxIcon.Error);
                    this.RaiseTgaRestApiVerificationCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Raises directly on the three commands, without the Dispatcher helper that
        /// AssertCanExecuteChanges uses.
        /// </summary>
        private void RaiseTgaRestApiVerificationCanExecuteChanged()
        {
            this._runTgaRestApiVerification.RaiseCanExecuteChanged();
            this._runTgaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
            this._openTgaRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// With a current path, the dialog opens in that path's directory, if it still exists, with
        /// the file name preselected. Otherwise it starts in an application subfolder of the common
        /// application data folder when that folder exists.
        /// </summary>
        private static bool TryBrowseRestVerificationProcedureFile(IWin32Window owner, string currentPath, out string selectedPath)
        {
            selectedPath = null;
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "TRIOS procedure (*.tprc)|*.tprc|JSON experiment (*.json)|*.json|All files (*.*)|*.*";
                dlg.Title = "Select procedure file for REST API verification";
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    var dir = Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    {
                        dlg.InitialDirectory = dir;
                    }

                    dlg.FileName = Path.GetFileName(currentPath);
                }
                else
                {
                    var mercury = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    var triosProcedures = Path.Combine(mercury, "CalroVex", "TRIOS");
                    if (Directory.Exists(triosProcedures))
                    {
                        dlg.InitialDirectory = triosProcedures;
                    }
                }

                if (dlg.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }

                selectedPath = dlg.FileName;
                // A confirmed dialog with a blank file name still returns false.
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }

        /// <summary>
        /// Works like the procedure browse but filters for sequence files and defaults to the
        /// user's documents folder.
        /// </summary>
        private static bool TryBrowseRestVerificationSequenceFile(IWin32Window owner, string currentPath, out string selectedPath)
        {
            selectedPath = null;
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "TRIOS sequence (*.tseq)|*.tseq|All files (*.*)|*.*";
                dlg.Title = "Select sequence file for REST API verification";
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    var dir = Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    {
                        dlg.InitialDirectory = dir;
                    }

                    dlg.FileName = Path.GetFileName(currentPath);
                }
                else
                {
                    var docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (Directory.Exists(docs))
                    {
                        dlg.InitialDirectory = docs;
                    }
                }

                if (dlg.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }

                selectedPath = dlg.FileName;
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }

        #endregion
    }
}
