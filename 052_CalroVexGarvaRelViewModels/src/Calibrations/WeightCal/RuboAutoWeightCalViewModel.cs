/*
 * Holds the inputs for an automatic weight calibration: an auto-cal choice, a verify-after flag, a
 * pan number and a weight for each of three fixtures, and a validation criterion, along with a
 * scheduling service resolved at construction. Each validatable input is hooked through its
 * setter, so any change to it calls AssertCanExecuteChanges. CanStart allows starting only when
 * the base check passes and ValidateAllValidatableProperties succeeds. The constructor has to
 * create all seven inputs before the first validation pass, then clears both flags and asserts
 * command state once.
 */
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    internal class RuboAutoWeightCalViewModel : RuboBaseWeightCalModel, IRuboAutoWeightCalViewModel
    {
        
        #region Members

        /// <summary>
        /// The constructor sets AutoCalRadio to false, so this initial true never outlives
        /// construction.
        /// </summary>
        private bool _autoCalRadio = true;
        private bool _verifyAfterCheckBox;

        private IValidatableProperty _autoFixture1PanNumber;
        private IValidatableProperty _autoFixture2PanNumber;
        private IValidatableProperty _autoFixture3PanNumber;

        private IValidatableProperty _autoFixture1Weight;
        private IValidatableProperty _autoFixture2Weight;
        private IValidatableProperty _autoFixture3Weight;
        private IValidatableProperty _validationCriteria;
        private MercuryCommonSchedulingService.ISchedulingService _schedulingService;

        #endregion Members

        #region Constructor

        public RuboAutoWeightCalViewModel()
        {
            
            // Resolve comes from the base class; the result is stored through the property, so a
            // change notification is raised.
            SchedulingService = Resolve<MercuryCommonSchedulingService.ISchedulingService>();
            // The three pan numbers share one set of ValidatableProperty arguments and the three
            // weights another. Every assignment goes through a setter, which hooks
            // AutoWeightInputChanged.
            AutoFixture1PanNumber = new ValidatableProperty(1, 25, 0, 0);
            AutoFixture2PanNumber = new ValidatableProperty(1, 25, 0, 0);
            AutoFixture3PanNumber = new ValidatableProperty(1, 25, 0, 0);
            AutoFixture1Weight = new ValidatableProperty(0, 1500, 0, 3);
            AutoFixture2Weight = new ValidatableProperty(0, 1500, 0, 3);
            AutoFixture3Weight = new ValidatableProperty(0, 1500, 0, 3);
            ValidationCriteria = new ValidatableProperty(0.01, 1, 0, 2);

            // Runs only after all seven inputs exist; its return value is discarded here.
            ValidatablePropertyHelpers.ValidateAllValidatableProperties(this); //set validity
            // Setting AutoCalRadio to false also clears VerifyAfterCheckBox, so the next line
            // clears it a second time; each assignment raises a change notification.
            AutoCalRadio = false;
            VerifyAfterCheckBox = false;
            // This explicit assert is needed because the setters above only subscribe and do not
            // call it.
            AssertCanExecuteChanges();
        }
        #endregion Constructor

        #region Methods

        protected override bool CanStart(object arg)
        {
            // Passes null rather than arg to the base check. The && short-circuits, so the
            // validation pass, and any validity it refreshes, runs only when the base check allows
            // starting.
            return base.CanStart(null) && ValidatablePropertyHelpers.ValidateAllValidatableProperties(this);
        }

        protected override void OnStart(object obj)
        {
        }

        private void AutoWeightInputChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignores which property changed: any change to any of the seven inputs re-asserts
            // command state.
            AssertCanExecuteChanges();
        }
        #endregion Methods

        #region IRuboAutoWeightCalViewModel Properties

        public bool AutoCalRadio
        {
            get { return _autoCalRadio; }
            set
            {
                // The change is raised even when the value is unchanged. Setting true leaves
                // VerifyAfterCheckBox as it was; when false, the VerifyAfterCheckBox notification
                // is raised before this one.
                _autoCalRadio = value;
                //Turn off verify after cal when auto cal is deselected
                if(!value)
                {
                    VerifyAfterCheckBox = false;
                }
                RaisePropertyChanged("AutoCalRadio");
            }
        }

        public bool VerifyAfterCheckBox
        {
            get { return _verifyAfterCheckBox; }
            set
            {
                // Stored without checking AutoCalRadio; only the AutoCalRadio setter clears this
                // flag.
                _verifyAfterCheckBox = value;
                RaisePropertyChanged("VerifyAfterCheckBox");
            }
        }
        public IValidatableProperty AutoFixture1PanNumber
        {
            get
            {
                return _autoFixture1PanNumber;
            }
            set
            {
                // Detaching from the old instance keeps one subscription per slot, so a replaced
                // property no longer triggers AutoWeightInputChanged. The new value must not be
                // null, because the handler is attached to it without a check.
                if(_autoFixture1PanNumber != null)
                {
                    _autoFixture1PanNumber.PropertyChanged -= AutoWeightInputChanged;
                }
                _autoFixture1PanNumber = value;
                _autoFixture1PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture1PanNumber");
            }

        }
        public IValidatableProperty AutoFixture2PanNumber
        {
            get
            {
                return _autoFixture2PanNumber;
            }
            set
            {
                // Same swap as the first pan number: detach the handler from the old instance,
                // attach it to the new one, then notify.
                if(_autoFixture2PanNumber != null)
                {
                    _autoFixture2PanNumber.PropertyChanged -= AutoWeightInputChanged;
                }
                _autoFixture2PanNumber = value;
                _autoFixture2PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture2PanNumber");
            }

        }
        public IValidatableProperty AutoFixture3PanNumber
        {
            get
            {
                return _autoFixture3PanNumber;
            }
            set
            {
                if(_autoFixture3PanNumber != null)
                {
                    _autoFixture3PanNumber.PropertyChanged -= AutoWeightInputChanged;
                }
                // The field is replaced before subscribing, so the handler goes onto the new
                // instance.
                _autoFixture3PanNumber = value;
                _autoFixture3PanNumber.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture3PanNumber");
            }
        }
        public IValidatableProperty AutoFixture1Weight
        {
            get
            {
                return _autoFixture1Weight;
            }
            set
            {
                // The weight slots follow the pan number pattern, and all seven slots share
                // AutoWeightInputChanged.
                if(_autoFixture1Weight != null)
                {
                    _autoFixture1Weight.PropertyChanged -= AutoWeightInputChanged;
                }
                _autoFixture1Weight = value;
                _autoFixture1Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture1Weight");
            }
        }
        public IValidatableProperty AutoFixture2Weight
        {
            get
            {
                return _autoFixture2Weight;
            }
            set
            {
                if(_autoFixture2Weight != null)
                {
                    _autoFixture2Weight.PropertyChanged -= AutoWeightInputChanged;
                }
                _autoFixture2Weight = value;
                _autoFixture2Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture2Weight");
            }
        }
        public IValidatableProperty AutoFixture3Weight
        {
            get
            {
                return _autoFixture3Weight;
            }
            set
            {
                if(_autoFixture3Weight != null)
                {
                    _autoFixture3Weight.PropertyChanged -= AutoWeightInputChanged;
                }
                _autoFixture3Weight = value;
                _autoFixture3Weight.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("AutoFixture3Weight");
            }
        }

        #endregion  RuboAutoWeightCalViewModel Properties

        public IValidatableProperty ValidationCriteria
        {
            get
            {
                return _validationCriteria;
            }
            set
            {
                // Like the fixture inputs, changes to the criterion reach AutoWeightInputChanged
                // once it is attached here.
                if (_validationCriteria != null)
                {
                    _validationCriteria.PropertyChanged -= AutoWeightInputChanged;
                }
                _validationCriteria = value;
                _validationCriteria.PropertyChanged += AutoWeightInputChanged;
                RaisePropertyChanged("ValidationCriteria");
            }
        }

        public MercuryCommonSchedulingService.ISchedulingService SchedulingService
        {
            get => _schedulingService;
            set
            {
                // No subscription here: replacing the service raises only its own change
                // notification and does not re-assert command state.
                _schedulingService = value; 
                RaisePropertyChanged("SchedulingService");
            }
        }
    }
}
