/*
 * Serves instrument requests for a DSC instrument and writes every answer or error into the
 * request's InfoEx dictionary. A nested run proxy turns the autosampler's callback-based reset and
 * unload operations into blocking calls that return a bool. A payload routine validates
 * reference-pan entries against the tray's reference slots before it changes anything. Handlers
 * for sensor enablement and PCA status, shutter and settings read and change the cortex and PCA
 * nodes inside App.InvokeForUI delegates. Enabling the PCA while the autosampler lid is closed
 * starts an asynchronous flow: a lid watcher is subscribed, then an open-lid command is queued,
 * and whichever first sees the lid open disables the autosampler and clears the shared in-progress
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RequestCenter;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.PCA;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// An implementation of TriosMercuryDSCInstrument interface for the Mercury DSC instrument.
    /// </summary>
    public partial class TriosMercuryDSCInstrument : Mercury.General.TriosMercuryCommonInstrument, 
        IToolWindowProvider, 
        IInstrumentDataImportSupport,
        IHasAutoPilotEnvironmentSettings,
        IInstrumentSupportsConnectedBalance,
        IDataSupportsIntelligentAnalysis
    {
        #region MercuryDSCInstrRunProxy nested class

        public partial class MercuryDSCInstrRunProxy : Mercury.General.MercuryInstrRunProxy, IMercuryDSCInstrRunProxy
        {
            /// <summary>
            /// Both fields are resolved once in the constructor. They stay null when the
            /// instrument's autosampler or cortex is not of the DSC type, and then every
            /// autosampler method below returns false without doing anything.
            /// </summary>
            private IDSCAutoSampler _autosampler = null;
            private IDSCCortexNode _cortex = null;

            /// <summary>
            /// The instrument must be a TriosMercuryCommonInstrument: otherwise the as-cast yields
            /// null and reading TheMercuryInstrument throws.
            /// </summary>
            public MercuryDSCInstrRunProxy(IInstrument iinstrument): base(iinstrument)
            {
                _autosampler = ((_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.AutoSampler as IDSCAutoSampler);
                _cortex = ((_iinstrument as TriosMercuryCommonInstrument).TheMercuryInstrument.Cortex as IDSCCortexNode);
            }

            /// <summary>
            /// Turns the callback-based Reset into a blocking call. The callback stores its flag
            /// and signals the event, and the caller waits with no timeout, so the method returns
            /// only after the autosampler has reported; the result is true only when the callback
            /// passed true.
            /// </summary>
            public override bool AutosamplerReset()
            {
                if (null == _autosampler)
                {
                    return false;
                }

                bool res = false;
                bool success = false;

                // Created unsignaled, so WaitOne blocks until the callback calls Set.
                System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
                _autosampler.Reset((b) =>
                {
                    success = b;
                    mre.Set();
                });

                // WaitOne without a timeout returns true once signaled, so res ends up equal to
                // the flag the callback stored.
                res = mre.WaitOne() && success;
                mre.Dispose();

                return (res);
            }

            /// <summary>
            /// Uses the same blocking pattern as AutosamplerReset; the trailing true is passed
            /// through to UnloadSample unchanged.
            /// </summary>
            public override bool UnloadSample()
            {
                if (null == _autosampler)
                {
                    return false;
                }

                bool res = false;
                bool success = false;

                System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
                _autosampler.UnloadSample((b) =>
                {
                    success = b;
                    mre.Set();
                },
                true);

                res = mre.WaitOne() && success;
                mre.Dispose();

                return (res);
            }

            /// <summary>
            /// Uses the same blocking pattern as UnloadSample, for the reference pan.
            /// </summary>
            public override bool UnloadReference()
            {
                if (null == _autosampler)
                {
                    return false;
                }

                bool res = false;
                bool success = false;

                System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
                _autosampler.UnloadReference((b) =>
                {
                    success = b;
                    mre.Set();
                },
                true);

                res = mre.WaitOne() && success;
                mre.Dispose();

                return (res);
            }

            /// <summary>
            /// Unlike the unload methods, this only assigns LidStatus and returns true at once,
            /// without waiting for the lid to move.
            /// </summary>
            public override bool OpenLid()
            {
                if (null == _autosampler)
                {
                    return false;
                }

                _autosampler.LidStatus = MercuryMoveLidState.Open;

                return true;
            }
        }
        #endregion // MercuryDSCInstrRunProxy nested class

        /// <summary>
        /// Applies REST-supplied pans to reference slot pockets only (sensorPosition 1), matched by pan number.
        /// Does not replace the whole tray or assign sample pocket materials from reference-pan JSON.
        /// </summary>
        private bool TryApplyDscReferencePansFromRestPayload(
            CalroVex.MercuryCommonTestService.ITestService testService,
            List<Dictionary<string, object>> list,
            bool replaceEntireTable,
            out bool trayMutated,
            out string errorCode,
            out string errorMessage)
        {
            // The out values are set first so that every early return leaves them defined.
            trayMutated = false;
            errorCode = null;
            errorMessage = null;

            if (testService?.Tray == null)
            {
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Tray is not available";
                return false;
            }

            // validRefKeys holds the pan numbers of the reference slots. A false return is
            // reported with the same code and message as a missing tray.
            if (!CollectReferencePanNumbers(testService, out var validRefKeys))
            {
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Tray is not available";
                return false;
            }

            // With an empty or null list and replaceEntireTable set, every reference pan is reset
            // to its configured default. Without replaceEntireTable nothing changes, trayMutated
            // stays false, and the call still succeeds.
            if (list == null || list.Count == 0)
            {
                if (replaceEntireTable)
                {
                    foreach (var p in testService.Tray)
                    {
                        if (p != null && p.SensorPosition == MercurySensorLocation.Reference)
                        {
                            ResetReferencePanToConfiguredDefault(p);
                        }
                    }

                    trayMutated = true;
                }
                return true;
            }

            // This validation pass runs before any pan is touched, so a bad entry leaves the tray
            // unchanged. It stops at the first entry with no readable pan number, but it collects
            // every unknown number.
            var missing = false;
            var unknown = new List<int>();
            foreach (var dp in list)
            {
                if (!GetDictPanNumber(dp, out var pnum))
                {
                    missing = true;
                    break;
                }

                if (!validRefKeys.Contains(pnum))
                {
                    unknown.Add(pnum);
                }
            }

            if (missing)
            {
                errorCode = "INVALID_PARAMETER";
                errorMessage =
                    "Each reference pan entry requires panNumber (or trayPosition alias): the Mercury pan number for a reference slot from GET /reference-pans, not the tray list index.";
                return false;
            }

            // Example: entries with pan numbers 7, 3, 7, none of them a reference slot, produce
            // "Unknown reference panNumber(s): 3, 7" because the list is deduplicated and sorted.
            if (unknown.Count > 0)
            {
                errorCode = "INVALID_PARAMETER";
                errorMessage =
                    "Unknown reference panNumber(s): " +
                    string.Join(", ", unknown.Distinct().OrderBy(x => x)) +
                    ". Use pan numbers returned by GET /reference-pans.";
                return false;
            }

            // Every entry already yielded a valid pan number above, so the return value of
            // GetDictPanNumber is ignored here.
            var appliedPanNums = new HashSet<int>();
            foreach (var dp in list)
            {
                GetDictPanNumber(dp, out var pn);
                appliedPanNums.Add(pn);
            }

            // Reference pans not named in the payload are reset, so the reference slots end up
            // matching the payload; named pans are not reset and are updated below. Example: with
            // reference pans 1, 2 and 3 and a payload naming only 2, pans 1 and 3 are reset and
            // pan 2 is updated.
            if (replaceEntireTable)
            {
                foreach (var p in testService.Tray)
                {
                    if (p != null
                        && p.SensorPosition == MercurySensorLocation.Reference
                        && !appliedPanNums.Contains(p.PanNumber))
                    {
                        ResetReferencePanToConfiguredDefault(p);
                    }
                }
            }

            // When this is null, PanType values in the payload are ignored.
            var panTypesForReference = testService.InstrumentService?.PanTypesList;
            foreach (var dp in list)
            {
                GetDictPanNumber(dp, out var panNum);

                // Only the first matching reference pan is updated. If the list names the same pan
                // twice, the entries are applied in order and the later one overwrites the fields
                // it supplies.
                var thermalTrayPan = testService.Tray.FirstOrDefault(
                    p => p != null && p.SensorPosition == MercurySensorLocation.Reference
                                   && p.PanNumber == panNum);
                if (thermalTrayPan == null)
                {
                    continue;
                }

                // The name is compared case-insensitively with each available pan type's
                // ToString(). An empty or unmatched name leaves the pan type as it is and raises
                // no error.
                var refPanType = GetDictString(dp, "PanType");
                if (!string.IsNullOrEmpty(refPanType) && panTypesForReference != null)
                {
                    var match = panTypesForReference.FirstOrDefault(
                        x => string.Equals(x.PanType.ToString(), refPanType, StringComparison.OrdinalIgnoreCase));
                    if (match != null)
                    {
                        thermalTrayPan.PanType = match.PanType;
                    }
                }

                // ReferenceMass is applied with sampleMass: true and PanMass with sampleMass:
                // false; each is applied only when GetDictDouble can read a value for it.
                if (GetDictDouble(dp, "ReferenceMass", out var refMg))
                {
                    TrySetReferencePanMassLogged(thermalTrayPan, sampleMass: true, refMg);
                }

                if (GetDictDouble(dp, "PanMass", out var massMg))
                {
                    TrySetReferencePanMassLogged(thermalTrayPan, sampleMass: false, massMg);
                }
            }

            // Set whenever the payload was applied, even if no entry carried a field that changed
            // anything.
            trayMutated = true;
            return true;
        }

        /// <summary>
        /// A non-multi-sample instrument gets an error in InfoEx but still counts as handled
        /// (true). Commands other than GET_SENSORS and SET_SENSORS return false.
        /// </summary>
        private bool HandleDscSensorsRequest(IRequest request)
        {
            var dscInst = TheMercuryInstrument as IDSCInstrument;
            if (dscInst == null || !dscInst.IsMultiSample)
            {
                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                request.InfoEx["ErrorMessage"] = "Sensor enablement is only available on X3 DSC (multi-sample) instruments";
                return true;
            }

            if (request.Command == "GET_SENSORS")
            {
                return HandleGetSensors(request);
            }

            return request.Command == "SET_SENSORS" && HandleSetSensors(request);
        }

        // ---------------------------------------------------------------------
        // DSC Sensors — GET / SET (wraps existing cortex sensor-enable booleans)
        // ---------------------------------------------------------------------

        private bool HandleGetSensors(IRequest request)
        {
            // These defaults never reach the response: if the delegate sets errorCode the error
            // branch returns first, and otherwise all three are overwritten.
            bool sensorA = true;
            bool sensorB = true;
            bool sensorC = true;
            string errorCode = null;

            // The cortex is read inside the UI delegate; the captured locals are read after
            // InvokeForUI returns.
            App.InvokeForUI(() =>
            {
                var multiSampleCortex = TheMercuryInstrument?.Cortex as DSCMultiSampleCortexNode;
                if (multiSampleCortex == null)
                {
                    errorCode = "FEATURE_NOT_SUPPORTED";
                    return;
                }

                sensorA = multiSampleCortex.UseSampleA;
                sensorB = multiSampleCortex.UseSampleB;
                sensorC = multiSampleCortex.UseSampleC;
            });

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = "Multi-sample cortex is not available";
                return true;
            }

            request.InfoEx["UseSensorA"] = sensorA;
            request.InfoEx["UseSensorB"] = sensorB;
            request.InfoEx["UseSensorC"] = sensorC;
            return true;
        }

        /// <summary>
        /// Each UseSensor key is optional, so a client can change a single sensor and the others
        /// keep their current values.
        /// </summary>
        private bool HandleSetSensors(IRequest request)
        {
            bool sensorA = true;
            bool sensorB = true;
            bool sensorC = true;
            string errorCode = null;
            string errorMessage = null;

            App.InvokeForUI(() =>
            {
                var multiSampleCortex = TheMercuryInstrument?.Cortex as DSCMultiSampleCortexNode;
                if (multiSampleCortex == null)
                {
                    errorCode = "FEATURE_NOT_SUPPORTED";
                    errorMessage = "Multi-sample cortex is not available";
                    return;
                }

                bool curA = multiSampleCortex.UseSampleA;
                bool curB = multiSampleCortex.UseSampleB;
                bool curC = multiSampleCortex.UseSampleC;

                // Convert.ToBoolean accepts bool values and the strings "True"/"False" in any
                // case. Other strings throw FormatException.
                bool newA = request.InfoEx.TryGetValue("UseSensorA", out var vA) ? Convert.ToBoolean(vA) : curA;
                bool newB = request.InfoEx.TryGetValue("UseSensorB", out var vB) ? Convert.ToBoolean(vB) : curB;
                bool newC = request.InfoEx.TryGetValue("UseSensorC", out var vC) ? Convert.ToBoolean(vC) : curC;

                // Checked before any write. Example: asking to turn A off while B and C are
                // already off is rejected, and no sensor changes.
                if (!newA && !newB && !newC)
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "At least one sensor must remain enabled";
                    return;
                }

                // First enable any sensor the client wants turned on that's currently off.
                if (!curA && newA) multiSampleCortex.UseSampleA = true;
                // Enabling before disabling means that switching from only A on to only B on
                // passes through A and B on, and never through none on.
                if (!multiSampleCortex.UseSampleB && newB) multiSampleCortex.UseSampleB = true;
                if (!multiSampleCortex.UseSampleC && newC) multiSampleCortex.UseSampleC = true;

                // Now disable any sensor the client wants turned off that's currently on.
                if (!newA && multiSampleCortex.UseSampleA) multiSampleCortex.UseSampleA = false;
                if (!newB && multiSampleCortex.UseSampleB) multiSampleCortex.UseSampleB = false;
                if (!newC && multiSampleCortex.UseSampleC) multiSampleCortex.UseSampleC = false;

                // Read back from the cortex after the writes rather than copied from the request,
                // so the check below and the response show what the cortex actually kept.
                sensorA = multiSampleCortex.UseSampleA;
                sensorB = multiSampleCortex.UseSampleB;
                sensorC = multiSampleCortex.UseSampleC;

                // Instrument/UI can ignore changes if busy; do not report success with stale state.
                if (sensorA != newA || sensorB != newB || sensorC != newC)
                {
                    // Writes that did take effect are not undone. The response then carries only
                    // the error, not the sensor flags.
                    errorCode = "OPERATION_IN_PROGRESS";
                    errorMessage = "The instrument did not accept one or more sensor changes (e.g. busy or firmware rejected the command).";
                }
            });

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    request.InfoEx["ErrorMessage"] = errorMessage;
                }
                return true;
            }

            request.InfoEx["UseSensorA"] = sensorA;
            request.InfoEx["UseSensorB"] = sensorB;
            request.InfoEx["UseSensorC"] = sensorC;
            return true;
        }

        #region DSC PCA node + helpers

        /// <summary>
        /// Returns null when the instrument is not a DSCInstrument, when it has no node with the
        /// PCA role, or when the first such node is not an IDscPcaNode.
        /// </summary>
        private IDscPcaNode TryGetPcaNode()
        {
            if (!(TheMercuryInstrument is DSCInstrument dscInstrument))
            {
                return null;
            }

            return dscInstrument.Nodes.ToList()
                .Find(n => n.Role == MercuryNodeRole.PCA) as IDscPcaNode;
        }

        /// <summary>
        /// Any other command returns false, meaning the request was not handled here.
        /// </summary>
        private bool HandleDscPcaRequest(IRequest request)
        {
            switch (request.Command)
            {
                case "GET_PCA_STATUS":
                    return HandleGetPcaStatus(request);

                case "SET_PCA_SHUTTER":
                    return HandleSetPcaShutter(request);

                case "GET_PCA_SETTINGS":
                    return HandleGetPcaSettings(request);

                case "UPDATE_PCA_SETTINGS":
                    return HandleUpdatePcaSettings(request);

                default:
                    return false;
            }
        }

        /// <summary>
        /// With no PCA node every flag is reported false. IsPcaEnableInProgress is still taken from
        /// the async-enable flag, which the enable flow sets and clears on the UI thread.
        /// </summary>
        private bool HandleGetPcaStatus(IRequest request)
        {
            bool isEnabled = false;
            bool isOnline = false;
            bool isShutterOpen = false;
            bool isReady = false;
            bool isPcaEnableInProgress = false;

            App.InvokeForUI(() =>
            {
                isPcaEnableInProgress = _pcaEnableAsyncInProgress;
                var pca = TryGetPcaNode();
                if (pca == null)
                {
                    return;
                }

                isEnabled = pca.IsEnabled;
                isOnline = pca.IsOnline;
                isReady = pca.IsReadyForExperiment;

                if (pca.UseThirdPartyPCA)
                {
                    // Third-party mode: shutter is relayed through Event 2 on the cortex.
                    IMercuryCortex cortex = TheMercuryInstrument?.Cortex;
                    isShutterOpen = cortex != null && cortex.Event2On;
                }
                else
                {
                    isShutterOpen = pca.IsShutterOpen;
                }
            });

            request.InfoEx["IsEnabled"] = isEnabled;
            request.InfoEx["IsOnline"] = isOnline;
            request.InfoEx["IsShutterOpen"] = isShutterOpen;
            request.InfoEx["IsReadyForExperiment"] = isReady;
            request.InfoEx["IsPcaEnableInProgress"] = isPcaEnableInProgress;
            return true;
        }

        /// <summary>
        /// ShutterOpen is converted before the UI call, so a value that cannot be converted throws
        /// before anything changes.
        /// </summary>
        private bool HandleSetPcaShutter(IRequest request)
        {
            if (!request.InfoEx.TryGetValue("ShutterOpen", out object osh))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "ShutterOpen is required";
                return true;
            }

            bool wantOpen = Convert.ToBoolean(osh);

            string errorCode = null;
            string errorMessage = null;

            App.InvokeForUI(() =>
            {
                var pca = TryGetPcaNode();
                if (pca == null)
                {
                    errorCode = "PCA_NOT_AVAILABLE";
                    errorMessage = "PCA is not available on this instrument";
                    return;
                }

                // The shutter is only driven when the node reports both enabled and online.
                if (!pca.IsEnabled || !pca.IsOnline)
                {
                    errorCode = "PCA_NOT_AVAILABLE";
                    errorMessage = "PCA is not enabled or not online";
                    return;
                }

                if (pca.UseThirdPartyPCA)
                {
                    // Third-party PCA: the shutter follows Cortex Event 2.
                    IMercuryCortex tpCortex = TheMercuryInstrument?.Cortex;
                    if (tpCortex == null || !tpCortex.IsOnline)
                    {
                        errorCode = "PCA_NOT_AVAILABLE";
                        errorMessage = "Cortex is not available for third-party PCA shutter control";
                        return;
                    }

                    // Event 2 is not changed while the cortex reports the instrument busy.
                    if (tpCortex.InstrumentIsBusy)
                    {
                        errorCode = "INSTRUMENT_BUSY";
                        errorMessage = "Instrument is busy; cannot change third-party PCA shutter";
                        return;
                    }

                    // Idempotent: assign explicit Event 2 from requested open/close (OPEN -> true, CLOSE -> false).
                    tpCortex.Event2On = wantOpen;
                    return;
                }

                // Native shutter: if already at desired state, no-op success.
                if (pca.IsShutterOpen == wantOpen)
                {
                    return;
                }

                // The action carries the wanted state. Because of the equality check above, it is
                // only sent when a change is needed.
                DSCCmdPCASetToggleShutterAction action = new DSCCmdPCASetToggleShutterAction { ShutterOpen = wantOpen };
                var cmd = TheMercuryInstrument?.SendCommand(action, null);
                // A null cmd covers a missing instrument as well as a command that returned
                // nothing.
                if (cmd == null || cmd.Result != MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    errorCode = "PCA_SHUTTER_FAILED";
                    errorMessage = "Firmware did not accept the PCA shutter command";
                }
            });

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = errorMessage;
            }

            // Always returns true; failures are reported only through ErrorCode and ErrorMessage.
            return true;
        }

        /// <summary>
        /// With no PCA node both values are false and no error is added. This also supplies the
        /// final response of HandleUpdatePcaSettings.
        /// </summary>
        private bool HandleGetPcaSettings(IRequest request)
        {
            bool enabled = false;
            bool useThird = false;

            App.InvokeForUI(() =>
            {
                var pca = TryGetPcaNode();
                if (pca == null)
                {
                    return;
                }

                enabled = pca.IsEnabled;
                useThird = pca.UseThirdPartyPCA;
            });

            request.InfoEx["Enabled"] = enabled;
            request.InfoEx["UseThirdParty"] = useThird;
            return true;
        }

        /// <summary>Unsubscribe lid watcher only — async enable flow may still be opening the lid.</summary>
        private void DetachPcaEnableLidHandlerOnly(MercuryAutoSamplerNode asNode)
        {
            // The fields are cleared even when the handler could not be removed. With
            // _pcaEnableAwaitingLidOpen false, such a handler returns at its first check.
            if (_pcaEnableLidPropertyChangedHandler != null && asNode != null)
            {
                asNode.PropertyChanged -= _pcaEnableLidPropertyChangedHandler;
            }

            _pcaEnableLidPropertyChangedHandler = null;
            _pcaEnableAwaitingLidOpen = false;
        }

        /// <summary>Clear async PCA enable state (including handler).</summary>
        private void EndPcaEnableAsyncFully(MercuryAutoSamplerNode asNode)
        {
            // Detaching happens before the in-progress flag drops, so a status read never sees the
            // flow finished while the watcher is still armed.
            DetachPcaEnableLidHandlerOnly(asNode);
            _pcaEnableAsyncInProgress = false;
        }

        /// <summary>Helpers below are invoked only from HandleUpdatePcaSettings on the UI thread.</summary>
        private void SubscribePcaEnableLidWatcher(
            MercuryAutoSamplerNode asNode,
            IMercuryInstrument instrument,
            IDscPcaNode pca,
            IDSCAutoSampler idAs)
        {
            // Detaching any earlier handler first keeps at most one watcher attached through this
            // field.
            DetachPcaEnableLidHandlerOnly(asNode);

            // The flag is raised before the handler is attached, so the first LidStatus change
            // already passes the check.
            _pcaEnableAwaitingLidOpen = true;
            _pcaEnableLidPropertyChangedHandler = (_, e) =>
            {
                // Ignores other property changes, and any lid change that arrives after the flow
                // has ended.
                if (!string.Equals(e.PropertyName, "LidStatus", StringComparison.Ordinal)
                    || !_pcaEnableAwaitingLidOpen)
                {
                    return;
                }

                if (idAs.LidStatus != MercuryMoveLidState.Open)
                {
                    return;
                }

                // The flag is cleared before acting, so a repeated LidStatus notification does
                // nothing. The finally block ends the async state even if disabling the
                // autosampler throws.
                _pcaEnableAwaitingLidOpen = false;
                try
                {
                    // Passes false to turn the autosampler off. If that fails, the PCA enable is
                    // rolled back.
                    if (!TrySetAutosamplerEnabledOnInstrument(instrument, false))
                    {
                        pca.IsEnabled = false;
                    }
                }
                finally
                {
                    EndPcaEnableAsyncFully(asNode);
                }
            };
            asNode.PropertyChanged += _pcaEnableLidPropertyChangedHandler;
        }

        /// <summary>
        /// Queued through BeginInvokeForUI after the watcher is in place. It sends the open-lid
        /// command and rolls back the PCA on failure or on any exception. If the lid already reads
        /// Open when the command returns, it finishes the flow itself; otherwise the watcher
        /// finishes it when LidStatus changes.
        /// </summary>
        private void CompletePcaEnableOpenLidCommand(
            MercuryAutoSamplerNode asNode,
            IMercuryInstrument instrument,
            IDscPcaNode pca,
            IDSCAutoSampler idAs)
        {
            try
            {
                var action = new MercuryCmdASMoveLidAction { MoveLid = MercuryMoveLidState.Open };
                var cmd = instrument?.SendCommand(action, null);

                if (cmd == null || cmd.Result != MercuryDeviceSupport.InstrumentCommandResult.Success)
                {
                    pca.IsEnabled = false;
                    EndPcaEnableAsyncFully(asNode);
                    return;
                }

                if (idAs.LidStatus == MercuryMoveLidState.Open)
                {
                    if (!TrySetAutosamplerEnabledOnInstrument(instrument, false))
                    {
                        pca.IsEnabled = false;
                    }

                    EndPcaEnableAsyncFully(asNode);
                }
            }
            catch (Exception)
            {
                pca.IsEnabled = false;
                EndPcaEnableAsyncFully(asNode);
            }
        }

        /// <summary>
        /// Enabled and UseThirdParty are both optional. UseThirdParty is applied first, and it
        /// stays applied whatever happens to the enable change. On success the reply is the current
        /// settings, plus PcaEnableAsync when the lid flow was started.
        /// </summary>
        private bool HandleUpdatePcaSettings(IRequest request)
        {
            bool? wantEnabled = null;
            string errorCode = null;
            string errorMessage = null;

            if (request.InfoEx != null && request.InfoEx.TryGetValue("Enabled", out object o))
            {
                wantEnabled = Convert.ToBoolean(o);
            }

            bool pcaEnableAsyncAccepted = false;

            App.InvokeForUI(() =>
            {
                var pca = TryGetPcaNode();
                if (pca == null)
                {
                    errorCode = "FEATURE_NOT_SUPPORTED";
                    errorMessage = "PCA is not available on this instrument";
                    return;
                }

                if (request.InfoEx != null && request.InfoEx.TryGetValue("UseThirdParty", out object ou))
                {
                    pca.UseThirdPartyPCA = Convert.ToBoolean(ou);
                }

                // A request without Enabled only updates the third-party flag.
                if (!wantEnabled.HasValue)
                {
                    return;
                }

                var instrument = TheMercuryInstrument;

                if (wantEnabled.Value)
                {
                    // A second enable request is rejected while the lid flow from an earlier one
                    // is still pending.
                    if (_pcaEnableAsyncInProgress)
                    {
                        errorCode = "PCA_ENABLE_IN_PROGRESS";
                        errorMessage = "PCA enable is already in progress; poll GET pca/status until isPcaEnableInProgress is false";
                        return;
                    }

                    // Read back after the write to detect an instrument that refused the enable.
                    pca.IsEnabled = true;
                    if (!pca.IsEnabled)
                    {
                        errorCode = "PCA_ENABLE_FAILED";
                        errorMessage = "Instrument did not accept PCA enable";
                        return;
                    }

                    var asNode = instrument?.AutoSampler as MercuryAutoSamplerNode;
                    var idAs = instrument?.AutoSampler as IDSCAutoSampler;

                    // The autosampler is changed only when it is online, enabled and of the DSC
                    // type. Otherwise the PCA enable stands and the autosampler is left alone.
                    if (asNode != null && asNode.IsOnline && asNode.IsEnabled && idAs != null)
                    {
                        // Closed lid: mark the flow in progress, arm the watcher, then queue the
                        // open-lid command. The reply goes out before the lid has moved.
                        if (idAs.LidStatus == MercuryMoveLidState.Close)
                        {
                            _pcaEnableAsyncInProgress = true;
                            SubscribePcaEnableLidWatcher(asNode, instrument, pca, idAs);
                            pcaEnableAsyncAccepted = true;
                            App.BeginInvokeForUI(() => CompletePcaEnableOpenLidCommand(asNode, instrument, pca, idAs));
                            return;
                        }

                        // Lid not closed: the autosampler is disabled at once, and the PCA enable
                        // is reverted if that fails.
                        if (!TrySetAutosamplerEnabledOnInstrument(instrument, false))
                        {
                            pca.IsEnabled = false;
                            errorCode = "PCA_ENABLE_FAILED";
                            errorMessage = "Could not disable autosampler; PCA enable was reverted";
                        }
                    }
                }
                else
                {
                    // Disabling cancels a pending async enable first, so a later lid-open cannot
                    // turn the autosampler off after the PCA has been disabled.
                    var asNode = instrument?.AutoSampler as MercuryAutoSamplerNode;
                    EndPcaEnableAsyncFully(asNode);
                    pca.IsEnabled = false;
                    // The autosampler is re-enabled only when it is online. If that fails, the PCA
                    // stays disabled and the error is returned.
                    if (asNode != null && asNode.IsOnline && !TrySetAutosamplerEnabledOnInstrument(instrument, true))
                    {
                        errorCode = "OPERATION_IN_PROGRESS";
                        errorMessage = "Could not enable autosampler after disabling PCA";
                    }
                }
            });

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = errorMessage;
                return true;
            }

            // Tells the client that the enable is still in progress; IsPcaEnableInProgress in the
            // status reply shows when it has finished.
            if (pcaEnableAsyncAccepted)
            {
                request.InfoEx["PcaEnableAsync"] = true;
            }

            // Report the resulting settings.
            return HandleGetPcaSettings(request);
        }

        #endregion
    }
}
