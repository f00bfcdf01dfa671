/*
 * Serves the DSC instrument's queue requests: listing, adding, moving, inserting and removing
 * experiments, queue status, loading a sequence file, and validation. Each handler reads QueueType
 * from request.Info and its other parameters from the InfoEx dictionary. It does every queue read
 * and change inside an App.InvokeForUI delegate that fills captured locals, then writes results
 * and any ErrorCode into InfoEx once that call returns. Positions given by a client count within
 * the Design or Running filtered list and are mapped to indices in the full Tests collection
 * before InsertTest or MoveTest. Every handler returns true on every path and reports failure only
 * through ErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using RequestCenter;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosMercuryDSC
{
	public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance, IDataSupportsIntelligentAnalysis
	{
        /// <summary>
        /// Finds a DSC queue test by stable experiment Id across Running, Design, and the full Tests collection.
        /// </summary>
        private static ITest FindDscQueueTestByExperimentId(ITestService testService, Guid experimentId)
        {
            // With no service there is nothing to search, so callers get null and report
            // EXPERIMENT_NOT_FOUND.
            if (testService == null)
                return null;

            // The Running list is searched first and Design second, so if an Id appeared in both
            // lists the running-queue entry would be returned.
            foreach (ITest t in testService.GetListFilteredTests(FilterType.Running))
            {
                if (t.RestExperimentId == experimentId)
                    return t;
            }

            foreach (ITest t in testService.GetListFilteredTests(FilterType.Design))
            {
                if (t.RestExperimentId == experimentId)
                    return t;
            }

            // Fallback over the whole collection finds tests that neither filtered list holds;
            // only this loop guards against null entries.
            foreach (ITest t in testService.Tests)
            {
                if (t != null && t.RestExperimentId == experimentId)
                    return t;
            }

            return null;
        }

        private static void DscUpdateTestAfterRestApiPopulation(ITest test)
        {
            // DscTest gets an update that leaves sensors untouched, and any other test type gets
            // the general update; Add applies this to its clone after setting the status.
            DscTest dscTest = test as DscTest;
            if (dscTest != null)
                dscTest.UpdateTestToCurrentParametersWithoutAdjustingSensorsFromCortex();
            else
                test.UpdateTestToCurrentParameters();
        }

        /// <summary>
        /// A null test maps to Running, and so does every status other than Design, including
        /// Queued and Running.
        /// </summary>
        private static FilterType ResolveDscFilterTypeForQueueTest(ITest test)
        {
            if (test == null)
                return FilterType.Running;
            return test.Status == MercuryTestStatus.Design ? FilterType.Design : FilterType.Running;
        }

        /// <summary>
        /// Worked cases: 7 returns 7; 5L returns 5; "12" returns 12; "abc" or "3.5" fail to parse
        /// and return defaultValue.
        /// </summary>
        private static int TryParseDscInt(object value, int defaultValue)
        {
            if (value == null)
                return defaultValue;
            if (value is int i)
                return i;
            // A long outside the int range falls through to the string parse, which also fails, so
            // 5000000000L yields defaultValue.
            if (value is long l && l >= int.MinValue && l <= int.MaxValue)
                return (int)l;
            return int.TryParse(value.ToString(), out int parsed) ? parsed : defaultValue;
        }

        /// <summary>
        /// Resolves and validates a DSC sequence file path against the application base directory
        /// and the user's Documents folder. Returns false if the path escapes
        /// both roots, preventing traversal attacks via the SequenceId request parameter.
        /// </summary>
        private static bool IsPathSafeForDscSequenceLoad(string path, out string resolvedPath)
        {
            // resolvedPath stays null on every false return, so callers may use it only after a
            // true result.
            resolvedPath = null;
            try
            {
                // GetFullPath resolves a relative path against the current directory and folds
                // ".." segments, so the prefix test compares the normalized path and not the raw
                // request text.
                string full = Path.GetFullPath(path);
                string appBase = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                string userDocuments = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                // The comparison is an ordinal, case-insensitive prefix match against either root.
                if (full.StartsWith(appBase, StringComparison.OrdinalIgnoreCase) ||
                    full.StartsWith(userDocuments, StringComparison.OrdinalIgnoreCase))
                {
                    resolvedPath = full;
                    return true;
                }
                return false;
            }
            catch
            {
                // An exception from any path call, for example on a malformed path, counts as not
                // allowed instead of reaching the caller.
                return false;
            }
        }

        private bool HandleDscListExperiments(IRequest request, ITestService testService)
        {
            // QueueType defaults to "running" when Info is null or the key is absent; any value
            // other than "design" (ignoring case) selects the Running list.
            string queueTypeInfo, queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";

            FilterType filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.Design : FilterType.Running;
            List<Dictionary<string, object>> experiments = null;
            bool isRunning = false;
            // Stays -1 when no test in the chosen list has Running status.
            int currentExperimentIndex = -1;

            App.InvokeForUI(new Action(delegate
            {
                List<ITest> list = testService.GetListFilteredTests(filterType);
                experiments = new List<Dictionary<string, object>>();
                for (int i = 0; i < list.Count; i++)
                {
                    ITest test = list[i];
                    Dictionary<string, object> item = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "ExperimentId", test.RestExperimentId.ToString() },
                        { "Position", i + 1 },
                        { "Status", MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(test.Status) },
                        { "Name", test.ProcedureName ?? test.SampleName ?? string.Empty }
                    };
                    // The tray position key is written only for IDscTest items whose reference pan
                    // number is positive; zero or negative leaves it out.
                    if (test is IDscTest dsc && dsc.ReferencePanNumber > 0)
                        item["ReferencePanTrayPosition"] = dsc.ReferencePanNumber;
                    experiments.Add(item);
                }
                // IsRunning comes from the execution service, while the index is searched in the
                // filtered list, so listing the Design queue can give IsRunning true together with
                // index -1.
                isRunning = base.TheExecutionService?.CurrentTest != null;
                ITest running = list.FirstOrDefault((ITest t) => t.Status == MercuryTestStatus.Running);
                currentExperimentIndex = running != null ? list.IndexOf(running) : -1;
            }), Array.Empty<object>());

            // The cast requires InfoEx to be a Dictionary<string, object>; Experiments falls back
            // to an empty list if the delegate never assigned it.
            var isrDsc = (Dictionary<string, object>)request.InfoEx;
            isrDsc["Experiments"] = experiments ?? new List<Dictionary<string, object>>();
            isrDsc["IsRunning"] = isRunning;
            isrDsc["CurrentExperimentIndex"] = currentExperimentIndex;
            return true;
        }

        private bool HandleDscAddExperiment(IRequest request, ITestService testService)
        {
            Guid experimentId;
            // An Id that does not parse ends the request here with no queue change, still
            // returning true.
            if (!TryParseDscExperimentId(request, out experimentId))
                return true;

            string queueTypeInfo, queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";

            object posRaw;
            // Position is read from InfoEx and is 0-based here (0 is queue position 1, as the
            // error text shows), unlike the 1-based Position in the listing; -1 means append.
            int position = TryParseDscInt(
                ((Dictionary<string, object>)request.InfoEx).TryGetValue("Position", out posRaw) ? posRaw : null,
                -1);
            // A design request creates a Design test, and anything else creates a Queued test that
            // shows up in the Running list.
            MercuryTestStatus targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Queued;
            FilterType filterType = targetStatus == MercuryTestStatus.Design ? FilterType.Design : FilterType.Running;

            List<string> addedIds = new List<string>();
            string errorCode = null;
            string errorMessage = null;

            App.InvokeForUI(new Action(delegate
            {
                // Position 0 in the running queue is refused while anything is running, since that
                // slot would come ahead of the running experiment.
                if (position == 0 && targetStatus != MercuryTestStatus.Design && testService.Tests.Any((ITest x) => x.Status == MercuryTestStatus.Running))
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "Cannot insert at queue position 1 while an experiment is running.";
                    return;
                }

                ReadOnlyCollection<ITest> allTests = testService.Tests;
                ITest source = null;
                // The source is looked up only in the full Tests collection, without the
                // Running/Design order that FindDscQueueTestByExperimentId uses.
                foreach (ITest t in allTests)
                {
                    if (t.RestExperimentId == experimentId)
                    {
                        source = t;
                        break;
                    }
                }

                if (source == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // The insert takes a clone, so the source experiment stays where it is; the clone
                // gets the target status before the DSC-specific update.
                ITest item = (ITest)((ICloneable)source).Clone();
                item.Status = targetStatus;
                DscUpdateTestAfterRestApiPopulation(item);

                List<ITest> filteredList = testService.GetListFilteredTests(filterType);
                // With a filtered list of 3, Position 1 inserts at the global index of
                // filteredList[1]; Position 3, -1 or 7 all fall back to filteredList.Count and
                // append at allTests.Count.
                int insertPosition = position >= 0 && position <= filteredList.Count ? position : filteredList.Count;
                int globalInsertIndex = insertPosition < filteredList.Count
                    ? allTests.IndexOf(filteredList[insertPosition])
                    : allTests.Count;

                // The code does not rely on InsertTest to report refusal; instead it checks
                // afterwards whether the item is in Tests.
                testService.InsertTest(globalInsertIndex, item);

                if (!testService.Tests.Contains(item))
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "Queue insert was rejected (e.g. cannot insert before a running experiment).";
                    return;
                }

                // At most one Id is ever added, so the reported Count is 0 or 1.
                addedIds.Add(item.RestExperimentId.ToString());
            }), Array.Empty<object>());

            // AddedExperimentIds and Count are written even on error, where they are an empty list
            // and 0.
            var isrAdd = (Dictionary<string, object>)request.InfoEx;
            isrAdd["AddedExperimentIds"] = addedIds;
            isrAdd["Count"] = addedIds.Count;
            if (errorCode != null)
            {
                isrAdd["ErrorCode"] = errorCode;
                if (!string.IsNullOrEmpty(errorMessage))
                    isrAdd["ErrorMessage"] = errorMessage;
            }
            return true;
        }

        private bool HandleDscMoveExperiment(IRequest request, ITestService testService)
        {
            Guid experimentId;
            if (!TryParseDscExperimentId(request, out experimentId))
                return true;

            object posRaw;
            // NewPosition is a 0-based index in the item's own filtered list and defaults to 0
            // when missing or not parseable.
            int newPosition = TryParseDscInt(
                ((Dictionary<string, object>)request.InfoEx).TryGetValue("NewPosition", out posRaw) ? posRaw : null,
                0);
            string errorCode = null;

            App.InvokeForUI(new Action(delegate
            {
                ITest item = FindDscQueueTestByExperimentId(testService, experimentId);
                if (item == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // The list comes from the test's own status and not from QueueType, so a Design
                // test is always moved within the Design list.
                FilterType listFilter = ResolveDscFilterTypeForQueueTest(item);
                List<ITest> filteredTests = testService.GetListFilteredTests(listFilter);
                int currentFilteredPos = -1;
                for (int i = 0; i < filteredTests.Count; i++)
                {
                    if (filteredTests[i].RestExperimentId == experimentId)
                    {
                        currentFilteredPos = i;
                        break;
                    }
                }

                // A test found only by the fallback over all Tests, and absent from its filtered
                // list, is also reported as not found.
                if (currentFilteredPos < 0)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // The valid range is 0 to Count - 1, because the target must be an existing slot.
                if (newPosition < 0 || newPosition >= filteredTests.Count)
                {
                    errorCode = "INVALID_PARAMETER";
                    return;
                }

                // Moving to the current slot succeeds with no call and no error code.
                if (currentFilteredPos == newPosition)
                    return;

                // Map queue-list index to global test indices expected by ITestsManagement.MoveTest
                int oldGlobalIndex = testService.Tests.IndexOf(item);
                // If filtered [A,B,C] sit at global 0, 2 and 5, moving A to position 2 calls
                // MoveTest(0, 5).
                int newGlobalIndex = testService.Tests.IndexOf(filteredTests[newPosition]);
                testService.MoveTest(oldGlobalIndex, newGlobalIndex);
            }), Array.Empty<object>());

            if (errorCode != null)
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = errorCode;
            return true;
        }

        private bool HandleDscInsertExperiment(IRequest request, ITestService testService)
        {
            Guid experimentId;
            if (!TryParseDscExperimentId(request, out experimentId))
                return true;

            object idxRaw;
            // InsertIndex defaults to 0 when missing or not parseable.
            int insertIndex = TryParseDscInt(
                ((Dictionary<string, object>)request.InfoEx).TryGetValue("InsertIndex", out idxRaw) ? idxRaw : null,
                0);

            string errorCode = null;
            App.InvokeForUI(new Action(delegate
            {
                ITest item = FindDscQueueTestByExperimentId(testService, experimentId);
                if (item == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                FilterType listFilter = ResolveDscFilterTypeForQueueTest(item);
                List<ITest> filteredTests = testService.GetListFilteredTests(listFilter);
                // The range is checked against the list before removal and allows Count itself;
                // after removal the list is one shorter, so InsertIndex equal to the old Count
                // takes the append branch.
                if (insertIndex < 0 || insertIndex > filteredTests.Count)
                {
                    errorCode = "INVALID_PARAMETER";
                    return;
                }

                // The list-relative insert index refers to the filtered list after removal.
                int originalIndex = testService.Tests.IndexOf(item);
                testService.RemoveTest(item);
                // Both lists are read again after removal, so the indices below reflect the
                // shorter collection. With [A,B,C] and A moved to InsertIndex 1, afterRemove is
                // [B,C] and A goes in before C.
                List<ITest> afterRemove = testService.GetListFilteredTests(listFilter);
                ReadOnlyCollection<ITest> allTests = testService.Tests;
                int globalInsertIndex = insertIndex < afterRemove.Count
                    ? allTests.IndexOf(afterRemove[insertIndex])
                    : allTests.Count;

                testService.InsertTest(globalInsertIndex, item);
                // A rejected insert is detected with Contains, and the test is put back in its
                // original slot.
                if (!testService.Tests.Contains(item))
                {
                    // The restore insert is not checked again; the request reports
                    // INVALID_PARAMETER either way.
                    testService.InsertTest(originalIndex, item);
                    errorCode = "INVALID_PARAMETER";
                }
            }), Array.Empty<object>());

            if (errorCode != null)
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = errorCode;
            return true;
        }

        private bool HandleDscRemoveExperiment(IRequest request, ITestService testService)
        {
            Guid experimentId;
            if (!TryParseDscExperimentId(request, out experimentId))
                return true;
            string errorCode = null;

            App.InvokeForUI(new Action(delegate
            {
                ITest item = FindDscQueueTestByExperimentId(testService, experimentId);
                if (item == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }
                // Only a test with Running status is refused as busy; a test with any other status
                // is removed.
                if (item.Status == MercuryTestStatus.Running)
                {
                    errorCode = "INSTRUMENT_BUSY";
                    return;
                }

                testService.RemoveTest(item);
            }), Array.Empty<object>());

            if (errorCode != null)
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = errorCode;
            return true;
        }

        private bool HandleDscGetQueueStatus(IRequest request, ITestService testService, IExecutionService executionService)
        {
            EnsureDscInfoEx(request);
            string queueTypeInfo, queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";

            FilterType filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.Design : FilterType.Running;
            App.InvokeForUI(new Action(delegate
            {
                List<ITest> list = testService.GetListFilteredTests(filterType);
                ((Dictionary<string, object>)request.InfoEx)["Count"] = list.Count;
                ThermalRestQueueStatusTiming.PopulateRunningExperimentInfo(executionService, testService, (Dictionary<string, object>)request.InfoEx);
                ThermalRestQueueStatusTiming.PopulateInfoEx(executionService, (Dictionary<string, object>)request.InfoEx);
            }), Array.Empty<object>());
            return true;
        }

        private bool HandleDscLoadSequence(IRequest request, ITestService testService)
        {
            EnsureDscInfoEx(request);

            object seqIdObj;
            // A missing SequenceId gives INVALID_PARAMETER, while a present value that is empty or
            // not a string gives SEQUENCE_NOT_FOUND; for example SequenceId 42 as an int becomes
            // null through the as-cast.
            if (!((Dictionary<string, object>)request.InfoEx).TryGetValue("SequenceId", out seqIdObj))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                return true;
            }
            string seqFile = seqIdObj as string;
            if (string.IsNullOrEmpty(seqFile))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "SEQUENCE_NOT_FOUND";
                return true;
            }

            string resolvedSeqPath;
            // The root check runs before File.Exists, so a path outside both roots gives
            // INVALID_PARAMETER whether or not the file exists.
            if (!IsPathSafeForDscSequenceLoad(seqFile, out resolvedSeqPath))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
                return true;
            }
            // Existence is checked on the normalized path, which is also the path handed to the
            // loader.
            if (!File.Exists(resolvedSeqPath))
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "SEQUENCE_NOT_FOUND";
                return true;
            }

            string queueTypeInfo, queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";

            MercuryTestStatus status = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)
                ? MercuryTestStatus.Design
                : MercuryTestStatus.Queued;
            FilterType filterType = status == MercuryTestStatus.Design
                ? FilterType.Design
                : FilterType.Running;

            var addedIds = new List<string>();
            string errorCode = null;
            string errorMessage = null;
            App.InvokeForUI(new Action(delegate
            {
                // Ids are snapshotted as strings before loading, and the difference afterwards
                // gives the new experiments: before {A,B}, after {A,B,C,D} reports [C,D].
                var existingIds = new HashSet<string>(
                    testService.GetListFilteredTests(filterType).Select(t => t.RestExperimentId.ToString()));
                // The cast requires the service to also implement IQueueInfo; a false result
                // leaves addedIds empty.
                bool ok = ((IQueueInfo)testService).LoadSequenceSequential(status, resolvedSeqPath);
                if (!ok)
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = "Failed to load sequence from file (invalid format or incompatible content).";
                    return;
                }
                var after = testService.GetListFilteredTests(filterType);
                foreach (ITest t in after)
                {
                    string id = t.RestExperimentId.ToString();
                    if (!existingIds.Contains(id))
                        addedIds.Add(id);
                }
            }), Array.Empty<object>());

            // On failure only ErrorCode and ErrorMessage are written, so unlike Add, no
            // AddedExperimentIds or Count keys appear.
            if (errorCode != null)
            {
                var infoExErr = (Dictionary<string, object>)request.InfoEx;
                infoExErr["ErrorCode"] = errorCode;
                infoExErr["ErrorMessage"] = errorMessage;
                return true;
            }

            var infoEx = (Dictionary<string, object>)request.InfoEx;
            infoEx["AddedExperimentIds"] = addedIds;
            infoEx["Count"] = addedIds.Count;
            return true;
        }

        private bool HandleDscValidateQueue(IRequest request, ITestService testService)
        {
            EnsureDscInfoEx(request);

            string queueTypeInfo, queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";

            FilterType filterType = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.Design : FilterType.Running;
            List<Dictionary<string, object>> invalid = new List<Dictionary<string, object>>();
            bool overallValid = true;
            App.InvokeForUI(new Action(delegate
            {
                // ValidateTest must run before IsValid is read, so validity reflects the test's
                // current parameters; only invalid tests are listed.
                foreach (ITest t in testService.GetListFilteredTests(filterType))
                {
                    t.ValidateTest();
                    if (!t.IsValid)
                    {
                        overallValid = false;
                        List<Dictionary<string, object>> errs = new List<Dictionary<string, object>>();
                        // A message entry is added only when IsValidInfo is not blank, so an
                        // invalid test can come back with an empty Errors list.
                        if (!string.IsNullOrWhiteSpace(t.IsValidInfo))
                            errs.Add(new Dictionary<string, object>
                            {
                                { "Code", "VALIDATION_ERROR" },
                                { "Message", t.IsValidInfo },
                                { "Path", "" }
                            });
                        invalid.Add(new Dictionary<string, object>
                        {
                            { "ExperimentId", t.RestExperimentId.ToString() },
                            { "Valid", false },
                            { "Errors", errs },
                            { "Warnings", new List<Dictionary<string, object>>() }
                        });
                    }
                }
            }), Array.Empty<object>());

            var isrValidate = (Dictionary<string, object>)request.InfoEx;
            // An empty queue leaves overallValid true and InvalidExperiments empty.
            isrValidate["Valid"] = overallValid;
            isrValidate["InvalidExperiments"] = invalid;
            return true;
        }

        private bool HandleDscValidateQueuedExperiment(IRequest request, ITestService testService)
        {
            Guid experimentId;
            if (!TryParseDscExperimentId(request, out experimentId))
                return true;

            EnsureDscInfoEx(request);

            List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> warnings = new List<Dictionary<string, object>>();
            // found tells "no such experiment" apart from a valid one, because valid starts as
            // true before the lookup.
            bool valid = true;
            bool found = false;

            App.InvokeForUI(new Action(delegate
            {
                ITest test = FindDscQueueTestByExperimentId(testService, experimentId);
                if (test == null)
                    return;
                found = true;
                test.ValidateTest();
                valid = test.IsValid;
                if (!valid && !string.IsNullOrWhiteSpace(test.IsValidInfo))
                    errors.Add(new Dictionary<string, object>
                    {
                        { "Code", "VALIDATION_ERROR" },
                        { "Message", test.IsValidInfo },
                        { "Path", "" }
                    });
            }), Array.Empty<object>());

            // A missing experiment gets only ErrorCode; Valid, Errors and Warnings are not
            // written.
            if (!found)
            {
                ((Dictionary<string, object>)request.InfoEx)["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
                return true;
            }

            var infoEx = (Dictionary<string, object>)request.InfoEx;
            infoEx["Valid"] = valid;
            infoEx["Errors"] = errors;
            // Warnings is always an empty list, since no code here adds to it.
            infoEx["Warnings"] = warnings;
            return true;
        }
	}
}
