/*
 * Holds the single process-wide store of variable definitions and unit types. On first use, the
 * private constructor loads the built-in definitions and English text from embedded XML resources,
 * then overlays any localized text file found on disk. After that, callers look up, add, remove
 * and update variables through methods that lock on a key shared with the transaction manager.
 * Each change is reported through a TransactedEventsManager, whose transaction state follows the
 * manager's start and end events. A lazily built cache of related variables answers equivalence
 * queries and is dropped whenever a related variable is loaded, added or removed. User variables
 * are saved in a binary file format, and the whole store takes part in fast serialization.
 */
namespace CalroVex.CommonComponents.Variables
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.Variables.Converters;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.Variables;
    using CalroVex.Utils;
    using static CalroVex.Utils.MainApp;
    using Immutable2;
    using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

    #endregion // Using Directives

    /// <summary>
    /// This is the entry class for the variables manager. It needs to be a singleton as it is the master data store for all of the variables details.
    /// </summary>
    public sealed class VariablesManager : IWritable, ILegacyFormatReadable, IVersionable, ITransactionable, IVariablesManager
    {
        /// <summary>
        /// Created once during type initialization, so the constructor's resource loading has
        /// already finished before Instance first returns this object.
        /// </summary>
        private static readonly VariablesManager SingleInstance = new VariablesManager();

        #region Enumerations

        /// <summary>
        /// Passed through to the collection's short-name search, which decides which variables a
        /// Yes value leaves out.
        /// </summary>
        public enum IgnoreUserDefinedVariables
        {
            No = 0,
            Yes = 1
        }

        public enum IgnoreCase
        {
            No = 0,
            Yes = 1
        }

        /// <summary>
        /// None and Force share the values of No and Yes, so the two spellings are interchangeable
        /// and compare equal.
        /// </summary>
        public enum ForceUpdateId
        {
            No = 0,
            Yes = 1,
            None = No,
            Force = Yes
        }

        #endregion // Enumerations

        #region Classes

        /// <summary>
        /// Cache entry for a variable that has at least one relationship, paired with the ids its
        /// GetRelatedVariables returned when the cache was built; entries are keyed by that
        /// variable's id in EquivalentVariables.
        /// </summary>
        private class CachedEquivalentVariable
        {
            #region Constructors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="variable"></param>
            /// <param name="relatedIds"></param>
            public CachedEquivalentVariable(Variable variable, List<Guid> relatedIds)
            {
                // check the paramters
                CheckParameter.ForNull(variable, "variable");
                CheckParameter.ForNull(relatedIds, "relatedIds");

                // initialize
                Variable = variable;
                RelatedIds = relatedIds;
            }

            #endregion // Constructors

            #region Public Properties

            public Variable Variable { get; private set; }
            public List<Guid> RelatedIds { get; private set; }

            #endregion // Public Properties
        }

        #endregion // Classes

        #region Constants

        /// <summary>
        /// Reported as Version and handed, together with ObjectTypeId, to the fast-serialization
        /// read and write helpers.
        /// </summary>
        private const int ObjectVersion = 1;

        #endregion // Constants

        #region Members

        /// <summary>
        /// Replaced only through the TransactionManager property setter, which also moves the start
        /// and end event subscriptions to the new manager.
        /// </summary>
        private ITransactionManager _transactionManager;

        /// <summary>
        /// Lock used for all access to the collections. It starts as a private object, but the
        /// TransactionManager setter replaces it with the manager's Key, so after construction
        /// these locks are shared with the transaction manager.
        /// </summary>
        private object _key = new object();

        #endregion // Members

        #region Constructors

        /// <summary>
        /// Order matters here: Events must exist before TransactionManager is assigned because the
        /// setter reads Events.TransactionActive, and Variables and UnitTypes must exist before
        /// LoadVariables fills them.
        /// </summary>
        private VariablesManager()
        {
            Derivatives = new DerivativeVariables();

            Variables = new VariableCollection();
            UnitTypes = new UnitTypeCollection();
            Events = new TransactedEventsManager(this);
            TransactionManager = new TransactionManager();

            // Loads the built-in definitions from resources in this assembly under the given
            // namespace, then looks for a localized text override in the "Variables" language
            // folder.
            LoadVariables("variables.xml", "Variables", Assembly.GetExecutingAssembly(), "CalroVex.Common.Variables");

            // do the debug check for duplicate short names
            CheckDuplicates();

            // Derivatives gets the collection only after the definitions are in it.
            Derivatives.Variables = Variables;
        }

        /// <summary>
        /// Resource names are the namespace, a dot and the file name; the definitions name gains
        /// ".xml" when it has no extension, so "variables" becomes
        /// "CalroVex.Common.Variables.variables.xml". Any localized override is applied after the
        /// English text.
        /// </summary>
        public void LoadVariables(string variablesFileName, string localizedFolderName, Assembly executingAssembly, string resourceNamespace)
        {
            // load the defintions and text files from the embedded resources
            string stringXmlVariablesFilename = Path.HasExtension(variablesFileName) ?
                                                                  variablesFileName :
                                                                  variablesFileName + ".xml";
            // Derived from the name as passed in, not from the extension-completed name above.
            string variablesXmlFilename = LanguageDictionary.GetNeutralLanguageFileName(variablesFileName);

            using (Stream definitionsStream = executingAssembly.GetManifestResourceStream(resourceNamespace + "." + stringXmlVariablesFilename))
            using (Stream variablesTextStream = executingAssembly.GetManifestResourceStream(resourceNamespace + "." + variablesXmlFilename))
            {
                // No unit-type text stream is given here, so only variable text is applied, and it
                // is stored under "en" by LoadFromResources.
                LoadFromResources(definitionsStream, variablesTextStream, null);
            }

            // once loaded check for a specific localized text override
            LoadLocalizedText(variablesFileName, localizedFolderName);
        }

        /// <summary>
        /// Builds the override path from the current UI culture's IETF tag, such as "fr-FR", and
        /// the language folder. When no file exists at that path nothing changes and the English
        /// text remains in use.
        /// </summary>
        private void LoadLocalizedText(string resourceName, string localizedFolderName)
        {
            string language = CultureInfo.CurrentUICulture.IetfLanguageTag;
            string nameForLanguage = Path.Combine( LanguageDictionary.GetLanguageFilePath("Variables", localizedFolderName),  LanguageDictionary.GetLanguageFileName(resourceName, language));
            
            // check the file exists
            if (File.Exists(nameForLanguage))
            {
                // The text is stored under the full IETF tag, not under a neutral language.
                LoadTextFromFile(language, nameForLanguage);
                Trace.WriteLine("Localized text for " + language + " loaded from " + nameForLanguage);
            }
        }

        /// <summary>
        /// The two streams are handled independently: a failure or unexpected root in one is traced
        /// and does not stop the other or reach the caller. A null variables stream is traced,
        /// while a null unit-types stream is skipped silently.
        /// </summary>
        public void LoadTextFromResources(string language, Stream variablesTextStream, Stream unitTypesTextStream)
        {
            if (variablesTextStream != null)
            {
                try
                {
                    // deserialize the definitions file
                    XmlSerializer deserializer = new XmlSerializer(typeof(VariableCollectionLocalized));
                    using (XmlTextReader reader = new XmlTextReader(variablesTextStream))
                    {
                        VariableCollectionLocalized variableTextCollection = deserializer.Deserialize(reader) as VariableCollectionLocalized;

                        // update our implementations with the text for the new specified langueage
                        if (variableTextCollection != null)
                        {
                            // Reached only when the root deserializes as
                            // VariableCollectionLocalized; any other type makes the "as" cast
                            // yield null.
                            Variables.UpdateText(variableTextCollection, language);
                        }
                        else
                        {
                            Trace.WriteLine("Warning: The variables text stream for language " +
                                            language + " did not contain a VariableCollectionLocalized");
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Failed to load the variable text for language " + language + " - " + e);
                }
            }
            else
            {
                Trace.WriteLine("Warning: The variables text stream for language " + language + " is null");
            }

            if (unitTypesTextStream != null)
            {
                try
                {
                    // deserialize the definitions file
                    XmlSerializer deserializer = new XmlSerializer(typeof(UnitTypeCollectionLocalized));
                    // Unlike the variables text, this stream is deserialized directly without an
                    // XmlTextReader wrapper.
                    UnitTypeCollectionLocalized unitTypesTextCollection  = deserializer.Deserialize(unitTypesTextStream) as UnitTypeCollectionLocalized;

                    // update our implementations with the text for the new specified langueage
                    if (unitTypesTextCollection != null)
                    {
                        UnitTypes.UpdateText(unitTypesTextCollection, language);
                    }
                    else
                    {
                        Trace.WriteLine("Warning: The unit Types text stream for language " +
                                        language + " did not contain a UnitTypeCollectionLocalized");
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Failed to load the unit type text for language " + language + " - " + e);
                }
            }
        }

        /// <summary>
        /// Applies variable text only, never unit-type text. The StreamReader is opened outside the
        /// try, so a missing or unreadable file throws to the caller, while deserialization errors
        /// are only traced.
        /// </summary>
        public void LoadTextFromFile(string language, string fileName)
        {
            using (StreamReader stream = new StreamReader(fileName))
            {
                try
                {
                    // deserialize the definitions file
                    XmlSerializer deserializer = new XmlSerializer(typeof(VariableCollectionLocalized));
                    VariableCollectionLocalized variableTextCollection =
                        deserializer.Deserialize(stream) as VariableCollectionLocalized;

                    // update our implementations with the text for the new specified langueage
                    if (variableTextCollection != null)
                    {
                        Variables.UpdateText(variableTextCollection, language);
                    }
                    else
                    {
                        Trace.WriteLine("Warning: The variables text stream for language " +
                                        language + " did not contain a VariableCollectionLocalized");
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Failed to load the variable text for language " + language + " - " + e);
                }
            }
        }

        /// <summary>
        /// Recomputed on each access from the current user's application data folder
        /// "UserVariables" and a fixed file name.
        /// </summary>
        public string GlobalUserVariablesFileName =>
            Path.Combine(App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "UserVariables"), "UserDefinedVariables.TAVariables");

        /// <summary>
        /// Reads the file into a fresh collection and, only when the read succeeds, puts each
        /// variable straight into the store. Because this bypasses AddVariable, it raises no added
        /// events and does not clear the equivalence cache.
        /// </summary>
        public bool LoadGlobalUserVariables(out Exception e)
        {
            bool result = LoadVariables(GlobalUserVariablesFileName, out VariableCollection variables, out e);

            if (result)
            {
                foreach (Variable variable in variables)
                {
                    Variables.Add(variable);
                }
            }
            return result;
        }

        /// <summary>
        /// Only user-defined variables flagged IsGlobal are written, and the file is recreated each
        /// time, so globals removed from the store disappear from the file.
        /// </summary>
        public bool SaveGlobalUserVariables(out Exception e)
        {
            VariableCollection userVariables = GetVariables(VariableType.UserDefined);
            VariableCollection variablesGlobal = new VariableCollection();

            foreach (Variable vari in userVariables)
            {
                if (vari.IsGlobal)
                    variablesGlobal.Add(vari);
            }

            return SaveVariables(GlobalUserVariablesFileName, variablesGlobal, out e);
        }

        /// <summary>
        /// Returns true only when the collection's Write completes. Any exception is caught and
        /// returned through e with a false result, and e is null on success. FileMode.Create
        /// truncates an existing file first.
        /// </summary>
        public bool SaveVariables(string fileName, VariableCollection variables, out Exception e)
        {
            bool result = false;
            e = null;

            try
            {
                var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                using (var writer = new BinaryWriter(fileStream))
                {
                    using (LegacyTriFileFormatWriter TAwriter = new LegacyTriFileFormatWriter(writer, true))
                    {
                        variables.Write(TAwriter, null, null);
                        result = true;
                    }
                }
            }
            catch (Exception exception)
            {
                e = exception;
            }

            return result;
        }

        /// <summary>
        /// The out collection is always a new instance, even on failure, so callers can iterate it
        /// without a null check. A missing file is reported as a FileNotFoundException in e rather
        /// than thrown.
        /// </summary>
        public bool LoadVariables(string fileName, out VariableCollection variables, out Exception e)
        {
            variables = new VariableCollection();

            try
            {
                if (File.Exists(fileName))
                {
                    using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // The reader is told to leave the stream open; the enclosing using closes
                        // the file.
                        using (var reader = new BinaryReader(fileStream, Encoding.UTF8, true))
                        {
                            // The result is whatever the collection's Read reports, so a partial
                            // read can still return false with e left null.
                            bool result = variables.Read(reader, null, null);
                            e = null;
                            return result;
                        }
                    }
                }
                else
                {
                    e = new FileNotFoundException("Could not find variables file at location: " + fileName, fileName);
                    return false;
                }
            }
            catch (Exception exception)
            {
                e = exception;
                return false;
            }
        }

        /// <summary>
        /// Starting a transaction makes the manager raise OnStartTransaction, which this class
        /// forwards to Events; the return value comes straight from the manager.
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        /// <summary>
        /// Swaps a variable's UnitType for the instance held in UnitTypes with the same Id, so
        /// variables share the store's unit type objects. The variable is left untouched when it
        /// has no unit type or no stored unit type matches.
        /// </summary>
        internal void ResolveUnitType(Variable variable)
        {
            CheckParameter.ForNull(variable, "variable");

            lock (_key)
            {
                if (variable.UnitType != null)
                {
                    UnitType unitType = UnitTypes.Find(variable.UnitType.Id);
                    if (unitType != null)
                    {
                        variable.UnitType = unitType;
                    }
                }
            }
        }
        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Always the same object, built when the type is initialized.
        /// </summary>
        public static VariablesManager Instance => SingleInstance;

        public TransactedEventsManager Events
        {
            get;
            private set;
        }

        public DerivativeVariables Derivatives { get; private set; }

        public UnitTypeCollection UnitTypes { get; private set; }

        /// <summary>
        /// Private, so outside code reaches the collection only through the locked lookup and
        /// change methods.
        /// </summary>
        private VariableCollection Variables { get; set; }

        /// <summary>
        /// Null means the cache must be rebuilt; GenerateEquivalents fills it and ClearEquivalents
        /// resets it to null.
        /// </summary>
        private Dictionary<Guid, CachedEquivalentVariable> EquivalentVariables { get; set; }

        public ITransactionManager TransactionManager
        {
            get
            {
                lock (_key)
                {
                    return _transactionManager;
                }
            }
            private set
            {
                lock (_key)
                {
                    // Also runs when no manager exists yet, so the first assignment in the
                    // constructor always subscribes. Assigning null installs a fresh
                    // TransactionManager.
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        if (_transactionManager != null && _transactionManager.TransactionActive)
                        {
                            Trace.WriteLine("<Warning> - changing transaction manager while a transaction is active in VariablesManager.cs");
                        }

                        if (_transactionManager != null)
                        {
                            // Detaches from the outgoing manager so its later transactions no
                            // longer drive Events.
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        _transactionManager = (value == null) ? new TransactionManager() : value;
                        // The enclosing lock statement keeps holding the previous object until it
                        // exits; threads that enter afterwards lock on the new manager's Key.
                        _key = _transactionManager.Key;

                        // check the current transaction state
                        if (_transactionManager.TransactionActive && !Events.TransactionActive)
                        {
                            Events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && Events.TransactionActive)
                        {
                            Events.EndTransaction();
                        }

                        // Subscribes only after the states match, so later start and end events
                        // keep them paired.
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }
                }
            }
        }

        #endregion // Public Properties

        #region IVariablesManager imeplementation

        /// <summary>
        /// Loads variables so that they can be later re-applied
        /// </summary>
        /// <param name="stream">location of resource</param>
        /// 
        public void LoadFromResources(Stream stream)
        {
            // checks the parameters
            CheckParameter.ForNull(stream, "stream");

            // This overload loads definitions only and applies no text.
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);

            // Passing true links each loaded variable to the stored unit type whose id it
            // recorded.
            Load(doc, Variables, UnitTypes, true);
        }

        public void LoadFromResources(Stream definitionsStream, Stream variablesTextStream, Stream unitTypesTextStream)
        {
            // checks the parameters
            CheckParameter.ForNull(definitionsStream, "definitionsStream");

            XmlDocument doc = new XmlDocument();
            doc.Load(definitionsStream);

            Load(doc, Variables, UnitTypes, true);

            // Text from the resource streams is always stored as English, whatever the current UI
            // culture.
            LoadTextFromResources("en", variablesTextStream, unitTypesTextStream);
        }

        public IVariablePreferences CreateDefaultPreferences()
        {
            return ConverterManager.Instance.CreateDefaultPreferences();
        }

        public Variable FindVariable(Guid id)
        {
            lock (_key)
            {
                return Variables.Find(id);
            }
        }

        /// <summary>
        /// Finds a Variable with the specified name. An exact name match is tried first; if there is none
        /// and the name is longer than one character, variables whose name starts with it are tried. Note that
        /// for this method, the unit must match the variable's units, or no variable will be found.
        /// That is, find("Temperature", "F") will fail if var Temperature has a preferred unit of "°C".
        /// If the variable is not found, a new variable marked as Temporary is created and returned,
        /// so it won't be saved with the experiment.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public IVariableDisplay FindVariable(string name, string unit)
        {
            // A null unit is not checked here, but MakeVariable rejects it when no match is found.
            CheckParameter.ForNull(name, "name");

            bool found = false;
            Variable variable = null;

            lock (_key)
            {
                // The true argument is the ignore-case flag. Prefix matching is tried only when no
                // variable has this exact name at all, not when exact-name variables exist but
                // none has a matching unit. For example, "Temp" with unit "F" against an exact
                // "Temp" in °C yields a new temporary variable.
                VariableCollection variablesToSearch = Variables.FindExactMatchingName(name, true);

                if (variablesToSearch.Count > 0)
                {
                    foreach (Variable var in variablesToSearch)
                    {
                        // The first variable in collection order whose unit type accepts the unit
                        // wins; the matching value settings are not used.
                        if (var.UnitType.MatchingUnits(unit, out ValueSettings matchingValueSettings))
                        {
                            variable = var;
                            found = true;
                            break;
                        }
                    }
                }
                else
                {
                    // if we haven't found an exact match and the search is longer than a single letter
                    // then look at prefix matches as these are likely to be the variables which have been renamed
                    if (name.Length > 1)
                    {
                        variablesToSearch = Variables.FindAnyNameStartsWith(name, true);
                        if (variablesToSearch.Count > 0)
                        {
                            foreach (Variable var in variablesToSearch)
                            {
                                if (var.UnitType.MatchingUnits(unit, out ValueSettings matchingValueSettings))
                                {
                                    variable = var;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // if the variable is not found then make it so we can open it for editing this will be a temporary variable.
                if (!found)
                {
                    // MakeVariable adds the temporary variable to the store, so a later call with
                    // the same name and unit finds it by exact name. Its nested lock on the same
                    // key is re-entrant for this thread.
                    return MakeVariable(name, unit, true);
                }

                return variable;
            }
        }

        public IVariableDisplay FindVariableWithTypeId(string typeId)
        {
            lock (_key)
            {
                return Variables.FindVariableWithTypeId(typeId);
            }
        }

        public VariableCollection FindVariableExactMatchingName(string name, bool ignoreCase)
        {
            lock (_key)
            {
                return Variables.FindExactMatchingName(name, ignoreCase);
            }
        }

        public VariableCollection FindVariableAnyNameStartsWith(string name, bool ignoreCase)
        {
            lock (_key)
            {
                return Variables.FindAnyNameStartsWith(name, ignoreCase);
            }
        }

        public VariableCollection FindVariableAnyMatchingName(string name, bool ignoreCase)
        {
            lock (_key)
            {
                return Variables.FindAnyMatchingName(name, ignoreCase);
            }
        }

        public VariableCollection FindVariableExactMatchingShortName
            (string name, IgnoreCase ignoreCase, IgnoreUserDefinedVariables ignoreUserVariable)
        {
            lock (_key)
            {
                return Variables.FindExactMatchingShortName(name, ignoreCase, ignoreUserVariable);
            }
        }

        /// <summary>
        /// Make a variable from the name and unit specified.  If findMatchingUnit is true, then UnitType objects
        /// will be checked for matching unit and they will be used instead of just creating a new UnitType.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="unit"></param>
        /// <param name="findMatchingUnit"></param>
        /// <returns>temporary variable</returns>
        public Variable MakeVariable(string name, string unit, bool findMatchingUnit = true)
        {
            // check the parameters
            CheckParameter.ForNull(name, "name");
            // An empty unit is allowed; it skips unit matching and creates a unit type holding an
            // empty unit.
            CheckParameter.ForNull(unit, "unit");

            // make a variable from the attribute name and unit
            Variable variable = new Variable(VariableType.Temporary);
            // The variable is created outside the lock, while the store and unit types are changed
            // inside it.
            lock (_key)
            {
                CompleteMakeVariable(name, unit, variable, findMatchingUnit);
            }

            return variable;
        }

        /// <summary>
        /// Adds a variable and raises the added event.
        /// </summary>
        /// <param name="value"></param>
        public void AddVariable(Variable value)
        {
            // checks the parameters
            CheckParameter.ForNull(value, "value");

            // The added event is raised while the lock is held. The cache is dropped only for
            // variables with a relationship, because only those appear as cache entries. Unlike
            // AddVariables, this does not resolve the unit type.
            lock (_key)
            {
                Variables.Add(value);
                Events.Changed(new VariableAddedEventArgs(value.Id));

                if (value.HasAnyRelationship)
                {
                    ClearEquivalents();
                }
            }
        }

        public void AddVariables(VariableCollection variablesToAdd)
        {
            // check the parameters
            CheckParameter.ForNull(variablesToAdd, "variablesToAdd");

            // The whole batch runs under one lock, so other threads see either none or all of it.
            // Each variable's unit type is resolved before AddVariable raises its event.
            lock (_key)
            {
                foreach (Variable var in variablesToAdd)
                {
                    CheckParameter.ForNull(var, "collectionItem");

                    ResolveUnitType(var);
                    AddVariable(var);
                }
            }
        }

        /// <summary>
        /// Returns false when a variable with this id already exists, or when the scalar has no
        /// definition or is not displayable. The new variable and its unit type both reuse
        /// scalarId, and spaces in the name become underscores, so "Cell Temp" gets short name
        /// "Cell_Temp".
        /// </summary>
        public bool AddVariableFromScalar(Guid scalarId)
        {
            // initialize
            bool result = false;

            if (FindVariable(scalarId) == null)
            {
                ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);

                if (definition != null && definition.IsDisplayable)
                {
                    string name = definition.DisplayableName;
                    string units = definition.DisplayableUnits;

                    Variable variable =
                        new Variable(VariableType.Temporary, scalarId) {
                            Name = name,
                            ShortName = name.Replace(@" ", "_")
                        };
                    // This unit type is attached to the variable only and is not added to
                    // UnitTypes.
                    UnitType unitType = new UnitType() {
                        Id = scalarId
                    };

                    // The unit is registered under the current UI culture's language name rather
                    // than "en".
                    unitType.AddUnits(
                        new Unit(LanguageDictionary.GetLanguageName(CultureInfo.CurrentUICulture), units, null));
                    variable.UnitType = unitType;

                    AddVariable(variable);

                    result = true;
                }
            }
            return result;
        }

        public void RemoveVariable(Variable value)
        {
            // checks the parameters
            CheckParameter.ForNull(value, "value");

            lock (_key)
            {
                // The removed event is raised after Remove without checking whether the variable
                // was present.
                Variables.Remove(value);
                Events.Changed(new VariableRemovedEventArgs(value.Id));

                if (value.HasAnyRelationship)
                {
                    ClearEquivalents();
                }
            }
        }

        /// <summary>
        /// The id is captured before the update because the collection may assign a different one,
        /// for example under ForceUpdateId.Yes. It reports the resulting id through globalId, and
        /// the modified event carries both ids along with the changed parts.
        /// </summary>
        public VariableModifiedParts UpdateVariable(Variable value, ForceUpdateId forceUpdateId, IVariablePreferences preferences)
        {
            // checks the parameters
            CheckParameter.ForNull(value, "value");

            Guid globalId;
            lock (_key)
            {
                Guid originalId = value.Id;
                VariableModifiedParts result = Variables.UpdateVariable(value, forceUpdateId, preferences, out globalId);
                Events.Changed(new VariableModifiedEventArgs(originalId, globalId, result));

                return result;
            }
        }

        /// <summary>
        /// Returns all variables of a certain variable type
        /// </summary>
        /// <param name="type">specify type of collection to return or all</param>
        /// <returns>collection of variables</returns>
        public VariableCollection GetVariables(VariableType type)
        {
            lock (_key)
            {
                return Variables.GetVariables(type);
            }
        }

        #endregion // IVariablesManager imeplementation

        #region Public Methods

        /// <summary>
        /// No event is raised for unit types.
        /// </summary>
        public void AddUnitType(UnitType value)
        {
            lock (_key)
            {
                UnitTypes.Add(value);
            }
        }

        public UnitType FindUnitType(Guid id)
        {
            lock (_key)
            {
                return UnitTypes.Find(id);
            }
        }

        public UnitTypeCollection FindMatchingUnits(string units)
        {
            lock (_key)
            {
                return UnitTypes.FindMatchingUnits(units);
            }
        }

        /// <summary>
        /// Returns variableId unchanged when it is already available or when none of its related
        /// ids are. Otherwise it returns the first related id, in cached order, that is available.
        /// For example, with A related to [A, B, C] and available ids [C, B], the result is B.
        /// </summary>
        public Guid GetEquivalent(Guid variableId, List<Guid> availableVariableIds)
        {
            // check the parameters
            CheckParameter.ForNull(availableVariableIds, "variableDefinitions");

            // this is the default
            Guid result = variableId;

            // check if it is already available
            if (!availableVariableIds.Contains(variableId))
            {
                lock (_key)
                {
                // ensure that the equivalent list is generated
                GenerateEquivalents();

                // try and find equivalent
                if (EquivalentVariables.ContainsKey(variableId))
                {
                    // look through the other linear variable id
                    foreach (Guid relatedId in EquivalentVariables[variableId].RelatedIds)
                    {
                        if (relatedId != variableId && availableVariableIds.Contains(relatedId))
                        {
                            // this variable already exists so use that and finsh.
                            result = relatedId;
                            break;
                        }
                    }
                }
                }
            }

            return result;
        }

        public Guid GetEquivalent(Guid variableId, bool isLinear)
        {
            bool ignored;
            // Maps the flag to a relationship index: linear is 1 and rotational is 0, the same
            // index IsEquivalentLinear tests.
            return GetEquivalent(variableId, Variable.RotationalLinearRelationship, isLinear ? 1 : 0, out ignored);
        }

        /// <summary>
        /// hasRelationship is true whenever the variable has a cache entry, even if the result
        /// stays the same. The id is returned unchanged when the variable lacks this relationship
        /// (index below zero) or already holds requiredIndex. Otherwise the related variables are
        /// scanned for one holding requiredIndex. For example, R at index 0 with required 1 and
        /// related [R, L], where L has index 1, returns L.
        /// </summary>
        public Guid GetEquivalent(Guid variableId, Guid relationshipType, int requiredIndex, out bool hasRelationship)
        {
            var result = variableId;
            hasRelationship = false;

            lock (_key)
            {
            // ensure that the equivalent list is generated
            GenerateEquivalents();

            // second look for equivalent variables
            if (EquivalentVariables.ContainsKey(variableId))
            {
                hasRelationship = true;

                // get the cached variable
                CachedEquivalentVariable cachedVariable = EquivalentVariables[variableId];

                // first check the current variable is not the location of the matching variable
                int currentVariableMatchingIndex = cachedVariable.Variable.GetVariableRelationshipIndex(relationshipType);
                if (currentVariableMatchingIndex >= 0 && currentVariableMatchingIndex != requiredIndex)
                {
                    var relatedIds = cachedVariable.Variable.GetRelatedVariables(relationshipType);
                    foreach (Guid id in relatedIds)
                    {
                        if (id != variableId)
                        {
                            // we need to look at the relationship indes of this related variable.
                            var relatedVariable = FindVariable(id);

                            if (relatedVariable != null)
                            {
                                int relatedVariableMatchingIndex = relatedVariable.GetVariableRelationshipIndex(relationshipType);
                                if (relatedVariableMatchingIndex == requiredIndex)
                                {
                                    result = id;
                                    break;
                                }
                            }
                        }   // if (id != variableId)
                    }   // foreach (Guid id in relatedIds)
                }   // if (currentVariableMatchingIndex >= 0 && currentVariableMatchingIndex != requiredIndex)
            }   // if (EquivalentVariables.ContainsKey(variableId))
            }
            return result;
        }

        public bool IsEquivalentLinear(Guid variableId)
        {
            return IsEquivalentMatching(variableId, Variable.RotationalLinearRelationship, 1);
        }

        /// <summary>
        /// Returns false for a variable that has no cache entry, meaning it has no relationship of
        /// any kind.
        /// </summary>
        public bool IsEquivalentMatching(Guid variableId, Guid relationshipType, int requiredIndex)
        {
            var result = false;

            lock (_key)
            {
            // ensure that the equivalent list is generated
            GenerateEquivalents();

            // second look for equivalent variables
            if (EquivalentVariables.ContainsKey(variableId))
            {
                // get the cached variable
                CachedEquivalentVariable cachedVariable = EquivalentVariables[variableId];

                // first check the current variable
                int currentVariableMatchingIndex = cachedVariable.Variable.GetVariableRelationshipIndex(relationshipType);
                result = (currentVariableMatchingIndex == requiredIndex);
            }   // if (EquivalentVariables.ContainsKey(variableId))
            }
            return result;
        }

        #endregion // Public Methods

        #region IWritable Members

        /// <summary>
        /// Variables are written before unit types, each as its own entity, and each is linked to
        /// this entity through a field. FastReadContent reads them back in the same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Acquire the lock to ensure thread safety
            lock (_key)
            {
                // first serialize the variables collection
                EntityId? variablesEntityId = Variables.Write(writer, context, null, null);
                writer.WriteField(entityId, Fields.Variables, variablesEntityId);

                // then serialize the unit types collection
                EntityId? unitTypesEntityId = UnitTypes.Write(writer, context, null, null);
                writer.WriteField(entityId, Fields.UnitTypes, unitTypesEntityId);
            }
        }

        /// <summary>
        /// Unit types are read only when the variables read succeeded, so a failure there leaves
        /// UnitTypes unread and returns false.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Acquire the lock to ensure thread safety
            lock (_key)
            {
                bool result = Variables.Read(reader, log, o);

                if (result)
                {
                    result = UnitTypes.Read(reader, log, o);
                }

                return result;
            }
        }


        /// <summary>
        /// PostRead runs only when PreRead succeeded. Its outcome does not change the returned
        /// result, which reflects the content read.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // do the standard pre read
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            bool success = helper.PreRead(out thisVersion, out thisByteCount);

            if (success)
            {
                // now do the reading we know should be here
                success = FastReadContent(reader, log, thisVersion, thisByteCount, o);

                // and the standard post read
                helper.PostRead();
            }

            return success;
        }

        public byte Version => ObjectVersion;

        /// <summary>
        /// Written and checked together with Version to identify this object in the serialized
        /// stream.
        /// </summary>
        public short ObjectTypeId => 0x2815;

        /// <summary>
        /// WriteObject calls FastWriteContent with the entity id it chooses, which may be
        /// entityIdToUse when one is supplied.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // WriteObject will ensure that we aren't saved twice so we can call it every time
            // We could do the standard pre-write ourselves, but we might as well just use WriteObject which does it for us.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        #endregion // IWritable Members

        #region Private Methods

        /// <summary>
        /// Keeps the Events transaction open exactly while the current manager's transaction is
        /// open.
        /// </summary>
        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

        /// <summary>
        /// Only a root element named "Document" is processed. Its "Variables" and "UnitTypes"
        /// children may come in any order, and other children are ignored. Unit types are resolved
        /// only after every child is loaded, so a UnitTypes section after Variables still links.
        /// The result is null when no non-empty Variables node exists, and if there are several, it
        /// comes from the last one.
        /// </summary>
        private List<VariableDuringLoad> Load(XmlDocument doc, VariableCollection variables, UnitTypeCollection unitTypes, bool doResolveUnitTypes)
        {
            List<VariableDuringLoad> result = null;

            lock (_key)
            {
                if (doc != null && doc.DocumentElement != null)
                {
                    if (doc.DocumentElement.Name == "Document")
                    {
                        if (doc.DocumentElement.HasChildNodes)
                        {
                            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                            {
                                if (node.Name == "Variables")
                                {
                                    if (node.HasChildNodes)
                                    {
                                        result = variables.Load(node);
                                    }
                                }
                                else if (node.Name == "UnitTypes")
                                {
                                    if (node.HasChildNodes)
                                    {
                                        unitTypes.Load(node);
                                    }
                                }
                            }

                            if (doResolveUnitTypes)
                            {
                                // ResolveUnitTypes accepts a null result and then does nothing.
                                ResolveUnitTypes(result);
                            }

                            // Reached only when the root has children; an empty document leaves
                            // the cache as it was.
                            ClearEquivalents();
                        }
                    }
                }
            }

            return result;
        }

        private void ResolveUnitTypes(IEnumerable<VariableDuringLoad> loadedVariables)
        {
            lock (_key)
            {
                if (loadedVariables != null)
                {
                    foreach (VariableDuringLoad variableLoad in loadedVariables)
                    {
                        ResolveUnitType(variableLoad);
                    }
                }
            }
        }

        /// <summary>
        /// Guid.Empty means the variable recorded no unit type. An id with no stored unit type
        /// leaves the variable unconnected.
        /// </summary>
        private void ResolveUnitType(VariableDuringLoad variableLoad)
        {
            lock (_key)
            {
                if (variableLoad.UnitTypeId != Guid.Empty)
                {
                    // find the unit type
                    var unitType = UnitTypes.Find(variableLoad.UnitTypeId);
                    if (unitType != null)
                    {
                        // found it so connect it
                        variableLoad.Variable.ConnectUnits(unitType);
                    }
                    else
                    {
                        // if we can't find it, try the lookup once more
                        unitType = UnitTypes.Find(variableLoad.UnitTypeId);
                        if (unitType != null)
                        {
                            // found it so connect it
                            variableLoad.Variable.ConnectUnits(unitType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the name is recognised as a Greek word, its symbol replaces it. The name text is
        /// stored under "en". The variable is added to the store before its unit type is assigned,
        /// and the caller holds the lock throughout.
        /// </summary>
        private void CompleteMakeVariable(string name, string unit, Variable variable, bool findMatchingUnit)
        {
            // check this is not a greek word.. if so then replace the shorter version
            // see SR 02915
            string greekText = VariableText.ConvertToGreekSymbol(name);
            if (greekText != null)
            {
                name = greekText;
            }

            // add the name
            variable.VariableText.Add("en", new VariableText(name));

            // add the varibale to our list
            Variables.Add(variable);

            if (findMatchingUnit)
            {
                UnitType match = TryFindMatchingUnit(unit);

                variable.UnitType = match ?? CreateUnitType(unit);
            }
            else
            {
                variable.UnitType = CreateUnitType(unit);
            }
        }

        private UnitType TryFindMatchingUnit(string unit)
        {
            // An empty unit never matches. Otherwise the first unit type returned by
            // FindMatchingUnits is used, or null when there is none.
            return unit != string.Empty ? UnitTypes.FindMatchingUnits(unit).FirstOrDefault() : null;
        }

        /// <summary>
        /// Each call registers a new unit type in UnitTypes, so repeated calls with the same unit
        /// create separate unit types.
        /// </summary>
        private UnitType CreateUnitType(string unit)
        {
            UnitType result = new UnitType();
            result.AddUnits(new Unit(@"en", unit, null));
            UnitTypes.Add(result);

            return result;
        }

        /// <summary>
        /// Builds the cache only when it is null, including only variables with HasAnyRelationship.
        /// Variable ids must be unique here, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void GenerateEquivalents()
        {
            // see if we haven't already generated it
            if (EquivalentVariables == null)
            {
                // create a new dictionary
                EquivalentVariables = new Dictionary<Guid, CachedEquivalentVariable>();

                // find all the variables which store an equivalent or linear/rotational status
                lock (_key)
                {
                    foreach (Variable variable in Variables)
                    {
                        if (variable.HasAnyRelationship)
                        {
                            List<Guid> relatedIds = variable.GetRelatedVariables();
                            EquivalentVariables.Add(variable.Id, new CachedEquivalentVariable(variable, relatedIds));
                        }
                    }
                }
            }
        }

        private void ClearEquivalents()
        {
            EquivalentVariables = null;
        }

        /// <summary>
        /// A diagnostic that only traces. It compares trimmed short names case-insensitively and
        /// skips blank ones. Each later duplicate is checked off so it is reported once, with the
        /// first occurrence. For example, "T", " t " and "T" give one report listing the first id
        /// and then the other two. It returns true if any duplicate was found.
        /// </summary>
        private bool CheckDuplicates()
        {
            bool isDuplicated = false;

            List<bool> checkedOff = new List<bool>();
            List<Guid> duplicates = new List<Guid>();

            // The flags run parallel to this id list, so index j in checkedOff refers to
            // variableIds[j].
            List<Guid> variableIds = Variables.VariableIds;
            for (int i = 0; i < variableIds.Count; i++)
            {
                checkedOff.Add(false);
            }

            for (int i = 0; i < variableIds.Count; i++)
            {
                Variable variable1 = Variables.Find(variableIds[i]);
                string name1 = variable1.ShortName.Trim();

                if (name1.Length > 0)
                {
                    duplicates.Clear();

                    for (int j = i + 1; j < variableIds.Count; j++)
                    {
                        if (!checkedOff[j])
                        {
                            Variable variable2 = Variables.Find(variableIds[j]);
                            string name2 = variable2.ShortName.Trim();

                            if (name2.Length > 0)
                            {
                                if (string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    duplicates.Add(variable2.Id);
                                    checkedOff[j] = true;
                                }
                            }
                        }
                    }

                    if (duplicates.Count > 0)
                    {
                        Trace.WriteLine("Duplicate short name found " + name1);
                        Trace.WriteLine(@"Guids ");
                        Trace.WriteLine(variable1.Id);

                        foreach (Guid id in duplicates)
                        {
                            Trace.WriteLine(id);
                        }

                        isDuplicated = true;
                    }
                }
            }

            return isDuplicated;
        }

        public bool TryGetVariableById(Guid variableId, out Variable variable)
        {
            // Delegates directly to the collection's TryGet for this id.
            return Variables.TryGet(variableId, out variable);
        }
        #endregion // Private Methods
    }
}
