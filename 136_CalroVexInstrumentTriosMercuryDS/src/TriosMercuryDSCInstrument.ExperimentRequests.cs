/*
 * Serves three queue requests for DSC experiments: checking a proposed definition, returning the
 * details of one queued experiment, and adding new experiments at a chosen queue position. Each
 * handler reads its inputs from request.Info and request.InfoEx and does the test-service work
 * inside App.InvokeForUI. The lambda records results and error codes in captured locals, and the
 * handler copies them into request.InfoEx once the call returns. Every handler returns true, even
 * on failure, so callers must check InfoEx for ErrorCode. Checking and adding follow the same
 * steps: merge the reference pan into the tray, save the tray if it changed, create a test, fill
 * it with PopulateDscTestFromNewExperimentDict, then call DscUpdateTestAfterRestApiPopulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using System.IO;
using System.Globalization;
using System.Collections;
using CalroVex.Common.Variables;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonTestService.Model;
using System.Windows;
using IInstrumentSupportsConnectedBalance = CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider,
        IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance,
        IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Builds a test from the DefinitionItem dictionary and runs ValidateTest on it, reporting
        /// Valid, Errors and Warnings in InfoEx. The reference-pan merge and the tray save run here
        /// as well, so checking a definition can change and save the tray.
        /// </summary>
        private bool HandleDscValidateExperimentDefinition(RequestCenter.IRequest request, MercuryCommonTestService.ITestService testService)
        {
            EnsureDscInfoEx(request);
            // DefinitionItem must be exactly a Dictionary<string, object>. Any other dictionary
            // type is rejected with INVALID_PARAMETER, and the handler still returns true.
            if (!request.InfoEx.TryGetValue("DefinitionItem", out var definitionItemObj)
                || !(definitionItemObj is Dictionary<string, object> d))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "DefinitionItem is required";
                return true;
            }

            // QueueType is read from Info, not InfoEx, and defaults to "running" when Info is null
            // or has no such key.
            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt)
                ? qt
                : "running";

            // Only "design", in any case, selects Design. Every other value, including an unknown
            // one such as "Running" or "foo", selects Queued.
            var targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? MercuryTestStatus.Design
                : MercuryTestStatus.Queued;

            // The UI lambda writes these locals and the code after InvokeForUI reads them.
            var valid = true;
            var errors = new List<Dictionary<string, object>>();
            // Nothing in this method adds to the warnings, so Warnings is always returned as an
            // empty list.
            var warnings = new List<Dictionary<string, object>>();
            string mergeFailCode = null;
            string mergeFailMessage = null;

            CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                // The merge runs before anything else. If it fails, its code and message are kept
                // and no test is built.
                if (!TryMergeReferencePanFromQueueExperimentDict(testService, d, out var trayChanged, out var mc, out var mm))
                {
                    mergeFailCode = mc;
                    mergeFailMessage = mm;
                    return;
                }

                // The tray is saved only when the merge changed it. A failed save stops the
                // handler before a test is created.
                if (trayChanged && !SaveTray(testService.Tray, ""))
                {
                    mergeFailCode = "TRAY_PERSIST_FAILED";
                    mergeFailMessage =
                        "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                    return;
                }

                // Populating must come before DscUpdateTestAfterRestApiPopulation, so that the
                // update sees the values taken from the payload.
                var test = testService.CreateNew(null);
                PopulateDscTestFromNewExperimentDict(d, test, targetStatus);
                DscUpdateTestAfterRestApiPopulation(test);

                test.ValidateTest();
                valid = test.IsValid;
                // An error entry is added only when the test is invalid and IsValidInfo has text.
                // So Valid can be false while Errors is empty.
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

            // A merge or tray failure takes precedence: Valid, Errors and Warnings are not written
            // in that case, and ErrorMessage is written only when a message was given.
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

        /// <summary>
        /// Copies payload fields onto a new test. Keys are matched without regard to case. A field
        /// is assigned only when its key is present and its value converts, so missing keys leave
        /// whatever CreateNew set. Only the status is always overwritten.
        /// </summary>
        private static void PopulateDscTestFromNewExperimentDict(Dictionary<string, object> d, MercuryCommonTestService.ITest test,
            MercuryTestStatus targetStatus)
        {
            // A missing or null sampleName becomes "New Experiment", while a missing operator or
            // project becomes an empty string.
            test.SampleName = GetDictString(d, "sampleName") ?? "New Experiment";
            test.Operator = GetDictString(d, "operator") ?? string.Empty;
            test.Project = GetDictString(d, "project") ?? string.Empty;
            test.Status = targetStatus;

            // Everything below, including the multi-sample fields, sensors and segments, applies
            // only to DscTest instances. Other tests get just the four fields above.
            if (!(test is DscTest dscTest))
            {
                return;
            }

            // Masses go through GetDictDouble, so a string "12.5" or a number 12.5 both set 12.5,
            // but "12,5" does not parse as 12.5.
            if (GetDictDouble(d, "samplePanMass", out var spm))
            {
                dscTest.SamplePan.PanMass.DoubleValue = spm;
            }

            if (GetDictDouble(d, "sampleMass", out var sm))
            {
                dscTest.SamplePan.SampleMass.DoubleValue = sm;
            }

            if (GetDictDouble(d, "referencePanMass", out var rpm))
            {
                dscTest.ReferencePan.PanMass.DoubleValue = rpm;
            }

            if (GetDictDouble(d, "referenceMass", out var rm))
            {
                dscTest.ReferencePan.SampleMass.DoubleValue = rm;
            }

            if (GetDictInt(d, "sampleTrayPosition", out var stp))
            {
                dscTest.SamplePanNumber = stp;
            }

            if (GetDictInt(d, "referenceTrayPosition", out var rtp))
            {
                dscTest.ReferencePanNumber = rtp;
            }

            // The pan type is matched by the enum name, ignoring case, against the instrument's
            // PanTypesList. With no match, or no instrument service, the reference pan type stays
            // unchanged.
            var refPanType = GetDictString(d, "referencePanType");
            if (!string.IsNullOrEmpty(refPanType))
            {
                var panTypes = dscTest.InstrumentService?.PanTypesList;
                var matchPanType = panTypes?.FirstOrDefault(x =>
                    string.Equals(x.PanType.ToString(), refPanType, StringComparison.OrdinalIgnoreCase));
                if (matchPanType != null)
                {
                    dscTest.ReferencePan.PanType = matchPanType.PanType;
                }
            }

            var notes = GetDictString(d, "notes");
            if (notes != null)
            {
                test.Comments = notes;
            }

            // Presence of the key is checked rather than its value, so a key with a null value
            // clears the directory to an empty string, while an absent key leaves it untouched.
            if (ModifyPayloadContainsKey(d, "fileDirectory"))
            {
                test.FileDirectory = GetDictString(d, "fileDirectory") ?? string.Empty;
            }

            if (ModifyPayloadContainsKey(d, "filePathTokens"))
            {
                test.Tokens = GetDictString(d, "filePathTokens") ?? string.Empty;
            }

            // For B and C, pan masses are set only when that pan object exists; otherwise the
            // value is silently ignored.
            if (test is IDscMultiSampleSupport ms)
            {
                var snB = GetDictString(d, "sampleNameB");
                if (snB != null)
                {
                    ms.SampleBName = snB;
                }

                var snC = GetDictString(d, "sampleNameC");
                if (snC != null)
                {
                    ms.SampleCName = snC;
                }

                if (GetDictInt(d, "sampleBTrayPosition", out var pb))
                {
                    ms.SampleBPanNumber = pb;
                }

                if (GetDictInt(d, "sampleCTrayPosition", out var pc))
                {
                    ms.SampleCPanNumber = pc;
                }

                if (GetDictDouble(d, "sampleBPanMass", out var bpm) && ms.SampleBPan != null)
                {
                    ms.SampleBPan.PanMass.DoubleValue = bpm;
                }

                if (GetDictDouble(d, "sampleBMass", out var bm) && ms.SampleBPan != null)
                {
                    ms.SampleBPan.SampleMass.DoubleValue = bm;
                }

                if (GetDictDouble(d, "sampleCPanMass", out var cpm) && ms.SampleCPan != null)
                {
                    ms.SampleCPan.PanMass.DoubleValue = cpm;
                }

                if (GetDictDouble(d, "sampleCMass", out var cm) && ms.SampleCPan != null)
                {
                    ms.SampleCPan.SampleMass.DoubleValue = cm;
                }
            }

            // The sensor flags are set only when the procedure implements IDscProcedure and the
            // value is a bool or a "true"/"false" string.
            if (test.Procedure is IDscProcedure dscProc)
            {
                if (GetDictBool(d, "useSensorA", out var ua))
                {
                    dscProc.UseSampleA = ua;
                }

                if (GetDictBool(d, "useSensorB", out var ub))
                {
                    dscProc.UseSampleB = ub;
                }

                if (GetDictBool(d, "useSensorC", out var uc))
                {
                    dscProc.UseSampleC = uc;
                }
            }

            // Segments are applied last, after the sensor flags, and only when at least one
            // segment dictionary could be read.
            var segments = CoerceRestProcedureSegmentsToDictionaryList(d);
            if (segments != null && segments.Count > 0)
            {
                dscTest.ApplyProcedureSegmentsFromApi(segments);
            }
        }

        /// <summary>
        /// Turns the payload's "segments" value into a list of dictionaries, or null when there is
        /// nothing usable. Only the exact key "segments" is looked up here, through the
        /// dictionary's own comparer. A typed non-empty list is copied as it is. Any other
        /// enumerable is converted item by item, and items that are not dictionaries are dropped.
        /// </summary>
        private static List<Dictionary<string, object>> CoerceRestProcedureSegmentsToDictionaryList(Dictionary<string, object> d)
        {
            if (d == null || !d.TryGetValue("segments", out var segmentsRaw) || segmentsRaw == null)
            {
                return null;
            }

            // An empty typed list falls through to the general path below and ends up returning
            // null.
            if (segmentsRaw is IList<Dictionary<string, object>> ilByDict && ilByDict.Count > 0)
            {
                return ilByDict.ToList();
            }

            // A string is IEnumerable, so a string value reaches the loop, every character is
            // dropped, and the result is null.
            if (!(segmentsRaw is IEnumerable enumerable))
            {
                return null;
            }

            var list = new List<Dictionary<string, object>>();
            foreach (var x in enumerable)
            {
                var dict = TryCoerceValueToSegmentDictionary(x);
                if (dict != null)
                {
                    list.Add(dict);
                }
            }

            // Null rather than an empty list, so callers need only one check before applying
            // segments.
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// Returns a Dictionary&lt;string, object&gt; unchanged, keeping its own key comparer. Any
        /// other IDictionary is copied into a case-insensitive dictionary with keys turned to
        /// strings. Null input, other types and empty results give null.
        /// </summary>
        private static Dictionary<string, object> TryCoerceValueToSegmentDictionary(object x)
        {
            if (x == null)
            {
                return null;
            }

            if (x is Dictionary<string, object> d0)
            {
                return d0;
            }

            if (!(x is IDictionary didNg))
            {
                return null;
            }

            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DictionaryEntry kv in didNg)
            {
                // Entries with null keys are skipped. Keys that differ only in case, such as
                // "Rate" and "rate", collapse into one entry, and the later value wins.
                if (kv.Key == null)
                {
                    continue;
                }

                d[kv.Key.ToString()] = kv.Value;
            }

            return d.Count > 0 ? d : null;
        }

        /// <summary>
        /// Builds the nested detail dictionary returned for one experiment: id, name, status and
        /// position, sampleInfo, optional filePaths, and procedure. Every level uses
        /// case-insensitive keys.
        /// </summary>
        private static Dictionary<string, object> BuildDscExperimentDetailDict(MercuryCommonTestService.ITest test,
            int zeroBasedPosition, bool isX3MultiSampleDsc)
        {
            if (test == null)
            {
                return null;
            }

            // Name falls back from ProcedureName to SampleName and then to an empty string.
            var detail = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["ExperimentId"] = test.RestExperimentId.ToString(),
                ["Name"] = test.ProcedureName ?? test.SampleName ?? "",
                ["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(test.Status),
                ["Position"] = zeroBasedPosition >= 0 ? zeroBasedPosition + 1 : (int?)null,
            };

            var sampleInfo = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // Multi-sample instruments get A/B/C names and pans plus the sensor flags. Others get
            // a single sampleName and samplePan.
            if (isX3MultiSampleDsc)
            {
                sampleInfo["sampleNameA"] = test.SampleName ?? string.Empty;
                if (test is IDscMultiSampleSupport multiHost)
                {
                    sampleInfo["sampleNameB"] = multiHost.SampleBName ?? string.Empty;
                    sampleInfo["sampleNameC"] = multiHost.SampleCName ?? string.Empty;
                    sampleInfo["samplePanB"] = RestApiThermalExperimentDetailHelper.BuildSamplePanDict(
                        multiHost.SampleBPan,
                        multiHost.SampleBPanNumber);
                    sampleInfo["samplePanC"] = RestApiThermalExperimentDetailHelper.BuildSamplePanDict(
                        multiHost.SampleCPan,
                        multiHost.SampleCPanNumber);
                }

                // samplePanA is written even when the test does not implement
                // IDscMultiSampleSupport, in which case the B and C keys are absent.
                sampleInfo["samplePanA"] = RestApiThermalExperimentDetailHelper.BuildSamplePanDict(
                    test.SamplePan,
                    test.SamplePanNumber);
                if (test.Procedure is IDscProcedure proc)
                {
                    sampleInfo["useSensorA"] = proc.UseSampleA;
                    sampleInfo["useSensorB"] = proc.UseSampleB;
                    sampleInfo["useSensorC"] = proc.UseSampleC;
                }
            }
            else
            {
                sampleInfo["sampleName"] = test.SampleName ?? string.Empty;
                sampleInfo["samplePan"] = RestApiThermalExperimentDetailHelper.BuildSamplePanDict(
                    test.SamplePan,
                    test.SamplePanNumber);
            }

            // When the reference pan object is missing but a tray position is set, the pan
            // dictionary is still built, from a null pan and that position. When both are missing,
            // referencePan is left out.
            if (test is IDscTest dscTest)
            {
                if (dscTest.ReferencePan != null)
                {
                    sampleInfo["referencePan"] = RestApiThermalExperimentDetailHelper.BuildReferencePanDict(
                        dscTest.ReferencePan,
                        dscTest.ReferencePanNumber);
                }
                else if (dscTest.ReferencePanNumber != 0)
                {
                    sampleInfo["referencePan"] = RestApiThermalExperimentDetailHelper.BuildReferencePanDict(
                        (MercuryCommonTestService.IThermalPan)null,
                        dscTest.ReferencePanNumber);
                }
            }

            // These three fields are written for both sample layouts, with null replaced by an
            // empty string.
            sampleInfo["operator"] = test.Operator ?? string.Empty;
            sampleInfo["project"] = test.Project ?? string.Empty;
            sampleInfo["notes"] = test.Comments ?? string.Empty;

            detail["sampleInfo"] = sampleInfo;

            var filePaths = RestApiThermalExperimentDetailHelper.BuildFilePathsDict(test);
            // filePaths is included only when the helper returns a dictionary.
            if (filePaths != null)
            {
                detail["filePaths"] = filePaths;
            }

            var segmentsForApi = RestApiThermalExperimentDetailHelper.BuildProcedureSegmentsForRestApi(test.Procedure);

            detail["procedure"] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["procedureName"] = test.ProcedureName ?? string.Empty,
                ["testType"] = test.TestType.ToString(),
                ["segments"] = segmentsForApi,
            };

            return detail;
        }

        /// <summary>
        /// Looks up one experiment by its id and returns its detail dictionary under Data, or
        /// EXPERIMENT_NOT_FOUND.
        /// </summary>
        private bool HandleDscGetExperimentDetails(RequestCenter.IRequest request, MercuryCommonTestService.ITestService testService)
        {
            // When the id does not parse, the handler returns at once without writing anything to
            // InfoEx itself.
            if (!TryParseDscExperimentId(request, out var experimentId))
            {
                return true;
            }

            Dictionary<string, object> data = null;
            CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                var test = FindDscQueueTestByExperimentId(testService, experimentId);
                if (test == null)
                {
                    return;
                }

                // The started list is searched first and the pending list second. A test in
                // neither gets -1, which becomes a null Position in the result.
                var running = testService.GetListFilteredTests(MercuryCommonTestService.Model.Enums.FilterType.Started);
                var pending = testService.GetListFilteredTests(MercuryCommonTestService.Model.Enums.FilterType.Pending);
                var position = running.IndexOf(test);
                if (position < 0)
                {
                    position = pending.IndexOf(test);
                }

                // Multi-sample layout is used only when the instrument is an IDSCInstrument whose
                // IsMultiSample is true.
                var isMulti = (TheMercuryInstrument as IDSCInstrument)?.IsMultiSample == true;
                data = BuildDscExperimentDetailDict(test, position, isMulti);
            }));

            if (data != null)
            {
                request.InfoEx["Data"] = data;
            }
            else
            {
                request.InfoEx["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
            }

            return true;
        }

        /// <summary>
        /// Adds each dictionary in NewExperiments to the queue and reports the new ids. Items that
        /// are not Dictionary&lt;string, object&gt; are skipped silently.
        /// </summary>
        private bool HandleDscAddNewExperiments(RequestCenter.IRequest request, MercuryCommonTestService.ITestService testService)
        {
            EnsureDscInfoEx(request);
            if (!request.InfoEx.TryGetValue("NewExperiments", out var newExperimentsObj) ||
                !(newExperimentsObj is System.Collections.IEnumerable newExperiments))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "NewExperiments list is required";
                return true;
            }

            var queueType = request.Info != null && request.Info.TryGetValue("QueueType", out var qt)
                ? qt
                : "running";

            var targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? MercuryTestStatus.Design
                : MercuryTestStatus.Queued;

            // Design tests are placed among the Pending-filtered tests, and queued tests among the
            // Started-filtered ones.
            var filterType = targetStatus == MercuryTestStatus.Design
                ? MercuryCommonTestService.Model.Enums.FilterType.Pending
                : MercuryCommonTestService.Model.Enums.FilterType.Started;

            // Position is used as a zero-based index into the filtered list, and -1, the default
            // when it is absent or does not parse, means append. The error text below calls index
            // 0 queue position 1.
            var nextFilteredInsertIndex = TryParseDscInt(
                request.InfoEx.TryGetValue("Position", out var posObj) ? posObj : null, -1);

            var addedIds = new List<string>();
            string errorCode = null;
            string errorMessage = null;

            CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                // Index 0 is refused while any test is running, before any experiment is added.
                if (nextFilteredInsertIndex == 0 &&
                    testService.Tests.Any(x => x.Status == MercuryTestStatus.Running))
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "Cannot insert at queue position 1 while an experiment is running.";
                    return;
                }

                // A failure on one item returns from the lambda, but items added before it stay in
                // the queue and their ids are still reported.
                foreach (var expObj in newExperiments)
                {
                    if (!(expObj is Dictionary<string, object> d))
                    {
                        continue;
                    }

                    if (!TryMergeReferencePanFromQueueExperimentDict(testService, d, out var trayChanged, out var mergeCode,
                            out var mergeMsg))
                    {
                        errorCode = mergeCode;
                        errorMessage = mergeMsg;
                        return;
                    }

                    if (trayChanged && !SaveTray(testService.Tray, ""))
                    {
                        errorCode = "TRAY_PERSIST_FAILED";
                        errorMessage =
                            "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                        return;
                    }

                    var test = testService.CreateNew(null);
                    PopulateDscTestFromNewExperimentDict(d, test, targetStatus);

                    DscUpdateTestAfterRestApiPopulation(test);

                    var filtered = testService.GetListFilteredTests(filterType);
                    var tests = testService.Tests;

                    int indexInFilteredList;
                    // The index is clamped to the filtered count. For example, with 3 filtered
                    // tests, Position 5 becomes 3, which means append.
                    if (nextFilteredInsertIndex < 0)
                    {
                        indexInFilteredList = filtered.Count;
                    }
                    else
                    {
                        indexInFilteredList = nextFilteredInsertIndex;
                        if (indexInFilteredList > filtered.Count)
                        {
                            indexInFilteredList = filtered.Count;
                        }
                    }

                    // The filtered index is turned into an index in Tests. Inserting goes before
                    // the filtered test now at that index. For example, if filtered[1] sits at
                    // Tests[4], the new test goes in at 4. Past the end it goes in at Tests.Count.
                    var indexInAllTests = indexInFilteredList < filtered.Count
                        ? tests.IndexOf(filtered[indexInFilteredList])
                        : tests.Count;

                    testService.InsertTest(indexInAllTests, test);

                    // InsertTest can decline to add the test, so membership is checked afterwards,
                    // and the loop stops on the first refusal.
                    if (!testService.Tests.Contains(test))
                    {
                        errorCode = "INVALID_PARAMETER";
                        errorMessage = "Queue insert was rejected (e.g. cannot insert before a running experiment).";
                        return;
                    }

                    addedIds.Add(test.RestExperimentId.ToString());

                    // Moving the index on keeps several new experiments in request order. For
                    // example, Position 2 with three items places them at filtered indexes 2, 3
                    // and 4.
                    if (nextFilteredInsertIndex >= 0)
                    {
                        nextFilteredInsertIndex++;
                    }
                }
            }));

            // Ids and Count are written even when an error stopped the loop part way.
            request.InfoEx["AddedExperimentIds"] = addedIds;
            request.InfoEx["Count"] = addedIds.Count;
            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                request.InfoEx["ErrorMessage"] = errorMessage;
            }

            return true;
        }

        /// <summary>
        /// Scans all entries for the first key matching without regard to case whose value is not
        /// null, and returns that value's ToString. For example, 5 gives "5". A null value counts
        /// as absent.
        /// </summary>
        private static string GetDictString(Dictionary<string, object> d, string key)
        {
            if (d == null)
            {
                return null;
            }

            foreach (var kv in d)
            {
                if (string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase) && kv.Value != null)
                {
                    return kv.Value.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Numeric values of type double, int, long or float are used directly. A matching key
        /// whose value will not parse returns false at once rather than going on to later keys.
        /// </summary>
        private static bool GetDictDouble(Dictionary<string, object> d, string key, out double value)
        {
            value = 0;
            if (d == null)
            {
                return false;
            }

            foreach (var kv in d)
            {
                if (!string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase) || kv.Value == null)
                {
                    continue;
                }

                switch (kv.Value)
                {
                    case double dv:
                        value = dv;
                        return true;
                    case int i:
                        value = i;
                        return true;
                    case long l:
                        value = l;
                        return true;
                    case float f:
                        value = f;
                        return true;
                    default:
                        // Parsed with the invariant culture, so the decimal separator is always a
                        // dot, whatever the machine's locale.
                        return double.TryParse(Convert.ToString(kv.Value, CultureInfo.InvariantCulture),
                            NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                }
            }

            return false;
        }

        /// <summary>
        /// Longs and doubles are cast, so 3.9 becomes 3. Other values are parsed as integer text
        /// under the current culture, so "3.0" fails and returns false.
        /// </summary>
        private static bool GetDictInt(Dictionary<string, object> d, string key, out int value)
        {
            value = 0;
            if (d == null)
            {
                return false;
            }

            foreach (var kv in d)
            {
                if (!string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase) || kv.Value == null)
                {
                    continue;
                }

                switch (kv.Value)
                {
                    case int i:
                        value = i;
                        return true;
                    case long l:
                        value = (int)l;
                        return true;
                    case double d2:
                        value = (int)d2;
                        return true;
                    default:
                        return int.TryParse(kv.Value.ToString(), out value);
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts a bool, or text that bool.TryParse reads, such as "True" or "false" in any case.
        /// "1" or "yes" return false with value false.
        /// </summary>
        private static bool GetDictBool(Dictionary<string, object> d, string key, out bool value)
        {
            value = false;
            if (d == null)
            {
                return false;
            }

            foreach (var kv in d)
            {
                if (!string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase) || kv.Value == null)
                {
                    continue;
                }

                switch (kv.Value)
                {
                    case bool b:
                        value = b;
                        return true;
                    default:
                        return bool.TryParse(kv.Value.ToString(), out value);
                }
            }

            return false;
        }

        /// <summary>Detect presence of a key so an empty <c>""</c> value can clear tokens/directory.</summary>
        private static bool ModifyPayloadContainsKey(Dictionary<string, object> payload, string key)
        {
            if (payload == null)
            {
                return false;
            }

            foreach (var k in payload.Keys)
            {
                if (string.Equals(k, key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first "procedureOverrides" entry, matched without regard to case, whose
        /// value is a Dictionary&lt;string, object&gt;. A matching key with any other value type is
        /// passed over and the scan goes on.
        /// </summary>
        private static Dictionary<string, object> GetProcedureOverridesPayload(Dictionary<string, object> payload)
        {
            if (payload == null)
            {
                return null;
            }

            foreach (var kv in payload)
            {
                if (string.Equals(kv.Key, "procedureOverrides", StringComparison.OrdinalIgnoreCase)
                    && kv.Value is Dictionary<string, object> p)
                {
                    return p;
                }
            }

            return null;
        }
    }
}
