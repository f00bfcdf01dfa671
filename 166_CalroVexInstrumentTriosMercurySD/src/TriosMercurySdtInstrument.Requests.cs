/*
 * Routes incoming requests by facility and command to SDT instrument actions: autosampler pan
 * transport, reset and park, tare and pre-weigh, furnace open/close and status, several SDT status
 * facilities, and control panel signals. The base class is offered each request first, and this
 * class handles it only when the base declines. Results and errors are written into request.InfoEx
 * under keys such as SUCCESS, STARTED, WAIT_FOR_LID, ErrorCode and ErrorMessage, so each facility
 * creates that dictionary before writing. Motion commands pass the autosampler-motion and
 * furnace-motion guards first, and a THERMAL_REST_MOTION_ASYNC flag in InfoEx chooses between a
 * fire-and-forget node call and a blocking proxy call. Node state reads and several commands are
 * run through MainApp.App.InvokeForUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RequestCenter;
using CalroVex.Common.Analysis;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Unity;
using MercurySdtAutoSamplerNode = CalroVex.InstrumentMercurySdt.Nodes.SDTASNode;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Returns true when the request is claimed, including when an error code is recorded in
        /// InfoEx or the command is unrecognised within a known facility. Returns false only for an
        /// unknown facility, or for a CONTROL_PANEL_SIGNALS command other than GET_SIGNALS.
        /// </summary>
        public override bool HandleRequest(IRequest request)
        {
            // Common handling in the base class takes precedence, so an SDT branch below never
            // sees a request the base already handled.
            if (base.HandleRequest(request))
                return true;

            // A direct cast throws InvalidCastException if _command_proxy does not implement the
            // SDT proxy interface. The proxy supplies the current pan queries and the blocking pan
            // moves below.
            IMercurySDTInstrRunProxy proxy = (IMercurySDTInstrRunProxy)_command_proxy;

            if (request.Facility == "AutoSampler")
            {
                // Ensure InfoEx is initialized for all AutoSampler requests
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();

                // The status and settings commands are dispatched before the motion flag and node
                // lookups, and each returns its own result.
                if (request.Command == "GET_AUTOSAMPLER_STATUS")
                    return HandleGetAutosamplerStatus(request);

                if (request.Command == "GET_AUTOSAMPLER_SETTINGS")
                    return HandleGetAutosamplerSettings(request);

                if (request.Command == "UPDATE_AUTOSAMPLER_SETTINGS")
                    return HandleUpdateAutosamplerSettings(request);

                // autoSampler is the general node and sdtNode is the SDT subtype, which is the
                // only one with reference-pan moves. Either can be null, and each pan case below
                // falls back to the proxy when its node is null.
                var autoSampler = TheMercuryInstrument?.AutoSampler;
                var sdtNode = TheMercuryInstrument?.AutoSampler as InstrumentMercurySdt.Nodes.SDTASNode;

                // Read once and shared by all four pan cases.
                bool restMotionAsync = TryGetThermalRestMotionAsync(request);

                // A command not listed here leaves the switch with InfoEx untouched and still
                // returns true.
                switch (request.Command)
                {
                    case "LOAD_SAMPLE_PAN":
                        // The autosampler-motion guard runs before the furnace-motion guard. Each
                        // writes ErrorCode/ErrorMessage and ends the request before any pan state
                        // is read.
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        if (TryRejectSdtFurnaceBusyForSdtPanTransport(request)) return true;
                        {
                            // PAN_NUMBER must be present as a boxed int. A missing key throws
                            // KeyNotFoundException, and a long or a string throws
                            // InvalidCastException.
                            int pan = (int)request.InfoEx["PAN_NUMBER"];
                            // The assignment stores STARTED and tests it in one expression.
                            // Example: pan 3 is loaded and 3 is requested, so STARTED=false,
                            // nothing moves and SUCCESS is not written.
                            if ((bool)(request.InfoEx["STARTED"] = (proxy.GetLoadedSamplePan() != pan)))
                            {
                                // Async is honoured only when the node exists. If async is
                                // requested but the node is null, the blocking proxy call is used
                                // instead.
                                if (restMotionAsync && autoSampler != null)
                                {
                                    // The empty callback discards the completion result, so
                                    // SUCCESS=true means only that the move was issued.
                                    autoSampler.LoadSample(pan, (_) => { });
                                    request.InfoEx["SUCCESS"] = true;
                                }
                                else
                                    request.InfoEx["SUCCESS"] = proxy.LoadSamplePan(pan);
                                // Here this depends only on the flag, whereas the reference-pan
                                // cases also require sdtNode to be non-null before reporting
                                // false.
                                request.InfoEx["WAIT_FOR_LID"] = !restMotionAsync;
                            }
                        }
                        break;
                    case "UNLOAD_SAMPLE_PAN":
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        if (TryRejectSdtFurnaceBusyForSdtPanTransport(request)) return true;
                        // A loaded pan value of 0 is treated as nothing to unload: STARTED becomes
                        // false and no move is made.
                        if ((bool)(request.InfoEx["STARTED"] = (proxy.GetLoadedSamplePan() != 0)))
                        {
                            if (restMotionAsync && autoSampler != null)
                            {
                                autoSampler.UnloadSample((_) => { }, true);
                                request.InfoEx["SUCCESS"] = true;
                            }
                            else
                                request.InfoEx["SUCCESS"] = proxy.UnloadSamplePan();
                            request.InfoEx["WAIT_FOR_LID"] = !restMotionAsync;
                        }
                        break;
                    case "LOAD_REF_PAN":
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        if (TryRejectSdtFurnaceBusyForSdtPanTransport(request)) return true;
                        {
                            int pan = (int)request.InfoEx["PAN_NUMBER"];
                            // The reference position is compared separately from the sample
                            // position, so sample and reference loads are tracked independently.
                            if ((bool)(request.InfoEx["STARTED"] = (proxy.GetLoadedReferencePan() != pan)))
                            {
                                if (restMotionAsync && sdtNode != null)
                                {
                                    sdtNode.LoadReference(pan, (_) => { });
                                    request.InfoEx["SUCCESS"] = true;
                                }
                                else
                                    request.InfoEx["SUCCESS"] = proxy.LoadReferencePan(pan);
                                // False only when the non-blocking node path was actually taken.
                                // For example, async requested with sdtNode null gives the proxy
                                // call and WAIT_FOR_LID=true.
                                request.InfoEx["WAIT_FOR_LID"] = !(restMotionAsync && sdtNode != null);
                            }
                        }
                        break;
                    case "UNLOAD_REF_PAN":
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        if (TryRejectSdtFurnaceBusyForSdtPanTransport(request)) return true;
                        if ((bool)(request.InfoEx["STARTED"] = (proxy.GetLoadedReferencePan() != 0)))
                        {
                            if (restMotionAsync && sdtNode != null)
                            {
                                sdtNode.UnloadReference((_) => { }, true);
                                request.InfoEx["SUCCESS"] = true;
                            }
                            else
                                request.InfoEx["SUCCESS"] = proxy.UnloadReferencePan();
                            request.InfoEx["WAIT_FOR_LID"] = !(restMotionAsync && sdtNode != null);
                        }
                        break;

                    // Reset and park perform their own availability and motion checks and set
                    // their own result keys.
                    case "RESET_AUTOSAMPLER":
                        return HandleResetAutosampler(request);

                    case "PARK_AUTOSAMPLER":
                        return HandleParkAutosampler(request);
                }

                // Every AutoSampler command ends here as handled, whether or not it started a
                // move.
                return true;
            }
            else if (request.Facility == "Transducer")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                IMercurySDTInstrRunProxy sdtCp = (IMercurySDTInstrRunProxy)_command_proxy;
                // Read once for the tare case. Pre-weigh ignores it and always runs synchronously.
                bool taretAsync = TryGetThermalRestMotionAsync(request);
                switch (request.Command)
                {
                    case "GET_TARE_PANS":
                        // SUCCESS carries the Try result. A null out list is replaced by an empty
                        // list, so PAN_LOCATIONS is always a list.
                        request.InfoEx["SUCCESS"] = sdtCp.TryGetTaredPanLocations(out List<int> tareGetList);
                        request.InfoEx["PAN_LOCATIONS"] = tareGetList ?? new List<int>();
                        break;
                    case "START_TARE_PANS":
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        {
                            // A missing PAN_LOCATIONS key throws KeyNotFoundException. A value
                            // that is not a List<int>, such as an int array, becomes an empty list
                            // through the as cast.
                            List<int> panLoc = request.InfoEx["PAN_LOCATIONS"] as List<int> ?? new List<int>();
                            if (taretAsync)
                            {
                                // The copy isolates the background tare from later changes to the
                                // list held in the request.
                                var tareCopy = panLoc.ToList();
                                // The tare start is queued on a worker task and marshalled to the
                                // UI thread. Its return value and any exception are discarded, so
                                // SUCCESS=true only means the start was queued.
                                Task.Factory.StartNew(() =>
                                {
                                    try
                                    {
                                        MainApp.App.InvokeForUI(new Action(() => sdtCp.StartTareForPanLocations(tareCopy)));
                                    }
                                    catch
                                    {
                                    }
                                });
                                request.InfoEx["SUCCESS"] = true;
                            }
                            else
                                request.InfoEx["SUCCESS"] = sdtCp.StartTareForPanLocations(panLoc);
                        }
                        break;
                    case "GET_PRE_WEIGH_PANS":
                        // Same pattern as GET_TARE_PANS: a null row list is reported as an empty
                        // list under PREWEIGH_ITEMS.
                        request.InfoEx["SUCCESS"] = sdtCp.TryGetPreWeighPanRows(out List<Dictionary<string, object>> preList);
                        request.InfoEx["PREWEIGH_ITEMS"] = preList ?? new List<Dictionary<string, object>>();
                        break;
                    case "START_PRE_WEIGH_PANS":
                        // Pre-weigh has the autosampler guard but not the furnace guard used for
                        // pan transport.
                        if (TryRejectSdtAutosamplerCommandIfInMotion(request)) return true;
                        {
                            List<int> pftLoc = request.InfoEx["PAN_LOCATIONS"] as List<int> ?? new List<int>();
                            request.InfoEx["SUCCESS"] = sdtCp.StartPreWeighForPanLocations(pftLoc);
                        }
                        break;
                }
                return true;
            }
            else if (request.Facility == "PCU")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();

                // The as cast yields null when the PCU node is not the SDT type.
                var sdtPcu = TheMercuryInstrument.PCU as InstrumentMercurySdt.Nodes.ISDTPCU;
                
                if (request.Command == "FURNACE_CONTROL")
                {
                    // A status query wins when both FURNACE_QUERY and FURNACE_POSITION are
                    // supplied. It reports state only and writes no SUCCESS key.
                    if (request.Info != null && request.Info.ContainsKey("FURNACE_QUERY") && request.Info["FURNACE_QUERY"] == "STATUS")
                    {
                        request.InfoEx["IsOpen"] = sdtPcu.FurnacePositionState == MercuryFurnacePositionState.Open;
                        request.InfoEx["IsMoving"] = sdtPcu.FurnacePositionState == MercuryFurnacePositionState.Moving;
                        // MotionState is reported as the enum name text, while IsOpen and IsMoving
                        // are flags derived from the position state.
                        request.InfoEx["MotionState"] = sdtPcu.FurnaceMotionState.ToString();
                    }
                    else if (request.Info != null && request.Info.ContainsKey("FURNACE_POSITION"))
                    {
                        // A furnace already moving is rejected with FURNACE_IN_MOTION before any
                        // open or close is sent.
                        if (TryRejectSdtFurnaceIfInMotion(request, sdtPcu))
                            return true;
                        bool motionAsync = TryGetThermalRestMotionAsync(request);
                        // Values other than OPEN and CLOSE are ignored, and the request still
                        // returns true without an error key.
                        switch (request.Info["FURNACE_POSITION"])
                        {
                            case "OPEN":
                                // The two modes differ only in passing a no-op callback versus
                                // null to the PCU call.
                                if (motionAsync)
                                    sdtPcu.OpenFurnace(_ => { });
                                else
                                    sdtPcu.OpenFurnace(null);
                                break;
                            case "CLOSE":
                                if (motionAsync)
                                    sdtPcu.CloseFurnace(_ => { });
                                else
                                    sdtPcu.CloseFurnace(null);
                                break;
                        }
                    }
                }
                // Every PCU command is claimed, including unknown ones, with no SUCCESS key
                // written on the open/close path.
                return true;
            }
            else if (request.Facility == "SDT_STATUS")
            {
                // Each SDT facility from here on creates InfoEx and then returns whatever its
                // dedicated handler returns.
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtStatusRequest(request);
            }
            else if (request.Facility == "SDT_SAMPLE_MODE")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtSampleModeRequest(request);
            }
            else if (request.Facility == "SDT_ERRORS")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtErrorsRequest(request);
            }
            else if (request.Facility == "SDT_QUEUE")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtQueueRequest(request);
            }
            else if (request.Facility == "SDT_GAS")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtGasRequest(request);
            }
            else if (request.Facility == "SDT_REFERENCE_PANS")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                return HandleSdtReferencePansRequest(request);
            }
            else if (request.Facility == "CONTROL_PANEL_SIGNALS")
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                // The comparison is ordinal and case-sensitive, so "get_signals" returns false and
                // leaves the request to other handlers.
                if (!string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
                    return false;
                // Populate receives both the request and this instrument, and runs on the UI
                // thread.
                MainApp.App.InvokeForUI(new Action(() =>
                {
                    MercuryControlPanelSignalsRest.Populate(request, this);
                }));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Missing or offline autosampler gives FEATURE_NOT_SUPPORTED. Unlike the settings handler,
        /// these reads run on the calling thread.
        /// </summary>
        private bool HandleGetAutosamplerStatus(IRequest request)
        {
            var autoSampler = TheMercuryInstrument?.AutoSampler as MercuryAutoSamplerNode;
            if (autoSampler == null || !autoSampler.IsOnline)
            {
                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                request.InfoEx["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            // Set properties directly in InfoEx dictionary
            request.InfoEx["SampleReturnLocation"] = autoSampler.SampleReturnLocation;
            // Reference return location exists only on the SDT node and is 0 when the node is
            // another type.
            request.InfoEx["ReferenceReturnLocation"] = (TheMercuryInstrument?.AutoSampler as MercurySdtAutoSamplerNode)?.ReferenceReturnLocation ?? 0;
            request.InfoEx["CurrentPanHeld"] = autoSampler.CurrentPanHeld;
            // The lid status enum is sent as its integer value.
            request.InfoEx["HeartbeatLidStatus"] = (int)autoSampler.HeartbeatLidStatus;
            bool inMotion = autoSampler.IsInMotion;
            var sdtAs = TheMercuryInstrument?.AutoSampler as MercurySdtAutoSamplerNode;
            // ArmPosition is added only when park status is available. An active park marks the
            // arm as moving even if IsInMotion is false: false | true gives IsMoving=true.
            if (sdtAs != null && sdtAs.TryGetRestParkArmStatus(out string parkShort, out bool parkSteps))
            {
                request.InfoEx["ArmPosition"] = parkShort;
                inMotion |= parkSteps;
            }

            request.InfoEx["IsMoving"] = inMotion;
            // Always true at this point, because an offline autosampler returned earlier.
            request.InfoEx["IsOnline"] = true;
            request.InfoEx["IsEnabled"] = autoSampler.IsEnabled;
            return true;
        }

        private bool HandleGetAutosamplerSettings(IRequest request)
        {
            if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();

            // The UI-thread lambda records errors in these locals, and they are copied into InfoEx
            // after InvokeForUI returns.
            string errorCode = null;
            string errorMessage = null;
            MainApp.App.InvokeForUI(new Action(() =>
            {
                var autoSampler = TheMercuryInstrument?.AutoSampler as MercuryAutoSamplerNode;
                if (autoSampler == null)
                {
                    errorCode = "FEATURE_NOT_SUPPORTED";
                    errorMessage = "Autosampler not available";
                    return;
                }

                // Enabled is the only setting reported.
                request.InfoEx["Enabled"] = autoSampler.IsEnabled;
            }));

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = errorMessage;
            }
            return true;
        }

        private bool HandleUpdateAutosamplerSettings(IRequest request)
        {
            // Validation runs before the motion guard, so a missing Enabled key is reported as
            // INVALID_PARAMETER even while the arm is moving.
            if (request.InfoEx == null || !request.InfoEx.TryGetValue("Enabled", out object ev))
            {
                if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "Enabled is required (boolean)";
                return true;
            }

            if (TryRejectSdtAutosamplerCommandIfInMotion(request))
                return true;

            // Convert.ToBoolean accepts bools, numbers (nonzero is true) and "true"/"false" text.
            // Other text throws FormatException.
            bool wantEnabled = Convert.ToBoolean(ev);
            string errorCode = null;
            string errorMessage = null;
            MainApp.App.InvokeForUI(new Action(() =>
            {
                // Checks run in this order and the first failure wins: node present, cortex not
                // busy, autosampler online, then the instrument accepts the change.
                var instr = TheMercuryInstrument;
                var autoSampler = instr?.AutoSampler as MercuryAutoSamplerNode;
                if (autoSampler == null)
                {
                    errorCode = "FEATURE_NOT_SUPPORTED";
                    errorMessage = "Autosampler not available";
                    return;
                }

                // When the cortex is not a MercuryCortexNode, the busy check is skipped.
                var cortex = instr?.Cortex as MercuryCortexNode;
                if (cortex != null && cortex.InstrumentIsBusy)
                {
                    errorCode = "INSTRUMENT_BUSY";
                    errorMessage = "Instrument is busy";
                    return;
                }

                if (!autoSampler.IsOnline)
                {
                    errorCode = "AUTOSAMPLER_ENABLE_CONFLICT";
                    errorMessage = "Autosampler is not online";
                    return;
                }

                if (!TrySetSdtAutosamplerEnabledOnInstrument(instr, wantEnabled))
                {
                    errorCode = "OPERATION_IN_PROGRESS";
                    errorMessage = "Instrument did not accept autosampler enabled state change";
                }
            }));

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = errorMessage;
                return true;
            }

            // On success the settings are read again, so the response carries Enabled as the node
            // now reports it.
            return HandleGetAutosamplerSettings(request);
        }

        /// <summary>
        /// Sends the autosampler enabled state to the instrument and reads it back to confirm the change.
        /// </summary>
        private static bool TrySetSdtAutosamplerEnabledOnInstrument(IMercuryInstrument instrument, bool enabled)
        {
            // The result is false only when the set command fails or the read-back returns a
            // different value. A failed read-back or an unexpected response type still counts as
            // success.
            if (instrument == null) return false;

            InstrumentCommand set = instrument.SendCommand(
                new MercuryCmdASSetEnabledCommand { Enabled = enabled }, null);
            if (set == null || set.Result != InstrumentCommandResult.Success)
                return false;

            InstrumentCommand get = instrument.SendCommand(
                new MercuryCmdASGetEnabledCommand(), null);
            if (get == null || get.Result != InstrumentCommandResult.Success)
                return true;

            // Example: the set to true succeeds but the read-back returns Enabled=false, so false
            // is returned and the caller reports OPERATION_IN_PROGRESS.
            if (get.Response is MercuryCmdASGetEnabledResponse resp)
                return resp.Enabled == enabled;

            return true;
        }

        private bool HandleResetAutosampler(IRequest request)
        {
            var autoSampler = TheMercuryInstrument?.AutoSampler;
            // Availability here uses IsAvailable, while the status handler checks IsOnline.
            if (autoSampler == null || !autoSampler.IsAvailable)
            {
                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                request.InfoEx["ErrorMessage"] = "Autosampler not available";
                return true;
            }

            if (TryRejectSdtAutosamplerCommandIfInMotion(request))
                return true;

            bool resetBackg = TryGetThermalRestMotionAsync(request);
            // In non-blocking mode, SUCCESS=true is written immediately and the callback result is
            // dropped.
            if (resetBackg)
            {
                autoSampler.Reset((_) => { });
                request.InfoEx["SUCCESS"] = true;
                return true;
            }

            bool resetDone = false;
            // In blocking mode, the callback records the reset result and signals the event, and
            // the caller waits for up to 30 seconds.
            var resetEvent = new ManualResetEvent(false);

            autoSampler.Reset((b) =>
            {
                // Volatile write and read make the flag set on the callback's thread visible to
                // the waiting thread.
                System.Threading.Volatile.Write(ref resetDone, b);
                resetEvent.Set();
            });

            bool resetSignalled = resetEvent.WaitOne(TimeSpan.FromSeconds(30));
            // On timeout resetDone is normally still false, so SUCCESS=false.
            request.InfoEx["SUCCESS"] = System.Threading.Volatile.Read(ref resetDone);
            // After a timeout the callback may still set the event later, so it is released only once signalled.
            if (resetSignalled)
                resetEvent.Dispose();

            return true;
        }

        private bool HandleParkAutosampler(IRequest request)
        {
            var sdtNode = TheMercuryInstrument?.AutoSampler as MercurySdtAutoSamplerNode;
            if (sdtNode == null || !sdtNode.IsAvailable)
            {
                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                request.InfoEx["ErrorMessage"] = "Autosampler not available";
                return true;
            }
            if (TryRejectSdtAutosamplerCommandIfInMotion(request))
                return true;

            // Position is optional. Only "TraySide", in any letter case, parks on the tray side; a
            // missing value or any other text parks on the furnace side.
            string pos = request.InfoEx != null && request.InfoEx.ContainsKey("Position")
                ? Convert.ToString(request.InfoEx["Position"])
                : null;
            bool furnaceSide = !string.Equals(pos, "TraySide", StringComparison.OrdinalIgnoreCase);
            bool motionAsync = TryGetThermalRestMotionAsync(request);
            bool started = false;
            MainApp.App.InvokeForUI(new Action(() =>
            {
                // TryParkArm runs on the UI thread with a no-op callback in async mode and null
                // otherwise. A false result is reported as AUTOSAMPLER_IN_MOTION.
                started = sdtNode.TryParkArm(furnaceSide, motionAsync, motionAsync ? (_) => { } : null);
            }));
            if (!started)
            {
                request.InfoEx["ErrorCode"] = "AUTOSAMPLER_IN_MOTION";
                request.InfoEx["ErrorMessage"] = "Autosampler is in motion";
                return true;
            }

            request.InfoEx["SUCCESS"] = true;
            return true;
        }

        /// <summary>
        /// True only when the key is present, non-null and converts to true, for example true, 1 or
        /// "True". Text such as "yes" throws FormatException.
        /// </summary>
        private static bool TryGetThermalRestMotionAsync(IRequest request)
        {
            return request.InfoEx != null
                && request.InfoEx.TryGetValue("THERMAL_REST_MOTION_ASYNC", out object v)
                && v != null
                && Convert.ToBoolean(v);
        }

        /// <summary>
        /// Reject SDT pan moves / tare / pre-weigh when the autosampler is in motion.
        /// </summary>
        private bool TryRejectSdtAutosamplerCommandIfInMotion(IRequest request)
        {
            // The guard creates InfoEx itself, so it can be called from handlers that have not
            // done so.
            if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
            bool inMotion = false;
            MainApp.App.InvokeForUI(new Action(() =>
            {
                var autoSampler = TheMercuryInstrument?.AutoSampler;
                // A missing or unavailable autosampler counts as not in motion, so the command
                // goes ahead.
                inMotion = autoSampler != null && autoSampler.IsAvailable && autoSampler.IsInMotion;
            }));
            if (!inMotion)
                return false;
            request.InfoEx["ErrorCode"] = "AUTOSAMPLER_IN_MOTION";
            request.InfoEx["ErrorMessage"] = "Autosampler is currently in motion";
            return true;
        }

        private bool TryRejectSdtFurnaceIfInMotion(
            IRequest request, InstrumentMercurySdt.Nodes.ISDTPCU pcu)
        {
            if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
            bool moving = false;
            MainApp.App.InvokeForUI(new Action(() =>
            {
                // Only the Moving state rejects the command; an open or closed furnace passes.
                moving = pcu.FurnacePositionState == MercuryFurnacePositionState.Moving;
            }));
            if (!moving)
                return false;
            request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
            request.InfoEx["ErrorMessage"] = "Furnace is currently in motion";
            return true;
        }

        private bool TryRejectSdtFurnaceBusyForSdtPanTransport(IRequest request)
        {
            // Without an SDT PCU there is no furnace check, and pan transport is allowed.
            var sdtPcu = TheMercuryInstrument?.PCU as InstrumentMercurySdt.Nodes.ISDTPCU;
            return sdtPcu != null && TryRejectSdtFurnaceIfInMotion(request, sdtPcu);
        }
    }
}
