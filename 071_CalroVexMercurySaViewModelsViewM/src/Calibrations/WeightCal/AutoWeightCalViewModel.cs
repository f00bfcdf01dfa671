using System;
using System.ComponentModel;
using CalroVex.Common.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSchedulingService;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Auto calibration form for three fixtures (empty, low, high pan) of the SA balance, written
    /// from its caller (the SA view models module) after the TGA auto weight calibration view
    /// model. Each input is a validated field that writes its value to the FEP node's weight
    /// parameters only while it is valid.
    /// </summary>
    internal class AutoWeightCalViewModel : BaseWeightCalModel, IAutoWeightCalViewModel
    {
        #region Private

        private bool _verifyAfterCheckBox;
        private bool _autoCalRadio = true;
        private IValidatableProperty _autoFixture1PanNumber;
        private IValidatableProperty _autoFixture2PanNumber;
        private IValidatableProperty _autoFixture3PanNumber;
        private IValidatableProperty _autoFixture1Weight;
        private IValidatableProperty _autoFixture2Weight;
        private IValidatableProperty _autoFixture3Weight;
        private IValidatableProperty _validationCriteria;
        private ISchedulingService _schedulingService;

        #endregion

        #region Public Methods

        public AutoWeightCalViewModel()
        {
            SchedulingService = Resolve<ISchedulingService>();

            // Pan numbers are limited to 1 through 25 with 0 decimals. Weights are limited to 0
            // through 1500 with 3 decimals. The validation criteria is limited to 0.01 through 1
            // with 2 decimals. Each field starts from the value the instrument currently holds.
            AutoFixture1PanNumber = new ValidatableProperty(1, 25, (double)FepNode.WeightCal.AutoWeightParameters.AutoEmptyLocation, 0);
            AutoFixture2PanNumber = new ValidatableProperty(1, 25, (double)FepNode.WeightCal.AutoWeightParameters.AutoLowLocation, 0);
            AutoFixture3PanNumber = new ValidatableProperty(1, 25, (double)FepNode.WeightCal.AutoWeightParameters.AutoHighLocation, 0);

            AutoFixture1Weight = new ValidatableProperty(0, 1500, FepNode.WeightCal.AutoWeightParameters.AutoEmptyWeight, 3);
            AutoFixture2Weight = new ValidatableProperty(0, 1500, FepNode.WeightCal.AutoWeightParameters.AutoLowWeight, 3);
            AutoFixture3Weight = new ValidatableProperty(0, 1500, FepNode.WeightCal.AutoWeightParameters.AutoHighWeight, 3);
            ValidationCriteria = new ValidatableProperty(0.01, 1, (double)FepNode.WeightCal.AutoWeightParameters.ValidationCriteria, 2);

            // Validate every field up front so that stored values already out of range disable
            // Start before the user edits anything.
            ValidatablePropertyHelpers.ValidateAllValidatableProperties(this);

            // The radio and checkbox reflect the instrument's current mode. The radio must be set
            // before the checkbox, because setting the radio to false clears the checkbox.
            AutoCalRadio = (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.AutomaticEmptyLowHighPan) || (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.AutomaticEmptyLowHighPanVerify);
            VerifyAfterCheckBox = FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.AutomaticEmptyLowHighPanVerify;
            AssertCanExecuteChanges();
        }

        protected override bool CanStart(object arg)
        {
            // The base condition is evaluated with null instead of arg. Start stays disabled while
            // any validated field has an error.
            return base.CanStart(null) && ValidatablePropertyHelpers.AllValidatablePropertiesValid(this);
        }

        /// <summary>
        /// Choosing verify-only ignores VerifyAfterCheckBox. Calibration mode uses it to pick
        /// between calibrating alone and calibrating followed by verification.
        /// </summary>
        protected override void OnStart(object obj)
        {
            if (AutoCalRadio)
            {
                if (VerifyAfterCheckBox)
                {
                    NotificationService.LogDebugButtonPressMessage("Start Auto Weight Cal and Verify");
                    FepNode.WeightCal.StartWeightCal(WeightCalibrationModes.AutomaticEmptyLowHighPanVerify);
                }
                else
                {
                    NotificationService.LogDebugButtonPressMessage("Start Auto Weight Cal");
                    FepNode.WeightCal.StartWeightCal(WeightCalibrationModes.AutomaticEmptyLowHighPan);
                }
            }
            else
            {
                NotificationService.LogDebugButtonPressMessage("Start Auto Verify");
                FepNode.WeightCal.StartWeightCal(WeightCalibrationModes.AutomaticVerifyEmptyLowHighPan);
            }
        }

        /// <summary>
        /// Shared change handler for all seven fields. An invalid value is never pushed to the
        /// instrument, but command state is still refreshed so Start can become disabled.
        /// </summary>
        void AutoWeightInputChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender as ValidatableProperty).HasErrors)
            {
                AssertCanExecuteChanges();
                return;
            }

            if (sender == AutoFixture1Weight)
            {
                FepNode.WeightCal.AutoWeightParameters.AutoEmptyWeight = AutoFixture1Weight.DoubleValue;
            }

            if (sender == AutoFixture2Weight)
            {
                FepNode.WeightCal.AutoWeightParameters.AutoLowWeight = AutoFixture2Weight.DoubleValue;
            }

            if (sender == ValidationCriteria)
            {
                // The instrument stores the tolerance as a float, so the double loses precision
                // here.
                FepNode.WeightCal.AutoWeightParameters.ValidationCriteria = (float)ValidationCriteria.DoubleValue;
            }

            if (sender == AutoFixture3Weight)
            {
                FepNode.WeightCal.AutoWeightParameters.AutoHighWeight = AutoFixture3Weight.DoubleValue;
            }

            if (sender == AutoFixture1PanNumber)
            {
                // Pan numbers are whole numbers within 1 to 25 once valid, so the uint cast does
                // not truncate or wrap.
                FepNode.WeightCal.AutoWeightParameters.AutoEmptyLocation = (uint)AutoFixture1PanNumber.DoubleValue;
            }

            if (sender == AutoFixture2PanNumber)
            {
                FepNode.WeightCal.AutoWeightParameters.AutoLowLocation = (uint)AutoFixture2PanNumber.DoubleValue;
            }

            if (sender == AutoFixture3PanNumber)
            {
                FepNode.WeightCal.AutoWeightParameters.AutoHighLocation = (uint)AutoFixture3PanNumber.DoubleValue;
            }
            AssertCanExecuteChanges();
        }

        #endregion

        #region Public Properties

        public bool AutoCalRadio
        {
            get => _autoCalRadio;
            set
            {
                _autoCalRadio = value;
                // Leaving calibration mode clears verify-after, so switching back to calibration
                // starts without verification unless the user checks it again.
                if (!value)
                    VerifyAfterCheckBox = false;

                RaisePropertyChanged("AutoCalRadio");
            }
        }

        public bool VerifyAfterCheckBox
        {
            get => _verifyAfterCheckBox;
            set
            {
                _verifyAfterCheckBox = value;
                RaisePropertyChanged("VerifyAfterCheckBox");
            }
        }

        public IValidatableProperty AutoFixture1PanNumber
        {
            get => _autoFixture1PanNumber;
            set
            {
                // Each replacement detaches and disposes the previous field before hooking the new
                // one, so old fields do not keep firing the handler. A null value throws when the
                // handler is attached.
                if (_autoFixture1PanNumber != null)
                {
                    _autoFixture1PanNumber.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture1PanNumber.Dispose();
                }
                _autoFixture1PanNumber = value;
                _autoFixture1PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture1PanNumber");
            }
        }

        public IValidatableProperty AutoFixture2PanNumber
        {
            get => _autoFixture2PanNumber;
            set
            {
                if (_autoFixture2PanNumber != null)
                {
                    _autoFixture2PanNumber.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture2PanNumber.Dispose();
                }
                _autoFixture2PanNumber = value;
                _autoFixture2PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture2PanNumber");
            }
        }

        public IValidatableProperty AutoFixture3PanNumber
        {
            get => _autoFixture3PanNumber;
            set
            {
                if (_autoFixture3PanNumber != null)
                {
                    _autoFixture3PanNumber.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture3PanNumber.Dispose();
                }
                _autoFixture3PanNumber = value;
                _autoFixture3PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture3PanNumber");
            }
        }

        public IValidatableProperty AutoFixture1Weight
        {
            get => _autoFixture1Weight;
            set
            {
                if (_autoFixture1Weight != null)
                {
                    _autoFixture1Weight.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture1Weight.Dispose();
                }
                _autoFixture1Weight = value;
                _autoFixture1Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture1Weight");
            }
        }

        public IValidatableProperty AutoFixture2Weight
        {
            get => _autoFixture2Weight;
            set
            {
                if (_autoFixture2Weight != null)
                {
                    _autoFixture2Weight.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture2Weight.Dispose();
                }
                _autoFixture2Weight = value;
                _autoFixture2Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture2Weight");
            }
        }

        public IValidatableProperty AutoFixture3Weight
        {
            get => _autoFixture3Weight;
            set
            {
                if (_autoFixture3Weight != null)
                {
                    _autoFixture3Weight.PropertyChanged -= AutoWeightInputChanged;
                    _autoFixture3Weight.Dispose();
                }
                _autoFixture3Weight = value;
                _autoFixture3Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture3Weight");
            }
        }

        public IValidatableProperty ValidationCriteria
        {
            get => _validationCriteria;
            set
            {
                if (_validationCriteria != null)
                {
                    _validationCriteria.PropertyChanged -= AutoWeightInputChanged;
                    _validationCriteria.Dispose();
                }
                _validationCriteria = value;
                _validationCriteria.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("ValidationCriteria");
            }
        }

        /// <summary>
        /// SchedulingService for checking if instrument can change states
        /// </summary>
        public ISchedulingService SchedulingService
        {
            get => _schedulingService;
            set
            {
                _schedulingService = value;
                RaisePropertyChanged("SchedulingService");
            }
        }
        #endregion
    }
}
