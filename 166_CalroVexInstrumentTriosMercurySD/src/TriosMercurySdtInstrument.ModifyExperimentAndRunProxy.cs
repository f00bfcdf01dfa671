/*
 * Handles a REST request that edits a queued SDT experiment, and supplies a run proxy that drives
 * the SDT autosampler, tare and pre-weigh as blocking calls. The handler parses the experiment id
 * and reads the payload from request.InfoEx. On the UI dispatcher it finds the queued test, checks
 * its status, merges and saves reference-pan tray data, and then applies the payload fields. All
 * field edits happen while procedure GUID regeneration is suppressed. Errors go back through the
 * "ErrorCode" and "ErrorMessage" entries of InfoEx rather than through the return value. The
 * dictionary helpers do case-insensitive key lookups with lenient type conversion. The proxy wraps
 * each callback-based autosampler command in a wait of up to 60 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.MercurySDTTestService;
using CalroVex.MercuryCommonTestService.Model;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentTriosMercurySDT
{
    //----------------------------------------------------------------------------
    public partial class TriosMercurySdtInstrument : Mercury.General.TriosMercuryCommonInstrument, Utils.IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Returns true on every path, both on an early exit and when an error code is set, so
        /// callers must inspect request.InfoEx["ErrorCode"] to tell success from failure.
        /// </summary>
        private bool HandleSdtModifyExperiment(RequestCenter.IRequest request, ITestService testService)
        {
            // When the id cannot be parsed, the method returns at once without reading the payload
            // or touching any test.
            if (!TryParseSdtExperimentId(request, out Guid experimentId))
            {
                return true;
            }

            // Runs before request.InfoEx is read here and before it is written at the end of the
            // method.
            EnsureSdtInfoEx(request);
            Dictionary<string, object> payload;
            // A missing payload, or one that is not a Dictionary<string, object>, becomes an empty
            // dictionary. Every optional field below is then skipped, but the tray merge, the
            // procedure-name sync and UpdateTestToCurrentParameters still run.
            if (request.InfoEx.TryGetValue("ModifyPayload", out var pObj) && pObj is Dictionary<string, object> pd)
            {
                payload = pd;
            }
            else
            {
                payload = new Dictionary<string, object>();
            }

            // These two values are set inside the UI lambda and copied into InfoEx after the
            // dispatcher call. A null errorCode means the edit went through.
            string errorCode = null;
            string errorMessage = null;

            App.InvokeForUI(new Action(() =>
            {
                ITest test = null;
                // A linear search that stops at the first match, so if two queue entries share a
                // RestExperimentId, only the first one is edited.
                foreach (ITest t in testService.Tests)
                {
                    if (t.RestExperimentId == experimentId)
                    {
                        test = t;
                        break;
                    }
                }

                if (test == null)
                {
                    errorCode = "EXPERIMENT_NOT_FOUND";
                    return;
                }

                // A test whose status is TestCompletionStatusSuccessful is refused with
                // INSTRUMENT_BUSY and left unchanged.
                if (test.Status == MercuryTestStatus.TestCompletionStatusSuccessful)
                {
                    errorCode = "INSTRUMENT_BUSY";
                    return;
                }

                // The tray merge runs before any test field is touched, so a tray error leaves
                // every test property as it was.
                if (!TryMergeSdtReferencePanTrayFromQueueDict(testService, payload, out bool trayDirty, out string trayErr, out string trayErrDetail))
                {
                    errorCode = trayErr;
                    errorMessage = trayErrDetail;
                    return;
                }

                // SaveTray is only called when the merge reported a change. If the save fails, the
                // edit stops before any test field is written.
                if (trayDirty && !SaveTray(testService.Tray, ""))
                {
                    errorCode = "TRAY_PERSIST_FAILED";
                    errorMessage =
                        "Could not save tray configuration to the instrument. Connect the instrument and try again, or save tray configuration from the TRIOS UI.";
                    return;
                }

                // The concrete Model.Test type is required because
                // SuppressProcedureGuidRegenerationWhile lives on it, not on ITest.
                if (test is not MercuryCommonTestService.Model.Test mercuryTest)
                {
                    errorCode = "INTERNAL_ERROR";
                    errorMessage = "Queue experiment model is not available.";
                    return;
                }

                // Every payload edit and the final UpdateTestToCurrentParameters run inside this
                // scope.
                mercuryTest.SuppressProcedureGuidRegenerationWhile(() =>
                {
                    // proc is null for a test that is not an SdtTest. In that case sample B name,
                    // pan types, reference position and segments are skipped, and only the common
                    // fields are applied.
                    var proc = test as SdtTest;

                    // GetDictString returns null for an absent key or a null value, so only fields
                    // that are present overwrite the test. An empty string is applied and clears
                    // the field.
                    string sampleName = GetDictString(payload, "sampleName");
                    if (sampleName != null)
                    {
                        test.SampleName = sampleName;
                    }

                    string sampleBName = GetDictString(payload, "sampleBName");
                    if (proc != null && sampleBName != null)
                    {
                        proc.SampleBName = sampleBName;
                    }

                    string ope = GetDictString(payload, "operator");
                    if (ope != null)
                    {
                        test.Operator = ope;
                    }

                    string proj = GetDictString(payload, "project");
                    if (proj != null)
                    {
                        test.Project = proj;
                    }

                    string notes = GetDictString(payload, "notes");
                    if (notes != null)
                    {
                        test.Comments = notes;
                    }

                    // Presence is checked separately here, so a key sent with a null value clears
                    // the directory to an empty string instead of leaving it unchanged. The same
                    // applies to filePathTokens.
                    if (payload.ContainsKey("fileDirectory"))
                    {
                        test.FileDirectory = GetDictString(payload, "fileDirectory") ?? string.Empty;
                    }

                    if (payload.ContainsKey("filePathTokens"))
                    {
                        test.Tokens = GetDictString(payload, "filePathTokens") ?? string.Empty;
                    }

                    // GetDictInt truncates a double, so 4.8 gives pan 4. A string such as "4.8"
                    // fails to parse, and the pan number is left unchanged.
                    if (GetDictInt(payload, "sampleTrayPosition", out int samplePanPos))
                    {
                        test.SamplePanNumber = samplePanPos;
                    }

                    string samplePanTypeStr = GetDictString(payload, "samplePanType");
                    // Unlike the name fields, an empty pan-type string is ignored rather than
                    // applied.
                    if (proc != null && !string.IsNullOrEmpty(samplePanTypeStr))
                    {
                        TryApplySdtRestApiPanTypeString(proc, samplePanTypeStr, forSampleBeam: true);
                    }

                    if (proc != null && GetDictInt(payload, "referenceTrayPosition", out int refPanPos))
                    {
                        proc.ReferencePanNumber = refPanPos;
                    }

                    string refPanTypeStr = GetDictString(payload, "referencePanType");
                    if (proc != null && !string.IsNullOrEmpty(refPanTypeStr))
                    {
                        TryApplySdtRestApiPanTypeString(proc, refPanTypeStr, forSampleBeam: false);
                    }

                    // An explicit "name" wins. Otherwise the procedure name is derived again from
                    // the sample names that may have just been changed, which is why this step
                    // comes after the sample-name edits.
                    string procName = GetDictString(payload, "name");
                    if (procName != null)
                    {
                        test.ProcedureName = procName;
                    }
                    else
                    {
                        SyncSdtProcedureNameFromSampleNames(test);
                    }

                    // Segments are replaced only when the value is exactly an
                    // IList<Dictionary<string, object>> with at least one entry and the procedure
                    // and both services exist. An empty list, or a list typed as object, leaves
                    // the existing segments as they are.
                    if (proc != null && payload.TryGetValue("segments", out var segsObj) &&
                        segsObj is IList<Dictionary<string, object>> segmentDefinitions &&
                        segmentDefinitions.Count > 0 &&
                        proc.Procedure != null &&
                        proc.UnitsService != null &&
                        proc.InstrumentService != null)
                    {
                        MercuryCommonTestService.Model.RestApiThermalProcedureSegments.ApplyFromSegmentDefinitions(
                            proc.Procedure,
                            proc.UnitsService,
                            proc.InstrumentService,
                            segmentDefinitions);
                    }

                    // Runs last, so the test is refreshed from all the edits above in one pass.
                    test.UpdateTestToCurrentParameters();
                });
            }));

            // EXPERIMENT_NOT_FOUND and INSTRUMENT_BUSY set no message, so only ErrorCode is
            // written for them.
            if (errorCode != null)
            {
                request.InfoEx["ErrorCode"] = errorCode;
                if (errorMessage != null)
                {
                    request.InfoEx["ErrorMessage"] = errorMessage;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans the entries and matches keys case-insensitively, skipping null values. For
        /// example, with {"Notes": null, "notes": "x"} it returns "x". A non-string value is
        /// returned through its ToString, so 5 becomes "5".
        /// </summary>
        private static string GetDictString(Dictionary<string, object> d, string key)
        {
            if (d == null)
            {
                return null;
            }

            foreach (var kv in d)
            {
                if (!string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase) || kv.Value == null)
                {
                    continue;
                }

                return kv.Value.ToString();
            }

            return null;
        }

        /// <summary>
        /// Integer and float values are widened directly. Any other type is formatted and parsed
        /// with the invariant culture, with thousands separators allowed, so "1,234.5" gives
        /// 1234.5. The first non-null matching key decides the result: if it fails to parse, false
        /// is returned without trying other case variants.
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
                    case double dbl:
                        value = dbl;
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
                        return double.TryParse(Convert.ToString(kv.Value, CultureInfo.InvariantCulture),
                            NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                }
            }

            return false;
        }

        /// <summary>
        /// Tries the keys in the order given and returns the first that converts. For example, with
        /// keys ("massMg", "mass"), a valid massMg wins. value is 0 when none converts.
        /// </summary>
        private static bool GetDictDoubleAny(Dictionary<string, object> d, out double value, params string[] keys)
        {
            foreach (var k in keys)
            {
                if (GetDictDouble(d, k, out value))
                {
                    return true;
                }
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// A double is truncated toward zero (2.7 gives 2), and a long is cast with no range check.
        /// Other types go through int.TryParse with the current culture, so "2.0" fails. As with
        /// the double helper, the first non-null matching key decides the outcome.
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
                    case double dbl:
                        value = (int)dbl;
                        return true;
                    default:
                        return int.TryParse(kv.Value.ToString(), out value);
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the SDT autosampler and transducer once, in the constructor. If either is not
        /// of the SDT type, its field stays null, and the methods that need it return false or 0
        /// instead of throwing.
        /// </summary>
        public class MercurySDTInstrRunProxy : Mercury.General.MercuryInstrRunProxy, IMercurySDTInstrRunProxy
        {
            private readonly SDTASNode _sdtAutosampler;
            private readonly ISDTTransducer _sdtTransducer;

            public MercurySDTInstrRunProxy(IInstrument iinstrument)
                : base(iinstrument)
            {
                // The direct cast throws InvalidCastException when the instrument is not a
                // TriosMercuryCommonInstrument.
                Mercury.General.TriosMercuryCommonInstrument inst = (Mercury.General.TriosMercuryCommonInstrument)iinstrument;
                _sdtAutosampler = inst.TheMercuryInstrument.AutoSampler as SDTASNode;
                _sdtTransducer = inst.TheMercuryInstrument.Transducer as ISDTTransducer;
            }

            public int GetLoadedSamplePan()
            {
                // Returns 0 when there is no SDT autosampler.
                return _sdtAutosampler?.SampleReturnLocation ?? 0;
            }

            public bool LoadSamplePan(int pan)
            {
                if (_sdtAutosampler == null)
                {
                    return false;
                }

                // The autosampler reports its result through a callback that may arrive on another
                // thread. Volatile write and read make the flag visible to this thread, and the
                // event turns the call into a blocking one.
                bool success = false;
                var reset = new ManualResetEvent(false);
                _sdtAutosampler.LoadSample(pan, b =>
                {
                    Volatile.Write(ref success, b);
                    reset.Set();
                });
                // If the wait times out after 60 seconds, the result is false, even if the
                // callback reports success later.
                return reset.WaitOne(TimeSpan.FromSeconds(60)) && Volatile.Read(ref success);
            }

            public override bool UnloadSample()
            {
                if (_sdtAutosampler == null)
                {
                    return false;
                }

                bool success = false;
                var reset = new ManualResetEvent(false);
                _sdtAutosampler.UnloadSample(b =>
                {
                    Volatile.Write(ref success, b);
                    reset.Set();
                }, true);
                return reset.WaitOne(TimeSpan.FromSeconds(60)) && Volatile.Read(ref success);
            }

            /// <summary>
            /// Delegates to UnloadSample, so the sample-pan naming of the interface shares the
            /// base-class override.
            /// </summary>
            public bool UnloadSamplePan()
            {
                return UnloadSample();
            }

            public int GetLoadedReferencePan()
            {
                return _sdtAutosampler?.ReferenceReturnLocation ?? 0;
            }

            public bool LoadReferencePan(int pan)
            {
                if (_sdtAutosampler == null)
                {
                    return false;
                }

                bool success = false;
                var reset = new ManualResetEvent(false);
                _sdtAutosampler.LoadReference(pan, b =>
                {
                    Volatile.Write(ref success, b);
                    reset.Set();
                });
                return reset.WaitOne(TimeSpan.FromSeconds(60)) && Volatile.Read(ref success);
            }

            public bool UnloadReferencePan()
            {
                if (_sdtAutosampler == null)
                {
                    return false;
                }

                bool success = false;
                var reset = new ManualResetEvent(false);
                _sdtAutosampler.UnloadReference(b =>
                {
                    Volatile.Write(ref success, b);
                    reset.Set();
                }, true);
                return reset.WaitOne(TimeSpan.FromSeconds(60)) && Volatile.Read(ref success);
            }

            public bool StartTareForPanLocations(IReadOnlyList<int> panLocations)
            {
                // A null or empty list, or a missing transducer, returns false before any
                // instrument command is sent.
                if (panLocations == null || panLocations.Count == 0 || _sdtTransducer == null)
                {
                    return false;
                }

                // Tare setup needs the concrete SDTTransducerNode, not just the ISDTTransducer
                // interface.
                if (_sdtTransducer is not SDTTransducerNode node)
                {
                    return false;
                }

                // The pans must be set before calibration starts. A failure here stops the
                // sequence, so calibration is never started with a stale pan selection.
                if (!node.SetPansToTare(panLocations.ToList()))
                {
                    return false;
                }

                return node.StartTareCalibration();
            }

            public bool TryGetTaredPanLocations(out List<int> panLocations)
            {
                // The list is created first, so it is empty rather than null whenever false is
                // returned.
                panLocations = new List<int>();
                if (_sdtTransducer == null || !_sdtTransducer.RefreshTareItems())
                {
                    return false;
                }

                foreach (var item in _sdtTransducer.TareItems)
                {
                    // Only items in the PanTared state are reported. TrayLocation is cast to int
                    // to give the tray position.
                    if (item.TareState == MercuryTareState.MercuryTareStatePanTared)
                    {
                        panLocations.Add((int)item.TrayLocation);
                    }
                }

                return true;
            }

            public bool StartPreWeighForPanLocations(IReadOnlyList<int> panLocations)
            {
                if (panLocations == null || panLocations.Count == 0 || _sdtTransducer == null)
                {
                    return false;
                }

                // Builds a set of the requested positions, so duplicates collapse. Every pre-weigh
                // pan is then selected or deselected, which clears any selection left from
                // earlier.
                var set = new HashSet<int>(panLocations);
                foreach (IPreWeighPan p in _sdtTransducer.PreWeigh.PreWeighPans)
                {
                    p.IsSelected = set.Contains(p.TrayNumber);
                }

                return _sdtTransducer.PreWeigh.StartPreWeigh();
            }

            public bool TryGetPreWeighPanRows(out List<Dictionary<string, object>> rows)
            {
                rows = new List<Dictionary<string, object>>();
                // Unlike StartPreWeighForPanLocations, reading results needs the concrete node,
                // because the refresh method is defined on it.
                if (_sdtTransducer is not SDTTransducerNode node)
                {
                    return false;
                }

                if (!node.RefreshPreWeighDataFromInstrument())
                {
                    return false;
                }

                foreach (IPreWeighPan p in _sdtTransducer.PreWeigh.PreWeighPans)
                {
                    // Unavailable pans produce no row. Each row carries the tray number, the
                    // measured mass in milligrams and the sensor position as text.
                    if (!p.Available)
                    {
                        continue;
                    }

                    rows.Add(new Dictionary<string, object>
                    {
                        ["panLocation"] = p.TrayNumber,
                        ["massMg"] = p.MeasuredWeightMg,
                        ["sensorLocation"] = p.SensorPosition.ToString()
                    });
                }

                return true;
            }
        }

        /// <summary>
        /// Exposes SDT-specific run helpers (autosampler, tare, pre-weigh).
        /// </summary>
        public interface IMercurySDTInstrRunProxy : Common.ResultsHandler.InstrumentGeneral.IMercuryInstrRunProxy
        {
            /// <summary>
            /// Returns 0 when the proxy has no SDT autosampler.
            /// </summary>
            int GetLoadedSamplePan();

            bool LoadSamplePan(int pan);

            bool UnloadSamplePan();

            int GetLoadedReferencePan();

            bool LoadReferencePan(int pan);

            bool UnloadReferencePan();

            /// <summary>
            /// Returns false for an empty list or when the transducer cannot set the pans or start
            /// the tare.
            /// </summary>
            bool StartTareForPanLocations(IReadOnlyList<int> panLocations);

            bool TryGetTaredPanLocations(out List<int> panLocations);

            bool StartPreWeighForPanLocations(IReadOnlyList<int> panLocations);

            bool TryGetPreWeighPanRows(out List<Dictionary<string, object>> rows);
        }
    }
}
