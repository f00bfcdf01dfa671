/*
 * Validates and handles automation commands against the active document. Both methods report back
 * through out parameters, which every implementation must assign before returning.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentAutomation
    {
		bool LastRunSucceeded { get; }
        string HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended);
		bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc, out string errorMessage);
    }
}
