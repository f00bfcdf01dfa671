/*
 * Supplies OpenAPI JSON documents for the REST API: a base document plus one per instrument
 * family. Each is built on first request and then served from its own static cache field. The
 * public getters look for a file under SpecSearchDirectories first, then for an embedded resource
 * in the assembly holding TriosRestApiService, and finally fall back to
 * RestApiConstants.MinimalOpenApiSpec, catching load failures rather than throwing them. TMA, DSC,
 * X3DSC, TGA and SDT go through LoadElsaFenpec, which merges a slim document with shared thermal
 * components. Those, and the HR, DMA and ARES documents, then have the Common TRIOS document
 * merged in when it can be loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Provides OpenAPI specification for the TRIOS REST API
    /// </summary>
    internal static class OpenApiSpecProvider
    {
        // Assembly containing TriosRestApiService
        private static readonly Assembly TriosRestApiAssembly = typeof(TriosRestApiService).Assembly;

        // Directories to search for the spec file (assembly dir, entry-assembly dir, base dir)
        private static readonly string[] SpecSearchDirectories = BuildSpecSearchDirectories();

        /// <summary>
        /// Builds the list once, at type initialisation, in priority order: this assembly's folder,
        /// the entry assembly's folder, then the AppDomain base directory. Each step has its own
        /// try, so a failing lookup drops only that entry, and Contains skips duplicates. The base
        /// directory has trailing separators trimmed so it compares equal to the others; for
        /// example ...\app\ becomes ...\app and is not added twice when the assembly lives there
        /// too.
        /// </summary>
        private static string[] BuildSpecSearchDirectories()
        {
            List<string> list = new List<string>(4);

            try
            {
                string triosDir = Path.GetDirectoryName(TriosRestApiAssembly.Location);
                if (!string.IsNullOrEmpty(triosDir))
                    list.Add(triosDir);
            }
            catch { }

            try
            {
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    string entryDir = Path.GetDirectoryName(entry.Location);
                    if (!string.IsNullOrEmpty(entryDir) && !list.Contains(entryDir))
                        list.Add(entryDir);
                }
            }
            catch { }

            try
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (!string.IsNullOrEmpty(baseDir) && !list.Contains(baseDir))
                    list.Add(baseDir);
            }
            catch { }

            return list.ToArray();
        }

        /// <summary>
        /// Hook for OpenAPI spec load failures; ignored by design so failures do not propagate to callers.
        /// </summary>
        private static void LogOpenApiSpecLoadFailed(string specLabel, Exception ex)
        {
        }

        /// <summary>
        /// Returns an open stream that the caller must dispose, or null. The exact logical name
        /// wins. Otherwise the first manifest name containing manifestNameContains, ignoring case,
        /// is used, so when several resources match, the enumeration order decides which one is
        /// returned.
        /// </summary>
        private static Stream TryGetBundledOpenApiManifestStream(Assembly assembly, string preferredLogicalName, string manifestNameContains)
        {
            if (assembly == null)
                return null;

            Stream results = assembly.GetManifestResourceStream(preferredLogicalName);
            if (results != null)
                return results;

            if (string.IsNullOrEmpty(manifestNameContains))
                return null;

            string[] names = assembly.GetManifestResourceNames();
            foreach (string name in names)
            {
                if (name.IndexOf(manifestNameContains, StringComparison.OrdinalIgnoreCase) >= 0)
                    return assembly.GetManifestResourceStream(name);
            }

            return null;
        }

        /// <summary>
        /// Tries relativePath under each search directory in order and returns the text of the
        /// first existing file, or null when none exists. An error on one directory is swallowed
        /// and the next one is tried. A whitespace-only file is returned as is, and callers treat
        /// it like a missing file.
        /// </summary>
        private static string TryReadSpecFile(string relativePath)
        {
            foreach (string directory in SpecSearchDirectories)
            {
                try
                {
                    string path = Path.Combine(directory, relativePath);
                    if (File.Exists(path))
                        return File.ReadAllText(path);
                }
                catch { /* ignored: file attempt */ }
            }
            return null;
        }

        /// <summary>
        /// Full Common TRIOS spec text, or null if unavailable. Tried after the instrument spec file/embed (and thus after slim+merge when applicable).
        /// </summary>
        private static string TryLoadCommonTriosFullSpecText()
        {
            // Uses the same file and resource as GetCommonTriosOpenApiSpec, but returns null
            // instead of the minimal spec, so ApplyCommonTriosMergeIfNeeded can tell that nothing
            // is available and skip the merge.
            try
            {
                string content = TryReadSpecFile(Path.Combine("Specs", "CommonTRIOS", "common-trios-api-spec.json"));
                if (!string.IsNullOrWhiteSpace(content))
                    return content;
            }
            catch { /* ignored: file attempt */ }

            try
            {
                using (Stream stream = TriosRestApiAssembly.GetManifestResourceStream("TriosRestApi.common-trios-api-spec.json"))
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                            return reader.ReadToEnd();
                    }
                }
            }
            catch { /* ignored: embed attempt */ }

            return null;
        }

        /// <summary>
        /// Merges Common TRIOS into an instrument OpenAPI document. No-op if Common TRIOS cannot be loaded.
        /// </summary>
        private static string ApplyCommonTriosMergeIfNeeded(string instrumentOpenApiJson)
        {
            // Empty input, an unavailable Common document and a merge that throws all return the
            // input unchanged, so callers always get at least the instrument document they passed
            // in.
            if (string.IsNullOrWhiteSpace(instrumentOpenApiJson))
                return instrumentOpenApiJson;

            string common = TryLoadCommonTriosFullSpecText();
            if (string.IsNullOrWhiteSpace(common))
                return instrumentOpenApiJson;

            try
            {
                return Helpers.InstrumentOpenApiCommonMerge.MergeCommonTriosIntoInstrument(instrumentOpenApiJson, common);
            }
            catch
            {
                return instrumentOpenApiJson;
            }
        }

        /// <summary>
        /// Reads the file first, then the embedded resource. When embedNameContains is null or
        /// empty, only the exact embedResourceName is tried; otherwise
        /// TryGetBundledOpenApiManifestStream adds a substring search. Whitespace-only file content
        /// falls through to the embed step. Failures go to LogOpenApiSpecLoadFailed tagged with the
        /// label and stage, and when neither source yields text the minimal spec is returned.
        /// </summary>
        private static string LoadSpec(string relativeFilePath, string embedResourceName, string embedNameContains, string label)
        {
            try
            {
                string content = TryReadSpecFile(relativeFilePath);
                if (!string.IsNullOrWhiteSpace(content))
                    return content;
            }
            catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (file)", ex); }

            try
            {
                Assembly asm = TriosRestApiAssembly;
                using (Stream stream = string.IsNullOrEmpty(embedNameContains)
                    ? asm.GetManifestResourceStream(embedResourceName)
                    : TryGetBundledOpenApiManifestStream(asm, embedResourceName, embedNameContains))
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                            return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (embed)", ex); }

            return Infrastructure.RestApiConstants.MinimalOpenApiSpec;
        }

        /// <summary>
        /// Builds an instrument document from two parts: the slim spec (file, then embedded
        /// resource by exact name or substring) and the shared thermal components (file, then exact
        /// embedded name). If both are present, the thermal merge runs and is followed by the
        /// Common TRIOS merge. If only the slim spec is present, or the thermal merge throws, the
        /// result is the slim spec plus the Common TRIOS merge. With no slim spec, the minimal spec
        /// is returned unmerged, even when the components loaded.
        /// </summary>
        private static string LoadElsaFenpec(string relativeFilePath, string slimEmbedLogicalName, string embedNameContains, string label)
        {
            string slim = null;
            try
            {
                slim = TryReadSpecFile(relativeFilePath);
            }
            catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (file)", ex); }

            if (string.IsNullOrWhiteSpace(slim))
            {
                try
                {
                    using (Stream stream = TryGetBundledOpenApiManifestStream(TriosRestApiAssembly, slimEmbedLogicalName, embedNameContains))
                    {
                        if (stream != null)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                                slim = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (slim embed)", ex); }
            }

            // This file step needs no try here because TryReadSpecFile catches errors for each
            // directory itself.
            string common = TryReadSpecFile(Path.Combine("Specs", "ThermalCommon", "thermal-common-components.json"));
            if (string.IsNullOrWhiteSpace(common))
            {
                try
                {
                    using (Stream stream = TriosRestApiAssembly.GetManifestResourceStream("TriosRestApi.thermal-common-components.json"))
                    {
                        if (stream != null)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                                common = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (thermal common embed)", ex); }
            }

            if (!string.IsNullOrWhiteSpace(slim) && !string.IsNullOrWhiteSpace(common))
            {
                try
                {
                    string merged = Helpers.ThermalOpenApiSpecMerge.MergeSlimWithCommon(slim, common);
                    return ApplyCommonTriosMergeIfNeeded(merged);
                }
                catch (Exception ex) { LogOpenApiSpecLoadFailed(label + " (merge)", ex); }
            }

            if (!string.IsNullOrWhiteSpace(slim))
                return ApplyCommonTriosMergeIfNeeded(slim);

            return Infrastructure.RestApiConstants.MinimalOpenApiSpec;
        }

        /// <summary>
        /// Served as loaded, with no Common TRIOS merge. Whatever LoadSpec returns is cached,
        /// including the minimal fallback, so a spec file added after the first call is not read
        /// again while the AppDomain lives.
        /// </summary>
        public static string GetOpenApiSpec()
        {
            if (_cachedSpec != null) return _cachedSpec;
            _cachedSpec = LoadSpec("openapi.json", "TriosRestApi.openapi.json", null, "merged");
            return _cachedSpec;
        }

        private static string _cachedSpec;

        /// <summary>
        /// HR, DMA and ARES use LoadSpec followed by the Common TRIOS merge. The merge is attempted
        /// on whatever LoadSpec returned, including the minimal fallback.
        /// </summary>
        public static string GetHrOpenApiSpec()
        {
            if (_cachedHrSpec != null) return _cachedHrSpec;
            _cachedHrSpec = ApplyCommonTriosMergeIfNeeded(LoadSpec(
                Path.Combine("Specs", "HR", "hr-api-spec.json"),
                "TriosRestApi.hr-api-spec.json",
                null,
                "HR"));
            return _cachedHrSpec;
        }

        private static string _cachedHrSpec;

        /// <summary>
        /// Returned without being merged into itself. Unlike TryLoadCommonTriosFullSpecText, a
        /// missing document yields the minimal spec here rather than null.
        /// </summary>
        public static string GetCommonTriosOpenApiSpec()
        {
            if (_cachedCommonSpec != null) return _cachedCommonSpec;
            _cachedCommonSpec = LoadSpec(
                Path.Combine("Specs", "CommonTRIOS", "common-trios-api-spec.json"),
                "TriosRestApi.common-trios-api-spec.json",
                null,
                "CommonTRIOS");
            return _cachedCommonSpec;
        }

        private static string _cachedCommonSpec;

        public static string GetTmaOpenApiSpec()
        {
            if (_cachedTmaSpec != null) return _cachedTmaSpec;
            _cachedTmaSpec = LoadElsaFenpec(
                Path.Combine("Specs", "TMA", "tma-api-spec.json"),
                "TriosRestApi.tma-api-spec.json",
                "tma-api-spec",
                "TMA");
            return _cachedTmaSpec;
        }

        private static string _cachedTmaSpec;

        public static string GetDscOpenApiSpec()
        {
            if (_cachedDscSpec != null) return _cachedDscSpec;
            // The leading dot in .dsc-api-spec stops the substring search from matching
            // TriosRestApi.x3dsc-api-spec.json, where dsc-api-spec follows a 3 rather than a dot.
            // TriosRestApi.dsc-api-spec.json still matches.
            _cachedDscSpec = LoadElsaFenpec(
                Path.Combine("Specs", "DSC", "dsc-api-spec.json"),
                "TriosRestApi.dsc-api-spec.json",
                ".dsc-api-spec",
                "DSC");
            return _cachedDscSpec;
        }

        private static string _cachedDscSpec;

        public static string GetX3DscOpenApiSpec()
        {
            if (_cachedX3DscSpec != null) return _cachedX3DscSpec;
            _cachedX3DscSpec = LoadElsaFenpec(
                Path.Combine("Specs", "X3DSC", "x3dsc-api-spec.json"),
                "TriosRestApi.x3dsc-api-spec.json",
                "x3dsc-api-spec",
                "X3DSC");
            return _cachedX3DscSpec;
        }

        private static string _cachedX3DscSpec;

        public static string GetTgaOpenApiSpec()
        {
            if (_cachedTgaSpec != null) return _cachedTgaSpec;
            _cachedTgaSpec = LoadElsaFenpec(
                Path.Combine("Specs", "TGA", "tga-api-spec.json"),
                "TriosRestApi.tga-api-spec.json",
                "tga-api-spec",
                "TGA");
            return _cachedTgaSpec;
        }

        private static string _cachedTgaSpec;

        public static string GetSdtOpenApiSpec()
        {
            if (_cachedSdtSpec != null) return _cachedSdtSpec;
            _cachedSdtSpec = LoadElsaFenpec(
                Path.Combine("Specs", "SDT", "sdt-api-spec.json"),
                "TriosRestApi.sdt-api-spec.json",
                "sdt-api-spec",
                "SDT");
            return _cachedSdtSpec;
        }

        private static string _cachedSdtSpec;

        public static string GetDmaOpenApiSpec()
        {
            if (_cachedDmaSpec != null) return _cachedDmaSpec;
            _cachedDmaSpec = ApplyCommonTriosMergeIfNeeded(LoadSpec(
                Path.Combine("Specs", "DMA", "dma-api-spec.json"),
                "TriosRestApi.dma-api-spec.json",
                null,
                "DMA"));
            return _cachedDmaSpec;
        }

        private static string _cachedDmaSpec;

        public static string GetAresOpenApiSpec()
        {
            if (_cachedAresSpec != null) return _cachedAresSpec;
            _cachedAresSpec = ApplyCommonTriosMergeIfNeeded(LoadSpec(
                Path.Combine("Specs", "ARES", "ares-api-spec.json"),
                "TriosRestApi.ares-api-spec.json",
                null,
                "ARES"));
            return _cachedAresSpec;
        }

        private static string _cachedAresSpec;

        /// <summary>
        /// Returns a diagnostic string (search paths, assembly location, embedded resources, spec file locations).
        /// No side effects; safe to call at any time.
        /// </summary>
        internal static string GetDiagnosticReport()
        {
            // Writes JSON text by hand: the search directories, the assembly and base-directory
            // locations, the embedded resource names and, for each spec, whether its file exists.
            // Backslashes in paths are doubled so Windows paths stay valid inside JSON strings.
            // The entry-assembly lookup has its own try and reports (error) if it fails.
            StringBuilder sb = new StringBuilder(2048);
            sb.AppendLine("{");
            sb.Append("  \"searchDirectories\": [");
            for (int i = 0; i < SpecSearchDirectories.Length; i++)
            {
                if (i > 0) sb.Append(",");
                sb.Append("\"").Append(SpecSearchDirectories[i].Replace("\\", "\\\\")).Append("\"");
            }
            sb.AppendLine("],");
            sb.Append("  \"triosRestApiAssemblyLocation\": \"").Append((TriosRestApiAssembly.Location ?? "").Replace("\\", "\\\\")).AppendLine("\",");
            try
            {
                Assembly entry = Assembly.GetEntryAssembly();
                sb.Append("  \"entryAssemblyLocation\": \"").Append((entry?.Location ?? "(null)").Replace("\\", "\\\\")).AppendLine("\",");
            }
            catch { sb.AppendLine("  \"entryAssemblyLocation\": \"(error)\","); }
            sb.Append("  \"appDomainBaseDirectory\": \"").Append((AppDomain.CurrentDomain.BaseDirectory ?? "").Replace("\\", "\\\\")).AppendLine("\",");

            string[] resourceNames = TriosRestApiAssembly.GetManifestResourceNames();
            sb.Append("  \"embeddedResources\": [");
            for (int i = 0; i < resourceNames.Length; i++)
            {
                if (i > 0) sb.Append(",");
                sb.Append("\"").Append(resourceNames[i]).Append("\"");
            }
            sb.AppendLine("],");

            // These relative paths match the ones the getters load. Each is probed through
            // SpecSearchDirectories in the same order as TryReadSpecFile, so fileLocation is the
            // first file a loader would try.
            var specCheck = new[]
            {
                new { Label = "merged", Path = "openapi.json" },
                new { Label = "HR", Path = Path.Combine("Specs", "HR", "hr-api-spec.json") },
                new { Label = "Common", Path = Path.Combine("Specs", "CommonTRIOS", "common-trios-api-spec.json") },
                new { Label = "TMA", Path = Path.Combine("Specs", "TMA", "tma-api-spec.json") },
                new { Label = "DSC", Path = Path.Combine("Specs", "DSC", "dsc-api-spec.json") },
                new { Label = "TGA", Path = Path.Combine("Specs", "TGA", "tga-api-spec.json") },
                new { Label = "SDT", Path = Path.Combine("Specs", "SDT", "sdt-api-spec.json") },
                new { Label = "DMA", Path = Path.Combine("Specs", "DMA", "dma-api-spec.json") },
                new { Label = "ARES", Path = Path.Combine("Specs", "ARES", "ares-api-spec.json") },
                new { Label = "X3DSC", Path = Path.Combine("Specs", "X3DSC", "x3dsc-api-spec.json") }
            };
            sb.AppendLine("  \"specFiles\": {");
            for (int i = 0; i < specCheck.Length; i++)
            {
                var spec = specCheck[i];
                sb.Append("    \"").Append(spec.Label).Append("\": { ");
                string found = null;
                foreach (string dir in SpecSearchDirectories)
                {
                    string p = Path.Combine(dir, spec.Path);
                    if (File.Exists(p)) { found = p; break; }
                }
                sb.Append("\"fileFound\": ").Append(found != null ? "true" : "false");
                if (found != null)
                {
                    sb.Append(", \"fileLocation\": \"").Append(found.Replace("\\", "\\\\")).Append("\"");
                    // A failing size lookup leaves the entry without fileSize instead of failing
                    // the whole report.
                    try { long fileSize = new FileInfo(found).Length; sb.Append(", \"fileSize\": ").Append(fileSize); } catch { }
                }
                sb.Append(" }");
                // A comma follows every entry except the last, which keeps the object valid JSON.
                if (i < specCheck.Length - 1) sb.Append(",");
                sb.AppendLine();
            }
            sb.AppendLine("  }");
            sb.AppendLine("}");
            return sb.ToString();
        }
    }
}
