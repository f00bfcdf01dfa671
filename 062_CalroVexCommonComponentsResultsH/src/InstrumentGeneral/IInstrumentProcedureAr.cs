/*
 * Adds an include-all-steps flag and a way to reset procedure defaults to IInstrumentProcedure.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentProcedureAr : IInstrumentProcedure
    {
        bool IncludeAllSteps { get; set; }
        void ResetProcedureDefaults(IProcedure procedure);
    }
}
