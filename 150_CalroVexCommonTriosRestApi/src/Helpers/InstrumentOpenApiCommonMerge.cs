/*
 * Rewrites an instrument OpenAPI JSON document so it also carries the shared routes listed in
 * RestApiCommonRouteContract, with every path absolute from one host-only server.
 * MergeCommonTriosIntoInstrument takes one of three routes. It returns the input untouched when
 * the contract paths and the ApiResponse_Error schema are already present. It tops up a document
 * that LooksLikeMergedInstrumentSpec recognises. Otherwise it does a first-time rebuild that
 * prefixes instrument paths, replaces servers and appends an info note. Both writing routes then
 * merge tags, tag groups, schemas and security schemes from the common document, prune unused tags
 * and stamp the path-style marker in info, so a later call sees the result as merged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    /// <summary>
    /// Merges the common-trios OpenAPI document into an instrument document. Instrument paths become
    /// <em>absolute</em> (<c>/api/v1/instruments/{instrumentId}/...</c>); each common path is added at
    /// <c>"/api" + registryPath</c> so one root <c>servers</c> entry of <c>http://{trios-api-base}</c>
    /// (no path segment) serves every operation.
    ///
    /// Documents that already look merged only receive the common paths, tags, schemas and security
    /// schemes they are missing, and <c>info</c> gains <c>x-trios-merged-openapi-path-style</c>.
    /// </summary>
    internal static class InstrumentOpenApiCommonMerge
    {
        /// <summary>
        /// Marker written into info after each rewrite; LooksLikeMergedInstrumentSpec tests it
        /// first, so its presence alone sends later calls to the partial or unchanged route.
        /// </summary>
        private const string MergedOpenApiPathStyleKey = "x-trios-merged-openapi-path-style";
        /// <summary>OpenAPI path keys style: absolute paths from the host origin.</summary>
        private const string MergedOpenApiPathStyleAbsolute = "absolute";
        /// <summary>
        /// Put before each instrument-owned path key, e.g. /samples becomes
        /// /api/v1/instruments/{instrumentId}/samples; the braces are an OpenAPI path template
        /// filled per request.
        /// </summary>
        private const string InstrumentAbsolutePathPrefix = "/api/v1/instruments/{instrumentId}";

        /// <summary>
        /// True when the document already includes common-trios merge metadata or the namespaced <c>/api/...</c> path subtree.
        /// </summary>
        public static bool AlreadyContainsMergedCommonPaths(string instrumentJson)
        {
            // Blank input counts as not merged without attempting a parse.
            if (string.IsNullOrWhiteSpace(instrumentJson))
            {
                return false;
            }

            // Any parse failure, including JSON whose root is not an object, is swallowed and
            // reported as not merged, so callers can probe arbitrary text.
            try
            {
                var inst = JObject.Parse(instrumentJson);
                return LooksLikeMergedInstrumentSpec(inst);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when <c>info</c> carries the absolute path style, when <c>/api/control/start</c> exists,
        /// or when <c>/control/start</c> carries its own <c>servers</c>.
        /// </summary>
        private static bool LooksLikeMergedInstrumentSpec(JObject inst)
        {
            // Three independent signals, tested in this order: the info marker, the namespaced
            // /api/control/start key, or a bare /control/start item that still has its own servers
            // array.
            if (inst["info"] is JObject info &&
                string.Equals(info[MergedOpenApiPathStyleKey]?.ToString(), MergedOpenApiPathStyleAbsolute, StringComparison.Ordinal))
            {
                return true;
            }

            // Without a paths object only the info marker can make the document look merged.
            if (!(inst["paths"] is JObject p))
            {
                return false;
            }

            if (p["/api/control/start"] != null)
            {
                return true;
            }

            return p["/control/start"] is JObject jo && jo["servers"] is JArray;
        }

        /// <summary>Looks merged and holds <c>"/api" + key</c> for every contract key present in the common document.</summary>
        private static bool IsFullyMergedForContract(JObject inst, JObject common)
        {
            if (!LooksLikeMergedInstrumentSpec(inst))
            {
                return false;
            }

            var instPaths = inst["paths"] as JObject;
            if (instPaths == null)
            {
                return false;
            }

            var commonPaths = common["paths"] as JObject;
            // Only contract keys that the common document actually defines are required; a key the
            // common document lacks is skipped, so a trimmed common spec can still count as fully
            // merged.
            foreach (var key in RestApiCommonRouteContract.OpenApiMergedPathKeys)
            {
                if (commonPaths?[key] == null)
                {
                    continue;
                }
                // Example: contract key /app/settings/user must appear in the instrument as
                // /api/app/settings/user.
                var pathKeyAbs = "/api" + key;
                if (instPaths[pathKeyAbs] == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Merges common-trios: unchanged when complete, partial merge, or first-time absolute composition.
        /// </summary>
        public static string MergeCommonTriosIntoInstrument(string instrumentSpecJson, string commonTriosFullSpecJson)
        {
            // Invalid JSON in either argument makes JObject.Parse throw here; nothing in this
            // method catches it.
            var inst = JObject.Parse(instrumentSpecJson);
            var common = JObject.Parse(commonTriosFullSpecJson);

            // When both checks pass, the original string is returned as given rather than
            // re-serialised, so its formatting is kept.
            if (IsFullyMergedForContract(inst, common) && HasMergedCommonSchemas(inst))
            {
                return instrumentSpecJson;
            }

            // Documents with merged signals but gaps take the partial route, which keeps their
            // existing path keys and servers instead of prefixing them again; a second prefixing
            // would yield keys like
            // /api/v1/instruments/{instrumentId}/api/v1/instruments/{instrumentId}/...
            if (LooksLikeMergedInstrumentSpec(inst))
            {
                return AppendMissingCommonPaths(inst, common);
            }

            // Captured so ApplySingleHostServer can carry over the first server's variables after
            // the root servers are replaced.
            var instOriginalServers = inst["servers"] as JArray;
            var instOriginalPaths = inst["paths"] as JObject ?? new JObject();
            var commonPaths = common["paths"] as JObject;

            // Replaces the whole paths object, so an instrument key equal to a contract key no
            // longer appears bare and survives only under its /api form.
            inst["paths"] = RebuildPathsWithAbsolutePrefixes(instOriginalPaths, commonPaths);

            PruneStaleRelativeCommonPaths(inst);
            ApplySingleHostServer(inst, instOriginalServers);
            // Tags and groups are merged before pruning, so common tags that no operation in the
            // merged paths uses are removed again by the prune step that follows.
            MergeTags(inst, common);
            MergeXTagGroups(inst, common);
            MergeSchemas(inst, common);
            MergeSecuritySchemes(inst, common);
            // The explanatory paragraph is added only on this first-time route; the partial route
            // leaves the info description alone.
            AppendInfoNote(inst);
            PruneUnusedTagsAndTagGroups(inst);
            // The marker is set last and only when info is an object; a document without an info
            // object gets no marker, so later detection relies on the path checks.
            if (inst["info"] is JObject infoRoot)
            {
                infoRoot[MergedOpenApiPathStyleKey] = MergedOpenApiPathStyleAbsolute;
            }

            return inst.ToString(Formatting.None);
        }

        /// <summary>Partial merge for already merged documents: adds all missing namespaced common paths.</summary>
        private static string AppendMissingCommonPaths(JObject inst, JObject common)
        {
            // A missing paths object starts empty, so a document flagged only by the info marker
            // still receives every common path.
            var instPaths = inst["paths"] as JObject ?? new JObject();
            var commonPaths = common["paths"] as JObject;

            // Adds each contract path the instrument lacks under /api; keys already present keep
            // the instrument's item, and keys the common document lacks or holds as a non-object
            // are skipped.
            foreach (var key in RestApiCommonRouteContract.OpenApiMergedPathKeys)
            {
                var pathKey = "/api" + key;
                if (instPaths[pathKey] != null)
                {
                    continue;
                }

                if (!(commonPaths?[key] is JObject pathItem))
                {
                    continue;
                }

                // Cloned so that stripping servers here leaves the common document's item
                // untouched.
                var clone = (JObject)pathItem.DeepClone();
                StripServersFromPathItem(clone);
                instPaths[pathKey] = clone;
            }

            inst["paths"] = instPaths;
            // Removes bare contract keys that now have an /api twin, e.g. a leftover
            // /control/start beside /api/control/start.
            PruneStaleRelativeCommonPaths(inst);
            MergeTags(inst, common);
            MergeXTagGroups(inst, common);
            MergeSchemas(inst, common);
            MergeSecuritySchemes(inst, common);
            // Unlike the first-time route, root servers and the info description are not rewritten
            // here; outside paths and components only tags, tag groups and the style marker
            // change.
            PruneUnusedTagsAndTagGroups(inst);
            if (inst["info"] is JObject infoRoot)
            {
                infoRoot[MergedOpenApiPathStyleKey] = MergedOpenApiPathStyleAbsolute;
            }

            return inst.ToString(Formatting.None);
        }

        /// <summary>
        /// Deletes a bare contract key only when its /api form also exists, so a relative item is
        /// never dropped without a replacement.
        /// </summary>
        private static void PruneStaleRelativeCommonPaths(JObject inst)
        {
            if (!(inst["paths"] is JObject paths))
            {
                return;
            }

            foreach (var key in RestApiCommonRouteContract.OpenApiMergedPathKeys)
            {
                if (paths["/api" + key] != null && paths[key] != null)
                {
                    paths.Remove(key);
                }
            }
        }

        /// <summary>
        /// The ApiResponse_Error schema is taken as evidence that common schemas were merged;
        /// without it the unchanged shortcut is skipped even when every path is in place.
        /// </summary>
        private static bool HasMergedCommonSchemas(JObject inst)
        {
            return inst["components"]?["schemas"]?["ApiResponse_Error"] is JObject;
        }

        /// <summary>
        /// Prefixes every instrument path with <c>/api/v1/instruments/{instrumentId}</c> and adds the common
        /// paths at <c>"/api" + key</c> (an instrument's own item for that key wins over the common one).
        /// </summary>
        private static JObject RebuildPathsWithAbsolutePrefixes(JObject instPaths, JObject commonPaths)
        {
            // Instrument items whose key is a contract key are set aside in the first loop and
            // handled in the second, where they land under /api rather than under the instrument
            // prefix.
            var commonKeys = new HashSet<string>(RestApiCommonRouteContract.OpenApiMergedPathKeys, StringComparer.Ordinal);
            var result = new JObject();
            foreach (var prop in instPaths.Properties().ToList())
            {
                var relPath = prop.Name;
                if (commonKeys.Contains(relPath))
                {
                    continue;
                }

                // Non-object path values are left out of the rebuilt paths.
                if (!(prop.Value is JObject pathItem))
                {
                    continue;
                }

                // Path- and operation-level servers are removed because, under OpenAPI rules, they
                // override the root servers and would bypass the single host entry.
                StripServersFromPathItem(pathItem);
                // Always the full instrument-scoped path.
                var absPath = InstrumentAbsolutePathPrefix + relPath;
                result[absPath] = pathItem;
            }

            foreach (var key in RestApiCommonRouteContract.OpenApiMergedPathKeys)
            {
                var fullpathItem = commonPaths?[key] as JObject;
                if (fullpathItem == null)
                {
                    continue;
                }

                // For a contract key the instrument defines itself, its own item replaces the
                // common one entirely, not operation by operation. Example: an instrument /info
                // item holding only get yields /api/info with just that get, whatever the common
                // /info holds.
                var existing = instPaths[key] as JObject;
                var merged = existing != null
                    ? (JObject)existing.DeepClone()
                    : (JObject)fullpathItem.DeepClone();
                StripServersFromPathItem(merged);
                result["/api" + key] = merged;
            }

            return result;
        }

        /// <summary>
        /// Removes servers from the path item and from its get, post, put, delete, patch, head and
        /// options operation objects; null input is ignored.
        /// </summary>
        private static void StripServersFromPathItem(JObject pathItem)
        {
            if (pathItem == null)
            {
                return;
            }

            pathItem.Remove("servers");
            foreach (var opKey in new[] { "get", "post", "put", "delete", "patch", "head", "options" })
            {
                if (!(pathItem[opKey] is JObject op))
                {
                    continue;
                }

                op.Remove("servers");
            }
        }

        /// <summary>
        /// Single host-only <c>servers</c> entry: origin only (<c>http://{trios-api-base}</c>, no path segment);
        /// all <c>paths</c> in the merged document are absolute from that origin.
        /// </summary>
        private static void ApplySingleHostServer(JObject inst, JArray instrumentServers)
        {
            // Keep the first instrument server's variables when present; otherwise use defaults.
            JObject variablesClone = null;
            // Variables are taken only from the first server, and only when it is an object with a
            // variables object; that server's url and description are discarded.
            if (instrumentServers != null && instrumentServers.Count > 0 &&
                instrumentServers[0] is JObject firstServer &&
                firstServer["variables"] is JObject firstVars)
            {
                variablesClone = (JObject)firstVars.DeepClone();
            }

            // The defaults supply trios-api-base, used by the new url, and instrumentId, used by
            // the instrument path prefix.
            if (variablesClone == null)
            {
                variablesClone = new JObject
                {
                    ["trios-api-base"] = new JObject
                    {
                        ["default"] = "localhost:8080",
                        ["description"] = "Host and port of the TRIOS REST API (no path segment; paths in this document are absolute)."
                    },
                    ["instrumentId"] = new JObject
                    {
                        ["default"] = "DSC",
                        ["description"] = "Instrument identifier (from discovery or GET /api/info)"
                    }
                };
            }

            // Replaces the whole servers array with one entry whose url has no path segment, since
            // every path key already starts with /api.
            inst["servers"] = new JArray
            {
                new JObject
                {
                    ["url"] = "http://{trios-api-base}",
                    ["description"] = "Origin only. All operations use absolute paths from this host: instrument routes under `/api/v1/instruments/{instrumentId}/...`, shared discovery, JWT, control, and info under `/api/...`. Set **trios-api-base** and **instrumentId** once for Try it out on every operation.",
                    ["variables"] = variablesClone
                }
            };
        }

        /// <summary>Drops root <c>tags</c> and <c>x-tagGroups</c> entries that no operation uses.</summary>
        private static void PruneUnusedTagsAndTagGroups(JObject inst)
        {
            // Collects every tag name referenced by an operation under the seven method keys,
            // compared ordinally, then filters root tags and tag groups against that set.
            var used = new HashSet<string>(StringComparer.Ordinal);
            if (inst["paths"] is JObject paths)
            {
                foreach (var prop in paths.Properties())
                {
                    if (!(prop.Value is JObject pathItem))
                    {
                        continue;
                    }

                    foreach (var opKey in new[] { "get", "post", "put", "delete", "patch", "head", "options" })
                    {
                        if (!(pathItem[opKey] is JObject op))
                        {
                            continue;
                        }

                        if (!(op["tags"] is JArray opTags))
                        {
                            continue;
                        }

                        foreach (var t in opTags)
                        {
                            var s = t?.ToString();
                            if (!string.IsNullOrEmpty(s))
                            {
                                used.Add(s);
                            }
                        }
                    }
                }
            }

            // An empty or absent root tags array is left as is; otherwise entries that are not
            // objects, have no name or are unused are dropped. Example: root tags Discovery and
            // Samples with only Samples referenced keep just Samples.
            if (inst["tags"] is JArray rootTags && rootTags.Count > 0)
            {
                var filtered = new JArray();
                foreach (var jo in rootTags.OfType<JObject>())
                {
                    var name = jo["name"]?.ToString();
                    if (string.IsNullOrEmpty(name) || !used.Contains(name))
                    {
                        continue;
                    }

                    filtered.Add(jo);
                }

                inst["tags"] = filtered;
            }

            // An absent or empty x-tagGroups array is left unchanged.
            if (!(inst["x-tagGroups"] is JArray groups) || groups.Count == 0)
            {
                return;
            }

            var newGroups = new JArray();
            foreach (var jo in groups.OfType<JObject>())
            {
                // Groups with no tags array, an empty one, or references that all drop out are
                // removed; surviving groups are cloned so only the copy's tags list is narrowed.
                if (!(jo["tags"] is JArray gTags) || gTags.Count == 0)
                {
                    continue;
                }

                var filteredRefs = new JArray();
                foreach (var refTok in gTags)
                {
                    var refName = refTok != null ? refTok.ToString() : null;
                    if (string.IsNullOrEmpty(refName) || !used.Contains(refName))
                    {
                        continue;
                    }

                    filteredRefs.Add(refTok);
                }

                if (filteredRefs.Count == 0)
                {
                    continue;
                }

                var clone = (JObject)jo.DeepClone();
                clone["tags"] = filteredRefs;
                newGroups.Add(clone);
            }

            inst["x-tagGroups"] = newGroups;
        }

        /// <summary>
        /// Common tags not already named in the instrument, compared ignoring case, go ahead of the
        /// instrument tags, whose order is kept. Example: common Discovery, Control and instrument
        /// control, Samples give Discovery, control, Samples. When nothing is new, root tags stay
        /// untouched, even if absent.
        /// </summary>
        private static void MergeTags(JObject inst, JObject common)
        {
            if (!(common["tags"] is JArray commonTags) || commonTags.Count == 0)
                return;

            var existingNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var instTags = (inst["tags"] as JArray) ?? new JArray();
            foreach (var jo in instTags.OfType<JObject>())
            {
                var name = jo["name"]?.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    existingNames.Add(name);
                }
            }

            var commonToPrepend = new List<JToken>();
            foreach (var jo in commonTags.OfType<JObject>())
            {
                var name = jo["name"]?.ToString();
                if (string.IsNullOrEmpty(name) || existingNames.Contains(name))
                {
                    continue;
                }

                existingNames.Add(name);
                commonToPrepend.Add(jo.DeepClone());
            }

            if (commonToPrepend.Count == 0)
            {
                return;
            }

            var merged = new JArray();
            foreach (var x in commonToPrepend)
            {
                merged.Add(x);
            }

            foreach (var x in instTags)
            {
                merged.Add(x);
            }

            inst["tags"] = merged;
        }

        /// <summary>
        /// Same prepend rule as MergeTags, applied to x-tagGroups by group name; a common group
        /// whose name the instrument already has is not combined with it but dropped.
        /// </summary>
        private static void MergeXTagGroups(JObject inst, JObject common)
        {
            if (!(common["x-tagGroups"] is JArray commonGroups) || commonGroups.Count == 0)
                return;

            var existingNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var instGroups = (inst["x-tagGroups"] as JArray) ?? new JArray();
            foreach (var jo in instGroups.OfType<JObject>())
            {
                var name = jo["name"]?.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    existingNames.Add(name);
                }
            }

            var commonToPrepend = new List<JToken>();
            foreach (var jo in commonGroups.OfType<JObject>())
            {
                var name = jo["name"]?.ToString();
                if (string.IsNullOrEmpty(name) || existingNames.Contains(name))
                {
                    continue;
                }

                existingNames.Add(name);
                commonToPrepend.Add(jo.DeepClone());
            }

            if (commonToPrepend.Count == 0)
            {
                return;
            }

            var merged = new JArray();
            foreach (var x in commonToPrepend)
            {
                merged.Add(x);
            }

            foreach (var x in instGroups)
            {
                merged.Add(x);
            }

            inst["x-tagGroups"] = merged;
        }

        /// <summary>
        /// Common schemas are copied first and instrument schemas overwrite them by name, so an
        /// instrument definition of ApiResponse_Error wins. An empty or missing common schemas
        /// object leaves components untouched.
        /// </summary>
        private static void MergeSchemas(JObject inst, JObject common)
        {
            var commonSchemas = common["components"]?["schemas"] as JObject;
            if (commonSchemas == null || commonSchemas.Properties().Count() == 0)
                return;

            if (inst["components"] == null)
            {
                inst["components"] = new JObject();
            }
            var instComponents = (JObject)inst["components"];

            var merged = new JObject();

            // Insert common schemas first (instrument schemas take precedence if same name)
            foreach (var prop in commonSchemas.Properties())
            {
                merged[prop.Name] = prop.Value.DeepClone();
            }

            if (instComponents["schemas"] is JObject instSchemas)
            {
                foreach (var prop in instSchemas.Properties())
                {
                    merged[prop.Name] = prop.Value.DeepClone();
                }
            }

            instComponents["schemas"] = merged;
        }

        /// <summary>
        /// Precedence is the reverse of MergeSchemas: instrument schemes are kept and common ones
        /// fill only names the instrument lacks. Example: instrument bearerAuth with common
        /// bearerAuth and apiKey keeps the instrument's bearerAuth and adds apiKey.
        /// </summary>
        private static void MergeSecuritySchemes(JObject inst, JObject common)
        {
            var commonSecSchemes = common["components"]?["securitySchemes"] as JObject;
            if (commonSecSchemes == null)
                return;

            if (inst["components"] == null)
            {
                inst["components"] = new JObject();
            }

            var instComponents = (JObject)inst["components"];
            var merged = new JObject();

            if (instComponents["securitySchemes"] is JObject instSec)
            {
                foreach (var prop in instSec.Properties())
                {
                    merged[prop.Name] = prop.Value.DeepClone();
                }
            }

            foreach (var prop in commonSecSchemes.Properties())
            {
                if (merged[prop.Name] == null)
                {
                    merged[prop.Name] = prop.Value.DeepClone();
                }
            }

            instComponents["securitySchemes"] = merged;
        }

        /// <summary>
        /// Appends the shared-routes paragraph once; the marker phrase check stops repeated runs
        /// from stacking copies. A missing info object leaves the document unchanged, and a missing
        /// description starts from empty text.
        /// </summary>
        private static void AppendInfoNote(JObject inst)
        {
            if (!(inst["info"] is JObject info))
                return;

            var desc = info["description"]?.ToString() ?? string.Empty;
            if (desc.IndexOf("Included common API", StringComparison.Ordinal) >= 0)
            {
                return;
            }

            info["description"] =
                desc
                + "\n\n**Included common API (same host):** This document also lists shared `/api/...` routes"
                + " (Discovery: health, instances; Authentication: JWT login/verify/refresh; Application: UI enable/show/hide and application settings (User, JSON, Analysis, LIMS); Control: start/stop; Dialog: show-message, notification; **GET /api/info**)"
                + " alongside instrument routes. The **servers** section at the top uses the origin only (`http://{trios-api-base}`); all path keys are absolute from that origin so you set **trios-api-base** and **instrumentId** once for Try it out.";
        }
    }
}
