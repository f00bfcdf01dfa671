using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The loader returns object, so callers cast the result to the form type they expect.
    /// </summary>
    public interface IDHRUILoader
    {
        /// <summary>
        /// if we can then we will have a resource dll to draw our forms
        /// </summary>
        object LoadXAMLFormFromProcedureStep(IResultsDoc doc, IProcedureStep step, List<ILimitsPool> limits);
    }
}
