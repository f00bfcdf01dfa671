/*
 * Drives a semi-manual weight calibration of a TGA instrument as a small state machine held in
 * _state. Furnace heartbeats move the state: an open furnace makes NotReady become Ready, Started
 * become Continue and Continued return to Ready, while a closed furnace drops only Ready back to
 * NotReady. The Start command sends StartWeightCalibration from Ready and SetWeightCalibration
 * from any later state, so a run takes two presses, the second after the weight is placed. Cortex
 * WeightCalibrationStatus reports end the run: Failure re-derives the state from the furnace and
 * shows the reason, while Success fetches calibration data and shows success text.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentRuboTga;
using CalroVex.InstrumentRuboTga.Nodes;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Statuses;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    internal class SemiWeightCalViewModel : RuboBaseWeightCalModel, ISemiWeightCalViewModel
    {
        /// <summary>
        /// The instrument to which this UI is connected
        /// </summary>
        private IRuboTGAInstrument _instrument;

        /// <summary>
        /// Starts as NotReady; the constructor immediately replaces it from the furnace state.
        /// </summary>
        private WeightCalibrationState _state = WeightCalibrationState.NotReady;

        //semiLowWeight backing store
        private IValidatableProperty _semiLowWeight;
        //semiHighWeight backing store
        private IValidatableProperty _semiHighWeight;

        public WeightCalibrationState WeightCalibrationState => _state;

        public bool IsFurnaceOpen => _instrument.TPVMFC.IsFurnaceOpen();

		/// <summary>
		/// Every state change goes through here so the status and step texts follow _state; Ready
		/// has no case, so entering Ready leaves the previous texts on screen, for example the
		/// success text after a completed run.
		/// </summary>
		private void SetState(WeightCalibrationState state)
		{
			_state = state;
			RaisePropertyChanged("State");
			switch (_state)
			{
				case WeightCalibrationState.NotReady:
					LocalizedStatus = "";
					LocalizedStep = "";
					break;
				case WeightCalibrationState.Started:
					NotificationService.LogInfoMessage(4014, CalroVex.ThermalResources.Properties.Resources.WeightCalibration);
					LocalizedStatus = CalroVex.ThermalResources.Properties.Resources.Started;
					LocalizedStep = Resources.Taring;
					break;
				case WeightCalibrationState.Continue:
					NotificationService.LogInfoMessage(4015, Resources.WeightCalibrationInProcess);
					LocalizedStatus = CalroVex.ThermalResources.Properties.Resources.InProgress;
					LocalizedStep = Resources.PlaceWeightOnBalance;
					break;
				case WeightCalibrationState.Continued:
					LocalizedStatus = CalroVex.ThermalResources.Properties.Resources.InProgress;
					LocalizedStep = Resources.Measuring;
					break;
			}
		}

        //constructor
        public SemiWeightCalViewModel() : base()
        {
            //Set up the command
            CalibrateLowCommand = new StrongDelegateCommand<object>(OnCalibrateLow, CanCalibrateLow);
            CalibrateHighCommand = new StrongDelegateCommand<object>(OnCalibrateHigh, CanCalibrateHigh);

            //Set up fields
            SemiLowWeight = new ValidatableProperty(0, 100, 10, 3);
            // The two inputs differ only in the third constructor argument; assigning through the
            // properties hooks SemiWeightInputChanged before the validation pass below.
            SemiHighWeight = new ValidatableProperty(0, 100, 100, 3);
            ValidatablePropertyHelpers.ValidateAllValidatableProperties(this);

            //Set up Mercury Instrument
            _instrument = Model as IRuboTGAInstrument;

            // Requires Model to be an IRuboTGAInstrument whose TPVMFC is a TPVMFCNode; otherwise a
            // cast yields null and the calls below throw NullReferenceException.
            TPVMFCNode tpvmfc = _instrument.TPVMFC as TPVMFCNode;

            if (tpvmfc.IsFurnaceOpen())
            {
                SetState(WeightCalibrationState.Ready);
            }
            else
            {
                SetState(WeightCalibrationState.NotReady);
            }

            // Furnace state is re-checked on each heartbeat rather than on a furnace-specific
            // property change.
            tpvmfc.PropertyChanged += (o, a) =>
            {
                if (a.PropertyName == "HeartbeatChanged")
                {
                    if (tpvmfc.IsFurnaceOpen())
                    {
                        // The three checks run in order against the state set by the one before,
                        // and none of their targets (Ready, Continue, Ready) matches a later
                        // check, so one heartbeat makes at most one move. Example: Started with an
                        // open furnace becomes Continue and waits there for the second Start
                        // press.
                        if (_state == WeightCalibrationState.NotReady)
                        {
                            SetState(WeightCalibrationState.Ready);
                        }

                        if (_state == WeightCalibrationState.Started)
                        {
                            SetState(WeightCalibrationState.Continue);
                        }

                        if (_state == WeightCalibrationState.Continued)
                        {
                            SetState(WeightCalibrationState.Ready);
                        }
                    }
                    else
                    {
                        // With the furnace closed only Ready falls back; a run in progress
                        // (Started, Continue or Continued) keeps its state.
                        if (_state == WeightCalibrationState.Ready)
                        {
                            SetState(WeightCalibrationState.NotReady);
                        }
                    }
                }
            };

            _instrument.Cortex.PropertyChanged += (o, a) =>
            {
                if (a.PropertyName == "WeightCalibrationStatus")
                {
                    IRuboTgaCortex cortex = o as IRuboTgaCortex;

                    // Failure ends the run and re-derives _state from the furnace; Success updates
                    // the text but not _state.
                    switch (cortex.WeightCalibrationStatus.State)
                    {
                        case WeightCalibrationStatus.EnumeratedState.Failure:
                            // SetState runs before the failure texts are written because going to
                            // NotReady clears both texts, which would otherwise wipe them.
                            SetState(tpvmfc.IsFurnaceOpen() ? WeightCalibrationState.Ready : WeightCalibrationState.NotReady);
                            NotificationService.LogInfoMessage(4011, CalroVex.ThermalResources.Properties.Resources.WeightCalibrationError);

                            LocalizedStatus = CalroVex.ThermalResources.Properties.Resources.Failed;

                            // A reason not listed here leaves the step text as SetState left it:
                            // empty after NotReady, the previous text after Ready.
                            switch (cortex.WeightCalibrationStatus.FailureReason)
                            {
                                case WeightCalibrationStatus.EnumeratedFailureReasonType.None:
                                    LocalizedStep = CalroVex.ThermalResources.Properties.Resources.UnknownError;
                                break;
                                case WeightCalibrationStatus.EnumeratedFailureReasonType.UserStop:
                                    LocalizedStep = CalroVex.ThermalResources.Properties.Resources.UserStop;
                                break;
                                case WeightCalibrationStatus.EnumeratedFailureReasonType.ModuleError:
                                    LocalizedStep = CalroVex.ThermalResources.Properties.Resources.ModuleError;
                                break;
                                case WeightCalibrationStatus.EnumeratedFailureReasonType.SystemError:
                                    LocalizedStep = CalroVex.ThermalResources.Properties.Resources.SystemError;
                                break;
                            }
                        break;
                        case WeightCalibrationStatus.EnumeratedState.Success:
                            NotificationService.LogInfoMessage(4013, CalroVex.ThermalResources.Properties.Resources.WeightCalibrationHasSuccessfullyCompleted);
                            // Asks Cortex for the calibration data once success is reported.
                            cortex.GetWeightCalData();
                            LocalizedStatus = Resources.String_Success;
                            LocalizedStep = "";
                        break;
                    }
                }
            };
        }

        private bool CanCalibrateLow(object arg)
        {
            return true;
        }

        /// <summary>
        /// Only logs the button press; the high-weight command logs the same text.
        /// </summary>
        private void OnCalibrateLow(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal");
        }


        private bool CanCalibrateHigh(object arg)
        {
            return true;
        }
        private void OnCalibrateHigh(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal");
        }

        //properties
        public ICommand CalibrateLowCommand { get; private set; }
        public ICommand CalibrateHighCommand { get; private set; }
        public IValidatableProperty SemiLowWeight
        {
            get => _semiLowWeight;
            set
            {
                // Unhooks the old input first so a replaced property no longer triggers
                // re-evaluation; assigning null throws at the subscribe line.
                if (_semiLowWeight != null)
                {
                    _semiLowWeight.PropertyChanged -= SemiWeightInputChanged;
                }
                _semiLowWeight = value;
                _semiLowWeight.PropertyChanged += SemiWeightInputChanged;
                RaisePropertyChanged(nameof(SemiLowWeight));
            }
        }
        public IValidatableProperty SemiHighWeight
        {
            get => _semiHighWeight;
            set
            {
                if (_semiHighWeight != null)
                {
                    _semiHighWeight.PropertyChanged -= SemiWeightInputChanged;
                }
                _semiHighWeight = value;
                _semiHighWeight.PropertyChanged += SemiWeightInputChanged;
                RaisePropertyChanged(nameof(SemiHighWeight));
            }
        }

        /// <summary>
        /// Re-evaluates command availability only when a weight input's Value changes and is free
        /// of errors; the sender must be a ValidatableProperty, otherwise the cast yields null and
        /// the HasErrors check throws.
        /// </summary>
        private void SemiWeightInputChanged(object sender, PropertyChangedEventArgs e)
        {
            //We only want to do this when the value changed
            if (e.PropertyName != "Value")
            {
                return;
            }
            //Bail if the value that changed has errors
            if ((sender as ValidatableProperty).HasErrors)
            {
                return;
            }
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Example run: from Ready with SemiHighWeight.DoubleValue of 100, StartWeightCalibration
        /// carries 100 as StandardWeightMg and the state becomes Started; after the next
        /// open-furnace heartbeat it is Continue, and a second press sends SetWeightCalibration
        /// with CalWeight 100 and moves to Continued. In NotReady only the press is logged.
        /// </summary>
        protected override void OnStart(object o)
        {
            NotificationService.LogDebugButtonPressMessage("Start Manual Weight Cal");
            // Only the high weight is sent, and the start command is sent only when starting a
            // new run.
            if (_state == WeightCalibrationState.Ready)
            {
                var result = Model.SendCommand(new StartWeightCalibration()
                {
                    StandardWeightMg = SemiHighWeight.DoubleValue
                });

                // On a failed send the state stays Ready, so the next press retries the start.
                if (result.Result != CalroVex.MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    _instrument.Log.Debug("Failed to send Start Weight Calibration Command to instrument: " + result.Result.ToString());
                    return;
                }

                //Start weight calibration
                SetState(WeightCalibrationState.Started);
            }
            else if (_state != WeightCalibrationState.NotReady)
            {
                // Any other state except NotReady is treated as the continue step: the weight value
                // is sent with a new id and the local time it was applied.
                var result = Model.SendCommand(new SetWeightCalibration()
                {
                    GUID = Guid.NewGuid(),
                    CalWeight = SemiHighWeight.DoubleValue,
                    ValidationCriteria = 0,
                    TimeApplied = DateTime.Now
                });
                if (result.Result != CalroVex.MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    _instrument.Log.Debug("Failed to send Set Weight Calibration Command to instrument: " + result.Result.ToString());
                    return;
                }
                else
                    _instrument.Log.Debug("AutoCal Parameters sent to the instrument");
                // Moves to Continued only when the Set command succeeded.
                SetState(WeightCalibrationState.Continued);
            }
        }

        /// <summary>
        /// After the base stop request the state is re-derived from the furnace at once; a later
        /// UserStop failure report from Cortex then sets the Failed texts.
        /// </summary>
        protected override void OnStop(object o)
        {
            base.OnStop(o);
            if (_instrument.TPVMFC.IsFurnaceOpen())
            {
                SetState(WeightCalibrationState.Ready);
            }
            else
            {
                SetState(WeightCalibrationState.NotReady);
            }
        }

        /// <summary>
        /// Replaces rather than extends the base version: only the two calibrate commands are
        /// re-evaluated, with a null dispatcher, and Start and Stop are not.
        /// </summary>
        protected override void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CalibrateLowCommand, null);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CalibrateHighCommand, null);
        }
    }
}
