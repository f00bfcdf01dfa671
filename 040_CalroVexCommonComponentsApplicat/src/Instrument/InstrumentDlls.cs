/*
 * Finds which instrument catalog handles a given instrument name, results file, save-as filter or
 * results object type id, and creates the matching factory from that catalog's assembly.
 * EnsureInitialized has to run first: it reads each Instrument*.xml catalog in the directory into
 * an InstrumentDllInfo, and before that every lookup sees an empty list. Assemblies are loaded
 * lazily by the lookup that first selects a catalog and are then kept on its InstrumentDllInfo.
 * GetInstrumentFactory also remembers its chosen catalog in _instrumentDll, which
 * GetResultsFileLoader tries before all the others. Load and creation failures are stored in
 * LastError and reported through MainAppNotify; they are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
    public class InstrumentDlls : IInstrumentDlls
    {
        /// <summary>
        /// Catalogs in the order the directory listing returned them; lookups that stop at the
        /// first match depend on this order.
        /// </summary>
        private readonly List<InstrumentDllInfo> _dlls = new List<InstrumentDllInfo>();
        /// <summary>
        /// Null means the program's startup folder; EnsureInitialized replaces it with the resolved
        /// path, which LoadDll later builds on.
        /// </summary>
        private string _dllDirectory;
        /// <summary>
        /// Holds only the most recent error message; successful calls leave an older message in
        /// place.
        /// </summary>
        private string _lastError;
        /// <summary>
        /// Set by GetInstrumentFactory to the catalog of the last instrument it found, and tried
        /// first by GetResultsFileLoader; null until then.
        /// </summary>
        private InstrumentDllInfo _instrumentDll;
        /// <summary>
        /// Set only after the whole directory scan has finished.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// The catalogs are read from <paramref name="dllDirectory"/>, by default the program's folder.
        /// </summary>
        public InstrumentDlls(string dllDirectory = null)
        {
            _dllDirectory = dllDirectory;
        }

        public string LastError
        {
            get { return _lastError; }
        }

        /// <summary>
        /// Picks the first catalog, in _dlls order, whose instrument list contains the name
        /// regardless of case. A null name or no match returns null without setting LastError.
        /// </summary>
        public IInstrumentFactory GetInstrumentFactory(string instrumentName)
        {
            IInstrumentFactory instrumentFactory = null;

            InstrumentDllInfo foundDll = null;
            if (instrumentName != null)
            {
                foreach (InstrumentDllInfo dll in _dlls)
                {
                    if (dll.SupportsInstrument(instrumentName))
                    {
                        foundDll = dll;
                        // Remembered for GetResultsFileLoader, so results files opened afterwards
                        // favour this instrument's catalog.
                        _instrumentDll = dll;
                        break;
                    }
                }
            }
            if (foundDll != null)
            {
                // Loaded only the first time a lookup selects this catalog; a failed load leaves
                // Assembly null, and the next lookup tries again.
                if (foundDll.Assembly == null)
                {
                    LoadDll(foundDll);
                }
                if (foundDll.Assembly != null)
                {
                    try
                    {
                        // throwOnError is true here, so an assembly with neither a matching
                        // attribute nor a type named after the interface is reported as error
                        // 10410 and does not just return null.
                        instrumentFactory = TryCreateInstanceFromAssembly<IInstrumentFactory>(foundDll, true);
                    }
                    catch (Exception e)
                    {
                        _lastError = string.Format(Resources.InstrumentFactoryFailedToCreateInstrumentFactory,
                            foundDll.Name, instrumentName, e.Message);
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10410, _lastError, null, false);
                    }
                }
            }
            return instrumentFactory;
        }

        /// <summary>
        /// Chooses a loader in two passes: first the catalog that GetInstrumentFactory picked last,
        /// then every catalog in order. A ".*" extension, which a filter such as "X|*.*" produces,
        /// matches by content: the file header is read to work out an instrument type, and a
        /// catalog matches when its Name contains that type or its instrument list includes it.
        /// </summary>
        public IResultsFileLoaderFactory GetResultsFileLoader(string fileName)
        {
            IResultsFileLoaderFactory instrumentFactory = null;

            InstrumentDllInfo foundDll = null;

            // Built from all catalogs on every call and passed to the header detection.
            var thermalInformation = new ThermalInstrumentInformation(_dlls);
            if (fileName != null)
            {
                string extension = Path.GetExtension(fileName);
                if (!string.IsNullOrEmpty(extension))
                {
                    // Lowercased because the stored extensions are lowercase too.
                    extension = extension.ToLower();
                }
                // Shared by both passes, so the file header is read at most once unless detection
                // returns an empty string.
                var instrumentType = string.Empty;
                if (_instrumentDll != null)
                {
                    foreach (string ext in _instrumentDll.LegacyExtensions)
                    {
                        // Registered extensions are cut to four characters and matched by
                        // containment: ".rslt" becomes ".rsl" and matches file extensions ".rsl",
                        // ".rslt" and ".rsl2". A file with no extension never matches here.
                        string tempExt = ext.Length > 4 ? ext.Substring(0, 4) : ext;
                        if (!string.IsNullOrEmpty(extension) && extension.Contains(tempExt))
                        {
                            foundDll = _instrumentDll;
                            break;
                        }
                        if (ext == ".*")
                        {
                            if (string.IsNullOrEmpty(instrumentType))
                            {
                                bool isTriosFormat;
                                instrumentType = DataFileInfo.GetThermalInstrumentType(fileName, thermalInformation, out isTriosFormat);
                            }
                            if (!string.IsNullOrEmpty(instrumentType))
                            {
                                // Detection can return a type such as "NGDSC", which matches a
                                // catalog whose Name contains that text.
                                if (_instrumentDll.Name.Contains(instrumentType) || _instrumentDll.SupportsInstrument(instrumentType))
                                {
                                    foundDll = _instrumentDll;
                                    break;
                                }
                            }
                        }
                    }
                }
                // In this pass an extension match does not stop the inner loop, but the outer
                // break still makes the first matching catalog in _dlls order win.
                if (foundDll == null)
                {
                    foreach (InstrumentDllInfo dll in _dlls)
                    {
                        foreach (string ext in dll.LegacyExtensions)
                        {
                            string tempExt = ext.Length > 4 ? ext.Substring(0, 4) : ext;
                            if (!string.IsNullOrEmpty(extension) && extension.Contains(tempExt))
                            {
                                foundDll = dll;
                            }
                            else if (ext == ".*")
                            {
                                if (string.IsNullOrEmpty(instrumentType))
                                {
                                    bool isTriosFormat;
                                    instrumentType = DataFileInfo.GetThermalInstrumentType(fileName, thermalInformation, out isTriosFormat);
                                }
                                if (!string.IsNullOrEmpty(instrumentType))
                                {
                                    if (dll.Name.Contains(instrumentType) ||
                                        dll.SupportsInstrument(instrumentType))
                                    {
                                        foundDll = dll;
                                        break;
                                    }
                                }
                            }
                        }
                        if (foundDll != null)
                        {
                            break;
                        }
                    }
                }
                if (foundDll != null)
                {
                    if (foundDll.Assembly == null)
                    {
                        LoadDll(foundDll);
                    }
                    if (foundDll.Assembly != null)
                    {
                        try
                        {
                            // throwOnError is false, so a catalog without a loader type yields
                            // null and records no error.
                            instrumentFactory = TryCreateInstanceFromAssembly<IResultsFileLoaderFactory>(foundDll, false);
                        }
                        catch (Exception e)
                        {
                            _lastError = string.Format(Resources.InstrumentFactoryFailedToCreateFileLoader, foundDll.Name, fileName, e.Message);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10411, _lastError, null, false);
                        }
                    }
                }
            }
            return instrumentFactory;
        }

        /// <summary>
        /// Compares the filter text, ignoring case, against every catalog's active save-as filters;
        /// because there is no break, the last matching catalog in _dlls order wins.
        /// </summary>
        public IResultsFileSaverFactory GetResultsFileSaver(string filter)
        {
            IResultsFileSaverFactory instrumentFactory = null;

            InstrumentDllInfo foundDll = null;

            if (filter != null)
            {
                foreach (InstrumentDllInfo dll in _dlls)
                {
                    foreach (string filterText in dll.ResultsSaveAsFilters)
                    {
                        if (string.Compare(filter, filterText, true, CultureInfo.CurrentCulture) == 0)
                        {
                            foundDll = dll;
                        }
                    }
                }
                if (foundDll != null)
                {
                    if (foundDll.Assembly == null)
                    {
                        LoadDll(foundDll);
                    }
                    if (foundDll.Assembly != null)
                    {
                        try
                        {
                            instrumentFactory = TryCreateInstanceFromAssembly<IResultsFileSaverFactory>(foundDll, false);
                        }
                        catch (Exception e)
                        {
                            _lastError = string.Format(Resources.InstrumentFactoryFailedToCreateFileSaver,
                                foundDll.Name, filter, e.Message);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10412, _lastError, null, false);
                        }
                    }
                }
            }
            return instrumentFactory;
        }

        /// <summary>
        /// The last catalog in _dlls order that lists the id wins.
        /// </summary>
        public IResultsFileFactory GetResultsFileFactory(short objectTypeId)
        {
            IResultsFileFactory instrumentFactory = null;

            InstrumentDllInfo foundDll = null;

            foreach (InstrumentDllInfo dll in _dlls)
            {
                foreach (short id in dll.ObjectTypeIds)
                {
                    if (id == objectTypeId)
                    {
                        foundDll = dll;
                    }
                }
            }
            if (foundDll != null)
            {
                if (foundDll.Assembly == null)
                {
                    LoadDll(foundDll);
                }
                if (foundDll.Assembly != null)
                {
                    try
                    {
                        instrumentFactory = TryCreateInstanceFromAssembly<IResultsFileFactory>(foundDll, false);
                    }
                    catch (Exception e)
                    {
                        _lastError = string.Format(Resources.InstrumentFactoryFailedToCreateFileFactory,
                            foundDll.Name, objectTypeId, e.Message);
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10414, _lastError, null, false);
                    }
                }
            }
            return instrumentFactory;
        }

        /// <summary>
        /// Concatenates the lists without removing duplicates, unlike GetResultsSaveAsFilters.
        /// </summary>
        public List<string> GetResultsOpenFilters()
        {
            var retVal = new List<string>();
            foreach (InstrumentDllInfo dll in _dlls)
            {
                retVal.AddRange(dll.ResultsOpenFilters);
            }
            return retVal;
        }

        public List<string> GetResultsSaveAsFilters()
        {
            var retVal = new List<string>();
            foreach (InstrumentDllInfo dll in _dlls)
            {
                foreach (string filter in dll.ResultsSaveAsFilters)
                {
                    // The check is case-sensitive, so filters that differ only in case both
                    // appear.
                    if (!retVal.Contains(filter))
                        retVal.Add(filter);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Each catalog's list is already free of duplicates, but an extension listed by two
        /// catalogs appears twice.
        /// </summary>
        public List<string> GetLegacyExtensions()
        {
            var retVal = new List<string>();
            foreach (InstrumentDllInfo dll in _dlls)
            {
                retVal.AddRange(dll.LegacyExtensions);
            }
            return retVal;
        }

        /// <summary>
        /// Defaults to true when the name is null or no catalog supports it; otherwise the last
        /// supporting catalog decides, and a catalog without that element gives false.
        /// </summary>
        public bool UseMainThreadOnStartup(string instrumentName)
        {
            bool result = true;
            if (instrumentName != null)
            {
                foreach (InstrumentDllInfo dll in _dlls)
                {
                    if (dll.SupportsInstrument(instrumentName))
                    {
                        result = dll.UseMainThreadOnStartup(instrumentName);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Repeat calls return at once after a completed scan.
        /// </summary>
        public void EnsureInitialized()
        {
            if (_initialized)
                return;
            
            //Try finding the instrument dll path
            var sb = new StringBuilder(_dllDirectory ?? Application.StartupPath);
            // An explicit directory takes precedence over Application.StartupPath; the resolved
            // path is stored for LoadDll.
            _dllDirectory = sb.ToString();
            // GetFiles returns full paths, and LoadText uses them to find each catalog's language
            // files.
            foreach (string file in Directory.GetFiles(_dllDirectory, "Instrument*.xml"))
            {
                // Skip the neutral language text files
                if (!LanguageDictionary.IsNeutralLanguageTextFile(file))
                {
                    var doc = new XmlDocument();
                    bool loaded = false;
                    try
                    {
                        // A file that fails to parse is reported as error 10415 and skipped, and
                        // the scan continues with the next file.
                        doc.Load(file);
                        loaded = true;
                    }
                    catch (Exception e)
                    {
                        _lastError = string.Format(Resources.InstrumentFactoryFailedToLoadAttributeFile, file, e.Message);
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10415, _lastError, null, false);
                    }
                    if (loaded)
                    {
                        var dll = new InstrumentDllInfo();
                        CheckParameter.ForNull(doc.DocumentElement, "document.DocumentElement");
                        // A catalog whose root is not a Document element with children is still
                        // registered, just with no name, instruments or filters.
                        if (doc.DocumentElement != null && doc.DocumentElement.Name == "Document" && doc.DocumentElement.HasChildNodes)
                        {
                            foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                            {
                                XPathNavigator nav = item.CreateNavigator();
                                // Element names are matched regardless of case and unknown
                                // elements are ignored; nav.Value is the element's text content.
                                if (nav.Name.ToLower() == "name")
                                {
                                    dll.Name = nav.Value;
                                }
                                else if (nav.Name.ToLower() == "instrument")
                                {
                                    dll.AddInstrument(nav.Value);
                                }
                                else if (nav.Name.ToLower() == "resultsopenfilter")
                                {
                                    // LoadText runs only after this loop, so whether the filter
                                    // text itself is kept depends on what FindActiveFilters
                                    // returns now; its extensions are recorded either way.
                                    dll.AddResultsOpenFilter(nav.Value);
                                }
                                else if (nav.Name.ToLower() == "resultsfileobjecttypeid")
                                {
                                    dll.AddObjectTypeId(nav.Value);
                                }
                                else if (nav.Name.ToLower() == "resultssaveasfilter")
                                {
                                    // Dropped if FindActiveFilters finds no set at this point.
                                    dll.AddResultsSaveAsFilter(nav.Value);
                                }
                                else if (nav.Name.ToLower() == "usemainthreadonstartup")
                                {
                                    // Unparsable values leave the catalog's flag false.
                                    dll.SetUseMainThreadOnStartup(nav.Value);
                                }
                                else if (nav.Name.ToLower() == "thermallegacymodulename")
                                {
                                    // add if the string provided is valid
                                    if (ThermalInstrumentInformation.IsValidThermalString(nav.Value))
                                    {
                                        dll.AddThermalLegacyModuleName(nav.Value);
                                    }
                                }
                                else if (nav.Name.ToLower() == "thermalnginstrumentname")
                                {
                                    // Same validation as the legacy module names; rejected strings
                                    // are dropped without notice.
                                    if (ThermalInstrumentInformation.IsValidThermalString(nav.Value))
                                    {
                                        dll.AddThermalNgInstrumentName(nav.Value);
                                    }
                                }
                                else if (nav.Name.ToLower() == "thermalembeddedinstrumenttype")
                                {
                                    if (ThermalInstrumentInformation.IsValidThermalString(nav.Value))
                                    {
                                        dll.AddThermalEmbeddedInstrumentType(nav.Value);
                                    }
                                }
                            }
                        }

                        //
                        //load our english strings, which we default to
                        //
                        if (!dll.LoadNeutralLanguageText(file))
                        {
                            // A missing neutral file is only traced; the catalog is still
                            // registered.
                            Trace.WriteLine("Failed to load the english text for " + file);
                        }

                        //try loading the language we are to display
                        dll.LoadLocalizedText(file);
                        // The assembly is not loaded here; that waits for the first lookup that
                        // selects this catalog.
                        _dlls.Add(dll);
                    }
                }
            }

            _initialized = true;
        }

        /// <summary>
        /// Builds the path as the directory, a backslash, then the catalog Name.
        /// </summary>
        private void LoadDll(InstrumentDllInfo foundDll)
        {
            // The assembly is expected beside the XML files, under the name given in its Name
            // element; an instrument built into the program's own assembly has none there.
            var sb = new StringBuilder(_dllDirectory);
            sb.Append("\\");
            sb.Append(foundDll.Name);
            try
            {
                // When no file exists at that path, the assembly containing InstrumentDlls is used
                // instead.
                Assembly dll = File.Exists(sb.ToString()) ? Assembly.LoadFile(sb.ToString()) : typeof(InstrumentDlls).Assembly;
                foundDll.Assembly = dll;
            }
            catch (Exception e)
            {
                // Shown as a dialog (10413), unlike the other errors; Assembly stays null, so the
                // caller skips factory creation.
                _lastError = string.Format(Resources.InstrumentFactoryFailedToLoadHelperDll, foundDll.Name, e.Message);
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 10413, _lastError, null, false, false);
            }
        }

        /// <summary>
        /// Try to locate the <see cref="ContainedImplementationTypeAttribute"/> on the given assembly,
        /// identifying a type that implements the type described by the parameter <typeparamref name="TImplementedType"/>;
        /// without one, the type is the one named after it in the namespace the catalog's Name gives
        /// (CalroVex.Instruments.NGDSC.dll: CalroVex.Instruments.NGDSC.InstrumentFactory).
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// On <paramref name="throwOnError"/>, when the instrumenting assembly did not declare a type in its <see cref="ContainedImplementationTypeAttribute"/>
        /// or when that declared type could not be instantiated.
        /// </exception>
        private static TImplementedType TryCreateInstanceFromAssembly<TImplementedType>(InstrumentDllInfo dll, bool throwOnError) where TImplementedType : class
        {
            Assembly assembly = dll.Assembly;
            ContainedImplementationTypeAttribute attribute =
                assembly.GetCustomAttributes<ContainedImplementationTypeAttribute>()
                .FirstOrDefault(a => a.ImplementedType == typeof(TImplementedType));
            // The convention name drops the first character of the interface name and prefixes the
            // Name without its extension, so IResultsFileLoaderFactory becomes "<Name without
            // extension>.ResultsFileLoaderFactory".
            Type named = assembly.GetType(Path.GetFileNameWithoutExtension(dll.Name) + "." + typeof(TImplementedType).Name.Substring(1));
            // The convention-named type is used only when no attribute matches; it bypasses the
            // throwOnError check, and the as-cast yields null if it does not implement the
            // interface.
            if (attribute == null && named != null)
            {
                return Activator.CreateInstance(named) as TImplementedType;
            }
            // Reached only when neither the attribute nor the convention-named type exists.
            if (attribute == null)
            {
                if (throwOnError) throw new InvalidOperationException("Could not find assembly level attribute of type "+typeof(ContainedImplementationTypeAttribute).FullName+" with implemented type "+typeof(TImplementedType).FullName+" in assembly "+ assembly.FullName + " at "+ assembly.Location);
                return null;
            }

            // When the attribute matches, its ImplementationType wins over any convention-named
            // type.
            object result = Activator.CreateInstance(attribute.ImplementationType);
            if (throwOnError & result==null) throw new InvalidOperationException();
            // If the declared type does not implement the interface, the as-cast returns null even
            // with throwOnError set.
            return result as TImplementedType;
        }
    }
}
