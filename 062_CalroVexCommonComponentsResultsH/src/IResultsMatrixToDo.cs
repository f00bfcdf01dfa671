/*
 * Exposes whether a calculator is present, whether it is active (which can be set), and the
 * matrix's TransactedEventsManager.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsMatrixToDo
    {
        bool                            CalculatorPresent                   { get; }
        bool                            CalculatorActive                    { get; set; }

        TransactedEventsManager         Events                              { get; }

    }
}
