/*
 * Dispatches incoming requests for a DSC instrument by facility and command, after first giving
 * the base instrument a chance to claim them. Autosampler commands first pass an in-motion guard,
 * then go to one of three kinds of handler: the multi-sample tray paths, the load and unload
 * handler maps, or the lid, park, status and settings handlers. DSC queue, status, errors,
 * reference pan, sensor and PCA facilities go to their own handlers. Parameters and results travel
 * in InfoEx, cast to a string-keyed dictionary, and most branches create it when it is null.
 * Errors are written as ErrorCode and ErrorMessage entries while still returning true, so true
 * means handled rather than succeeded.
 */
using RequestCenter;
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.Mercury.General;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, CalroVex.Utils.IToolWindowProvider, IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance, IDataSupportsIntelligentAnalysis
    {
        #region Methods

        /// <summary>
        /// Passes the category and key to AutoPilotEnvironmentSettingHelper together with this
        /// instrument's AutoPilotSettings, and hands back the helper's result and out value
        /// unchanged.
        /// </summary>
        public bool TryGetEnvironmentSetting(string category, string key, out string value)
        {
            return AutoPilotEnvironmentSettingHelper.TryGetEnvironmentSetting(category, key, AutoPilotSettings, out value);
        }

        protected override ITestService CreateSpecificTestService()
        {
            // Builds the DSC-specific test service from the units, instrument, application,
            // notification and signals services this class holds.
            return new DscTestService(TheUnitsService, TheMercuryInstrument, TheApplicationService, TheNotificationService, TheSignalsService);
        }

        /// <summary>
        /// Returns false when no branch claims the request. That happens for an autosampler command
        /// that matches none of the checks, for a DSC_QUEUE request with no test service, and for a
        /// CONTROL_PANEL_SIGNALS command other than GET_SIGNALS.
        /// </summary>
        public override bool HandleRequest(IRequest request)
        {
            // Let the common container handle the request, and not continue if the request has been completed.
            if (base.HandleRequest(request))
            {
                return true;
            }

            if (request.Facility == "MercuryInstrRunProxy" && request.Command == "SetStandbyTemperature")
            {
                (_command_proxy as MercuryDSCInstrRunProxy).SetStandbyTemperature(
                    Convert.ToDouble(((Dictionary<string, object>)request.InfoEx)["value"]),
                    (TemperatureUnits)((Dictionary<string, object>)request.InfoEx)["units"]);

                return true;
            }

            if (request.Facility == "AutoSampler")
            {
                // Creating the dictionary here lets every autosampler branch below write result
                // keys; a non-null InfoEx of another type makes this cast throw
                // InvalidCastException.
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                // Only the two read-only queries skip the motion guard. Every other autosampler
                // command, including one matched by no later branch, is checked first and answered
                // with AUTOSAMPLER_IN_MOTION while the arm is moving.
                if (!string.Equals(request.Command, "GET_AUTOSAMPLER_STATUS", StringComparison.Ordinal)
                    && !string.Equals(request.Command, "GET_AUTOSAMPLER_SETTINGS", StringComparison.Ordinal))
                {
                    if (TryRejectAutosamplerCommandIfInMotion(request))
                    {
                        return true;
                    }
                }

                // The tray-based load path runs only when _isMultiSample is set and
                // X3_MULTI_SAMPLE_LOAD converts to true; a missing, null or "false" flag falls
                // through to the per-pan handlers in _mapForLoadRequests.
                if (_isMultiSample && string.Equals(request.Command, "LOAD_SAMPLE_PAN", StringComparison.Ordinal))
                {
                    var infoEx = (Dictionary<string, object>)request.InfoEx;
                    if (infoEx != null && infoEx.TryGetValue("X3_MULTI_SAMPLE_LOAD", out var x3Multi) && x3Multi != null && Convert.ToBoolean(x3Multi))
                    {
                        return HandleX3MultiSampleLoadSamplePans(request);
                    }
                }

                // Same gate as the load case, keyed on X3_MULTI_SAMPLE_UNLOAD; otherwise the
                // command falls through to _mapForUnloadRequests.
                if (_isMultiSample && string.Equals(request.Command, "UNLOAD_SAMPLE_PAN", StringComparison.Ordinal))
                {
                    var infoEx = (Dictionary<string, object>)request.InfoEx;
                    if (infoEx != null && infoEx.TryGetValue("X3_MULTI_SAMPLE_UNLOAD", out var x3MultiUnload) && x3MultiUnload != null && Convert.ToBoolean(x3MultiUnload))
                    {
                        return HandleX3MultiSampleUnloadSamplePans(request);
                    }
                }

                // Item2 is called only when Item1's value differs from PAN_NUMBER. With Item1
                // returning 3 and PAN_NUMBER 3, STARTED is false and SUCCESS and WAIT_FOR_LID stay
                // unset; with PAN_NUMBER 5, Item2(5, fireAndForget) runs.
                if (_mapForLoadRequests.TryGetValue(request.Command, out var loadHandlers))
                {
                    // The (int) cast unboxes, so PAN_NUMBER must be present and boxed as an int: a
                    // long or string value throws InvalidCastException, and a missing key throws
                    // KeyNotFoundException.
                    var shouldProcessCommand = (int)((Dictionary<string, object>)request.InfoEx)["PAN_NUMBER"];
                    var fireAndForget = TryGetAutosamplerFireAndForget(request);
                    ((Dictionary<string, object>)request.InfoEx)["STARTED"] = loadHandlers.Item1() != shouldProcessCommand;
                    // SUCCESS and WAIT_FOR_LID are written only on the started branch, so callers
                    // must check STARTED before reading them.
                    if ((bool)((Dictionary<string, object>)request.InfoEx)["STARTED"])
                    {
                        ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = loadHandlers.Item2(shouldProcessCommand, fireAndForget);
                        ((Dictionary<string, object>)request.InfoEx)["WAIT_FOR_LID"] = !fireAndForget;
                    }

                    return true;
                }

                // For unload entries, an Item1 value of zero means nothing starts and STARTED is
                // false. Any other value, such as 2, calls Item2 with only the fire-and-forget
                // flag, since no pan number is involved.
                if (_mapForUnloadRequests.TryGetValue(request.Command, out var unloadHandlers))
                {
                    var fireAndForget = TryGetAutosamplerFireAndForget(request);
                    ((Dictionary<string, object>)request.InfoEx)["STARTED"] = unloadHandlers.Item1() != 0;
                    if ((bool)((Dictionary<string, object>)request.InfoEx)["STARTED"])
                    {
                        ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = unloadHandlers.Item2(fireAndForget);
                        ((Dictionary<string, object>)request.InfoEx)["WAIT_FOR_LID"] = !fireAndForget;
                    }

                    return true;
                }

                // The remaining commands are compared with ==, an ordinal comparison, so the exact
                // upper-case names are required.
                if (request.Command == "OPEN_LID")
                {
                    return HandleOpenLid(request);
                }

                if (request.Command == "CLOSE_LID")
                {
                    return HandleCloseLid(request);
                }

                if (request.Command == "PARK_AUTOSAMPLER")
                {
                    return HandleParkAutosampler(request);
                }

                if (request.Command == "GET_AUTOSAMPLER_STATUS")
                {
                    return HandleGetAutosamplerStatus(request);
                }

                if (request.Command == "GET_AUTOSAMPLER_SETTINGS")
                {
                    return HandleGetAutosamplerSettings(request);
                }

                if (request.Command == "UPDATE_AUTOSAMPLER_SETTINGS")
                {
                    return HandleUpdateAutosamplerSettings(request);
                }
            }

            // Each DSC facility below follows the same pattern: it guarantees a dictionary in
            // InfoEx and then returns its handler's result, so a false from the handler leaves the
            // request unclaimed.
            if (request.Facility == "DSC_QUEUE")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscQueueRequest(request);
            }

            if (request.Facility == "DSC_STATUS")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscStatusRequest(request);
            }

            if (request.Facility == "DSC_ERRORS")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscErrorsRequest(request);
            }

            if (request.Facility == "DSC_REFERENCE_PANS")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscReferencePansRequest(request);
            }

            if (request.Facility == "DSC_SENSORS")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscSensorsRequest(request);
            }
            if (request.Facility == "DSC_PCA")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                return HandleDscPcaRequest(request);
            }

            if (request.Facility == "CONTROL_PANEL_SIGNALS")
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                // Only GET_SIGNALS is served; any other command returns false after InfoEx has
                // already been created.
                if (!string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
                {
                    return false;
                }

                // Populate receives the request and this instrument inside the UI invocation, and
                // true is returned once InvokeForUI returns.
                App.InvokeForUI(new Action(() =>
                {
                    MercuryControlPanelSignalsRest.Populate(request, this);
                }));
                return true;
            }
            // Reached for unknown facilities and for autosampler commands that passed the motion
            // guard but matched no branch.
            return false;
        }

        /// <summary>
        /// Reads the optional <c>AUTOSAMPLER_FIRE_AND_FORGET</c> boolean from <c>infoEx</c>.
        /// True returns right after the motion has been started; false waits for it to complete.
        /// </summary>
        private static bool TryGetAutosamplerFireAndForget(IRequest request)
        {
            // Example: an absent key, a null value or "false" gives false; true or "True" gives
            // true; a string such as "yes" makes Convert.ToBoolean throw FormatException.
            return (Dictionary<string, object>)request.InfoEx != null
                   && ((Dictionary<string, object>)request.InfoEx).TryGetValue("AUTOSAMPLER_FIRE_AND_FORGET", out var ffo)
                   && ffo != null
                   && Convert.ToBoolean(ffo);
        }

        /// <summary>
        /// Reads IsInMotion inside App.InvokeForUI and tests the captured flag after the call
        /// returns, so the check depends on the delegate having run by then. A missing node, or one
        /// that is not an IDSCAutoSampler, counts as not moving and lets the command proceed.
        /// </summary>
        private bool TryRejectAutosamplerCommandIfInMotion(IRequest request)
        {
            bool inMotion = false;
            App.InvokeForUI(new Action(() =>
            {
                var autoSampler = (TheMercuryInstrument?.AutoSampler as IDSCAutoSampler);
                inMotion = autoSampler != null && autoSampler.IsInMotion;
            }));

            if (!inMotion)
            {
                return false;
            }

            ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "AUTOSAMPLER_IN_MOTION";
            ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Autosampler is currently in motion";
            // True tells HandleRequest to stop and treat the request as answered with the error
            // entries just written.
            return true;
        }

        /// <summary>
        /// Validation runs before the node check, so a request with no positive tray is reported as
        /// INVALID_PARAMETER even on an instrument without a multi-sample node.
        /// </summary>
        private bool HandleX3MultiSampleLoadSamplePans(IRequest request)
        {
            if ((Dictionary<string, object>)request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            // Missing TRAY_POSITION entries reach TryParseDscInt as null with default 0, and any
            // value not above zero counts as unset. For example, A=2, B absent and C=0 passes 2,
            // 0, 0 and clears validation.
            var trayA = (int)TryParseDscInt(((Dictionary<string, object>)request.InfoEx).TryGetValue("TRAY_POSITION_A", out var a) ? a : null, 0);
            var trayB = (int)TryParseDscInt(((Dictionary<string, object>)request.InfoEx).TryGetValue("TRAY_POSITION_B", out var b) ? b : null, 0);
            var trayC = (int)TryParseDscInt(((Dictionary<string, object>)request.InfoEx).TryGetValue("TRAY_POSITION_C", out var c) ? c : null, 0);

            if (trayA <= 0 && trayB <= 0 && trayC <= 0)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "At least one of trayPositionA, trayPositionB, or trayPositionC must be greater than zero";
                return true;
            }

            // The type test means an IDSCAutoSampler that is not a DSCMultiSampleASNode gets
            // FEATURE_NOT_SUPPORTED, even though the motion guard accepted it.
            if (!(TheMercuryInstrument?.AutoSampler is DSCMultiSampleASNode multiSampleAutoSampler))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Multi-sample autosampler not available";
                return true;
            }

            // Once validation passes, STARTED is always true here, unlike the map-based path,
            // which compares positions first.
            var fireAndForget = TryGetAutosamplerFireAndForget(request);
            ((Dictionary<string, object>)request.InfoEx)["STARTED"] = true;
            ((Dictionary<string, object>)request.InfoEx)["WAIT_FOR_LID"] = !fireAndForget;

            // In fire-and-forget mode SUCCESS is set to true before the move begins, a no-op
            // callback is passed and the method's return value is discarded. Otherwise a null
            // callback is passed and SUCCESS takes the method's return value.
            if (fireAndForget)
            {
                ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = true;
                multiSampleAutoSampler.LoadSamplePansFromTrays(trayA, trayB, trayC, _ => { });
            }
            else
            {
                ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = multiSampleAutoSampler.LoadSamplePansFromTrays(trayA, trayB, trayC, null);
            }

            return true;
        }

        /// <summary>
        /// Mirrors the multi-sample load path for unloading, selecting sensors with the
        /// UNLOAD_SENSOR_A/B/C flags instead of tray numbers.
        /// </summary>
        private bool HandleX3MultiSampleUnloadSamplePans(IRequest request)
        {
            if ((Dictionary<string, object>)request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            // Parse boolean parameters
            bool unloadSensorA = ((Dictionary<string, object>)request.InfoEx).TryGetValue("UNLOAD_SENSOR_A", out var a) && a != null && Convert.ToBoolean(a);
            // Each flag is true only when its key is present, non-null and converts to true, so an
            // absent key passes false for that sensor.
            bool unloadSensorB = ((Dictionary<string, object>)request.InfoEx).TryGetValue("UNLOAD_SENSOR_B", out var b) && b != null && Convert.ToBoolean(b);
            bool unloadSensorC = ((Dictionary<string, object>)request.InfoEx).TryGetValue("UNLOAD_SENSOR_C", out var c) && c != null && Convert.ToBoolean(c);

            // Validate at least one sensor is specified
            if (!unloadSensorA && !unloadSensorB && !unloadSensorC)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "At least one of unloadSensorA, unloadSensorB, or unloadSensorC must be true";
                return true;
            }

            // Check if multi-sample autosampler node is available
            if (!(TheMercuryInstrument?.AutoSampler is DSCMultiSampleASNode multiSampleAutoSampler))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Multi-sample autosampler not available";
                return true;
            }

            var fireAndForget = TryGetAutosamplerFireAndForget(request);
            ((Dictionary<string, object>)request.InfoEx)["STARTED"] = true;
            ((Dictionary<string, object>)request.InfoEx)["WAIT_FOR_LID"] = !fireAndForget;

            // Same split as loading: SUCCESS is true up front with a no-op callback, or else the
            // unload method's own return value.
            if (fireAndForget)
            {
                ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = true;
                multiSampleAutoSampler.UnloadSamplePansFromSensors(unloadSensorA, unloadSensorB, unloadSensorC, _ => { });
            }
            else
            {
                ((Dictionary<string, object>)request.InfoEx)["SUCCESS"] = multiSampleAutoSampler.UnloadSamplePansFromSensors(unloadSensorA, unloadSensorB, unloadSensorC, null);
            }

            return true;
        }

        /// <summary>
        /// Setting LidStatus is the only action; no STARTED or SUCCESS entries are written, so
        /// callers see success only as the absence of ErrorCode.
        /// </summary>
        private bool HandleOpenLid(IRequest request)
        {
            var autoSampler = (TheMercuryInstrument?.AutoSampler as IDSCAutoSampler);
            if (autoSampler == null)
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            // Use IDSCAutoSampler interface
            autoSampler.LidStatus = MercuryMoveLidState.Open;
            return true;
        }

        /// <summary>
        /// Identical to HandleOpenLid except that it assigns MercuryMoveLidState.Close.
        /// </summary>
        private bool HandleCloseLid(IRequest request)
        {
            var autoSampler = (TheMercuryInstrument?.AutoSampler as IDSCAutoSampler);
            if (autoSampler == null)
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            // Use IDSCAutoSampler interface
            autoSampler.LidStatus = MercuryMoveLidState.Close;
            return true;
        }

        /// <summary>
        /// Parks the arm at one of two positions taken from the optional Position entry, defaulting
        /// to the furnace exit.
        /// </summary>
        private bool HandleParkAutosampler(IRequest request)
        {
            var autoSampler = (TheMercuryInstrument?.AutoSampler as IDSCAutoSampler);
            if (autoSampler == null)
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            // Get position parameter (default to "FurnaceExit" if not specified)
            string position = "FurnaceExit";
            if ((Dictionary<string, object>)request.InfoEx != null && ((Dictionary<string, object>)request.InfoEx).ContainsKey("Position"))
            {
                var positionParam = ((Dictionary<string, object>)request.InfoEx)["Position"];
                // A Position entry that is present but null also falls back to FurnaceExit through
                // the null-coalescing operator.
                position = positionParam?.ToString() ?? "FurnaceExit";
            }

            // Park to either CellSide or FurnaceExit position
            bool parkToCellSide = string.Equals(position, "CellSide", StringComparison.OrdinalIgnoreCase);
            // Any position other than CellSide, compared case-insensitively, parks at the furnace
            // exit: "cellside" passes true, while "Home" or the default passes false. A false from
            // ParkArm is reported as AUTOSAMPLER_IN_MOTION because HandleRequest's motion guard
            // already passed.
            if (!autoSampler.ParkArm(parkToCellSide))
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "AUTOSAMPLER_IN_MOTION";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] =
                    "Autosampler began moving between the guard check and the park command";
                return true;
            }

            return true;
        }

        /// <summary>
        /// Unlike the settings handlers, these property reads are not wrapped in App.InvokeForUI.
        /// </summary>
        private bool HandleGetAutosamplerStatus(IRequest request)
        {
            if ((Dictionary<string, object>)request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            var autoSampler = (TheMercuryInstrument?.AutoSampler as IDSCAutoSampler);
            if (autoSampler == null)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            // Use IDSCAutoSampler interface members
            bool isMoving = autoSampler.IsInMotion;
            var lidStatus = autoSampler.LidStatus;

            // When lid is open, the arm position is reported as Unknown.
            // When lid is closed, use the last-known arm position.
            string lidState;
            // Any lid state other than Open or Close is reported as the string "Unknown".
            switch (lidStatus)
            {
                case MercuryMoveLidState.Open:
                    lidState = "Open";
                    break;
                case MercuryMoveLidState.Close:
                    lidState = "Closed";
                    break;
                default:
                    lidState = "Unknown";
                    break;
            }

            // Only an Open lid forces Unknown; a Close or unrecognised lid state still reports
            // LastKnownArmPosition.
            AutosamplerArmPosition armPosition = lidStatus == MercuryMoveLidState.Open
                ? AutosamplerArmPosition.Unknown
                : autoSampler.LastKnownArmPosition;

            ((Dictionary<string, object>)request.InfoEx)["ArmPosition"] = armPosition.ToString();
            ((Dictionary<string, object>)request.InfoEx)["LidState"] = lidState;
            ((Dictionary<string, object>)request.InfoEx)["IsMoving"] = isMoving;

            // IsOnline and IsEnabled are read only from a MercuryAutoSamplerNode; an autosampler
            // of any other type reports both as false.
            if (TheMercuryInstrument?.AutoSampler is MercuryAutoSamplerNode mercuryAutoSampler)
            {
                ((Dictionary<string, object>)request.InfoEx)["IsOnline"] = mercuryAutoSampler.IsOnline;
                ((Dictionary<string, object>)request.InfoEx)["IsEnabled"] = mercuryAutoSampler.IsEnabled;
            }
            else
            {
                ((Dictionary<string, object>)request.InfoEx)["IsOnline"] = false;
                ((Dictionary<string, object>)request.InfoEx)["IsEnabled"] = false;
            }

            return true;
        }



        /// <summary>
        /// GET_AUTOSAMPLER_SETTINGS
        /// Returns the current autosampler enabled state.
        /// </summary>
        private bool HandleGetAutosamplerSettings(IRequest request)
        {
            if ((Dictionary<string, object>)request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            string errCode = null;
            string errMsg = null;
            // Enabled is written inside the UI invocation, while a missing node is captured in
            // errCode and errMsg and copied into InfoEx after the call returns. On that error
            // Enabled is never set.
            App.InvokeForUI(new Action(() =>
            {
                var autoSampler = (TheMercuryInstrument?.AutoSampler as CalroVex.InstrumentMercury.Nodes.MercuryAutoSamplerNode);
                if (autoSampler == null)
                {
                    errCode = "FEATURE_NOT_SUPPORTED";
                    errMsg = "Autosampler not available";
                    return;
                }

                ((Dictionary<string, object>)request.InfoEx)["Enabled"] = autoSampler.IsEnabled;
            }));

            if (errCode != null)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = errCode;
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = errMsg;
            }
            return true;
        }

        /// <summary>
        /// UPDATE_AUTOSAMPLER_SETTINGS
        /// Enables or disables the autosampler via MercuryCmdASSetEnabled.
        /// </summary>
        private bool HandleUpdateAutosamplerSettings(IRequest request)
        {
            // A null InfoEx and a missing Enabled key both give INVALID_PARAMETER. An Enabled
            // entry that is present but null passes this check, and Convert.ToBoolean turns it
            // into false, making it a disable request.
            if ((Dictionary<string, object>)request.InfoEx == null
                || !((Dictionary<string, object>)request.InfoEx).TryGetValue("Enabled", out var enabledObj))
            {
                if ((Dictionary<string, object>)request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = "Enabled is required (boolean)";
                return true;
            }

            bool wantEnabled = Convert.ToBoolean(enabledObj);

            string errCode = null;
            string errMsg = null;
            // Checks run in fixed order and the first failure wins: node present, instrument not
            // busy, node online, then, only when enabling, PCA disabled and cell camera disabled.
            // Disabling therefore skips the PCA and camera checks.
            App.InvokeForUI(new Action(() =>
            {
                var hal = TheMercuryInstrument;
                var asNode = (hal?.AutoSampler as CalroVex.InstrumentMercury.Nodes.MercuryAutoSamplerNode);
                if (asNode == null)
                {
                    errCode = "FEATURE_NOT_SUPPORTED";
                    errMsg = "Autosampler not available";
                    return;
                }

                var cortex = (hal?.Cortex as CalroVex.InstrumentMercuryDsc.Nodes.DSCCortexNode);
                // When Cortex is not a DSCCortexNode, both the busy check and the later camera
                // check are skipped.
                if (cortex != null && cortex.InstrumentIsBusy)
                {
                    errCode = "INSTRUMENT_BUSY";
                    errMsg = "Instrument is busy";
                    return;
                }

                if (!asNode.IsOnline)
                {
                    errCode = "AUTOSAMPLER_ENABLE_CONFLICT";
                    errMsg = "Autosampler is not online";
                    return;
                }

                if (wantEnabled)
                {
                    var pcaNode = TryGetPcaNode();
                    if (pcaNode != null && pcaNode.IsEnabled)
                    {
                        errCode = "AUTOSAMPLER_ENABLE_CONFLICT";
                        errMsg = "Cannot enable autosampler while PCA is enabled";
                        return;
                    }

                    if (cortex != null && cortex.CameraEnabled)
                    {
                        errCode = "AUTOSAMPLER_ENABLE_CONFLICT";
                        errMsg = "Cannot enable autosampler while the cell camera is enabled";
                        return;
                    }
                }

                // Any false from the send-and-verify helper is reported as OPERATION_IN_PROGRESS,
                // whether the set command failed or the read-back disagreed.
                if (!TrySetAutosamplerEnabledOnInstrument(hal, wantEnabled))
                {
                    errCode = "OPERATION_IN_PROGRESS";
                    errMsg = "Instrument did not accept autosampler enabled state change";
                }
            }));

            if (errCode != null)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = errCode;
                ((Dictionary<string, object>)request.InfoEx)["ErrorMessage"] = errMsg;
                return true;
            }

            // On success the response is filled by re-reading the node's IsEnabled rather than
            // echoing the requested value.
            return HandleGetAutosamplerSettings(request);
        }

        /// <summary>
        /// Sends the set command, then reads the state back to confirm it. False comes only from a
        /// null or unsuccessful set result or from a read-back whose Enabled differs. A failed
        /// read, or a response of another type, counts as accepted and returns true.
        /// </summary>
        private static bool TrySetAutosamplerEnabledOnInstrument(IMercuryInstrument instrument, bool enabled)
        {
            if (instrument == null)
            {
                return false;
            }

            var setCmd = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler.MercuryCmdASSetEnabledCommand
            {
                Enabled = enabled,
            };

            var result = instrument.SendCommand(setCmd, null);
            if (result == null || result.Result != InstrumentCommandResult.Success)
            {
                return false;
            }

            var getCmd = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler.MercuryCmdASGetEnabledCommand();
            var getRes = instrument.SendCommand(getCmd, null);
            if (getRes == null || getRes.Result != InstrumentCommandResult.Success)
            {
                return true;
            }

            // Example: requesting true and reading back false returns false, which the caller
            // reports as OPERATION_IN_PROGRESS.
            if (getRes.Response as CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler.MercuryCmdASGetEnabledResponse is { } resp)
            {
                return resp.Enabled == enabled;
            }

            return true;
        }

        /// <summary>
        /// Route DSC queue/experiment commands to the specialized test service.
        /// </summary>
        private bool HandleDscQueueRequest(IRequest request)
        {
            var dscTestService = TheTestService;
            if (dscTestService == null)
            {
                return false;
            }

            // The execution service is fetched for every command but passed on only to GET_STATUS.
            var executionService = TheExecutionService;

            switch (request.Command)
            {
                case "LIST_EXPERIMENTS":
                    return HandleDscListExperiments(request, dscTestService);

                case "ADD_EXPERIMENT":
                    return HandleDscAddExperiment(request, dscTestService);

                case "MOVE_EXPERIMENT":
                    return HandleDscMoveExperiment(request, dscTestService);

                case "INSERT_EXPERIMENT":
                    return HandleDscInsertExperiment(request, dscTestService);

                case "REMOVE_EXPERIMENT":
                    return HandleDscRemoveExperiment(request, dscTestService);

                case "GET_STATUS":
                    return HandleDscGetQueueStatus(request, dscTestService, executionService);

                case "LOAD_SEQUENCE":
                    return HandleDscLoadSequence(request, dscTestService);

                case "VALIDATE_QUEUE":
                    return HandleDscValidateQueue(request, dscTestService);

                case "VALIDATE_EXPERIMENT_DEFINITION":
                    return HandleDscValidateExperimentDefinition(request, dscTestService);

                case "VALIDATE_QUEUED_EXPERIMENT":
                    return HandleDscValidateQueuedExperiment(request, dscTestService);

                case "GET_EXPERIMENT_DETAILS":
                    return HandleDscGetExperimentDetails(request, dscTestService);

                // ADD_FROM_SEQUENCE shares the LOAD_SEQUENCE handler, so the two commands behave
                // identically here.
                case "ADD_FROM_SEQUENCE":
                    return HandleDscLoadSequence(request, dscTestService);

                case "ADD_NEW_EXPERIMENTS":
                    return HandleDscAddNewExperiments(request, dscTestService);

                case "MODIFY_EXPERIMENT":
                    return HandleDscModifyExperiment(request, dscTestService);

                // Unrecognised queue commands return false, leaving the request unclaimed.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Called before reading or writing keys, as TryParseDscExperimentId does, so later
        /// dictionary casts find a dictionary.
        /// </summary>
        private static void EnsureDscInfoEx(IRequest request)
        {
            if ((Dictionary<string, object>)request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// On failure only ErrorCode INVALID_PARAMETER is written, with no ErrorMessage, and
        /// experimentId is left as Guid.Empty.
        /// </summary>
        private static bool TryParseDscExperimentId(IRequest request, out Guid experimentId)
        {
            experimentId = Guid.Empty;
            EnsureDscInfoEx(request);

            // Only a string value is accepted; a boxed Guid or any other type fails the pattern
            // match and is rejected like a blank string.
            if (!((Dictionary<string, object>)request.InfoEx).TryGetValue("ExperimentId", out var argsValue)
                || !(argsValue is string idStr)
                || string.IsNullOrWhiteSpace(idStr))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                return false;
            }

            // Allow braces and URL-encoded braces.
            var normalized = Uri.UnescapeDataString(idStr.Trim());
            // Example: "%7B0f8fad5b-d9cb-469f-a165-70867728950e%7D" unescapes to the braced form,
            // the braces and inner whitespace are stripped, and the plain GUID parses. A lone "{"
            // is too short to strip and then fails parsing.
            if (normalized.Length >= 2 && normalized[0] == '{' && normalized[normalized.Length - 1] == '}')
            {
                normalized = normalized.Substring(1, normalized.Length - 2).Trim();
            }

            if (!Guid.TryParse(normalized, out experimentId))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                return false;
            }

            return true;
        }

        #endregion
    }
}
