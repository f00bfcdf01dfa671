/*
 * Serves instrument requests against the test service: looking up one experiment's details,
 * reading, replacing or deleting the tray's reference pans, and appending new experiments to the
 * queue, optionally marking a reference pan first. Every tray or queue access runs inside a
 * delegate passed to InvokeForUI, and the handlers read that delegate's captured variables right
 * after the call returns, so they rely on it having run by then. A pan counts as a reference pan
 * only through its SensorPosition, and pans are matched by PanNumber, never by list index. Tray
 * edits are saved with SaveTray only when a helper reports trayMutated, and a failed save becomes
 * TRAY_PERSIST_FAILED. Results and errors go back through request.InfoEx under keys such as
 * "Data", "Pans", "ErrorCode" and "ErrorMessage".
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// MercurySDT instrument, inheriting from the common MercuryCommonInstrument base
    /// and implementing IToolWindowProvider
    /// </summary>
    public partial class TriosMercurySdtInstrument :
                                TriosMercuryCommonInstrument,
                            IToolWindowProvider,
                                IInstrumentDataImportSupport,
                                IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Finds the test whose RestExperimentId matches, looking in the to-be-run list first and
        /// then the completed list, and stores its detail dictionary under "Data". Every path
        /// returns true, so the request always counts as handled.
        /// </summary>
        private bool HandleSdtGetExperimentDetails(RequestCenter.IRequest request, CalroVex.MercuryCommonTestService.ITestService testService)
        {
            // When the id cannot be parsed, the method returns at once and adds nothing to InfoEx
            // here.
            if (!TryParseSdtExperimentId(request, out Guid experimentId))
            {
                return true;
            }

            // Stays null unless the delegate finds a match, and that null is what selects
            // EXPERIMENT_NOT_FOUND below.
            Dictionary<string, object> data = null;
            CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                List<CalroVex.MercuryCommonTestService.ITest> toBeRun = testService.GetListFilteredTests(CalroVex.MercuryCommonTestService.Model.Enums.FilterType.ToBeRun);
                List<CalroVex.MercuryCommonTestService.ITest> completed = testService.GetListFilteredTests(CalroVex.MercuryCommonTestService.Model.Enums.FilterType.Completed);

                CalroVex.MercuryCommonTestService.ITest test = null;
                // The index is relative to whichever list the test was found in, so the first
                // completed test gets 0, just as the first to-be-run test does.
                int index = -1;

                foreach (CalroVex.MercuryCommonTestService.ITest t in toBeRun)
                {
                    if (t.RestExperimentId == experimentId)
                    {
                        test = t;
                        index = toBeRun.IndexOf(t);
                        break;
                    }
                }

                // Completed tests are searched only when no to-be-run test matched, so a to-be-run
                // test wins if both lists hold the same id.
                if (test == null)
                {
                    foreach (CalroVex.MercuryCommonTestService.ITest t in completed)
                    {
                        if (t.RestExperimentId == experimentId)
                        {
                            test = t;
                            index = completed.IndexOf(t);
                            break;
                        }
                    }
                }

                if (test != null)
                {
                    data = BuildSdtExperimentDetailDict(test, index);
                }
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
        /// Applies optional reference-pan hints from a queue add/update dictionary (avoids extra PUT /reference-pans round trips).
        /// </summary>
        private static bool TryMergeSdtReferencePanTrayFromQueueDict(
            CalroVex.MercuryCommonTestService.ITestService testService,
            Dictionary<string, object> d,
            out bool trayMutated,
            out string errorCode,
            out string errorMessage)
        {
            // Every path below returns true and leaves both error outputs null; only trayMutated
            // carries information back to the caller.
            trayMutated = false;
            errorCode = null;
            errorMessage = null;
            if (d == null || testService?.Tray == null)
            {
                return true;
            }

            // A missing key, a value GetDictInt cannot read as an int, or 0 all mean there is no
            // hint, and the tray is left unchanged.
            if (!GetDictInt(d, "referenceTrayPosition", out int panNum) || panNum == 0)
            {
                return true;
            }

            // A pan number that is not on the tray is ignored without an error.
            CalroVex.MercuryCommonTestService.IThermalPan pan = testService.Tray.FirstOrDefault(p => p != null && p.PanNumber == panNum);
            if (pan == null)
            {
                return true;
            }

            // Collected before any change, so it holds the pans that were already reference pans
            // when the hint arrived.
            SdtCollectReferencePanNumbers(testService, out HashSet<int> refPans);
            string refPanTypeStr = GetDictString(d, "referencePanType");
            // The pan type is changed only when referencePanType is given, but the reference
            // position below is set either way.
            bool promote = !string.IsNullOrEmpty(refPanTypeStr);

            // Example: referenceTrayPosition 12 with pan 12 at Sample and no reference pan
            // numbered 12 moves pan 12 to Reference and sets trayMutated.
            if (!refPans.Contains(panNum) && pan.SensorPosition != MercurySensorLocation.Reference)
            {
                pan.SensorPosition = MercurySensorLocation.Reference;
                trayMutated = true;
            }

            if (!promote)
            {
                return true;
            }

            // The type is applied only to a pan that is now at the reference position.
            if (pan.SensorPosition != MercurySensorLocation.Reference)
            {
                return true;
            }

            List<MercuryPanType> types = testService.InstrumentService?.PanTypesList;
            if (!string.IsNullOrEmpty(refPanTypeStr) && types != null)
            {
                // Matches the enum name case-insensitively first, then tries
                // TryMapSdtOpenApiPanTypeSynonym; a name that matches neither leaves the type as
                // it was, with no error.
                MercuryPanType match = types.FirstOrDefault(x =>
                    string.Equals(x.PanType.ToString(), refPanTypeStr, StringComparison.OrdinalIgnoreCase));
                if (match == null && TryMapSdtOpenApiPanTypeSynonym(refPanTypeStr, out MercuryPanTypesEnum wire))
                {
                    match = types.FirstOrDefault(x => x.PanType == wire);
                }
                if (match != null)
                {
                    pan.PanType = match.PanType;
                    trayMutated = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Dispatches on the exact, case-sensitive Command string. It returns false when there is
        /// no test service or the command is not one of the three below; a recognised command
        /// returns true even when it fails, with the error written to InfoEx.
        /// </summary>
        private bool HandleSdtReferencePansRequest(RequestCenter.IRequest request)
        {
            EnsureSdtInfoEx(request);
            CalroVex.MercuryCommonTestService.ITestService testService = TheTestService;
            if (testService == null)
            {
                return false;
            }

            if (string.Equals(request.Command, "GET_REFERENCE_PANS", StringComparison.Ordinal))
            {
                List<Dictionary<string, object>> copy = null;
                CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
                {
                    copy = BuildSdtReferencePansListFromTray(testService);
                }));
                // A null result is replaced by an empty list, so "Pans" is always present in the
                // response.
                request.InfoEx["Pans"] = copy ?? (object)new List<Dictionary<string, object>>();
                return true;
            }

            if (string.Equals(request.Command, "PUT_REFERENCE_PANS", StringComparison.Ordinal))
            {
                // Any IEnumerable is accepted; items that are not string-keyed dictionaries are
                // skipped later without an error.
                if (!request.InfoEx.TryGetValue("Pans", out object panObj) || !(panObj is IEnumerable panEnumerable))
                {
                    request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                    request.InfoEx["ErrorMessage"] = "Pans list is required";
                    return true;
                }

                List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                foreach (object item in panEnumerable)
                {
                    if (item is Dictionary<string, object> dict)
                    {
                        // The copy uses a case-insensitive comparer, so "panNumber" and
                        // "PanNumber" both satisfy the key lookups.
                        list.Add(new Dictionary<string, object>(dict, StringComparer.OrdinalIgnoreCase));
                    }
                }

                // Defaults to replacing the whole table when the flag is missing or null;
                // Convert.ToBoolean accepts a bool, the strings "true" and "false", or a number
                // (non-zero means true), and any other value is rejected.
                bool replaceEntireTable = true;
                if (request.InfoEx.TryGetValue(InfoExReplaceEntireReferencePans, out object replaceObj)
                    && replaceObj != null)
                {
                    try
                    {
                        replaceEntireTable = Convert.ToBoolean(replaceObj);
                    }
                    catch
                    {
                        request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                        request.InfoEx["ErrorMessage"] = "Replace flag must be a boolean.";
                        return true;
                    }
                }

                string applyErrorCode = null;
                string applyErrorMessage = null;
                bool trayMutated = false;
                bool saveOk = true;
                CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
                {
                    // On failure the tray is left as validation found it, trayMutated stays false,
                    // and the save is skipped.
                    if (!TryApplySdtReferencePansFromRestPayload(
                            testService,
                            list,
                            replaceEntireTable,
                            out trayMutated,
                            out applyErrorCode,
                            out applyErrorMessage))
                    {
                        return;
                    }

                    if (trayMutated)
                    {
                        // Saves only when the tray was changed; otherwise saveOk keeps its initial
                        // true.
                        saveOk = SaveTray(testService.Tray, "");
                    }
                }));

                // An error from applying the payload is reported ahead of any save failure.
                if (applyErrorCode != null)
                {
                    request.InfoEx["ErrorCode"] = applyErrorCode;
                    if (applyErrorMessage != null)
                    {
                        request.InfoEx["ErrorMessage"] = applyErrorMessage;
                    }

                    return true;
                }

                if (trayMutated && !saveOk)
                {
                    request.InfoEx["ErrorCode"] = "TRAY_PERSIST_FAILED";
                    request.InfoEx["ErrorMessage"] =
                        "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";

                    return true;
                }

                return true;
            }

            // Demotes one pan given by "PanNumber"; the pan must currently be at the reference
            // position.
            if (string.Equals(request.Command, "DELETE_REFERENCE_PAN", StringComparison.Ordinal))
            {
                if (!request.InfoEx.TryGetValue("PanNumber", out object panObj))
                {
                    request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                    request.InfoEx["ErrorMessage"] = "PanNumber is required.";
                    return true;
                }

                int panNum;
                try
                {
                    // Convert.ToInt32 accepts numbers and numeric strings and rounds doubles to
                    // the nearest integer, so 26.6 becomes 27; a string like "26.5" throws and is
                    // reported as INVALID_PARAMETER.
                    panNum = Convert.ToInt32(panObj);
                }
                catch
                {
                    request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                    request.InfoEx["ErrorMessage"] = "PanNumber must be an integer.";
                    return true;
                }

                string applyErrorCode = null;
                string applyErrorMessage = null;
                bool trayMutated = false;
                bool saveOk = true;
                CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
                {
                    List<CalroVex.MercuryCommonTestService.IThermalPan> tray = testService.Tray;
                    if (tray == null)
                    {
                        applyErrorCode = "INTERNAL_ERROR";
                        applyErrorMessage = "Tray is not available";
                        return;
                    }

                    // Only a pan that is at the reference position with this number qualifies.
                    CalroVex.MercuryCommonTestService.IThermalPan pan = tray.FirstOrDefault(p =>
                        p != null
                        && p.SensorPosition == MercurySensorLocation.Reference
                        && p.PanNumber == panNum);

                    if (pan == null)
                    {
                        // A second search only picks the error message, telling an unknown number
                        // apart from a slot that exists but is not a reference slot.
                        CalroVex.MercuryCommonTestService.IThermalPan any = tray.FirstOrDefault(p => p != null && p.PanNumber == panNum);
                        applyErrorCode = "INVALID_PARAMETER";
                        applyErrorMessage = any == null
                            ? "No tray slot with panNumber " + panNum + "."
                            : "Pan " + panNum + " is not a reference slot (see GET /reference-pans).";
                        return;
                    }

                    // Demotion is followed by an immediate save, and trayMutated is always true
                    // here, so a failed save becomes TRAY_PERSIST_FAILED.
                    DemoteSdtReferencePanFromReferenceTableToSample(pan);
                    trayMutated = true;

                    saveOk = SaveTray(tray, "");
                }));

                if (applyErrorCode != null)
                {
                    request.InfoEx["ErrorCode"] = applyErrorCode;
                    if (applyErrorMessage != null)
                    {
                        request.InfoEx["ErrorMessage"] = applyErrorMessage;
                    }

                    return true;
                }

                if (trayMutated && !saveOk)
                {
                    request.InfoEx["ErrorCode"] = "TRAY_PERSIST_FAILED";
                    request.InfoEx["ErrorMessage"] =
                        "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";

                    return true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds one case-insensitive dictionary per reference pan, with PanNumber and
        /// TrayPosition holding the same number, sorted ascending. Example: reference pans 28 and
        /// 26 give the entries 26, then 28.
        /// </summary>
        private static List<Dictionary<string, object>> BuildSdtReferencePansListFromTray(CalroVex.MercuryCommonTestService.ITestService testService)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            List<CalroVex.MercuryCommonTestService.IThermalPan> tray = testService?.Tray;
            if (tray == null)
            {
                return list;
            }

            foreach (CalroVex.MercuryCommonTestService.IThermalPan pan in tray)
            {
                if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
                {
                    continue;
                }

                int panNum = pan.PanNumber;
                list.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "PanNumber", panNum },
                    { "TrayPosition", panNum },
                    { "PanType", pan.PanType.ToString() }
                });
            }

            list.Sort((a, b) =>
            {
                int ai = a.TryGetValue("PanNumber", out object av) && av is int ia ? ia : 0;
                int bi = b.TryGetValue("PanNumber", out object bv) && bv is int ib ? ib : 0;
                return ai.CompareTo(bi);
            });

            return list;
        }

        /// <summary>
        /// "PanNumber" takes priority over its "TrayPosition" alias; whether the key's case matters
        /// depends on the dictionary's comparer.
        /// </summary>
        private static bool GetDictPanNumber(Dictionary<string, object> d, out int value)
        {
            if (GetDictInt(d, "PanNumber", out value))
            {
                return true;
            }

            return GetDictInt(d, "TrayPosition", out value);
        }

        /// <summary>
        /// Tray pans #1–25 are sample; #26–30 are reference.
        /// </summary>
        private static void ResetSdtTrayPanToFactoryRole(CalroVex.MercuryCommonTestService.IThermalPan pan)
        {
            if (pan == null)
            {
                return;
            }

            // Example: pan 27 becomes Reference and aluminum, while pan 31 keeps its position and
            // type. Masses are cleared in every case.
            int p = pan.PanNumber;
            if (p >= 1 && p <= 25)
            {
                pan.SensorPosition = MercurySensorLocation.Sample;
                pan.PanType = MercuryPanTypesEnum.Aluminum;
            }
            else if (p >= 26 && p <= 30)
            {
                pan.SensorPosition = MercurySensorLocation.Reference;
                pan.PanType = MercuryPanTypesEnum.Aluminum;
            }

            // Passing true clears SampleMass and false clears PanMass; the results are ignored.
            TrySdtSetPanMassQuiet(pan, true, 0);
            TrySdtSetPanMassQuiet(pan, false, 0);
        }

        /// <summary>
        /// DELETE-only: move a reference slot off the reference table (sample slot, type aluminum), clear masses.
        /// Does not renumber slots or move other pans into reference.
        /// </summary>
        private static void DemoteSdtReferencePanFromReferenceTableToSample(CalroVex.MercuryCommonTestService.IThermalPan pan)
        {
            // A pan that is not at the reference position is left untouched, so a second call
            // changes nothing.
            if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
            {
                return;
            }

            pan.SensorPosition = MercurySensorLocation.Sample;
            pan.PanType = MercuryPanTypesEnum.Aluminum;
            TrySdtSetPanMassQuiet(pan, true, 0);
            TrySdtSetPanMassQuiet(pan, false, 0);
        }

        /// <summary>
        /// Returns false only when there is no tray; the set is always created, and repeated pan
        /// numbers fold into a single entry.
        /// </summary>
        private static bool SdtCollectAllTrayPanNumbers(CalroVex.MercuryCommonTestService.ITestService testService, out HashSet<int> panNumbers)
        {
            panNumbers = new HashSet<int>();
            if (testService?.Tray == null)
            {
                return false;
            }

            foreach (CalroVex.MercuryCommonTestService.IThermalPan pan in testService.Tray)
            {
                if (pan != null)
                {
                    panNumbers.Add(pan.PanNumber);
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the whole payload before making any change, so a rejected payload leaves the
        /// tray as it was. With replaceEntireTable, reference pans that are not listed are reset;
        /// without it, listed pans are only added to or updated.
        /// </summary>
        private static bool TryApplySdtReferencePansFromRestPayload(
            CalroVex.MercuryCommonTestService.ITestService testService,
            List<Dictionary<string, object>> list,
            bool replaceEntireTable,
            out bool trayMutated,
            out string errorCode,
            out string errorMessage)
        {
            trayMutated = false;
            errorCode = null;
            errorMessage = null;

            if (testService?.Tray == null)
            {
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Tray is not available";
                return false;
            }

            if (!SdtCollectAllTrayPanNumbers(testService, out HashSet<int> trayPanNumbers))
            {
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Tray is not available";
                return false;
            }

            // An empty list in replace mode resets every reference pan to its factory role.
            // Example: reference pans 12 and 27 become a sample pan (12) and a reference pan (27),
            // both aluminum with masses cleared. In merge mode an empty list changes nothing.
            if (list == null || list.Count == 0)
            {
                if (replaceEntireTable)
                {
                    foreach (CalroVex.MercuryCommonTestService.IThermalPan pan in testService.Tray)
                    {
                        if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
                        {
                            continue;
                        }

                        ResetSdtTrayPanToFactoryRole(pan);
                    }

                    // Set even when there were no reference pans, so the caller still saves.
                    trayMutated = true;
                }

                return true;
            }

            // Scanning stops at the first entry without a pan number, but every unknown number is
            // collected for the message.
            bool missingPanNumber = false;
            List<int> unknownPanNumbers = new List<int>();
            foreach (Dictionary<string, object> d in list)
            {
                if (!GetDictPanNumber(d, out int panNum))
                {
                    missingPanNumber = true;
                    break;
                }

                if (!trayPanNumbers.Contains(panNum))
                {
                    unknownPanNumbers.Add(panNum);
                }
            }

            if (missingPanNumber)
            {
                errorCode = "INVALID_PARAMETER";
                errorMessage = "Each reference pan entry requires panNumber (or trayPosition alias): the Mercury pan number for a tray slot, not the tray list index.";
                return false;
            }

            if (unknownPanNumbers.Count > 0)
            {
                errorCode = "INVALID_PARAMETER";
                // Example: payload numbers 40, 35, 40 that are not on the tray produce "35, 40.".
                errorMessage = "Unknown panNumber(s) (not on this instrument tray): "
                               + string.Join(", ", unknownPanNumbers.Distinct().OrderBy(x => x)) + ".";
                return false;
            }

            // The return values are ignored because every entry has already passed the pan-number
            // check above.
            HashSet<int> requested = new HashSet<int>();
            foreach (Dictionary<string, object> d in list)
            {
                GetDictPanNumber(d, out int panNum);
                requested.Add(panNum);
            }

            // Only unlisted reference pans are reset; listed pans keep their masses and are
            // updated below.
            if (replaceEntireTable)
            {
                foreach (CalroVex.MercuryCommonTestService.IThermalPan pan in testService.Tray)
                {
                    if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
                    {
                        continue;
                    }

                    if (!requested.Contains(pan.PanNumber))
                    {
                        ResetSdtTrayPanToFactoryRole(pan);
                    }
                }
            }

            List<MercuryPanType> types = testService.InstrumentService?.PanTypesList;

            foreach (Dictionary<string, object> d in list)
            {
                GetDictPanNumber(d, out int panNum);
                // When several pans share a number, only the first one is updated.
                CalroVex.MercuryCommonTestService.IThermalPan pan = testService.Tray.FirstOrDefault(p => p != null && p.PanNumber == panNum);
                if (pan == null)
                {
                    continue;
                }

                if (pan.SensorPosition != MercurySensorLocation.Reference)
                {
                    pan.SensorPosition = MercurySensorLocation.Reference;
                }

                // PanType is optional and uses the same matching as the queue hint; an
                // unrecognised name leaves the type unchanged and is not reported.
                string pt = GetDictString(d, "PanType");
                if (!string.IsNullOrEmpty(pt) && types != null)
                {
                    MercuryPanType match = types.FirstOrDefault(x =>
                        string.Equals(x.PanType.ToString(), pt, StringComparison.OrdinalIgnoreCase));
                    if (match == null && TryMapSdtOpenApiPanTypeSynonym(pt, out MercuryPanTypesEnum wire))
                    {
                        match = types.FirstOrDefault(x => x.PanType == wire);
                    }
                    if (match != null)
                    {
                        pan.PanType = match.PanType;
                    }
                }
            }

            // Reported as changed for any valid non-empty payload, even when every pan already
            // matched, so a save always follows.
            trayMutated = true;
            return true;
        }

        private static bool SdtCollectReferencePanNumbers(CalroVex.MercuryCommonTestService.ITestService testService, out HashSet<int> panNumbers)
        {
            panNumbers = new HashSet<int>();
            if (testService?.Tray == null)
            {
                return false;
            }

            foreach (CalroVex.MercuryCommonTestService.IThermalPan pan in testService.Tray)
            {
                if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
                {
                    continue;
                }

                panNumbers.Add(pan.PanNumber);
            }

            return true;
        }

        /// <summary>
        /// Writes a mass value to SampleMass when sampleMass is true, otherwise to PanMass. It
        /// returns false when that property is null or the write throws, and swallows the
        /// exception.
        /// </summary>
        private static bool TrySdtSetPanMassQuiet(CalroVex.MercuryCommonTestService.IThermalPan pan, bool sampleMass, double value)
        {
            try
            {
                IValidatableProperty p = sampleMass ? pan.SampleMass : pan.PanMass;
                if (p != null)
                {
                    p.DoubleValue = value;
                    return true;
                }
            }
            catch
            {
                // ignore
            }

            return false;
        }

        /// <summary>
        /// Creates one test per dictionary item and appends it to the end of the queue. QueueType
        /// "design" (any case) gives Design status; any other value, or none, gives ReadyToRun.
        /// </summary>
        private bool HandleSdtAddNewExperiments(RequestCenter.IRequest request, CalroVex.MercuryCommonTestService.ITestService testService)
        {
            EnsureSdtInfoEx(request);
            if (!request.InfoEx.TryGetValue("NewExperiments", out object newExpObj) || !(newExpObj is IEnumerable newExperiments))
            {
                request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                request.InfoEx["ErrorMessage"] = "NewExperiments list is required";
                return true;
            }

            string qt = request.Info != null && request.Info.TryGetValue("QueueType", out string queueType) ? queueType : "running";
            CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus targetStatus = string.Equals(qt, "design", StringComparison.OrdinalIgnoreCase)
                ? CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Design
                : CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.ReadyToRun;

            List<string> addedIds = new List<string>();
            string errorCode = null;
            string errorMessage = null;

            CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                // Items are handled in order: apply the reference-pan hint, save the tray if it
                // changed, then create, fill in, update and append the test.
                foreach (object item in newExperiments)
                {
                    if (!(item is Dictionary<string, object> d))
                    {
                        continue;
                    }

                    if (!TryMergeSdtReferencePanTrayFromQueueDict(testService, d, out bool trayMutated, out string qErr, out string qMsg))
                    {
                        errorCode = qErr;
                        errorMessage = qMsg;
                        // Returning leaves the delegate, but tests added before this point stay in
                        // the queue and their ids are still reported.
                        return;
                    }

                    // Example: if the save fails on the third item, two tests remain added, Count
                    // is 2, and ErrorCode is TRAY_PERSIST_FAILED.
                    if (trayMutated && !SaveTray(testService.Tray, ""))
                    {
                        errorCode = "TRAY_PERSIST_FAILED";
                        errorMessage = "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                        return;
                    }

                    CalroVex.MercuryCommonTestService.ITest newTest = testService.CreateNew(null);
                    PopulateSdtTestFromNewExperimentDict(d, newTest, targetStatus);
                    newTest.UpdateTestToCurrentParameters();
                    ReadOnlyCollection<CalroVex.MercuryCommonTestService.ITest> queue = testService.Tests;
                    // The count is read just before inserting, so each new test is placed after
                    // every existing one.
                    testService.InsertTest(queue.Count, newTest);
                    addedIds.Add(newTest.RestExperimentId.ToString());
                }
            }));

            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                if (errorMessage != null)
                {
                    request.InfoEx["ErrorMessage"] = errorMessage;
                }
            }

            // The ids and Count are written even when an error stopped the loop early.
            request.InfoEx["AddedExperimentIds"] = addedIds;
            request.InfoEx["Count"] = addedIds.Count;

            return true;
        }
    }
}
