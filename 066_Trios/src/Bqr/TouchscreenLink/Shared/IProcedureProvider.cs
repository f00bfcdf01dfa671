/*
 * Answers procedure questions keyed by method name: its step names, a high-temperature check
 * against a given maximum safe temperature in Celsius, its first step's temperature, and the
 * procedure itself. Each of these returns a success flag and error details beside the value.
 */
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IProcedureProvider
    {
        (bool IsSuccessful, IImmutableList<string> MethodSteps, ErrorCodeDetails ErrorCodeDetails) GetProcedureStepsAssociatedToMethod(string methodName);

        (bool IsSuccessful, bool IsHighTemperature, ErrorCodeDetails ErrorCodeDetails) CheckMethodForHighTemperature(
            string methodName,
            double maximumSafeTemperatureInCelsius);

        (bool IsSuccessful, double ProcedureTemperature, ErrorCodeDetails ErrorCodeDetails) GetTemperatureFromFirstStepOfProcedure(string methodName);

        /// <summary>
        /// Unlike the other members, returns a bare string with no success flag or error details.
        /// </summary>
        string GetProcedureFileFullPath(string procedureFileName);
        (bool IsSuccessful, IProcedure Procedure, ErrorCodeDetails ErrorCodeDetails) GetProcedureOfSelectedMethod(string methodName);
    }
}
