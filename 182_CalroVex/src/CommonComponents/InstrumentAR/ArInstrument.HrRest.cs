/*
 * Reports instrument errors and handles REST requests that act on the experiment document. Error
 * rows come from two places: errors captured earlier from the instrument and temperature
 * error-state strings, whose active flag is recomputed against the current scalar text, and errors
 * derived on each call from the auto-trimmer, interfacial pump and active calibration.
 * HrRestGetOutstandingErrors drops dismissed errors that have cleared, collects the rows, then
 * trims dismissal and first-seen state to what is still reported; the page and status builders
 * read from it. The handlers resolve the experiment document, check the JSON body, do UI work
 * through HrRestTryRunOnUiThread, and write failures into ErrorCode and ErrorMessage of the
 * exchange dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;
using CalroVex.CommonComponents.RheologyGeneral;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ArInstrument
    {
        /// <summary>
        /// Row returned to REST clients. For captured errors Blocking mirrors Active; derived
        /// errors take the flag passed to AddDerivedError.
        /// </summary>
        private sealed class HrRestErrorRow
        {
            public string Id { get; set; }
            public string Code { get; set; }
            public string Message { get; set; }
            public string Severity { get; set; }
            public string Source { get; set; }
            public string OccurredAt { get; set; }
            public int OccurrenceCount { get; set; }
            public bool Active { get; set; }
            public bool Blocking { get; set; }
        }

        /// <summary>
        /// One distinct error captured from an error-state scalar. RawText is the exact scalar
        /// string it came from and is compared ordinally with the current scalar to decide whether
        /// it is still active; Count and the first/last-seen times track repeats.
        /// </summary>
        private sealed class HrRestCapturedError
        {
            public string Id { get; set; }
            public string Code { get; set; }
            public string Message { get; set; }
            public string Source { get; set; }
            public string RawText { get; set; }
            public DateTime FirstSeenUtc { get; set; }
            public DateTime LastSeenUtc { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Builds the full row list, dismissed errors included. Both scalars are read once up front
        /// so every captured row is compared against the same reading.
        /// </summary>
        private List<HrRestErrorRow> HrRestCollectErrorRows()
        {
            List<HrRestErrorRow> rows = new List<HrRestErrorRow>();

            string instrumentText = HrRestTryReadErrorStateScalar(ARScalarIds.ARInstrumentErrorStateString);
            string temperatureText = HrRestTryReadErrorStateScalar(ARScalarIds.ARTemperatureStateString);

            List<HrRestCapturedError> snapshot;
            lock (_hrRestErrorLock)
            {
                // A copy lets the loop below run without holding the lock.
                snapshot = _hrRestCapturedErrors.ToList();
            }

            foreach (HrRestCapturedError captured in snapshot)
            {
                // Only the source "temperature" is checked against the temperature scalar; every
                // other source is checked against the instrument scalar.
                string scalarText = string.Equals(captured.Source, "temperature", StringComparison.Ordinal)
                    ? temperatureText
                    : instrumentText;
                // A captured error is active while its scalar still reads exactly the same text:
                // captured "X" stays active while the scalar reads "X", and becomes inactive once
                // the scalar is blank or shows other text.
                bool isActive = !string.IsNullOrWhiteSpace(scalarText) &&
                    string.Equals(scalarText, captured.RawText, StringComparison.Ordinal);

                rows.Add(new HrRestErrorRow
                {
                    Id = captured.Id,
                    Code = captured.Code,
                    Message = captured.Message,
                    Severity = "error",
                    Source = captured.Source,
                    OccurredAt = captured.FirstSeenUtc.ToString("o", CultureInfo.InvariantCulture),
                    OccurrenceCount = captured.Count,
                    Active = isActive,
                    Blocking = isActive,
                });
            }

            // Offline, only the captured errors are returned; the accessory and calibration checks
            // below are skipped.
            if (!IsOnline)
            {
                return rows;
            }

            // Any exception while querying the auto-trimmer is swallowed, so the pump and
            // calibration checks still run.
            try
            {
                if (AutoTrimmer.AutoTrimmer.TrimmerIsInstalled(RequiredControlInternal.AutoTrimmerCommandState))
                {
                    AutoTrimmer.AutoTrimmer.OperatingState operatingState = AutoTrimmer.AutoTrimmer.GetOperatingState(this);
                    if (AutoTrimmer.AutoTrimmer.HasError(operatingState))
                    {
                        AddDerivedError(rows, "trimmer", "AUTOTRIMMER_ERROR",
                            AutoTrimmer.AutoTrimmer.GetErrorMessage(operatingState), false);
                    }
                }
            }
            catch { }

            // A stall is reported only when a selected interfacial pump is connected and has
            // status flags.
            InterfacialPumpAccessory pump = AccessoriesInternal?
                .GetSelectedAccessory(ArAccessoryType.InterfacialPump) as InterfacialPumpAccessory;
            if (pump != null && pump.IsConnected && pump.PumpStatusFlags != null && pump.PumpStatusFlags.HasStalled)
            {
                AddDerivedError(rows, "interfacialPump", "PUMP_STALLED", "The interfacial pump has stalled.", false);
            }

            // Read into a local once so the failure check and the fail reason come from the same
            // calibration object.
            CalibrationBase activeCal = _hrRestActiveCalibration;
            if (activeCal != null && activeCal.IsFailed)
            {
                string displayText = activeCal.FailReason.DisplayText;
                string calName = _hrRestActiveCalibrationName ?? "calibration";
                // With name "Inertia" and a blank reason the message is "The Inertia calibration
                // failed."; otherwise it is "Inertia: reason". A missing name becomes
                // "calibration".
                AddDerivedError(rows, "calibration", "CALIBRATION_FAILED",
                    string.IsNullOrWhiteSpace(displayText) ? "The " + calName + " calibration failed." : calName + ": " + displayText,
                    false);
            }

            return rows;
        }

        /// <summary>
        /// Returns the rows the client has not dismissed, and keeps dismissal and first-seen state
        /// limited to what still exists. The order matters: a dismissed captured error is dropped
        /// from the captured list once it stops being active, a dismissed id is forgotten once its
        /// error is no longer reported, and a derived error that clears and later recurs gets a
        /// fresh first-seen time.
        /// </summary>
        private List<HrRestErrorRow> HrRestGetOutstandingErrors()
        {
            lock (_hrRestErrorLock)
            {
                // Nothing is removed unless something is dismissed; only then are the scalars
                // read, under the lock.
                if (_hrRestDismissedErrorIds.Count > 0 && _hrRestCapturedErrors.Count > 0)
                {
                    string instrumentText = HrRestTryReadErrorStateScalar(ARScalarIds.ARInstrumentErrorStateString);
                    string temperatureText = HrRestTryReadErrorStateScalar(ARScalarIds.ARTemperatureStateString);
                    // Removes a captured error only if it is dismissed and no longer active; a
                    // dismissed error that is still active stays captured and is hidden by the
                    // filter at the end.
                    _hrRestCapturedErrors.RemoveAll(e =>
                    {
                        if (!_hrRestDismissedErrorIds.Contains(e.Id))
                        {
                            return false;
                        }
                        string scalarText = string.Equals(e.Source, "temperature", StringComparison.Ordinal)
                            ? temperatureText
                            : instrumentText;
                        bool stillActive =
                            !string.IsNullOrWhiteSpace(scalarText) &&
                            string.Equals(scalarText, e.RawText, StringComparison.Ordinal);
                        return !stillActive;
                    });
                }
            }

            // Called outside the lock; HrRestCollectErrorRows and AddDerivedError take the same
            // lock themselves.
            List<HrRestErrorRow> rows = HrRestCollectErrorRows();
            HashSet<string> present = new HashSet<string>(rows.Select(r => r.Id), StringComparer.Ordinal);

            lock (_hrRestErrorLock)
            {
                // Dismissals for ids no longer reported are forgotten, so if that id is reported
                // again it is shown again.
                _hrRestDismissedErrorIds.RemoveWhere(id => !present.Contains(id));

                // ToList copies the keys first so entries can be removed while iterating.
                foreach (string key in _hrRestDerivedErrorFirstSeen.Keys.Where(id => !present.Contains(id)).ToList())
                {
                    _hrRestDerivedErrorFirstSeen.Remove(key);
                }

                if (_hrRestDismissedErrorIds.Count == 0)
                {
                    return rows;
                }

                return rows.Where(r => !_hrRestDismissedErrorIds.Contains(r.Id)).ToList();
            }
        }

        /// <summary>
        /// Pages the outstanding errors. Limit must be a boxed int above zero, otherwise
        /// HrRestMaxCapturedErrors is used; Cursor is the decimal offset handed out as NextCursor
        /// by the previous page, and a blank, non-numeric or non-positive cursor starts at 0.
        /// </summary>
        private object HrRestBuildErrorsPage(Dictionary<string, object> ex)
        {
            int limit = HrRestMaxCapturedErrors;
            object limitObj;
            if (ex != null && ex.TryGetValue("Limit", out limitObj) && limitObj is int && (int)limitObj > 0)
            {
                limit = (int)limitObj;
            }

            int offset = 0;
            object cursorObj;
            string cursor = ex != null && ex.TryGetValue("Cursor", out cursorObj) ? cursorObj as string : null;
            int parsedCursor;
            if (!string.IsNullOrEmpty(cursor) &&
                int.TryParse(cursor, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedCursor) &&
                parsedCursor > 0)
            {
                offset = parsedCursor;
            }

            List<HrRestErrorRow> outstanding = HrRestGetOutstandingErrors();
            // Blocking is left out of the response object.
            object[] page = outstanding
                .Skip(offset)
                .Take(limit)
                .Select(r => (object)new
                {
                    Id = r.Id,
                    Code = r.Code,
                    Message = r.Message,
                    Severity = r.Severity,
                    Source = r.Source,
                    OccurredAt = r.OccurredAt,
                    OccurrenceCount = r.OccurrenceCount,
                    Active = r.Active,
                })
                .ToArray();

            // Example: 7 outstanding, cursor "5", limit 2: Skip(5).Take(2) yields 2 rows and
            // nextOffset is 7, which is not below 7, so NextCursor is null and paging ends. An
            // offset past the end gives an empty page and a null cursor.
            int nextOffset = offset + page.Length;
            string nextCursor = nextOffset < outstanding.Count ? nextOffset.ToString(CultureInfo.InvariantCulture) : null;

            return new
            {
                Errors = page,
                Count = outstanding.Count,
                HasOutstanding = outstanding.Count > 0,
                NextCursor = nextCursor,
            };
        }

        /// <summary>
        /// Count excludes dismissed errors, while HasBlockingError comes from a fresh
        /// HrRestCollectErrorRows call that includes them; every derived row there is added with
        /// blocking false, so it is true only when a captured error's scalar still shows its text.
        /// </summary>
        private object HrRestBuildErrorsSubsectionStatus()
        {
            List<HrRestErrorRow> outstanding = HrRestGetOutstandingErrors();
            bool hasBlocking = HrRestCollectErrorRows().Any(r => r.Blocking && r.Active);

            return new
            {
                Count = outstanding.Count,
                HasBlockingError = hasBlocking,
            };
        }

        /// <summary>
        /// Appends a row for a condition detected on this call. The id is built from source, code
        /// and trimmed message, so a changed message gives a new id; an id's first UTC sighting is
        /// stored and reused until HrRestGetOutstandingErrors prunes it.
        /// </summary>
        private void AddDerivedError(List<HrRestErrorRow> rows, string source, string code, string message, bool blocking)
        {
            // A blank message falls back to the code: code "PUMP_STALLED" with message "  " shows
            // "PUMP_STALLED".
            string displayMessage = string.IsNullOrWhiteSpace(message) ? code : message.Trim();
            string id = HrRestMakeErrorId(source, code, displayMessage);
            DateTime firstSeen;
            lock (_hrRestErrorLock)
            {
                if (!_hrRestDerivedErrorFirstSeen.TryGetValue(id, out firstSeen))
                {
                    firstSeen = DateTime.UtcNow;
                    _hrRestDerivedErrorFirstSeen[id] = firstSeen;
                }
            }

            // Derived rows carry no repeat count, so OccurrenceCount is fixed at 1.
            rows.Add(new HrRestErrorRow
            {
                Id = id,
                Code = code,
                Message = displayMessage,
                Severity = "error",
                Source = source,
                OccurredAt = firstSeen.ToString("o", CultureInfo.InvariantCulture),
                OccurrenceCount = 1,
                Active = true,
                Blocking = blocking,
            });
        }

        /// <summary>
        /// Reads the request body as a JSON object. A missing or blank body, or one that is not
        /// valid JSON, fills ErrorCode/ErrorMessage with INVALID_PARAMETER and returns false.
        /// </summary>
        private static bool HrRestTryParseBody(Dictionary<string, object> ex, out JObject body)
        {
            body = null;
            // A Body that is missing or not a string is treated the same as a blank one.
            string text = ex.TryGetValue("Body", out object raw) ? raw as string : null;
            if (string.IsNullOrWhiteSpace(text))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return false;
            }

            try
            {
                body = JObject.Parse(text);
                return true;
            }
            catch (JsonException)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body must be valid JSON.";
                return false;
            }
        }

        /// <summary>
        /// Finds the experiment document REST work applies to: the running document, the active
        /// document, the not-run experiment, then the document of the instrument's results.
        /// </summary>
        private IResultsDoc HrRestTryResolveExperimentResultsDoc()
        {
            // Each candidate must pass HrRestIsExperimentResultsDoc; the instrument's own results
            // document is also the fallback when the app is not an IDocViewApp.
            if (MainApp.App is IDocViewApp app)
            {
                if (app.RunningDoc is IResultsDoc running && HrRestIsExperimentResultsDoc(running))
                    return running;

                if (app.ActiveDoc is IResultsDoc active && HrRestIsExperimentResultsDoc(active))
                    return active;

                if (app.DocumentManager?.GetNotRunExperiment() is IResultsDoc notRun && HrRestIsExperimentResultsDoc(notRun))
                    return notRun;
            }

            // Results may be null, in which case there is no fallback document and null is
            // returned.
            IResultsDoc instrumentDoc = Results?.Doc;
            if (instrumentDoc != null && HrRestIsExperimentResultsDoc(instrumentDoc))
                return instrumentDoc;

            return null;
        }

        /// <summary>
        /// During a test only the results being run count; otherwise any experiment document with a
        /// procedure counts.
        /// </summary>
        private bool HrRestIsExperimentResultsDoc(IResultsDoc doc)
        {
            // A document without results or without a procedure never qualifies.
            IResultsFile results = doc?.Results;
            if (results?.Procedure == null)
                return false;

            // While a procedure or test is active, only a document whose results are in
            // RunningSingle qualifies, so an idle document in front cannot be chosen.
            if (HrRestIsProcedureOrTestActive())
                return results.InferredRunningState == RunningState.RunningSingle;

            // When nothing is running, either an experiment document or results that have not been
            // run qualify.
            return doc.IsExperimentDoc || results.InferredRunningState == RunningState.InputNotRun;
        }

        /// <summary>
        /// Returns true when a not-run (or active) document with a procedure was found and is an
        /// experiment document; the caller resolves it again afterwards.
        /// </summary>
        private bool HrRestTryRepairNotRunExperiment()
        {
            if (!(MainApp.App is IDocViewApp app))
                return false;

            // When a not-run experiment exists it alone decides the result; the active document is
            // consulted only when there is none.
            if (app.DocumentManager?.GetNotRunExperiment() is IResultsDoc notRun)
                return notRun.IsExperimentDoc;

            if (app.ActiveDoc is IResultsDoc active && active.Results?.Procedure != null)
                return active.IsExperimentDoc;

            return false;
        }

        /// <summary>
        /// Brings the not-run experiment to the front. Must run on the UI thread.
        /// </summary>
        private static void HrRestActivateExperimentTabOnUi()
        {
            CalroVex.Common.RenmeDor.PyThunk.IProcedureHelper procedureHelper = (MainApp.App as CalroVex.Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)?.PyThunkInterfaceFactory?.ProcHelper;
            if (procedureHelper == null)
                return;

            // Focus is set before the experiment is made active.
            procedureHelper.SetFocusToExperiment();
            procedureHelper.MakeExperimentActive();
        }

        /// <summary>PUT sample dimensions: the reported dimension is the instrument gap, so a new value moves to that gap.</summary>
        private bool HrRestHandlePutSampleDimensions(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }

            // A true return ends the request here without further writes by this method.
            if (HrRestTrySetInstrumentBusyConflict(ex, null, null))
            {
                return true;
            }

            if (!HrRestTryParseBody(ex, out var body)) return true;
            // diameterValue is converted to meters first, so the limit check below compares
            // meters.
            if (!HrRestTryParseLengthMeasurementInputToMeters(body["diameterValue"], out double meters))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "diameterValue requires value and a length unit.";
                return true;
            }

            // The value is checked against the Gap limit, so a diameter outside the gap range is
            // refused with OUT_OF_RANGE before anything is sent.
            if (!HrRestValidateLimitMagnitude(RheologyLimitID.Gap, meters, "Gap", out string gapError))
            {
                ex["ErrorCode"] = "OUT_OF_RANGE";
                ex["ErrorMessage"] = gapError;
                return true;
            }

            var gapControl = GapControlInternal;
            if (gapControl == null)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Gap control is not available.";
                return true;
            }

            // Comms failures are mapped into ex by HrRestApplyCommsError; on success the response
            // is rebuilt from the instrument rather than echoed from the request.
            ActualCommsError err = gapControl.SendGap(meters, CommsRequestFlags.kShowMessageBoxOnError);
            if (!err.IsNoError)
            {
                HrRestApplyCommsError(ex, err);
                return true;
            }

            HrRestSetJson(ex, HrRestBuildSampleDimensions());
            return true;
        }

        /// <summary>GET procedure: name, file path and summary text of the experiment's procedure.</summary>
        private bool HrRestHandleGetProcedure(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }

            // A missing procedure, name or file name becomes an empty string in the response
            // rather than null.
            IProcedure procedure = res.Procedure;
            HrRestSetJson(ex, new
            {
                name = procedure?.Name ?? "",
                path = res.Doc?.FileName ?? "",
                summary = procedure?.ToString() ?? "",
                procedureState = HrRestMapProcedureState(res)
            });
            return true;
        }

        /// <summary>
        /// PUT procedure: body <c>path</c> names a procedure file, which is loaded into the not-run
        /// experiment (one is created first when there is none).
        /// </summary>
        private bool HrRestHandlePutProcedure(Dictionary<string, object> ex)
        {
            // The busy check comes before the body is read, so a busy instrument answers even a
            // malformed request with PROCEDURE_RUNNING.
            if (HrRestInstrumentBusy())
            {
                ex["ErrorCode"] = "PROCEDURE_RUNNING";
                ex["ErrorMessage"] = "Instrument is busy; the procedure cannot be replaced while a test is running.";
                return true;
            }

            if (!HrRestTryParseBody(ex, out var body)) return true;
            // A missing path property yields null here and is rejected below.
            string path = body["path"]?.Value<string>();
            if (string.IsNullOrWhiteSpace(path))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Property 'path' is required.";
                return true;
            }

            // The app must support automation for LoadProcedureDocument; this is checked before
            // any experiment is created.
            if (!(MainApp.App is IAppAutomation automation))
            {
                ex["ErrorCode"] = "UI_UNAVAILABLE";
                ex["ErrorMessage"] = "Procedure load is not available.";
                return true;
            }

            // With no experiment document a blank one is created on the UI thread. Two failures
            // are told apart: the UI dispatch failing (createCode) and creation returning no
            // results (the request's own codes).
            IResultsDoc doc = HrRestTryResolveExperimentResultsDoc();
            if (doc == null)
            {
                var loadRequest = new HrRestLoadProcedureRequest();
                if (!HrRestTryRunOnUiThread(loadRequest.CreateExperiment, ex, out var createCode, out var createMessage))
                {
                    ex["ErrorCode"] = createCode;
                    ex["ErrorMessage"] = createMessage;
                    return true;
                }

                if (loadRequest.resultsFile == null)
                {
                    ex["ErrorCode"] = loadRequest.createErrorCode;
                    ex["ErrorMessage"] = loadRequest.createErrorMessage;
                    return true;
                }

                // The new results are bound to the instrument first; if they have no document,
                // resolution is tried again.
                HrRestBindInstrumentResultsQuiet(loadRequest.resultsFile);
                doc = loadRequest.resultsFile.Doc ?? HrRestTryResolveExperimentResultsDoc();
                if (doc == null)
                {
                    ex["ErrorCode"] = "NO_EXPERIMENT";
                    ex["ErrorMessage"] = "No active results document.";
                    return true;
                }
            }

            // A non-empty return value is the load error message.
            string loadError = null;
            // loadError is assigned inside the UI-thread action and read after the call returns.
            if (!HrRestTryRunOnUiThread(() => loadError = automation.LoadProcedureDocument(path, doc), ex, out var errorCode, out var errorMessage))
            {
                ex["ErrorCode"] = errorCode;
                ex["ErrorMessage"] = errorMessage;
                return true;
            }

            // A load that ran but returned a message is answered as INVALID_PARAMETER with that
            // message.
            if (!string.IsNullOrEmpty(loadError))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = loadError;
                return true;
            }

            // The response describes the document's results after the load.
            HrRestSetJson(ex, HrRestBuildExperimentMetadata(doc.Results));
            return true;
        }

        /// <summary>PATCH procedure override: scalar overrides are checked against the instrument limits and applied as one batch.</summary>
        private bool HrRestHandlePatchProcedureOverride(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }

            // The raw body string is passed on unparsed, together with the exchange, the
            // "HR_REST_JSON_RESULT" key and HrRestValidateProcedureOverrideValue as the value
            // check; UI work is routed through HrRestTryRunOnUiThread with this exchange. Unlike
            // the other handlers, this one returns whatever TryApply returns.
            string body = ex.TryGetValue("Body", out var bodyObj) ? bodyObj as string : null;
            return RheologyProcedureRestOverride.TryApply(
                res.Procedure,
                body,
                ex,
                "HR_REST_JSON_RESULT",
                HrRestValidateProcedureOverrideValue,
                true,
                (Action action, out string errorCode, out string errorMessage) =>
                    HrRestTryRunOnUiThread(action, ex, out errorCode, out errorMessage));
        }

        /// <summary>
        /// State for creating a blank not-run experiment on the UI thread: displayName,
        /// forceReplaceDirty and instrument are inputs; results, the error code and message, and
        /// createCanForce are outputs of the creation call.
        /// </summary>
        private class HrRestRaiseButtonRequest
        {
            public string createErrorCode;
            public string createErrorMessage;
            public IResultsFile results;
            public string displayName;
            public bool forceReplaceDirty;
            public bool createCanForce;
            public ArInstrument instrument;

            public void Run()
            {
                var app = MainApp.App as CalroVex.CommonComponents.ApplicationSupport.IAppAutomation;
                if (app == null)
                {
                    createErrorCode = "UI_UNAVAILABLE";
                    createErrorMessage = "Experiment create is not available.";
                    return;
                }

                // createErrorCode, createErrorMessage and createCanForce are all assigned by this
                // call, on success as well.
                results = app.CreateBlankNotRunExperiment(displayName, forceReplaceDirty, out createErrorCode, out createErrorMessage, out createCanForce);
                // When creation fails, the instrument is bound to the not-run experiment that
                // already exists, or to null when there is none.
                if (results == null)
                {
                    IResultsFile current = null;
                    IDocViewApp docViewAppPostCreate = MainApp.App as IDocViewApp;
                    if (docViewAppPostCreate is object && (docViewAppPostCreate.DocumentManager?.GetNotRunExperiment() is IResultsDoc d))
                    {
                        current = ((IResults)d).Results;
                    }

                    instrument.HrRestBindInstrumentResultsQuiet(current);
                }
            }
        }

        /// <summary>
        /// Holds the exchange so HrRestTryRunOnUiThread can be passed where only an action and two
        /// out strings are given.
        /// </summary>
        private class HrRestActivatePreferenceRequest
        {
            public Dictionary<string, object> ex;

            public bool TryRunOnUiThread(Action action, out string errorCode, out string errorMessage)
            {
                return HrRestTryRunOnUiThread(action, ex, out errorCode, out errorMessage);
            }
        }

        /// <summary>
        /// Creates the experiment a procedure is loaded into. It forces replacement of a dirty
        /// document, discards the can-force flag, and supplies a default code and message when
        /// creation returns nothing and the app gave none.
        /// </summary>
        private class HrRestLoadProcedureRequest
        {
            public string createErrorCode;
            public string createErrorMessage;
            public IResultsFile resultsFile;

            public void CreateExperiment()
            {
                CalroVex.CommonComponents.ApplicationSupport.IAppAutomation app = MainApp.App as CalroVex.CommonComponents.ApplicationSupport.IAppAutomation;
                bool canForce = false;
                if (app == null)
                {
                    createErrorCode = "UI_UNAVAILABLE";
                    createErrorMessage = "Experiment create is not available.";
                }
                else
                {
                    resultsFile = app.CreateBlankNotRunExperiment("HR REST experiment", true, out createErrorCode, out createErrorMessage, out canForce);
                    if (resultsFile == null)
                    {
                        createErrorCode = createErrorCode ?? "INTERNAL_ERROR";
                        createErrorMessage = createErrorMessage ?? "Failed to create an experiment for procedure load.";
                    }
                }
            }
        }

        /// <summary>
        /// Checks run on the UI thread before geometry work: a missing procedure helper gives
        /// FEATURE_NOT_SUPPORTED and no not-run experiment gives STATE_TRANSITION_NOT_ALLOWED, both
        /// leaving the tab untouched. Null codes after the call mean both checks passed.
        /// </summary>
        private class HrRestUiOperationRequest
        {
            public string tabErrorCode;
            public string tabErrorMessage;

            public void ActivateExperimentTab()
            {
                CalroVex.Common.RenmeDor.PyThunk.IProcedureHelper procedureHelper = (MainApp.App as CalroVex.Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)?.PyThunkInterfaceFactory?.ProcHelper;
                if (procedureHelper == null)
                {
                    tabErrorCode = "FEATURE_NOT_SUPPORTED";
                    tabErrorMessage = "Procedure helper is not available.";
                    return;
                }

                // Without a not-run experiment there is nothing to bring forward, so geometry
                // operations are refused.
                if (!procedureHelper.HasNotRunExperiment)
                {
                    tabErrorCode = "STATE_TRANSITION_NOT_ALLOWED";
                    tabErrorMessage = "No not-run experiment document is available for geometry operations.";
                    return;
                }

                HrRestActivateExperimentTabOnUi();
            }
        }

        /// <summary>
        /// Works like HrRestLoadProcedureRequest, but the experiment is named for geometry
        /// operations and has its own default failure message.
        /// </summary>
        private class HrRestCreateExperimentRequest
        {
            public string createErrorCode;
            public string createErrorMessage;
            public IResultsFile created;

            public void CreateExperiment()
            {
                CalroVex.CommonComponents.ApplicationSupport.IAppAutomation app = MainApp.App as CalroVex.CommonComponents.ApplicationSupport.IAppAutomation;
                bool canForce = false;
                if (app == null)
                {
                    createErrorCode = "UI_UNAVAILABLE";
                    createErrorMessage = "Experiment create is not available.";
                }
                else
                {
                    created = app.CreateBlankNotRunExperiment("HR REST geometry", true, out createErrorCode, out createErrorMessage, out canForce);
                    if (created == null)
                    {
                        createErrorCode = createErrorCode ?? "INTERNAL_ERROR";
                        createErrorMessage = createErrorMessage ?? "Failed to create experiment for geometry operations.";
                    }
                }
            }
        }

        private enum HrRestRotationMotionKind
        {
            None,
            Positioning,
            VelocitySettling
        }

        private static readonly TimeSpan HrRestUiOperationTimeout = TimeSpan.FromSeconds(90);
        private delegate void InstrumentButtonPressedDelegate(
            InstrumentButtonType buttonType);
        private delegate void PerformNotifyDelegate(
            ActualCommsError failReason);
        private delegate void VariablesChangedDelegate(MultipleEventArgs e);
    }
}
