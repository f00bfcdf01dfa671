using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;
using System.Linq;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// ViewModel for the Oscillation Fast Ramp UI
  /// </summary>
  public class AresOscillationFastRampViewModel : BaseAresOscillationViewModel
  {
    /// <summary>
    /// Creates a new instance of the AresOscillationFastRampViewModel class
    /// </summary>
    /// <param name="doc">The ResultsDoc</param>
    /// <param name="scalars">The ProcedureScalars</param>
    /// <param name="limits">The class limits</param>
    /// <param name="supportContinuousOsc">Whether continuous data collection is supported</param>
    /// <param name="instrument"></param>
    public AresOscillationFastRampViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true)
        : base(doc, scalars, limits, instrument, supportContinuousOsc, true)
    {
      // These checks run but do nothing for either scalar.
      if (scalars.Contains(RheologyScalarIds.ProcedureTemperatureRampRate))
      {
      }

      if (scalars.Contains(RheologyScalarIds.ProcedureTotalTime))
      {
      }

      //multiwave type and fast ramp always need to be continuous.
      var variablesToSetToContinuous = ValidatableProperties.Where(s => 
        ((IValidatableVariableProperty)s).VariableGuid == RheologyScalarIds.ProcedureMultiwaveType).ToList();

      // This is applied once, at construction. A later user change is not undone here.
      variablesToSetToContinuous.ForEach(s => s.DoubleValue = 1); //1 == "Continuous" 0 == "All Wave Forms 1", 2 == "Wave Form 1 Only"
    }

    public AresOscillationFastRampViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true)
        : base(doc, scalars, limits, instrument, supportContinuousOsc, true)
    {
      //multiwave type and fast ramp always need to be continuous.
      ValidatableProperties.Where(s =>
        ((IValidatableVariableProperty)s).VariableGuid == RheologyScalarIds.ProcedureMultiwaveType).ToList().ForEach(s => s.DoubleValue = 1);
    }
  }
}
