/*
 * Flow sweep view model that adds two mode-dependent bindings to the flow ramp behaviour.
 * IncrementVariable and DiscreteVariable each choose a property by the integer value of
 * ProcedureFlowControlledVariable. When that variable changes, the class raises change
 * notifications for both names, so bound UI re-reads the getters and picks up the new scalar. The
 * handler added in the constructor is removed in Dispose before the ramp base class releases its
 * own subscriptions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.TartSupport.AresG3.TartUI.ViewModels;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region AresFlowSweepViewModel

    public class AresFlowSweepViewModel : AresFlowRampViewModel
    {
        public AresFlowSweepViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {
            // The string key is used without a check, so ProcedureFlowControlledVariable must
            // already exist in ValidatableProperties when the base constructor returns.
            ValidatableProperties["ProcedureFlowControlledVariable"].PropertyChanged += ProcedureFlowControlledVariableChanged;
        }

        /// <summary>
        /// Raise updates for the increment and discrete variables
        /// </summary>
        private void ProcedureFlowControlledVariableChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only notifications are raised here. The new targets are resolved when the getters
            // next run.
            RaisePropertyChanged("IncrementVariable");
            RaisePropertyChanged("DiscreteVariable");
        }

        /// <summary>
        /// Return the increment variable based on the current mode
        /// </summary>
        public IValidatableScalarProperty IncrementVariable
        {
            get
            {
                // Example: a controlled variable of 1 returns ProcedureAngularVelocityIncrement,
                // and 2 and 3 map to the stress and torque increments. Values outside 0 to 3 take
                // the default branch.
                switch (ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt)
                {
                    case 0: // Rate
                        return ValidatableProperties["ProcedureShearRateIncrement"];
                    case 1: // Speed
                        return ValidatableProperties["ProcedureAngularVelocityIncrement"];
                    case 2:
                        return ValidatableProperties["ProcedureStressIncrement"];
                    case 3:
                        return ValidatableProperties["ProcedureTorqueIncrement"];
                    default:
                        return ValidatableProperties["ProcedureOscillatoryStrainPercentIncrement"];
                }
            }
        }

        /// <summary>
        /// Return the discrete series variable based on the current mode 
        /// </summary>
        public IScalarDoubleListProperty DiscreteVariable
        {
            get
            {
                // Uses the same mapping as IncrementVariable for 0 to 2. Any other value,
                // including 3, returns the torque list.
                switch (ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt)
                {
                    case 0: // Rate
                        return ListScalars["ProcedureDiscreteShearRates"];
                    case 1: // Speed
                        return ListScalars["ProcedureDiscreteAngularVelocities"];
                    case 2:
                        return ListScalars["ProcedureDiscreteStresses"];
                    default:
                        return ListScalars["ProcedureDiscreteTorques"];
                }
            }
        }

        #region IDispose Members

        /// <summary>
        /// Call this to release all resources when a view model is disposed.
        /// </summary>
        public override void Dispose()
        {
            // Detach first, then let the ramp base class remove its scalar subscriptions.
            ValidatableProperties["ProcedureFlowControlledVariable"].PropertyChanged -= ProcedureFlowControlledVariableChanged;
            base.Dispose();
        }

        #endregion
    }

    #endregion
}
