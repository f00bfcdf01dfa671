/*
 * Drives semi-manual weight calibration. The user enters a low and a high reference weight, each
 * validated between 0 and 1500 and written to the transducer node's manual weight input, then
 * steps the calibration forward with two commands. Requests from the "WeightCalibrationAutomation"
 * facility can do the same things: start, step, or set a weight. Each command is enabled only
 * while calibration has begun and the node is waiting for that command's point. A notification is
 * posted whenever a command is found ready, and every accepted weight edit re-evaluates both
 * commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using RequestCenter;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Common.ThermalResources; 
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using static CalroVex.Utils.MainApp;
using TANotificationCenter;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    internal class SemiWeightCalViewModel : BaseWeightCalModel,ISemiWeightCalViewModel
    {
        public SemiWeightCalViewModel()
        {
            // Both commands share one continue action on the node; their can-execute checks are
            // what separate low from high.
            CalibrateLowCommand = new StrongDelegateCommand<object>(OnCalibrateLow, CanCalibrateLow);
            CalibrateHighCommand = new StrongDelegateCommand<object>(OnCalibrateHigh, CanCalibrateHigh);
            // Each property is seeded from the node's current manual weight with bounds 0 to 1500.
            // Assigning through the setter also subscribes SemiWeightInputChanged, so later edits
            // flow back to the node.
            SemiLowWeight = new ValidatableProperty(0d, 1500d, TransducerNode.WeightCal.ManualWeightInput.ManualLowWeight, 3);
            SemiHighWeight = new ValidatableProperty(0d, 1500d, TransducerNode.WeightCal.ManualWeightInput.ManualHighWeight, 3);
            ValidatablePropertyHelpers.ValidateAllValidatableProperties(this);
        }

        /// <summary>
        /// The base model gets the first chance at every request; this class only looks at requests
        /// the base declines.
        /// </summary>
        public override bool HandleRequest(RequestCenter.IRequest request)
        {
            bool handled = false;

            if ((handled = base.HandleRequest(request)))
            {
                return handled;
            }

            if (!request.Facility.Equals("WeightCalibrationAutomation"))
            {
                return false;
            }

            // The delegate sets the captured handled flag, and that flag is the method's return
            // value.
            App.InvokeForUI((NoArgumentDelgate)(() =>
            {
                switch (request.Command)
                {
                    case "OnStart":
                        // A start request is claimed only when its "which" info is "Semi-Auto";
                        // any other value leaves handled false.
                        string which = "";
                        if (request.Info.TryGetValue("which", out which) && which.Equals("Semi-Auto"))
                        {
                            OnStart(null);
                            handled = true;
                        }
                        break;
                    case "OnCalibrateLow":
                        OnCalibrateLow(null);
                        handled = true;
                        break;
                    case "OnCalibrateHigh":
                        OnCalibrateHigh(null);
                        handled = true;
                        break;
                    case "OnSetSemiLowWeight":
                        // InfoEx must be a Dictionary<string, object> holding a boxed double under
                        // "value"; any other boxed type fails the cast. The value goes straight to
                        // the node, bypassing the SemiLowWeight validation and its command
                        // re-evaluation.
                        TransducerNode.WeightCal.ManualWeightInput.ManualLowWeight = (double)((Dictionary<string, object>)request.InfoEx)["value"];
                        handled = true;
                        break;
                    case "OnSetSemiHighWeight":
                        TransducerNode.WeightCal.ManualWeightInput.ManualHighWeight = (double)((Dictionary<string, object>)request.InfoEx)["value"];
                        handled = true;
                        break;

                }
            }));

            return handled;
        }
        #region Binding Commands
        /// <summary>
        /// Requires the calibration to have begun and the node to be waiting for the low weight.
        /// Posting the ready notification is a side effect, so it repeats on every evaluation that
        /// returns true.
        /// </summary>
        private bool CanCalibrateLow(object arg)
        {
            var result = TransducerNode.CurrentCalibrationState == WeightCalibrationStates.WeightCalibrationBegin
                && TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.WaitingForLowWeight;

            if(result)
                NotificationCenter.Manager.post("CALIBRATE_LOW_READY", null);

            return result;
        }

        private void OnCalibrateLow(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal", false);
            // The node's current calibration point, not this method, decides which step is being
            // confirmed.
            TransducerNode.WeightCal.ContinueWeightCal();
        }
        private bool CanCalibrateHigh(object arg)
        {
            var result = TransducerNode.CurrentCalibrationState == WeightCalibrationStates.WeightCalibrationBegin
                && TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.WaitingForHighWeight;
            if (result)
                NotificationCenter.Manager.post("CALIBRATE_HIGH_READY", null);

            return result;
        }
        private void OnCalibrateHigh(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Continue Manual Weight Cal", false);
            TransducerNode.WeightCal.ContinueWeightCal();
        }
        #endregion Binding Commands

        #region Binding Properties
        public ICommand CalibrateLowCommand { get; private set; }
        public ICommand CalibrateHighCommand { get; private set; }
        private IValidatableProperty _semiLowWeight;
        public IValidatableProperty SemiLowWeight
        {
            get { return _semiLowWeight; }
            // The old property is unsubscribed before the new one is subscribed, so a replaced
            // property stops writing to the node.
            set
            {
                if( _semiLowWeight != null )
                {
                    _semiLowWeight.PropertyChanged -= SemiWeightInputChanged;
                }
                _semiLowWeight = value;
                _semiLowWeight.PropertyChanged += SemiWeightInputChanged;
                RaisePropertyChanged(nameof(SemiLowWeight));
            }
        }

        private IValidatableProperty _semiHighWeight;
        public IValidatableProperty SemiHighWeight
        {
            get { return _semiHighWeight; }
            set
            {
                if( _semiHighWeight != null )
                {
                    _semiHighWeight.PropertyChanged -= SemiWeightInputChanged;
                }
                _semiHighWeight = value;
                _semiHighWeight.PropertyChanged += SemiWeightInputChanged;
                RaisePropertyChanged(nameof(SemiHighWeight));
            }
        }
        
        #endregion Binding Properties

        #region Private Methods
        /// <summary>
        /// Pushes a new weight to the node only for "Value" changes that validation accepts.
        /// Rejected input leaves the node's previous weight in place, and the commands are not
        /// re-evaluated.
        /// </summary>
        private void SemiWeightInputChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value") { return; }
            // Assumes every sender is a ValidatableProperty, which holds for both properties
            // created in the constructor.
            if ((sender as ValidatableProperty).HasErrors) { return; }

            // Checking by reference lets one handler serve both properties.
            if (sender == SemiLowWeight)
            {
                TransducerNode.WeightCal.ManualWeightInput.ManualLowWeight = SemiLowWeight.DoubleValue;
            }
            if (sender == SemiHighWeight)
            {
                TransducerNode.WeightCal.ManualWeightInput.ManualHighWeight = SemiHighWeight.DoubleValue;
            }
            AssertCanExecuteChanges();
        }

        #endregion Private Methods
        /// <summary>
        /// The start notification is posted before the node begins calibrating in semi-manual mode.
        /// </summary>
        protected override void OnStart(object obj)
        {
            NotificationCenter.Manager.post("WeightCalibrationStart", null);
            NotificationService.LogDebugButtonPressMessage("Start Manual Weight Cal", false);
            TransducerNode.WeightCal.StartWeightCal(WeightCalibrationModes.WeightCalSemiManual);
        }

        /// <summary>
        /// Re-evaluation runs through Dispatcher, so buttons refresh on the UI thread even when the
        /// change came from elsewhere.
        /// </summary>
        protected override void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CalibrateLowCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CalibrateHighCommand, Dispatcher);
        }

        /// <summary>
        /// Gives the request lambda a concrete delegate type so it can be passed to
        /// App.InvokeForUI.
        /// </summary>
        private delegate void NoArgumentDelgate();
    }
}
