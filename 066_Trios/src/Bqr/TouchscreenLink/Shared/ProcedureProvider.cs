using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Utils;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    /// <summary>
    /// Provides procedure-related operations for BQR methods.
    /// </summary>
    public class ProcedureProvider : IProcedureProvider
    {
        private readonly IPreferences _preferences;
        private readonly IDcrLogger _dcrLogger;
        private readonly IProcedureFactory _procedureFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureProvider"/> class.
        /// </summary>
        /// <param name="preferences">The preferences service.</param>
        /// <param name="procedureFactory">The procedure factory service.</param>
        /// <param name="dcrLogger">The logger for diagnostic information.</param>
        public ProcedureProvider(IPreferences preferences, IProcedureFactory procedureFactory, IDcrLogger dcrLogger)
        {
            _preferences = preferences;
            _dcrLogger = dcrLogger;
            _procedureFactory = procedureFactory;
            dcrLogger.Info(() => $"Initialized {nameof(ProcedureProvider)} with preferences: {preferences}");
        }

        /// <summary>
        /// Gets all procedure steps associated to the specified method.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        /// <returns>A result containing the method steps as an immutable list.</returns>
        public (bool IsSuccessful, IImmutableList<string> MethodSteps, ErrorCodeDetails ErrorCodeDetails) GetProcedureStepsAssociatedToMethod(string methodName)
        {
            _dcrLogger.Info(() => $"Getting procedure steps for method: {methodName}");
            
            // Starts empty so every failure path returns an empty list rather than null.
            IImmutableList<string> methodSteps = ImmutableList<string>.Empty;
            string? procedureFileFullPath = GetProcedureFileFullPath(methodName);
            
            // Try to get procedure with retry logic
            var (isSuccessful, procedure, errorCodeDetails) = GetProcedureWithRetry(procedureFileFullPath);
            
            if (!isSuccessful)
            {
                _dcrLogger.Error(() => $"Failed to get procedure for method: {methodName}, error: {errorCodeDetails}");
                return (isSuccessful, methodSteps, errorCodeDetails);
            }

            // Step names are collected in index order. A procedure that loads but has zero steps
            // counts as a failure here, not as an empty success.
            int stepCount = procedure.StepCount;
            
            if (stepCount < 1)
            {
                _dcrLogger.Warning(() => $"No steps found in procedure for method: {methodName}");
                return (false, methodSteps, ErrorCodes.NoStepsFoundInProcedure.AppendToErrorMessage(procedureFileFullPath));
            }

            // Extract step names
            for (var i = 0; i < stepCount; i++)
            {
                IProcedure procedureStep = procedure.GetStep(i);
                methodSteps = methodSteps.Add(procedureStep.Name);
            }

            _dcrLogger.Info(() => $"Successfully retrieved {stepCount} steps for method: {methodName}");
            return (true, methodSteps, null);
        }

        /// <summary>
        /// Checks if the method has a high temperature that exceeds the maximum safe temperature.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        /// <param name="maximumSafeTemperatureInCelsius">The maximum safe temperature in Celsius.</param>
        /// <returns>A result indicating whether the method has high temperature.</returns>
        public (bool IsSuccessful, bool IsHighTemperature, ErrorCodeDetails ErrorCodeDetails)
            CheckMethodForHighTemperature(string methodName, double maximumSafeTemperatureInCelsius)
        {
            _dcrLogger.Info(() => $"Checking method for high temperature: {methodName}, max safe temperature: {maximumSafeTemperatureInCelsius}°C");
            
            var (isSuccessful, procedureTemperature, errorCodeDetails) = GetTemperatureFromFirstStepOfProcedure(methodName);
            if (!isSuccessful)
            {
                _dcrLogger.Error(() => $"Failed to get temperature for method: {methodName}, error: {errorCodeDetails}");
                return (false, false, errorCodeDetails);
            }

            // A NaN temperature means the first step has no temperature scalar, and it is reported
            // as not high. The bound is inclusive: with a limit of 150 °C, a first step at exactly
            // 150 °C counts as high.
            bool isHighTemperature = !double.IsNaN(procedureTemperature) && procedureTemperature >= maximumSafeTemperatureInCelsius;
            _dcrLogger.Info(() => $"Method: {methodName} has high temperature: {isHighTemperature}");
            return (true, isHighTemperature, null);
        }

        /// <summary>
        /// Gets the full file path for the specified procedure name.
        /// </summary>
        /// <param name="procedureFileName">The procedure file name.</param>
        /// <returns>The full procedure file path.</returns>
        public string GetProcedureFileFullPath(string procedureFileName)
        {
            // Callers pass the method name without extension, and ".tprc" is always appended. For
            // example, "Cure" becomes "<method directory>\Cure.tprc", so a name that already ends
            // in ".tprc" would become "Cure.tprc.tprc".
            string fullPath = Path.Combine(BqrSettings.GetMethodDirectory(_preferences), $"{procedureFileName}.tprc");
            _dcrLogger.Info(() => $"Full path for procedure file: {fullPath}");
            return fullPath;
        }

        /// <summary>
        /// Gets the temperature from the first step of the specified method's procedure.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        /// <returns>The temperature from the first step, or NaN if not found.</returns>
        public (bool IsSuccessful, double ProcedureTemperature, ErrorCodeDetails ErrorCodeDetails)
            GetTemperatureFromFirstStepOfProcedure(string methodName)
        {
            _dcrLogger.Info(() => $"Getting temperature from first step of procedure for method: {methodName}");
            
            string? procedureFileFullPath = GetProcedureFileFullPath(methodName);
            
            // Try to get procedure with retry logic
            var (isSuccessful, procedure, errorCodeDetails) = GetProcedureWithRetry(procedureFileFullPath);
            
            if (!isSuccessful)
            {
                _dcrLogger.Error(() => $"Failed to get procedure for method: {methodName}, error: {errorCodeDetails}");
                return (isSuccessful, double.NaN, errorCodeDetails);
            }

            // A step with no temperature scalar still returns success with NaN, so callers must
            // test for NaN rather than rely on IsSuccessful. Only a procedure with no steps at all
            // is a failure.
            if (procedure.StepCount > 0)
            {
                IProcedure procedureStep = procedure.GetStep(0);
                if (procedureStep.ScalarPool.TryGetScalar(RheologyScalarIds.ProcedureTemperature,
                        out var procedureTemperature))
                {
                    _dcrLogger.Info(() => $"Temperature from first step of procedure for method: {methodName} is {procedureTemperature.GetDouble()}°C");
                    return (true, procedureTemperature.GetDouble(), null);
                }

                return (true, double.NaN, null);
            }

            _dcrLogger.Warning(() => $"No steps found in procedure for method: {methodName}");
            return (false, double.NaN, ErrorCodes.NoStepsFoundInProcedure.AppendToErrorMessage(procedureFileFullPath));
        }

        /// <summary>
        /// Gets the procedure from the specified name.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        /// <returns>The procedure object if found, or null if not found.</returns>
        public (bool IsSuccessful, IProcedure? Procedure, ErrorCodeDetails ErrorCodeDetails)
            GetProcedureOfSelectedMethod(string methodName)
        {
            _dcrLogger.Info(() => $"Getting procedure of selected method: {methodName}");
            
            string? procedureFileFullPath = GetProcedureFileFullPath(methodName);
            
            // Try to get procedure with retry logic
            return GetProcedureWithRetry(procedureFileFullPath);
        }

        /// <summary>
        /// Gets the procedure from the specified file path with retry logic for file access issues.
        /// </summary>
        /// <param name="procedureFileFullPath">The full procedure file path.</param>
        /// <returns>The procedure object if found, or null if not found.</returns>
        private (bool IsSuccessful, IProcedure? Procedure, ErrorCodeDetails ErrorCodeDetails)
            GetProcedureWithRetry(string? procedureFileFullPath)
        {
            var retryCount = 0;

            // Makes at most three attempts, back to back with no delay, and retries only on
            // IOException. EndOfStreamException derives from IOException but is caught inside
            // GetProcedure, so a truncated file fails at once without retrying. Exceptions of
            // other types propagate to the caller.
            while (retryCount < 3)
            {
                try
                {
                    return GetProcedure(procedureFileFullPath);
                }
                catch (IOException ex)
                {
                    retryCount++;
                    _dcrLogger.Error(() => $"Failed to get procedure from file: {procedureFileFullPath}, attempt {retryCount}: {ex}");

                    // On the third failure the busy-file case is reported as ProcedureNotFound,
                    // the same code used for a missing file.
                    if (retryCount >= 3)
                    {
                        _dcrLogger.Error(() => $"Exceeded maximum retry attempts ({3}) for getting procedure from file: {procedureFileFullPath}");
                        return (false, null, ErrorCodes.ProcedureNotFound.AppendToErrorMessage(procedureFileFullPath));
                    }
                }
            }
            return (false, null, ErrorCodes.ProcedureNotFound.AppendToErrorMessage(procedureFileFullPath));
        }

        /// <summary>
        /// Gets the procedure from the specified file path.
        /// </summary>
        /// <param name="procedureFileFullPath">The full procedure file path.</param>
        /// <returns>The procedure object if found, or null if not found.</returns>
        private (bool IsSuccessful, IProcedure? Procedure, ErrorCodeDetails ErrorCodeDetails)
            GetProcedure(string? procedureFileFullPath)
        {
            // File.Exists returns false for a null or empty path, so such a path ends here as
            // ProcedureNotFound and is never retried.
            if (!File.Exists(procedureFileFullPath))
            {
                _dcrLogger.Error(() => $"Procedure file not found: {procedureFileFullPath}");
                return (false, null, ErrorCodes.ProcedureNotFound.AppendToErrorMessage(procedureFileFullPath));
            }

            try
            {
                IProcedureDoc procedureDoc = new ProcedureDoc
                {
                    // Set procedure's file name
                    FileName = procedureFileFullPath
                };
                var log = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog();

                
                // Both must hold: Load must succeed and the document must be Valid after loading.
                // Otherwise the file is reported as InvalidProcedure.
                if (procedureDoc.Load(log) && procedureDoc.Valid)
                {
                    _dcrLogger.Info(() => $"Successfully loaded procedure from file: {procedureFileFullPath}");
                    IProcedure procedure = procedureDoc.Procedure;
                    // The procedure is named after its file, so "C:\Methods\Cure.tprc" becomes
                    // "Cure". This happens before the factory sees it, whatever name is stored
                    // inside the file.
                    procedure.Name = Path.GetFileNameWithoutExtension(procedureDoc.FileName);

                    if (_procedureFactory != null)
                    {
                        string loadMessage = default;
                        // The factory may return a different procedure object, and that result is
                        // the one returned to callers.
                        procedure = _procedureFactory.TryGetLoadableProcedure(procedure, out loadMessage, true);
                        // A non-empty load message is shown as a warning without a dialog. The
                        // procedure is still returned as a success.
                        if (loadMessage != string.Empty)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10116, loadMessage, null, false);
                        }
                    }

                    return (true, procedure, null);
                }
                else
                {
                    _dcrLogger.Error(() => $"Invalid procedure in file: {procedureFileFullPath}");
                    return (false, null, ErrorCodes.InvalidProcedure.AppendToErrorMessage(procedureFileFullPath));
                }
            }
            catch (EndOfStreamException ex)
            {
                _dcrLogger.Error(() => $"End of stream exception for file: {procedureFileFullPath}, error: {ex}");
                return (false, null, ErrorCodes.EndOfStreamException.AppendToErrorMessage(procedureFileFullPath));
            }
        }
    }
}
