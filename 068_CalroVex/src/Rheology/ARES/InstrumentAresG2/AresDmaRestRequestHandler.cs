/*
 * Answers REST-style requests for a DMA-type instrument by reading from and commanding its DMA
 * control, geometry manager and experiment results, then writing either a compact JSON string or
 * an error code and message into the request's InfoEx dictionary. HandleRequest is the single
 * entry point: it checks the facility and the instrument type, then dispatches on the command
 * string to a private handler. Read handlers run on the calling thread, while most state-changing
 * handlers are queued to the UI thread through RunOnUiThread and awaited with a timeout. Geometry
 * and experiment routes first make sure a not-run experiment document exists, repairing or
 * creating and publishing one when none can be resolved. The handlers return true once they have
 * written a result or an error, except the procedure override route, whose value comes from
 * RheologyProcedureRestOverride.TryApply. Positions are meters internally and micrometres on the
 * wire, and forces are newtons internally and dyne on the wire.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.RenmeDor.PyThunk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestCenter;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;

namespace CalroVex.Rheology.ARES.InstrumentAresG2
{
    /// <summary>
    /// Maps DMA_REST API requests to NGDMA (InstrumentAresG2) instrument APIs.
    /// </summary>
    internal sealed class AresDmaRestRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Internal positions are in meters; multiplying by this gives micrometres for the wire and
        /// dividing reverses it, e.g. 0.0025 m becomes 2500 µm.
        /// </summary>
        private const double MetersToMicrons = 1e6;
        /// <summary>
        /// Internal forces are in newtons; multiplying by this gives dyne for the wire, e.g. 0.1 N
        /// becomes 10000 dyne.
        /// </summary>
        private const double NewtonsToDyne = 1e5;
        /// <summary>
        /// Notification id passed to MainAppNotify when an unexpected handler exception is logged.
        /// </summary>
        private const ushort RestApiNotificationError = 18003;
        /// <summary>
        /// Only geometries whose name starts with this text, compared case-insensitively, may be
        /// removed by POST_DMA_GEOMETRY_DELETE; creation does not add the prefix, so a client must
        /// include it in the name it sends.
        /// </summary>
        private const string VerificationGeometryNamePrefix = "DMA REST verify";
        /// <summary>
        /// Upper bound RunOnUiThread waits for a queued handler before it reports UI_UNAVAILABLE.
        /// </summary>
        private static readonly TimeSpan UiOperationTimeout = TimeSpan.FromSeconds(90);

        /// <summary>
        /// Invoked afresh on every request rather than cached, so the handler follows whichever
        /// instrument the delegate returns at that moment; a null result leaves the request
        /// unhandled.
        /// </summary>
        private readonly Func<AresG2Instrument> _getInstrument;

        /// <summary>
        /// Only stores the delegate and throws when it is null; no instrument is fetched until a
        /// request arrives.
        /// </summary>
        public AresDmaRestRequestHandler(Func<AresG2Instrument> getInstrument)
        {
            _getInstrument = getInstrument ?? throw new ArgumentNullException(nameof(getInstrument));
        }

        /// <summary>
        /// Returns false when the request does not belong here (wrong facility, unknown command,
        /// missing or non-DMA instrument, no application object) so other handlers can take it;
        /// returns true once a result or an error has been written into InfoEx.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (request is null)
                return false;

            // The control-panel signal route has its own facility name, so it is tested before the
            // DMA_REST facility check that would otherwise reject it.
            if (string.Equals(request.Facility, "CONTROL_PANEL_SIGNALS", StringComparison.Ordinal) &&
                string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
            {
                AresG2Instrument dmaInstr = _getInstrument.Invoke();

                if (dmaInstr is null || dmaInstr.InstrumentType != InstrumentType.DMA)
                    return false;

                // InfoEx is created on demand so the populate step always has a dictionary to
                // write into.
                if (request.InfoEx is null)
                    request.InfoEx = new Dictionary<string, object>();

                // Without the application object there is no UI dispatcher, so the request is left
                // unhandled.
                if (MainApp.App is null)
                    return false;

                // Population runs through the UI dispatcher; true is returned unconditionally once
                // InvokeForUI returns.
                MainApp.App.InvokeForUI(new Action(() =>
                {
                    try
                    {
                        ControlPanelSignalsRequestCenter.Populate(request, dmaInstr, RealTimeScalarSignals.VariablePreferences);
                    }
                    catch
                    {
                        // If populating with the user's variable preferences throws, population is
                        // retried with null preferences; an exception from this second call is not
                        // caught inside the lambda.
                        ControlPanelSignalsRequestCenter.Populate(request, dmaInstr, null);
                    }
                }), Array.Empty<object>());

                return true;
            }

            if (!string.Equals(request.Facility, "DMA_REST", StringComparison.Ordinal))
                return false;

            AresG2Instrument instr = _getInstrument.Invoke();

            if (instr is null || instr.InstrumentType != InstrumentType.DMA)
                return false;

            // Every DMA_REST handler writes its result or error keys into this dictionary, so it
            // must exist before dispatch.
            if (request.InfoEx is null)
                request.InfoEx = new Dictionary<string, object>();

            var ex = request.InfoEx;

            // Any exception escaping a handler, such as the InvalidOperationException from Dma or
            // MainDma when the DMA control is missing, is logged and turned into a generic
            // INTERNAL_ERROR, so the request still counts as handled.
            try
            {
                // Read commands run on the calling thread; commands that change instrument,
                // geometry, experiment or sample state are wrapped in RunOnUiThread.
                // PATCH_DMA_PROCEDURE_OVERRIDE is called directly.
                switch (request.Command)
                {
                    case "GET_DMA_STATUS":
                    // Both status commands share one handler and return identical JSON.
                    case "GET_DMA_LIGHTWEIGHT_STATUS":
                        return HandleGetStatus(instr, ex);
                    case "GET_DMA_ERRORS":
                        return HandleGetErrors(instr, ex);
                    case "GET_DMA_MOTOR_STATUS":
                        return HandleGetMotorStatus(instr, ex);
                    case "POST_DMA_MOTOR_MODE":
                        return RunOnUiThread(ex, () => HandlePostMotorMode(instr, ex));
                    case "PUT_DMA_MOTOR_ABSOLUTE_POSITION":
                        return RunOnUiThread(ex, () => HandlePutMotorAbsolutePosition(instr, ex));
                    case "PUT_DMA_MOTOR_PRELOAD":
                        return RunOnUiThread(ex, () => HandlePutMotorPreload(instr, ex));
                    case "GET_DMA_TEMPERATURE":
                        return HandleGetTemperature(instr, ex);
                    case "PUT_DMA_TEMPERATURE":
                        return RunOnUiThread(ex, () => HandlePutTemperature(instr, ex));
                    case "GET_DMA_COOLING_GAS":
                        return HandleGetCoolingGas(instr, ex);
                    case "PUT_DMA_COOLING_GAS":
                        return RunOnUiThread(ex, () => HandlePutCoolingGas(instr, ex));
                    case "GET_DMA_GEOMETRY":
                        return HandleGetGeometry(instr, ex);
                    case "GET_DMA_GEOMETRY_AVAILABLE":
                        return HandleGetGeometryAvailable(instr, ex);
                    case "POST_DMA_GEOMETRY_CREATE":
                        return RunOnUiThread(ex, () => HandlePostGeometryCreate(instr, ex));
                    case "POST_DMA_GEOMETRY_DELETE":
                        return RunOnUiThread(ex, () => HandlePostGeometryDelete(instr, ex));
                    case "PUT_DMA_GEOMETRY":
                        return RunOnUiThread(ex, () => HandlePutGeometry(instr, ex, patchOnly: false));
                    case "PATCH_DMA_GEOMETRY":
                        // PUT and PATCH share HandlePutGeometry; patchOnly switches between
                        // selecting a geometry by id and editing the currently selected one.
                        return RunOnUiThread(ex, () => HandlePutGeometry(instr, ex, patchOnly: true));
                    case "GET_DMA_EXPERIMENT":
                        return HandleGetExperiment(instr, ex);
                    case "POST_DMA_PROCEDURE_LOAD":
                        return RunOnUiThread(ex, () => HandlePostProcedureLoad(instr, ex));
                    case "GET_DMA_PROCEDURE":
                        return HandleGetProcedure(instr, ex);
                    case "PATCH_DMA_PROCEDURE_OVERRIDE":
                        return HandlePatchProcedureOverride(instr, ex);
                    case "GET_DMA_SAMPLE_INFO":
                        return HandleGetSampleInfo(instr, ex);
                    case "PUT_DMA_SAMPLE_INFO":
                        return RunOnUiThread(ex, () => HandlePutSampleInfo(instr, ex));
                    case "GET_DMA_SAMPLE_DIMENSIONS":
                        return HandleGetSampleDimensions(instr, ex);
                    case "PUT_DMA_SAMPLE_DIMENSIONS":
                        return RunOnUiThread(ex, () => HandlePutSampleDimensions(instr, ex));
                    // Unknown commands in this facility are reported as unhandled rather than as
                    // an error response.
                    default:
                        return false;
                }
            }
            catch (Exception exception)
            {
                LogUnexpectedException(request.Command, exception);
                // The client only sees a fixed message; exception details go to the notification
                // and the trace log.
                SetError(ex, "INTERNAL_ERROR", "An internal error occurred.");
                return true;
            }
        }

        /// <summary>
        /// Reports an exception to the application's notification system without a dialog and to
        /// the trace listeners; the notification text carries only the exception type name, while
        /// the trace line adds the full exception text.
        /// </summary>
        private static void LogUnexpectedException(string command, Exception ex)
        {
            string betterMessage = $"[REST API] [Error] DMA instrument handler ({command ?? "unknown"}): {ex.GetType().Name}";
            // A failure inside the notification call is swallowed so the trace output below still
            // happens and logging never throws back into HandleRequest.
            try
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Critical, RestApiNotificationError, betterMessage, ex, false);
            }
            catch
            {
            }

            Trace.TraceError($"{betterMessage}{Environment.NewLine}{ex}");
        }

        /// <summary>
        /// Serves both status commands. An offline instrument yields INSTRUMENT_OFFLINE instead of
        /// JSON; otherwise the instrument is reported busy when it is either busy or running.
        /// </summary>
        private static bool HandleGetStatus(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!instr.IsOnline)
            {
                SetError(ex, "INSTRUMENT_OFFLINE", "Instrument offline");
                return true;
            }

            bool isBusy = instr.IsBusy || instr.IsRunning;
            string procedureState = MapProcedureState(instr.RunState);

            SetJson(ex, new JObject
            {
                ["procedureState"] = procedureState,
                ["instrumentIsBusy"] = isBusy
            });
            return true;
        }

        /// <summary>
        /// Test, PreTest and PostTest keep their names on the wire; every other run state, Error
        /// included, is reported as Idle.
        /// </summary>
        private static string MapProcedureState(RunState rs) => rs switch
        {
            RunState.Test => "Test",
            RunState.PreTest => "PreTest",
            RunState.PostTest => "PostTest",
            _ => "Idle"
        };

        /// <summary>
        /// Reports at most one error: when the run state is Error, the real-time status text
        /// becomes the message, or a fixed text when it is null. Any other state yields hasErrors
        /// false and an empty array.
        /// </summary>
        private static bool HandleGetErrors(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            var errors = new JArray();
            bool hasErrors = instr.RunState == RunState.Error;

            if (hasErrors)
            {
                errors.Add(new JObject
                {
                    ["code"] = "INSTRUMENT_ERROR",
                    ["message"] = instr.RealTimeStatus ?? "Instrument error",
                    ["severity"] = "error",
                    ["source"] = "instrument"
                });
            }

            SetJson(ex, new JObject { ["hasErrors"] = hasErrors, ["errors"] = errors });
            return true;
        }

        /// <summary>
        /// Returns the DMA control or throws; HandleRequest and RunOnUiThread turn that exception
        /// into INTERNAL_ERROR.
        /// </summary>
        private static IDMAControl Dma(AresG2Instrument instr)
        {
            if (instr?.DMAControl is null)
                throw new InvalidOperationException("DMA control is not available.");

            return instr.DMAControl;
        }

        /// <summary>
        /// Preload and bearing-gas access need the concrete DMAMainControl; any other IDMAControl
        /// implementation throws here.
        /// </summary>
        private static DMAMainControl MainDma(IDMAControl dma) =>
            dma as DMAMainControl ?? throw new InvalidOperationException("DMA main control is not available.");

        /// <summary>
        /// Guard for the temperature and cooling-gas routes: when the furnace is open it writes
        /// STATE_TRANSITION_NOT_ALLOWED and returns false, so the caller stops before touching the
        /// instrument.
        /// </summary>
        private static bool RequireFurnaceClosed(IDMAControl dma, Dictionary<string, object> ex)
        {
            if (!dma.IsFurnaceClosed)
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Furnace must be closed for this operation.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads mode, position and preload in one response. Position goes meters to micrometres
        /// and axial force newtons to dyne, e.g. CurrPos 0.0012 gives 1200 and 0.05 N gives 5000.
        /// floated is true only for Float mode.
        /// </summary>
        private static bool HandleGetMotorStatus(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IDMAControl dma = Dma(instr);
            string mode = MapMotorMode(dma.MotorMode);
            double positionUm = dma.CurrPos * MetersToMicrons;
            double preloadN = MainDma(dma).ControlDMAAxialForce;
            double preloadDyne = preloadN * NewtonsToDyne;

            SetJson(ex, new JObject
            {
                ["mode"] = mode,
                ["absolutePositionUm"] = positionUm,
                ["preloadDyne"] = preloadDyne,
                ["floated"] = dma.MotorMode == DMAMotorMode.Float
            });
            return true;
        }

        /// <summary>
        /// Collapses instrument modes to three wire names: Soft reads as UNLOCK, Lock and HardLock
        /// both read as LOCK, and any other value reads as FLOAT.
        /// </summary>
        private static string MapMotorMode(DMAMotorMode mm) => mm switch
        {
            DMAMotorMode.Float => "FLOAT",
            DMAMotorMode.Soft => "UNLOCK",
            DMAMotorMode.Lock or DMAMotorMode.HardLock => "LOCK",
            _ => "FLOAT"
        };

        /// <summary>
        /// Sets the motor mode from body.mode, matched case-insensitively. UNLOCK sends MotorSoft
        /// and LOCK sends MotorLock, mirroring MapMotorMode; a rejected DoCmd becomes
        /// STATE_TRANSITION_NOT_ALLOWED and success returns an empty object.
        /// </summary>
        private static bool HandlePostMotorMode(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            // A missing property and an empty string both lead to the INVALID_PARAMETER below.
            string mode = body["mode"]?.Value<string>();

            if (string.IsNullOrEmpty(mode))
            {
                SetError(ex, "INVALID_PARAMETER", "Property 'mode' is required.");
                return true;
            }

            IDMAControl dma = Dma(instr);

            DMAControlCmd ctrlCmd;
            switch (mode.ToUpperInvariant())
            {
                case "FLOAT":
                    ctrlCmd = DMAControlCmd.MotorFloat;
                    break;
                case "UNLOCK":
                    ctrlCmd = DMAControlCmd.MotorSoft;
                    break;
                case "LOCK":
                    ctrlCmd = DMAControlCmd.MotorLock;
                    break;
                default:
                    SetError(ex, "INVALID_PARAMETER", $"Unknown motor mode '{mode}'.");
                    return true;
            }

            if (!dma.DoCmd(ctrlCmd))
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Motor mode change was rejected.");
                return true;
            }
            SetJson(ex, new JObject());
            return true;
        }

        private static bool HandlePutMotorAbsolutePosition(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            // Only presence is checked; a value that cannot convert to double throws in
            // Value<double> and comes back as INTERNAL_ERROR from RunOnUiThread.
            if (body["absolutePositionUm"] is null)
            {
                SetError(ex, "INVALID_PARAMETER", "Property 'absolutePositionUm' is required.");
                return true;
            }

            IDMAControl dma = Dma(instr);
            double positionUm = body["absolutePositionUm"].Value<double>();
            // The target, converted back to meters (1500 µm gives 0.0015), is assigned to PosCmd
            // before StepPosn is sent.
            dma.PosCmd = positionUm / MetersToMicrons;

            if (!dma.DoCmd(DMAControlCmd.StepPosn))
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Absolute position command was rejected.");
                return true;
            }

            SetJson(ex, new JObject());
            return true;
        }

        private static bool HandlePutMotorPreload(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            // Accepts preloadDyne alone, or preload with an optional preloadUnit; when both are
            // sent, preload is used and preloadDyne is ignored.
            double preloadDyne;

            if (body["preloadDyne"] is not null && body["preload"] is null)
            {
                preloadDyne = body["preloadDyne"].Value<double>();
            }
            else if (body["preload"] is not null)
            {
                double preload = body["preload"].Value<double>();
                // A missing unit defaults to DYNE; only N, case-insensitively, is converted and
                // any other unit text is taken as dyne. E.g. preload 0.5 with unit n gives 50000
                // dyne.
                string unit = body["preloadUnit"]?.Value<string>() ?? "DYNE";
                preloadDyne = string.Equals(unit, "N", StringComparison.OrdinalIgnoreCase)
                    ? preload * NewtonsToDyne
                    : preload;
            }
            else
            {
                SetError(ex, "INVALID_PARAMETER", "Property 'preload' or 'preloadDyne' is required.");
                return true;
            }

            DMAMainControl dma = MainDma(Dma(instr));
            // Stored in newtons, e.g. 50000 dyne / 1e5 = 0.5 N, and assigned before ApplyPreload
            // is sent.
            dma.ControlDMAAxialForce = preloadDyne / NewtonsToDyne;

            if (!dma.DoCmd(DMAControlCmd.ApplyPreload))
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Preload command was rejected.");
                return true;
            }

            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Refused while the furnace is open; otherwise returns sample temperature, setpoint and
        /// on/off state as the control reports them.
        /// </summary>
        private static bool HandleGetTemperature(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IDMAControl dma = Dma(instr);
            if (!RequireFurnaceClosed(dma, ex))
                return true;

            SetJson(ex, new JObject
            {
                ["currentTemperatureC"] = dma.SampleTemp,
                ["setpointTemperatureC"] = dma.SetPtTemp,
                ["temperatureControlOn"] = dma.IsTempOn
            });
            return true;
        }

        /// <summary>
        /// Both body fields are optional; an empty JSON object simply returns success.
        /// </summary>
        private static bool HandlePutTemperature(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            IDMAControl dma = Dma(instr);
            if (!RequireFurnaceClosed(dma, ex))
                return true;

            // The setpoint is assigned before the on/off change, but SetTemp is sent only
            // afterwards, so a rejected TempOn or TempOff returns an error with SetPtCmd already
            // assigned and SetTemp not issued.
            if (body["setpointTemperatureC"] is not null)
                dma.SetPtCmd = body["setpointTemperatureC"].Value<double>();

            if (body["temperatureControlOn"] is not null)
            {
                bool on = body["temperatureControlOn"].Value<bool>();
                if (!dma.DoCmd(on ? DMAControlCmd.TempOn : DMAControlCmd.TempOff))
                {
                    SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Temperature control change was rejected.");
                    return true;
                }
            }

            // SetTemp is sent only when a setpoint was supplied.
            if (body["setpointTemperatureC"] is not null && !dma.DoCmd(DMAControlCmd.SetTemp))
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Temperature setpoint change was rejected.");
                return true;
            }

            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Only the gas type is read from the instrument; flow rate and units are always reported
        /// as 0 and NONE.
        /// </summary>
        private static bool HandleGetCoolingGas(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IDMAControl dma = Dma(instr);
            if (!RequireFurnaceClosed(dma, ex))
                return true;

            string type = MapBearingGas(dma.BearingGas);
            SetJson(ex, new JObject
            {
                ["type"] = type,
                ["flowRate"] = 0d,
                ["flowUnits"] = "NONE"
            });
            return true;
        }

        /// <summary>
        /// Codes must stay in step with the table in HandlePutCoolingGas; codes outside 0 to 4 read
        /// back as AIR.
        /// </summary>
        private static string MapBearingGas(int gas) => gas switch
        {
            0 => "NONE",
            1 => "AIR",
            2 => "NITROGEN",
            3 => "HELIUM",
            4 => "ARGON",
            _ => "AIR"
        };

        private static bool HandlePutCoolingGas(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            IDMAControl dma = Dma(instr);
            if (!RequireFurnaceClosed(dma, ex))
                return true;

            // Any flow field, even one sent as JSON null, rejects the whole request before the gas
            // type is applied.
            if (body["flowRate"] is not null || body["flowUnits"] is not null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Cooling gas flow rate is not configurable via REST on this instrument; set type only.");
                return true;
            }

            if (body["type"] is not null)
            {
                // A JSON null type becomes NONE; names are matched case-insensitively against the
                // same codes MapBearingGas reads back, and -1 marks an unknown name.
                string type = body["type"].Value<string>() ?? "NONE";
                int gasCode = type.ToUpperInvariant() switch
                {
                    "NONE" => 0,
                    "AIR" => 1,
                    "NITROGEN" => 2,
                    "HELIUM" => 3,
                    "ARGON" => 4,
                    _ => -1
                };

                if (gasCode < 0)
                {
                    SetError(ex, "INVALID_PARAMETER", $"Unknown cooling gas type '{type}'.");
                    return true;
                }

                // The gas code is written straight into the bucket value for the bearing-gas
                // scalar rather than through DoCmd, so there is no accept or reject result to
                // check.
                MainDma(dma).Bucket[TartScalarIds.DMABearingGas].SetValue(gasCode);
            }

            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Returns null when there is no geometry manager or the selected geometry is not a DMA
        /// clamp.
        /// </summary>
        private static DMAClampGeometry GetClamp(AresG2Instrument instr) =>
            instr.GeometryManager?.SelectedGeometry as DMAClampGeometry;

        /// <summary>
        /// Finds the id of the document holding this exact clamp object, checking the selected
        /// document first and then scanning the catalog; matching is by reference, so an equal copy
        /// does not match. Returns null when nothing holds it.
        /// </summary>
        private static string ResolveGeometryDocumentId(IGeometryManager gm, DMAClampGeometry clamp)
        {
            if (gm is null || clamp is null)
                return null;

            IGeometryDoc selected = gm.SelectedGeometryDoc;
            if (selected?.Geometry is DMAClampGeometry && ReferenceEquals(selected.Geometry, clamp))
                return ((IAppDocMain)selected).Id.ToString();

            IGeometryDoc[] docs = gm.GetGeometries();
            if (docs is null)
                return null;

            foreach (IGeometryDoc doc in docs)
            {
                if (doc?.Geometry is DMAClampGeometry && ReferenceEquals(doc.Geometry, clamp))
                    return ((IAppDocMain)doc).Id.ToString();
            }

            return null;
        }

        /// <summary>
        /// A null clamp or null id is passed to the mapper unchanged.
        /// </summary>
        private static bool HandleGetGeometry(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IGeometryManager gm = instr.GeometryManager;
            DMAClampGeometry clamp = GetClamp(instr);
            string documentId = ResolveGeometryDocumentId(gm, clamp);

            SetJson(ex, AresDmaRestJsonMapper.GeometryToJson(clamp, documentId));
            return true;
        }

        /// <summary>
        /// Creates a DMA clamp geometry, saves it as a new file in the user geometry directory,
        /// adds it to the catalog and, unless selectActive is false, selects it. Checks run in
        /// order: body, experiment tab, geometry type, manager, permission, directory.
        /// </summary>
        private static bool HandlePostGeometryCreate(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            // Ensures a not-run experiment and focuses its tab before any geometry change; this
            // may itself create an experiment, so application state can change even if a later
            // check fails.
            if (!TryEnsureExperimentTabForGeometry(ex, instr))
                return true;

            string wire = body["geometryType"]?.Value<string>();
            if (!TryParseDmaGeometryTypeWire(wire, out GeometryType geomType, out string typeError))
            {
                SetError(ex, "INVALID_PARAMETER", typeError);
                return true;
            }

            // Only an explicit JSON boolean can turn selection off; a missing value or a string
            // such as "false" leaves it on.
            bool selectActive = body["selectActive"]?.Type == JTokenType.Boolean
                ? body["selectActive"].Value<bool>()
                : true;

            GeometryManager gm = instr.GeometryManager as GeometryManager;
            if (gm is null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Geometry manager is not available.");
                return true;
            }

            if (!gm.AllowCreateNewGeometry)
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Creating geometries is not allowed in the current instrument state.");
                return true;
            }

            var clamp = new DMAClampGeometry();
            // The step type is set first because the default shape and preload direction are
            // derived from the clamp's type.
            DMAClampHelpers.SetSimpleStepType(clamp, geomType);
            clamp.GeomShape = DMAClampHelpers.GetDefaultSampleShape(clamp.GeomType);
            clamp.PreloadDir = DMAClampHelpers.GetDMAPreloadDirDef(clamp);

            string name = body["name"]?.Value<string>();
            // A blank name keeps the clamp's default name; any other name is trimmed.
            if (!string.IsNullOrWhiteSpace(name))
                clamp.Name = name.Trim();

            var geoDoc = new GeometryDoc
            {
                Geometry = clamp,
                InstrumentType = InstrumentType.DMA
            };

            string geoDir = gm.UserGeometryDirectory;
            if (string.IsNullOrWhiteSpace(geoDir))
            {
                SetError(ex, "INVALID_PARAMETER", "Geometry directory is not configured.");
                return true;
            }

            // The document is written to disk before it is added to the manager; if SaveAs throws,
            // the catalog is unchanged and the error comes back as INTERNAL_ERROR.
            geoDoc.SaveAs(geoDoc.NewFileName(geoDir), null);
            gm.AddGeometry(geoDoc);

            if (selectActive)
            {
                // After selecting, the instrument's geometry is refreshed from SuperTart when
                // present, and the selection is confirmed by reading back a DMA clamp.
                gm.SelectGeometryDoc(geoDoc, 0);
                if (instr.SuperTart != null)
                    GeometryAresG2Factory.RefreshGeometry(instr.SuperTart);

                if (GetClamp(instr) is null)
                {
                    // The file and catalog entry already exist at this point, so this error leaves
                    // a created but unselected geometry.
                    SetError(ex, "INVALID_PARAMETER", "Geometry was created but could not be selected.");
                    return true;
                }
            }

            SetJson(ex, new JObject
            {
                ["id"] = ((IAppDocMain)geoDoc).Id.ToString(),
                ["name"] = clamp.Name ?? "",
                ["type"] = DMAClampHelpers.GetDMAClampType(clamp).ToString()
            });
            return true;
        }

        /// <summary>
        /// Deletes a catalog geometry by id, limited to DMA clamps whose name carries the
        /// verification prefix; the id may come as geometryId or id and must parse as a GUID.
        /// </summary>
        private static bool HandlePostGeometryDelete(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            if (!TryEnsureExperimentTabForGeometry(ex, instr))
                return true;

            // geometryId takes precedence over id when both are present.
            string id = body["geometryId"]?.Value<string>() ?? body["id"]?.Value<string>();
            if (string.IsNullOrWhiteSpace(id) || !Guid.TryParse(id, out Guid guid))
            {
                SetError(ex, "INVALID_PARAMETER", "Missing or invalid 'geometryId' (or 'id') in request body.");
                return true;
            }

            GeometryManager gm = instr.GeometryManager as GeometryManager;
            if (gm is null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Geometry manager is not available.");
                return true;
            }

            // The same permission flag that gates creation also gates deletion.
            if (!gm.AllowCreateNewGeometry)
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Deleting geometries is not allowed in the current instrument state.");
                return true;
            }

            IGeometryDoc doc = gm.FindGeometry(guid);
            if (doc is null || !(doc.Geometry is DMAClampGeometry clamp))
            {
                SetError(ex, "INVALID_PARAMETER", $"Geometry with id '{id}' was not found in the catalog.");
                return true;
            }

            string geoName = clamp.Name ?? string.Empty;
            if (!geoName.StartsWith(VerificationGeometryNamePrefix, StringComparison.OrdinalIgnoreCase))
            {
                SetError(ex, "INVALID_PARAMETER", $"Geometry '{geoName}' was not created by DMA REST verification and cannot be deleted via this route.");
                return true;
            }

            // Moves the selection off the geometry first, so when another geometry exists the
            // selection does not remain on the removed document.
            DmaSelectAlternateGeometryBeforeDelete(gm, doc);
            gm.DeleteGeometry(doc);

            SetJson(ex, new JObject { ["id"] = guid.ToString(), ["deleted"] = true });
            return true;
        }

        /// <summary>
        /// Returns false with an error already written into ex when no not-run experiment can be
        /// ensured or the procedure helper is missing; otherwise focuses the experiment tab and
        /// makes the experiment active.
        /// </summary>
        private static bool TryEnsureExperimentTabForGeometry(Dictionary<string, object> ex, AresG2Instrument instr)
        {
            if (!TryEnsureNotRunExperiment(instr, ex))
                return false;

            IProcedureHelper proc = (MainApp.App as IHasPyThunkInterfaceFactory)?.PyThunkInterfaceFactory?.ProcHelper;
            if (proc is null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Procedure helper is not available.");
                return false;
            }

            proc.SetFocusToExperiment();
            proc.MakeExperimentActive();
            return true;
        }

        /// <summary>
        /// Ensures a Not Run experiment document is available; when none exists, creates one through the instrument model.
        /// </summary>
        private static bool TryEnsureNotRunExperiment(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            // Fast path: an experiment document is already resolvable.
            if (TryResolveNotRunExperimentResultsDoc(instr) is not null)
                return true;

            // Repair only resets an existing document's running state, so a fresh resolve must
            // confirm the document is now accepted.
            if (TryRepairNotRunExperiment(instr) && TryResolveNotRunExperimentResultsDoc(instr) is not null)
                return true;

            // No new experiment is created while a test is running.
            if (instr.RunState == RunState.Test)
            {
                SetError(ex, "STATE_TRANSITION_NOT_ALLOWED", "Instrument is busy; wait for the test to finish before REST operations.");
                return false;
            }

            if (!instr.CanCreateExperiments)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Creating experiments is not supported on this instrument.");
                return false;
            }

            IResultsFile results = instr.CreateExperiment();
            if (results is null)
            {
                SetError(ex, "INTERNAL_ERROR", "Failed to create an experiment for REST operations.");
                return false;
            }

            if (results.Procedure != null)
                results.Procedure.Name = "DMA REST verification";

            // Publishing comes first because DmaEnsurePublishedExperimentNotRun finds the document
            // through resultsFile.Doc or the active document, and the final resolve then confirms
            // it.
            instr.PublishResultsToTriosUi(results);
            DmaEnsurePublishedExperimentNotRun(results);

            if (TryResolveNotRunExperimentResultsDoc(instr) is null)
            {
                SetError(ex, "NO_EXPERIMENT", "Experiment was created but is not available for REST operations.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forces the document of a results file into InputNotRun and clears its start-up flag.
        /// When the file has no Doc, the active document is used only if it wraps this same results
        /// object; a document already in InputNotRun is left untouched.
        /// </summary>
        private static void DmaEnsurePublishedExperimentNotRun(IResultsFile resultsFile)
        {
            IResultsDoc doc = resultsFile?.Doc;
            if (doc is null && MainApp.App is IDocViewApp appDoc)
            {
                if (appDoc.ActiveDoc is IResultsDoc active && ReferenceEquals(active.Results, resultsFile))
                    doc = active;
            }

            if (doc != null && doc.RunningState != RunningState.InputNotRun)
            {
                doc.IsStartUpResults = false;
                doc.RunningState = RunningState.InputNotRun;
            }
        }

        /// <summary>
        /// Looks for the document manager's not-run experiment, then for an active results document
        /// with a procedure, and resets the first found to InputNotRun. The return value says
        /// whether that document is an experiment document, not whether a reset happened; with no
        /// document-view app or no candidate it is false.
        /// </summary>
        private static bool TryRepairNotRunExperiment(AresG2Instrument instr)
        {
            if (!(MainApp.App is IDocViewApp app))
                return false;

            if (app.DocumentManager?.GetNotRunExperiment() is IResultsDoc notRun)
            {
                DmaEnsurePublishedExperimentNotRun(notRun.Results);
                return notRun.IsExperimentDoc;
            }

            if (app.ActiveDoc is IResultsDoc active &&
                active.Results?.Procedure is not null)
            {
                DmaEnsurePublishedExperimentNotRun(active.Results);
                return active.IsExperimentDoc;
            }

            return false;
        }

        /// <summary>
        /// If the document about to be deleted is selected, by document or by geometry reference,
        /// selects the first other non-null document in the catalog. With no other document the
        /// selection is left as it is.
        /// </summary>
        private static void DmaSelectAlternateGeometryBeforeDelete(
            GeometryManager gm,
            IGeometryDoc docToDelete)
        {
            if (gm is null || docToDelete is null)
                return;

            IGeometryDoc selected = gm.SelectedGeometryDoc;
            bool doomedIsSelected = ReferenceEquals(selected, docToDelete)
                || ReferenceEquals(gm.SelectedGeometry, docToDelete.Geometry);

            if (!doomedIsSelected)
                return;

            IGeometryDoc[] docs = gm.GetGeometries();
            if (docs is null)
                return;

            foreach (IGeometryDoc candidate in docs)
            {
                if (candidate is null || ReferenceEquals(candidate, docToDelete))
                    continue;

                gm.SelectGeometryDoc(candidate, 0);
                break;
            }
        }

        /// <summary>
        /// Parses a DMA clamp geometry type; values outside the DMA clamp range are rejected.
        /// </summary>
        private static bool TryParseDmaGeometryTypeWire(string wire, out GeometryType geomType, out string error)
        {
            // Outputs are initialised up front so every false return carries a default type and an
            // error message.
            geomType = default;
            error = null;

            if (string.IsNullOrWhiteSpace(wire))
            {
                error = "Missing or invalid 'geometryType'. Supported values: DualCantileverDMA, SingleCantileverDMA, Linear3ptBendingDMA, FilmDMA, FluidFilmDMA, FiberDMA, CompressionDMA, FluidCompressionDMA, ShearSandDMA, PenetrationDMA, FluidLinear3ptBendingDMA, NoClampDMA.";
                return false;
            }

            // Case-insensitive name parse; Enum.TryParse also accepts numeric strings, which the
            // range check below then filters.
            if (!Enum.TryParse(wire, true, out geomType))
            {
                error = $"Missing or invalid 'geometryType' value '{wire}'.";
                return false;
            }

            // Only enum values in the closed range 60 to 71 are accepted as DMA clamp types; any
            // other parsed member is refused.
            int v = (int)geomType;
            if (v < 60 || v > 71)
            {
                error = $"Geometry type '{wire}' is not a supported NGDMA clamp type.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pages through the DMA clamp geometries in the catalog. Limit must arrive as a boxed int
        /// and Cursor as a decimal string offset; the page size defaults to 50, values below 1
        /// become 1 and there is no upper cap.
        /// </summary>
        private static bool HandleGetGeometryAvailable(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            int limit = 50;
            if (ex.TryGetValue("Limit", out var limObj) && limObj is int li)
                limit = li;

            if (limit < 1)
                limit = 1;

            int cursor = 0;

            // A cursor that is missing, empty, non-numeric or negative restarts from 0.
            if (ex.TryGetValue("Cursor", out var curObj) && curObj is string cursorStr &&
                !string.IsNullOrEmpty(cursorStr) && int.TryParse(cursorStr, out int c) && c >= 0)
                cursor = c;

            IGeometryManager gm = instr.GeometryManager;
            // With no geometry manager the response is an empty page rather than an error.
            if (gm is null)
            {
                SetJson(ex, new JObject { ["items"] = new JArray(), ["total"] = 0, ["nextCursor"] = JValue.CreateNull() });
                return true;
            }

            IGeometryDoc[] docs = gm.GetGeometries();
            var dma = new List<IGeometryDoc>();

            if (docs != null)
            {
                foreach (IGeometryDoc d in docs)
                {
                    // Non-DMA geometries are dropped before paging, so total and cursor offsets
                    // count DMA clamps only.
                    if (d?.Geometry is DMAClampGeometry)
                        dma.Add(d);
                }
            }

            int total = dma.Count;
            var items = new JArray();

            for (int i = cursor; i < dma.Count && items.Count < limit; i++)
            {
                IGeometryDoc d = dma[i];
                var g = (DMAClampGeometry)d.Geometry;
                items.Add(new JObject
                {
                    ["id"] = ((IAppDocMain)d).Id.ToString(),
                    ["name"] = g.Name ?? "",
                    ["type"] = DMAClampHelpers.GetDMAClampType(g).ToString()
                });
            }

            // Example: 120 DMA geometries, cursor 100, limit 50 gives 20 items and nextSk 120,
            // equal to total, so nextCursor is null; cursor 0 gives 50 items and nextCursor "50".
            // A cursor past the end yields no items and a null cursor.
            int nextSk = cursor + items.Count;
            string nextCursor = nextSk < total ? nextSk.ToString(CultureInfo.InvariantCulture) : null;

            SetJson(ex, new JObject
            {
                ["items"] = items,
                ["total"] = total,
                ["nextCursor"] = nextCursor is null ? JValue.CreateNull() : nextCursor
            });
            return true;
        }

        /// <summary>
        /// PATCH edits the currently selected clamp in place; PUT only selects an existing geometry
        /// by id and refuses parameter fields, so the two verbs never overlap.
        /// </summary>
        private static bool HandlePutGeometry(AresG2Instrument instr, Dictionary<string, object> ex, bool patchOnly)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            if (patchOnly)
            {
                if (body["geometryType"] != null)
                {
                    SetError(ex, "INVALID_PARAMETER", "Property 'geometryType' must not be sent on PATCH /geometry.");
                    return true;
                }

                DMAClampGeometry clamp = GetClamp(instr);
                if (clamp is null)
                {
                    SetError(ex, "INVALID_PARAMETER", "No DMA geometry is selected.");
                    return true;
                }

                // Parameters may be nested under geometryParameters or sent at the top level;
                // validation reads whichever object is present, while ApplyGeometryJson receives
                // the full body.
                JObject paramHost = body["geometryParameters"] as JObject ?? body;

                if (!AresDmaRestJsonMapper.TryValidateGeometryPatchParameters(clamp, paramHost, out string patchMsg))
                {
                    SetError(ex, "INVALID_PARAMETER", patchMsg);
                    return true;
                }

                AresDmaRestJsonMapper.ApplyGeometryJson(clamp, body, patchOnly: true);

                // Refreshes the instrument's geometry from SuperTart after the edit, as the create
                // and select paths do after selection.
                if (instr.SuperTart != null)
                    GeometryAresG2Factory.RefreshGeometry(instr.SuperTart);

                SetJson(ex, new JObject());
                return true;
            }

            if (body["geometryType"] != null || body["geometryParameters"] != null)
            {
                SetError(ex, "INVALID_PARAMETER", "PUT /geometry selects an existing geometry by id only. Use PATCH /geometry to update parameters, or GET /geometry/available to list geometries.");
                return true;
            }

            string id = body["geometryId"]?.Value<string>() ?? body["id"]?.Value<string>();
            if (string.IsNullOrWhiteSpace(id) || !Guid.TryParse(id, out Guid guid))
            {
                SetError(ex, "INVALID_PARAMETER", "Missing or invalid 'geometryId' (or 'id') in request body.");
                return true;
            }

            IGeometryManager gm = instr.GeometryManager;
            if (gm is null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Geometry manager is not available.");
                return true;
            }

            // The id is checked against the catalog before the experiment tab is ensured, so an
            // unknown id fails without creating an experiment.
            IGeometryDoc doc = gm.FindGeometry(guid);
            if (doc is null || !(doc.Geometry is DMAClampGeometry))
            {
                SetError(ex, "INVALID_PARAMETER", $"Geometry with id '{id}' was not found in the catalog.");
                return true;
            }

            if (!TryEnsureExperimentTabForGeometry(ex, instr))
                return true;

            gm.SelectGeometryDoc(doc, 0);

            // Selection is confirmed by reading back a DMA clamp from the manager.
            if (GetClamp(instr) is null)
            {
                SetError(ex, "INVALID_PARAMETER", "Geometry was not selected.");
                return true;
            }

            if (instr.SuperTart != null)
                GeometryAresG2Factory.RefreshGeometry(instr.SuperTart);

            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Finds the experiment results for the read and sample routes: resolve, then repair and
        /// resolve, then ensure (which may create an experiment) and resolve once more. When the
        /// ensure step fails it writes ErrorCode and ErrorMessage and returns null.
        /// </summary>
        private static IResultsFile ResolveExperimentResultsOrError(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile results = TryResolveExperimentResults(instr);
            if (results != null)
                return results;

            if (TryRepairNotRunExperiment(instr))
                results = TryResolveExperimentResults(instr);

            if (results != null)
                return results;

            // A scratch dictionary captures any error from the ensure step; its code and message
            // are copied over, and when it set none the generic NO_EXPERIMENT is written instead.
            var ensureEx = new Dictionary<string, object>();
            if (!TryEnsureNotRunExperiment(instr, ensureEx))
            {
                if (ensureEx.TryGetValue("ErrorCode", out object code))
                {
                    ex["ErrorCode"] = code;
                    ex["ErrorMessage"] = ensureEx["ErrorMessage"];
                }
                else
                    SetError(ex, "NO_EXPERIMENT", "No experiment is loaded.");

                return null;
            }

            return TryResolveExperimentResults(instr);
        }

        /// <summary>
        /// Alias used by the read and sample handlers; it behaves exactly like
        /// ResolveExperimentResultsOrError.
        /// </summary>
        private static IResultsFile ResultsOrError(AresG2Instrument instr, Dictionary<string, object> ex) =>
            ResolveExperimentResultsOrError(instr, ex);

        /// <summary>
        /// Search order: the UI's running document, its active document, the document manager's
        /// not-run experiment, then the instrument's own results and the results factory target;
        /// the first that passes IsRestExperimentResultsDoc wins.
        /// </summary>
        private static IResultsDoc TryResolveExperimentResultsDoc(AresG2Instrument instr)
        {
            if (MainApp.App is IDocViewApp appDoc)
            {
                if (appDoc.RunningDoc is IResultsDoc running &&
                    IsRestExperimentResultsDoc(running, instr))
                    return running;

                if (appDoc.ActiveDoc is IResultsDoc active &&
                    IsRestExperimentResultsDoc(active, instr))
                    return active;

                if (appDoc.DocumentManager?.GetNotRunExperiment() is IResultsDoc notRun &&
                    IsRestExperimentResultsDoc(notRun, instr))
                    return notRun;
            }

            IResultsFile instrResults = instr.Results;
            IResultsDoc instrDoc = instrResults?.Doc;
            if (instrDoc != null && IsRestExperimentResultsDoc(instrDoc, instr))
                return instrDoc;

            instrResults = instr.ResultsFactory?.ResultsTarget;
            IResultsDoc factoryDoc = instrResults?.Doc;
            if (factoryDoc != null && IsRestExperimentResultsDoc(factoryDoc, instr))
                return factoryDoc;

            return null;
        }

        /// <summary>
        /// Narrows the resolved document to experiment documents; the ensure logic and procedure
        /// load rely on this to act on a not-run experiment.
        /// </summary>
        private static IResultsDoc TryResolveNotRunExperimentResultsDoc(AresG2Instrument instr)
        {
            IResultsDoc doc = TryResolveExperimentResultsDoc(instr);
            return doc != null && doc.IsExperimentDoc ? doc : null;
        }

        private static IResultsFile TryResolveExperimentResults(AresG2Instrument instr) =>
            TryResolveExperimentResultsDoc(instr)?.Results;

        /// <summary>
        /// A document needs results with a procedure. While a test runs only the actively running
        /// results qualify; otherwise any experiment document qualifies, and other documents
        /// qualify through IsActiveExperimentResults.
        /// </summary>
        private static bool IsRestExperimentResultsDoc(IResultsDoc doc, AresG2Instrument instr)
        {
            if (doc?.Results?.Procedure == null)
                return false;

            if (instr.RunState == RunState.Test)
                return IsActiveExperimentResults(doc.Results, instr);

            if (doc.IsExperimentDoc)
                return true;

            return IsActiveExperimentResults(doc.Results, instr);
        }

        /// <summary>
        /// True for not-run results while no test is running, or for single-run results while a
        /// test is running; every other combination is false.
        /// </summary>
        private static bool IsActiveExperimentResults(IResultsFile rf, AresG2Instrument instr)
        {
            if (rf?.Procedure == null)
                return false;

            if (rf.InferredRunningState == RunningState.InputNotRun && instr.RunState != RunState.Test)
                return true;

            if (rf.InferredRunningState == RunningState.RunningSingle && instr.RunState == RunState.Test)
                return true;

            return false;
        }

        /// <summary>
        /// Builds an experiment summary. experimentId falls back from the signed display name to
        /// the document text, the procedure name, then an empty string; hasSampleDimensions needs a
        /// DMA clamp whose Thickness is above zero.
        /// </summary>
        private static bool HandleGetExperiment(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            Sample s = rf.Sample;
            IResultsDoc doc = rf.Doc;
            var clamp = rf.Geometry as DMAClampGeometry;

            SetJson(ex, new JObject
            {
                ["experimentId"] = doc?.DisplaySignedFileName ?? doc?.ToString() ?? rf.Procedure?.Name ?? "",
                ["path"] = doc?.DisplaySignedFileName ?? doc?.FileName ?? "",
                ["hasSampleInfo"] = !string.IsNullOrWhiteSpace(s?.Name),
                ["hasSampleDimensions"] = clamp is not null && clamp.Thickness > 0
            });
            return true;
        }

        /// <summary>
        /// Loads a procedure file into the not-run experiment through the application's automation
        /// interface. A non-empty string from LoadProcedureDocument is taken as the error text; on
        /// success the response is the same JSON as GET_DMA_EXPERIMENT.
        /// </summary>
        private static bool HandlePostProcedureLoad(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            string path = body["path"]?.Value<string>();
            if (string.IsNullOrWhiteSpace(path))
            {
                SetError(ex, "INVALID_PARAMETER", "Property 'path' is required.");
                return true;
            }

            // The experiment is ensured before the document is resolved, so a missing one is
            // created first.
            if (!TryEnsureNotRunExperiment(instr, ex))
                return true;

            IResultsDoc doc = TryResolveNotRunExperimentResultsDoc(instr);
            if (doc is null)
            {
                SetError(ex, "NO_EXPERIMENT", "No active results document.");
                return true;
            }

            if (!(MainApp.App is IAppAutomation automation))
            {
                SetError(ex, "UI_UNAVAILABLE", "Procedure load is not available.");
                return true;
            }

            string err = automation.LoadProcedureDocument(path, doc);
            if (!string.IsNullOrEmpty(err))
            {
                SetError(ex, "INVALID_PARAMETER", err);
                return true;
            }

            return HandleGetExperiment(instr, ex);
        }

        /// <summary>
        /// Returns the procedure's ToString text as the summary, its name, and the results
        /// document's file name.
        /// </summary>
        private static bool HandleGetProcedure(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            IProcedure proc = rf.Procedure;
            SetJson(ex, new JObject
            {
                ["summary"] = proc?.ToString() ?? "",
                ["path"] = rf.Doc.FileName ?? "",
                ["name"] = proc?.Name ?? ""
            });
            return true;
        }

        /// <summary>
        /// Passes the raw body string, not a parsed object, to the shared rheology override helper
        /// together with the DMA_REST_JSON_RESULT key used by SetJson; the handler returns whatever
        /// TryApply returns.
        /// </summary>
        private static bool HandlePatchProcedureOverride(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile rf = ResolveExperimentResultsOrError(instr, ex);
            if (rf is null)
                return true;

            IProcedure proc = rf.Procedure;
            ex.TryGetValue("Body", out var bodyObj);
            string bodyStr = bodyObj as string;

            // Local function binding the instrument so the helper can check each override value
            // against this instrument's limits.
            bool DmaValidateOverrideValue(ProcOverrideId overrideId, double internalValue, out string rangeError) =>
                DmaValidateProcedureOverrideValue(instr, overrideId, internalValue, out rangeError);

            return RheologyProcedureRestOverride.TryApply(
                proc,
                bodyStr,
                ex,
                "DMA_REST_JSON_RESULT",
                DmaValidateOverrideValue,
                true,
                null);
        }

        /// <summary>
        /// Maps an override id to a limit and checks the value against it. With no limits pool, or
        /// for override ids not listed, any value passes.
        /// </summary>
        private static bool DmaValidateProcedureOverrideValue(
            AresG2Instrument instr,
            ProcOverrideId overrideId,
            double internalValue,
            out string error)
        {
            error = null;
            ILimitsPool limits = instr?.Limits;
            if (limits is null)
                return true;

            switch (overrideId)
            {
                case ProcOverrideId.AngularFrequency:
                case ProcOverrideId.FrequencyOffset:
                    // Angular frequency is rad/s internally while the limit is in Hz, so it is
                    // divided by 2π: 62.83 rad/s is checked as 10 Hz. The frequency offset shares
                    // this limit.
                    return DmaValidateLimitMagnitude(
                        limits,
                        RheologyLimitID.FrequencyHz,
                        internalValue / (2 * Math.PI),
                        "Angular frequency",
                        out error);
                case ProcOverrideId.StrainPct:
                case ProcOverrideId.StrainOffset:
                case ProcOverrideId.AmplitudeStrainPct:
                case ProcOverrideId.DynamicStrainPct:
                    return DmaValidateLimitMagnitude(
                        limits,
                        RheologyLimitID.StrainPercent,
                        internalValue,
                        "Strain percent",
                        out error);
                case ProcOverrideId.StressOffset:
                case ProcOverrideId.DynamicStress:
                case ProcOverrideId.StaticStress:
                case ProcOverrideId.CreepStress:
                    return DmaValidateLimitMagnitude(
                        limits,
                        RheologyLimitID.Stress,
                        internalValue,
                        "Stress",
                        out error);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Compares the absolute value with the low and high error limits, so a negative value is
        /// judged by its size; a NaN bound is skipped. E.g. min 0.01, max 100: -150 fails as above
        /// 100 and 0.005 fails as below 0.01.
        /// </summary>
        private static bool DmaValidateLimitMagnitude(
            ILimitsPool limits,
            Guid limitId,
            double value,
            string label,
            out string error)
        {
            error = null;
            limits.GetLimit(limitId, LimitCheck.LoError, out double min);
            limits.GetLimit(limitId, LimitCheck.HiError, out double max);
            double magnitude = Math.Abs(value);

            if (!double.IsNaN(min) && magnitude < min)
            {
                error = $"{label} magnitude {magnitude:G5} is below minimum {min:G5}.";
                return false;
            }

            if (!double.IsNaN(max) && magnitude > max)
            {
                error = $"{label} magnitude {magnitude:G5} exceeds maximum {max:G5}.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the sample's text fields with empty strings for missing values; massMg is always
        /// null.
        /// </summary>
        private static bool HandleGetSampleInfo(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            Sample s = rf.Sample;
            SetJson(ex, new JObject
            {
                ["sampleName"] = s?.Name ?? "",
                ["operator"] = s?.Operator ?? "",
                ["project"] = s?.Project ?? "",
                ["notes"] = s?.Notes ?? "",
                ["massMg"] = JValue.CreateNull()
            });
            return true;
        }

        /// <summary>
        /// The body is parsed before the experiment lookup, so a malformed body is reported without
        /// creating an experiment.
        /// </summary>
        private static bool HandlePutSampleInfo(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            Sample s = rf.Sample;
            if (s is null)
            {
                SetError(ex, "NO_EXPERIMENT", "No sample on experiment.");
                return true;
            }

            // massMg sent as an explicit JSON null is allowed; only a non-null value is refused.
            if (body["massMg"] is not null && body["massMg"].Type != JTokenType.Null)
            {
                SetError(ex, "FEATURE_NOT_SUPPORTED", "Sample mass (massMg) is not writable via REST on NGDMA.");
                return true;
            }

            // Only fields present in the body are written; a JSON null sets that field to null.
            if (body["sampleName"] != null) s.Name = body["sampleName"].Value<string>();
            if (body["operator"] != null) s.Operator = body["operator"].Value<string>();
            if (body["project"] != null) s.Project = body["project"].Value<string>();
            if (body["notes"] != null) s.Notes = body["notes"].Value<string>();

            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Prefers the experiment's own geometry and falls back to the selected clamp.
        /// </summary>
        private static bool HandleGetSampleDimensions(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            var clamp = rf.Geometry as DMAClampGeometry ?? GetClamp(instr);
            if (clamp is null)
            {
                SetError(ex, "INVALID_PARAMETER", "No DMA geometry on experiment.");
                return true;
            }

            SetJson(ex, AresDmaRestJsonMapper.SampleDimensionsToJson(clamp));
            return true;
        }

        /// <summary>
        /// Parses the body before resolving the experiment, then applies the dimensions to the same
        /// clamp the GET route reads.
        /// </summary>
        private static bool HandlePutSampleDimensions(AresG2Instrument instr, Dictionary<string, object> ex)
        {
            if (!TryParseBody(ex, out JObject body))
                return true;

            IResultsFile rf = ResultsOrError(instr, ex);
            if (rf is null)
                return true;

            var clamp = rf.Geometry as DMAClampGeometry ?? GetClamp(instr);
            if (clamp is null)
            {
                SetError(ex, "INVALID_PARAMETER", "No DMA geometry on experiment.");
                return true;
            }

            AresDmaRestJsonMapper.ApplySampleDimensionsJson(clamp, body);
            SetJson(ex, new JObject());
            return true;
        }

        /// <summary>
        /// Requires InfoEx Body to be a non-blank string holding a JSON object; a missing body, a
        /// non-string value or any parse failure, including a top-level array, writes
        /// INVALID_PARAMETER and returns false.
        /// </summary>
        private static bool TryParseBody(Dictionary<string, object> ex, out JObject body)
        {
            body = null;
            if (ex == null || !ex.TryGetValue("Body", out object raw) || raw is not string s || string.IsNullOrWhiteSpace(s))
            {
                SetError(ex, "INVALID_PARAMETER", "Request body is required.");
                return false;
            }

            try
            {
                body = JObject.Parse(s);
                return true;
            }
            catch (JsonException)
            {
                SetError(ex, "INVALID_PARAMETER", "Request body must be valid JSON.");
                return false;
            }
        }

        /// <summary>
        /// Queues the handler on the UI operation queue, holding the instrument command lock only
        /// while enqueuing, and blocks the calling thread until the task finishes or 90 seconds
        /// pass. The handler runs inside a modal command scope that is disposed when it returns.
        /// </summary>
        private static bool RunOnUiThread(Dictionary<string, object> ex, Func<bool> handler)
        {
            if (MainApp.App is null)
            {
                SetError(ex, "UI_UNAVAILABLE", "TRIOS application is not available.");
                return true;
            }

            try
            {
                // When no scope factory is registered, a no-op scope is used so the using block
                // still has something to dispose.
                Func<bool, IRestApiModalCommandScope> scopeFactory =
                    RestApiModalCommandInterop.CreateModalCommandScope ?? (_ => NullRestApiModalCommandScope.Instance);

                Task<bool> task;
                // The lock orders enqueuing against other users of InstrumentCommandSyncRoot; the
                // wait happens outside it, so other requests can enqueue meanwhile.
                lock (RestApiModalCommandInterop.InstrumentCommandSyncRoot)
                {
                    task = UIOperationQueue.Enqueue(() =>
                    {
                        using (scopeFactory(false))
                        {
                            return handler();
                        }
                    });
                }

                // On timeout the queued task is not cancelled, so the handler may still run and
                // change state after this error is returned.
                if (!task.Wait(UiOperationTimeout))
                {
                    SetError(ex, "UI_UNAVAILABLE", "Timed out waiting for the TRIOS UI to complete the operation. Ensure TRIOS is responsive, then retry.");
                    return true;
                }

                return task.Result;
            }
            catch (AggregateException ae) when (ae.InnerException != null)
            {
                SetError(ex, "INTERNAL_ERROR", ae.InnerException.Message);
                return true;
            }
            catch (Exception exc)
            {
                SetError(ex, "INTERNAL_ERROR", exc.Message);
                return true;
            }
        }

        /// <summary>
        /// Stores compact JSON text, not the JObject, under DMA_REST_JSON_RESULT.
        /// </summary>
        private static void SetJson(Dictionary<string, object> ex, JObject data) =>
            ex["DMA_REST_JSON_RESULT"] = data.ToString(Formatting.None);

        /// <summary>
        /// Errors use a pair of keys read together; ResolveExperimentResultsOrError copies this
        /// same pair between dictionaries.
        /// </summary>
        private static void SetError(Dictionary<string, object> ex, string code, string message)
        {
            ex["ErrorCode"] = code;
            ex["ErrorMessage"] = message;
        }
    }
}
