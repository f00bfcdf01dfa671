/*
 * Supplies the instrument side of an HTTP REST interface: handlers and builders read requests
 * from, and write results or ErrorCode/ErrorMessage pairs into, a shared string-keyed exchange
 * dictionary. UI work goes through HrRestTryRunOnUiThread, which checks the main form, enqueues
 * the action on the UI operation queue under the instrument command lock, waits with a timeout,
 * and turns exceptions, modal-dialog rejections and warnings back into exchange entries. Status
 * and capability builders return anonymous objects for JSON serialisation, preferring the
 * displayed experiment's results over the instrument's own. Instrument comms errors are kept in a
 * bounded, de-duplicated list keyed by a hashed id, which acknowledgement and reset calls edit
 * under one shared lock. Most handlers return true even when they report an error, so the failure
 * lives only in the exchange entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using SharpAvi;

using Newtonsoft.Json.Linq;

using CalroVex.Common.VideoCapture;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using static CalroVex.CommonComponents.InstrumentAR.TemperatureSystems.Peltier;


using Core = Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
using CE = Agilent.CommandExpert;
using AgilentCE = Agilent.CommandExpert;
using AgilentCore = Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;


using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR.AutoTrimmer;
using CalroVex.CommonComponents.PyThunk;
using Common = CalroVex.Utils;

using CalroVex.Common.RenmeDor;
using RheologyProcedure = CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ArInstrument : ArInstrumentBase,
        IInstrumentAr,
        IArOptions,
        IInstrumentArRun
    {
        // ----------------------------------------------------------------
        // HTTP REST API support: geometry-tab readiness + thread-marshalling helpers.
        //
        // HrRestTryEnsureExperimentTabForGeometry opens a tab on demand when possible, or
        // returns false with a clear error so the caller can ask the user to open one.
        // ----------------------------------------------------------------

        private bool HrRestTryEnsureExperimentTabForGeometry(Dictionary<string, object> ex)
        {
            // Reuses the experiment already showing results when there is one; otherwise a new
            // not-run experiment is created on the UI thread, and only while the instrument is not busy.
            var created = HrRestTryGetExperimentResults();
            // No displayed experiment results were found, so one has to be created before geometry
            // work can go on.
            if (created == null)
            {
                // A new experiment cannot be made while the instrument is busy, so the caller gets
                // STATE_TRANSITION_NOT_ALLOWED and must create an experiment first.
                if (HrRestInstrumentBusy())
                {
                    ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
                    ex["ErrorMessage"] = "Instrument is busy; create an experiment before geometry operations.";
                    return false;
                }

                // The request object carries the result or error written on the UI thread back
                // to this thread.
                var createRequest = new HrRestCreateExperimentRequest();
                // The UI run itself can fail (UI gone, timeout, exception or modal rejection);
                // those codes are copied into ex here, apart from any failure CreateExperiment
                // records inside the request object.
                if (!HrRestTryRunOnUiThread(createRequest.CreateExperiment, ex, out string runErrorCode, out string runErrorMessage))
                {
                    ex["ErrorCode"] = runErrorCode;
                    ex["ErrorMessage"] = runErrorMessage;
                    return false;
                }

                // The UI call completed but CreateExperiment produced no experiment; the request's
                // own error fields say why.
                if (createRequest.created == null)
                {
                    ex["ErrorCode"] = createRequest.createErrorCode;
                    ex["ErrorMessage"] = createRequest.createErrorMessage;
                    return false;
                }

                created = createRequest.created;
            }

            // The results are bound in both branches so the instrument always works against
            // the experiment being shown.
            HrRestBindInstrumentResultsQuiet(created);

            // Showing the experiment tab is a second UI round trip. A failure here reports its own
            // error even when the results binding above succeeded.
            var tabRequest = new HrRestUiOperationRequest();
            if (!HrRestTryRunOnUiThread(tabRequest.ActivateExperimentTab, ex, out string tabErrorCode, out string tabErrorMessage))
            {
                ex["ErrorCode"] = tabErrorCode;
                ex["ErrorMessage"] = tabErrorMessage;
                return false;
            }

            // A null tabErrorCode means ActivateExperimentTab recorded no failure of its own; a
            // non-null one fails the whole call even though the results are already bound.
            if (tabRequest.tabErrorCode != null)
            {
                ex["ErrorCode"] = tabRequest.tabErrorCode;
                ex["ErrorMessage"] = tabRequest.tabErrorMessage;
                return false;
            }

            // On success ex gets no ErrorCode from this method, though it may still carry dialog
            // warnings added by HrRestTryRunOnUiThread.
            return true;
        }

        /// <summary>
        /// The UI counts as unavailable when there is no application, it is shutting down, or its
        /// main form is missing, disposed or has no controls yet; every case gives the same
        /// message, which HrRestTryRunOnUiThread reports as UI_UNAVAILABLE.
        /// </summary>
        private static bool HrRestTryEnsureUiAvailable(out string error)
        {
            error = null;

            if (MainApp.App == null || MainApp.App.IsShuttingDown)
            {
                error = "Application UI is not available.";
                return false;
            }

            var form = MainApp.App.MainForm;
            if (form == null ||
                form.IsDisposed ||
                form.Controls.Count == 0)
            {
                error = "Application UI is not available.";
                return false;
            }

            return true;
        }

        private static bool HrRestReadForceModalOverride(
            Dictionary<string, object> ex)
        {
            object raw;
            // Only a boxed bool true under the force-modal key enables forcing; a null dictionary,
            // a missing key, false, or another type such as the string "true" all yield false.
            return ex != null &&
                   ex.TryGetValue(
                       CalroVex.Common.PublicInterfaces.RestApi.HrRestRequestCenterConstants.InfoExForceModalOverride,
                       out raw) &&
                   raw is bool &&
                   (bool)raw;
        }

        /// <summary>
        /// Returns true only when the action finished within HrRestUiOperationTimeout, threw
        /// nothing and was not rejected by the modal-command scope; otherwise the out parameters
        /// hold a code and message.
        /// </summary>
        private static bool HrRestTryRunOnUiThread(Action action, Dictionary<string, object> ex, out string errorCode, out string errorMessage)
        {
            errorCode = null;
            errorMessage = null;

            if (!HrRestTryEnsureUiAvailable(out var uiError))
            {
                errorCode = "UI_UNAVAILABLE";
                errorMessage = uiError;
                return false;
            }

            bool forceModal = HrRestReadForceModalOverride(ex);
            // These locals are written by the queued lambda on the UI thread and read below only
            // after task.Wait has returned, which is how the rejection and warnings reach this
            // thread.
            string dialogRejectionCode = null;
            string dialogRejectionMessage = null;
            bool dialogRejectionCanForce = false;
            RestApiDialogWarning[] dialogWarnings = null;

            // Marshal to UI thread via UIOperationQueue so instrument commands
            // serialize through the Dispatcher-based queue. The non-blocking Enqueue
            // with blocking Wait is safe here because the caller is an HTTP thread,
            // not a UI thread.
            // Factory for the per-call modal-command scope. Defaults to the
            // no-op scope.
            try
            {
                // When no scope factory is registered, the fallback lambda ignores forceModal and
                // hands back the shared NullRestApiModalCommandScope instance.
                var scopeFactory = RestApiModalCommandInterop.CreateModalCommandScope
                    ?? (_ => NullRestApiModalCommandScope.Instance);

                Task<bool> task;

                // Only the enqueue runs under InstrumentCommandSyncRoot; the wait below happens
                // after the lock is released, so other callers can queue work while this one
                // waits.
                lock (RestApiModalCommandInterop.InstrumentCommandSyncRoot)
                {
                    task = CalroVex.Common.General.UIOperationQueue.Enqueue(() =>
                    {
                        // The scope is created with forceModal and disposed after the action on
                        // the UI thread, so it spans any dialogs the action raises; its rejection
                        // state is read once the action returns.
                        using (var commandScope = scopeFactory(forceModal))
                        {
                            action();

                            if (commandScope.WasRejected)
                            {
                                dialogRejectionCode = commandScope.RejectionCode;
                                dialogRejectionMessage =
                                    commandScope.RejectionMessage;
                                dialogRejectionCanForce =
                                    commandScope.RejectionCanForce;
                            }
                            else
                            {
                                // Warnings are kept only when the command was not rejected, and
                                // are copied element by element into an array so ex holds its own
                                // snapshot after the scope is disposed.
                                IReadOnlyList<RestApiDialogWarning>
                                    warnings =
                                    commandScope.Warnings;
                                if (warnings != null &&
                                    warnings.Count > 0)
                                {
                                    dialogWarnings =
                                        new RestApiDialogWarning[
                                            warnings.Count];
                                    for (int i = 0;
                                         i < warnings.Count;
                                         i++)
                                    {
                                        dialogWarnings[i] =
                                            warnings[i];
                                    }
                                }
                            }
                        }

                        return true;
                    });
                }

                // Wait returns false on timeout; if the queued task faulted, Wait throws an
                // AggregateException, which the first catch unwraps.
                if (!task.Wait(HrRestUiOperationTimeout))
                {
                    errorCode = "UI_UNAVAILABLE";
                    errorMessage = "Timed out waiting for the TRIOS UI to complete the operation. Open an Experiment tab (geometry section visible), ensure TRIOS is responsive, then retry.";
                    return false;
                }
            }
            catch (AggregateException aex) when (aex.InnerException != null)
            {
                // An inner DivideByZeroException maps to INTERNAL_ERROR; any other inner
                // exception, such as an ArgumentException from a bad value, maps to
                // INVALID_PARAMETER with its own message.
                var inner = aex.InnerException;
                errorCode = (inner is DivideByZeroException)
                    ? "INTERNAL_ERROR"
                    : "INVALID_PARAMETER";
                errorMessage = inner.Message;
                return false;
            }
            catch (DivideByZeroException dzEx)
            {
                // Exceptions thrown directly, not wrapped, follow the same mapping:
                // DivideByZeroException is INTERNAL_ERROR and everything else in the next catch is
                // INVALID_PARAMETER.
                errorCode = "INTERNAL_ERROR";
                errorMessage = dzEx.Message;
                return false;
            }
            catch (Exception argEx)
            {
                errorCode = "INVALID_PARAMETER";
                errorMessage = argEx.Message;
                return false;
            }

            // A rejection overrides the completed run: the scope's code and message become the
            // result, and ex also records whether the caller may retry with the force-modal
            // override.
            if (dialogRejectionCode != null)
            {
                errorCode = dialogRejectionCode;
                errorMessage = dialogRejectionMessage;
                if (ex != null)
                {
                    ex["ErrorCode"] = errorCode;
                    ex["ErrorMessage"] = errorMessage;
                    ex["HR_REST_MODAL_REJECTION_CAN_FORCE"] =
                        dialogRejectionCanForce;
                }
                return false;
            }

            // Warnings are attached only on a non-rejected run and only when ex exists; the method
            // still returns true.
            if (dialogWarnings != null && ex != null)
                ex["HR_REST_DIALOG_WARNINGS"] =
                    dialogWarnings;

            return true;
        }

        /// <summary>
        /// Validates that an override value is within physical limits.
        /// </summary>
        private bool HrRestValidateProcedureOverrideValue(
            RheologyProcedure.ProcOverrideId overrideId, double internalValue, out string error)
        {
            // internalValue is already in the instrument's internal units, so only the frequency
            // case converts before comparing against a limit.
            switch (overrideId)
            {
                // Shear rate family
                case RheologyProcedure.ProcOverrideId.ProcedureShearRate:
                case RheologyProcedure.ProcOverrideId.ProcedureEndShearRate:
                case RheologyProcedure.ProcOverrideId.ShearRateRampMin:
                    return HrRestValidateShearRateRange(internalValue, out error);

                // Strain family
                case RheologyProcedure.ProcOverrideId.ProcedureOscillatoryStrainPercent:
                case RheologyProcedure.ProcOverrideId.ProcedureStrainPercent:
                case RheologyProcedure.ProcOverrideId.ProcedureEndOscillatoryStrainPercent:
                case RheologyProcedure.ProcOverrideId.ProcedureAxialStrainPercent:
                    return HrRestValidateStrainPercentRange(internalValue, out error);

                // Frequency family — capped by RheologyLimitID.FrequencyHz.
                // Internal stores rad/s; convert to Hz for limit comparison.
                case RheologyProcedure.ProcOverrideId.ProcedureEndAngularFrequency:
                case RheologyProcedure.ProcOverrideId.ProcedureAngularFrequency:
                    // Example: 62.83 rad/s divided by 2π gives about 10 Hz, which is the number
                    // checked against the FrequencyHz limits.
                    return HrRestValidateLimitMagnitude(
                        RheologyLimitID.FrequencyHz, internalValue / (2 * Math.PI), "Angular frequency", out error);

                // Stress family — all capped by RheologyLimitID.Stress
                case RheologyProcedure.ProcOverrideId.ProcedureStress:
                case RheologyProcedure.ProcOverrideId.ProcedureOscillatoryStress:
                case RheologyProcedure.ProcOverrideId.ProcedureEndStress:
                case RheologyProcedure.ProcOverrideId.ProcedureEndOscillatoryStress:
                    return HrRestValidateLimitMagnitude(RheologyLimitID.Stress, internalValue, "Stress", out error);

                // Constant force — capped by RheologyLimitID.Force
                case RheologyProcedure.ProcOverrideId.ProcedureConstantForce:
                    return HrRestValidateLimitMagnitude(RheologyLimitID.Force, internalValue, "Force", out error);

                // Gap
                case RheologyProcedure.ProcOverrideId.ProcedureGapEnd:
                    return HrRestValidateLimitMagnitude(RheologyLimitID.Gap, internalValue, "Gap", out error);

                // Override ids not listed above pass unchecked with a null error.
                default:
                    error = null;
                    return true;
            }
        }

        /// <summary>
        /// Validates a value's magnitude against rheology limits.
        /// Max check uses |value| > max; min check uses |value| &lt; min.
        /// </summary>
        private bool HrRestValidateLimitMagnitude(
            System.Guid limitId, double value, string label, out string error)
        {
            error = null;
            // With no Limits object every value passes.
            if (Limits == null) return true;

            // A limit that reads as NaN switches off that side of the check.
            Limits.GetLimit(limitId, LimitCheck.LoError, out double minLimit);
            Limits.GetLimit(limitId, LimitCheck.HiError, out double maxLimit);

            // Sign is ignored before comparing: with limits 1 to 100, -5 passes as 5, -0.5 fails
            // as below the minimum, and 150 fails as above the maximum.
            double magnitude = Math.Abs(value);

            if (!double.IsNaN(minLimit) && magnitude < minLimit)
            {
                error = string.Format(
                    "{0} magnitude {1:G5} is below minimum {2:G5}.",
                    label, magnitude, minLimit);
                return false;
            }

            if (!double.IsNaN(maxLimit) && magnitude > maxLimit)
            {
                error = string.Format(
                    "{0} magnitude {1:G5} exceeds maximum {2:G5}.",
                    label, magnitude, maxLimit);
                return false;
            }

            return true;
        }

        // ----------------------------------------------------------------
        // HR REST API: statusSections + capabilities + run-control helpers
        // ----------------------------------------------------------------

        /// <summary>
        /// Sample subsection.
        /// entered = sample name non-blank; populated = gap valid.
        /// </summary>
        private object HrRestBuildSampleSubsectionStatus()
        {
            // Prefers the experiment shown in the UI and falls back to the instrument's own
            // Results; the cast expects that object to implement IHasSample.
            var results = HrRestTryGetExperimentResults() ?? Results;
            var sample = results == null ? null : ((IHasSample)results).Sample;

            bool entered = sample != null && !string.IsNullOrWhiteSpace(sample.Name);
            // populated is true only when gap control exists and its current gap is valid; a
            // missing gap control reads as false rather than as an error.
            bool populated = GapControlInternal?.CurrentGap.IsGapValid == true;

            return new
            {
                entered = entered,
                populated = populated
            };
        }

        /// <summary>
        /// Procedure-progress subsection.
        /// </summary>
        private object HrRestBuildProcedureProgress()
        {
            string utc = HrRestIsoNow();
            var results = HrRestTryGetExperimentResults() ?? Results;
            // isRunning below is simply whether this mapped state is "running"; the other fields
            // are fixed: elapsed value 0 s stamped with the current time, and null job status,
            // segment index and actual values.
            string state = HrRestMapProcedureState(results);

            return new
            {
                state = state,
                jobStatus = (string)null,
                segmentIndex = (int?)null,
                elapsedTimeSec = new
                {
                    value = 0d,
                    unit = "s",
                    utc = utc
                },
                actual = (object)null,
                isRunning = state == "running"
            };
        }

        private object HrRestBuildExperimentAxisStatus()
        {
            var results = HrRestTryGetExperimentResults() ?? Results;
            // metadata is null when neither the shown experiment nor Results exists; the sample
            // and progress subsections are still built, each doing its own results lookup.
            object metadata = results is null
                ? null
                : HrRestBuildExperimentMetadata(results);

            return new
            {
                metadata = metadata,
                sample = HrRestBuildSampleSubsectionStatus(),
                procedureProgress = HrRestBuildProcedureProgress()
            };
        }

        /// <summary>
        /// Shared capability item builder used by both /capabilities and /sectionStatus.
        /// </summary>
        private List<object> HrRestGetCapabilityItems()
        {
            // Builds six entries in a fixed order; normalForce is always reported installed, the
            // rest come from the instrument's optional subsystems.
            var items = new List<object>();

            bool temperatureControl = TemperatureControlInternal != null;
            items.Add(new { id = "temperatureControl", installed = temperatureControl });

            items.Add(new { id = "magneticBearing", installed = SupportsBearingMode });
            items.Add(new { id = "normalForce", installed = true });
            items.Add(new { id = "smartSwap", installed = SupportsGeometrySmartSwap });

            var humidity = AccessoriesInternal?.GetSelectedAccessory(ArAccessoryType.Humidity);
            items.Add(new { id = "humidity", installed = humidity != null });

            // The auto-trimmer flag is derived from the current auto-trimmer command state, not
            // from the accessory selection used for humidity.
            bool autoTrimmer = CalroVex.CommonComponents.InstrumentAR.AutoTrimmer.AutoTrimmer.TrimmerIsInstalled(RequiredControlInternal.AutoTrimmerCommandState);
            items.Add(new { id = "autoTrimmer", installed = autoTrimmer });

            return items;
        }

        private object HrRestBuildCapabilities()
        {
            // count always equals the array length because both come from the same list.
            var items = HrRestGetCapabilityItems();
            return new
            {
                items = items.ToArray(),
                count = items.Count
            };
        }

        private object HrRestBuildCapabilitiesSubsectionStatus()
        {
            string utc = HrRestIsoNow();
            // Reuses the shared builder so this count matches the capabilities response, though
            // the items themselves are left out here.
            var items = HrRestGetCapabilityItems();

            return new
            {
                count = items.Count,
                utc = utc
            };
        }

        private object HrRestBuildInstrumentInfo()
        {
            // serialNumber is taken from Name, with an empty string when it is null;
            // firmwareVersion is always empty and generation always "HR".
            return new
            {
                type = InstrumentType.ToString(),
                serialNumber = Name ?? "",
                firmwareVersion = "",
                generation = "HR"
            };
        }

        private object HrRestBuildCalibrationSummary()
        {
            // Carries only the timestamp; temperature, humidity and normalForce are empty objects.
            string utc = HrRestIsoNow();
            return new
            {
                utc, temperature = new { }, humidity = new { }, normalForce = new { }
            };
        }

        private bool HrRestHandlePutCalibrationTempSpanOffset(Dictionary<string, object> ex)
        {
            // A missing or non-string Body entry counts as blank; every path below returns true
            // and reports failure through ErrorCode.
            string body = ex.TryGetValue("Body", out var bObj) ? bObj as string : null;

            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            var js = Newtonsoft.Json.Linq.JObject.Parse(body);
            // Absent fields take fixed defaults, not the current calibration: a body with only an
            // offset of 0.5 sends span 1.0 and offset 0.5.
            double span = js["span"]?["value"]?.Value<double>() ?? 1.0;
            double offset = js["offset"]?["value"]?.Value<double>() ?? 0.0;

            var bg = TemperatureControlBackground;
            if (bg == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Temperature calibration is not available.";
                return true;
            }

            // Without temperature control the Peltier system is assumed.
            var tSystem = TemperatureControlInternal?.CurrentTemperatureSystem
                          ?? TemperatureSystem.Peltier;

            // Current values are read first so compensation can be written back unchanged; a null
            // settings object gives 0.0.
            var error = bg.ReadTemperatureCalibrationValues(tSystem, out var settings);
            if (!error.IsNoError) { HrRestApplyCommsError(ex, error); return true; }

            double compensation = settings?.Compensation ?? 0.0;
            error = bg.SendTemperatureCalibrationValues(
                tSystem, offset, span, compensation, CommsRequestFlags.None);

            if (!error.IsNoError) { HrRestApplyCommsError(ex, error); return true; }
            // An empty JSON object marks success.
            HrRestSetJson(ex, new { });
            return true;
        }

        private bool HrRestHandlePostCalibrationBearingFriction(Dictionary<string, object> ex)
        {
            // Delegates to HrRestTryStartCalibration with a procedure name, a result key and the
            // polling instructions returned to the caller.
            return HrRestTryStartCalibration(ex,
                "ARBearingFrictionCorrection",
                "bearingFriction",
                "Poll GET calibration/status until bearing friction calibration completes.");
        }

        private bool HrRestHandlePostCalibrationBearingCompliance(Dictionary<string, object> ex)
        {
            return HrRestTryStartCalibration(ex,
                "ARCalibrateCompliance",
                "bearingCompliance",
                "Poll GET calibration/status until bearing compliance calibration completes.");
        }

        private bool HrRestHandlePostCalibrationTransducerZero(Dictionary<string, object> ex)
        {
            // A true result from the busy check ends the request here, before the transducer check
            // or any command is sent.
            if (HrRestTrySetInstrumentBusyConflict(ex, null, null)) return true;

            if (!HasNormalForceTransducer)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "This instrument does not have a normal-force transducer.";
                return true;
            }

            // RESETNF goes straight over comms and waits for the instrument's reply; a comms
            // failure is translated into ex by HrRestApplyCommsError.
            var commsError = base.SendCommsRequest("RESETNF", CommsRequestFlags.WaitForResponse);

            if (!commsError.IsNoError)
            {
                HrRestApplyCommsError(ex, commsError);
                return true;
            }

            // The reply only points the caller at calibration/status; completion is not awaited
            // here.
            HrRestSetJson(ex, new { statusEndpoint = "calibration/status", instructions = "Poll GET calibration/status until transducer zero completes." });
            return true;
        }

        // ---- run control --------------------------------------------------

        private bool HrRestHandlePutState(Dictionary<string, object> ex)
        {
            // A missing or blank body means idle, and the value is matched case-insensitively, so
            // "Standby" selects standby.
            string body = ex.TryGetValue("Body", out var bObj) ? bObj as string : null;
            string requested = "idle";

            if (!string.IsNullOrWhiteSpace(body))
            {
                var js = Newtonsoft.Json.Linq.JObject.Parse(body);
                requested = js["state"]?.Value<string>() ?? "idle";
            }

            switch (requested.ToLowerInvariant())
            {
                case "idle":
                    // Idle is accepted only when no test is running; no command is sent in either
                    // case.
                    if (IsRunning)
                    {
                        ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
                        ex["ErrorMessage"] = "Cannot transition to idle while a test is running. Use experiment stop endpoint.";
                        return true;
                    }
                    // Already idle — no action needed.
                    break;
                case "standby":
                    // On instruments without instrument-state support, standby does nothing yet
                    // still answers with the current state.
                    if (SupportsInstrumentState)
                    {
                        var stbyErr = SetState(DhrInstrumentState.BearingHomePosition);
                        if (!stbyErr.IsNoError) { HrRestApplyCommsError(ex, stbyErr); return true; }
                    }
                    break;
                case "testing":
                case "running":
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Cannot transition to testing/running via state endpoint. Use experiment start endpoint.";
                    return true;
                default:
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Unknown state '" + requested + "'. Valid states: idle, standby.";
                    return true;
            }

            // The reply reports the state mapped from the instrument afterwards, not the state
            // that was requested.
            string mapped = HrRestMapInstrumentState();
            HrRestSetJson(ex, new { state = mapped });
            return true;
        }

        // ---- events -------------------------------------------------------

        private bool HrRestHandlePostEvents(Dictionary<string, object> ex)
        {
            // eventNumber stays 1 when the body is missing, blank or has no eventNumber field; a
            // body of {"eventNumber":3} gives 3.
            string body = ex.TryGetValue("Body", out var bObj) ? bObj as string : null;
            int eventNumber = 1;

            if (!string.IsNullOrWhiteSpace(body))
            {
                var js = Newtonsoft.Json.Linq.JObject.Parse(body);
                eventNumber = js["eventNumber"]?.Value<int>() ?? 1;
            }

            string ts = HrRestIsoNow();
            // Each call answers with a new GUID and the current timestamp; nothing in this method
            // stores the event.
            HrRestSetJson(ex, new { id = Guid.NewGuid().ToString("D"), eventNumber = eventNumber, timestamp = ts });
            return true;
        }

        // ---- errors acknowledge -------------------------------------------

        private bool HrRestHandlePostErrorAcknowledge(Dictionary<string, object> ex)
        {
            // The id comes from the ErrorId entry of ex, not from the body.
            string errorId = ex.TryGetValue("ErrorId", out var eObj) ? eObj as string : null;

            if (string.IsNullOrWhiteSpace(errorId))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Missing errorId.";
                return true;
            }

            // The outstanding list is searched before the lock is taken, and ids are compared
            // ordinally, so case must match exactly.
            var rows = HrRestGetOutstandingErrors();
            var match = rows.FirstOrDefault(r => string.Equals(r.Id, errorId, StringComparison.Ordinal));

            if (match == null)
            {
                ex["ErrorCode"] = "NOT_FOUND";
                ex["ErrorMessage"] = "No outstanding error with id '" + errorId + "'.";
                return true;
            }

            lock (_hrRestErrorLock)
            {
                // Captured and still active: the id is dismissed but the entry stays, so later
                // records of it still update it. Captured and inactive: the entry is removed. Not
                // captured: only the dismissed id is recorded.
                var captured = _hrRestCapturedErrors.FirstOrDefault(e => string.Equals(e.Id, match.Id, StringComparison.Ordinal));
                if (captured != null)
                {
                    if (match.Active)
                        _hrRestDismissedErrorIds.Add(match.Id);
                    else
                        _hrRestCapturedErrors.RemoveAll(e => string.Equals(e.Id, match.Id, StringComparison.Ordinal));
                }
                else
                {
                    _hrRestDismissedErrorIds.Add(match.Id);
                }
            }

            HrRestSetJson(ex, new { });
            return true;
        }

        // Convert PascalCase Instrument enum to UPPER_SNAKE_CASE wire code.
        // e.g. GapExceeded → GAP_EXCEEDED, SampleOverload → SAMPLE_OVERLOAD
        private static string HrRestToWireErrorCode(ArCommsErrorCode errorCode)
        {
            // Enum values without a name format as digits and map to INSTRUMENT_ERROR.
            string raw = errorCode.ToString();
            if (string.IsNullOrEmpty(raw) || char.IsDigit(raw[0]))
                return "INSTRUMENT_ERROR";

            var sb = new System.Text.StringBuilder(raw.Length + 8);
            for (int i = 0; i < raw.Length; i++)
            {
                char ch = raw[i];
                // An underscore goes only before an uppercase letter that follows a non-uppercase
                // one: GapExceeded becomes GAP_EXCEEDED, while a run of capitals as in ABCValue
                // becomes ABCVALUE.
                if (char.IsUpper(ch) && i > 0 && !char.IsUpper(raw[i - 1]))
                    sb.Append('_');
                sb.Append(char.ToUpperInvariant(ch));
            }
            return sb.ToString();
        }

        internal void HrRestRecordInstrumentError(CalroVex.InstrumentARComms.CommsError commsError)
        {
            if (commsError == null)
                return;

            // Any exception while recording is discarded, so recording never fails its caller.
            try
            {
                // Source separates temperature-system errors from the rest and also becomes the id
                // prefix.
                var source = IsTemperatureSystemError(commsError) ? "temperature" : "instrument";
                var code = HrRestToWireErrorCode(commsError.ErrorCode);
                var raw = commsError.ErrorString ?? string.Empty;
                var message = commsError.DisplayString;
                // The message falls back from DisplayString to the raw text and then to the wire
                // code, so it is never blank.
                if (string.IsNullOrWhiteSpace(message))
                    message = raw;
                if (string.IsNullOrWhiteSpace(message))
                    message = code;

                // The id uses source, code and raw text (or the code when raw is blank), not the
                // display message, so one fault shown with differing text keeps one id.
                var id = HrRestMakeErrorId(source, code, string.IsNullOrWhiteSpace(raw) ? code : raw);
                var now = DateTime.UtcNow;

                lock (_hrRestErrorLock)
                {
                    // A repeat refreshes LastSeenUtc, bumps Count and replaces Message, keeping
                    // the entry's position and first-seen time.
                    var existing = _hrRestCapturedErrors.FirstOrDefault(e => string.Equals(e.Id, id, StringComparison.Ordinal));
                    if (existing != null)
                    {
                        existing.LastSeenUtc = now;
                        existing.Count++;
                        existing.Message = message;
                        return;
                    }

                    _hrRestCapturedErrors.Add(new HrRestCapturedError
                    {
                        Id = id,
                        Code = code,
                        Message = message,
                        Source = source,
                        RawText = raw,
                        FirstSeenUtc = now,
                        LastSeenUtc = now,
                        Count = 1
                    });

                    // New entries are appended, so when the list grows past
                    // HrRestMaxCapturedErrors the earliest-added entries are dropped from the
                    // front.
                    while (_hrRestCapturedErrors.Count > HrRestMaxCapturedErrors)
                        _hrRestCapturedErrors.RemoveAt(0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears captured errors, dismissed ids and derived first-seen times together under the
        /// shared lock, so no dismissal from before the reset hides an error recorded after it.
        /// </summary>
        internal void HrRestResetCapturedErrors()
        {
            lock (_hrRestErrorLock)
            {
                _hrRestCapturedErrors.Clear();
                _hrRestDismissedErrorIds.Clear();
                _hrRestDerivedErrorFirstSeen.Clear();
            }
        }

        private static string HrRestMakeErrorId(string source, string code, string message)
        {
            // FNV-1a pattern over the UTF-16 characters: start from the 32-bit offset basis, XOR
            // each char in, then multiply by the prime. The same inputs always give the same id,
            // formatted as the source, a hyphen and eight lowercase hex digits.
            const uint offset = 2166136261;
            const uint prime = 16777619;
            uint hash = offset;
            string canon = source + "|" + code + "|" + message;

            for (int i = 0; i < canon.Length; i++)
            {
                char ch = canon[i];
                hash ^= ch;
                // unchecked keeps the multiply wrapping modulo 2^32 even if overflow checking is
                // enabled for the build.
                unchecked { hash *= prime; }
            }

            return string.Format("{0}-{1:x8}", source, hash);
        }

        private string HrRestTryReadErrorStateScalar(Guid scalarId)
        {
            try
            {
                // Returns null when there is no scalar store, the id is absent, or reading or
                // casting throws, so callers cannot tell these cases apart.
                if (_scalars == null || !_scalars.ContainsScalar(scalarId))
                    return null;

                return ((CalroVex.CommonComponents.General.SuperValue)_scalars[scalarId]).GetString();
            }
            catch
            {
                return null;
            }
        }
    }
}
