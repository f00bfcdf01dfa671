/*
 * Answers request-center commands for an SDT thermal instrument: status, sampling mode, instrument
 * errors, gas delivery and the experiment queue. Each handler first checks request.Command and
 * returns false for a command it does not own. It returns true once it has answered, even when the
 * answer is an error. Errors go into request.InfoEx as ErrorCode and sometimes ErrorMessage; they
 * are not thrown. Instrument and test-service state is read and changed inside
 * MainApp.App.InvokeForUI lambdas. Values those lambdas compute are held in captured locals and
 * copied into InfoEx after InvokeForUI returns, so the code relies on the lambda having run by
 * then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using RequestCenter;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;
using CalroVex.Utils;
using Unity;

namespace CalroVex.InstrumentTriosMercurySDT
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Xml.Serialization;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.Mercury.General;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.Thermal.Mercury.MercuryCommonContainer;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.InstrumentMercurySdt.Nodes;
    using CalroVex.InstrumentMercury;

    public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Answers GET_STATUS with the shared thermal status fields plus the SDT sampling mode. The
        /// autosampler is reported busy when it is in motion or when its rest park-arm status
        /// reports the top flag.
        /// </summary>
        private bool HandleSdtStatusRequest(IRequest request)
        {
            if (request.Command != "GET_STATUS") return false;
            MainApp.App.InvokeForUI(() =>
            {
                var instr = TheMercuryInstrument;
                var cx = instr?.Cortex;
                // False when there is no instrument or no autosampler, so a missing autosampler is
                // reported as idle.
                var asBusy = instr?.AutoSampler != null && instr.AutoSampler.IsInMotion;
                // Only an SDTASNode can report park-arm status. The first out value is discarded,
                // and the second is ORed in, so it can only turn busy on, never off.
                if (instr?.AutoSampler is SDTASNode sdtAs && sdtAs.TryGetRestParkArmStatus(out _, out var parkTop))
                    asBusy |= parkTop;
                // With no instrument, null is passed for both the cortex and the PCU, and the
                // populator decides what that means.
                MercuryThermalRestStatus.PopulateInfoEx(request.InfoEx, cx, asBusy, instr?.PCU, includeCurrentWeight: true);
                // SampleMode is added only for an SDTCortexNode; for any other cortex the key is
                // left out. The test is on the concrete node, whereas the sample-mode handler
                // tests the ISDTCortex interface.
                if (instr?.Cortex is SDTCortexNode sdtCx)
                    request.InfoEx["SampleMode"] = sdtCx.SamplingMode == SampleModeEnum.dualSample ? "Dual" : "Single";
            });
            return true;
        }

        /// <summary>
        /// Handles GET_SAMPLE_MODE and SET_SAMPLE_MODE and returns false for every other command.
        /// </summary>
        private bool HandleSdtSampleModeRequest(IRequest request)
        {
            switch (request.Command)
            {
                case "GET_SAMPLE_MODE":
                    {
                        MainApp.App.InvokeForUI(() =>
                        {
                            // A null instrument or a cortex without ISDTCortex gives
                            // FEATURE_NOT_SUPPORTED, and no SampleMode key is written.
                            if (!(TheMercuryInstrument?.Cortex is ISDTCortex sdt))
                            {
                                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                                request.InfoEx["ErrorMessage"] = "SDT sampling mode is not available on this instrument.";
                                return;
                            }
                            // dualSample maps to "Dual", and every other enum value maps to
                            // "Single".
                            request.InfoEx["SampleMode"] = sdt.SamplingMode == SampleModeEnum.dualSample ? "Dual" : "Single";
                        });
                        return true;
                    }
                case "SET_SAMPLE_MODE":
                    {
                        // These three locals are written inside the UI lambda and read after it,
                        // to turn a failure into InfoEx entries.
                        SampleModeEnum? want = null;
                        string errCode = null, errMsg = null;
                        // A missing key and a null value are rejected the same way, before the UI
                        // thread is touched.
                        if (!request.InfoEx.TryGetValue("RequestSampleMode", out var sm) || sm == null)
                        {
                            request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                            request.InfoEx["ErrorMessage"] = "Body must include sampleMode (Single or Dual).";
                            return true;
                        }
                        // The value is trimmed and compared without regard to case, so " dual "
                        // becomes "dual" and selects dualSample. A non-string value goes through
                        // ToString: a boxed 2 becomes "2", matches nothing and is rejected.
                        var mode = sm.ToString()?.Trim();
                        if (string.Equals(mode, "Single", StringComparison.OrdinalIgnoreCase) || string.Equals(mode, "singleSample", StringComparison.OrdinalIgnoreCase))
                            want = SampleModeEnum.singleSample;
                        else if (string.Equals(mode, "Dual", StringComparison.OrdinalIgnoreCase) || string.Equals(mode, "dualSample", StringComparison.OrdinalIgnoreCase))
                            want = SampleModeEnum.dualSample;
                        if (want == null)
                        {
                            request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                            request.InfoEx["ErrorMessage"] = "sampleMode must be Single or Dual (singleSample and dualSample are accepted aliases).";
                            return true;
                        }
                        // The busy check comes first. A null cortex skips it and falls through to
                        // FEATURE_NOT_SUPPORTED.
                        MainApp.App.InvokeForUI(() =>
                        {
                            var cortex = TheMercuryInstrument?.Cortex;
                            if (cortex != null && cortex.InstrumentIsBusy)
                            {
                                errCode = "INSTRUMENT_BUSY";
                                errMsg = "Instrument is busy; cannot change sampling mode.";
                                return;
                            }
                            if (!(cortex is ISDTCortex s)) { errCode = "FEATURE_NOT_SUPPORTED"; errMsg = "SDT sampling mode is not available on this instrument."; return; }
                            // The setter is read back at once. When the property does not hold the
                            // requested value afterwards, the change is reported as
                            // OPERATION_IN_PROGRESS and SampleMode is not written.
                            s.SamplingMode = want.Value;
                            if (s.SamplingMode != want.Value) { errCode = "OPERATION_IN_PROGRESS"; errMsg = "The instrument did not accept the sampling mode change (e.g. firmware rejected the command)."; return; }
                            // The reported mode is the value read back from the property, not the
                            // parsed request value.
                            request.InfoEx["SampleMode"] = s.SamplingMode == SampleModeEnum.dualSample ? "Dual" : "Single";
                        });
                        // The error pair is copied only after the UI call, so a failed request
                        // carries ErrorCode and ErrorMessage and no SampleMode.
                        if (errCode != null) { request.InfoEx["ErrorCode"] = errCode; request.InfoEx["ErrorMessage"] = errMsg; }
                        return true;
                    }
                default: return false;
            }
        }

        /// <summary>
        /// Answers GET_INSTRUMENT_ERRORS. It creates InfoEx when it is null, then lets the
        /// collector fill it on the UI thread.
        /// </summary>
        private bool HandleSdtErrorsRequest(IRequest request)
        {
            if (request.Command != "GET_INSTRUMENT_ERRORS") return false;
            if (request.InfoEx == null) request.InfoEx = new Dictionary<string, object>();
            MainApp.App.InvokeForUI(() => MercuryRestInstrumentErrorsCollector.PopulateInfoEx(TheMercuryInstrument, request.InfoEx));
            return true;
        }

        /// <summary>
        /// Handles GET_GAS_STATUS, SELECT_GAS and SET_GAS_FLOW_RATE directly, without InvokeForUI.
        /// The GDM check runs before the command is examined, so with no gas delivery module the
        /// request is answered with FEATURE_NOT_SUPPORTED and true, whatever its command.
        /// </summary>
        private bool HandleSdtGasRequest(IRequest request)
        {
            var gdm = TheMercuryInstrument?.GDM;
            if (gdm == null)
            {
                request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
                request.InfoEx["ErrorMessage"] = "Gas delivery module not available";
                return true;
            }

            switch (request.Command)
            {
                case "GET_GAS_STATUS":
                    // Gas types are reported by their enum names.
                    request.InfoEx["Gas1Type"] = gdm.Gas1Type.ToString();
                    request.InfoEx["Gas2Type"] = gdm.Gas2Type.ToString();
                    // The flow-rate reading is stored as a double.
                    request.InfoEx["FlowRateMlPerMin"] = (double)gdm.SampleFlowRateReading;
                    // Describes which input is active, built from the GDM's sample-gas input
                    // state.
                    request.InfoEx["ActiveGas"] = FormatSdtActivePurgeGasLabel(gdm);
                    break;
                case "SELECT_GAS":
                    // Validation errors are written into InfoEx by the helper. The case still
                    // breaks and returns true.
                    ApplySdtRestSelectGasToBalanceGdm(request, gdm);
                    break;
                case "SET_GAS_FLOW_RATE":
                    // A missing key is rejected here. A present key goes on to numeric conversion.
                    if (!request.InfoEx.TryGetValue("FlowRateMlPerMin", out var fr))
                    {
                        request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                        request.InfoEx["ErrorMessage"] = "flowRateMlPerMin is required";
                        break;
                    }
                    // Convert.ToSingle accepts numeric values and numeric strings. A value it
                    // cannot convert produces an INVALID_PARAMETER answer.
                    float frValue;
                    try
                    {
                        frValue = Convert.ToSingle(fr);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                    {
                        request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                        request.InfoEx["ErrorMessage"] = "flowRateMlPerMin must be a number";
                        break;
                    }
                    // Reached only after a successful conversion. For example, "50" or 50 sets
                    // 50f. No range check is made in this method.
                    gdm.SampleFlowRateSetting = frValue;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the ActiveGas label. SampleGas1 gives "Gas 1: " plus the Gas1Type enum name,
        /// SampleGas2 gives the same for gas 2, and Auxiliary gives "Auxiliary". Any other state
        /// gives "Unknown".
        /// </summary>
        private static string FormatSdtActivePurgeGasLabel(IMercuryGDM gdm)
        {
            switch (gdm.SampleGasInputState)
            {
                case MercurySampleGasInputState.SampleGas1:
                    return "Gas 1: " + gdm.Gas1Type;
                case MercurySampleGasInputState.SampleGas2:
                    return "Gas 2: " + gdm.Gas2Type;
                case MercurySampleGasInputState.Auxiliary:
                    return "Auxiliary";
                default:
                    return "Unknown";
            }
        }

        /// <summary><c>gas</c> only—<c>Gas1</c> / <c>Gas2</c> (or <c>1</c> / <c>2</c>). Maps to BALANCE <c>SampleGas1</c> / <c>SampleGas2</c> via <see cref="IMercuryGDM.SampleGasInputState"/>.</summary>
        private static void ApplySdtRestSelectGasToBalanceGdm(IRequest request, IMercuryGDM gdm)
        {
            // The value must be a string. A boxed number such as 1 fails the pattern test and gets
            // the "gas is required" message, even though the string "1" would be accepted.
            if (!request.InfoEx.TryGetValue("Gas", out var gasObj) ||
                !(gasObj is string gasRaw) ||
                string.IsNullOrWhiteSpace(gasRaw))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "gas is required (Gas1 or Gas2)";
                return;
            }

            // Trimmed and compared without regard to case, so " gas2 " selects SampleGas2.
            var gas = gasRaw.Trim();
            MercurySampleGasInputState? want = null;
            if (gas.Equals("Gas1", StringComparison.OrdinalIgnoreCase)
                || gas.Equals("1", StringComparison.OrdinalIgnoreCase))
                want = MercurySampleGasInputState.SampleGas1;
            else if (gas.Equals("Gas2", StringComparison.OrdinalIgnoreCase)
                     || gas.Equals("2", StringComparison.OrdinalIgnoreCase))
                want = MercurySampleGasInputState.SampleGas2;

            if (want == null)
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "Unknown gas index: " + gas + ". Use Gas1 or Gas2.";
                return;
            }

            // Only the two sample-gas inputs can be chosen here. Auxiliary cannot be selected
            // through this request.
            gdm.SampleGasInputState = want.Value;
        }

        /// <summary>
        /// Routes queue commands to their handlers. With no test service it returns false for every
        /// command, including the queue form of GET_STATUS. LOAD_SEQUENCE and ADD_FROM_SEQUENCE
        /// share one handler.
        /// </summary>
        private bool HandleSdtQueueRequest(IRequest request)
        {
            var testService = TheTestService;
            if (testService == null)
                return false;

            // May be null. It is passed only to the queue status handler.
            var executionService = TheExecutionService;

            switch (request.Command)
            {
                case "LIST_EXPERIMENTS":
                    return HandleSdtListExperiments(request, testService);
                case "ADD_EXPERIMENT":
                    return HandleSdtAddExperiment(request, testService);
                case "MOVE_EXPERIMENT":
                    return HandleSdtMoveExperiment(request, testService);
                case "INSERT_EXPERIMENT":
                    return HandleSdtInsertExperiment(request, testService);
                case "REMOVE_EXPERIMENT":
                    return HandleSdtRemoveExperiment(request, testService);
                case "GET_STATUS":
                    return HandleSdtGetQueueStatus(request, testService, executionService);
                case "LOAD_SEQUENCE":
                case "ADD_FROM_SEQUENCE":
                    return HandleSdtLoadSequence(request, testService);
                case "VALIDATE_QUEUE":
                    return HandleSdtValidateQueue(request, testService);
                case "VALIDATE_EXPERIMENT_DEFINITION":
                    return HandleSdtValidateExperimentDefinition(request, testService);
                case "VALIDATE_QUEUED_EXPERIMENT":
                    return HandleSdtValidateQueuedExperiment(request, testService);
                case "GET_EXPERIMENT_DETAILS":
                    return HandleSdtGetExperimentDetails(request, testService);
                case "ADD_NEW_EXPERIMENTS":
                    return HandleSdtAddNewExperiments(request, testService);
                case "MODIFY_EXPERIMENT":
                    return HandleSdtModifyExperiment(request, testService);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Used so the parsing helpers can write ErrorCode without a null check on InfoEx.
        /// </summary>
        private static void EnsureSdtInfoEx(IRequest request)
        {
            if (request.InfoEx == null)
                request.InfoEx = new Dictionary<string, object>();
        }

        /// <summary>
        /// Needs InfoEx["ExperimentId"] to be a non-empty string that parses as a Guid. A Guid
        /// object, a number or a malformed string all fail. On failure it sets ErrorCode
        /// INVALID_PARAMETER with no message, and callers then return true at once.
        /// </summary>
        private static bool TryParseSdtExperimentId(IRequest request, out Guid experimentId)
        {
            experimentId = default;
            EnsureSdtInfoEx(request);
            if (!request.InfoEx.TryGetValue("ExperimentId", out var val) || !(val is string s) || string.IsNullOrEmpty(s) || !Guid.TryParse(s, out experimentId))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts an int as it is, and a long only when it fits in int. Anything else is parsed
        /// from ToString. For example, "3" gives 3, 2.5 gives the default because "2.5" is not an
        /// integer, and 5000000000L also gives the default because it is out of range and does not
        /// parse.
        /// </summary>
        private static int TryParseSdtInt(object value, int defaultValue)
        {
            if (value == null) return defaultValue;
            if (value is int i) return i;
            if (value is long l && l >= int.MinValue && l <= int.MaxValue) return (int)l;
            return int.TryParse(value.ToString(), out var p) ? p : defaultValue;
        }

        /// <summary>
        /// Accepts a path only when its full form lies under the application base directory or the
        /// user's Personal folder, compared without regard to case. A separator is appended to each
        /// root so that a root ending in "Data" does not also match a sibling "DataX". Any
        /// exception while resolving, such as invalid characters, yields false.
        /// </summary>
        private static bool IsPathSafeForSdtSequenceLoad(string path, out string resolvedPath)
        {
            resolvedPath = null;
            try
            {
                var fullPath = Path.GetFullPath(path);
                var baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                var userProfile = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) baseDir += Path.DirectorySeparatorChar;
                if (!userProfile.EndsWith(Path.DirectorySeparatorChar.ToString())) userProfile += Path.DirectorySeparatorChar;
                if (fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) ||
                    fullPath.StartsWith(userProfile, StringComparison.OrdinalIgnoreCase))
                {
                    resolvedPath = fullPath;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Lists the design queue when QueueType is "design", and the experiments left to run for
        /// any other value or when it is absent. QueueType is read from request.Info, not InfoEx.
        /// Positions are reported 1-based, while the move and insert handlers take 0-based indexes
        /// into the same filtered list.
        /// </summary>
        private bool HandleSdtListExperiments(IRequest request, ITestService testService)
        {
            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt) ? qt : "running";
            var filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? CalroVex.MercuryCommonTestService.Model.Enums.FilterType.PlannedExperiment
                : CalroVex.MercuryCommonTestService.Model.Enums.FilterType.ExperimentsLeftToRun;

            List<Dictionary<string, object>> experiments = null;
            bool isRunning = false;
            int currentExperimentIndex = -1;

            MainApp.App.InvokeForUI(() =>
            {
                var list = testService.GetListFilteredTests(filterType);
                experiments = new List<Dictionary<string, object>>();
                for (int i = 0; i < list.Count; i++)
                {
                    var t = list[i];
                    // Keys are case-insensitive, so clients may look up fields with any casing.
                    var exp = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["ExperimentId"] = t.RestExperimentId.ToString(),
                        ["Position"] = i + 1,
                        ["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(t.Status),
                        ["SampleName"] = t.SampleName ?? string.Empty,
                    };
                    if (!string.IsNullOrWhiteSpace(t.ProcedureName))
                        exp["Name"] = t.ProcedureName;
                    // SampleBName appears only when the test's own cortex is an SDT node in
                    // dual-sample mode and the name is not empty.
                    if (t is SdtTest sdtTest)
                    {
                        var sdtCortex = sdtTest.InstrumentService?.Cortex as SDTCortexNode;
                        if (sdtCortex != null && sdtCortex.SamplingMode == SampleModeEnum.dualSample &&
                            !string.IsNullOrEmpty(sdtTest.SampleBName))
                        {
                            exp["SampleBName"] = sdtTest.SampleBName;
                        }
                    }
                    // A pan number of zero is treated as unset and left out, for both sample and
                    // reference pans.
                    if (t.SamplePanNumber != 0)
                        exp["SamplePanNumber"] = t.SamplePanNumber;
                    if (t is ISdtTest st && st.ReferencePanNumber != 0)
                        exp["ReferencePanNumber"] = st.ReferencePanNumber;

                    experiments.Add(exp);
                }
                // IsRunning comes from the execution service and does not depend on the filtered
                // list. CurrentExperimentIndex is the 0-based index of the first TestInProgress in
                // that list, or -1 when there is none, as in a design list without a running test.
                isRunning = TheExecutionService?.CurrentTest != null;
                var running = list.FirstOrDefault(t => t.Status == MercuryTestStatus.TestInProgress);
                currentExperimentIndex = running != null ? list.IndexOf(running) : -1;
            });

            // Falls back to an empty list if the UI lambda did not assign one.
            request.InfoEx["Experiments"] = experiments ?? new List<Dictionary<string, object>>();
            request.InfoEx["IsRunning"] = isRunning;
            request.InfoEx["CurrentExperimentIndex"] = currentExperimentIndex;
            return true;
        }

        /// <summary>
        /// Clones an existing test and inserts the clone into the design queue (status Idle) or the
        /// running queue (ReadyToStart). Position is 0-based within that filtered view, and a
        /// missing or unparsable position defaults to -1, which means append.
        /// </summary>
        private bool HandleSdtAddExperiment(IRequest request, ITestService testService)
        {
            if (!TryParseSdtExperimentId(request, out Guid experimentId))
                return true;
            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt) ? qt : "running";
            request.InfoEx.TryGetValue("Position", out var posObj);
            int position = TryParseSdtInt(posObj, -1);
            var targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Idle : MercuryTestStatus.ReadyToStart;
            var filterType = targetStatus == MercuryTestStatus.Idle
                ? CalroVex.MercuryCommonTestService.Model.Enums.FilterType.PlannedExperiment
                : CalroVex.MercuryCommonTestService.Model.Enums.FilterType.ExperimentsLeftToRun;
            var addedIds = new List<string>();
            string errorCode = null;
            string errorMessage = null;
            MainApp.App.InvokeForUI(() =>
            {
                // Position 0 is the first slot of the running queue. It is refused while any test
                // is in progress.
                if (position == 0 && targetStatus != MercuryTestStatus.Idle)
                {
                    bool hasRunningTest = testService.Tests.Any(x => x.Status == MercuryTestStatus.TestInProgress);
                    if (hasRunningTest)
                    {
                        errorCode = "INVALID_PARAMETER";
                        errorMessage = "Cannot insert at queue position 1 while an experiment is running.";
                        return;
                    }
                }

                // The source is looked up among all tests, not only the filtered view, so any
                // queued test can be copied into either queue.
                var allTests = testService.Tests;
                ITest sourceTest = null;
                foreach (var t in allTests)
                {
                    if (t.RestExperimentId == experimentId) { sourceTest = t; break; }
                }
                if (sourceTest == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                var clone = (ITest)sourceTest.Clone();
                clone.Status = targetStatus;
                clone.UpdateTestToCurrentParameters();

                var visibleList = testService.GetListFilteredTests(filterType);
                // A position outside 0..count is clamped to the end. For example, with 3 visible
                // tests: position 1 inserts before visibleList[1] at that test's index in the full
                // list, while positions 7 and -1 both append at allTests.Count.
                int clampedPosition = position >= 0 && position <= visibleList.Count ? position : visibleList.Count;
                int insertIdx = clampedPosition < visibleList.Count
                    ? allTests.IndexOf(visibleList[clampedPosition])
                    : allTests.Count;

                testService.InsertTest(insertIdx, clone);
                // InsertTest reports rejection only through the clone being absent afterwards, so
                // membership is checked instead of relying on an exception.
                if (!testService.Tests.Contains(clone))
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "Queue insert was rejected (e.g. cannot insert before a running experiment).";
                    return;
                }
                // The reported ID is the clone's, not the source experiment's.
                addedIds.Add(clone.RestExperimentId.ToString());
            });
            // Both keys are always written, so a failed add returns an empty list and a Count of
            // 0.
            request.InfoEx["AddedExperimentIds"] = addedIds;
            request.InfoEx["Count"] = addedIds.Count;
            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                if (!string.IsNullOrEmpty(errorMessage))
                    request.InfoEx["ErrorMessage"] = errorMessage;
            }
            return true;
        }

        /// <summary>
        /// Moves a test within the filtered view. NewPosition is 0-based and defaults to 0 when it
        /// is missing or unparsable. The test is looked up only in the filtered list, unlike the
        /// add handler.
        /// </summary>
        private bool HandleSdtMoveExperiment(IRequest request, ITestService testService)
        {
            if (!TryParseSdtExperimentId(request, out Guid experimentId))
                return true;
            request.InfoEx.TryGetValue("NewPosition", out var posObj);
            int newPosition = TryParseSdtInt(posObj, 0);
            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt) ? qt : "running";
            var filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? CalroVex.MercuryCommonTestService.Model.Enums.FilterType.PlannedExperiment : CalroVex.MercuryCommonTestService.Model.Enums.FilterType.ExperimentsLeftToRun;
            string errorCode = null;
            MainApp.App.InvokeForUI(() =>
            {
                var list = testService.GetListFilteredTests(filterType);
                ITest sourceTest = null;
                int currentIndex = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].RestExperimentId == experimentId) { sourceTest = list[i]; currentIndex = i; break; }
                }
                if (sourceTest == null) { errorCode = "EXPERIMENT_NOT_FOUND"; return; }
                // The valid range is 0..count-1. Appending past the end is not allowed here,
                // unlike the insert handler.
                if (newPosition < 0 || newPosition >= list.Count) { errorCode = "INVALID_PARAMETER"; return; }
                // Moving to the current index succeeds without calling MoveTest.
                if (currentIndex == newPosition)
                    return;
                // Both filtered positions are turned into full-list indexes. For example, filtered
                // [A,B,C] held at full indexes [2,4,5]: moving A to position 2 calls MoveTest(2,
                // 5).
                int from = testService.Tests.IndexOf(sourceTest);
                int to = testService.Tests.IndexOf(list[newPosition]);
                testService.MoveTest(from, to);
            });
            // Move errors carry only an ErrorCode, with no ErrorMessage.
            if (errorCode != null) request.InfoEx["ErrorCode"] = errorCode;
            return true;
        }

        /// <summary>
        /// Repositions a test by removing it and inserting it again. InsertIndex is 0-based,
        /// defaults to 0 and may equal the count to append.
        /// </summary>
        private bool HandleSdtInsertExperiment(IRequest request, ITestService testService)
        {
            if (!TryParseSdtExperimentId(request, out Guid experimentId))
                return true;
            request.InfoEx.TryGetValue("InsertIndex", out var idxObj);
            int insertIndex = TryParseSdtInt(idxObj, 0);
            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt) ? qt : "running";
            var filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? CalroVex.MercuryCommonTestService.Model.Enums.FilterType.PlannedExperiment : CalroVex.MercuryCommonTestService.Model.Enums.FilterType.ExperimentsLeftToRun;
            string errorCode = null;
            MainApp.App.InvokeForUI(() =>
            {
                var list = testService.GetListFilteredTests(filterType);
                ITest sourceTest = null;
                foreach (var t in list) { if (t.RestExperimentId == experimentId) { sourceTest = t; break; } }
                if (sourceTest == null) { errorCode = "EXPERIMENT_NOT_FOUND"; return; }
                if (insertIndex < 0 || insertIndex > list.Count) { errorCode = "INVALID_PARAMETER"; return; }
                // Captured before removal, so a rejected insert can be undone.
                int originalAllIdx = testService.Tests.IndexOf(sourceTest);
                testService.RemoveTest(sourceTest);
                // The target is computed against the list after removal. For example, filtered
                // [A,B,C] with A inserted at 2 gives [B,C]; 2 equals the count, so A goes to the
                // end of all tests. Index 1 would place A before C.
                var listAfterRemove = testService.GetListFilteredTests(filterType);
                var allTests = testService.Tests;
                int insertAllIdx = insertIndex < listAfterRemove.Count
                    ? allTests.IndexOf(listAfterRemove[insertIndex])
                    : allTests.Count;
                // The same test object is inserted again, so its RestExperimentId does not change.
                // A rejected insert is detected with Contains, and the test is put back in its
                // original slot.
                testService.InsertTest(insertAllIdx, sourceTest);
                if (!testService.Tests.Contains(sourceTest))
                {
                    // Puts the test back at the full-list index it held before removal, then
                    // reports INVALID_PARAMETER.
                    testService.InsertTest(originalAllIdx, sourceTest);
                    errorCode = "INVALID_PARAMETER";
                }
            });
            // As with moves, only an ErrorCode is returned on failure.
            if (errorCode != null) request.InfoEx["ErrorCode"] = errorCode;
            return true;
        }
    }
}
