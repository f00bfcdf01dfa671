using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// Makes a Mercury variable for a variable id, without mapping it to a signal.
    /// </summary>
    public interface IMercuryVariableFactory
    {
        IMercuryVariable Create(IVariablesHandler variablesHandler, Guid variableId, string units = "", string description = "",
                                object metaData = null);
    }
}
