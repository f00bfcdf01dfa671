/*
 * Describes one instrument catalog: the instrument names it serves, the results file extensions
 * and object type ids it handles, its per-language file-dialog filters, the thermal name lists
 * used to recognise data files, and the assembly loaded for it. The Add and Set methods are fed
 * element by element while InstrumentDlls parses a catalog XML. LoadText then deserializes the
 * per-language filter files into _filters and records the extensions those filters name. Names and
 * extensions are stored lowercase so lookups ignore case, and the filter properties read whichever
 * set _filters reports as active.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
    // a simple container to hold the information about an instrument dll
    public class InstrumentDllInfo
    {
        /// <summary>
        /// Stored lowercase by AddInstrument, and SupportsInstrument lowercases its argument too,
        /// so "NGDSC" and "ngdsc" match.
        /// </summary>
        private readonly List<string> _instruments = new List<string>();
        /// <summary>
        /// Lowercase and without duplicates; filled by explicit calls and by the extensions parsed
        /// out of every open filter.
        /// </summary>
        private readonly List<string> _legacyFileExtensions = new List<string>();
        /// <summary>
        /// Filter sets keyed by the language name passed to LoadText, such as "en";
        /// FindActiveFilters picks the set the filter properties use and may return null.
        /// </summary>
        private readonly LanguageFiltersDictionary _filters = new LanguageFiltersDictionary();
        /// <summary>
        /// Only ids that parsed as a short reach this list.
        /// </summary>
        private readonly List<short> _objectTypeIds = new List<short>();
        /// <summary>
        /// Stays false unless SetUseMainThreadOnStartup parses "true".
        /// </summary>
        private bool _useMainThreadOnStartup;
        /// <summary>
        /// These thermal lists have setters, so an assigned list replaces the one the Add methods
        /// fill.
        /// </summary>
        private List<string> _thermalLegacyModuleNames = new List<string>();
        private List<string> _thermalNgInstrumentNames = new List<string>();
        private List<string> _thermalEmbeddedInstrumentTypes = new List<string>();
        public string Name { get; set; }
        /// <summary>
        /// Returns the active set's own list, so adding to it changes the stored filters; with no
        /// active set, each call gets a new empty list.
        /// </summary>
        public List<string> ResultsOpenFilters
        {
            get
            {
                FileFilters activeFilters = _filters.FindActiveFilters();
                if (activeFilters == null)
                    return new List<string>();
                return activeFilters.OpenFilters;
            }
        }

        public List<string> Instruments
        {
            get { return _instruments; }
        }

        public List<string> LegacyExtensions
        {
            get { return _legacyFileExtensions; }
        }

        public List<short> ObjectTypeIds
        {
            get { return _objectTypeIds; }
        }

        public List<string> ResultsSaveAsFilters
        {
            get
            {
                FileFilters activeFilters = _filters.FindActiveFilters();
                if (activeFilters == null)
                    return new List<string>();
                return activeFilters.SaveAsFilters;
            }
        }

        /// <summary>
        /// Null until InstrumentDlls loads it on the first lookup that selects this catalog;
        /// callers check for null before creating factories.
        /// </summary>
        public Assembly Assembly { get; set; }

        // These lists are compared to data found in files to trying to figure
        // out what kind of instrument to call for elsafen
        // They are stored here instead of in instrument code because they are instrument-specific
        public List<string> ThermalLegacyModuleNames
        {
            get { return _thermalLegacyModuleNames; }
            set { _thermalLegacyModuleNames = value; }
        }

        public List<string> ThermalNgInstrumentNames
        {
            get { return _thermalNgInstrumentNames; }
            set { _thermalNgInstrumentNames = value; }
        }

        public List<string> ThermalEmbeddedInstrumentTypes
        {
            get { return _thermalEmbeddedInstrumentTypes; }
            set { _thermalEmbeddedInstrumentTypes = value; }
        }

        public bool SupportsInstrument(string instrumentName)
        {
            return _instruments.Contains(instrumentName.ToLower());
        }

        public void AddInstrument(string instrumentName)
        {
            _instruments.Add(instrumentName.ToLower());
        }


        /// <summary>
        /// Lowercases before comparing, so ".TRI" and ".tri" are stored once, as ".tri".
        /// </summary>
        public void AddResultsFileExtension(string extension)
        {
            if (!_legacyFileExtensions.Contains(extension.ToLower()))
            {
                _legacyFileExtensions.Add(extension.ToLower());
            }
        }

        /// <summary>
        /// Feeds each extension through the public overload, so lowercasing and duplicate checks
        /// apply to every one.
        /// </summary>
        private void AddResultsFileExtension(IEnumerable<string> extensions)
        {
            foreach (string extension in extensions)
            {
                AddResultsFileExtension(extension);
            }
        }

        public void AddResultsOpenFilter(string filter)
        {
            FileFilters activeFilters = _filters.FindActiveFilters();
            if (activeFilters != null)
            {
                activeFilters.OpenFilters.Add(filter);
            }
            // The extensions are added even when no active filter set exists to hold the filter.
            AddResultsFileExtension(GetExtensionsFromFilter(filter));
        }

        /// <summary>
        /// Text that is not a whole number in the short range, such as "abc" or "70000", is ignored
        /// without error.
        /// </summary>
        public void AddObjectTypeId(string typeId)
        {
            short tempId;
            if (short.TryParse(typeId, out tempId))
            {
                _objectTypeIds.Add(tempId);
            }
        }

        /// <summary>
        /// With no active set the filter is dropped, and unlike open filters no extension is
        /// recorded.
        /// </summary>
        public void AddResultsSaveAsFilter(string filter)
        {
            FileFilters activeFilters = _filters.FindActiveFilters();
            if (activeFilters != null)
            {
                activeFilters.SaveAsFilters.Add(filter);
            }
        }

        /// <summary>
        /// Boolean.TryParse accepts "true" or "false" in any case; any other text, such as "yes",
        /// leaves the flag false.
        /// </summary>
        public void SetUseMainThreadOnStartup(string value)
        {
            Boolean.TryParse(value, out _useMainThreadOnStartup);
        }

        public bool UseMainThreadOnStartup(string instrumentName)
        {
            return _useMainThreadOnStartup;
        }

        public void AddThermalLegacyModuleName(string text)
        {
            _thermalLegacyModuleNames.Add(text);
        }

        public void AddThermalNgInstrumentName(string text)
        {
            _thermalNgInstrumentNames.Add(text);
        }

        public void AddThermalEmbeddedInstrumentType(string text)
        {
            _thermalEmbeddedInstrumentTypes.Add(text);
        }

        public override string ToString()
        {
            return Resources.InstrumentDll_ToString_Instrument_DLL___ + Name;
        }

        /// <summary>
        /// Reads the "en" filter file from the catalog's own folder; the result tells whether that
        /// file existed.
        /// </summary>
        internal bool LoadNeutralLanguageText(string instrumentFileName)
        {
            string directoryName = Path.GetDirectoryName(instrumentFileName);
            return LoadText(instrumentFileName, directoryName, "en");
        }

        /// <summary>
        /// Reads the filter file for the current UI culture tag, such as "de-DE", from the shared
        /// Instruments language folder; the result is ignored, so a missing file is skipped
        /// quietly.
        /// </summary>
        internal void LoadLocalizedText(string instrumentFileName)
        {
            //reload the language
            LoadText(instrumentFileName,
                     LanguageDictionary.GetLanguageFilePath("Instruments", string.Empty),
                     CultureInfo.CurrentUICulture.IetfLanguageTag);
        }

        /// <summary>
        /// Returns true whenever the file exists, even if deserialization yields no FileFilters; an
        /// exception from Deserialize is not caught here.
        /// </summary>
        private bool LoadText(string instrumentFileName, string directory, string languageName)
        {
            var serializer = new XmlSerializer(typeof (FileFilters));
            string inputFileName = LanguageDictionary.GetLanguageFileName(instrumentFileName, languageName);
            if (!string.IsNullOrEmpty(directory))
            {
                inputFileName = Path.Combine(directory, inputFileName);
            }
            // Returns false when the language file does not exist; nothing is stored in that case.
            if (File.Exists(inputFileName))
            {
                using (var sr = new StreamReader(inputFileName, Encoding.UTF8))
                {
                    var fileFilters = serializer.Deserialize(sr) as FileFilters;
                    if (fileFilters != null)
                    {
                        // A set loaded later under the same language name replaces the earlier
                        // one.
                        _filters[languageName] = fileFilters;
                        foreach (string filter in fileFilters.OpenFilters)
                        {
                            AddResultsFileExtension(GetExtensionsFromFilter(filter));
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters have the dialog form "description|pattern"; a semicolon anywhere, the
        /// description included, selects the multi-extension parse.
        /// </summary>
        private IEnumerable<string> GetExtensionsFromFilter(string filter)
        {
            if (filter.Contains(';'))
            {
                return ParseMultipleExtensions(filter);
            }
            return new[] {GetExtensionFromFilter(filter)};
        }

        private string GetExtensionFromFilter(string filter)
        {
            // Takes the text after the first dot of the part following the first "|": "Data
            // (*.tri)|*.tri" gives ".tri", "All|*.*" gives ".*", which is the wildcard
            // GetResultsFileLoader tests for, and "X|*.tar.gz" gives only ".tar".
            return string.Format(".{0}", filter.Split('|')[1].Split('.')[1]);
        }

        private IEnumerable<string> ParseMultipleExtensions(string filter)
        {
            // Uses the part after the last "|": "Data|*.a;*.b;" splits into "*.a", "*.b" and an
            // empty piece that is skipped, giving ".a" and ".b".
            return from s in filter.Split('|').Last().Split(';') where !string.IsNullOrEmpty(s) select s.Substring(s.IndexOf('.'));
        }
    }
}
