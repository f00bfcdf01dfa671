/*
 * Serves the SDT instrument's REST queue requests: removing, validating and loading experiments,
 * reporting queue status, and converting between new-experiment dictionaries and tests. Each
 * handler reads its parameters from request.Info or request.InfoEx and does its queue work inside
 * App.InvokeForUI. Results are captured in local variables and written to request.InfoEx after
 * that call returns. Failures are reported through an "ErrorCode" entry, sometimes with
 * "ErrorMessage", and every handler's return paths yield true. A QueueType of "design" in any
 * letter case selects the design queue, while any other value or a missing key selects the running
 * queue.
 */
namespace CalroVex.InstrumentTriosMercurySDT
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using RequestCenter;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.PublicInterfaces.RestApi;
    using CalroVex.Mercury.General;
    using CalroVex.MercurySDTTestService;
    using CalroVex.MercuryCommonExecutionService;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.MercuryCommonTestService.Model;
    using CalroVex.MercuryCommonTestService.Model.Enums;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.Utils;
    using static CalroVex.Utils.MainApp;

    public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        /// <summary>Remove one experiment using <c>experimentId</c> in the queue: running/design.</summary>
        private bool HandleSdtRemoveExperiment(IRequest request, ITestService testService)
        {
            // If no experiment id can be parsed, the request is still returned as handled and the
            // queue is not touched.
            if (!TryParseSdtExperimentId(request, out var experimentId))
            {
                return true;
            }

            // The UI-thread lambda fills this local, and it is read after InvokeForUI returns, so
            // the result travels back to the request.
            string? errorCode = null;
            App.InvokeForUI(new Action(() =>
            {
                ITest test = null!;
                // The running queue is searched first and the first test whose RestExperimentId
                // matches wins, so an id found there shadows the same id in the design queue.
                foreach (var t in ((IQueueInfo)testService).GetListFilteredTests(FilterType.RUNNING))
                {
                    if (t.RestExperimentId == experimentId)
                    {
                        test = t;
                        break;
                    }
                }

                if (test == null)
                {
                    // The design queue is searched only when no running-queue test matched.
                    foreach (var t in ((IQueueInfo)testService).GetListFilteredTests(FilterType.DESIGN))
                    {
                        if (t.RestExperimentId == experimentId)
                        {
                            test = t;
                            break;
                        }
                    }
                }

                if (test == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // Only a test whose status is TEST_RUNNING is refused, with INSTRUMENT_BUSY. A
                // test with any other status found in either queue is removed.
                if (test.Status == MercuryTestStatus.TEST_RUNNING)
                {
                    errorCode = "INSTRUMENT_BUSY";
                    return;
                }

                ((ITestsManagement)testService).RemoveTest(test);
            }));

            // If errorCode is still null here, the removal succeeded and nothing is written back.
            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
            }

            return true;
        }

        /// <summary>Backend for <c>get_queue_status</c>: counts the tests in the requested queue and fills <see cref="IRequest.InfoEx"/> with <c>Count</c>, the running experiment info and the timing fields.</summary>
        private bool HandleSdtGetQueueStatus(IRequest request, ITestService testService, IExecutionService executionService)
        {
            // InfoEx must exist before the UI lambda writes Count and the timing fields into it.
            EnsureSdtInfoEx(request);
            var queueType = "running";
            if (request.Info != null && request.Info.TryGetValue("QueueType", out var qtStr))
            {
                queueType = qtStr;
            }

            // Matching ignores case. "Design" or "DESIGN" map to FilterType.DESIGN; "running",
            // "foo" or a missing key map to FilterType.RUNNING.
            var filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? FilterType.DESIGN
                : FilterType.RUNNING;

            App.InvokeForUI(new Action(() =>
            {
                var filtered = ((IQueueInfo)testService).GetListFilteredTests(filterType);
                // The count is boxed as object because InfoEx stores object values.
                request.InfoEx["Count"] = (object)filtered.Count;
                // The running experiment info is added first and the timing fields after it, and
                // both helpers write directly into the same InfoEx.
                ThermalRestQueueStatusTiming.PopulateRunningExperimentInfo(executionService, testService, request.InfoEx);
                ThermalRestQueueStatusTiming.PopulateInfoEx(executionService, request.InfoEx);
            }));

            return true;
        }

        /// <summary>Loads a sequence file from disk into the design or running queue.</summary>
        private bool HandleSdtLoadSequence(IRequest request, ITestService testService)
        {
            EnsureSdtInfoEx(request);
            // SequenceId is read from InfoEx, not Info. A missing key gives INVALID_PARAMETER,
            // while a present value that is null, empty or not a string gives SEQUENCE_NOT_FOUND.
            if (!request.InfoEx.TryGetValue("SequenceId", out object? expRaw))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                return true;
            }

            // Because of the `as` cast, a non-string value becomes null here and falls into the
            // SEQUENCE_NOT_FOUND branch below.
            var path = expRaw as string;
            if (string.IsNullOrEmpty(path))
            {
                request.InfoEx["ErrorCode"] = "SEQUENCE_NOT_FOUND";
                return true;
            }

            // The path check produces fullPath, and only that resolved path is used from here on.
            // A rejected path is reported as INVALID_PARAMETER rather than as not found.
            if (!IsPathSafeForSdtSequenceLoad(path, out var fullPath))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                return true;
            }

            // Existence is tested on the resolved path, not on the raw SequenceId value.
            if (!File.Exists(fullPath))
            {
                request.InfoEx["ErrorCode"] = "SEQUENCE_NOT_FOUND";
                return true;
            }

            var queueType = "running";
            if (request.Info != null && request.Info.TryGetValue("QueueType", out var qtLoad))
            {
                queueType = qtLoad;
            }

            // A design target loads tests as TEST_DESIGN; any other QueueType loads them as
            // TEST_PENDING.
            var loadTargetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? MercuryTestStatus.TEST_DESIGN
                : MercuryTestStatus.TEST_PENDING;
            ((IQueueInfo)testService).LoadSequenceSequential(loadTargetStatus, fullPath);
            // On success no ErrorCode is set. Whatever the load itself produces is not inspected
            // here.
            return true;
        }

        /// <summary>Runs instrument validation on every test in a queue and builds the SDT <c>validate_queue</c> payload.</summary>
        private bool HandleSdtValidateQueue(IRequest request, ITestService testService)
        {
            EnsureSdtInfoEx(request);

            var queueType = "running";
            if (request.Info != null && request.Info.TryGetValue("QueueType", out var qtVal))
            {
                queueType = qtVal;
            }

            var filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? FilterType.DESIGN
                : FilterType.RUNNING;

            // Both locals are captured by the UI lambda and copied into InfoEx after it returns.
            var invalid = new List<Dictionary<string, object>>();
            bool overallValid = true;
            App.InvokeForUI(new Action(() =>
            {
                foreach (var t in ((IQueueInfo)testService).GetListFilteredTests(filterType))
                {
                    // ValidateTest runs before IsValid is read, so the result reflects the test's
                    // current parameters rather than a stale flag.
                    t.ValidateTest();
                    if (!t.IsValid)
                    {
                        overallValid = false;
                        var errs = new List<Dictionary<string, object>>();
                        // A failing test with blank IsValidInfo is still listed, but its Errors
                        // list is empty.
                        if (!string.IsNullOrWhiteSpace(t.IsValidInfo))
                        {
                            errs.Add(new Dictionary<string, object>
                            {
                                ["Code"] = "VALIDATION_ERROR",
                                ["Message"] = t.IsValidInfo,
                                ["Path"] = "",
                            });
                        }

                        // Each invalid test produces one entry with its id as a string. Warnings
                        // is always an empty list, and valid tests are not listed at all.
                        invalid.Add(new Dictionary<string, object>
                        {
                            ["ExperimentId"] = t.RestExperimentId.ToString(),
                            ["Valid"] = false,
                            ["Errors"] = errs,
                            ["Warnings"] = new List<Dictionary<string, object>>(),
                        });
                    }
                }
            }));

            // An empty queue, or one where every test is valid, yields Valid = true and an empty
            // InvalidExperiments list.
            request.InfoEx["Valid"] = overallValid;
            request.InfoEx["InvalidExperiments"] = invalid;
            return true;
        }

        /// <summary>Runs validation on one experiment by ID, searching running then design queue.</summary>
        private bool HandleSdtValidateQueuedExperiment(IRequest request, ITestService testService)
        {
            // An unparsable id returns before InfoEx is ensured, so nothing is written here for
            // that case.
            if (!TryParseSdtExperimentId(request, out var experimentId))
            {
                return true;
            }

            EnsureSdtInfoEx(request);

            var errors = new List<Dictionary<string, object>>();
            var warnings = new List<Dictionary<string, object>>();
            bool valid = true;
            // found separates "no such experiment" from "experiment exists but is invalid"; both
            // would otherwise leave valid unchanged.
            bool found = false;

            App.InvokeForUI(new Action(() =>
            {
                ITest test = null!;
                foreach (var t in ((IQueueInfo)testService).GetListFilteredTests(FilterType.RUNNING))
                {
                    if (t.RestExperimentId == experimentId)
                    {
                        test = t;
                        break;
                    }
                }

                if (test == null)
                {
                    foreach (var t in ((IQueueInfo)testService).GetListFilteredTests(FilterType.DESIGN))
                    {
                        if (t.RestExperimentId == experimentId)
                        {
                            test = t;
                            break;
                        }
                    }
                }

                if (test == null)
                {
                    // Returning leaves found false, and the code after InvokeForUI reports
                    // EXPERIMENT_NOT_FOUND.
                    return;
                }

                found = true;
                test.ValidateTest();
                // valid mirrors the test's own IsValid after validation. A single error entry is
                // added only when the test is invalid and has message text.
                valid = test.IsValid;
                if (!valid && !string.IsNullOrWhiteSpace(test.IsValidInfo))
                {
                    errors.Add(new Dictionary<string, object>
                    {
                        ["Code"] = "VALIDATION_ERROR",
                        ["Message"] = test.IsValidInfo,
                        ["Path"] = "",
                    });
                }
            }));

            // When the experiment is not found, only ErrorCode is written; Valid, Errors and
            // Warnings are omitted.
            if (!found)
            {
                request.InfoEx["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
                return true;
            }

            request.InfoEx["Valid"] = valid;
            request.InfoEx["Errors"] = errors;
            // Warnings is always empty, because nothing in this method adds to it.
            request.InfoEx["Warnings"] = warnings;
            return true;
        }

        /// <summary>
        /// Validates a New Experiment request against instrument rules.
        /// Merges and persists the tray when needed, builds a new test with the same segment model as before queuing,
        /// and runs <see cref="ITest.ValidateTest"/> on it.
        /// </summary>
        private bool HandleSdtValidateExperimentDefinition(IRequest request, ITestService testService)
        {
            EnsureSdtInfoEx(request);
            // The value must be exactly a Dictionary<string, object>. A missing key or any other
            // shape gets INVALID_PARAMETER with a fixed message.
            if (!request.InfoEx.TryGetValue("DefinitionItem", out var definitionObj)
                || definitionObj is not Dictionary<string, object> definitionItem)
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "DefinitionItem is required";
                return true;
            }

            var queueType = "running";
            if (request.Info != null && request.Info.TryGetValue("QueueType", out var qtVal))
            {
                queueType = qtVal;
            }

            // The chosen status is stamped onto the temporary test so that validation sees the
            // same status a queued test would have.
            var targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? MercuryTestStatus.TEST_DESIGN
                : MercuryTestStatus.TEST_PENDING;

            var errors = new List<Dictionary<string, object>>();
            var warnings = new List<Dictionary<string, object>>();
            bool valid = true;
            // These locals carry tray merge or save failures out of the UI lambda. When either is
            // set, it replaces the normal validation output.
            string? mergeFailCode = null;
            string? mergeFailMessage = null;

            App.InvokeForUI(new Action(() =>
            {
                // The tray merge runs before any test is built. If it fails, its code and message
                // are passed through unchanged and no validation happens.
                if (!TryMergeSdtReferencePanTrayFromQueueDict(
                        testService,
                        definitionItem,
                        out bool trayMutated,
                        out string? trayCode,
                        out string? trayMessage))
                {
                    mergeFailCode = trayCode;
                    mergeFailMessage = trayMessage;
                    return;
                }

                // The tray is saved only when the merge changed it. Because a successful merge is
                // saved before validation, a validate request can persist tray changes even when
                // the experiment later fails validation.
                if (trayMutated && !base.SaveTray(testService.Tray, ""))
                {
                    mergeFailCode = "TRAY_PERSIST_FAILED";
                    mergeFailMessage = "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                    return;
                }

                // The test comes from CreateNew(null) and is filled from the definition.
                // UpdateTestToCurrentParameters runs before ValidateTest, so validation applies
                // current instrument parameters.
                var test = testService.CreateNew(null);
                PopulateSdtTestFromNewExperimentDict(definitionItem, test, targetStatus);
                test.UpdateTestToCurrentParameters();
                test.ValidateTest();
                valid = test.IsValid;
                if (!valid && !string.IsNullOrWhiteSpace(test.IsValidInfo))
                {
                    errors.Add(new Dictionary<string, object>
                    {
                        ["Code"] = "VALIDATION_ERROR",
                        ["Message"] = test.IsValidInfo,
                        ["Path"] = "",
                    });
                }

            }));

            // A merge or save failure yields ErrorCode, plus ErrorMessage when one was given, and
            // suppresses Valid, Errors and Warnings.
            if (mergeFailCode != null)
            {
                request.InfoEx["ErrorCode"] = mergeFailCode;
                if (mergeFailMessage != null)
                {
                    request.InfoEx["ErrorMessage"] = mergeFailMessage;
                }

                return true;
            }

            request.InfoEx["Valid"] = valid;
            request.InfoEx["Errors"] = errors;
            request.InfoEx["Warnings"] = warnings;
            return true;
        }

        /// <summary>Applies a REST-style pan type string (enum name or known API synonym) via the instrument's pan types list.</summary>
        private static void TryApplySdtRestApiPanTypeString(CalroVex.MercurySDTTestService.SdtTest sdtTest, string apiPanType, bool forSampleBeam)
        {
            // Missing input, an empty instrument pan list or a missing target pan all make this a
            // silent no-op; the pan type is left as it was.
            if (sdtTest == null || string.IsNullOrWhiteSpace(apiPanType))
            {
                return;
            }

            var panTypesListRaw = sdtTest.InstrumentService?.PanTypesList;
            if (panTypesListRaw == null || panTypesListRaw.Count == 0)
            {
                return;
            }

            // forSampleBeam true targets SamplePan; false targets ReferencePan, which also holds
            // sample B's pan in dual-sample detail output.
            var target = forSampleBeam ? sdtTest.SamplePan : sdtTest.ReferencePan;
            if (target == null)
            {
                return;
            }

            var trimmed = apiPanType.Trim();
            // An exact enum name is tried first, ignoring case, so "aluminaflatbottom" matches
            // AluminaFlatBottom if that type is in the instrument's list.
            var hit = panTypesListRaw.FirstOrDefault(
                x => string.Equals(x.PanType.ToString(), trimmed, StringComparison.OrdinalIgnoreCase));
            // Synonyms are consulted only when no enum name matched, and the mapped type is
            // applied only if the instrument's list contains it. For example, "Alumina" maps to
            // AluminaFlatBottom.
            if (hit == null
                && TryMapSdtOpenApiPanTypeSynonym(trimmed, out var mapped))
            {
                hit = panTypesListRaw.FirstOrDefault(x => x.PanType == mapped);
            }

            // An unrecognized string, or a type the instrument does not list, leaves the target
            // pan's type unchanged.
            if (hit != null)
            {
                target.PanType = hit.PanType;
            }
        }

        /// <summary>OpenAPI SDT segment pan type strings → <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum"/>.</summary>
        private static bool TryMapSdtOpenApiPanTypeSynonym(string api, out MercuryPanTypesEnum panType)
        {
            // ANY is the out value whenever no synonym matches; the caller ignores it because the
            // method returns false.
            panType = MercuryPanTypesEnum.ANY;
            if (string.IsNullOrEmpty(api))
            {
                return false;
            }

            // Synonyms are matched case-sensitively after trimming, so " Gold " maps to
            // GoldStandard but "gold" does not.
            switch (api.Trim())
            {
                case "Alumina":
                    panType = MercuryPanTypesEnum.AluminaFlatBottom;
                    return true;
                case "AluminaRound":
                    panType = MercuryPanTypesEnum.AluminaRoundBottom;
                    return true;
                case "Platinum":
                    panType = MercuryPanTypesEnum.PlatinumFlatBottom;
                    return true;
                case "PlatinumHiTemp":
                    panType = MercuryPanTypesEnum.PlatinumHiTempFlatBottom;
                    return true;
                case "Aluminum":
                    panType = MercuryPanTypesEnum.AluminumStandard;
                    return true;
                case "AluminumHermetic":
                    panType = MercuryPanTypesEnum.AluminumStandardHermetic;
                    return true;
                case "Gold":
                    panType = MercuryPanTypesEnum.GoldStandard;
                    return true;
                case "Copper":
                    panType = MercuryPanTypesEnum.CopperStandard;
                    return true;
                case "Sapphire":
                    panType = MercuryPanTypesEnum.Sapphire;
                    return true;
                case "Other":
                    panType = MercuryPanTypesEnum.Other;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets <see cref="ITest.ProcedureName"/> from the sample A and sample B names.
        /// </summary>
        private static void SyncSdtProcedureNameFromSampleNames(ITest test)
        {
            // Tests that are not SdtTest keep their existing ProcedureName.
            if (test is not SdtTest sdtTest)
            {
                return;
            }

            var sampleAName = (test.SampleName ?? string.Empty).Trim();
            var sampleBName = (sdtTest.SampleBName ?? string.Empty).Trim();
            // For example, "A1" and "B1" give "A1 / B1". An empty or null B name gives just "A1",
            // and two empty names give "".
            test.ProcedureName = string.IsNullOrEmpty(sampleBName) ? sampleAName : $"{sampleAName} / {sampleBName}";
        }

        /// <summary>
        /// Copies a new-experiment dictionary onto a test. Only keys that are present overwrite
        /// fields, except sampleName, operator and project, which fall back to defaults. Status is
        /// always set to targetStatus. SDT-only fields such as the reference pan, sample B, pan
        /// types and segments apply only to an SdtTest, and ProcedureName is set last: from "name"
        /// if it is non-blank, otherwise derived from the sample names.
        /// </summary>
        private static void PopulateSdtTestFromNewExperimentDict(Dictionary<string, object> d, ITest test, MercuryTestStatus targetStatus)
        {
            test.SampleName = GetDictString(d, "sampleName") ?? "New Experiment";
            test.Operator = GetDictString(d, "operator") ?? string.Empty;
            test.Project = GetDictString(d, "project") ?? string.Empty;
            test.Status = targetStatus;
            var notes = GetDictString(d, "notes");
            // Comments are overwritten only when a notes value is present, so a missing key keeps
            // what CreateNew produced.
            if (notes != null)
            {
                test.Comments = notes;
            }

            // The key's presence is checked ignoring case. A present key whose value cannot be
            // read as a string clears FileDirectory to empty.
            if (d != null && d.Keys.Any(k => string.Equals(k, "fileDirectory", StringComparison.OrdinalIgnoreCase)))
            {
                test.FileDirectory = GetDictString(d, "fileDirectory") ?? string.Empty;
            }

            if (d != null && d.Keys.Any(k => string.Equals(k, "filePathTokens", StringComparison.OrdinalIgnoreCase)))
            {
                test.Tokens = GetDictString(d, "filePathTokens") ?? string.Empty;
            }

            // Either key name is accepted for the sample pan mass; when neither yields a number,
            // the mass is left unchanged.
            if (GetDictDoubleAny(d, out var sampleMass, "samplePanMassMg", "samplePanMass"))
            {
                test.SamplePan.PanMass.DoubleValue = sampleMass;
            }

            if (GetDictDoubleAny(d, out var sampleMassMg, "sampleMassMg", "sampleMass"))
            {
                test.SamplePan.SampleMass.DoubleValue = sampleMassMg;
            }

            if (GetDictInt(d, "sampleTrayPosition", out var pos))
            {
                test.SamplePanNumber = pos;
            }

            // Everything below needs SdtTest members, so other test types stop after the common
            // fields.
            if (test is not SdtTest sdt)
            {
                return;
            }

            var samplePanType = GetDictString(d, "samplePanType");
            if (!string.IsNullOrEmpty(samplePanType))
            {
                // The pan type is applied through the instrument's pan types list; an unknown
                // string leaves it as created.
                TryApplySdtRestApiPanTypeString(sdt, samplePanType, forSampleBeam: true);
            }

            if (GetDictDoubleAny(d, out var refPanMass, "referencePanMassMg", "referencePanMass"))
            {
                sdt.ReferencePan.PanMass.DoubleValue = refPanMass;
            }

            if (GetDictDoubleAny(d, out var refMassMg, "referenceMassMg", "referenceMass"))
            {
                sdt.ReferencePan.SampleMass.DoubleValue = refMassMg;
            }

            if (GetDictInt(d, "referenceTrayPosition", out var refPos))
            {
                // The reference tray position is only set when an integer is found under
                // referenceTrayPosition.
                sdt.ReferencePanNumber = refPos;
            }

            var refPanType = GetDictString(d, "referencePanType");
            if (!string.IsNullOrEmpty(refPanType))
            {
                TryApplySdtRestApiPanTypeString(sdt, refPanType, forSampleBeam: false);
            }

            var sampleBName = GetDictString(d, "sampleBName");
            if (sampleBName != null)
            {
                // SampleBName is set before the procedure name is chosen, so a name derived from
                // the sample names includes the new B name.
                sdt.SampleBName = sampleBName;
            }

            // Segments must be a non-empty IList<Dictionary<string, object>>. Any other value, or
            // an empty list, leaves the procedure as created.
            if (d.TryGetValue("segments", out var segRaw) && segRaw is IList<Dictionary<string, object>> segList && segList.Count > 0)
            {
                var proc = sdt.Procedure;
                // Segments are applied only when the procedure, units service and instrument
                // service are all available; otherwise they are silently skipped.
                if (proc != null && sdt.UnitsService != null && sdt.InstrumentService != null)
                {
                    RestApiThermalProcedureSegments.ApplyFromSegmentDefinitions(proc, sdt.UnitsService, sdt.InstrumentService, segList);
                }
            }

            // An explicit non-blank name wins. Otherwise the name is derived from sample A and B,
            // for example "A1 / B1".
            var procName = GetDictString(d, "name");
            if (!string.IsNullOrWhiteSpace(procName))
            {
                test.ProcedureName = procName;
            }
            else
            {
                SyncSdtProcedureNameFromSampleNames(test);
            }
        }

        /// <summary>
        /// In dual-sample mode, sample B's pan is reported from ReferencePan and
        /// ReferencePanNumber. A null test yields trayPosition 0 and an empty panType.
        /// </summary>
        private static Dictionary<string, object> BuildDualSampleBPanDetailDict(SdtTest? sdt)
        {
            if (sdt == null)
            {
                return BuildSdtExperimentDetailPanDict(null, 0);
            }

            return BuildSdtExperimentDetailPanDict(sdt.ReferencePan, sdt.ReferencePanNumber);
        }

        /// <summary>
        /// The dictionary uses case-insensitive keys. If reading or formatting the pan type throws,
        /// panType is left as "".
        /// </summary>
        private static Dictionary<string, object> BuildSdtExperimentDetailPanDict(IThermalPan? pan, int trayPosition)
        {
            string panTypeText = string.Empty;
            if (pan != null)
            {
                try
                {
                    panTypeText = pan.PanType.ToString();
                }
                catch
                {
                }
            }

            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["trayPosition"] = trayPosition,
                ["panType"] = panTypeText,
            };
        }

        /// <summary>
        /// Position is 1-based in the output. For example, index 0 gives 1, and any negative index
        /// gives null for a test that has no queue position.
        /// </summary>
        private static Dictionary<string, object>? BuildSdtExperimentDetailDict(ITest test, int zeroBasedPosition)
        {
            if (test == null)
            {
                return null;
            }

            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["ExperimentId"] = test.RestExperimentId.ToString(),
                ["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(test.Status),
                ["Position"] = zeroBasedPosition >= 0 ? zeroBasedPosition + 1 : null,
            };
            // The top-level name is omitted when blank, whereas procedure.procedureName below
            // always appears, as "" when null.
            if (!string.IsNullOrWhiteSpace(test.ProcedureName))
            {
                d["name"] = test.ProcedureName;
            }

            var sdt = test as SdtTest;
            // Dual-sample mode holds only when the instrument's cortex is an SDTCortexNode in
            // SAMPLE_MODE_B. A non-SDT test or any other cortex is reported as singleSample.
            var sdtCortex = sdt?.InstrumentService?.Cortex as CalroVex.InstrumentMercurySdt.Nodes.SDTCortexNode;
            bool dualSample = sdtCortex != null && sdtCortex.SamplingMode == SampleModeEnum.SAMPLE_MODE_B;

            d["experimentKind"] = dualSample ? "dualSample" : "singleSample";

            Dictionary<string, object> sampleInfo;
            if (dualSample)
            {
                sampleInfo = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["experimentKind"] = "dualSample",
                    ["sampleAName"] = test.SampleName ?? string.Empty,
                    ["sampleBName"] = sdt?.SampleBName ?? string.Empty,
                    ["operator"] = test.Operator ?? string.Empty,
                    ["project"] = test.Project ?? string.Empty,
                    ["notes"] = test.Comments ?? string.Empty,
                };
                sampleInfo["sampleAPan"] = BuildSdtExperimentDetailPanDict(test.SamplePan, test.SamplePanNumber);
                // sampleBPan is built from the reference pan, so a dual-sample entry has no
                // separate referencePan.
                sampleInfo["sampleBPan"] = BuildDualSampleBPanDetailDict(sdt);
            }
            else
            {
                sampleInfo = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["experimentKind"] = "singleSample",
                    ["sampleName"] = test.SampleName ?? string.Empty,
                    ["operator"] = test.Operator ?? string.Empty,
                    ["project"] = test.Project ?? string.Empty,
                    ["notes"] = test.Comments ?? string.Empty,
                };
                sampleInfo["samplePan"] = BuildSdtExperimentDetailPanDict(test.SamplePan, test.SamplePanNumber);
                // referencePan is included when the pan exists, or with an empty panType when only
                // a non-zero tray number is set. Otherwise the key is absent.
                if (sdt != null)
                {
                    if (sdt.ReferencePan != null)
                    {
                        sampleInfo["referencePan"] = BuildSdtExperimentDetailPanDict(sdt.ReferencePan, sdt.ReferencePanNumber);
                    }
                    else if (sdt.ReferencePanNumber != 0)
                    {
                        sampleInfo["referencePan"] = BuildSdtExperimentDetailPanDict(null, sdt.ReferencePanNumber);
                    }
                }
            }

            d["sampleInfo"] = sampleInfo;
            // filePaths is omitted entirely when the helper returns null.
            var fileP = RestApiThermalExperimentDetailHelper.BuildFilePathsDict(test);
            if (fileP != null)
            {
                d["filePaths"] = fileP;
            }

            // Segments are converted by the REST helper, and testType is the enum name of the
            // test's TestType.
            var segs = RestApiThermalExperimentDetailHelper.BuildProcedureSegmentsForRestApi(test.Procedure);
            d["procedure"] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["procedureName"] = test.ProcedureName ?? string.Empty,
                ["testType"] = test.TestType.ToString(),
                ["segments"] = segs,
            };

            return d;
        }
    }
}
