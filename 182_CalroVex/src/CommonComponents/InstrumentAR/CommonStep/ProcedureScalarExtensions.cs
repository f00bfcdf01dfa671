using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Extension form of ProcedureStep.AddScalar, for step generators that write
    /// procedure.AddScalar(id).
    /// </summary>
    internal static class ProcedureScalarExtensions
    {
        public static void AddScalar(this IProcedure procedure, Guid id)
        {
            CommonStep.ProcedureStep.AddScalar(procedure, id);
        }
    }
}
