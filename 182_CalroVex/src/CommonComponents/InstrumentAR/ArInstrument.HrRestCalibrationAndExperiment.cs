/*
 * Serves REST-style requests about the mounted rheometer geometry (its calibration values, inertia
 * and gap-zero runs, Smart Swap serial read and write) and about the current experiment (metadata,
 * creation, sample info and sample dimensions). Each handler takes the request dictionary ex,
 * reads an optional "Body" string from it, and writes back either an ErrorCode/ErrorMessage pair
 * or a JSON payload through HrRestSetJson; the handlers here return true on every path, errors
 * included. Calibrations start in HrRestTryStartCalibration, which records the run in
 * _hrRestActiveCalibration and _hrRestActiveCalibrationName; HrRestOnCalibrationStateChanged
 * accepts runs automatically and clears that record once they end, and
 * HrRestBuildCalibrationStatus reports from it. Experiment handlers resolve results through
 * HrRestTryGetExperimentResults, which binds them into _results, while experiment creation and
 * sample edits run on the UI thread.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.Utils;
using CalroVex.General;
using CalroVex.Common.ApplicationSupport;
using CalroVex.InstrumentARComms;
using RequestCenter;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.RenmeDor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalroVex.Common.Analysis;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.TextImport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.InstrumentAR.Options;

//
// This class controls a specific Instrument.  The instrument class handles the communication with the other components to get things done.
//
namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// This <see cref="ArInstrument"/> class controls a specific Instrument.  The instrument class handles the communication with the other components to get things done.
	/// </summary>
	public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData
    {
        /// <summary>
        /// Applies a body shaped like
        /// {"inertia":{"value":...},"gapTemperatureCompensation":{"value":...}} to the mounted
        /// geometry. Each field is optional and is left unchanged when absent, so a body such as
        /// {"inertia":{"value":0.0012}} changes only Inertia, and a body with neither field still
        /// succeeds with an empty JSON object.
        /// </summary>
        private bool HrRestHandlePutGeometryActiveCalibration(Dictionary<string, object> ex)
        {
            // The geometry is read once into a local so the null check and both writes below act
            // on the same object.
            RheologyGeometry geometry = CurrentGeometry;
            if (geometry == null)
            {
                ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
                ex["ErrorMessage"] = "No geometry is currently mounted.";
                return true;
            }

            ex.TryGetValue("Body", out object bodyObj);
            string body = bodyObj as string;
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            // A malformed body is rejected as an invalid parameter.
            JObject json;
            try
            {
                json = JObject.Parse(body);
            }
            catch (JsonException)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body must be valid JSON.";
                return true;
            }

            // The null-conditional chain yields null when "inertia" or its "value" key is missing,
            // and that skips the assignment.
            double? inertia = json["inertia"]?["value"]?.Value<double>();
            if (inertia.HasValue)
            {
                geometry.Inertia = inertia.Value;
            }

            double? gtc = json["gapTemperatureCompensation"]?["value"]?.Value<double>();
            if (gtc.HasValue)
            {
                geometry.GapTemperatureCompensation = gtc.Value;
            }

            HrRestSetJson(ex, new { });
            return true;
        }

        /// <summary>
        /// Starts inertia calibration once the mounted geometry permits it. A geometry that does
        /// not implement IArGeometryCalibration passes this permission check unchanged.
        /// HrRestTryStartCalibration then repeats the mount check and adds the busy and
        /// already-running checks.
        /// </summary>
        private bool HrRestHandlePostGeometryCalInertia(Dictionary<string, object> ex)
        {
            var geometry = CurrentGeometry;
            if (geometry == null)
            {
                ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
                ex["ErrorMessage"] = "No geometry is currently mounted.";
                return true;
            }

            if (geometry is IArGeometryCalibration cal && !cal.AllowCalibrateInertia)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Inertia calibration is not allowed for the mounted geometry.";
                return true;
            }

            return HrRestTryStartCalibration(ex, "ARCalibrateGeometryInertia", "geometryInertia", "Poll GET calibration/status until inertia calibration completes.");
        }

        /// <summary>
        /// Rejects on every call without reading or changing any instrument state.
        /// </summary>
        private bool HrRestHandlePostGeometryCalMass(Dictionary<string, object> ex)
        {
            ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
            ex["ErrorMessage"] = "Mass calibration is not available on HR/DHR rheometers; the geometry calibration set is inertia, bearing friction, compliance, and gap temperature compensation.";
            return true;
        }

        /// <summary>
        /// Asks gap control to zero the gap after ruling out a busy instrument and a missing
        /// geometry. Unlike the calibrations, this records nothing in _hrRestActiveCalibration. The
        /// response only points the client at the status path.
        /// </summary>
        private bool HrRestHandlePostGeometryCalGapZero(Dictionary<string, object> ex)
        {
            // The busy check runs before the geometry check, so a busy instrument is reported even
            // when no geometry is mounted.
            if (HrRestTrySetInstrumentBusyConflict(ex, null, null))
            {
                return true;
            }

            var geometry = CurrentGeometry;
            if (geometry == null)
            {
                ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
                ex["ErrorMessage"] = "No geometry is currently mounted.";
                return true;
            }

            // Only a comms failure in issuing the zero is reported here; completion is left to the
            // client polling the status path returned below.
            var comms = GapControlBackground.ZeroGap(false, ZeroGapRaiseHeadAction.None);
            if (!comms.IsNoError)
            {
                HrRestApplyCommsError(ex, comms);
                return true;
            }

            HrRestSetJson(ex, new
            {
                statusPath = "calibration/status",
                message = "Poll GET calibration/status until gap zero calibration completes."
            });
            return true;
        }

        /// <summary>
        /// Reads the Smart Swap serial number over comms and returns it with the mounted geometry's
        /// type. It requires both the SupportsGeometrySmartSwap capability and a handler of type
        /// Arg2SmartSwapHandler.
        /// </summary>
        private bool HrRestHandlePostGeometrySmartSwapRead(Dictionary<string, object> ex)
        {
            if (!SupportsGeometrySmartSwap)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Smart Swap is not supported on this instrument.";
                return true;
            }

            if (!(FullSmartSwapHandler is Arg2SmartSwapHandler arg2Handler))
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Smart Swap handler is not available.";
                return true;
            }

            var comms = arg2Handler.ReadSmartSwapSerialNumber(
                CommsRequestFlags.DontUseAsyncs, out long serialNumber);
            if (!comms.IsNoError)
            {
                HrRestApplyCommsError(ex, comms);
                return true;
            }

            // A negative result is treated as a device status code rather than a serial. For
            // example, -2 gives the message "Smart Swap read returned status code -2.". Zero
            // passes this check and is reported as "0".
            if (serialNumber < 0)
            {
                ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
                ex["ErrorMessage"] = $"Smart Swap read returned status code {serialNumber}.";
                return true;
            }

            RheologyGeometry current = CurrentGeometry;
            // With no geometry mounted, the type defaults to "parallelPlate" instead of producing
            // an error.
            string geometryType = current != null
                ? HrRestMapGeometryType(current)
                : "parallelPlate";

            // The serial is formatted with the invariant culture, so 12345 is always sent as the
            // string "12345" whatever the current culture is.
            HrRestSetJson(ex, new
            {
                geometryType,
                serialNumber = serialNumber.ToString(CultureInfo.InvariantCulture),
                lastRead = HrRestIsoNow()
            });
            return true;
        }

        /// <summary>
        /// Programs a Smart Swap serial number. The body is optional. The serial comes from
        /// "serialNumber" or "serial"; otherwise the serial currently read from the instrument is
        /// written back. A nonzero device reply to the write is reported as a failure.
        /// </summary>
        private bool HrRestHandlePostGeometrySmartSwapWrite(Dictionary<string, object> ex)
        {
            if (!SupportsProgramGeometrySmartSwap)
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Programming Smart Swap is not supported on this instrument.";
                return true;
            }

            if (!(FullSmartSwapHandler is Arg2SmartSwapHandler arg2Handler))
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = "Smart Swap handler is not available.";
                return true;
            }

            JObject json = null;
            ex.TryGetValue("Body", out object bodyObj);
            string body = bodyObj as string;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    json = JObject.Parse(body);
                }
                catch (JsonException)
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Request body must be valid JSON.";
                    return true;
                }
            }

            long serialNumber = 0;
            // "serialNumber" takes precedence over "serial". The token's text is parsed, so both a
            // JSON number and a numeric string are accepted. Zero, negatives, fractions such as
            // 12.5, and other text all fall through to the instrument read below.
            JToken serialToken = json?["serialNumber"] ?? json?["serial"];
            if (serialToken != null && long.TryParse(serialToken.ToString(), NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out long parsedSerial) && parsedSerial > 0)
            {
                serialNumber = parsedSerial;
            }
            else
            {
                // Without an explicit serial, the serial stored on the instrument is used.
                if (arg2Handler.ReadSmartSwapSerialNumber(
                        CommsRequestFlags.DontUseAsyncs, out long readSerial).IsNoError && readSerial > 0)
                {
                    serialNumber = readSerial;
                }
                else
                {
                    // A failed comms read also ends here, reported as a parameter error and not as
                    // a comms error, as does a read that returns zero or a negative status.
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "serialNumber is required to write Smart Swap.";
                    return true;
                }
            }

            // The request object is kept after it is sent because its IntValue holds the device's
            // reply, which is checked below.
            CommsValueRequest request = arg2Handler.GetForceWriteSerialNumberRequest(serialNumber);
            var comms = request.Request();
            if (!comms.IsNoError)
            {
                HrRestApplyCommsError(ex, comms);
                return true;
            }

            if (request.IntValue != 0)
            {
                ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
                ex["ErrorMessage"] = "Smart Swap write failed.";
                return true;
            }

            HrRestSetJson(ex, new { });
            return true;
        }

        /// <summary>
        /// Shared start path for the calibration handlers. It checks for a busy instrument, a
        /// mounted geometry and a REST calibration already running, then resolves a CalibrationBase
        /// through GetHandler by menu command. On success it records the run, subscribes to its
        /// state changes, calls Perform, and returns the status path with the caller's poll
        /// message. Every error is written into ex, and the method returns true.
        /// </summary>
        private bool HrRestTryStartCalibration(Dictionary<string, object> ex, string menuCommand, string calibrationName, string pollMessage)
        {
            if (HrRestTrySetInstrumentBusyConflict(ex, null, null))
            {
                return true;
            }

            if (CurrentGeometry == null)
            {
                ex["ErrorCode"] = "GEOMETRY_NOT_MOUNTED";
                ex["ErrorMessage"] = "No geometry is currently mounted.";
                return true;
            }

            // An earlier calibration that is idle or completed does not block a new one and is
            // simply replaced below. This is the same test as HrRestCalibrationInProgress.
            if (_hrRestActiveCalibration != null && !_hrRestActiveCalibration.IsIdle && !_hrRestActiveCalibration.IsCompleted)
            {
                ex["ErrorCode"] = "INSTRUMENT_BUSY";
                ex["ErrorMessage"] = "A calibration is already in progress.";
                return true;
            }

            // The pattern match also turns a null handler, or one that is not a CalibrationBase,
            // into the not-supported error.
            if (!(GetHandler(menuCommand, CurrentGeometry) is CalibrationBase calibration))
            {
                ex["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ex["ErrorMessage"] = $"Calibration '{calibrationName}' is not available.";
                return true;
            }

            // The record is set before subscribing and calling Perform. If it were assigned
            // afterwards, a state change raised synchronously during Perform could not clear it,
            // because the handler's ReferenceEquals check would fail.
            _hrRestActiveCalibration = calibration;
            _hrRestActiveCalibrationName = calibrationName;
            // Removing the handler before adding it keeps a single subscription if GetHandler
            // returns the same calibration object again, so each state change is handled once.
            calibration.CalibrationStateChanged -= HrRestOnCalibrationStateChanged;
            calibration.CalibrationStateChanged += HrRestOnCalibrationStateChanged;
            calibration.Perform();

            HrRestSetJson(ex, new
            {
                statusPath = "calibration/status",
                message = pollMessage
            });
            return true;
        }

        /// <summary>
        /// Handles state changes for calibrations started above. It accepts a calibration waiting
        /// for acceptance, then detaches itself and clears the shared record once the calibration
        /// reaches an end condition.
        /// </summary>
        private void HrRestOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (!(sender is CalibrationBase calibration))
                return;

            // Remote runs have no operator to accept, so accept automatically.
            if (calibration.IsWaitingForAccept)
            {
                // Exceptions from Accept are swallowed, so the end-of-run check below still runs.
                try
                {
                    calibration.Accept();
                }
                catch
                {
                }
            }

            // This is true only while both the calibration's flags and the new state show an
            // active run. Any single end signal makes it false, such as IsIdle, IsCompleted,
            // IsFailed, or a new state of Completed, Failed or UserAborted. For example, a
            // UserAborted state with all flags still false makes it false and triggers cleanup.
            bool isComplete =
                !calibration.IsIdle &&
                !calibration.IsCompleted &&
                !calibration.IsFailed &&
                e.NewState != CalibratingState.Completed &&
                e.NewState != CalibratingState.Failed &&
                e.NewState != CalibratingState.UserAborted;

            if (!isComplete)
            {
                calibration.CalibrationStateChanged -= HrRestOnCalibrationStateChanged;
                // The record is cleared only if it still points at this calibration, so a late
                // event from an older calibration cannot erase the record of a newer one.
                if (ReferenceEquals(_hrRestActiveCalibration, calibration))
                {
                    _hrRestActiveCalibration = null;
                    _hrRestActiveCalibrationName = null;
                }
            }
        }

        private bool HrRestCalibrationInProgress()
        {
            return _hrRestActiveCalibration != null
                   && !_hrRestActiveCalibration.IsIdle
                   && !_hrRestActiveCalibration.IsCompleted;
        }

        /// <summary>
        /// Builds the calibration status payload. The state is chosen in order: no record gives
        /// "idle", then "waitingForAccept", "failed", "completed" (successful only), "calibrating"
        /// while in progress, and otherwise "idle". The calibration name is reported only while in
        /// progress, falling back to "calibration" if no name was recorded.
        /// </summary>
        private object HrRestBuildCalibrationStatus()
        {
            CalibrationBase cal = _hrRestActiveCalibration;
            bool inProgress = HrRestCalibrationInProgress();
            string state = cal == null
                ? "idle"
                : cal.IsWaitingForAccept
                    ? "waitingForAccept"
                    : cal.IsFailed
                        ? "failed"
                        : cal.IsCompletedSuccessfully
                            ? "completed"
                            : inProgress
                                ? "calibrating"
                                : "idle";

            return new
            {
                inProgress,
                calibration = inProgress ? (_hrRestActiveCalibrationName ?? "calibration") : null,
                state,
                summary = HrRestBuildCalibrationSummary()
            };
        }

        /// <summary>
        /// Assigns _results directly; the reference check makes binding the same file again do
        /// nothing.
        /// </summary>
        private void HrRestBindInstrumentResultsQuiet(IResultsFile resultsFile)
        {
            if (ReferenceEquals(_results, resultsFile))
                return;

            _results = resultsFile;
        }

        /// <summary>
        /// Resolves the experiment's results document. If it has no results and the not-run repair
        /// succeeds, it resolves once more. Any results found are bound into _results before being
        /// returned, and the method returns null when none exist.
        /// </summary>
        private IResultsFile HrRestTryGetExperimentResults()
        {
            IResultsDoc resultsDoc = HrRestTryResolveExperimentResultsDoc();
            if (resultsDoc?.Results == null && HrRestTryRepairNotRunExperiment())
            {
                resultsDoc = HrRestTryResolveExperimentResultsDoc();
            }

            var experimentResults = resultsDoc?.Results;
            if (experimentResults != null)
            {
                HrRestBindInstrumentResultsQuiet(experimentResults);
            }
            return experimentResults;
        }

        /// <summary>
        /// Writes the NO_EXPERIMENT error when no results exist. Callers then just return true,
        /// because ex already carries the error.
        /// </summary>
        private IResultsFile HrRestTryGetExperimentResultsOrError(Dictionary<string, object> ex)
        {
            var experimentResults = HrRestTryGetExperimentResults();
            if (experimentResults != null)
            {
                return experimentResults;
            }

            ex["ErrorCode"] = "NO_EXPERIMENT";
            ex["ErrorMessage"] = "No active experiment. Create or load an experiment first.";
            return null;
        }

        /// <summary>
        /// Unlike the other experiment handlers, a missing experiment is signalled by the
        /// "NoExperiment" flag and not by an error code, and no JSON is set.
        /// </summary>
        private bool HrRestHandleGetExperiment(Dictionary<string, object> ex)
        {
            var experimentResults = HrRestTryGetExperimentResults();
            if (experimentResults == null)
            {
                ex["NoExperiment"] = true;
                return true;
            }

            HrRestSetJson(ex, HrRestBuildExperimentMetadata(experimentResults));
            return true;
        }

        /// <summary>
        /// Results fall back from the argument to the resolved experiment and then to Results. The
        /// name is the procedure's Name unless it is blank, then procedure.ToString(), and "" with
        /// no procedure. The fileName is the first non-null of the document's FileName,
        /// FullFileName and OriginalFileName, else "". lastModified is the time the payload is
        /// built.
        /// </summary>
        private object HrRestBuildExperimentMetadata(IResultsFile results = null)
        {
            results = results ?? HrRestTryGetExperimentResults() ?? Results;
            var procedure = results?.Procedure;
            var sample = results?.Sample;
            var doc = results?.Doc;
            string name = procedure == null
                ? ""
                : (!string.IsNullOrWhiteSpace(procedure.Name) ? procedure.Name : procedure.ToString());
            string fileName = doc?.FileName ??
                              results?.FullFileName ??
                              results?.OriginalFileName ??
                              "";

            return new
            {
                name,
                fileName,
                lastModified = HrRestIsoNow(),
                hasSample = sample != null,
                hasProcedure = procedure != null,
                procedureState = HrRestMapProcedureState(results)
            };
        }

        /// <summary>
        /// Returns "running" for Starting, Running or Stopping whatever results are passed.
        /// Otherwise it returns "loaded" when the given results (or Results, if null) carry a
        /// procedure, and "idle" when they do not.
        /// </summary>
        private string HrRestMapProcedureState(IResultsFile results = null)
        {
            bool running = RunState == RunState.Starting ||
                           RunState == RunState.Running ||
                           RunState == RunState.Stopping;
            if (running)
            {
                return "running";
            }
            var current = results ?? Results;
            return current?.Procedure != null ? "loaded" : "idle";
        }

        /// <summary>
        /// Creates an experiment while no test is running. Creation runs through
        /// HrRestRaiseButtonRequest.Run on the UI thread, with forceReplaceDirty taken from
        /// HrRestReadForceModalOverride(ex). An optional body {"name":...} sets the display name.
        /// </summary>
        private bool HrRestHandlePostExperimentCreate(Dictionary<string, object> ex)
        {
            if (HrRestInstrumentBusy())
            {
                ex["ErrorCode"] = "STATE_TRANSITION_NOT_ALLOWED";
                ex["ErrorMessage"] = "Instrument is busy; cannot create a new experiment while a test is running.";
                return true;
            }

            string name = null;
            string body = ex.TryGetValue("Body", out var bodyObj) ? bodyObj as string : null;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    var root = JObject.Parse(body);
                    name = root["name"]?.Value<string>();
                }
                catch (JsonException)
                {
                    ex["ErrorCode"] = "INVALID_PARAMETER";
                    ex["ErrorMessage"] = "Request body must be valid JSON.";
                    return true;
                }
            }

            // An omitted name falls back to "New experiment", while an explicitly blank one such
            // as "   " is rejected. Other names are trimmed, so "  Run A " becomes "Run A".
            if (name != null && string.IsNullOrWhiteSpace(name))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Experiment name cannot be empty.";
                return true;
            }

            string displayName = string.IsNullOrWhiteSpace(name)
                ? "New experiment"
                : name.Trim();

            var holder = new HrRestRaiseButtonRequest
            {
                instrument = this,
                displayName = displayName,
                forceReplaceDirty = HrRestReadForceModalOverride(ex),
                results = null,
                createErrorCode = null,
                createErrorMessage = null,
                createCanForce = false
            };
            // If dispatching to the UI thread fails, its error is reported and the holder's fields
            // are never read.
            if (!HrRestTryRunOnUiThread(holder.Run, ex, out var errorCode, out var errorMessage))
            {
                ex["ErrorCode"] = errorCode;
                ex["ErrorMessage"] = errorMessage;
                return true;
            }

            // Dispatch can succeed while creation does not. Then the holder's error fields are
            // used with generic fallbacks, and createCanForce adds the
            // HR_REST_MODAL_REJECTION_CAN_FORCE marker to ex.
            if (!(holder.results is IResultsFile results))
            {
                ex["ErrorCode"] = holder.createErrorCode ?? "INTERNAL_ERROR";
                ex["ErrorMessage"] = holder.createErrorMessage ?? "Failed to create experiment.";
                if (holder.createCanForce)
                    ex["HR_REST_MODAL_REJECTION_CAN_FORCE"] = true;
                return true;
            }

            // Binding happens before the metadata is built, so the response describes the newly
            // created file.
            HrRestBindInstrumentResultsQuiet(results);

            // Passing null for ex and discarding both outputs means a failure to activate the tab
            // does not affect the response.
            HrRestTryRunOnUiThread(HrRestActivateExperimentTabOnUi, null, out _, out _);

            HrRestSetJson(ex, HrRestBuildExperimentMetadata(results));
            return true;
        }

        /// <summary>
        /// Requires an active experiment. HrRestBuildSampleInfo then resolves the results again
        /// itself instead of using res.
        /// </summary>
        private bool HrRestHandleGetSampleInfo(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }
            HrRestSetJson(ex, HrRestBuildSampleInfo());
            return true;
        }

        private object HrRestBuildSampleInfo()
        {
            var sample = (HrRestTryGetExperimentResults() ?? Results)?.Sample;
            if (sample == null)
            {
                return new { name = "", @operator = "", notes = "", project = "" };
            }

            return new
            {
                name = sample.Name ?? "",
                @operator = sample.Operator ?? "",
                notes = sample.Notes ?? "",
                project = sample.Project ?? ""
            };
        }

        /// <summary>
        /// Partially updates the experiment's sample. Only keys present in the body are applied, so
        /// {"notes":"x"} changes the notes alone. The values are parsed on the request thread, and
        /// only the assignments run on the UI thread.
        /// </summary>
        private bool HrRestHandlePutSampleInfo(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }

            var sample = res.Sample;
            if (sample == null)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Sample is not available on this experiment.";
                return true;
            }

            ex.TryGetValue("Body", out var bodyObj);
            string body = bodyObj as string;
            if (string.IsNullOrWhiteSpace(body))
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body is required.";
                return true;
            }

            // A malformed body is rejected as an invalid parameter.
            JObject json;
            try
            {
                json = JObject.Parse(body);
            }
            catch (JsonException)
            {
                ex["ErrorCode"] = "INVALID_PARAMETER";
                ex["ErrorMessage"] = "Request body must be valid JSON.";
                return true;
            }
            // A key that is absent or JSON null yields null and leaves its field unchanged, while
            // an empty string is applied and clears the field.
            string name = json["name"]?.Value<string>();
            string op = json["operator"]?.Value<string>();
            string notes = json["notes"]?.Value<string>();
            string project = json["project"]?.Value<string>();

            if (!HrRestTryRunOnUiThread(() =>
                {
                    if (name != null) sample.Name = name;
                    if (op != null) sample.Operator = op;
                    if (notes != null) sample.Notes = notes;
                    if (project != null) sample.Project = project;
                }, ex, out var errorCode, out var errorMessage))
            {
                ex["ErrorCode"] = errorCode;
                ex["ErrorMessage"] = errorMessage;
                return true;
            }

            HrRestSetJson(ex, new { });
            return true;
        }

        private bool HrRestHandleGetSampleDimensions(Dictionary<string, object> ex)
        {
            var res = HrRestTryGetExperimentResultsOrError(ex);
            if (res == null)
            {
                return true;
            }
            HrRestSetJson(ex, HrRestBuildSampleDimensions());
            return true;
        }

        /// <summary>
        /// Reports the instrument's current gap in metres as diameterValue. A null
        /// GapControlInternal is replaced by GapValue.InvalidGap. A gap that is not valid, or is
        /// NaN, is replaced by 0.001. lastModified is the time the payload is built.
        /// </summary>
        private object HrRestBuildSampleDimensions()
        {
            string now = HrRestIsoNow();
            GapValue gap = GapControlInternal?.CurrentGap ?? GapValue.InvalidGap;
            double meters = (gap.IsGapValid && !double.IsNaN(gap.InstrumentGap))
                ? gap.InstrumentGap
                : 0.001;
            return new
            {
                diameterValue = new { value = meters, unit = "m", lastModified = now }
            };
        }

    }
}
