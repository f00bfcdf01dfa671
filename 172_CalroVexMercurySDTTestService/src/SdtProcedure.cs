using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

namespace CalroVex.MercurySDTTestService
{
    public class SdtProcedure : Procedure, ISdtProcedure
    {
        private bool _skipWeightStabilization;
        private IValidatableVariableProperty _coolUntilTemperature;
        private IValidatableVariableProperty _coolForTime;
        private IValidatableProperty _endOfTestDelay;
        private double _minValue;
        private double _maxValue;

        /// <summary>
        /// Air cooling starts enabled, while weight stabilisation skip starts false.
        /// </summary>
        private bool _airCoolEnable = true;

        public SdtProcedure(IUnitsService unitsService, IMercuryInstrument instrumentService, INotificationService notificationService)  : base(unitsService, instrumentService, notificationService)
        {
            // Only the upper limit is set here; MinValue stays at the default of 0 unless the
            // caller changes it.
            MaxValue = 600;
            // The last constructor argument looks like a decimal-place count, and the fifth flag
            // differs between the cool temperature and the cool time; their meaning is defined by
            // ValidatableVariableProperty.
            CoolUntilTemperature = new ValidatableVariableProperty(15, 100, 30, _temperatureVariable, false, 2);
            CoolForTime = new ValidatableVariableProperty(0, 60, 5, _timeVariable, true, 1);
            EndOfTestDelay = new ValidatableProperty(0, 200, 0, 2);
        }

        /// <summary>
        ///  reporesents a profile property to see if the weight is stable before running the procedure
        /// </summary>
        public bool SkipWeightStabilization
        {
            get
            {
                return _skipWeightStabilization;
            }
            set
            {
                RaisePropertyChanged(value, ref _skipWeightStabilization,()=> SkipWeightStabilization);
            }
        }

        public bool AirCoolEnable
        {
            get { return _airCoolEnable; }
            set
            {
                RaisePropertyChanged(value, ref _airCoolEnable, () => AirCoolEnable);
            }
        }

        public IValidatableVariableProperty CoolUntilTemperature
        {
            get { return _coolUntilTemperature; }
            set
            {
                // Detach and dispose the old instance before replacing it, so a discarded property
                // no longer raises errors or changes into this procedure and is not leaked.
                if (_coolUntilTemperature != null)
                {
                    _coolUntilTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _coolUntilTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _coolUntilTemperature.Dispose();
                }

                _coolUntilTemperature = value;
                // Null is accepted so that Clone and Dispose can clear the property without
                // attaching handlers to nothing.
                if (_coolUntilTemperature != null)
                {
                    _coolUntilTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _coolUntilTemperature.PropertyChanged += AdvancedOptionChanged;
                }
                // Raised even when the new value is null, so bindings see the property being
                // cleared.
                RaisePropertyChanged("CoolUntilTemperature");
            }

        }
        public IValidatableVariableProperty CoolForTime
        {
            get
            {
                return _coolForTime;
            } private set
            {
                if (_coolForTime != null)
                {
                    _coolForTime.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _coolForTime.PropertyChanged -= AdvancedOptionChanged;
                    _coolForTime.Dispose();
                }

                _coolForTime = value;
                if (_coolForTime != null)
                {
                    _coolForTime.ErrorsChanged += ValidateablePropertyErrorChange;
                    _coolForTime.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("CoolForTime");
            }
        }
        public IValidatableProperty EndOfTestDelay
        {
            get { return _endOfTestDelay; }
            private set
            {
                if (_endOfTestDelay != null)
                {
                    _endOfTestDelay.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _endOfTestDelay.PropertyChanged -= AdvancedOptionChanged;
                    _endOfTestDelay.Dispose();
                }

                _endOfTestDelay = value;
                if (_endOfTestDelay != null)
                {
                    _endOfTestDelay.ErrorsChanged += ValidateablePropertyErrorChange;
                    _endOfTestDelay.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("EndOfTestDelay");
            }
        }

        /// <summary>
        /// represents the minimum temperature
        /// </summary>
        public override double MinValue
        {
            get { return _minValue; }
            // Plain field storage that raises no change notification and does no check against
            // MaxValue.
            set { _minValue = value; }
        }
        /// <summary>
        /// represents the maximum temperature
        /// </summary>
        public override double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }
       
        /// <summary>
        /// Copies the data from the given parameter object into this object.
        /// </summary>
        /// <param name="o">
        /// the object to copy from
        /// </param>
        public override void CopyFrom(Object o)
        {
            // Copy the local variables
            base.CopyFrom(o);

            // The following needs to be here because the return value being ignored is part of the programmers contract, and is allowed to be ignored.
            // The use of 'as' coupled with checkparameter forAsFailure provides safety from  improper type casting.
            ISdtProcedure isdtProcedureObject = o as ISdtProcedure;
            // Null is passed as the message argument; a source that is not an ISdtProcedure fails
            // here, before any field of this object is overwritten, although base.CopyFrom has
            // already run.
            CheckParameter.ForAsFailure(isdtProcedureObject, null);

            // Each validatable property is cloned rather than shared, because the setter disposes
            // the previous instance; sharing one object between two procedures would let either of
            // them dispose it under the other.
            CoolUntilTemperature = (IValidatableVariableProperty)isdtProcedureObject.CoolUntilTemperature.Clone();
            CoolForTime = (IValidatableVariableProperty)isdtProcedureObject.CoolForTime.Clone();
            EndOfTestDelay = (IValidatableProperty)isdtProcedureObject.EndOfTestDelay.Clone();

            AirCoolEnable = isdtProcedureObject.AirCoolEnable;

            // copy skip weightstabliztion setting
            SkipWeightStabilization = isdtProcedureObject.SkipWeightStabilization;
        }

        /// <summary>
        /// Make a replica of this object.
        /// </summary>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        public override Object Clone()
        {
            // The constructor builds default properties: cool-to temperature 15 to 100 with
            // default 30, cool time 0 to 60 with default 5, and end-of-test delay 0 to 200 with
            // default 0.
            SdtProcedure clone = new SdtProcedure(UnitsService, _instrumentService, _notificationService);

            // set these up so they are null until filled by copy. Note that clone filled in by copy from.
            clone.CoolUntilTemperature = null;
            // Clearing the defaults first disposes them straight away and unhooks their handlers,
            // so CopyFrom replaces null instead of disposing freshly built objects a second time.
            clone.CoolForTime = null;
            clone.EndOfTestDelay = null;

			// Clone the local data
            clone.CopyFrom(this);

            return clone;
        }

        /// <summary>
        /// The following requests a class resource release
        /// </summary>
        public override void Dispose()
        {
            // Call the base first
            base.Dispose();

            // Dispose of your stuff here
            CoolUntilTemperature = null;
            // Assigning null goes through the setters, which unhook the handlers and dispose each
            // validatable property; base.Dispose runs first.
            CoolForTime = null;
            EndOfTestDelay = null;
		}
	}
}
