/*
 * Internal contract that returns the variable displays shown for a given analysis model.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;

namespace Trios.DocTabs
{
    #region Internal Interface 

    internal interface IAnalyseVariables
    {
        List<IVariableDisplay> GetDisplayedVariables(AnalysisModel model);
    } 

    #endregion
}
