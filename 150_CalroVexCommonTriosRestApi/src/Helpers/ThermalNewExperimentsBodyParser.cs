/*
 * Turns JSON request bodies for thermal experiments into case-insensitive dictionaries of plain
 * values. ParseDscModifyExperimentBody handles one modify body and ParseNewExperimentsArray
 * handles a newExperiments array. Both parse through
 * RestApiJsonSerializer.ParseJsonWithNormalizedKeys and return null when the root is not an object
 * or any step throws. The modify path finds properties case-insensitively through TryGetProperty.
 * The insert path mostly uses JObject indexers, which match keys exactly. Both paths use CopyPan
 * to map pan objects onto sample, sampleB and sampleC keys. A later write overwrites an earlier
 * one under the same key, so the order of the copy steps decides which JSON field wins.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal static class ThermalNewExperimentsBodyParser
    {
        /// <summary>
        /// Builds a dictionary that holds only the fields present and non-null in the body. A blank
        /// body gives an empty dictionary rather than null, while an unparsable body or a
        /// non-object root gives null.
        /// </summary>
        public static Dictionary<string, object> ParseDscModifyExperimentBody(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            }

            try
            {
                // The "as JObject" cast gives null for an array or scalar root, and that is
                // reported as a failure (null).
                var jo = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                if (jo == null)
                {
                    return null;
                }

                var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                // An absent name and a JSON null name both leave experimentDisplayName unset, so
                // the caller can tell "not supplied" apart from a real value.
                if (TryGetProperty(jo, "name", out JToken nameTok) && nameTok != null && nameTok.Type != JTokenType.Null)
                {
                    d["experimentDisplayName"] = nameTok.ToString();
                }

                if (TryGetProperty(jo, "sampleInfo", out JToken siTok) && siTok is JObject si)
                {
                    MergeModifySampleInfo(si, d);
                }

                if (TryGetProperty(jo, "filePaths", out JToken fpTok) && fpTok is JObject fp)
                {
                    if (TryGetProperty(fp, "fileDirectory", out JToken fd) && fd != null && fd.Type != JTokenType.Null)
                    {
                        d["fileDirectory"] = fd.ToString();
                    }
                    // ToString returns a string value's text, or the JSON text when tokens is an
                    // object or array, so filePathTokens is always stored as a string.
                    if (TryGetProperty(fp, "tokens", out JToken tk) && tk != null && tk.Type != JTokenType.Null)
                    {
                        d["filePathTokens"] = tk.ToString();
                    }
                }

                // The overrides go in as a nested dictionary under the same key. An overrides
                // object with no recognised fields still stores an empty dictionary.
                if (TryGetProperty(jo, "procedureOverrides", out JToken pvTok) && pvTok is JObject pvo && pvTok.Type != JTokenType.Null)
                {
                    d["procedureOverrides"] = ParseProcedureOverridesObject(pvo);
                }

                // The top-level procedure.segments array is flattened with
                // CopyJsonObjectToFlatDict. Nested objects, arrays and nulls inside each segment
                // are dropped, and array entries that are not objects are skipped.
                if (TryGetProperty(jo, "procedure", out JToken procTokLegacy) && procTokLegacy is JObject procLegacy)
                {
                    if (TryGetProperty(procLegacy, "segments", out JToken segsLegacy) && segsLegacy is JArray segsLegacyArr)
                    {
                        var segDictsLegacy = new List<Dictionary<string, object>>();
                        foreach (JToken st in segsLegacyArr)
                        {
                            if (st is JObject segJo)
                            {
                                segDictsLegacy.Add(CopyJsonObjectToFlatDict(segJo));
                            }
                        }
                        // An array with no object entries leaves "segments" absent rather than
                        // storing an empty list.
                        if (segDictsLegacy.Count > 0)
                        {
                            d["segments"] = segDictsLegacy;
                        }
                    }
                }

                return d;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Scans the properties in order and returns the first name that matches
        /// case-insensitively, so {"Name":"x"} is found for "name". It returns true even when the
        /// value is a JSON null, which is why callers also check Type.
        /// </summary>
        private static bool TryGetProperty(JObject jo, string name, out JToken token)
        {
            token = null;
            if (jo == null)
            {
                return false;
            }

            var p = jo.Properties().FirstOrDefault(x =>
                string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (p == null)
            {
                return false;
            }

            token = p.Value;
            return true;
        }

        /// <summary>
        /// Copies sample fields into the modify dictionary, and the order of the steps sets
        /// precedence. For example, {"sampleName":"P","sampleNameA":"Q"} yields sampleName "Q",
        /// because sampleNameA is written first and the sampleName step skips a key that already
        /// exists.
        /// </summary>
        private static void MergeModifySampleInfo(JObject si, Dictionary<string, object> d)
        {
            if (TryGetProperty(si, "sampleNameA", out JToken snA) && snA.Type != JTokenType.Null)
            {
                d["sampleName"] = snA.ToString();
            }

            if (TryGetProperty(si, "sampleName", out JToken sn) && sn.Type != JTokenType.Null && !d.ContainsKey("sampleName"))
            {
                d["sampleName"] = sn.ToString();
            }

            if (TryGetProperty(si, "sampleNameB", out JToken snB) && snB.Type != JTokenType.Null)
            {
                d["sampleNameB"] = snB.ToString();
            }

            if (TryGetProperty(si, "sampleNameC", out JToken snC) && snC.Type != JTokenType.Null)
            {
                d["sampleNameC"] = snC.ToString();
            }

            if (TryGetProperty(si, "operator", out JToken op) && op.Type != JTokenType.Null)
            {
                d["operator"] = op.ToString();
            }

            if (TryGetProperty(si, "project", out JToken pr) && pr.Type != JTokenType.Null)
            {
                d["project"] = pr.ToString();
            }

            if (TryGetProperty(si, "notes", out JToken notes) && notes.Type != JTokenType.Null)
            {
                d["notes"] = notes.ToString();
            }

            // samplePan and samplePanA write the same three keys. samplePanA is copied second, so
            // any field it carries overrides the one from samplePan.
            if (TryGetProperty(si, "samplePan", out JToken san) && san is JObject San)
            {
                CopyPan(San, d, "sampleTrayPosition", "samplePanMass", "sampleMass");
            }

            if (TryGetProperty(si, "samplePanA", out JToken spAtok) && spAtok is JObject Sprapanat)
            {
                CopyPan(Sprapanat, d, "sampleTrayPosition", "samplePanMass", "sampleMass");
            }

            if (TryGetProperty(si, "samplePanB", out JToken spBtok) && spBtok is JObject Sprapanbin)
            {
                CopyPan(Sprapanbin, d, "sampleBTrayPosition", "sampleBPanMass", "sampleBMass");
            }

            if (TryGetProperty(si, "samplePanC", out JToken spCtok) && spCtok is JObject Sprapancit)
            {
                CopyPan(Sprapancit, d, "sampleCTrayPosition", "sampleCPanMass", "sampleCMass");
            }

            // A value taken from referencePanTrayPosition is overwritten below when
            // referencePan.trayPosition is also given.
            if (TryGetProperty(si, "referencePanTrayPosition", out JToken rtp) && rtp.Type != JTokenType.Null)
            {
                d["referenceTrayPosition"] = rtp.ToObject<int>();
            }

            if (TryGetProperty(si, "referencePan", out JToken rpan) && rpan is JObject rp)
            {
                if (TryGetProperty(rp, "trayPosition", out JToken tp) && tp.Type != JTokenType.Null)
                {
                    d["referenceTrayPosition"] = tp.ToObject<int>();
                }
                if (TryGetProperty(rp, "panType", out JToken pt) && pt.Type != JTokenType.Null)
                {
                    d["referencePanType"] = pt.ToString();
                }
                if (TryGetProperty(rp, "referenceMass", out JToken rm) && rm.Type != JTokenType.Null)
                {
                    d["referenceMass"] = rm.ToObject<double>();
                }
                if (TryGetProperty(rp, "panMass", out JToken rpm) && rpm.Type != JTokenType.Null)
                {
                    d["referencePanMass"] = rpm.ToObject<double>();
                }
            }

            // Each flag accepts a JSON boolean or a string that bool.TryParse accepts, such as
            // "true" or "False". Any other value leaves the flag unset.
            CopyBoolIfPresent(si, "useSensorA", d, "useSensorA");
            CopyBoolIfPresent(si, "useSensorB", d, "useSensorB");
            CopyBoolIfPresent(si, "useSensorC", d, "useSensorC");
        }

        /// <summary>
        /// Builds the nested overrides dictionary. procedureName and testType become strings,
        /// advancedOptions is flattened to its scalar values, and segments is stored only when at
        /// least one entry is an object.
        /// </summary>
        private static Dictionary<string, object> ParseProcedureOverridesObject(JObject pojo)
        {
            var po = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (TryGetProperty(pojo, "procedureName", out JToken pn) && pn.Type != JTokenType.Null)
            {
                po["procedureName"] = pn.ToString();
            }
            if (TryGetProperty(pojo, "testType", out JToken tt) && tt.Type != JTokenType.Null)
            {
                po["testType"] = tt.ToString();
            }
            if (TryGetProperty(pojo, "advancedOptions", out JToken ao) && ao.Type != JTokenType.Null && ao is JObject aojo)
            {
                po["advancedOptions"] = CopyJsonObjectToFlatDict(aojo);
            }
            if (TryGetProperty(pojo, "segments", out JToken segTok) && segTok is JArray segArr)
            {
                var segDicts = new List<Dictionary<string, object>>();
                foreach (JToken st in segArr)
                {
                    if (st is JObject segJo)
                    {
                        segDicts.Add(CopyJsonObjectToFlatDict(segJo));
                    }
                }
                if (segDicts.Count > 0)
                {
                    po["segments"] = segDicts;
                }
            }
            return po;
        }

        /// <summary>
        /// Copies only scalar properties. Integers become long, floats become double, booleans
        /// become bool, and every other scalar becomes its string text. For example,
        /// {"rate":10,"temp":25.5,"label":"x","sub":{}} gives rate=10L, temp=25.5 and label="x",
        /// and sub is dropped. Because the keys are case-insensitive, two properties that differ
        /// only in case collapse into one, and the later one wins.
        /// </summary>
        private static Dictionary<string, object> CopyJsonObjectToFlatDict(JObject jo)
        {
            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (JProperty p in jo.Properties())
            {
                JToken v = p.Value;
                if (v.Type == JTokenType.Null || v.Type == JTokenType.Object || v.Type == JTokenType.Array)
                {
                    continue;
                }

                switch (v.Type)
                {
                    case JTokenType.Integer:
                        d[p.Name] = v.ToObject<long>();
                        break;
                    case JTokenType.Float:
                        d[p.Name] = v.ToObject<double>();
                        break;
                    case JTokenType.Boolean:
                        d[p.Name] = v.ToObject<bool>();
                        break;
                    default:
                        d[p.Name] = v.ToString();
                        break;
                }
            }
            return d;
        }

        /// <summary>
        /// Same as CopyBool, but it finds the property case-insensitively through TryGetProperty.
        /// </summary>
        private static void CopyBoolIfPresent(JObject si, string jsonName, Dictionary<string, object> d, string dictKey)
        {
            if (!TryGetProperty(si, jsonName, out JToken tok) || tok == null || tok.Type == JTokenType.Null)
            {
                return;
            }

            if (tok.Type == JTokenType.Boolean)
            {
                d[dictKey] = tok.Value<bool>();
                return;
            }

            if (bool.TryParse(tok.ToString(), out bool b))
            {
                d[dictKey] = b;
            }
        }

        /// <summary>
        /// Parses <c>newExperiments[]</c> for insert. Each row: <c>sampleInfo</c> plus optional
        /// <c>procedure.segments[]</c> and <c>filePaths</c>.
        /// </summary>
        public static List<Dictionary<string, object>> ParseNewExperimentsArray(string body)
        {
            // A blank body gives null here, whereas the modify parser gives an empty dictionary
            // for a blank body.
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            try
            {
                var jo = RestApiJsonSerializer.ParseJsonWithNormalizedKeys(body) as JObject;
                if (jo == null)
                {
                    return null;
                }

                // The indexer needs the exact key. A missing key, a non-array value or an empty
                // array all give null.
                var arr = jo["newExperiments"] as JArray;
                if (arr == null || arr.Count == 0)
                {
                    return null;
                }

                var result = new List<Dictionary<string, object>>();
                foreach (JToken item in arr)
                {
                    // Entries that are not objects are skipped silently. ParseOneExperiment always
                    // returns a dictionary, so each object entry adds one row, and {} adds an
                    // empty row.
                    if (!(item is JObject itemJo))
                    {
                        continue;
                    }

                    var d = ParseOneExperiment(itemJo);
                    if (d != null)
                    {
                        result.Add(d);
                    }
                }

                // Null when no entry was an object, so callers get either at least one row or
                // null, never an empty list.
                return result.Count > 0 ? result : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one insert row from the indexed JSON fields. Unlike the modify path, operator and
        /// project are always written whenever sampleInfo exists, with null when they are missing.
        /// </summary>
        private static Dictionary<string, object> ParseOneExperiment(JObject item)
        {
            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var si = item["sampleInfo"] as JObject;
            if (si != null)
            {
                // sampleNameA is preferred, but an empty value falls back to sampleName. For
                // example, sampleNameA "" with sampleName "P" gives "P", because ?? only skips a
                // missing token and the IsNullOrEmpty check catches "".
                string sampleApick = si["sampleNameA"]?.ToString() ?? si["sampleName"]?.ToString();
                d["sampleName"] = !string.IsNullOrEmpty(sampleApick) ? sampleApick : si["sampleName"]?.ToString();
                if (si["sampleNameB"] != null)
                {
                    d["sampleNameB"] = si["sampleNameB"]?.ToString();
                }
                if (si["sampleNameC"] != null)
                {
                    d["sampleNameC"] = si["sampleNameC"]?.ToString();
                }
                d["operator"] = si["operator"]?.ToString();
                d["project"] = si["project"]?.ToString();
                if (si["notes"] != null)
                {
                    d["notes"] = si["notes"]?.ToString();
                }

                // samplePan is copied first and samplePanA second onto the same keys, so fields in
                // samplePanA win.
                var pan = si["samplePan"] as JObject;
                CopyPan(pan, d, "sampleTrayPosition", "samplePanMass", "sampleMass");
                CopyPan(si["samplePanA"] as JObject, d, "sampleTrayPosition", "samplePanMass", "sampleMass");
                CopyPan(si["samplePanB"] as JObject, d, "sampleBTrayPosition", "sampleBPanMass", "sampleBMass");
                CopyPan(si["samplePanC"] as JObject, d, "sampleCTrayPosition", "sampleCPanMass", "sampleCMass");

                // referencePanTrayPosition takes priority over referencePanNumber, and both are
                // overwritten by referencePan.trayPosition when it is present.
                if (si["referencePanTrayPosition"] != null)
                {
                    d["referenceTrayPosition"] = si["referencePanTrayPosition"].ToObject<int>();
                }
                else if (si["referencePanNumber"] != null)
                {
                    d["referenceTrayPosition"] = si["referencePanNumber"].ToObject<int>();
                }

                var rp = si["referencePan"] as JObject;
                if (rp != null)
                {
                    if (rp["trayPosition"] != null)
                    {
                        d["referenceTrayPosition"] = rp["trayPosition"].ToObject<int>();
                    }
                    if (rp["panType"] != null)
                    {
                        d["referencePanType"] = rp["panType"]?.ToString();
                    }
                    if (rp["referenceMass"] != null)
                    {
                        d["referenceMass"] = rp["referenceMass"].ToObject<double>();
                    }

                    if (rp["panMass"] != null)
                    {
                        d["referencePanMass"] = rp["panMass"].ToObject<double>();
                    }
                }

                CopyBool(si, "useSensorA", d, "useSensorA");
                CopyBool(si, "useSensorB", d, "useSensorB");
                CopyBool(si, "useSensorC", d, "useSensorC");
            }

            // Segments go through CopySegmentTokens, which keeps string values as strings and
            // keeps nested values as text. This differs from the modify path, which drops nested
            // values.
            var proc = item["procedure"] as JObject;
            if (proc != null)
            {
                var segs = proc["segments"] as JArray;
                if (segs != null && segs.Count > 0)
                {
                    var segDicts = new List<Dictionary<string, object>>();
                    foreach (JToken tok in segs)
                    {
                        if (!(tok is JObject segJo))
                        {
                            continue;
                        }

                        segDicts.Add(CopySegmentTokens(segJo));
                    }

                    // Stored whenever the array is non-empty, so an array with no object entries
                    // still yields an empty "segments" list here.
                    d["segments"] = segDicts;
                }
            }

            // filePaths is looked up case-insensitively, the same as in the modify path, and maps
            // to the same fileDirectory and filePathTokens keys.
            if (TryGetProperty(item, "filePaths", out JToken fpTok) && fpTok is JObject fp)
            {
                if (TryGetProperty(fp, "fileDirectory", out JToken fd) && fd != null && fd.Type != JTokenType.Null)
                {
                    d["fileDirectory"] = fd.ToString();
                }
                if (TryGetProperty(fp, "tokens", out JToken tk) && tk != null && tk.Type != JTokenType.Null)
                {
                    d["filePathTokens"] = tk.ToString();
                }
            }

            return d;
        }

        /// <summary>
        /// Writes the pan's trayPosition as int and its panMass and sampleMass as double, each
        /// under a key the caller chooses. A null pan does nothing. A value that will not convert
        /// throws, which makes the calling parser return null.
        /// </summary>
        private static void CopyPan(JObject pan, Dictionary<string, object> d, string trayKey, string panMassKey, string sampleMassKey)
        {
            if (pan == null)
            {
                return;
            }

            if (pan["trayPosition"] != null)
            {
                d[trayKey] = pan["trayPosition"].ToObject<int>();
            }
            if (pan["panMass"] != null)
            {
                d[panMassKey] = pan["panMass"].ToObject<double>();
            }
            if (pan["sampleMass"] != null)
            {
                d[sampleMassKey] = pan["sampleMass"].ToObject<double>();
            }
        }

        /// <summary>
        /// Looks the property up by exact name through the indexer. A missing property and a JSON
        /// null both leave the key unset.
        /// </summary>
        private static void CopyBool(JObject si, string jsonName, Dictionary<string, object> d, string dictKey)
        {
            JToken tok = si[jsonName];
            if (tok == null || tok.Type == JTokenType.Null)
            {
                return;
            }

            if (tok.Type == JTokenType.Boolean)
            {
                d[dictKey] = tok.Value<bool>();
                return;
            }

            if (bool.TryParse(tok.ToString(), out bool b))
            {
                d[dictKey] = b;
            }
        }

        /// <summary>
        /// The insert path reaches CopyProcedureSegmentRow only through this wrapper.
        /// </summary>
        private static Dictionary<string, object> CopySegmentTokens(JObject segJo)
        {
            return CopyProcedureSegmentRow(segJo);
        }

        /// <summary>
        /// Converts a procedure segment JSON object to a case-insensitive dictionary of its
        /// non-null values (booleans, integers, floats and strings kept as typed values).
        /// </summary>
        internal static Dictionary<string, object> CopyProcedureSegmentRow(JObject segJo)
        {
            var segD = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // A null segment gives an empty dictionary instead of throwing.
            if (segJo == null) return segD;
            foreach (JProperty p in segJo.Properties())
            {
                string pn = p.Name;
                JToken v = p.Value;
                if (v == null || v.Type == JTokenType.Null)
                {
                    continue;
                }

                switch (v.Type)
                {
                    case JTokenType.Boolean:
                        segD[pn] = v.Value<bool>();
                        break;
                    case JTokenType.Integer:
                        segD[pn] = v.Value<long>();
                        break;
                    case JTokenType.Float:
                        segD[pn] = v.Value<double>();
                        break;
                    case JTokenType.String:
                        segD[pn] = v.Value<string>();
                        break;
                    // Covers the remaining token types, such as objects, arrays and dates. Their
                    // text is parsed as an invariant-culture double when possible and is otherwise
                    // stored as the raw text, so [1,2] is kept as the string of its JSON.
                    default:
                        if (double.TryParse(v.ToString(), System.Globalization.NumberStyles.Float,
                            System.Globalization.CultureInfo.InvariantCulture, out double qd))
                        {
                            segD[pn] = qd;
                        }
                        else
                        {
                            segD[pn] = v.ToString();
                        }

                        break;
                }
            }
            return segD;
        }
    }
}
