/*
 * Supplies the Other Extensional procedure screen with its termination and equilibrium variable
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
  /// UI for Other Extensional procedure
  /// </summary>
  internal class AresOtherExtensionalViewModel : BaseAresProcedureViewModel
  {
    public AresOtherExtensionalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    public AresOtherExtensionalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    /// <summary>
    /// Reads the gap lists, the same keys the axial view model uses, rather than the step lists of
    /// the isothermal one.
    /// </summary>
    public IScalarScalarListProperty TerminationVariables
    {
      get
      {
        return ScalarListScalars["TartProcGapTermVars"];
      }
    }

    public IScalarScalarListProperty EquilibriumVariables
    {
      get
      {
        return ScalarListScalars["TartProcGapEquilVars"];
      }
    }
  }
}
