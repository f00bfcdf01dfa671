using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.PyThunk.Units;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Single-step procedure queries and the step check on top of the base factory.
    /// </summary>
    public interface IProcedureFactoryEx : IProcedureFactory
    {
        List<int> GetPermittedSubTypesSingleStep(ProcedureType type);
        List<ProcedureType> GetPermittedProcedureTypesSingleStep();
        bool IsSimpleStepProcedure(Procedure p);
        /// <summary>
        /// Makes sure the steps of the procedure are valid.
        /// </summary>
        void InsureValidProcedureSteps(Procedure p);
        bool IsSimpleStepProcedure(string procedureFileName);
    }

    // This needs to be an interface since I need to foo this on instruments that are not functioning yet.
    // For some reason the raw procedure stuff has to load before foo has a chance to run, though.
    public interface IProcedureFactoryExtended
    {
        /// <summary>
        /// Returns the form name for the procedure at the given path and language.
        /// </summary>
        string GetFormName(Procedure procedure, string filePath, string language);
    }
}
