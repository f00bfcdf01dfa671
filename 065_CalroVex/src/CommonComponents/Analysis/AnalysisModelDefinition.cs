/*
 * Holds one analysis model's definition: its identity, localized name, description and display
 * equation, the instrument, procedure and ramp filters that decide where it applies, and its
 * ordered list of step definitions. A model is filled from an XML resource through
 * LoadFromResources, which parses the definition and scalars first and then overlays English and
 * localized text, or from a user model node through LoadUserModel. Scalars and variables found
 * while loading are registered with the shared ScalarManager2 and VariablesManager singletons
 * rather than kept here. The same state is written and read in a binary form through the
 * fast-serialization helpers, whose field order and version checks must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Properties;
using Trace = System.Diagnostics.Trace;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.Utils.MainApp;
using Kw=Immutable2.Keyword;
using Fields=CalroVex.Common.LegacyTriFileFormat.Fields;
using LegacyInstrumentRange=CalroVex.Common.LegacyTriFileFormat.InstrumentRange;
using LegacyInstrumentType=CalroVex.Common.LegacyTriFileFormat.InstrumentType;
using LegacyProcedureType = CalroVex.Common.LegacyTriFileFormat.ProcedureType;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisModelDefinition : IDeepCopyableFrom, IEnumerable<AnalysisStepDefinition>,IWritable,
                                                                ILegacyFormatReadable,IComparable
	{
        #region CurrentCultureLetters

        /// <summary>
        /// Returns the full IETF tag of the UI culture, such as "en-US", so a text dictionary entry
        /// is found only when its key equals that whole tag; otherwise the getters fall back to the
        /// "en" key.
        /// </summary>
        private string CurrentCultureLetters
	    {
	        get
	        {
                // Licensed apps should display the correct language
                // issue 59468: Changed to return CurrentUICulture
                return CultureInfo.CurrentUICulture.IetfLanguageTag;
	        }
	    }

	    #endregion

        #region Fields

        //This only applies to user-defined models
        private bool _isUserDefined = false;
        /// <summary>
        /// Identity read from the definition file; TypeId reports it unless an override id has been
        /// set.
        /// </summary>
        private Guid _typeId;
	    private string _typeName;
 		
        
        // By default keys are 2 character culture-specific identifiers, e.g. "en" "fr" "de"
        private Dictionary<string, string> _name = new Dictionary<string, string>();
        private Dictionary<string, string> _description = new Dictionary<string, string>();
        /// <summary>
        /// Text dictionaries keyed by language; entries come from the definition's Text elements,
        /// the English resource and any localized file, with later loads overwriting earlier keys.
        /// </summary>
        private Dictionary<string, string> _displayEquation = new Dictionary<string, string>();

        /// <summary>
        /// Filter values compared in IsApplicableTo; Undefined means "matches anything" for the
        /// positive filters and "excludes nothing" for the exclude filters.
        /// </summary>
        private int _instrumentRange;
        private int _instrumentRangeExclude;
        private int _instrumentType;
        private int _instrumentTypeExclude;
        private int _procedureType;
        /// <summary>
        /// Starts as Undefined so a definition with no RampType element applies to every ramp type.
        /// </summary>
        private int _rampType = (int)CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GenericRampType.Undefined;
        /// <summary>
        /// Readonly list that is cleared and refilled in place by CopyFrom and FastReadContent.
        /// </summary>
        private readonly List<AnalysisStepDefinition> _stepDefinitions = new List<AnalysisStepDefinition>();
 		private bool _visible = true;
		/// <summary>
		/// Empty means no override; any other value replaces _typeId as the reported TypeId and
		/// marks the model as a library definition.
		/// </summary>
		private Guid _overriddenTypeId = Guid.Empty;
		#endregion

		#region Constructor
        public AnalysisModelDefinition()
		{
		}

		/// <summary>
		/// Builds the instance straight from a binary stream; if the stream header is not valid,
		/// the fields keep their defaults.
		/// </summary>
		public AnalysisModelDefinition(BinaryReader reader,IFastSerializationLog log,object o)
		{
			Read(reader,log,o);
		}
		#endregion
		#region Loading Methods
		/// <summary>
		/// Returns the inheritsFrom value from the last StepDefinition element, or null when there
		/// is none. English and localized text are loaded only after an AnalysisModelDefinition
		/// element was found, so they overwrite any text of the same language taken from the
		/// definition itself.
		/// </summary>
		public string LoadFromResources(Stream resources,string modelFileName, Assembly executingAssembly, bool isUserDefined=false )
		{
		    string inheritsFrom;
			_isUserDefined = isUserDefined;
			var regionDocument = new XmlDocument();
			// Clearing the resolver stops the parser from fetching external DTDs or entities
			// referenced by the resource.
			regionDocument.XmlResolver = null;
			regionDocument.Load(resources);

			//TriFile files may contain multiple languages for translation, therefore
			//we look for the language (initially using English) in the language dictionary resource.
			if (Load(regionDocument, out inheritsFrom))
            {
                // The English text comes from a manifest resource in the given assembly, while
                // localized text comes from a file on disk under the AnalysisModels language
                // folder.
                LoadEnglishText(modelFileName, executingAssembly);

                // issue 59486
                LoadLocalizedText(modelFileName);
            }

			return inheritsFrom;
		}

        /// <summary>
        /// A filter passes when it is Undefined or equals the argument; exclusions are checked only
        /// after a positive match. Example: with _instrumentRange StandardAndLegacy and
        /// instrumentRange Standard the range matches, but if _instrumentRangeExclude were also
        /// Standard it would then fail. All four filters must pass.
        /// </summary>
        public bool IsApplicableTo(int instrumentRange, int instrumentType, int procedureType, int rampType)
		{
            //Range and procedure are excluded in cases where the range/procedure is not known at the time.
            //such as the multiple file export where a range is combined (standard/dma)

            bool applicableRange =  (_instrumentRange == (int)InstrumentRange.Undefined) ||
                            (_instrumentRange == instrumentRange) ||
                            (_instrumentRange == (int)InstrumentRange.StandardAndLegacy
                                        && instrumentRange == (int)InstrumentRange.Standard);

            // Unlike the range test, instrument type has no combined value; it matches only on
            // Undefined or an exact match.
            bool applicableInstrument =    (_instrumentType == (int)InstrumentType.Undefined)
                                        || (_instrumentType == instrumentType);

            //If the instrument type is applicable but the current instrument meets the exclusion properties.
            if (applicableInstrument)
            {
                if ((_instrumentTypeExclude != (int)InstrumentType.Undefined) && (_instrumentTypeExclude == instrumentType))
                {
                    applicableInstrument = false;
                }
            }

            if (applicableRange)
            {
                if ((_instrumentRangeExclude != (int)InstrumentRange.Undefined) && (_instrumentRangeExclude == instrumentRange))
                {
                    applicableRange = false;
                }
            }

            // Procedure and ramp type have no exclude fields, so they pass only on Undefined or an
            // exact match.
            bool applicableProcedure = (_procedureType == (int)ProcedureType.Undefined)
	                                       || (_procedureType == procedureType);

            bool applicableRampType = (_rampType == (int)GenericRampType.Undefined) ||
                                     (_rampType == rampType);

			return applicableRange && applicableInstrument && applicableProcedure && applicableRampType;
		}

		#region Load from file
        /// <summary>
        /// Returns true only when the root is "Document" and holds an AnalysisModelDefinition
        /// child; if several are present, each is loaded into the same instance and inheritsFrom
        /// comes from the last. Other root children are ignored.
        /// </summary>
        private bool Load(XmlDocument doc, out string inheritsFrom)
        {
            bool loaded = false;
	        inheritsFrom = null;

			//Check that we have an xml region document
			if (doc != null && doc.DocumentElement != null
				&& doc.DocumentElement.Name == "Document")
            {
                //Check for those field we are interested in at the document root level
                if (doc.DocumentElement.HasChildNodes)
                {
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node.Name == "Variables")
                        {
                            // Variables are not loaded from model definition files.
                        }

                        else if (node.Name == "Scalars")
                        {
                            if (node.HasChildNodes)
                            {
                                LoadScalars(node);
                            }
                        }

                        else if (node.Name == "AnalysisModelDefinition")
                        {
							// Definition elements are read in document order, so a Scalars element
							// before or after this one is registered either way.
							inheritsFrom = LoadDefinition(node);
                            loaded = true;
                        }
                        

                    }

                    
                }
            }
            
            return loaded;
        }
		#endregion
		
		/// <summary>
        /// Load a user model definition, its text, scalars and variables
        /// </summary>
        /// <param name="model">The XmlNode containing the user model</param>
        public void LoadUserModel(XmlNode model)
        {
            //Check for those field we are interested in at the document root level
            if(model != null && model.Name == "UserModel" && model.HasChildNodes)
            {
                // Unlike Load, this path registers variables and takes DefinitionText as English;
                // the inheritsFrom value returned by LoadDefinition is discarded. IsUserDefined
                // should be set before the call, because LoadVariables checks it when deciding
                // whether to replace existing variables.
                foreach (XmlNode node in model.ChildNodes.Cast<XmlNode>())
                {
                    if (node.Name == "Definition")
                    {
                        LoadDefinition(node);
                    }

                    else if(node.Name == "DefinitionText")
                    {
                        LoadModelDefinitionText(node, "en");
                    }

                    else if (node.Name == "Scalars")
                    {
                        LoadScalars(node);
                    }

                    else if (node.Name == "Variables")
                    {
                        LoadVariables(node);
                    }

                }
            }
        }


	    private void LoadEnglishText(string modelFileName, Assembly executingAssembly)
	    {
	        // Load non-localized English resources for this variable
	        var englishResourceFileName = LanguageDictionary.GetNeutralLanguageFileName(modelFileName);
	        // A missing resource only writes a trace line, leaving whatever English text the
	        // definition's Text elements supplied.
	        var englishResourceStream = executingAssembly.GetManifestResourceStream(englishResourceFileName);
	        if (englishResourceStream != null)
	        {
	            LoadModelDefinitionText(englishResourceStream, "en");
	        }
	        else
	        {
	            Trace.WriteLine("Model definition " + modelFileName + " english text " + englishResourceFileName + " not found");
	        }
	    }

	    private void LoadLocalizedText(string modelFileName)
	    {
	        string language = CultureInfo.CurrentUICulture.IetfLanguageTag;

	        // It is not an error
	        // to not have localized strings.

	        // Determine if localized strings are available
	        string modelFileNameNoPrefix = Path.GetFileNameWithoutExtension(modelFileName);
	        if (!string.IsNullOrEmpty(modelFileNameNoPrefix))
	        {
	            int dotPos = modelFileNameNoPrefix.LastIndexOf('.');
	            // Only the part of the file name after its last dot is used to build the language
	            // file name; for example "Resources.MyModel.xml" becomes "Resources.MyModel" and
	            // then "MyModel".
	            string languageFileName = LanguageDictionary.GetLanguageFileName(dotPos >= 0 ? modelFileNameNoPrefix.Substring(dotPos + 1) : modelFileNameNoPrefix, language);
	            string languageFileFolder = LanguageDictionary.GetLanguageFilePath("AnalysisModels", string.Empty);
	            string languageFilePathName = Path.Combine(languageFileFolder, languageFileName);

	            // Check if the file exists
	            if (File.Exists(languageFilePathName))
	            {
	                // Resources exist, so load them
	                LoadModelDefinitionFromFile(language, languageFilePathName);
	                Trace.WriteLine("Localized text for " + language + " loaded from " + languageFilePathName);
	            }
	        }
	    }

	    /// <summary>
	    /// Unlike the Stream overload, this has no exception handler, so a missing file or
	    /// unreadable XML propagates to the caller.
	    /// </summary>
	    public void LoadModelDefinitionFromFile(string language, string fileName)
	    {
	        using (var reader = new StreamReader(fileName))
	        {
	            using (var xmlReader = new XmlTextReader(reader))
	            {
	                xmlReader.XmlResolver = null;
	                LoadModelDefinitionText(xmlReader, language);
	            }
	        }
	    }

        /// <summary>
        /// Any failure while deserializing is traced and swallowed, leaving the existing text for
        /// that language unchanged.
        /// </summary>
        private void LoadModelDefinitionText(Stream stream, string language)
        {
            try
            {
                using (XmlTextReader xmlReader = new XmlTextReader(stream))
                {
                    xmlReader.XmlResolver = null;
                    LoadModelDefinitionText(xmlReader, language);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Failed to load the variable text for language " + language + " - " + e);
            }
        }

        private void LoadModelDefinitionText(XmlTextReader xmlReader, string language)
        {
            // Uses the XML serializer; if the content cannot be deserialized the serializer
            // throws, and a null result is reported as a warning by the overload it passes to.
            var ser = new XmlSerializer(typeof(AnalysisModelDefinitionText));
            var modelDefinitionText = ser.Deserialize(xmlReader) as AnalysisModelDefinitionText;

            LoadModelDefinitionText(modelDefinitionText, language);
        }

        /// <summary>
        /// Reads Name, Description and DisplayEquation children of the node through the indexer, so
        /// existing entries for the language are replaced rather than duplicated.
        /// </summary>
        private void LoadModelDefinitionText(IXPathNavigable node, String language)
        {
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null && navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Name")
                        {
                            _name[language] = navigator.Value;
                        }
                        else if (navigator.Name == "Description")
                        {
                            _description[language] = navigator.Value;
                        }
                        else if (navigator.Name == "DisplayEquation")
                        {
                            _displayEquation[language] = navigator.Value;
                        }
                    } while (navigator.MoveToNext());

                    // Returns the navigator to the node it started on.
                    navigator.MoveToParent();
                }
            }
            
        }

        public void LoadModelDefinitionText(AnalysisModelDefinitionText amDefinition, string language)
        {
            if (amDefinition != null)
            {
                _name[language] = amDefinition.Name;
                _description[language] = amDefinition.Description;
                // Name and Description are stored as given, even when null, while a missing
                // display equation becomes an empty string.
                _displayEquation[language] = amDefinition.DisplayEquation ?? string.Empty;
            }
            else
            {
                Trace.WriteLine("Warning: The analysis model text stream for language " + language +
                                " did not contain a AnalysisModelDefinitionText");
            }
        }


        /// <summary>
        /// For user-defined models each variable is removed before being added, so a reloaded user
        /// variable replaces the registered one; library models only add.
        /// </summary>
        private void LoadVariables(IXPathNavigable node)
        {
            var variables = new VariableCollection();
            variables.Load(node);

            foreach (Variable variable in variables)
            {
                if (IsUserDefined)
                {
                    VariablesManager.Instance.RemoveVariable(variable);
                }

                VariablesManager.Instance.AddVariable(variable);
            }
        }

        /// <summary>
        /// The first scalar registered under an id is kept, so a later model defining the same id
        /// does not replace it. Scalar elements without children are skipped.
        /// </summary>
        private void LoadScalars(IXPathNavigable node)
        {
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null && navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Scalar")
                        {
                            //Work around for ignored parent types
                            if (navigator.HasChildren)
                            {
                                ScalarDefinition scalarDef = new ScalarDefinition();
                                scalarDef.Load(navigator);
                                if (!ScalarManager2.Instance.Contains(scalarDef.Id))
                                {
                                    ScalarManager2.Instance.Add(scalarDef);
                                }
                            }
                        }

                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }

		/// <summary>
		/// Children are processed in document order. RampType is parsed with the current
		/// _procedureType, so it sees the parsed procedure only when the ProcedureType element
		/// comes before it. Each StepDefinition element appends a step, and only the last one's
		/// inheritsFrom value is returned.
		/// </summary>
		private string LoadDefinition(IXPathNavigable node)
        {
			string inheritsFrom=null;
            
			XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null && navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "ID")
                        {
                            _typeId = AnalysisXMLHelper.LoadId(navigator);
						}
						else if (navigator.Name == "Type")
						{
							_typeName = AnalysisXMLHelper.LoadTypeName(navigator);
                        }
                        else if (navigator.Name == "Text")
                        {
                            LoadText(navigator);
                        }
                        else if (navigator.Name == "InstrumentRange")
                        {
                            _instrumentRange = AnalysisXMLHelper.LoadInstrumentRange(navigator);
                        }
                        else if (navigator.Name == "InstrumentType")
                        {
                            _instrumentType = AnalysisXMLHelper.LoadInstrumentType(navigator);
                        }
                        else if (navigator.Name == "InstrumentTypeExclude")
                        {
                            _instrumentTypeExclude = AnalysisXMLHelper.LoadInstrumentType(navigator);
                        }
                        else if (navigator.Name == "ProcedureType")
                        {
                            _procedureType = AnalysisXMLHelper.LoadProcedureType(navigator);
                        }
                        else if (navigator.Name == "RampType")
                        {
                            _rampType = AnalysisXMLHelper.LoadRampType(navigator, _procedureType);
                        }
                        else if (navigator.Name == "StepDefinition")
                        {
							inheritsFrom = LoadStepDefinition(navigator);
                        }
                        else if (navigator.Name == "Visible")
						{
							LoadVisible(navigator.Value);
						}
                        else if (navigator.Name == "InstrumentRangeExclude")
                        {
                            _instrumentRangeExclude = AnalysisXMLHelper.LoadInstrumentRange(navigator);
                        }

                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }

			return inheritsFrom;
        }

        /// <summary>
        /// Text without a Lang attribute is stored under the empty-string key. Entries are added
        /// with Add, so a second Text element with the same language throws ArgumentException.
        /// </summary>
        private void LoadText(XPathNavigator navigator)
        {
            string language = string.Empty;

            //Extract the language attribute
            if (navigator.HasAttributes)
            {
                navigator.MoveToFirstAttribute();

                do
                {
                    if (navigator.Name == "Lang")
                    {
                        language = navigator.Value;
                    }
                } while (navigator.MoveToNextAttribute());

                // Moves back from the attribute to the Text element before reading its children.
                navigator.MoveToParent();
            }


            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Name")
                        {
                            _name.Add(language, navigator.Value);
                        }
                        else if (navigator.Name == "Description")
                        {
                            _description.Add(language, navigator.Value);
                        }
                        else if (navigator.Name == "DisplayEquation")
                        {
                            _displayEquation.Add(language, navigator.Value);
                        }

                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
            
        }


        /// <summary>
        /// Steps keep the order of their elements, and that order is the step index used by
        /// RequiredInputCount(step) and GetDefinition.
        /// </summary>
        private string LoadStepDefinition(XPathNavigator navigator)
		{
			var definition = new AnalysisStepDefinition();
			string inheritsFrom = definition.Load(navigator);
            _stepDefinitions.Add(definition);

			return inheritsFrom;
        }

		/// <summary>
		/// bool.TryParse accepts "true"/"false" in any case. On failure it leaves _visible false;
		/// the value "debug" then shows the model only to users at SuperUser level or below, and
		/// any other value throws InvalidDataException.
		/// </summary>
		private void LoadVisible(string value)
		{
			var isValid = bool.TryParse(value, out _visible);
			if (isValid == false)
			{
				if (value == "debug")
					_visible = App.UserLevel <= CalroVex.Utils.UserLevels.SuperUser;
				else
				{
					throw new InvalidDataException(
						string.Format(Resources.AnalysisModelDefinition_LoadVisible_Bad_Visible_in_analysis_model_definition));
				}
			}
		}
		#endregion

        #region Properties

        /// <summary>
        /// Definition could be a proxy for a definition defined elsewhere, for example a user model can be
        /// defined as an override for a library model, if this is the case the users TypeId will override the
        /// id property of our model, and this property will return that id.
        /// </summary>
        public Guid TypeId
        {
            // Example: with _typeId A and no override, TypeId returns A; after TypeId is set to B
            // it returns B while OriginalTypeId still returns A. Setting it back to Guid.Empty
            // restores A.
            get { return _overriddenTypeId == Guid.Empty ? _typeId : _overriddenTypeId; }
            set { _overriddenTypeId = value; }
        }

        public bool IsLibraryDefinition
        {
            // True only while an override id is set through TypeId.
            get { return _overriddenTypeId != Guid.Empty; }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { _isUserDefined = value; }
        }

        /// <summary>
        /// The setter changes the id only for user-defined models; for other models the assignment
        /// is silently ignored.
        /// </summary>
        public Guid OriginalTypeId
        {
            get { return _typeId; }
            set
            {
                if (_isUserDefined)
                {
                    _typeId = value;
                }
            }
        }

		public string TypeName
		{
			get { return _typeName; }
		}

        public string Name
        {
            // Lookup order is the full UI culture tag, then "en", then the resource default.
            get { return _name.ContainsKey(CurrentCultureLetters) 
                ? _name[CurrentCultureLetters] 
                : (_name.ContainsKey("en")
                    ? _name["en"] 
                    : Resources.AnalysisModelDefaultName); }
            // Writes only to a key that already exists; if neither the culture key nor "en" is
            // present, the value is discarded.
            set
            {
                if (_name.ContainsKey(CurrentCultureLetters))
                {
                    _name[CurrentCultureLetters] = value;
                }
                else if (_name.ContainsKey("en"))
                {
                    _name["en"] = value;
                }
            }

        }

        public string Description
        {
            get { return _description.ContainsKey(CurrentCultureLetters)
                ? _description[CurrentCultureLetters]
                : (_description.ContainsKey("en")
                     ? _description["en"]
                     : Resources.AnalysisModelDefaultDescription); }
            // Always writes under the current culture tag, adding the key if needed, so it can
            // create a new language entry where the Name setter cannot.
            set { _description[CurrentCultureLetters] = value; }
        }

        public string DisplayEquation
        {
			get
			{
				return _displayEquation.ContainsKey(CurrentCultureLetters)
						   ? _displayEquation[CurrentCultureLetters]
						   : (_displayEquation.ContainsKey("en")
								  ? _displayEquation["en"]
								  : Resources.AnalysisModelDefaultDisplayEquation);
			}
        }

        public int ApplicableInstrumentRange
        {
            get { return _instrumentRange; }
        }

        public int ApplicableInstrumentType
        {
            get { return _instrumentType; }
        }

        public int InvalidInstrumentType
        {
            get { return _instrumentTypeExclude; }
        }

        public int ApplicableProcedureType
        {
            get { return _procedureType; }
        }

        public int ApplicableRampType
        {
            get { return _rampType; }
        }

		public bool Visible
		{
			get { return _visible; }
		}

        /// <summary>
        /// Sums the inputs of all steps; an empty step list gives zero.
        /// </summary>
        public int RequiredInputCount()
        {
            return _stepDefinitions.Sum(t => t.RequiredInputCount);
        }

        /// <summary>
        /// The step index is not checked here, so a bad index raises the list's
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int RequiredInputCount(int step)
        {
            return _stepDefinitions[step].RequiredInputCount;
        }

        /// <summary>
        /// Concatenates every step's input types in step order, so the position in the result
        /// follows step order.
        /// </summary>
        public List<AnalysisInputDataType> RequiredInputTypes()
        {
            var allTypes = new List<AnalysisInputDataType>();
            foreach (var stepDef in _stepDefinitions)
            {
                allTypes.AddRange(stepDef.RequiredInputTypes);
            }
            return allTypes;
        }

        public List<AnalysisInputDataType> RequiredInputTypes(int step)
        {
			// Returns the step's own list, not a copy.
			return _stepDefinitions[step].RequiredInputTypes;
        }

        public List<AnalysisVariables> RequiredInputVariables(int step)
        {
            return _stepDefinitions[step].RequiredInputVariables;
        }

        public List<AnalysisVariables> RequiredInputVariables()
        {
            var requiredOutputVariables = new List<AnalysisVariables>();
            foreach (var stepDef in _stepDefinitions)
            {
                requiredOutputVariables.AddRange(stepDef.RequiredInputVariables);
            }
            return requiredOutputVariables;
        }

        public List<AnalysisInputDefinition> RequiredInputs()
        {
            var requiredOutputdefinitions = new List<AnalysisInputDefinition>();
            foreach (var stepDef in _stepDefinitions)
            {
                requiredOutputdefinitions.AddRange(stepDef.RequiredInputDefinitions);
            }
            return requiredOutputdefinitions;
        }

        /// <summary>
        /// Returns clones, so changes to the returned steps do not affect this model; GetDefinition
        /// and the enumerator hand out the live instances instead.
        /// </summary>
        public List<AnalysisStepDefinition> StepDefinitions
        {
            get
            {
                var steps = new List<AnalysisStepDefinition>();
                foreach (var analysisStepDefinition in _stepDefinitions)
                {
                    steps.Add((AnalysisStepDefinition)analysisStepDefinition.Clone());
                }
                return steps;
            }
        }

        public int StepCount
        {
            get { return _stepDefinitions.Count; }
        }

        /// <summary>
        /// Validates the index against 0..StepCount-1 before indexing; with no steps the upper
        /// bound is -1, so every index fails.
        /// </summary>
        public AnalysisStepDefinition GetDefinition(int index)
        {
            CheckParameter.ForOutOfRange(index,0,StepCount-1);
            return _stepDefinitions[index];
        }

        #endregion

        /// <summary>
        /// Copies every field, giving the dictionaries new instances and the steps new
        /// AnalysisStepDefinition copies so the two models share no mutable collections. An
        /// argument of any other type leaves this instance unchanged.
        /// </summary>
        public void CopyFrom(object o)
        {
            var analysisModelDefinition = o as AnalysisModelDefinition;
            if (analysisModelDefinition != null)
            {
                _typeId = analysisModelDefinition._typeId;
                _typeName = analysisModelDefinition._typeName;
                _isUserDefined = analysisModelDefinition._isUserDefined;
                _name = new Dictionary<string, string>(analysisModelDefinition._name);
                _description = new Dictionary<string, string>(analysisModelDefinition._description);
                _displayEquation = new Dictionary<string, string>(analysisModelDefinition._displayEquation);
                _instrumentRange = analysisModelDefinition._instrumentRange;
                _instrumentRangeExclude = analysisModelDefinition._instrumentRangeExclude;
                _instrumentType = analysisModelDefinition._instrumentType;
                _instrumentTypeExclude = analysisModelDefinition._instrumentTypeExclude;
                _procedureType = analysisModelDefinition._procedureType;
                _rampType = analysisModelDefinition._rampType;
				_visible = analysisModelDefinition._visible;
				_overriddenTypeId = analysisModelDefinition._overriddenTypeId;
           
                _stepDefinitions.Clear();
                foreach (var d in analysisModelDefinition._stepDefinitions)
                {
                    _stepDefinitions.Add(new AnalysisStepDefinition(d));
                }
            }
        }

        #region IEnumerable<AnalysisStepDefinition> and IEnumerable Members

        /// <summary>
        /// Enumerates the live step instances in step order.
        /// </summary>
        public IEnumerator<AnalysisStepDefinition> GetEnumerator()
        {
            return _stepDefinitions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _stepDefinitions.GetEnumerator();
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Takes the next entity id (or the one supplied) and lets the helper write the header with
        /// ObjectTypeId and Version around FastWriteContent.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Kw elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer,
                entityId,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);
           
            return entityId;   
        }

        /// <summary>
        /// PreRead checks the header against ObjectTypeId and Version and yields the stored
        /// version; content is read only when the header is valid, and the result tells the caller
        /// whether it was.
        /// </summary>
        public bool Read(BinaryReader reader,IFastSerializationLog log,object o)
		{	
			var fastHelper = new FastSerializationReadHelper2(ObjectTypeId,
				Version,
				reader,
				log,
				this);
			byte thisVersion;
			int length;
			var isValid = fastHelper.PreRead(out thisVersion,out length);
			if (isValid)
			{
				FastReadContent(reader,log,thisVersion,o);
				fastHelper.PostRead();
			}
			return isValid;
		}

		#endregion

        #region FastWriteContent
        /// <summary>
        /// Field order here must match FastReadContent for the legacy format: id, type-name flag
        /// and name, the three text dictionaries, range, type, procedure, steps, then the later
        /// fields in the order they were versioned.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
			// Fastserialization write
			writer.WriteField(entityId, Fields.AnalysisModelDefinitionTypeId, _typeId);

			// Legacy format only
			writer.WriteLegacyFormatOnly(_typeName != null);
			// The boolean written above lets the reader know whether a type name follows.
			if (_typeName != null)
			{
				writer.WriteField(entityId, Fields.TypeName, _typeName);
			}

			int i = _name.Count;
			writer.WriteLegacyFormatOnly(i);
            // Each text entry becomes a child entity holding key and value, linked to this entity;
            // the legacy count written first tells the reader how many pairs follow.
            foreach (var kvp in _name)
            {
                var nameEntityId = writer.GetNextEntityId();
                writer.WriteField(nameEntityId, Fields.StringKey, kvp.Key);
                writer.WriteField(nameEntityId, Fields.StringValue, kvp.Value);

                writer.WriteField(entityId, Fields.LanguageAndNameKeyValuePair, nameEntityId);
            }
			i = _description.Count;
			writer.WriteLegacyFormatOnly(i);
            foreach (var kvp in _description)
            {
                var descriptionEntityId = writer.GetNextEntityId();
                writer.WriteField(descriptionEntityId, Fields.StringKey, kvp.Key);
                writer.WriteField(descriptionEntityId, Fields.StringValue, kvp.Value);

                writer.WriteField(entityId, Fields.LanguageAndDescriptionKeyValuePair, descriptionEntityId);
            }
			i = _displayEquation.Count;
			writer.WriteLegacyFormatOnly(i);
            foreach (var kvp in _displayEquation)
            {
                var displayEquationEntityId = writer.GetNextEntityId();
                writer.WriteField(displayEquationEntityId, Fields.StringKey, kvp.Key);
                writer.WriteField(displayEquationEntityId, Fields.StringValue, kvp.Value);

                writer.WriteField(entityId, Fields.LanguageAndDisplayEquationKeyValuePair, displayEquationEntityId);
            }

            writer.WriteEnumField(entityId, Fields.InstrumentRange, typeof(InstrumentRange), typeof(LegacyInstrumentRange), _instrumentRange);
            writer.WriteEnumField(entityId, Fields.InstrumentType, typeof(InstrumentType), typeof(LegacyInstrumentType), _instrumentType);
            writer.WriteEnumField(entityId, Fields.ProcedureType, typeof(ProcedureType), typeof(LegacyProcedureType), _procedureType);

            i = _stepDefinitions.Count;
            var definitions = _stepDefinitions;
            writer.WriteLegacyFormatOnly(i);
			for (int ii = 0; ii < i; ii++)
			{
				// Each step writes itself as its own entity; its position is recorded only for
				// non-legacy formats, where link order alone does not fix the step order.
				var stepEntityId = definitions[ii].Write(writer,context);
				writer.WriteField(stepEntityId.Value,
							  Fields.PositionInParent,
							  ii,TargetFormatFlags.NonLegacyOnly);

				writer.WriteField(entityId, 
					              Fields.AnalysisStepDefinition,
					              stepEntityId);
			}
			// These trailing fields match the version checks in FastReadContent, from ramp type
			// through range exclude.
			writer.WriteField(entityId, Fields.RampTypeInt32, _rampType);
            writer.WriteField(entityId, Fields.Visible, _visible);
			writer.WriteField(entityId, Fields.AnalysisModelDefinitionOverriddenTypeId, _overriddenTypeId);
		    writer.WriteField(entityId, Fields.IsUserDefined, _isUserDefined);
			writer.WriteEnumField(entityId, Fields.InstrumentTypeExclude, typeof(InstrumentType), typeof(LegacyInstrumentType), _instrumentTypeExclude);
			writer.WriteEnumField(entityId, Fields.InstrumentRangeExclude, typeof(InstrumentRange), typeof(LegacyInstrumentRange), _instrumentRangeExclude);

        }

        #endregion

        #region FastReadContent
        /// <summary>
        /// Fields present from version 1 are always read; later fields are read only when the
        /// stored version is high enough. Example: a version 3 stream reads ramp type and
        /// visibility, leaves the override as Guid.Empty, and keeps the current values of
        /// _isUserDefined and both exclude fields, since those are not reset before their checks.
        /// </summary>
        private void FastReadContent(BinaryReader reader,IFastSerializationLog log, byte thisVersion,object o)
        {
            // A Guid is read as its 16 raw bytes, matching how the writer stores it.
            _typeId = new Guid(reader.ReadBytes(16));
            
			_typeName = null;
			var isXmlString = reader.ReadBoolean();
			if (isXmlString)
			{
				_typeName = reader.ReadString();
			}

            //StringKeyValuePairs
            _name.Clear();
            // Keys are added with Add, so a stream holding the same language twice in one
            // dictionary throws ArgumentException.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();
                _name.Add(key,value);
            }
            _description.Clear();
            count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();
                _description.Add(key, value);
            }
            _displayEquation.Clear();
            count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();
                _displayEquation.Add(key, value);
            }

            _instrumentRange = reader.ReadInt32();
            _instrumentType = reader.ReadInt32();
            _procedureType = reader.ReadInt32();
            
            //Steps
            _stepDefinitions.Clear();
            count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                // Each step reads its own header and content from the shared reader, so steps must
                // be read in the order they were written.
                var step = new AnalysisStepDefinition(reader,log,o);
                _stepDefinitions.Add(step);
            }

            // Added later
            if (thisVersion > 1)
            {
                _rampType = reader.ReadInt32();
            }

            //Added V3
            _visible = true;
            if (thisVersion > 2)
            {
                _visible = reader.ReadBoolean();
            }

            //Added V4
            _overriddenTypeId = Guid.Empty;
            if (thisVersion > 3)
            {
                // Guid that overrides the built-in model _type Id
                _overriddenTypeId = new Guid(reader.ReadBytes(16));
            }

            if (thisVersion > 4)
            {
                _isUserDefined = reader.ReadBoolean();
            }

            if (thisVersion > 5)
            {
                _instrumentTypeExclude = reader.ReadInt32();
            }

            if (thisVersion > 6)
            {
                _instrumentRangeExclude = reader.ReadInt32();
            }
        }

        #endregion

        /// <summary>
        /// Version is the highest content version this class writes and reads; each field gated by
        /// a version check in FastReadContent depends on it.
        /// </summary>
        private Byte Version { get { return 7; } }
        /// <summary>
        /// Type tag written into the header and checked by PreRead, so reading and writing must use
        /// the same value.
        /// </summary>
        private Int16 ObjectTypeId { get { return 0x2F05; } }

        public int CompareTo(object obj)
        {
            var other = obj as AnalysisModelDefinition;
            // Orders models by their localized Name with ordinal comparison; any non-model
            // argument, including null, sorts before this one.
            return other != null ? string.CompareOrdinal(Name, other.Name) : 1;
        }

        public override string ToString()
        {
            // Returns the type name from the definition, which is null when no Type element or
            // serialized type name was present.
            return TypeName;
        }
	}
}
