/*
 * Handles the DSC instrument's REST-style requests for modifying a queued experiment, reading
 * instrument status and errors, and reading, replacing or removing reference pans in the tray.
 * Each handler reads its inputs from request.InfoEx, does its test and tray work inside
 * App.InvokeForUI, and reports failures by writing ErrorCode and ErrorMessage back into InfoEx
 * while still returning true for a command it handled. Tray changes stay in memory on
 * testService.Tray until base.SaveTray succeeds, and a failed save is reported as
 * TRAY_PERSIST_FAILED. Modifying an experiment first merges its reference-pan fields into the tray
 * through the same apply routine that PUT reference-pans uses, saves the tray, and only then
 * patches the test's own fields from the payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentMercury;
using CalroVex.VelroLio.SupportClasses.Validators;
using Test = CalroVex.MercuryCommonTestService.Model.Test;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Applies experiment metadata and DSC-specific fields from a modify payload to the test.
        /// Returns the procedure-override validation errors, or an empty list when the payload was applied.
        /// </summary>
        private static List<string> ApplyDscModifyPayloadFromDictionary(Dictionary<string, object> payload, ITest test)
        {
            // An empty or missing payload changes nothing and reports no errors, because the
            // caller treats an empty list as success.
            if (payload == null || test == null || payload.Count == 0)
            {
                return new List<string>();
            }
            // The DSC cast decides which sections run: the common metadata fields below apply to
            // any ITest, while pans, tray positions, multi-sample fields, sensors, segments and
            // overrides are only reached when the test is a DscTest.
            DscTest dsc = test as DscTest;
            if (dsc != null)
            {
                // Overrides are validated before any field is written, so a rejected patch returns
                // its errors and leaves the test exactly as it was.
                var overridesPayload = GetProcedureOverridesPayload(payload);
                if (overridesPayload != null)
                {
                    var validationErrors = DscTest.ValidateProcedureOverridesForPatch(dsc, overridesPayload);
                    if (validationErrors != null && validationErrors.Count > 0)
                    {
                        return validationErrors;
                    }
                }
            }
            // Each field is written only when its key is present; when GetDictString yields null
            // for a present key the field becomes an empty string, so sending null clears the
            // field rather than leaving it unchanged.
            if (ModifyPayloadContainsKey(payload, "experimentDisplayName"))
            {
                // The payload key experimentDisplayName maps onto ProcedureName, just as notes
                // maps onto Comments and filePathTokens onto Tokens below.
                test.ProcedureName = GetDictString(payload, "experimentDisplayName") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "sampleName"))
            {
                test.SampleName = GetDictString(payload, "sampleName") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "operator"))
            {
                test.Operator = GetDictString(payload, "operator") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "project"))
            {
                test.Project = GetDictString(payload, "project") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "notes"))
            {
                test.Comments = GetDictString(payload, "notes") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "fileDirectory"))
            {
                test.FileDirectory = GetDictString(payload, "fileDirectory") ?? string.Empty;
            }
            if (ModifyPayloadContainsKey(payload, "filePathTokens"))
            {
                test.Tokens = GetDictString(payload, "filePathTokens") ?? string.Empty;
            }
            // Non-DSC tests stop here with success, after only the common metadata above was
            // applied.
            if (dsc == null)
            {
                return new List<string>();
            }
            double dbl;
            // Numeric fields need both the key and a value that GetDictDouble or GetDictInt can
            // read; an unreadable value is skipped without being reported. The sample pan is
            // reached through the Test base class, while the reference pan lives on DscTest
            // itself.
            if (ModifyPayloadContainsKey(payload, "samplePanMass") && GetDictDouble(payload, "samplePanMass", out dbl))
            {
                ((Test)dsc).SamplePan.PanMass.DoubleValue = dbl;
            }
            double sm;
            if (ModifyPayloadContainsKey(payload, "sampleMass") && GetDictDouble(payload, "sampleMass", out sm))
            {
                ((Test)dsc).SamplePan.SampleMass.DoubleValue = sm;
            }
            double ref1;
            if (ModifyPayloadContainsKey(payload, "referencePanMass") && GetDictDouble(payload, "referencePanMass", out ref1))
            {
                // This writes the test's own ReferencePan; the tray pan at the reference position
                // was already updated by TryMergeReferencePanFromQueueExperimentDict before this
                // method ran.
                dsc.ReferencePan.PanMass.DoubleValue = ref1;
            }
            double ref2;
            if (ModifyPayloadContainsKey(payload, "referenceMass") && GetDictDouble(payload, "referenceMass", out ref2))
            {
                dsc.ReferencePan.SampleMass.DoubleValue = ref2;
            }
            int sp;
            if (ModifyPayloadContainsKey(payload, "sampleTrayPosition") && GetDictInt(payload, "sampleTrayPosition", out sp))
            {
                ((Test)dsc).SamplePanNumber = sp;
            }
            int rp;
            if (ModifyPayloadContainsKey(payload, "referenceTrayPosition") && GetDictInt(payload, "referenceTrayPosition", out rp))
            {
                dsc.ReferencePanNumber = rp;
            }
            if (ModifyPayloadContainsKey(payload, "referencePanType"))
            {
                // The pan type is found by comparing each available type's enum name with the
                // string, ignoring case, so "aluminumflat" matches AluminumFlat when that type is
                // in PanTypesList; an unknown name, an empty string or a missing instrument
                // service leaves the current type in place.
                string refPanType = GetDictString(payload, "referencePanType");
                if (!string.IsNullOrEmpty(refPanType))
                {
                    List<MercuryPanType> panTypes = ((Test)dsc).InstrumentService?.PanTypesList;
                    if (panTypes != null)
                    {
                        MercuryPanType match = panTypes.FirstOrDefault(x =>
                            string.Equals(x.PanType.ToString(), refPanType, StringComparison.OrdinalIgnoreCase));
                        if (match != null)
                        {
                            dsc.ReferencePan.PanType = match.PanType;
                        }
                    }
                }
            }
            // Sample B and C fields apply only to tests implementing IDscMultiSampleSupport, and
            // their masses are also skipped when the corresponding pan object is null.
            IDscMultiSampleSupport multi = test as IDscMultiSampleSupport;
            if (multi != null)
            {
                if (ModifyPayloadContainsKey(payload, "sampleNameB"))
                {
                    multi.SampleBName = GetDictString(payload, "sampleNameB") ?? string.Empty;
                }
                if (ModifyPayloadContainsKey(payload, "sampleNameC"))
                {
                    multi.SampleCName = GetDictString(payload, "sampleNameC") ?? string.Empty;
                }
                int bp;
                if (ModifyPayloadContainsKey(payload, "sampleBTrayPosition") && GetDictInt(payload, "sampleBTrayPosition", out bp))
                {
                    multi.SampleBPanNumber = bp;
                }
                int cp;
                if (ModifyPayloadContainsKey(payload, "sampleCTrayPosition") && GetDictInt(payload, "sampleCTrayPosition", out cp))
                {
                    multi.SampleCPanNumber = cp;
                }
                double bMass;
                if (ModifyPayloadContainsKey(payload, "sampleBPanMass") && GetDictDouble(payload, "sampleBPanMass", out bMass) && multi.SampleBPan != null)
                {
                    multi.SampleBPan.PanMass.DoubleValue = bMass;
                }
                double bS;
                if (ModifyPayloadContainsKey(payload, "sampleBMass") && GetDictDouble(payload, "sampleBMass", out bS) && multi.SampleBPan != null)
                {
                    multi.SampleBPan.SampleMass.DoubleValue = bS;
                }
                double cMass;
                if (ModifyPayloadContainsKey(payload, "sampleCPanMass") && GetDictDouble(payload, "sampleCPanMass", out cMass) && multi.SampleCPan != null)
                {
                    multi.SampleCPan.PanMass.DoubleValue = cMass;
                }
                double cS;
                if (ModifyPayloadContainsKey(payload, "sampleCMass") && GetDictDouble(payload, "sampleCMass", out cS) && multi.SampleCPan != null)
                {
                    multi.SampleCPan.SampleMass.DoubleValue = cS;
                }
            }
            // Sensor flags are stored on the procedure rather than the test, and only when it is
            // an IDscProcedure; a value GetDictBool cannot read leaves that flag unchanged.
            IDscProcedure procedure = test.Procedure as IDscProcedure;
            if (procedure != null)
            {
                bool sampA;
                if (ModifyPayloadContainsKey(payload, "useSensorA") && GetDictBool(payload, "useSensorA", out sampA))
                {
                    procedure.UseSampleA = sampA;
                }
                bool sampB;
                if (ModifyPayloadContainsKey(payload, "useSensorB") && GetDictBool(payload, "useSensorB", out sampB))
                {
                    procedure.UseSampleB = sampB;
                }
                bool sampC;
                if (ModifyPayloadContainsKey(payload, "useSensorC") && GetDictBool(payload, "useSensorC", out sampC))
                {
                    procedure.UseSampleC = sampC;
                }
            }
            if (ModifyPayloadContainsKey(payload, "segments") && dsc != null)
            {
                // The payload is scanned for a key equal to segments ignoring case; keys with a
                // null value are passed over, and the loop breaks after the first matching key
                // with a value, so at most one segments entry is applied.
                foreach (var kv in payload)
                {
                    if (!string.Equals(kv.Key, "segments", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    if (kv.Value == null)
                    {
                        continue;
                    }
                    // A strongly typed, non-empty list is passed straight through; an empty typed
                    // list falls to the loose path below, yields no dictionaries and applies
                    // nothing.
                    if (kv.Value is IList<Dictionary<string, object>> segList && segList.Count > 0)
                    {
                        dsc.ApplyProcedureSegmentsFromApi(segList);
                        break;
                    }
                    // Otherwise any enumerable value is accepted and only its Dictionary<string,
                    // object> items are kept, so a mixed list applies just its dictionary entries;
                    // a value that is not enumerable ends the scan with no change.
                    var loose = kv.Value as System.Collections.IEnumerable;
                    if (loose == null)
                    {
                        break;
                    }
                    var dictList = new List<Dictionary<string, object>>();
                    foreach (var item in loose)
                    {
                        if (item is Dictionary<string, object> dd)
                        {
                            dictList.Add(dd);
                        }
                    }
                    if (dictList.Count > 0)
                    {
                        dsc.ApplyProcedureSegmentsFromApi(dictList);
                    }
                    break;
                }
            }
            // Overrides are applied after the segments step, so they act on whatever segment list
            // that step left behind. Reaching the end means success, returned as an empty list.
            Dictionary<string, object> overrides = GetProcedureOverridesPayload(payload);
            if (overrides != null && dsc != null)
            {
                dsc.ApplyProcedureOverridesFromApi(overrides);
            }
            return new List<string>();
        }

        /// <summary>
        /// Modifies a queued DSC experiment from the payload in <c>ModifyPayload</c>. On the UI thread it finds the
        /// experiment, refuses a loaded one, merges reference pan fields into the tray (saving the tray when it changed),
        /// applies the payload and updates the test. Failures are reported through <c>ErrorCode</c> and <c>ErrorMessage</c>.
        /// </summary>
        private bool HandleDscModifyExperiment(RequestCenter.IRequest request, ITestService testService)
        {
            Guid experimentId;
            // When the id cannot be parsed the request is still reported as handled; every path
            // here returns true, and failures travel in InfoEx instead.
            if (!TryParseDscExperimentId(request, out experimentId))
            {
                return true;
            }

            EnsureDscInfoEx(request);
            Dictionary<string, object> payload;
            // A missing or non-dictionary ModifyPayload becomes an empty payload, which applies no
            // fields but still lets the test update below run.
            if (request.InfoEx.TryGetValue("ModifyPayload", out object pv) && pv is Dictionary<string, object> dp)
            {
                payload = dp;
            }
            else
            {
                payload = new Dictionary<string, object>();
            }

            // The UI callback records its outcome in these locals, which are copied into InfoEx
            // after InvokeForUI returns, and only when they were set.
            string errorCode = null;
            string errorMessage = null;
            App.InvokeForUI(() =>
            {
                // Lookup, tray merge, save and payload apply all run inside this one UI call, so
                // the test and tray are changed together on that thread.
                ITest test = FindDscQueueTestByExperimentId(testService, experimentId);
                if (test == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // A LOADED experiment is refused with INSTRUMENT_BUSY before anything is changed.
                if (test.Status == MercuryTestStatus.LOADED)
                {
                    errorCode = "INSTRUMENT_BUSY";
                    return;
                }

                bool mergedRef;
                string mergeErr;
                string mergeMsg;
                // The tray merge runs before the payload is applied, so the reference pan type and
                // masses reach the tray pan in addition to the test's own reference pan, which is
                // set later.
                if (!TryMergeReferencePanFromQueueExperimentDict(
                    testService,
                    payload,
                    out mergedRef,
                    out mergeErr,
                    out mergeMsg))
                {
                    errorCode = mergeErr;
                    errorMessage = mergeMsg;
                    // On a merge error the tray may already have been changed in memory, so it is
                    // still saved; the save result is not checked here and the merge error remains
                    // the one reported.
                    if (mergedRef)
                    {
                        base.SaveTray(testService.Tray, "");
                    }
                    return;
                }

                // The tray is saved before the payload is validated, so if
                // ApplyDscModifyPayloadFromDictionary then rejects the overrides, the tray change
                // is already persisted while the test is left unmodified.
                if (mergedRef && !base.SaveTray(testService.Tray, ""))
                {
                    errorCode = "TRAY_PERSIST_FAILED";
                    errorMessage =
                        "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                    return;
                }

                // Validation errors are joined with "; " into one message, so two errors "a" and
                // "b" are reported as "a; b".
                List<string> refValErrors = ApplyDscModifyPayloadFromDictionary(payload, test);
                if (refValErrors != null && refValErrors.Count > 0)
                {
                    errorCode = "INVALID_PARAMETER";
                    errorMessage = string.Join("; ", refValErrors);
                    return;
                }

                // Reached only after the payload applied without errors.
                DscUpdateTestAfterRestApiPopulation(test);
            });
            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
            }
            if (errorMessage != null)
            {
                request.InfoEx["ErrorMessage"] = errorMessage;
            }

            return true;
        }

        private bool HandleDscStatusRequest(RequestCenter.IRequest request)
        {
            // Any other command returns false, meaning this handler did not take the request.
            if (request.Command != "GET_STATUS")
            {
                return false;
            }

            App.InvokeForUI(() =>
            {
                // Cortex and autosampler are read through null-conditional access, so a missing
                // instrument gives a null cortex and reports the autosampler as not moving.
                IMercuryInstrument ti = TheMercuryInstrument;
                IMercuryCortex cortex = ti?.Cortex;
                IMercuryAutoSampler autoSampler = ti?.AutoSampler;
                bool autosamplerMoving = autoSampler != null && autoSampler.IsInMotion;
                MercuryThermalRestStatus.PopulateInfoEx(
                    request.InfoEx,
                    cortex,
                    autosamplerMoving,
                    (IMercuryPCU)null,
                    false);
            });
            return true;
        }

        private bool HandleDscErrorsRequest(RequestCenter.IRequest request)
        {
            if (request.Command != "GET_INSTRUMENT_ERRORS")
            {
                return false;
            }

            // InfoEx is created here when absent so the collector always has a dictionary to fill.
            if (request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            App.InvokeForUI(() =>
            {
                MercuryRestInstrumentErrorsCollector.PopulateInfoEx(TheMercuryInstrument, request.InfoEx);
            });
            return true;
        }

        private bool HandleDscReferencePansRequest(RequestCenter.IRequest request)
        {
            EnsureDscInfoEx(request);
            ITestService testService = base.TheTestService;
            // Without a test service the request is not handled, whatever the command.
            if (testService == null)
            {
                return false;
            }

            if (request.Command == "GET_REFERENCE_PANS")
            {
                List<Dictionary<string, object>> snapshot = null;
                // The tray is read and the snapshot built on the UI thread; a null result is
                // turned into an empty Pans list.
                App.InvokeForUI(() =>
                {
                    snapshot = BuildDscReferencePansListFromTray(testService);
                });
                request.InfoEx["Pans"] = snapshot ?? new List<Dictionary<string, object>>();
                return true;
            }

            if (request.Command == "PUT_REFERENCE_PANS")
            {
                // Pans must be present and enumerable; a string also passes this check, and
                // because its items are characters rather than dictionaries it produces an empty
                // pan list.
                if (!request.InfoEx.TryGetValue("Pans", out object p) || !(p is System.Collections.IEnumerable en))
                {
                    request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                    request.InfoEx["ErrorMessage"] = "Pans list is required";
                    return true;
                }

                var panList = new List<Dictionary<string, object>>();
                foreach (object o in en)
                {
                    if (o is Dictionary<string, object> d)
                    {
                        // Each entry is copied into a case-insensitive dictionary, so keys such as
                        // panNumber and PanNumber match, and the caller's dictionaries are not
                        // altered. Items that are not dictionaries are dropped without an error.
                        panList.Add(new Dictionary<string, object>(d, StringComparer.OrdinalIgnoreCase));
                    }
                }

                // When the flag is missing or null, the whole reference table is replaced.
                // A value Convert.ToBoolean cannot convert is answered with INVALID_PARAMETER.
                bool replaceEntireTable = true;
                if (request.InfoEx.TryGetValue(InfoExReplaceEntireReferencePans, out object replaceObj) && replaceObj != null)
                {
                    try
                    {
                        // For example "False" and 0 give false and 1 gives true, while a string
                        // such as "no" throws and is reported.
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
                // These start as "nothing changed" and "no failure", so a payload that changes no
                // pan skips the save and reports success.
                bool trayMutated = false;
                bool saveOk = true;

                App.InvokeForUI(() =>
                {
                    // When the apply fails the function returns before saving, so no save is
                    // attempted for that request.
                    if (!TryApplyDscReferencePansFromRestPayload(
                        testService,
                        panList,
                        replaceEntireTable,
                        out trayMutated,
                        out applyErrorCode,
                        out applyErrorMessage))
                    {
                        return;
                    }
                    if (trayMutated)
                    {
                        saveOk = base.SaveTray(testService.Tray, "");
                    }
                });

                // An apply error takes precedence over a save failure in what is reported.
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

            if (request.Command == "DELETE_REFERENCE_PAN")
            {
                if (!request.InfoEx.TryGetValue("PanNumber", out object pnObj))
                {
                    request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
                    request.InfoEx["ErrorMessage"] = "PanNumber is required.";
                    return true;
                }
                int panNum;
                // Convert.ToInt32 accepts strings and other numeric types, so "5" gives 5 and 5.6
                // rounds to 6; unparsable or out-of-range values throw and are answered with
                // INVALID_PARAMETER.
                try
                {
                    panNum = Convert.ToInt32(pnObj);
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

                App.InvokeForUI(() =>
                {
                    List<IThermalPan> tray = testService.Tray;
                    if (tray == null)
                    {
                        applyErrorCode = "INTERNAL_ERROR";
                        applyErrorMessage = "Tray is not available";
                        return;
                    }
                    // Only a pan in the reference position with that number can be deleted; the
                    // second lookup only picks the message, telling a missing slot apart from one
                    // that exists but is not a reference slot.
                    var target = tray.FirstOrDefault(p =>
                        p != null
                        && p.SensorPosition == MercurySensorLocation.Reference
                        && p.PanNumber == panNum);
                    if (target == null)
                    {
                        var anyAt = tray.FirstOrDefault(p => p != null && p.PanNumber == panNum);
                        applyErrorCode = "INVALID_PARAMETER";
                        applyErrorMessage = anyAt == null
                            ? "No tray slot with panNumber " + panNum + "."
                            : "Pan " + panNum + " is not a reference slot (see GET /reference-pans).";
                        return;
                    }
                    // Deleting demotes the slot to a sample position with default type and zero
                    // masses instead of removing the pan from the tray, and the tray is saved at
                    // once.
                    DemoteDscReferencePanFromReferenceTableToSample(target);
                    trayMutated = true;
                    saveOk = base.SaveTray(tray, "");
                });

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

            // Commands other than the three reference-pan commands are not handled here.
            return false;
        }

        private static List<Dictionary<string, object>> BuildDscReferencePansListFromTray(ITestService testService)
        {
            // One dictionary is built per reference-position tray pan, skipping null entries and
            // sample positions; a missing service or tray gives an empty list.
            var result = new List<Dictionary<string, object>>();
            List<IThermalPan> tray = testService != null ? testService.Tray : null;
            if (tray == null)
            {
                return result;
            }

            foreach (IThermalPan pan in tray)
            {
                if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
                {
                    continue;
                }

                double refMassMg = 0;
                double panMassMg = 0;
                // Mass reads are guarded so a property that throws leaves that value at 0 instead
                // of failing the whole list.
                try
                {
                    if (pan.SampleMass != null)
                    {
                        refMassMg = pan.SampleMass.DoubleValue;
                    }

                    if (pan.PanMass != null)
                    {
                        panMassMg = pan.PanMass.DoubleValue;
                    }
                }
                catch
                {
                    // Leave defaults
                }

                // The pan number is returned under both PanNumber and TrayPosition, the two keys
                // GetDictPanNumber accepts on input. Masses are passed through as read and
                // labelled mg, with no unit conversion here.
                int trayPos = pan.PanNumber;
                result.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["PanNumber"] = trayPos,
                    ["TrayPosition"] = trayPos,
                    ["PanType"] = pan.PanType.ToString(),
                    ["ReferenceMass"] = refMassMg,
                    ["ReferenceMassUnits"] = "mg",
                    ["PanMass"] = panMassMg,
                    ["PanMassUnits"] = "mg"
                });
            }

            // Entries are sorted by PanNumber ascending, so pans 12, 3 and 7 come back as 3, 7,
            // 12; every entry stores an int under that key, so the 0 fallback is not reached.
            result.Sort((a, b) =>
            {
                int x = a.TryGetValue("PanNumber", out object va) && va is int ia ? ia : 0;
                int y = b.TryGetValue("PanNumber", out object vb) && vb is int ib ? ib : 0;
                return x.CompareTo(y);
            });
            return result;
        }

        private static bool GetDictPanNumber(Dictionary<string, object> d, out int value)
        {
            // PanNumber is preferred and TrayPosition is used only when PanNumber is missing or
            // unreadable, so {PanNumber: 4, TrayPosition: 9} yields 4.
            if (GetDictInt(d, "PanNumber", out value))
            {
                return true;
            }

            return GetDictInt(d, "TrayPosition", out value);
        }

        private static bool CollectReferencePanNumbers(ITestService testService, out HashSet<int> panNumbers)
        {
            // The set is created before the null check so callers always receive a non-null set;
            // false means no tray was available, not that there are no reference pans. Repeated
            // pan numbers collapse to one entry.
            panNumbers = new HashSet<int>();
            if (testService?.Tray == null)
            {
                return false;
            }

            foreach (IThermalPan pan in testService.Tray)
            {
                if (pan != null && pan.SensorPosition == MercurySensorLocation.Reference)
                {
                    panNumbers.Add(pan.PanNumber);
                }
            }

            return true;
        }

        private static void ResetReferencePanToConfiguredDefault(IThermalPan pan)
        {
            // Only pans in the reference position are reset, and unlike
            // DemoteDscReferencePanFromReferenceTableToSample they stay in that position.
            if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
            {
                return;
            }

            // Pan number 0 gets the Empty type and every other number gets AluminumFlat.
            pan.PanType = pan.PanNumber == 0
                ? MercuryPanTypesEnum.Empty
                : MercuryPanTypesEnum.AluminumFlat;
            // Both mass fields are zeroed: true selects SampleMass, which holds the reference
            // mass, and false selects PanMass.
            TrySetReferencePanMassQuiet(pan, true, 0);
            TrySetReferencePanMassQuiet(pan, false, 0);
        }

        /// <summary>
        /// REST DELETE (PUT reference-pans removed) semantics: <see cref="MercurySensorLocation"/> <c>Sample</c> is <b>0</b> and
        /// <c>Reference</c> is <b>1</b> — demote from reference table to sample, default pan type, and zero table-number mass fields,
        /// instead of only resetting pan/mass while leaving <see cref="MercurySensorLocation.Reference"/>.
        /// </summary>
        private static void DemoteDscReferencePanFromReferenceTableToSample(IThermalPan pan)
        {
            if (pan == null || pan.SensorPosition != MercurySensorLocation.Reference)
            {
                return;
            }

            // The pan keeps its slot number; only its position, type and masses change.
            pan.SensorPosition = MercurySensorLocation.Sample;
            pan.PanType = pan.PanNumber == 0
                ? MercuryPanTypesEnum.Empty
                : MercuryPanTypesEnum.AluminumFlat;
            TrySetReferencePanMassQuiet(pan, true, 0);
            TrySetReferencePanMassQuiet(pan, false, 0);
        }

        private static void TrySetReferencePanMassQuiet(IThermalPan pan, bool sampleMass, double value)
        {
            try
            {
                // The flag chooses the property, true for SampleMass and false for PanMass; a null
                // property or a setter that throws leaves the value as it was and nothing is
                // reported.
                IValidatableProperty prop = sampleMass ? pan.SampleMass : pan.PanMass;
                if (prop != null)
                {
                    prop.DoubleValue = value;
                }
            }
            catch
            {
                // best-effort
            }
        }

        private void TrySetReferencePanMassLogged(
            IThermalPan pan,
            bool sampleMass,
            double value)
        {
            try
            {
                // Works like TrySetReferencePanMassQuiet, except that a failed set is written to
                // the debug log, naming the field as referenceMass or panMass, and is still not
                // rethrown.
                IValidatableProperty prop = sampleMass ? pan.SampleMass : pan.PanMass;
                if (prop != null)
                {
                    prop.DoubleValue = value;
                }
            }
            catch (Exception ex)
            {
                _logger.Debug(
                    "REST reference-pans: could not set " + (sampleMass ? "referenceMass" : "panMass") + ": " + ex.Message,
                    false,
                    ex);
            }
        }

        /// <summary>
        /// When modify includes reference pan fields, update that tray pan (sensor position reference, mass, type).
        /// Returns true if the tray instance mutated (assign or update). The tray is in-memory only until
        /// SaveTray persists it; caller must invoke SaveTray when mutated.
        /// </summary>
        private bool TryMergeReferencePanFromQueueExperimentDict(
            ITestService testService,
            Dictionary<string, object> d,
            out bool trayMutated,
            out string errorCode,
            out string errorMessage)
        {
            // Outputs start as no change and no error, so each early return below reports success
            // without touching the tray.
            trayMutated = false;
            errorCode = null;
            errorMessage = null;
            if (d == null || testService?.Tray == null)
            {
                return true;
            }

            // A missing, unreadable or zero referenceTrayPosition means there is no reference pan
            // to merge.
            if (!GetDictInt(d, "referenceTrayPosition", out int panNum) || panNum == 0)
            {
                return true;
            }

            // A position with no matching tray pan is ignored rather than reported as an error.
            IThermalPan pan = testService.Tray.FirstOrDefault(p => p != null && p.PanNumber == panNum);
            if (pan == null)
            {
                return true;
            }

            // A pan not yet in the reference position is promoted, and this alone counts as a tray
            // change even when no type or mass fields follow.
            if (pan.SensorPosition != MercurySensorLocation.Reference)
            {
                pan.SensorPosition = MercurySensorLocation.Reference;
                trayMutated = true;
            }

            // The modify keys are renamed to the reference-pans keys so the single-pan update can
            // reuse the PUT path: referencePanType becomes PanType, referenceMass becomes
            // ReferenceMass and referencePanMass becomes PanMass. For example
            // {referenceTrayPosition: 7, referenceMass: 5.2} gives {PanNumber: 7, ReferenceMass:
            // 5.2}.
            var sub = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "PanNumber", panNum } };
            var subTouched = false;
            string pType = GetDictString(d, "referencePanType");
            if (!string.IsNullOrEmpty(pType))
            {
                sub["PanType"] = pType;
                subTouched = true;
            }

            if (GetDictDouble(d, "referenceMass", out double rMass))
            {
                sub["ReferenceMass"] = rMass;
                subTouched = true;
            }

            if (GetDictDouble(d, "referencePanMass", out double rPan))
            {
                sub["PanMass"] = rPan;
                subTouched = true;
            }

            // With only the position given, the promotion above is the whole change.
            if (!subTouched)
            {
                return true;
            }

            var onePan = new List<Dictionary<string, object>> { sub };
            bool subTouchedTray;
            // The replace flag is false here, unlike the PUT default, and the list holds only this
            // pan; the mutated flag is only ever raised, so an earlier promotion is not lost when
            // this apply changes nothing.
            bool ok = TryApplyDscReferencePansFromRestPayload(
                testService, onePan, false, out subTouchedTray, out errorCode, out errorMessage);
            if (subTouchedTray)
            {
                trayMutated = true;
            }

            return ok;
        }
    }
}
