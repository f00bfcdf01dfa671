/*
 * Turns SDT new-experiment and modify-experiment JSON bodies into case-insensitive string-keyed
 * dictionaries, returning either the maps or a readable error message. For creation, the detailed
 * parser checks the top-level newExperiments array, then runs each item through mode validation
 * (experimentKind and field-shape sniffing) before the single- or dual-sample parser builds its
 * map. Shared helpers copy the root name, procedure segments, file paths and pan tray/type values.
 * Dual mode writes sample A under sampleName and sample-A pan keys and sample B's pan under the
 * reference keys, so both modes produce the same key set. The modify parser applies the same
 * mappings but only sets keys that are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Parses SDT POST /experiments/new-experiments JSON (nested sampleInfo) into RequestCenter body dictionaries.
    /// </summary>
    internal static class SdtNewExperimentsBodyParser
    {
        /// <summary>
        /// Returns null if the body is empty or not valid, missing newExperiments, or any item is malformed.
        /// </summary>
        public static List<Dictionary<string, object>> ParseNewExperimentsArray(string body, bool instrumentDualSample)
        {
            // Collapses every failure, and any empty result, into null, so the error text is lost;
            // callers that must report a reason use the detailed method instead.
            var detailed = ParseNewExperimentsArrayDetailed(body, instrumentDualSample);
            return detailed.Items != null && detailed.Items.Count > 0 ? detailed.Items : null;
        }

        /// <summary>
        /// Full parse with optional error text for the HTTP response (used by POST /experiments/new-experiments).
        /// </summary>
        public static SdtNewExperimentsParseResult ParseNewExperimentsArrayDetailed(string body, bool instrumentDualSample)
        {
            // A whitespace-only body fails here, before any JSON parsing is attempted.
            if (string.IsNullOrWhiteSpace(body))
                return SdtNewExperimentsParseResult.Fail("Request body is empty.");
            try
            {
                // A root that parses as an array or a scalar yields null from the cast and gets
                // the object-required message rather than the invalid-JSON one.
                var root = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                if (root == null)
                    return SdtNewExperimentsParseResult.Fail("Request body must be a JSON object with a top-level newExperiments array.");

                // This indexer lookup matches the key exactly, unlike TryGetProperty, so it relies
                // on the key normalization done by the serializer.
                var arr = root["newExperiments"] as JArray;
                if (arr == null)
                    return SdtNewExperimentsParseResult.Fail("Missing or invalid property newExperiments (expected a JSON array).");
                if (arr.Count == 0)
                    return SdtNewExperimentsParseResult.Fail("newExperiments must contain at least one experiment object.");

                var list = new List<Dictionary<string, object>>();
                // Parsing stops at the first bad item. For [{...valid...}, 5] the result is
                // "newExperiments[1] must be a JSON object." and the valid first item is
                // discarded.
                for (var i = 0; i < arr.Count; i++)
                {
                    if (!(arr[i] is JObject jo))
                        return SdtNewExperimentsParseResult.Fail($"newExperiments[{i}] must be a JSON object.");

                    // Errors from the per-item parser carry no index; the indexed fallback text is
                    // used only when a null map comes back without a message.
                    var (map, err) = ParseOneSdtExperimentWithError(jo, instrumentDualSample);
                    if (map == null)
                        return SdtNewExperimentsParseResult.Fail(err ?? $"newExperiments[{i}] could not be parsed.");
                    list.Add(map);
                }

                return SdtNewExperimentsParseResult.Ok(list);
            }
            catch
            {
                // Any exception lands here, including one thrown by ToObject<int> in the pan
                // helpers, so a trayPosition of "abc" is reported as invalid JSON even when the
                // JSON itself is well formed.
                return SdtNewExperimentsParseResult.Fail("Request body is not valid JSON.");
            }
        }

        /// <summary>
        /// Returns either a body map or (null, error message).
        /// </summary>
        private static (Dictionary<string, object> Map, string Error) ParseOneSdtExperimentWithError(JObject item, bool instrumentDualSample)
        {
            // sampleInfo is required before any mode check; the single and dual parsers repeat
            // this check because they read it again themselves.
            var sampleInfo = item["sampleInfo"] as JObject;
            if (sampleInfo == null)
                return (null, "Each experiment must include a sampleInfo object.");

            // experimentKind is read at the item root, case-insensitively; absent or JSON null
            // skips the check entirely. The modify parser reads it from inside sampleInfo instead.
            if (TryGetProperty(item, "experimentKind", out var kindToken) && kindToken != null && kindToken.Type != JTokenType.Null)
            {
                // Trimming plus the case-insensitive comparison means " DualSample " is accepted
                // in dual mode.
                var kind = kindToken.ToString()?.Trim();
                if (instrumentDualSample)
                {
                    if (!string.Equals(kind, "dualSample", StringComparison.OrdinalIgnoreCase))
                        return (null, "The SDT instrument is in dual-sample mode; experimentKind must be \"dualSample\" (or omit it). Received: \"" + kind + "\".");
                }
                else if (!string.Equals(kind, "singleSample", StringComparison.OrdinalIgnoreCase))
                {
                    return (null, "The SDT instrument is in single-sample mode; experimentKind must be \"singleSample\" (or omit it). Received: \"" + kind + "\".");
                }
            }

            // A body is rejected only when it shows the other mode's fields and none of the
            // current mode's. A body with both sampleName and sampleAName on a dual instrument
            // passes here, and the dual parser then uses sampleAName and ignores sampleName.
            var dualShape = SampleInfoLooksLikeDualShape(sampleInfo);
            var singleShape = SampleInfoLooksLikeSingleShape(sampleInfo);
            if (instrumentDualSample && singleShape && !dualShape)
                return (null,
                    "The SDT instrument is in dual-sample mode, but this experiment uses single-sample fields (for example sampleInfo.sampleName and referencePan). Use dual-sample fields: sampleInfo.sampleAName, sampleInfo.sampleAPan, and sampleInfo.sampleBPan (and optional experimentKind \"dualSample\"), or switch the instrument to single-sample mode with PUT /sample-mode and a body such as {\"sampleMode\":\"Single\"}.");
            if (!instrumentDualSample && dualShape && !singleShape)
                return (null,
                    "The SDT instrument is in single-sample mode, but this experiment uses dual-sample fields (for example sampleInfo.sampleAName or sampleAPan). Use sampleInfo.sampleName and sampleInfo.referencePan, or switch the instrument to dual-sample mode with PUT /sample-mode and a body such as {\"sampleMode\":\"Dual\"}.");

            // The instrument mode alone picks the parser; the sniffed shapes only serve to produce
            // the friendlier errors above.
            return instrumentDualSample ? ParseDualSampleExperimentWithError(item) : ParseSingleSampleExperimentWithError(item);
        }

        private static bool SampleInfoLooksLikeDualShape(JObject si)
        {
            if (si == null)
                return false;
            // A name counts only when it is non-blank, and pans count only when they are JSON
            // objects, so "sampleAPan": 3 does not mark a body as dual-shaped.
            if (TryGetProperty(si, "sampleAName", out var an) && an != null && an.Type != JTokenType.Null && !string.IsNullOrWhiteSpace(an.ToString()))
                return true;
            if (si["sampleAPan"] is JObject)
                return true;
            if (si["sampleBPan"] is JObject)
                return true;
            return false;
        }

        private static bool SampleInfoLooksLikeSingleShape(JObject si)
        {
            if (si == null)
                return false;
            if (TryGetProperty(si, "sampleName", out var sn) && sn != null && sn.Type != JTokenType.Null && !string.IsNullOrWhiteSpace(sn.ToString()))
                return true;
            if (si["samplePan"] is JObject)
                return true;
            if (si["referencePan"] is JObject)
                return true;
            return false;
        }

        private static (Dictionary<string, object> Map, string Error) ParseSingleSampleExperimentWithError(JObject item)
        {
            var map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var sampleInfo = item["sampleInfo"] as JObject;
            if (sampleInfo == null)
                return (null, "Each experiment must include a sampleInfo object.");

            // These explicit checks catch mixed bodies that passed the shape test, for example
            // sampleName together with sampleAName; sampleBName is not part of the shape test, so
            // it is caught only here.
            if (TryGetProperty(sampleInfo, "sampleAName", out var aName) && aName != null && aName.Type != JTokenType.Null && !string.IsNullOrWhiteSpace(aName.ToString()))
                return (null, "sampleInfo.sampleAName is only valid when the SDT instrument is in dual-sample mode. Remove sampleAName or change the instrument mode.");
            if (TryGetProperty(sampleInfo, "sampleBName", out var bTopName) && bTopName != null && bTopName.Type != JTokenType.Null && !string.IsNullOrWhiteSpace(bTopName.ToString()))
                return (null, "sampleInfo.sampleBName is only valid in dual-sample mode.");

            // A number such as 42 becomes "42", while a whitespace-only name passes IsNullOrEmpty
            // and is accepted.
            var sampleName = sampleInfo["sampleName"]?.ToString();
            if (string.IsNullOrEmpty(sampleName))
                return (null, "Single-sample mode requires sampleInfo.sampleName.");

            map["sampleName"] = sampleName;
            CopyTopLevelName(item, map);
            // operator and project are always written, with a null value when the property is
            // absent, whereas notes below is written only when the property exists.
            map["operator"] = sampleInfo["operator"]?.ToString();
            map["project"] = sampleInfo["project"]?.ToString();
            if (sampleInfo["notes"] != null)
                map["notes"] = sampleInfo["notes"]?.ToString();

            // samplePan fills the sample keys and referencePan fills the reference keys; a pan
            // that is missing or not an object leaves its keys unset.
            CopyPanTrayAndType(sampleInfo["samplePan"] as JObject, map, "sampleTrayPosition", "samplePanType");
            CopyReferenceSidePan(sampleInfo["referencePan"] as JObject, map);
            MergeProcedureAndFilePaths(item, map);
            return (map, null);
        }

        private static (Dictionary<string, object> Map, string Error) ParseDualSampleExperimentWithError(JObject item)
        {
            var map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var sampleInfo = item["sampleInfo"] as JObject;
            if (sampleInfo == null)
                return (null, "Each experiment must include a sampleInfo object.");

            // Sample A's name is stored under sampleName, so code reading the map sees the same
            // key in both modes.
            var sampleAName = sampleInfo["sampleAName"]?.ToString();
            if (string.IsNullOrEmpty(sampleAName))
                return (null,
                    "Dual-sample mode requires sampleInfo.sampleAName. Also provide sampleInfo.sampleAPan and sampleInfo.sampleBPan (tray positions / pan types). If you intended a single-sample experiment, switch the instrument with PUT /sample-mode (for example {\"sampleMode\":\"Single\"}) and use sampleName and referencePan.");
            map["sampleName"] = sampleAName;
            // sampleBName is optional; when present it keeps its own key because single mode has
            // no equivalent.
            if (sampleInfo["sampleBName"] != null && sampleInfo["sampleBName"].Type != JTokenType.Null)
                map["sampleBName"] = sampleInfo["sampleBName"]?.ToString();
            CopyTopLevelName(item, map);
            map["operator"] = sampleInfo["operator"]?.ToString();
            map["project"] = sampleInfo["project"]?.ToString();
            if (sampleInfo["notes"] != null)
                map["notes"] = sampleInfo["notes"]?.ToString();

            CopyPanTrayAndType(sampleInfo["sampleAPan"] as JObject, map, "sampleTrayPosition", "samplePanType");
            // Sample B's pan goes to referenceTrayPosition and referencePanType, the keys single
            // mode uses for the reference pan.
            CopyDualSampleBPan(sampleInfo["sampleBPan"] as JObject, map);
            MergeProcedureAndFilePaths(item, map);
            return (map, null);
        }

        /// <summary>
        /// Experiment display name at the item root only (not inside sampleInfo), for singleSample and dualSample. Omitted or empty leaves the key unset.
        /// </summary>
        private static void CopyTopLevelName(JObject item, Dictionary<string, object> map)
        {
            // The name is taken from the object passed in, which is the experiment item for
            // creation and the request root for modify; a blank name leaves the key unset rather
            // than clearing it.
            if (item == null || map == null)
                return;
            if (!TryGetProperty(item, "name", out var nameTok) || nameTok == null || nameTok.Type == JTokenType.Null)
                return;
            var n = nameTok.ToString();
            if (!string.IsNullOrWhiteSpace(n))
                map["name"] = n;
        }

        /// <summary>
        /// Fields from PUT /experiments/{id} body (name and/or sampleInfo).
        /// </summary>
        public static SdtModifyExperimentParseResult ParseSdtModifyExperimentBody(string body, bool instrumentDualSample)
        {
            // An empty body is a valid modify request that yields an empty map, meaning nothing to
            // change.
            var map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(body))
                return SdtModifyExperimentParseResult.Ok(map);
            try
            {
                if (!(RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) is JObject root))
                    return SdtModifyExperimentParseResult.Fail("Request body must be a JSON object.");

                // Name, procedure and file paths are read before sampleInfo, so they are kept even
                // when sampleInfo is absent.
                CopyTopLevelName(root, map);
                MergeProcedureAndFilePaths(root, map);

                var sampleInfo = root["sampleInfo"] as JObject;
                if (sampleInfo == null)
                    return SdtModifyExperimentParseResult.Ok(map);

                // Here experimentKind lives inside sampleInfo, and a mismatch fails with a fixed
                // message that does not echo the received value.
                if (TryGetProperty(sampleInfo, "experimentKind", out var kindTok) && kindTok != null && kindTok.Type != JTokenType.Null)
                {
                    var kind = kindTok.ToString()?.Trim();
                    if (instrumentDualSample && !string.Equals(kind, "dualSample", StringComparison.OrdinalIgnoreCase))
                        return SdtModifyExperimentParseResult.Fail("sampleInfo.experimentKind does not match the instrument sampling mode; expected \"dualSample\".");
                    if (!instrumentDualSample && !string.Equals(kind, "singleSample", StringComparison.OrdinalIgnoreCase))
                        return SdtModifyExperimentParseResult.Fail("sampleInfo.experimentKind does not match the instrument sampling mode; expected \"singleSample\".");
                }

                // No field is required and the other mode's fields are ignored without error; a
                // single-mode instrument receiving only sampleAName gets a map with no sampleName
                // key.
                if (instrumentDualSample)
                {
                    // A JSON null leaves the key unset, so a modify request cannot set a field to
                    // null through these properties.
                    if (TryGetProperty(sampleInfo, "sampleAName", out var an) && an != null && an.Type != JTokenType.Null)
                        map["sampleName"] = an.ToString();
                    if (TryGetProperty(sampleInfo, "sampleBName", out var bn) && bn != null && bn.Type != JTokenType.Null)
                        map["sampleBName"] = bn.ToString();

                    CopyPanTrayAndType(sampleInfo["sampleAPan"] as JObject, map, "sampleTrayPosition", "samplePanType");
                    CopyDualSampleBPan(sampleInfo["sampleBPan"] as JObject, map);
                }
                else
                {
                    if (TryGetProperty(sampleInfo, "sampleName", out var sn) && sn != null && sn.Type != JTokenType.Null)
                        map["sampleName"] = sn.ToString();

                    CopyPanTrayAndType(sampleInfo["samplePan"] as JObject, map, "sampleTrayPosition", "samplePanType");
                    CopyReferenceSidePan(sampleInfo["referencePan"] as JObject, map);
                }

                // Unlike the creation parsers, operator and project are written only when present
                // and non-null.
                if (TryGetProperty(sampleInfo, "operator", out var op) && op != null && op.Type != JTokenType.Null)
                    map["operator"] = op.ToString();
                if (TryGetProperty(sampleInfo, "project", out var proj) && proj != null && proj.Type != JTokenType.Null)
                    map["project"] = proj.ToString();
                if (TryGetProperty(sampleInfo, "notes", out var notes) && notes != null && notes.Type != JTokenType.Null)
                    map["notes"] = notes.ToString();

                return SdtModifyExperimentParseResult.Ok(map);
            }
            catch (Exception ex)
            {
                // The exception message is appended, so conversion failures such as a non-numeric
                // trayPosition show their cause to the client.
                return SdtModifyExperimentParseResult.Fail("Request body is not valid JSON or contains invalid values: " + ex.Message);
            }
        }

        private static void MergeProcedureAndFilePaths(JObject item, Dictionary<string, object> map)
        {
            // A missing procedure, or an empty or non-array segments value, leaves the segments
            // key unset, so a modify request without a procedure keeps the existing segments
            // untouched in the map.
            var proc = item["procedure"] as JObject;
            if (proc != null)
            {
                var segs = proc["segments"] as JArray;
                if (segs != null && segs.Count > 0)
                {
                    var list = new List<Dictionary<string, object>>();
                    foreach (var segTok in segs)
                    {
                        // Entries that are not objects are skipped, not rejected, so segments [1,
                        // {...}] yields a single row.
                        if (!(segTok is JObject seg))
                            continue;
                        // The row format is shared with the thermal parser, so SDT segments
                        // produce the same row dictionaries.
                        list.Add(ThermalNewExperimentsBodyParser.CopyProcedureSegmentRow(seg));
                    }

                    map["segments"] = list;
                }
            }

            // filePaths is used only when it is a JSON object; a string or array value is ignored.
            if (TryGetProperty(item, "filePaths", out var fp) && fp is JObject fpo)
            {
                if (TryGetProperty(fpo, "fileDirectory", out var fd) && fd != null && fd.Type != JTokenType.Null)
                    map["fileDirectory"] = fd.ToString();
                // tokens is stored as the token's text, so an array or object value is kept as its
                // JSON text rather than as a list.
                if (TryGetProperty(fpo, "tokens", out var tok) && tok != null && tok.Type != JTokenType.Null)
                    map["filePathTokens"] = tok.ToString();
            }
        }

        /// <summary>
        /// trayPosition is converted with ToObject&lt;int&gt;, so 3 and "3" both give 3, while a
        /// non-numeric value throws and the caller turns that into its failure result.
        /// </summary>
        private static void CopyPanTrayAndType(JObject pan, Dictionary<string, object> map, string trayKey, string panTypeKey)
        {
            if (pan == null)
                return;
            if (pan["trayPosition"] != null && pan["trayPosition"].Type != JTokenType.Null)
                map[trayKey] = pan["trayPosition"].ToObject<int>();
            if (pan["panType"] != null && pan["panType"].Type != JTokenType.Null)
                map[panTypeKey] = pan["panType"]?.ToString();
        }

        /// <summary>Single-sample mode only: fills referenceTrayPosition / referencePanType from sampleInfo.referencePan.</summary>
        private static void CopyReferenceSidePan(JObject refPan, Dictionary<string, object> map)
        {
            // Same conversions as the pan helper, but the target keys are fixed to the reference
            // pair.
            if (refPan == null)
                return;
            if (refPan["trayPosition"] != null && refPan["trayPosition"].Type != JTokenType.Null)
                map["referenceTrayPosition"] = refPan["trayPosition"].ToObject<int>();
            if (refPan["panType"] != null && refPan["panType"].Type != JTokenType.Null)
                map["referencePanType"] = refPan["panType"]?.ToString();
        }

        /// <summary>Dual-sample mode only: maps sampleBPan into referenceTrayPosition / referencePanType.</summary>
        private static void CopyDualSampleBPan(JObject pan, Dictionary<string, object> map)
        {
            // Identical to the reference-pan copy; it is kept separate so that sampleBPan from
            // dual mode lands on the reference keys.
            if (pan == null)
                return;
            if (pan["trayPosition"] != null && pan["trayPosition"].Type != JTokenType.Null)
                map["referenceTrayPosition"] = pan["trayPosition"].ToObject<int>();
            if (pan["panType"] != null && pan["panType"].Type != JTokenType.Null)
                map["referencePanType"] = pan["panType"]?.ToString();
        }

        /// <summary>
        /// Returns true even when the value is JSON null, which is why every caller also checks the
        /// token's Type.
        /// </summary>
        private static bool TryGetProperty(JObject jo, string name, out JToken token)
        {
            token = null;
            if (jo == null)
                return false;
            // This is a linear, case-insensitive scan; if two keys differ only by case, the first
            // one in document order wins.
            var p = jo.Properties().FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (p == null)
                return false;
            token = p.Value;
            return true;
        }
    }
}
