/*
 * Drives the instrument's weight calibration through SAInstrument.SendCommand and keeps local
 * copies of its state. The constructor creates the manual and auto reference-weight inputs and
 * hooks their PropertyChanged events to UpdateSetRefWeightValues. As a result, editing any input
 * sends a complete set-reference-weights command unless UpdateInstrumentEnabled is false.
 * StartWeightCal pushes the reference weights and then sends the start command, while
 * ContinueWeightCal and StopWeightCal send generic actions. Replies flow the other way:
 * UpdateParametersFromCalGet copies a calibration read into the inputs with sending switched off,
 * and the two UpdateStates methods map status messages onto CurrentCalMode,
 * CurrentCalibrationPoint and the FEP's CurrentCalibrationState.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber.Temperature_Calibration;
using CalroVex.Thermal.Common.ThermalResources;
using System.Windows.Forms;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    /// <summary>
    /// Steps run Empty, Lower, Upper; with no explicit values they are 0, 1 and 2.
    /// </summary>
    public enum WeightCalStep
    {
        Empty,
        Lower,
        Upper,
        // Names the weight calibration screens use for the same steps
        Weight1 = Empty,
        Weight2 = Lower,
        Weight3 = Upper
    }

    public class WeightCalImplementation: IWeightCalImplementation
    {
        /// <summary>
        /// Both inputs are subscribed only after they are built, so their field defaults raise no
        /// event and construction sends no command.
        /// </summary>
        public WeightCalImplementation(SAInstrument instrument)
        {
            _instrument = instrument;

            _manualWeightInput = new ManualWeightCalInput();
            _autoWeightCalInput = new AutoWeightCalInput();
            _manualWeightInput.PropertyChanged += UpdateSetRefWeightValues;
            _autoWeightCalInput.PropertyChanged += UpdateSetRefWeightValues;

        }
        #region Private methods
        /// <summary>
        /// Ignores sender and event arguments and sends every auto value plus the manual low and
        /// high weights each time, so StartWeightCal can call it with nulls.
        /// </summary>
        private void UpdateSetRefWeightValues(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // This is false while UpdateParametersFromCalGet copies a reply into the inputs, so
            // those assignments are not echoed back to the instrument.
            if (!UpdateInstrumentEnabled)
                return;

            var cmd = new MercuryTransducerSetReferenceWeightsCommand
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

            // A failed send is logged and dropped; the inputs keep their new values and nothing is
            // retried.
            var result = _instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Failed to send Set Reference Weight Command to instrument: " + result.Result.ToString());
                return;
            }

            //This is a special case - if an error occurs the instrument will reset the ref weights to the previous values
            //so we do not need to get any error return information.
            _instrument.Log.Debug($"AutoCal Parameters sent to the instrument: " +
                                  $"Empty location,{AutoWeightParameters.AutoEmptyLocation} Empty Weight {AutoWeightParameters.AutoEmptyWeight}, " +
                                  $"Low location,{AutoWeightParameters.AutoLowLocation} Low Weight {AutoWeightParameters.AutoLowWeight}, " +
                                  $"High location,{AutoWeightParameters.AutoHighLocation} High Weight {AutoWeightParameters.AutoHighWeight}, " +
                                  $"Validation Criteria: {AutoWeightParameters.ValidationCriteria}");

        }
        #endregion

        #region IWeightCalImplementation methods
        // Start the weight cal in the specified mode (auto or manual). The auto weight parameters 
        // need to have been set properly.
        public bool StartWeightCal(WeightCalibrationModes calMode)
        {
            // Reference weights go out first. If that send fails or updating is disabled, the
            // start command is still sent.
            UpdateSetRefWeightValues(null, null);
            // Returns false only when this start command's result is not Success; the earlier
            // reference-weight result does not affect it.
            var cmd = new MercuryTransducerStartWeightCalCommand { CalMode = calMode };

            var result = _instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Start Weight Cal Command Failed: result = " + result.Result.ToString());
                return false;
            }
            _instrument.Log.Debug("Start Weight Command successfully sent to the instrument");
            return true;
        }
       
        // Send ,Continue method to the instrument
        public bool ContinueWeightCal()
        {
            _instrument.Log.Debug("Sending continue weight cal to instrument");
            // Continue and stop are both sent as generic actions identified by a numeric code, and
            // differ only in that code.
            var result = _instrument.SendCommand(new MercuryGenericAction(50401281, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Continue Weight Cal Command Failed: result = " + result.Result.ToString());
                return false;
            }
            return true;
        }
        
        // Send ,Stop method to the instrument
        public bool StopWeightCal()
        {
            var cmd = new MercuryGenericAction(50401282, "GenericAction");

            var result = _instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Stop Weight Cal Command Failed: result = " + result.Result.ToString());
                return false;
            }
            _instrument.Log.Debug("Stop Weight Command successfully sent to the instrument");
            return true;
        }
        #endregion

        #region IWeightCalImplementation properties
        public WeightCalibrationModes CurrentCalMode
        {
            get { return _currentCalMode; }
            private set
            {
                // Repeated statuses with the same mode produce no log line and no event.
                if(_currentCalMode == value){return;}
                
                _currentCalMode = value;
                _instrument.Log.Debug("CurrentCalMode = " + value.ToString());
                RaisePropertyChanged();
            }
        }

        public WeightCalStep CurrentCalibrationPoint
        {
            get { return _currentCalibrationPoint; }
            private set
            {
                // Same guard as CurrentCalMode: only a change is logged and raised.
                if(_currentCalibrationPoint == value){return;}
                _currentCalibrationPoint = value;
                _instrument.Log.Debug("CurrentCalPoint = " + value.ToString());
                RaisePropertyChanged();
            }
        }
        #endregion

        #region IWeightCalParameters methods
        //-- Manual Cal parameters
        public IManualWeightCalInput ManualWeightInput
        {
            get { return _manualWeightInput; }
            set
            {
                // Replacing the object does not attach UpdateSetRefWeightValues to the new one.
                // The object built in the constructor stays subscribed, and edits to the new
                // object send nothing.
                _manualWeightInput = value;
                RaisePropertyChanged();
            }
        }
        //-- Auto Cal Parameters
        public IAutoWeightCalInput AutoWeightParameters
        {
            // There is no setter and the field is assigned only in the constructor, so the
            // subscribed object is always the one returned.
            get { return _autoWeightCalInput; }
        }

        #endregion

        #region IWeightCalParameters methods
        //-- Currently Applied
        public MercuryTransducerGetWeightCalResponse AppliedCalibration
        {
            get { return _appliedCalibration; }
            set
            {
                _appliedCalibration = value;
                RaisePropertyChanged();
            }
        }
       
        #endregion

        /// <summary>
        /// Rewrites the inputs from a calibration read. A non-Manual type fills the auto values and
        /// resets the manual ones to their defaults. A Manual type fills only the manual values and
        /// leaves the auto values as they were.
        /// </summary>
        public void UpdateParametersFromCalGet(MercuryTransducerGetWeightCalResponse response)
        {
            //HACK: Disable updating for instrument. To avoid changes in previous setting for calibration 
            UpdateInstrumentEnabled = false;

            // Example: a response with CalType Manual and ManualLowWeight 120.0 sets
            // ManualLowWeight to 120.0, while AutoEmptyWeight keeps its current value, 325.0 if it
            // was never changed.
            if (response.CalType != WeightCalibrationModes.Manual)
            {
                AutoWeightParameters.AutoEmptyLocation = response.AutoEmptyLocation;
                AutoWeightParameters.AutoEmptyWeight = response.AutoEmptyWeight;
                AutoWeightParameters.AutoLowLocation = response.AutoLowLocation;
                AutoWeightParameters.AutoLowWeight = response.AutoLowWeight;
                AutoWeightParameters.AutoHighLocation = response.AutoHighLocation;
                AutoWeightParameters.AutoHighWeight = response.AutoHighWeight;
                AutoWeightParameters.ValidationCriteria = response.ValidationCriteria;

                //NOTE: This should only be updated from the instrument on a mechanism reset.
                ManualWeightInput.ManualEmptyWeight = 0;
                // These equal the ManualWeightCalInput field defaults of 100.0 and 1000.0.
                ManualWeightInput.ManualLowWeight = 100.0;
                ManualWeightInput.ManualHighWeight = 1000.0;
                
            }
            else
            {
                ManualWeightInput.ManualEmptyWeight = response.ManualEmptyWeight;
                ManualWeightInput.ManualLowWeight = response.ManualLowWeight;
                ManualWeightInput.ManualHighWeight = response.ManualHighWeight;
            }

            // Restored only after all assignments, so the ten (auto branch) or three (manual
            // branch) property changes above send nothing; later edits send again.
            UpdateInstrumentEnabled = true;

        }

        /// <summary>
        /// Throws if FEP is not an IMercurySAAFep, because the cast result is used without a null check.
        /// </summary>
        public void UpdateStatesFromGetStatus(SAFepGetWeightCalStatusResponse response)
        {
            // Mode and FEP state are set before the point, so listeners to CurrentCalibrationPoint
            // already see the new mode.
            CurrentCalMode = response.CalibrationType;
            (_instrument.FEP as IMercurySAAFep).CurrentCalibrationState = response.CalibrationState;
            if (response.CalibrationPoint == WeightCalibrationPoint.Empty)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
                return;
            }
            // Example: a CalibrationPoint other than Empty with CalibrationWeightRange Empty gives
            // Lower; any other range gives Upper.
            CurrentCalibrationPoint = response.CalibrationWeightRange == WeightCalibrationPoint.Empty ? WeightCalStep.Lower : WeightCalStep.Upper;
            
        }

        /// <summary>
        /// Applies the same mapping as UpdateStatesFromGetStatus, to a
        /// MercuryTransducerWeightCalStatus instead of a get-status reply, and uses the same
        /// unchecked FEP cast.
        /// </summary>
        public void UpdateStatesFromStatus(MercuryTransducerWeightCalStatus status)
        {
            CurrentCalMode = status.CalibrationType;
            (_instrument.FEP as IMercurySAAFep).CurrentCalibrationState = status.CalibrationState;
            if (status.CalibrationPoint == WeightCalibrationPoint.Empty)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
                return;
            }

            CurrentCalibrationPoint = status.CalibrationWeightRange == WeightCalibrationPoint.Empty ? WeightCalStep.Lower : WeightCalStep.Upper;
        }

        //Property for enabling/disabling triggering of Instrument data changes.
        public bool UpdateInstrumentEnabled
        {
            get { return _updateInstrumentEnabled; }
            set
            {
                // Raises PropertyChanged on this object, not on the inputs, so toggling it never
                // triggers UpdateSetRefWeightValues.
                _updateInstrumentEnabled = value;
                RaisePropertyChanged();
            }
        }

        #region INotify support
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Privates
        /// <summary>
        /// Used for every command send, for logging and for reaching the FEP.
        /// </summary>
        private SAInstrument _instrument;
        private IManualWeightCalInput _manualWeightInput;
        private IAutoWeightCalInput _autoWeightCalInput;
        private WeightCalibrationModes _currentCalMode;
        private WeightCalStep _currentCalibrationPoint;
        /// <summary>
        /// Starts as a new object, so the getter returns a non-null value until null is assigned.
        /// </summary>
        private MercuryTransducerGetWeightCalResponse _appliedCalibration = new MercuryTransducerGetWeightCalResponse() { GUID = Guid.Empty};
        /// <summary>
        /// Starts true, so edits made through the inputs are sent right after construction.
        /// </summary>
        private bool _updateInstrumentEnabled = true;
        #endregion
    }
}
