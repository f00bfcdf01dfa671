/*
 * Supplies the Other Isothermal procedure screen with its termination and equilibrium variable
 * lists, read by key from the base's ScalarListScalars. The two constructors serve one instrument
 * interface family each and only forward their arguments to the base.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// UI for Other Isothermal procedure
  /// </summary>
  internal class AresOtherIsoViewModel : BaseAresProcedureViewModel
  {
    public AresOtherIsoViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    public AresOtherIsoViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    /// <summary>
    /// Reads the step termination and equilibrium lists, as the arbitrary wave view model does,
    /// rather than the gap lists used by the axial and extensional ones.
    /// </summary>
    public IScalarScalarListProperty TerminationVariables
    {
      get
      {
        return ScalarListScalars["TartProcStepTermVars"];
      }
    }

    public IScalarScalarListProperty EquilibriumVariables
    {
      get
      {
        return ScalarListScalars["TartProcStepEquilVars"];
      }
    }
  }
}
