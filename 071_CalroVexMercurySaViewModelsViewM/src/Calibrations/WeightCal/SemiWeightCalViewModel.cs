/*
 * Drives a manual-mode weight calibration through the FEP node. OnStart begins a manual weight
 * cal, and the low and high commands each continue it, each enabled only in the manual state at
 * its own step. Two validated weight inputs, each ranged 0.0 to 1500.0, write their values into
 * the node's manual weight input when they change without errors. After each write, command
 * enablement is re-evaluated so the buttons follow the node.
 */
using System.Windows;
using System.Windows.Input;
using CalroVex.Common.General;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.InstrumentMercurySa.Nodes;


namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Semi-manual weight calibration for SA
    /// </summary>
    internal class SemiWeightCalViewModel : BaseWeightCalModel, ISemiWeightCalViewModel
    {
        #region Local Variables

        /// <summary>
        /// The setters move the change subscription when these are replaced, so only the current
        /// input objects write to the node.
        /// </summary>
        private IValidatableProperty _semiLowWeight;
        private IValidatableProperty _semiHighWeight;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the ViewModel
        /// </summary>
        public SemiWeightCalViewModel()
        {
            // initialize the commands
            CalibrateLowCommand = new StrongDelegateCommand<object>(OnCalibrateLow, CanCalibrateLow);
            CalibrateHighCommand = new StrongDelegateCommand<object>(OnCalibrateHigh, CanCalibrateHigh);

            // Instantiate the weight input objects with the correct dependency values
            SemiLowWeight = new ValidatableProperty(0.0,
                1500.0,
                FepNode.WeightCal.ManualWeightInput.ManualLowWeight,
                3
                );

            // Both inputs must exist before the initial validation call below runs over this view
            // model.
            SemiHighWeight = new ValidatableProperty(0.0,
                1500.0,
                FepNode.WeightCal.ManualWeightInput.ManualHighWeight,
                3
                );

            // Initial validation
            ValidatablePropertyHelpers.ValidateAllValidatableProperties(this);
        }

        #endregion

        #region Commands

        // Sets up commands which will be bound to the UI Definition
        /// <inheritdoc />
        public ICommand CalibrateLowCommand { get; private set; }
        /// <inheritdoc />
        public ICommand CalibrateHighCommand { get; private set; }

        #endregion

        #region Properties

        // Values for low and high weight inputs
        /// <inheritdoc />
        public IValidatableProperty SemiLowWeight
        {
            get => _semiLowWeight;
            set
            {
                // Unhooking the old input first stops a replaced object from still writing to the
                // node. The null check covers the first assignment, made from the constructor.
                if (_semiLowWeight != null) _semiLowWeight.PropertyChanged -= SemiWeightInputChanged;
                _semiLowWeight = value;
                _semiLowWeight.PropertyChanged += SemiWeightInputChanged;

                RaisePropertyChanged(nameof(SemiLowWeight));
            }
        }
        /// <inheritdoc />
        public IValidatableProperty SemiHighWeight
        {
            get => _semiHighWeight;
            set
            {
                // The high input follows the same unhook, replace, hook order as the low input.
                if (_semiHighWeight != null) _semiHighWeight.PropertyChanged -= SemiWeightInputChanged;
                _semiHighWeight = value;
                _semiHighWeight.PropertyChanged += SemiWeightInputChanged;

                RaisePropertyChanged(nameof(SemiHighWeight));
            }
        }

        #endregion

        #region Event Handlers and Commands

        private bool CanCalibrateLow(object arg)
        {
            // Low is enabled only in the Manual state at the Lower step. For example, in Manual at
            // Upper, only the high command is enabled.
            return FepNode.CurrentCalibrationState == WeightCalibrationStates.Manual && FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Lower;
        }

        private void OnCalibrateLow(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal", false, null);

            // Low and high send the same log text and the same node call, and differ only in which
            // step enables them.
            FepNode.WeightCal.ContinueWeightCal();
        }

        private bool CanCalibrateHigh(object arg)
        {
            return FepNode.CurrentCalibrationState == WeightCalibrationStates.Manual && FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Upper;
        }

        private void OnCalibrateHigh(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal", false, null);

            FepNode.WeightCal.ContinueWeightCal();
        }

        /// <summary>
        /// The handler is shared by both inputs, and the sender decides which node value is
        /// written.
        /// </summary>
        private void SemiWeightInputChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only interested in the Value property being changed
            if (e.PropertyName != nameof(ValidatableProperty.Value)) return;

            // If there are Validation errors, then exit.
            if (((ValidatableProperty)sender).HasErrors == true) return;

            // The sender is compared by reference with the current inputs, so an error-free value
            // of 250.5 typed into the low input is written to ManualLowWeight only.
            if (sender == SemiLowWeight) FepNode.WeightCal.ManualWeightInput.ManualLowWeight = SemiLowWeight.DoubleValue;
            if (sender == SemiHighWeight) FepNode.WeightCal.ManualWeightInput.ManualHighWeight = SemiHighWeight.DoubleValue;

            // Inform UI of CanExecute changes
            AssertCanExecuteChanges();
        }

        #endregion

        #region Protected/Private Methods

        /// <inheritdoc />
        protected override void OnStart(object obj)
        {
            // This sets the node into manual mode, and both calibrate commands depend on that
            // state afterward.
            NotificationService.LogDebugButtonPressMessage("Start Manual Weight Cal", false, null);

            FepNode.WeightCal.StartWeightCal(WeightCalibrationModes.Manual);
        }

        /// <inheritdoc />
        protected override void AssertCanExecuteChanges()
        {
            base.AssertCanExecuteChanges();
            // Base commands are re-evaluated first, then both calibration commands, on the view
            // model's Dispatcher.
            CalibrateLowCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            CalibrateHighCommand.ReEvaluateCanExecuteCommand(Dispatcher);
        }

        #endregion
    }
}
