/*
 * Runs weight calibration for a TGA transducer by sending commands through the owning instrument
 * and mirroring its replies into observable state. Every edit to the auto or manual input objects
 * raises PropertyChanged, which is turned into one set-reference-weights command carrying all
 * current values. StartWeightCal sends that same command before its start command. Replies come
 * back through UpdateParametersFromCalGet, which refills the inputs with sending suppressed, and
 * through the two status methods, which map the reported calibration point and range to a
 * WeightCalStep.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    /// <summary>
    /// Every command, every log line and the transducer's calibration state go through the owning
    /// instrument, so the class cannot work without one.
    /// </summary>
    public class WeightCalImplementation : IWeightCalImplementation
    {
        private TGAInstrument _instrument;
        private IManualWeightCalInput _manualWeightInput;
        private IAutoWeightCalInput _autoWeightCalInput;
        private WeightCalibrationModes _currentCalMode;
        private WeightCalStep _currentCalibrationPoint;

        /// <summary>
        /// Starts as a non-null response object, so AppliedCalibration can be read before any
        /// calibration has been fetched.
        /// </summary>
        private TGATransducerGetWeightCalResponse _appliedCalibration = new TGATransducerGetWeightCalResponse() { GUID = Guid.Empty };
        /// <summary>
        /// When false, input edits do not reach the instrument; UpdateParametersFromCalGet clears
        /// it while copying instrument values back, so those copies are not sent straight back as
        /// new commands.
        /// </summary>
        private bool _updateInstrumentEnabled = true;

        public WeightCalImplementation(TGAInstrument instrument)
        {
            _instrument = instrument;
            _manualWeightInput = new ManualWeightCalInput();
            _autoWeightCalInput = new AutoWeightCalInput();
            // Both subscriptions go to one handler, so a single field change on either input
            // object sends the full reference-weight set.
            _manualWeightInput.PropertyChanged += UpdateSetRefWeightValues;
            _autoWeightCalInput.PropertyChanged += UpdateSetRefWeightValues;
        }
        /// <summary>
        /// Builds the command from every current value, not just the one that changed. For example,
        /// setting AutoLowWeight to 500 with the other defaults sends locations 23, 24 and 24,
        /// weights 325, 500 and 1325, and manual low and high weights of 100 and 1000. The manual
        /// empty weight is always sent as zero. Both arguments are ignored, which is what lets
        /// StartWeightCal pass nulls.
        /// </summary>
        private void UpdateSetRefWeightValues(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!UpdateInstrumentEnabled)
            {
                return;
            }

            var cmd = new MercuryTransducerSetReferenceWeightsCommand()
            {
                GUID = Guid.NewGuid(),
                AutoEmptyLocation = AutoWeightParameters.AutoEmptyLocation,
                AutoEmptyWeight = AutoWeightParameters.AutoEmptyWeight,
                AutoLowLocation = AutoWeightParameters.AutoLowLocation,
                AutoLowWeight = AutoWeightParameters.AutoLowWeight,
                AutoHighLocation = AutoWeightParameters.AutoHighLocation,
                AutoHighWeight = AutoWeightParameters.AutoHighWeight,
                ManualEmptyWeight = 0,
                ManualLowWeight = ManualWeightInput.ManualLowWeight,
                ManualHighWeight = ManualWeightInput.ManualHighWeight,
                ValidationCriteria = AutoWeightParameters.ValidationCriteria,
                TimeApplied = DateTime.Now
            };

            // On failure the send is logged and abandoned, and the failure is not reported to the
            // caller.
            var response = _instrument.SendCommand(cmd);
            if (response.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Failed to send Set Reference Weight Command to instrument: " + response.Result);
                return;
            }

            _instrument.Log.Debug($"AutoCal Parameters sent to the instrument: Empty location,{AutoWeightParameters.AutoEmptyLocation} Empty Weight {AutoWeightParameters.AutoEmptyWeight}, Low location,{AutoWeightParameters.AutoLowLocation} Low Weight {AutoWeightParameters.AutoLowWeight}, High location,{AutoWeightParameters.AutoHighLocation} High Weight {AutoWeightParameters.AutoHighWeight}, Validation Criteria: {AutoWeightParameters.ValidationCriteria}");
        }

        /// <summary>
        /// Returns true only when the start command succeeds. The reference-weight send before it
        /// returns nothing, so its failure is only logged and does not stop the start. While
        /// UpdateInstrumentEnabled is false the weights are skipped entirely.
        /// </summary>
        public bool StartWeightCal(WeightCalibrationModes calMode)
        {
            //Need to set the weights before initiating a calibration
            UpdateSetRefWeightValues(null, null);

            // calMode is passed straight through and not stored; CurrentCalMode changes only when
            // a status update arrives.
            var cal = new MercuryTransducerStartWeightCalCommand
            {
                CalMode = calMode
            };
            var response = _instrument.SendCommand(cal);
            if (response.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Start Weight Cal Command Failed: result = " + response.Result);
                return false;
            }

            _instrument.Log.Debug("Start Weight Command successfully sent to the instrument");

            return true;
        }
        /// <summary>
        /// Sends a generic action with a fixed numeric code and reports whether the instrument
        /// accepted it; the current step is not changed here and follows later status updates.
        /// </summary>
        public bool ContinueWeightCal()
        {
            _instrument.Log.Debug("Sending continue weight cal to instrument");
            var resp = _instrument.SendCommand(new InstrumentMercury.MercuryGenericAction(0x03011001, "GenericAction"));
            if (resp.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Continue Weight Cal Command Failed: result = " + resp.Result);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Same pattern as ContinueWeightCal with a different fixed code; mode and step stay
        /// unchanged until a status update.
        /// </summary>
        public bool StopWeightCal()
        {
            var resp = _instrument.SendCommand(new InstrumentMercury.MercuryGenericAction(0x03011002, "GenericAction"));

            if (resp.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Stop Weight Cal Command Failed: result = " + resp.Result);
                return false;
            }

            _instrument.Log.Debug("Stop Weight Command successfully sent to the instrument");
            return true;

        }


        public WeightCalibrationModes CurrentCalMode
        {
            get => _currentCalMode;
            // The equality check suppresses the log line and PropertyChanged when an update
            // repeats the current value; CurrentCalibrationPoint below works the same way.
            private set
            {
                if (_currentCalMode == value)
                {
                    return;
                }

                _currentCalMode = value;
                _instrument.Log.Debug($"CurrentCalMode = {value}");
                RaisePropertyChanged();
            }
        }

        public WeightCalStep CurrentCalibrationPoint
        {
            get => _currentCalibrationPoint;
            private set
            {
                if (_currentCalibrationPoint == value)
                {
                    return;
                }

                _currentCalibrationPoint = value;
                _instrument.Log.Debug($"CurrentCalPoint = {value}");
                RaisePropertyChanged();
            }
        }

        public IManualWeightCalInput ManualWeightInput
        {
            get { return _manualWeightInput; }
            set
            {
                _manualWeightInput = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Read-only, because the auto input object is created in the constructor and its field is
        /// never reassigned.
        /// </summary>
        public IAutoWeightCalInput AutoWeightParameters => _autoWeightCalInput;

        public TGATransducerGetWeightCalResponse AppliedCalibration
        {
            get
            {
                return _appliedCalibration;
            }
            set
            {
                _appliedCalibration = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Brackets the copy with UpdateInstrumentEnabled false and true, so the many property
        /// sets, each raising PropertyChanged, do not each send a reference-weight command. For a
        /// non-manual calibration, the auto values come from the response and the manual inputs are
        /// reset to 0, 100 and 1000, the ManualWeightCalInput starting values. For a manual
        /// calibration, only the three manual weights are copied and the auto inputs keep their
        /// current values.
        /// </summary>
        public void UpdateParametersFromCalGet(TGATransducerGetWeightCalResponse response)
        {
            UpdateInstrumentEnabled = false;

            if (response.CalType != WeightCalibrationModes.Manual)
            {
                AutoWeightParameters.AutoEmptyLocation = response.AutoEmptyLocation;
                AutoWeightParameters.AutoEmptyWeight = response.AutoEmptyWeight;
                AutoWeightParameters.AutoLowLocation = response.AutoLowLocation;
                AutoWeightParameters.AutoLowWeight = response.AutoLowWeight;
                AutoWeightParameters.AutoHighLocation = response.AutoHighLocation;
                AutoWeightParameters.AutoHighWeight = response.AutoHighWeight;
                AutoWeightParameters.ValidationCriteria = response.ValidationCriteria;

                ManualWeightInput.ManualEmptyWeight = 0;
                ManualWeightInput.ManualLowWeight = 100;
                ManualWeightInput.ManualHighWeight = 1000;
            }
            else
            {
                ManualWeightInput.ManualEmptyWeight = response.ManualEmptyWeight;
                ManualWeightInput.ManualLowWeight = response.ManualLowWeight;
                ManualWeightInput.ManualHighWeight = response.ManualHighWeight;
            }

            UpdateInstrumentEnabled = true;
        }

        /// <summary>
        /// If the point is Empty, the step is Empty. Otherwise a range of Empty gives Lower and any
        /// other range gives Upper; for example, a non-Empty point with an Empty range yields
        /// Lower. The calibration state is written to the instrument's transducer rather than kept
        /// here.
        /// </summary>
        public void UpdateStatesFromGetStatus(TGATransducerGetWeightCalStatusResponse response)
        {
            CurrentCalMode = response.CalibrationType;
            _instrument.Transducer.CurrentCalibrationState = response.CalibrationState;
            if (response.CalibrationPoint == WeightCalibrationPoint.Empty)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
            }
            else
            {
                if (response.CalibrationWeightRange == WeightCalibrationPoint.Empty)
                {
                    CurrentCalibrationPoint = WeightCalStep.Lower;
                }
                else
                {
                    CurrentCalibrationPoint = WeightCalStep.Upper;
                }
            }
        }

        /// <summary>
        /// Applies the same mapping as UpdateStatesFromGetStatus, taking the values from a status
        /// object instead of a get-status response.
        /// </summary>
        public void UpdateStatesFromStatus(MercuryTransducerWeightCalStatus status)
        {
            CurrentCalMode = status.CalibrationType;
            _instrument.Transducer.CurrentCalibrationState = status.CalibrationState;
            if (status.CalibrationPoint == WeightCalibrationPoint.Empty)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
            }
            else
            {
                CurrentCalibrationPoint = (status.CalibrationWeightRange == WeightCalibrationPoint.Empty) ? WeightCalStep.Lower : WeightCalStep.Upper;
            }
        }

        /// <summary>
        /// Public, so other code can also pause sending; UpdateSetRefWeightValues checks it on
        /// every input change.
        /// </summary>
        public bool UpdateInstrumentEnabled
        {
            get { return _updateInstrumentEnabled; }
            set
            {
                _updateInstrumentEnabled = value;
                RaisePropertyChanged();
            }
        }

        #region INotifyPropertyChanged overrides

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each setter raises
        /// PropertyChanged for itself without passing a string.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// Every setter raises PropertyChanged even when the value is unchanged, so assigning the same
    /// value still triggers a reference-weight send.
    /// </summary>
    public class AutoWeightCalInput : IAutoWeightCalInput
    {
        public uint AutoEmptyLocation
        {
            get => _autoEmptyLocation;
            set
            {
                _autoEmptyLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoEmptyWeight
        {
            get => _autoEmptyWeight;
            set
            {
                _autoEmptyWeight = value;
                RaisePropertyChanged();
            }
        }
        public uint AutoLowLocation
        {
            get => _autoLowLocation;
            set
            {
                _autoLowLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoLowWeight
        {
            get => _autoLowWeight;
            set
            {
                _autoLowWeight = value;
                RaisePropertyChanged();
            }
        }
        public uint AutoHighLocation
        {
            get => _autoHighLocation;
            set
            {
                _autoHighLocation = value;
                RaisePropertyChanged();
            }
        }
        public double AutoHighWeight
        {
            get => _autoHighWeight;
            set
            {
                _autoHighWeight = value;
                RaisePropertyChanged();
            }
        }

        public float ValidationCriteria
        {
            get => _validationCriteria;
            set
            {
                _validationCriteria = value;
                RaisePropertyChanged();
            }
        }

        #region INotifyPropertyChanged overrides

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// These defaults apply until the user edits them or a non-manual calibration is read back;
        /// they are what StartWeightCal sends if nothing has changed them.
        /// </summary>
        private double _autoEmptyWeight = 325;
        private double _autoLowWeight = 425;
        private double _autoHighWeight = 1325;

        private float _validationCriteria = 0.1f;
        private uint _autoEmptyLocation = 23;
        private uint _autoLowLocation = 24;
        private uint _autoHighLocation = 24;
    }

    /// <summary>
    /// Setters notify without checking for change; ManualEmptyWeight is stored and notifies, but
    /// the reference-weight command always carries zero in its place.
    /// </summary>
    public class ManualWeightCalInput : IManualWeightCalInput
    {
        public double ManualEmptyWeight
        {
            get => _manualEmptyWeight;
            set
            {
                _manualEmptyWeight = value;
                RaisePropertyChanged();
            }
        }

        public double ManualLowWeight
        {
            get => _manualLowWeight;
            set
            {
                _manualLowWeight = value;
                RaisePropertyChanged();
            }
        }

        public double ManualHighWeight
        {
            get => _manualHighWeight;
            set
            {
                _manualHighWeight = value;
                RaisePropertyChanged();
            }
        }

        #region INotifyPropertyChanged overrides

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private double _manualEmptyWeight;
        private double _manualLowWeight = 100;
        private double _manualHighWeight = 1000;
    }
}
