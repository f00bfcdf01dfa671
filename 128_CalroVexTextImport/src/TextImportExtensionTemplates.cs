/*
 * Stores text import templates per file extension in a shared machine-wide data folder, with
 * several named templates per extension and one default name. Load reads the binary V2 file
 * through a type-restricting binder. If that file is missing or cannot be read as the V2 layout,
 * Load migrates the older single-template file instead, and it keeps the result in a process-wide
 * cache while handing callers a copy. Saving and removing run a load-modify-save sequence under
 * UpdateLock, and TrySave refreshes the cache only after the file is written. A separate
 * plain-text file records extensions used with custom templates, and both sources feed the
 * open-file filter list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CalroVex.TextImport
{
    public static class TextImportExtensionTemplates
    {
        /// <summary>
        /// Older single-template file; it is only read, for migration, while SharedFilePathV2 is
        /// the file read and written.
        /// </summary>
        private static readonly string SharedFilePath;
        private static readonly string SharedFilePathV2;
        /// <summary>
        /// Plain-text file holding one normalized extension per line.
        /// </summary>
        private static readonly string UsedExtensionsFilePath;

        static TextImportExtensionTemplates()
        {
            string commonDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "TRIOS");
            SharedFilePath = Path.Combine(commonDir, "TextImportTemplates.dat");
            SharedFilePathV2 = Path.Combine(commonDir, "TextImportTemplates2.dat");
            UsedExtensionsFilePath = Path.Combine(commonDir, "TextImportUsedExtensions.txt");
        }

        /// <summary>
        /// Null means not loaded yet or invalidated. Load, TrySave and InvalidateCache replace it
        /// under CacheLock, and it is never returned directly, only cloned.
        /// </summary>
        private static Dictionary<string, ExtensionTemplateSet> _cache;
        private static readonly object CacheLock = new object();
        private static readonly object UsedExtensionsLock = new object();
        /// <summary>
        /// Serializes the load-modify-save sequence in SaveTemplate and RemoveTemplate so two
        /// updates in this process cannot drop each other's changes. It is an in-process lock only.
        /// </summary>
        private static readonly object UpdateLock = new object();

        /// <summary>Returns the shared file path used for saving and loading (2-template format).</summary>
        public static string GetSharedFilePath()
        {
            return SharedFilePathV2;
        }

        /// <summary>
        /// Loads the extension → multi-template dictionary from the shared file. Migrates old single-template format automatically.
        /// </summary>
        public static Dictionary<string, ExtensionTemplateSet> Load()
        {
            // A cache hit returns a clone, so callers can add or remove keys and list items
            // without touching the cache. The NamedTemplateEntry objects themselves are shared.
            lock (CacheLock)
            {
                if (_cache != null)
                    return CloneDictionary(_cache);
            }

            if (File.Exists(SharedFilePathV2))
            {
                // SerializationException, including a type rejected by the binder, and
                // InvalidCastException fall through to the old-format file. An IOException, for
                // example while TrySave holds the file with FileShare.None, returns an empty
                // result without caching or migrating, so the next Load tries again.
                try
                {
                    using (var fs = new FileStream(SharedFilePathV2, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var formatter = new BinaryFormatter { Binder = new TemplateSerializationBinder() };
                        var dict = (Dictionary<string, ExtensionTemplateSet>)formatter.Deserialize(fs);
                        if (dict != null)
                        {
                            var copy = CloneDictionary(dict);
                            lock (CacheLock)
                            {
                                // The cache keeps the deserialized instance and the caller gets
                                // the separate copy made above.
                                _cache = dict;
                            }
                            return copy;
                        }
                    }
                }
                catch (SerializationException) { /* ignore */ }
                catch (IOException) { return new Dictionary<string, ExtensionTemplateSet>(); /* busy: no migration, nothing cached */ }
                catch (InvalidCastException) { /* ignore: file may be old format */ }
            }

            // The old format maps each extension to exactly one TextImportTemplate.
            if (File.Exists(SharedFilePath))
            {
                try
                {
                    using (var fs = new FileStream(SharedFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var formatter = new BinaryFormatter { Binder = new TemplateSerializationBinder() };
                        var oldDict = (Dictionary<string, TextImportTemplate>)formatter.Deserialize(fs);
                        // An empty old file is not migrated; control falls through to the empty
                        // result below.
                        if (oldDict != null && oldDict.Count > 0)
                        {
                            var dict = new Dictionary<string, ExtensionTemplateSet>();
                            foreach (var kv in oldDict)
                            {
                                // Each old template becomes a single entry named "Default" that is
                                // also the default; for example, ".csv" becomes Templates
                                // [Default] with DefaultTemplateName "Default".
                                dict[kv.Key] = new ExtensionTemplateSet
                                {
                                    Templates = new List<NamedTemplateEntry>
                                    {
                                        new NamedTemplateEntry { Name = "Default", Template = kv.Value }
                                    },
                                    DefaultTemplateName = "Default"
                                };
                            }
                            lock (CacheLock)
                            {
                                _cache = dict;
                            }
                            // Writes the V2 file so later loads skip migration. A failed save is
                            // ignored here and the old file is left in place.
                            TrySave(dict);
                            return CloneDictionary(dict);
                        }
                    }
                }
                catch (SerializationException) { /* ignore */ }
                catch (IOException) { /* ignore */ }
                catch (InvalidCastException) { /* ignore */ }
            }

            // When neither file yields data, an empty dictionary is cached, so later calls do not
            // read the disk until InvalidateCache or a successful save.
            var empty = new Dictionary<string, ExtensionTemplateSet>();
            lock (CacheLock)
            {
                _cache = empty;
            }
            return CloneDictionary(empty);
        }

        /// <summary>
        /// Creates a new dictionary, new sets and new lists, but copies entry references. A null
        /// Templates becomes an empty list, so callers of Load always see a non-null list.
        /// </summary>
        private static Dictionary<string, ExtensionTemplateSet> CloneDictionary(Dictionary<string, ExtensionTemplateSet> source)
        {
            var copy = new Dictionary<string, ExtensionTemplateSet>();
            foreach (var kv in source)
            {
                var set = kv.Value;
                copy[kv.Key] = new ExtensionTemplateSet
                {
                    Templates = set.Templates != null ? new List<NamedTemplateEntry>(set.Templates) : new List<NamedTemplateEntry>(),
                    DefaultTemplateName = set.DefaultTemplateName
                };
            }
            return copy;
        }

        /// <summary>
        /// Gets template set for an extension (e.g. ".txt"). Returns null if no template exists.
        /// </summary>
        public static ExtensionTemplateSet GetTemplateSetForExtension(string extension)
        {
            // Normalizing first makes "TXT", "txt" and ".txt" reach the same key. The returned set
            // comes from a copy, so changing it does not change the cache.
            var key = NormalizeExtension(extension);
            if (string.IsNullOrEmpty(key))
                return null;
            var dict = Load();
            return dict.TryGetValue(key, out var set) ? set : null;
        }

        /// <summary>
        /// Gets all named templates for an extension. Empty list if none.
        /// </summary>
        public static IList<NamedTemplateEntry> GetTemplatesForExtension(string extension)
        {
            var set = GetTemplateSetForExtension(extension);
            return set?.Templates ?? new List<NamedTemplateEntry>();
        }

        /// <summary>
        /// Gets the default template for an extension (for silent apply). Null if none.
        /// </summary>
        public static TextImportTemplate GetDefaultTemplateForExtension(string extension)
        {
            var set = GetTemplateSetForExtension(extension);
            // For example, with templates [A, B], a default of "b" returns B through the
            // case-insensitive match, a blank default returns A, and a default of "X" that matches
            // nothing also falls back to A.
            if (set == null || set.Templates == null || set.Templates.Count == 0)
                return null;
            var defaultName = set.DefaultTemplateName;
            if (string.IsNullOrEmpty(defaultName))
                return set.Templates[0].Template;
            var entry = set.Templates.FirstOrDefault(t => string.Equals(t.Name, defaultName, StringComparison.OrdinalIgnoreCase));
            return entry?.Template ?? set.Templates[0].Template;
        }

        /// <summary>
        /// Gets a template by name for an extension. Null if not found.
        /// </summary>
        public static TextImportTemplate GetTemplateByName(string extension, string templateName)
        {
            // A blank name means the default, which includes the first-template fallback.
            if (string.IsNullOrWhiteSpace(templateName))
                return GetDefaultTemplateForExtension(extension);
            var set = GetTemplateSetForExtension(extension);
            if (set?.Templates == null)
                return null;
            // The name is trimmed and matched case-insensitively, and the first match wins. Unlike
            // the default lookup, there is no fallback.
            var entry = set.Templates.FirstOrDefault(t => string.Equals(t.Name, templateName.Trim(), StringComparison.OrdinalIgnoreCase));
            return entry?.Template;
        }

        /// <summary>
        /// Gets the default template for an extension (alias for import flow).
        /// </summary>
        public static TextImportTemplate GetTemplateForExtension(string extension)
        {
            return GetDefaultTemplateForExtension(extension);
        }

        /// <summary>
        /// Saves a named template for the given extension. Adds or replaces by name.
        /// </summary>
        /// <param name="extension">e.g. ".txt" or "txt"</param>
        /// <param name="templateName">Name (e.g. "Template 1", "Template 2"). Empty/null → "Default".</param>
        /// <param name="template">The template to save.</param>
        /// <param name="setAsDefault">If true, this template becomes the default. If false, default is preserved or set to first.</param>
        /// <returns>True if saved successfully.</returns>
        public static bool SaveTemplate(string extension, string templateName, TextImportTemplate template, bool setAsDefault = false)
        {
            var key = NormalizeExtension(extension);
            if (string.IsNullOrEmpty(key) || template == null)
                return false;
            // A name differing only in case from an existing one replaces that entry rather than
            // adding a second.
            var name = string.IsNullOrWhiteSpace(templateName) ? "Default" : templateName.Trim();

            lock (UpdateLock)
            {
                // Load returns a copy, so the edits below reach the cache only through TrySave,
                // and only if it succeeds.
                var dict = Load();
                dict.TryGetValue(key, out var existingSet);
                var newTemplates = new List<NamedTemplateEntry>();
                // Rebuilds the list with null entries dropped. A matching entry is replaced in its
                // own position and takes the new name's casing.
                if (existingSet?.Templates != null)
                {
                    foreach (var e in existingSet.Templates)
                    {
                        if (e == null) continue;
                        if (string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase))
                            newTemplates.Add(new NamedTemplateEntry { Name = name, Template = template });
                        else
                            newTemplates.Add(new NamedTemplateEntry { Name = e.Name, Template = e.Template });
                    }
                }
                // A name not already present is appended at the end.
                if (!newTemplates.Any(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)))
                    newTemplates.Add(new NamedTemplateEntry { Name = name, Template = template });

                var set = new ExtensionTemplateSet { Templates = newTemplates };
                // For example, if the existing set is [A, B] with default A, saving "C" gives [A,
                // B, C] with default A, or default C when setAsDefault is true. With no existing
                // set the single new entry becomes the default. A set with no default name takes
                // the first entry's name.
                set.DefaultTemplateName = setAsDefault || newTemplates.Count == 1
                    ? name
                    : existingSet?.DefaultTemplateName ?? (newTemplates.Count > 0 ? newTemplates[0].Name : null);

                dict[key] = set;
                return TrySave(dict);
            }
        }

        /// <summary>
        /// Legacy: saves as "Default" template and sets as default. Replaces any existing "Default".
        /// </summary>
        public static bool SaveTemplate(string extension, TextImportTemplate template)
        {
            return SaveTemplate(extension, "Default", template, setAsDefault: true);
        }

        /// <summary>
        /// Removes a template by name for the given extension. If it was the default, default is set to the first remaining (or none).
        /// </summary>
        /// <returns>True if the template was removed and the result saved.</returns>
        public static bool RemoveTemplate(string extension, string templateName)
        {
            var key = NormalizeExtension(extension);
            if (string.IsNullOrEmpty(key) || string.IsNullOrWhiteSpace(templateName))
                return false;
            lock (UpdateLock)
            {
                var dict = Load();
                // A missing extension or a set without a list reports false and saves nothing.
                if (!dict.TryGetValue(key, out var set) || set?.Templates == null)
                    return false;
                var name = templateName.Trim();
                // Null entries are dropped along with the matching name, and the match is trimmed
                // and case-insensitive.
                var newTemplates = set.Templates.Where(t => t != null && !string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
                // An unchanged count means nothing matched, so the file is not rewritten.
                if (newTemplates.Count == set.Templates.Count)
                    return false; // Not found
                // Removing the last template removes the whole key, so the extension no longer has
                // a set and drops out of the filter list.
                if (newTemplates.Count == 0)
                {
                    dict.Remove(key);
                }
                else
                {
                    // For example, [A, B] with default A: removing "a" leaves [B] with default B,
                    // while removing B keeps default A.
                    var newDefault = string.Equals(set.DefaultTemplateName, name, StringComparison.OrdinalIgnoreCase)
                        ? newTemplates[0].Name
                        : set.DefaultTemplateName;
                    dict[key] = new ExtensionTemplateSet { Templates = newTemplates, DefaultTemplateName = newDefault };
                }
                return TrySave(dict);
            }
        }

        /// <summary>
        /// Creates the folder if needed and overwrites the V2 file with FileMode.Create. The cache
        /// is replaced with a clone only after the write succeeds, so the caller's dictionary is
        /// not aliased. On IO, serialization or access failures it returns false and the cache
        /// keeps its previous value.
        /// </summary>
        private static bool TrySave(Dictionary<string, ExtensionTemplateSet> dict)
        {
            var dir = Path.GetDirectoryName(SharedFilePathV2);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                try { Directory.CreateDirectory(dir); }
                catch (IOException) { return false; }
                catch (UnauthorizedAccessException) { return false; }
            }
            try
            {
                using (var fs = new FileStream(SharedFilePathV2, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(fs, dict);
                }
                lock (CacheLock)
                {
                    _cache = CloneDictionary(dict);
                }
                return true;
            }
            catch (IOException) { return false; }
            catch (SerializationException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        /// <summary>
        /// Normalizes extension to lowercase with leading dot, or returns null if invalid.
        /// </summary>
        public static string NormalizeExtension(string extension)
        {
            // Blank input gives null; " TXT " becomes ".txt" and "csv" becomes ".csv". The result
            // is the key format used by both files.
            if (string.IsNullOrWhiteSpace(extension))
                return null;
            var t = extension.Trim().ToLowerInvariant();
            if (!t.StartsWith("."))
                t = "." + t;
            return t;
        }

        /// <summary>
        /// The next Load rereads the files, which picks up changes written by other processes.
        /// </summary>
        public static void InvalidateCache()
        {
            lock (CacheLock)
            {
                _cache = null;
            }
        }

        /// <summary>
        /// Records that the user imported a file with the given extension using a custom template.
        /// This extension is then always shown in the import dialog's file type filter.
        /// </summary>
        /// <param name="extension">e.g. ".data" or "data"</param>
        public static void RecordExtensionUsed(string extension)
        {
            var key = NormalizeExtension(extension);
            if (string.IsNullOrEmpty(key)) return;
            // Rewrites the whole file: existing lines are normalized and de-duplicated, the new
            // key is added, and the set is written sorted. If reading throws an IOException, the
            // set starts empty, so the rewritten file holds only the new key.
            lock (UsedExtensionsLock)
            {
                var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(UsedExtensionsFilePath))
                {
                    try
                    {
                        foreach (var line in File.ReadAllLines(UsedExtensionsFilePath))
                        {
                            var k = NormalizeExtension(line);
                            if (!string.IsNullOrEmpty(k))
                                set.Add(k);
                        }
                    }
                    catch (IOException) { }
                }
                set.Add(key);
                try
                {
                    var dir = Path.GetDirectoryName(UsedExtensionsFilePath);
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                    // Write failures are ignored, so the caller gets no signal.
                    File.WriteAllLines(UsedExtensionsFilePath, set.OrderBy(x => x));
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>
        /// Returns the list of extensions to show in the import dialog's OpenFileDialog filter:
        /// extensions that have templates saved (e.g. ".txt") plus previously used custom extensions.
        /// </summary>
        public static IList<string> GetCustomTextImportExtensionsForOpenFilter()
        {
            // Builds the union of extensions that have saved template sets and extensions recorded
            // as used, without duplicates regardless of case.
            var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var ext in Load().Keys)
            {
                if (!string.IsNullOrEmpty(ext))
                    set.Add(ext);
            }
            // Takes the same lock as RecordExtensionUsed so the file is not read while it is being
            // rewritten in this process.
            lock (UsedExtensionsLock)
            {
                if (File.Exists(UsedExtensionsFilePath))
                {
                    try
                    {
                        foreach (var line in File.ReadAllLines(UsedExtensionsFilePath))
                        {
                            var key = NormalizeExtension(line);
                            if (!string.IsNullOrEmpty(key))
                                set.Add(key);
                        }
                    }
                    catch (IOException) { }
                }
            }
            // Returns the result in sorted order, so the filter order does not depend on which
            // source supplied an extension.
            return set.OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Restricts deserialization of the template files to the types they are expected to contain.
        /// </summary>
        private sealed class TemplateSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Generic types are listed by their definition name, such as Dictionary`2, and
            /// non-generic types by their full name.
            /// </summary>
            private static readonly HashSet<string> AllowedTypeNames = new HashSet<string>(StringComparer.Ordinal)
            {
                "System.Collections.Generic.Dictionary`2",
                "System.Collections.Generic.List`1",
                "System.Collections.Generic.KeyValuePair`2",
                "System.Collections.Generic.GenericEqualityComparer`1",
                "System.Collections.Generic.ObjectEqualityComparer`1",
                "System.Collections.Specialized.OrderedDictionary",
                "System.Collections.ArrayList",
                "System.Collections.DictionaryEntry",
                "System.Object",
                "System.String",
                "System.Decimal",
                "System.DateTime"
            };

            /// <summary>
            /// An unresolvable or disallowed type throws a SerializationException, which Load
            /// catches, falling through to the next file or to the empty result.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Unexpected type in template file: " + typeName);
                return type;
            }

            /// <summary>
            /// Checks element types of arrays and every generic argument recursively. For example,
            /// Dictionary&lt;string, ExtensionTemplateSet&gt; passes when Dictionary`2 is listed,
            /// string is listed and ExtensionTemplateSet is in the same assembly as
            /// TextImportTemplate. Primitives are always accepted.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type.Assembly == typeof(TextImportTemplate).Assembly)
                    return true;
                if (type.IsGenericType)
                    return AllowedTypeNames.Contains(type.GetGenericTypeDefinition().FullName) && type.GetGenericArguments().All(IsAllowed);
                return AllowedTypeNames.Contains(type.FullName);
            }
        }
    }
}
