/*
 * Gives the Other DEA/DMA procedure screen the same termination and equilibrium properties that
 * the other procedure view models expose. Its constructors only forward their arguments to the
 * base, one per instrument interface family.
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
  /// UI for Other DEA/DMA procedure
  /// </summary>
  internal class AresOtherDETADMAViewModel : BaseAresProcedureViewModel
  {
    public AresOtherDETADMAViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    public AresOtherDETADMAViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
    }

    /// <summary>
    /// Both getters return null, so this screen offers no termination or equilibrium variable list
    /// to a bound control.
    /// </summary>
    public IScalarScalarListProperty TerminationVariables
    {
      get
      {
        return null;
      }
    }

    public IScalarScalarListProperty EquilibriumVariables
    {
      get
      {
        return null;
      }
    }
  }
}
