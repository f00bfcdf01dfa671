/*
 * Applies numeric step-parameter overrides from a JSON REST body to a loaded rheology procedure on
 * the application's UI thread. TryApply validates the whole request first: the body must hold a
 * non-empty 'overrides' array whose items carry a stepIndex and a parameters object, and each
 * parameter name must parse to a ProcOverrideId, match a numeric scalar on that step and carry a
 * value/unit object that converts to internal units. Only after every item passes are the
 * collected PendingOverride records written, inside a single action run by a UiThreadRunner, which
 * by default queues onto UIOperationQueue under a shared instrument-command lock with a timeout.
 * Every outcome is reported through the ex dictionary, and each return statement in TryApply
 * yields true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ApplicationSupport = CalroVex.CommonComponents.ApplicationSupport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using CalroVex.CommonComponents.General;
using ResultsHandlerInstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using TAUtils = global::CalroVex.Common.RenmeDor;
using Utils = global::CalroVex.Utils;
using VariablesClass = CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure
{
    /// <summary>
    /// UI-thread scalar overrides for Rheology REST (no Python scripting / ipyconsole).
    /// </summary>
    public static class RheologyProcedureRestOverride
    {
        /// <summary>
        /// Runs action and reports whether it ran; on false, errorCode and errorMessage say why.
        /// TryApply uses a caller-supplied runner when one is given and TryRunOnUiThread otherwise.
        /// </summary>
        public delegate bool UiThreadRunner(Action action, out string errorCode, out string errorMessage);

        /// <summary>
        /// Optional caller check on each converted internal value; a false result is reported as
        /// OUT_OF_RANGE with the returned error text.
        /// </summary>
        public delegate bool ValidateOverrideValue(ProcOverrideId overrideId, double internalValue, out string error);

        /// <summary>Max wait for TRIOS UI thread when enqueueing work on <see cref="CalroVex.Common.General.UIOperationQueue"/>.</summary>
        private static readonly TimeSpan UiOperationTimeout = TimeSpan.FromSeconds(90);

        /// <summary>
        /// One validated change, gathered during parsing and written later inside the runner's
        /// action. ParameterName is the scalar definition's own spelling matched on the step, not
        /// the name from the request, and InternalValue is already in internal units.
        /// </summary>
        private sealed class PendingOverride
        {
            public int StepIndex;
            public string ParameterName;
            public double InternalValue;
        }

        /// <summary>
        /// Validation stops at the first bad item and writes ErrorCode and ErrorMessage into ex; no
        /// override is written unless every item passes, because writes happen only after the
        /// parsing loop. On success ex[jsonResultInfoExKey] receives camel-cased JSON listing the
        /// applied step and parameter pairs. With restrictToStepOverridableSet true, each parameter
        /// must also be in the set ProcStepOverride reports for the step's procedure and ramp type.
        /// </summary>
        public static bool TryApply(
            ResultsHandlerInstrumentGeneral.IProcedure procedure,
            string body,
            Dictionary<string, object> ex,
            string jsonResultInfoExKey,
            ValidateOverrideValue validateValue,
            bool restrictToStepOverridableSet,
            UiThreadRunner runOnUiThread = null)
        {
            if (procedure == null)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "No procedure is loaded. Load a procedure first.";
                return true;
            }

            // A whitespace-only body counts as missing.
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            // JObject.Parse throws on malformed JSON or a non-object root; that exception is not
            // caught in this method.
            JObject payload = JObject.Parse(body);
            JToken overridesToken = payload["overrides"];
            JArray overrides = overridesToken as JArray;

            // A missing key, a value that is not an array and an empty array are all rejected with
            // the same message.
            if (overrides == null || overrides.Count == 0)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body must contain a non-empty 'overrides' array.";
                return true;
            }

            // Checked before any item is parsed, so a request made while the application is absent
            // is reported as UI_UNAVAILABLE.
            if (!TryEnsureUiAvailable(out string uiError))
            {
                ex["ErrorCode"] = "UI_UNAVAILABLE";
                ex["ErrorMessage"] = uiError;
                return true;
            }

            var pending = new List<PendingOverride>();

            foreach (JToken overrideItem in overrides)
            {
                JToken stepIndexToken = overrideItem["stepIndex"];
                // A missing stepIndex key and a JSON null both leave stepIndex null.
                int? stepIndex = stepIndexToken?.Value<int?>();
                if (stepIndex == null)
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Each override must have an integer 'stepIndex'.";
                    return true;
                }

                // Indices are 0-based: with StepCount 3, the values 0, 1 and 2 pass and 3 is
                // rejected.
                if (stepIndex.Value < 0 || stepIndex.Value >= procedure.StepCount)
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = $"stepIndex {stepIndex.Value} is out of range (procedure has {procedure.StepCount} steps, 0-based).";
                    return true;
                }

                JObject parameters = overrideItem["parameters"] as JObject;
                // HasValues is false for an empty object, so a step with nothing to change is
                // rejected.
                if (parameters == null || !parameters.HasValues)
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Each override must have a non-empty 'parameters' object.";
                    return true;
                }

                ResultsHandlerInstrumentGeneral.IProcedure step = procedure.GetStep(stepIndex.Value);

                // Computed once per step and reused for each of its parameters; it stays null when
                // the restriction is off.
                List<ProcOverrideId> stepOverridable = null;
                if (restrictToStepOverridableSet)
                {
                    stepOverridable = ProcStepOverride.GetOverridableParameters(
                        step.ProcedureType,
                        step.RampType,
                        new List<ProcOverrideId>());
                }

                foreach (JProperty prop in parameters.Properties())
                {
                    string requestedName = prop.Name;

                    // Matching is case-insensitive, so 'proceduretemperature' resolves to
                    // ProcedureTemperature, and canonicalName carries the enum's own spelling,
                    // which is then used as the scalar name on the step.
                    if (!TryResolveProcOverrideId(requestedName, out ProcOverrideId overrideId, out string canonicalName))
                    {
                        ex["ErrorCode"] = "INVALID_PARAMETER";
                        ex["ErrorMessage"] = $"Parameter '{requestedName}' is not a recognized procedure override (ProcOverrideId).";
                        return true;
                    }

                    if (restrictToStepOverridableSet &&
                        (stepOverridable == null || !stepOverridable.Contains(overrideId)))
                    {
                        ex["ErrorCode"] = "INVALID_PARAMETER";
                        ex["ErrorMessage"] = $"Parameter '{requestedName}' cannot be overridden on step {stepIndex.Value} for this DMA procedure step type.";
                        return true;
                    }

                    // The returned paramName is the definition's spelling, and that is what later
                    // error text and the pending record use.
                    if (!TryFindScalarCaseInsensitive(
                            step,
                            canonicalName,
                            out Guid scalarId,
                            out string paramName))
                    {
                        ex["ErrorCode"] = "INVALID_PARAMETER";
                        ex["ErrorMessage"] = $"Parameter '{requestedName}' not found on step {stepIndex.Value}.";
                        return true;
                    }

                    // TryFindScalarCaseInsensitive succeeds only for an id present in this step's
                    // MainBucket, so the indexer has a matching entry.
                    Scalar scalar = step.ScalarPool.MainBucket[scalarId];
                    if (!scalar.IsNumeric)
                    {
                        ex["ErrorCode"] = "INVALID_PARAMETER";
                        ex["ErrorMessage"] = $"Parameter '{paramName}' is not numeric and cannot be overridden via this endpoint.";
                        return true;
                    }

                    if (!TryParseProcedureOverrideValue(
                            prop.Value,
                            overrideId,
                            paramName,
                            scalarId,
                            out double internalValue,
                            out string parseError))
                    {
                        ex["ErrorCode"] = "INVALID_PARAMETER";
                        ex["ErrorMessage"] = parseError;
                        return true;
                    }

                    // validateValue sees the converted internal value, not the raw request number,
                    // so its limits are in internal units; a null delegate skips this check.
                    if (validateValue != null)
                    {
                        if (!validateValue(overrideId, internalValue, out string validateError))
                        {
                            ex["ErrorCode"] = "OUT_OF_RANGE";
                            ex["ErrorMessage"] = validateError;
                            return true;
                        }
                    }

                    // Repeats of the same step and parameter are all kept and written in request
                    // order, so the last one is the value left on the step.
                    pending.Add(new PendingOverride
                    {
                        StepIndex = stepIndex.Value,
                        ParameterName = paramName,
                        InternalValue = internalValue
                    });
                }
            }

            // The action reports its own failures by setting errorCode and errorMessage and
            // returning; these are read after the runner returns, while the runner's out values
            // cover dispatch failures and exceptions.
            var applied = new List<object>();
            string errorCode = null;
            string errorMessage = null;

            // Falls back to TryRunOnUiThread when no runner is supplied.
            UiThreadRunner uiRunner = runOnUiThread ?? TryRunOnUiThread;
            if (!uiRunner(() =>
                {
                    // Fetched inside the action; the null-conditional chain gives null when the
                    // app does not expose the factory or its helper.
                    TAUtils.PyThunk.IProcedureHelper procedureHelper = (Utils.MainApp.App as TAUtils.PyThunk.IHasPyThunkInterfaceFactory)?.PyThunkInterfaceFactory?.ProcHelper;
                    if (procedureHelper == null)
                    {
                        errorCode = "INTERNAL_ERROR";
                        errorMessage = "Procedure helper is not available.";
                        return;
                    }

                    // Activation runs first so the helper's active document is the experiment
                    // procedure; the checks that follow require it to be the very same object as
                    // procedure, so overrides validated against one procedure are not written to
                    // another.
                    if (!procedureHelper.MakeExperimentActive())
                    {
                        errorCode = "STATE_TRANSITION_NOT_ALLOWED";
                        errorMessage = "Could not activate the experiment document for procedure override.";
                        return;
                    }

                    var activeDoc = procedureHelper.GetActiveDocProcedure() as ResultsHandlerInstrumentGeneral.IProcedure;
                    if (activeDoc == null)
                    {
                        errorCode = "INVALID_PARAMETER";
                        errorMessage = "No active procedure document after activating the experiment.";
                        return;
                    }

                    if (!ReferenceEquals(procedure, activeDoc))
                    {
                        errorCode = "STATE_TRANSITION_NOT_ALLOWED";
                        errorMessage = "Active procedure does not match the current experiment procedure.";
                        return;
                    }

                    ProcedureProxy proc = new ProcedureProxy(activeDoc);

                    foreach (PendingOverride po in pending)
                    {
                        // Step bounds and validity are checked again against the active document,
                        // at write time, through the proxy used for the writes.
                        if (po.StepIndex < 0 || po.StepIndex >= proc.step_count)
                        {
                            errorCode = "INVALID_PARAMETER";
                            errorMessage = $"stepIndex {po.StepIndex} is out of range on the active procedure.";
                            return;
                        }

                        ProcStep step = proc.get_step(po.StepIndex);
                        if (!step.IsValid)
                        {
                            errorCode = "INVALID_PARAMETER";
                            errorMessage = $"Step {po.StepIndex} is not valid on the active procedure.";
                            return;
                        }

                        // SetValue takes the proxy's scalar-name form, produced from the stored
                        // definition name by ToScalarName. A failure stops the loop, and overrides
                        // earlier in the list stay set.
                        string scalarName = step.ToScalarName(po.ParameterName);
                        if (!step.SetValue(scalarName, po.InternalValue))
                        {
                            errorCode = "INVALID_PARAMETER";
                            errorMessage = $"Parameter '{po.ParameterName}' could not be set on step {po.StepIndex}.";
                            return;
                        }

                        // Anonymous object whose properties serialize as stepIndex and
                        // parameterName in the result JSON.
                        applied.Add(new
                        {
                            stepIndex = po.StepIndex,
                            parameterName = po.ParameterName
                        });
                    }
                }, out string dispatchCode, out string dispatchMessage))
            {
                // A dispatch failure, such as an unavailable UI, a timeout or an exception, is
                // reported in place of any error the action recorded.
                ex["ErrorCode"] = dispatchCode;
                ex["ErrorMessage"] = dispatchMessage;
                return true;
            }

            // An error set inside the action is reported here, after the runner itself returned
            // true.
            if (errorCode != null)
            {
                ex["ErrorCode"] = errorCode;
                ex["ErrorMessage"] = errorMessage;
                return true;
            }

            // Example result with one override:
            // {"overridesApplied":[{"stepIndex":0,"parameterName":"<name>"}]}.
            var jsonSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            ex[jsonResultInfoExKey] = JsonConvert.SerializeObject(new { overridesApplied = applied }, jsonSettings);
            return true;
        }

        /// <summary>
        /// The only check is that Utils.MainApp.App is set; it does not test whether the UI thread
        /// is responsive.
        /// </summary>
        private static bool TryEnsureUiAvailable(out string message)
        {
            message = null;
            if (Utils.MainApp.App == null)
            {
                message = "TRIOS application is not available.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Queues action on UIOperationQueue and blocks the calling thread until it finishes or
        /// UiOperationTimeout passes. The action runs inside a modal command scope from
        /// RestApiModalCommandInterop, or inside NullRestApiModalCommandScope.Instance when no
        /// factory is set. An exception from the action is reported as INVALID_PARAMETER with its
        /// message.
        /// </summary>
        private static bool TryRunOnUiThread(Action action, out string errorCode, out string errorMessage)
        {
            errorCode = null;
            errorMessage = null;

            if (!TryEnsureUiAvailable(out string uiError))
            {
                errorCode = "UI_UNAVAILABLE";
                errorMessage = uiError;
                return false;
            }

            try
            {
                Func<bool, ApplicationSupport.IRestApiModalCommandScope> scopeFactory =
                    ApplicationSupport.RestApiModalCommandInterop.CreateModalCommandScope ??
                    (_ => ApplicationSupport.NullRestApiModalCommandScope.Instance);
                object instrumentCommandSyncRoot = ApplicationSupport.RestApiModalCommandInterop.InstrumentCommandSyncRoot;
                System.Threading.Tasks.Task<bool> task;
                // 0 = waiting to run, 1 = started, 2 = abandoned after the wait timed out.
                int runState = 0;
                // The lock covers only the enqueue, not the run or the wait, so enqueuing is
                // serialized with other code locking the same sync root.
                lock (instrumentCommandSyncRoot)
                {
                    task = CalroVex.Common.General.UIOperationQueue.Enqueue(() =>
                    {
                        // The queued body claims the run by moving runState from 0 to 1; if the
                        // waiter has already moved it to 2 after a timeout, the body returns false
                        // without calling action.
                        if (System.Threading.Interlocked.CompareExchange(ref runState, 1, 0) != 0)
                        {
                            return false;
                        }

                        // The scope is disposed once action returns or throws.
                        using (scopeFactory(false))
                        {
                            action();
                        }

                        return true;
                    });
                }

                // After a timeout an action that has not started yet is abandoned and will not run;
                // one that has already started is waited for so its outcome is reported.
                if (!task.Wait(UiOperationTimeout))
                {
                    // Whichever CompareExchange on runState succeeds first decides the outcome. If
                    // this one moves 0 to 2, the body will skip action and a timeout is reported;
                    // if the body already set 1, action is underway.
                    if (System.Threading.Interlocked.CompareExchange(ref runState, 2, 0) == 0)
                    {
                        errorCode = "UI_UNAVAILABLE";
                        errorMessage = "Timed out waiting for the TRIOS UI to complete the operation. Ensure TRIOS is responsive, then retry.";
                        return false;
                    }

                    // This wait has no time limit; an exception from action surfaces here as an
                    // AggregateException.
                    task.Wait();
                }
            }
            catch (AggregateException ex) when (ex.InnerException != null)
            {
                // Task.Wait wraps the action's exception, so the inner exception's message is the
                // one reported.
                errorCode = "INVALID_PARAMETER";
                errorMessage = ex.InnerException.Message;
                return false;
            }
            catch (Exception ex)
            {
                errorCode = "INVALID_PARAMETER";
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// ignoreCase lets any casing of a member name match; canonicalName is the enum's own
        /// spelling of the parsed value.
        /// </summary>
        private static bool TryResolveProcOverrideId(string requestedName, out ProcOverrideId overrideId, out string canonicalName)
        {
            if (Enum.TryParse(requestedName, ignoreCase: true, out overrideId))
            {
                canonicalName = overrideId.ToString();
                return true;
            }

            overrideId = default(ProcOverrideId);
            canonicalName = null;
            return false;
        }

        /// <summary>
        /// First tries an exact-name lookup in ScalarManager2, accepted only if that id is in the
        /// step's MainBucket. Otherwise it scans the bucket, comparing definition names without
        /// regard to case and taking the first match. matchedName is the definition's own name, or
        /// requestedName if the exact-match id has no definition.
        /// </summary>
        private static bool TryFindScalarCaseInsensitive(
            ResultsHandlerInstrumentGeneral.IProcedure step,
            string requestedName,
            out Guid scalarId,
            out string matchedName)
        {
            scalarId = Guid.Empty;
            matchedName = null;

            scalarId = ScalarManager2.Instance.Lookup(requestedName);
            if (scalarId != Guid.Empty && step.ScalarPool.MainBucket.Contains(scalarId))
            {
                ScalarDefinition byId = ScalarManager2.Instance.GetScalarDefinition(scalarId);
                matchedName = byId?.Name ?? requestedName;
                return true;
            }

            foreach (Scalar scalar in step.ScalarPool.MainBucket)
            {
                ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
                if (definition == null)
                {
                    continue;
                }

                if (string.Equals(definition.Name, requestedName, StringComparison.OrdinalIgnoreCase))
                {
                    scalarId = scalar.Id;
                    matchedName = definition.Name;
                    return true;
                }
            }

            matchedName = null;
            return false;
        }

        /// <summary>
        /// Returns null when the app does not implement IVariablesApp or the scalar has no
        /// definition; the caller then falls back to the fixed unit table.
        /// </summary>
        private static VariablesClass.IVariableDisplay GetVariableDisplayForScalar(Guid scalarId)
        {
            var app = Utils.MainApp.App as VariablesClass.IVariablesApp;
            if (app == null)
            {
                return null;
            }

            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (definition == null)
            {
                return null;
            }

            return app.VariablesHandler.GetVariable(definition.VariableId);
        }

        /// <summary>
        /// The token must be an object such as {"value": 5, "unit": "Hz"}, and the unit must be in
        /// GetAllowedUnits for the override before any conversion runs. When the scalar maps to a
        /// Variable, that variable's TryParse converts the text using current preferences;
        /// otherwise TryParseProcedureOverrideValueWithoutVariable applies the fixed table.
        /// </summary>
        private static bool TryParseProcedureOverrideValue(
            JToken token,
            ProcOverrideId overrideId,
            string parameterName,
            Guid scalarId,
            out double internalValue,
            out string error)
        {
            internalValue = 0;
            error = null;

            if (token.Type != JTokenType.Object)
            {
                error = $"Parameter '{parameterName}' must be an object with 'value' and 'unit' fields.";
                return false;
            }

            JObject valueObject = (JObject)token;
            JToken numberToken = valueObject["value"];
            // A missing unit key gives null, which the whitespace check below rejects.
            string unit = valueObject["unit"]?.Value<string>();

            if (numberToken == null || (numberToken.Type != JTokenType.Integer && numberToken.Type != JTokenType.Float))
            {
                error = $"Parameter '{parameterName}' must have a numeric 'value' field.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(unit))
            {
                error = $"Parameter '{parameterName}' must include a non-empty 'unit' field.";
                return false;
            }

            if (!IsUnitAllowedForProcOverride(overrideId, unit))
            {
                error = $"Parameter '{parameterName}' unit '{unit}' is not valid. Allowed units: {FormatAllowedUnits(overrideId)}.";
                return false;
            }

            // Integer and Float tokens are both read as double.
            double rawValue = numberToken.Value<double>();
            VariablesClass.IVariableDisplay variableDisplay = GetVariableDisplayForScalar(scalarId);
            VariablesClass.NumberParseErrorCode parseErrorCode = default(VariablesClass.NumberParseErrorCode);
            if (variableDisplay is VariablesClass.Variable variable)
            {
                // Two spellings are tried, with and without a space, both formatted in invariant
                // culture so the decimal separator is '.'; for example, 5 with 'Hz' gives '5 Hz'
                // and then '5Hz'.
                string[] candidates =
                {
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", rawValue, unit),
                    string.Format(CultureInfo.InvariantCulture, "{0}{1}", rawValue, unit)
                };

                foreach (string candidate in candidates)
                {
                    if (variable.TryParse(candidate, ApplicationSupport.ApplicationHelper.VariablePreferences, (VariablesClass.VariableOverride)null, out internalValue, out parseErrorCode))
                    {
                        return true;
                    }
                }

                // When the scalar has a Variable, the fixed table is not consulted even if both
                // spellings fail to parse.
                error = $"Parameter '{parameterName}' value '{rawValue}' with unit '{unit}' could not be parsed.";
                return false;
            }

            if (TryParseProcedureOverrideValueWithoutVariable(overrideId, rawValue, unit, out internalValue))
            {
                return true;
            }

            error = $"Parameter '{parameterName}' does not support unit conversion.";
            return false;
        }

        /// <summary>
        /// Fixed conversion from allowed units to internal units. internalValue starts as rawValue,
        /// so units that are already internal return it unchanged; an unknown unit or override id
        /// gives false.
        /// </summary>
        private static bool TryParseProcedureOverrideValueWithoutVariable(
            ProcOverrideId overrideId,
            double rawValue,
            string unit,
            out double internalValue)
        {
            internalValue = rawValue;

            switch (overrideId)
            {
                // rad/s passes through; 2 Hz becomes 2 × 2π ≈ 12.566 rad/s.
                case ProcOverrideId.ProcedureAngularFrequency:
                case ProcOverrideId.ProcedureEndAngularFrequency:
                    if (string.Equals(unit, "Hz", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 2.0 * Math.PI;
                        return true;
                    }
                    return string.Equals(unit, "rad/s", StringComparison.OrdinalIgnoreCase);

                // Celsius is the internal unit: 300 K gives 26.85, and 212 F gives (212 − 32) ×
                // 5/9 = 100.
                case ProcOverrideId.ProcedureTemperature:
                case ProcOverrideId.ProcedureEndTemperature:
                    if (string.Equals(unit, "C", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "K", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue - 273.15;
                        return true;
                    }
                    if (string.Equals(unit, "F", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = (rawValue - 32.0) * (5.0 / 9.0);
                        return true;
                    }
                    return false;

                // Per-minute rates pass through, with C and K treated alike; 0.5 C/s becomes 30
                // per minute.
                case ProcOverrideId.ProcedureTemperatureRampRate:
                    if (string.Equals(unit, "C/min", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(unit, "K/min", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "C/s", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(unit, "K/s", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 60.0;
                        return true;
                    }
                    return false;

                // Seconds are internal; 2 min becomes 120 s.
                case ProcOverrideId.ProcedureTotalTime:
                case ProcOverrideId.ProcedureEquilibrationTime:
                    if (string.Equals(unit, "s", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "min", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 60.0;
                        return true;
                    }
                    return false;

                // 1/s is internal; 30 1/min becomes 0.5 1/s.
                case ProcOverrideId.ProcedureShearRate:
                case ProcOverrideId.ProcedureEndShearRate:
                    if (string.Equals(unit, "1/s", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "1/min", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue / 60.0;
                        return true;
                    }
                    return false;

                // Only 1/s is accepted, and it is passed through.
                case ProcOverrideId.ProcedureExtensionalRate:
                    return string.Equals(unit, "1/s", StringComparison.OrdinalIgnoreCase);

                // Metres are internal: 1.5 mm gives 0.0015 m, and 250 um gives 0.00025 m.
                case ProcOverrideId.ProcedureGapEnd:
                    if (string.Equals(unit, "m", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "mm", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue / 1000.0;
                        return true;
                    }
                    if (string.Equals(unit, "um", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue / 1000000.0;
                        return true;
                    }
                    return false;

                // Percent is internal; a fraction given with unit '1' is scaled, so 0.05 becomes
                // 5.
                case ProcOverrideId.ProcedureOscillatoryStrainPercent:
                case ProcOverrideId.ProcedureStrainPercent:
                case ProcOverrideId.ProcedureAxialStrainPercent:
                case ProcOverrideId.ProcedureEndOscillatoryStrainPercent:
                    if (string.Equals(unit, "%", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "1", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 100.0;
                        return true;
                    }
                    return false;

                // Pascals are internal: 2 kPa gives 2000, and 0.1 MPa gives 100000.
                case ProcOverrideId.ProcedureStress:
                case ProcOverrideId.ProcedureEndStress:
                case ProcOverrideId.ProcedureOscillatoryStress:
                case ProcOverrideId.ProcedureEndOscillatoryStress:
                    if (string.Equals(unit, "Pa", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "kPa", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 1000.0;
                        return true;
                    }
                    if (string.Equals(unit, "MPa", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue * 1000000.0;
                        return true;
                    }
                    return false;

                // Newtons are internal; 500 mN gives 0.5 N.
                case ProcOverrideId.ProcedureConstantForce:
                    if (string.Equals(unit, "N", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (string.Equals(unit, "mN", StringComparison.OrdinalIgnoreCase))
                    {
                        internalValue = rawValue / 1000.0;
                        return true;
                    }
                    return false;

                // A plain count; only unit '1' is accepted, and it is passed through.
                case ProcOverrideId.ProcedureFrequencyPointsPerDecade:
                    return string.Equals(unit, "1", StringComparison.OrdinalIgnoreCase);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Case-insensitive membership in GetAllowedUnits; an id with no entry there gets an empty
        /// list, so every unit is rejected.
        /// </summary>
        private static bool IsUnitAllowedForProcOverride(ProcOverrideId overrideId, string unit)
        {
            if (string.IsNullOrWhiteSpace(unit))
            {
                return false;
            }

            string[] allowedUnits = GetAllowedUnits(overrideId);
            foreach (string allowed in allowedUnits)
            {
                if (string.Equals(allowed, unit, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Joins with ', ', giving for example 'K, C, F' for temperature; an id with no entries
        /// yields an empty string in the message.
        /// </summary>
        private static string FormatAllowedUnits(ProcOverrideId overrideId)
        {
            return string.Join(", ", GetAllowedUnits(overrideId));
        }

        /// <summary>
        /// These lists have to stay in line with the cases in
        /// TryParseProcedureOverrideValueWithoutVariable: a unit allowed here but not handled there
        /// passes the unit check, then fails with the unsupported-conversion error whenever the
        /// scalar has no Variable.
        /// </summary>
        private static string[] GetAllowedUnits(ProcOverrideId overrideId)
        {
            switch (overrideId)
            {
                case ProcOverrideId.ProcedureTemperature:
                case ProcOverrideId.ProcedureEndTemperature:
                    return new[] { "K", "C", "F" };

                case ProcOverrideId.ProcedureTemperatureRampRate:
                    return new[] { "K/min", "C/min", "K/s", "C/s" };

                case ProcOverrideId.ProcedureAngularFrequency:
                case ProcOverrideId.ProcedureEndAngularFrequency:
                    return new[] { "rad/s", "Hz" };

                case ProcOverrideId.ProcedureTotalTime:
                case ProcOverrideId.ProcedureEquilibrationTime:
                    return new[] { "s", "min" };

                case ProcOverrideId.ProcedureShearRate:
                case ProcOverrideId.ProcedureEndShearRate:
                    return new[] { "1/s", "1/min" };

                case ProcOverrideId.ProcedureExtensionalRate:
                    return new[] { "1/s" };

                case ProcOverrideId.ProcedureGapEnd:
                    return new[] { "m", "mm", "um" };

                case ProcOverrideId.ProcedureOscillatoryStrainPercent:
                case ProcOverrideId.ProcedureStrainPercent:
                case ProcOverrideId.ProcedureAxialStrainPercent:
                case ProcOverrideId.ProcedureEndOscillatoryStrainPercent:
                    return new[] { "%", "1" };

                case ProcOverrideId.ProcedureStress:
                case ProcOverrideId.ProcedureEndStress:
                case ProcOverrideId.ProcedureOscillatoryStress:
                case ProcOverrideId.ProcedureEndOscillatoryStress:
                    return new[] { "Pa", "kPa", "MPa" };

                case ProcOverrideId.ProcedureConstantForce:
                    return new[] { "N", "mN" };

                case ProcOverrideId.ProcedureFrequencyPointsPerDecade:
                    return new[] { "1" };

                default:
                    return Array.Empty<string>();
            }
        }
    }
}
