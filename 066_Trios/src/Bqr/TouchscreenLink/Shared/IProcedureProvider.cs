using Immutable2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    /// <summary>
    /// Each lookup is keyed by method name and returns success, value and error details in one
    /// tuple.
    /// </summary>
    public interface IProcedureProvider
    {
        (bool, IImmutableList<string>, ErrorCodeDetails) GetProcedureStepsAssociatedToMethod(string methodName);

        (bool, bool, ErrorCodeDetails) CheckMethodForHighTemperature(
            string methodName,
            double maximumSafeTemperatureInCelsius);

        (bool, double, ErrorCodeDetails) GetTemperatureFromFirstStepOfProcedure(string methodName);

        /// <summary>
        /// Turns a procedure file name into its full path.
        /// </summary>
        string GetProcedureFileFullPath(string procedureFileName);
        (bool, IProcedure, ErrorCodeDetails) GetProcedureOfSelectedMethod(string methodName);
    }
}
