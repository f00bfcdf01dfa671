/*
 * Backs the SA service page: it binds calibration, force-table and pump-maintenance controls to
 * the instrument's FEP, autosampler, HCB and GDM nodes and sends user actions to them. The
 * constructor takes typed node references from Model, wires each command to a private handler,
 * picks the initial temperature mode, reads the magnet calibration and the applied temperature
 * calibration, and subscribes to PropertyChanged on four nodes. Node state changes come back
 * through those handlers, which map calibration states to status strings, show result dialogs and
 * replace the force table. The checkbox setters write each node's TestMethod before the start
 * commands run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.MercurySaViewModels.ViewModels
{
    /// <summary>
    /// Every handler runs on a node reference or on Model, so the nodes must exist on Model before
    /// construction; the constructor touches all four.
    /// </summary>
    public class SaServicePageViewModel : ViewModel<IMercuryInstrument>, ISaServicePageViewModel
    {
        #region Instance variables
        /// <summary>
        /// Resolved once in the constructor through the base class and kept for the page's life.
        /// </summary>
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// Used only by the GDM handler, to log the mass-flow calibration result next to the
        /// dialog.
        /// </summary>
        private readonly INotificationService _notificationService;
        /// <summary>
        /// These four node fields are filled by explicit casts in the constructor. A node of
        /// another runtime type makes the cast throw InvalidCastException, and construction stops
        /// there.
        /// </summary>
        private IMercurySAAFep _fepNode;
        private ISAASNode _asNode;
        private IMercurySAHumidity _hcbNode;
        private IMercurySaGdm _gdmNode;
        /// <summary>
        /// These status strings hold their starting text until the matching node handler maps a
        /// state change onto them.
        /// </summary>
        private string _tempCalStatus = "Idle";
        private string _tempApplied = Resources.NotApplied;
        private string _massCalStatus = "Idle";

        /// <summary>
        /// StartTempCalValidity
        /// </summary>
        private bool _startTempCalValidity = true;

        /// <summary>
        /// StartMassCalValidity status
        /// </summary>
        private bool _startMassCalValidity = true;

        /// <summary>
        /// Setter and getter for Force Calibration
        /// </summary>
        private IMercuryCalibration _forceCalibration;

        /// <summary>
        /// The constructor sets this to a new, empty response object. No other code shown here
        /// writes it again.
        /// </summary>
        public IMercuryCalibration ForceCalibration
        {
            get { return _forceCalibration; }
            set
            {
                _forceCalibration = value;
                RaisePropertyChanged("ForceCalibration");
            }
        }

        /// <summary>
        /// Stays null unless the constructor finds Cortex and FEP both online, or the FEP handler
        /// later gets a successful SAGetMagnetCal reply.
        /// </summary>
        private IMercuryCalibration _magnetCalOnInstrument;

        public IMercuryCalibration MagnetCalOnInstrument
        {
            get
            {
                return _magnetCalOnInstrument;
            }
            set
            {
                _magnetCalOnInstrument = value; RaisePropertyChanged("MagnetCalOnInstrument");
            }
        }

        /// <summary>
        /// The editable calibration that ApplyMagnetCal sends. It is a separate object from
        /// MagnetCalOnInstrument, so editing it leaves the instrument reading as it was.
        /// </summary>
        private IMercuryCalibrationBinaryReadableWritable _magnetCalToSend;

        public IMercuryCalibrationBinaryReadableWritable MagnetCalToSend
        {
            get
            {
                return _magnetCalToSend;
            }
            set
            {
                _magnetCalToSend = value; RaisePropertyChanged("MagnetCalToSend");
            }
        }

        /// <summary>
        /// Setter and getter for Temp calibration status
        /// </summary>
        public string TempCalStatus
        {
            get
            {
                return _tempCalStatus;
            }
            set
            {
                _tempCalStatus = value;
                RaisePropertyChanged("TempCalStatus");
            }
        }

        /// <summary>
        /// Setter and getter for Temp Applied
        /// </summary>
        public string TempApplied
        {
            get
            {
                return _tempApplied;
            }
            set
            {
                _tempApplied = value;
                RaisePropertyChanged("TempApplied");
            }
        }

        /// <summary>
        /// Setter and getter for mass calibration status
        /// </summary>
        public string MassCalStatus
        {
            get
            {
                return _massCalStatus;
            }
            set
            {
                _massCalStatus = value;
                RaisePropertyChanged("MassCalStatus");
            }
        }

        /// <summary>
        /// Setter and getter the force force calibration
        /// </summary>
        public SAForceCalTable Selected { get; set; }

        /// <summary>
        /// Rows the user edits and OnForceCal sends. OnAddAction caps it at five rows, and the
        /// autosampler handler replaces it with a copy of the node's table.
        /// </summary>
        private ObservableCollection<SAForceCalTable> _forceCal;

        public ObservableCollection<SAForceCalTable> forceCal
        {
            get
            {
                return _forceCal;
            }
            set
            {
                _forceCal = value;
                RaisePropertyChanged("forceCal");
            }
        }

        #endregion Instance variables

        #region Commands

        /// <summary>
        /// Setter and getter for SetSinglePointTempCommand
        /// </summary>
        public ICommand SetSinglePointTempCommand { get; set; }

        /// <summary>
        /// Setter and getter for GetSinglePointTempCommand
        /// </summary>
        public ICommand GetSinglePointTempCommand { get; set; }

        /// <summary>
        /// Setter and getter for VenturiStateCommand
        /// </summary>
        public ICommand VenturiStateCommand { get; set; }

        /// <summary>
        /// Setter and getter for MakeupPulseCommand
        /// </summary>
        public ICommand MakeupPulseCommand { get; set; }

        /// <summary>
        /// Setter and getter for ResetMakeupPumpCommand
        /// </summary>
        public ICommand ResetMakeupPumpCommand { get; set; }

        /// <summary>
        /// Setter and getter for ResetDryingPumpCommand
        /// </summary>
        public ICommand ResetDryingPumpCommand { get; set; }

        /// <summary>
        /// Setter and getter for RemoveCommand
        /// </summary>
        public ICommand RemoveCommand { get; set; }

        /// <summary>
        /// Setter and getter for AddCommand
        /// </summary>
        public ICommand AddCommand { get; set; }

        /// <summary>
        /// Setter and getter for ForceCal
        /// </summary>
        public ICommand ForceCal { get; set; }

        /// <summary>
        /// Setter and getter for GetForceCal
        /// </summary>
        public ICommand GetForceCal { get; set; }

        /// <summary>
        /// Setter and getter for StartTempCmd
        /// </summary>
        public ICommand StartTempCommand { get; set; }

        /// <summary>
        /// Setter and getter for GetTempCmd
        /// </summary>
        public ICommand GetTempCommand { get; set; }

        /// <summary>
        /// Setter and getter for StartMassCalCmd
        /// </summary>
        public ICommand StartMassCalCommand { get; set; }

        /// <summary>
        /// Setter and getter for ApplyMagnetCal
        /// </summary>
        public ICommand ApplyMagnetCal { get; set; }
        #endregion Commands

        #region  Getters and Setters
        /// <summary>
        /// Getter and setter for IsTempOnly
        /// </summary>
        private bool _isTempOnly;
        /// <summary>
        /// The four option flags below pair up: temperature with verify, and mass with mass-verify.
        /// Each setter reads its partner flag to choose the node's TestMethod.
        /// </summary>
        private bool _isMassOnly;
        private bool _isVerifyOnly;
        private bool _isMassVerifyOnly;
        /// <summary>
        /// Backing fields for VoltageReading and ForceApplied. Nothing else in this class reads or
        /// writes them.
        /// </summary>
        private float _volatgeReading;
        private float _forceApplied;

        public bool IsTempOnly
        {
            get
            {
                return _isTempOnly;
            }
            set
            {
                _isTempOnly = value;
                // The enable flag is first set to true and then recomputed from the pair of
                // options. Temp with Verify selects CalibrateAndVerify, Temp alone selects CalibrateOnly, and
                // Verify alone selects VerifyOnly. When neither is set, the HCB test method is left
                // unchanged and the start button is disabled.
                StartTempCalEnable = true;
                // The chosen TestMethod is written straight to the HCB node, so it is already in
                // place when OnStartTempCal runs. For example, IsTempOnly true with IsVerifyOnly
                // false selects CalibrateOnly.
                if (_isTempOnly && _isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isTempOnly && !_isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isTempOnly && _isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                    StartTempCalEnable = false;
                }
                RaisePropertyChanged("IsTempOnly");
            }
        }

        /// <summary>
        /// Getter and setter for isMassOnly
        /// </summary>
        public bool IsMassOnly
        {
            get
            {
                return _isMassOnly;
            }
            set
            {
                _isMassOnly = value;
                // The mass pair uses the same selection against the GDM node. IsMassOnly true with
                // IsMassVerifyOnly true selects CalibrateAndVerify, and either flag alone selects
                // CalibrateOnly or VerifyOnly.
                StartMassCalEnable = true;
                if (_isMassOnly && _isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isMassOnly && !_isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isMassOnly && _isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                   // With both mass flags cleared, the GDM TestMethod keeps the last value written
                   // and only the start button is disabled.
                   StartMassCalEnable = false;
                }
                RaisePropertyChanged("IsMassOnly");
            }
        }

        /// <summary>
        /// Getter and setter for VoltageReading
        /// </summary>
        public float VoltageReading
        {
            get
            {
                return _volatgeReading;
            }
            set
            {
                _volatgeReading = value;
                RaisePropertyChanged("VoltageReading");
            }
        }

        /// <summary>
        /// Getter and setter for ForceApplied
        /// </summary>
        public float ForceApplied
        {
            get
            {
                return _forceApplied;
            }
            set
            {
                _forceApplied = value;
                RaisePropertyChanged("ForceApplied");
            }
        }

        /// <summary>
        /// Getter and setter for IsVerifyOnly
        /// </summary>
        public bool IsVerifyOnly
        {
            get
            {
                return _isVerifyOnly;
            }
            set
            {
                // Uses the same selection table as IsTempOnly, with the roles of the two flags
                // swapped.
                _isVerifyOnly = value;
                StartTempCalEnable = true;
                if (_isTempOnly && _isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isTempOnly && !_isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isTempOnly && _isVerifyOnly)
                {
                    _hcbNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                    // This branch stores true, but the StartTempCalEnable getter rechecks both
                    // flags and still returns false when neither is set.
                    StartTempCalEnable = true;
                }
                RaisePropertyChanged("IsVerifyOnly");
            }
        }

        /// <summary>
        /// Getter and setter for IsMassVerifyOnly
        /// </summary>
        public bool IsMassVerifyOnly
        {
            get
            {
                return _isMassVerifyOnly;
            }
            set
            {
                // Mirrors IsMassOnly for the verify half of the mass pair. Clearing both flags
                // disables the start button and leaves the GDM TestMethod unchanged.
                _isMassVerifyOnly = value;
                StartMassCalEnable = true;
                if (_isMassOnly && _isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isMassOnly && !_isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isMassOnly && _isMassVerifyOnly)
                {
                    _gdmNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                    StartMassCalEnable = false;
                }
                RaisePropertyChanged("IsMassVerifyOnly");
            }
        }

        /// <summary>
        /// Getter and setter for StartTempCalEnable
        /// </summary>
        public bool StartTempCalEnable
        {
            get
            {
                // The getter latches the backing field to false whenever Cortex's progress mode is
                // not INACTIVE or neither option is set. The field stays false until a flag setter
                // writes true again. For example, a read during a run returns false and keeps
                // returning false after the run ends, until one of the checkboxes changes.
                if (!Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.INACTIVE)) _startTempCalValidity = false;
                if (!_isTempOnly && !_isVerifyOnly) _startTempCalValidity = false;
                return _startTempCalValidity;
            }
            set
            {
                _startTempCalValidity = value;
                RaisePropertyChanged("StartTempCalEnable");
            }
        }

        /// <summary>
        /// Getter and setter for StartMassCalEnable
        /// </summary>
        public bool StartMassCalEnable
        {
            get
            {
                // Same latch for mass calibration. The field is cleared while Cortex is not
                // INACTIVE or while neither mass flag is set, and only the IsMassOnly or
                // IsMassVerifyOnly setters set it true again.
                if (!Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.INACTIVE)) _startMassCalValidity = false;
                if (!_isMassOnly && !_isMassVerifyOnly) _startMassCalValidity = false;
                return _startMassCalValidity;
            }
            set
            {
                _startMassCalValidity = value;
                RaisePropertyChanged("StartMassCalEnable");
            }
        }
        #endregion Getters and Setters

        #region Constructor

        /// <summary>
        /// Sa Service Page View Model constructor
        /// </summary>
        public SaServicePageViewModel()
        {
            _applicationService = Resolve<IApplicationService>();
            _notificationService = Resolve<INotificationService>();
            // Each cast reads a node from Model once. Later handlers use these fields, except the
            // subscriptions below, which attach to Model's own properties.
            _fepNode = ( IMercurySAAFep ) Model.FEP;
            _asNode = ( ISAASNode ) Model.AutoSampler;
            _hcbNode = ( IMercurySAHumidity ) Model.HCB;
            _gdmNode = ( IMercurySaGdm ) Model.GDM;

            // Each command wraps one private handler and passes its parameter through. No handler
            // here reads that parameter.
            SetSinglePointTempCommand = new StrongDelegateCommand<object>(OnSetSinglePointTempCal);
            GetSinglePointTempCommand = new StrongDelegateCommand<object>(OnGetSinglePointTempCal);
            StartTempCommand = new StrongDelegateCommand<object>( OnStartTempCal );
            GetTempCommand = new StrongDelegateCommand<object>( OnGetTempCal);
            StartMassCalCommand = new StrongDelegateCommand<object>( OnStartMassCal );
            ForceCal = new StrongDelegateCommand<object>(OnForceCal);
            GetForceCal = new StrongDelegateCommand<object>(OnGetForceCal);
            AddCommand = new StrongDelegateCommand<object>(OnAddAction);
            RemoveCommand = new StrongDelegateCommand<object>(OnRemoveAction);
            MakeupPulseCommand = new StrongDelegateCommand<object>(OnMakeupPulseCommand);
            ResetMakeupPumpCommand = new StrongDelegateCommand<object>(OnResetMakeupPumpCommand);
            ResetDryingPumpCommand = new StrongDelegateCommand<object>(OnResetDryingPumpCommand);
            VenturiStateCommand = new StrongDelegateCommand<object>(OnVenturiStateCommand);
            ForceCalibration = new SAASGetPanPunchForceCalibrationResponse( );
            // Assigned to the backing field directly, so no change notification is raised for the
            // empty starting collection.
            _forceCal = new ObservableCollection<SAForceCalTable>();
            ApplyMagnetCal = new StrongDelegateCommand<object>(OnApplyMagnetCal);

            // This must run after _hcbNode is assigned above, because the IsTempOnly setter writes
            // _hcbNode.TestMethod. Run any earlier, the field would still be null and the setter
            // would throw. It starts the page with the temperature calibration mode (CalibrateOnly)
            // selected.
            IsTempOnly = true;

            // The instrument copy is read only when both Cortex and FEP are online. Otherwise it
            // stays null and the else branch below supplies an empty editable object.
            if (Model.Cortex.IsOnline && Model.FEP.IsOnline)
            {
                MagnetCalOnInstrument = Model.FEP.GetCalibration(CalibrationTypes.MagnetTemperature);
            }

            MagnetCalToSend = new SAGetMagnetCalResponse();
            // The && short-circuits, so TopSensorCalibrationPoints is read only after OnGetTempCal
            // returns true. A successful read with zero points still counts as not applied.
            if (_hcbNode.OnGetTempCal() && _hcbNode.TopSensorCalibrationPoints.Count > 0)
            {
                TempApplied = Resources.Applied;
            }
            else
            {
                TempApplied = Resources.NotApplied;
            }

            // The offset and factor are copied field by field into the editable object. Both 'as'
            // casts expect SAGetMagnetCalResponse. Any other type gives null and the member access
            // throws NullReferenceException.
            if (MagnetCalOnInstrument != null)
            {
                (MagnetCalToSend as SAGetMagnetCalResponse).MagnetTemperatureAdcOffset = (MagnetCalOnInstrument as SAGetMagnetCalResponse).MagnetTemperatureAdcOffset;
                (MagnetCalToSend as SAGetMagnetCalResponse).MagnetTemperatureFactor = (MagnetCalOnInstrument as SAGetMagnetCalResponse).MagnetTemperatureFactor; 
            }
            else
            {
                // Replaces the object made above with another new, empty one, so with no
                // instrument reading the fields keep their default values.
                MagnetCalToSend = new SAGetMagnetCalResponse();
            }

            // Maps each HCB temperature-calibration state to status text. ERROR and FINISH also
            // show a modal dialog, and FINISH re-reads the calibration without updating
            // TempApplied. States not listed leave the status unchanged.
            Model.HCB.PropertyChanged += ( sender, args ) =>
            {
                if (args.PropertyName == "TempCalibrationState")
                {
                    switch (_hcbNode.TempCalibrationState)
                    {
                        case CalibrationStateEnum.ALLSTOP:
                            TempCalStatus = "Idle";
                            break;
                        case CalibrationStateEnum.ERROR:
                            TempCalStatus = "Failed";
                            TAMessageBox.Show("Failed to complete temperature calibration.", "Failed", System.Windows.Forms.MessageBoxIcon.Error);
                            break;
                        case CalibrationStateEnum.EQUILIBRATE:
                            TempCalStatus = "Equilibrating";
                            break;
                        case CalibrationStateEnum.FINISH:
                            TempCalStatus = "Done";
                            TAMessageBox.Show("Successfully completed temperature calibration.", "Success", System.Windows.Forms.MessageBoxIcon.Information);
                            _hcbNode.OnGetTempCal();
                            break;
                        case CalibrationStateEnum.ISOTHERMAL:
                            TempCalStatus = "Isothermal";
                            break;
                        case CalibrationStateEnum.MEASURING:
                            TempCalStatus = "Measuring";
                            break;
                        case CalibrationStateEnum.STARTING:
                            TempCalStatus = "Starting";
                            break;
                        case CalibrationStateEnum.STOP:
                            TempCalStatus = "Stopped";
                            break;
                    }
                }
            };

            Model.FEP.PropertyChanged += ( sender, args ) =>
             {
                 // Every FEP notification is ignored until the node reports itself initialized.
                 // This keeps the magnet query below from running before then.
                 if (!Model.FEP.NodeInitialized)
                 {
                     return;
                 }

                 if (args.PropertyName == "MagnetTemperature")
                 {
                     // Sends SAGetMagnetCal and uses its Result and Response on the spot. Only a
                     // SUCCESS result replaces MagnetCalOnInstrument. MagnetCalToSend is not
                     // refreshed here, so edits already made to it are kept.
                     var command = Model.SendCommand(new SAGetMagnetCal());
                     if (command.Result == InstrumentCommandResult.SUCCESS)
                     {
                         MagnetCalOnInstrument = command.Response as IMercuryCalibration;
                     }
                 }
             };

            // Raises a change notification named ".ctor" rather than a property name, and does so
            // for both autosampler properties handled here.
            Model.AutoSampler.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "TempCalibrationState")
                {
                    RaisePropertyChanged(".ctor");
                }

                if (args.PropertyName == "ForceCalTable")
                {
                    // Builds a new collection from the node's table. Rows added or removed locally
                    // and not yet sent are discarded, and Selected may then point at a row no
                    // longer in the grid.
                    forceCal = new ObservableCollection<SAForceCalTable>(_asNode.ForceCalTable);
                    RaisePropertyChanged(".ctor");
                }
            };

            // Maps each GDM mass-flow state to status text. ERROR and FINISH also show a dialog
            // and log the result through the notification service, each with its own numeric code.
            Model.GDM.PropertyChanged += ( sender, args ) =>
             {
                 if (args.PropertyName == "MassFlowState")
                 {
                     switch (_gdmNode.MassFlowState)
                     {
                         case MassFlowStatesEnum.ALLSTOP:
                             MassCalStatus = "Idle";
                             break;
                         case MassFlowStatesEnum.ERROR:
                             MassCalStatus = "Failed";
                             TAMessageBox.Show(Resources.FailedMassFlowCalibration, Resources.Failed, System.Windows.Forms.MessageBoxIcon.Error);
                             _notificationService.LogInfoMessage(( ushort ) 3011, Resources.FailedMassFlowCalibration, false, null);
                             break;
                         case MassFlowStatesEnum.MEASURE:
                             MassCalStatus = "Measure";
                             break;
                         case MassFlowStatesEnum.FINISH:
                             MassCalStatus = "Done";
                             TAMessageBox.Show(Resources.PassedMassFlowCalibration, Resources.Success, System.Windows.Forms.MessageBoxIcon.Information);
                             _notificationService.LogInfoMessage(( ushort ) 3012, Resources.PassedMassFlowCalibration, false, null);
                             break;
                         case MassFlowStatesEnum.SETPOINT:
                             MassCalStatus = "SetPoint";
                             break;
                         case MassFlowStatesEnum.STABILIZE:
                             MassCalStatus = "Stabilize";
                             break;
                         case MassFlowStatesEnum.STARTING:
                             MassCalStatus = "Starting";
                             break;
                         case MassFlowStatesEnum.STOP:
                             MassCalStatus = "Stopped";
                             break;
                         case MassFlowStatesEnum.TARE:
                             MassCalStatus = "Tare";
                             break;
                     }
                 }
             };
        }

        /// <summary>
        /// Function implementing add command
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddAction(object obj)
        {
            // The row is created before the limit check and dropped when the limit is hit. With
            // Count greater than 4 the add is refused, so the table holds at most five rows. For
            // example, the add with four rows succeeds and the next one warns.
            SAForceCalTable row = new SAForceCalTable();
            if (forceCal.Count > 4)
            {
                TAMessageBox.Show("Failed to enter more force in table (Limit reached)", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                forceCal.Add(row);
            }
        }
        /// <summary>
        /// Written only by OnForceCal, just before being copied into NumberOfPoints.
        /// </summary>
        private uint rowCount;

        /// <summary>
        /// Function implementing remove command
        /// </summary>
        /// <param name="obj"></param>
        private void OnRemoveAction(object obj)
        {
            // Compares each row with Selected using == and removes the row at that index. With no
            // selection, Selected is null and no non-null row matches.
            for (int i = 0; i < forceCal.Count; i++)
            {
                if (forceCal[i] == Selected)
                {
                    forceCal.RemoveAt(i);
                }
            }
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Function implementing start temperature command
        /// </summary>
        /// <param name="obj"></param>
        private void OnStartTempCal(object obj)
        {
            // The HCB node already holds the TestMethod chosen by the IsTempOnly and IsVerifyOnly
            // setters. This handler only starts the run, and progress comes back through the HCB
            // handler.
            _hcbNode.OnStartTempCal();
        }

        /// <summary>
        /// Function implementing get temperature command
        /// </summary>
        /// <param name="obj"></param>
        private void OnGetTempCal(object obj)
        {
            // Same rule as in the constructor: Applied needs a successful read and at least one
            // top-sensor calibration point.
            if (_hcbNode.OnGetTempCal() && _hcbNode.TopSensorCalibrationPoints.Count > 0)
            {
                TempApplied = Resources.Applied;
            }
            else
            {
                TempApplied = Resources.NotApplied;
            }
        }

        /// <summary>
        /// Function implementing start mass cal command
        /// </summary>
        /// <param name="obj"></param>
        private void OnStartMassCal(object obj)
        {
            // Runs with whatever TestMethod the mass checkboxes last wrote to the GDM node. The
            // GDM handler reports progress and the result.
            _gdmNode.OnStartMassFlowCalibration();
        }

        /// <summary>
        /// Function implementing force calbration command
        /// </summary>
        /// <param name="obj"></param>
        private void OnForceCal(object obj)
        {
            // Builds the set command from the current grid, stamped with the current local time
            // and a new GUID. NumberOfPoints and ForceTableList both come from forceCal. For
            // example, three rows give NumberOfPoints 3 and a three-item list.
            SAASSetPanPunchForceCalibration newFC = new SAASSetPanPunchForceCalibration(null);
            newFC.TimeApplied = DateTime.Now;
            newFC.GUID = Guid.NewGuid();
            rowCount = ( uint ) forceCal.Count;
            newFC.NumberOfPoints = rowCount;
            // ToList takes a snapshot, so grid edits made after sending do not change the
            // command's list.
            newFC.ForceTableList = forceCal.ToList();
            _asNode.OnSetForceCal(newFC);
        }

        /// <summary>
        /// Function implementing MakeupPumpCmd
        /// </summary>
        /// <param name="obj"></param>
        private void OnMakeupPulseCommand(object obj)
        {
            // Each of the three pump handlers forwards one GDM operation and shows nothing on the
            // page.
            _gdmNode.OnPulseMakeupPump();
        }

        /// <summary>
        /// Function implementing ResetMakeupPumpCmd
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetMakeupPumpCommand(object obj)
        {
            _gdmNode.ResetMakeupCounter();
        }

        /// <summary>
        /// Function implementing ResetDryingPump Command
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetDryingPumpCommand(object obj)
        {
            _gdmNode.ResetDryingCounter();
        }
	
        private void OnVenturiStateCommand(object obj)
        {

        }

        /// <summary>
        /// Function or set single point for temperature cal
        /// </summary>
        /// <param name="obj"></param>
        private void OnSetSinglePointTempCal(object obj)
        {
            // The boolean result of the FEP call chooses between the success and failure dialogs.
            if (_fepNode.SetSinglePointTempCal())
            {
                TAMessageBox.Show("Successfully sent Single Point Temp calibration values.", "Success", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Failed to send Single Point Temp calibration values.", "Failed", System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Get single point for temp cal
        /// </summary>
        /// <param name="obj"></param>
        private void OnGetSinglePointTempCal(object obj)
        {
           // The result is not checked and no dialog is shown here.
           _fepNode.RefreshSinglePointTempCal();
        }

        /// <summary>
        /// Function implementing get force command
        /// </summary>
        /// <param name="obj"></param>
        private void OnGetForceCal(object obj)
        {
            // Only requests the table from the autosampler. Any ForceCalTable change the node then
            // raises reaches the grid through the autosampler handler in the constructor.
            _asNode.OnGetForceCal();
        }

        /// <summary>
        /// Function implementing Apply Magnet Cal
        /// </summary>
        /// <param name="obj"></param>
        private void OnApplyMagnetCal(object obj)
        {
            // Sends the edited calibration as it stands. Only failure shows a dialog, and that
            // dialog includes the valid-range text. Success shows nothing.
            if (!Model.FEP.SetCalibration(MagnetCalToSend))
            {
                TAMessageBox.Show("Failed to send Magnet calibration values.", "Failed", System.Windows.Forms.MessageBoxIcon.Error, "Valid range, Magnet Factor = 0.0000767705 to 0.000307082, Magnet ADC Offset = -4194304 to -16777216");
            }
        }

        /// <summary>
        /// Show Counter Warning Messagebox
        /// </summary>
        public void ShowCounterWarning()
        {
            // Public and called from outside this class. The two counters are checked separately
            // against 1000, so both warnings can appear one after the other.
            if (_gdmNode.MakeupWearCounter >= 1000u)
            {
                TAMessageBox.Show("The tube set requires service after 1000 hours or 3,600,000 seconds of makeup pump operation.", "Attention", System.Windows.Forms.MessageBoxIcon.Warning);
            }

            if (_gdmNode.DryingWearCounter >= 1000u)
            {
                TAMessageBox.Show("The tube set requires service after 1000 hours or 3,600,000 seconds of drying pump operation.", "Attention", System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
        #endregion
    }
}
