/*
 * Extends the flow ramp view model with a choice of which flow quantity the sweep controls. The
 * constructors subscribe to PropertyChanged on the ProcedureFlowControlledVariable property.
 * Whenever that property changes, the view is told that IncrementVariable and DiscreteVariable
 * have changed. Bindings then re-read those getters, which pick a property by the selector's
 * integer value. Dispose removes this subscription before the ramp class unhooks its own scalar
 * handlers.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using System.Collections.Generic;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// ViewModel for the Sweep UI in the Ares Flow
  /// </summary>
  public class AresFlowSweepViewModel : AresFlowRampViewModel
  {
    public AresFlowSweepViewModel(IResultsDoc doc,
      ScalarBucket scalars,
      List<ILimitsPool> limits,
      ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
      ValidatableProperties["ProcedureFlowControlledVariable"].PropertyChanged += ProcedureFlowControlledVariableChanged;
    }

    public AresFlowSweepViewModel(IResultsDoc doc,
      ScalarBucket scalars,
      List<ILimitsPool> limits,
      CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
      ValidatableProperties["ProcedureFlowControlledVariable"].PropertyChanged += ProcedureFlowControlledVariableChanged;
    }

    private void ProcedureFlowControlledVariableChanged(object sender, PropertyChangedEventArgs e)
    {
      // Both names are raised because both getters switch on the same selector. Raising only one
      // would leave the other combo box bound to the previously selected quantity.
      RaisePropertyChanged("IncrementVariable");
      RaisePropertyChanged("DiscreteVariable");
    }

    /// <summary>
    /// Returns the scalar that is matched in the ReferenceValueUnitsRate combo box.
    /// </summary>
    public IValidatableScalarProperty IncrementVariable
    {
      get
      {
        // 0 selects shear rate, 1 angular velocity, 2 stress and 3 torque. Any other value,
        // including negatives, falls through to the oscillatory strain percent increment.
        switch (ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt)
        {
          case 0:
            return ValidatableProperties["ProcedureShearRateIncrement"];
          case 1:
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
    /// Returns the scalar that is matched in the DiscreteReferenceValueUnits combo box.
    /// </summary>
    public IScalarDoubleListProperty DiscreteVariable
    {
      get
      {
        // Only four discrete lists exist, so 3 and every value outside 0 to 2 yield the torque
        // list. For example, a selector of 5 gives the strain percent increment in
        // IncrementVariable but the torque list here.
        switch (ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt)
        {
          case 0:
            return ListScalars["ProcedureDiscreteShearRates"];
          case 1:
            return ListScalars["ProcedureDiscreteAngularVelocities"];
          case 2:
            return ListScalars["ProcedureDiscreteStresses"];
          default:
                        return ListScalars["ProcedureDiscreteTorques"];
        }
      }
    }

    public override void Dispose()
    {
      ValidatableProperties["ProcedureFlowControlledVariable"].PropertyChanged -= ProcedureFlowControlledVariableChanged;
      base.Dispose();
    }
  }
}
