/*
 * Describes one graph layout: a type id and name, instrument range, instrument type and procedure
 * type filters, localized display names and a list of axes. It is filled from XML, where Load
 * accepts a root element named Document and LoadDefinition hands each Axis element to a new
 * GraphLayoutAxisDefinition. It can also be filled from the binary fast-serialization stream,
 * where FastReadContent reads fields in the order FastWriteContent writes them and each axis reads
 * itself. Localized names come from separate text XML deserialized into GraphLayoutDefinitionText
 * and are stored per language tag; Name picks the current UI culture, then English, then a
 * resource default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;
using System.Diagnostics;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// This class describes what axis to use in the graph. The variables on the graph can be fetched based
    /// on types of data.
    /// </summary>
    public class GraphLayoutDefinition
        : IDeepCopyableFrom, IComparable, IEnumerable<GraphLayoutAxisDefinition>, IWritable, ILegacyFormatReadable
    {
        private Guid _typeId;
        private string? _typeName;
        /// <summary>
        /// Keyed by language tag, such as "en" or the CurrentUICulture.IetfLanguageTag value; the
        /// XML text loaders assign with the indexer, so a later load for the same tag replaces the
        /// earlier name.
        /// </summary>
        private Dictionary<string, string?> _name = new Dictionary<string, string?>();
        /// <summary>
        /// A zero in any of these three filters means the layout applies to every value, as
        /// IsApplicableTo checks.
        /// </summary>
        private int _instrumentRange;
        private int _instrumentType;
        private int _procedureType;
        /// <summary>
        /// A full tag such as "en-US", which Name must find as an exact key.
        /// </summary>
        protected string CurrentCultureLetters => CultureInfo.CurrentUICulture.IetfLanguageTag;
        private readonly List<GraphLayoutAxisDefinition> _axes = new List<GraphLayoutAxisDefinition>();

        public GraphLayoutDefinition()
        {
        }

        public GraphLayoutDefinition(BinaryReader reader, IFastSerializationLog log, object? o)
        {
            Read(reader, log, o);
        }

        /// <summary>
        /// Load from a single file.
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadFromFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            // Unlike LoadFromResources, this path loads no English or localized text, so unless
            // _name was filled elsewhere Name returns the resource default.
            Load(doc);
        }

        /// <summary>
        /// Load from a resource (i.e. installed with the executable).
        /// <param name="resources">The input stream</param>
        /// <param name="fileName">The file name and extension</param>
        /// </summary>
        public void LoadFromResources(Stream resources, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(resources);
            // Text is loaded only when the document held at least one GraphLayoutDefinition
            // element; English goes first so a localized file for the same tag, loaded next,
            // replaces it.
            if (Load(doc))
            {
                LoadEnglishText(fileName);
                LoadLocalizedText(fileName);
            }
        }

        /// <summary>
        /// Load the localised text for the current UI culture from the SharedLanguageFiles _Language subdirectory
        /// </summary>
        /// <param name="modelFileName"></param>
        private void LoadLocalizedText(string modelFileName)
        {
            var language = CultureInfo.CurrentUICulture.IetfLanguageTag;
            var analysisModelName = Path.GetFileNameWithoutExtension(modelFileName);
            if (!string.IsNullOrEmpty(analysisModelName))
            {
                // The base name is the part after the last dot of the name without extension, e.g.
                // "App.Layouts.Pressure.xml" gives "App.Layouts.Pressure" and then "Pressure"; a
                // name without dots is used whole.
                var index = analysisModelName.LastIndexOf('.');
                var localisedFileName = LanguageDictionary.GetLanguageFileName(index >= 0 ? analysisModelName.Substring(index + 1) : analysisModelName, language);
                var localizedGraphLayoutDefinitionFile = Path.Combine(LanguageDictionary.GetLanguageFilePath("GraphLayouts", string.Empty), localisedFileName);
                // A missing localized file is not an error: the English or default name stays in
                // effect.
                if (File.Exists(localizedGraphLayoutDefinitionFile))
                {
                    LoadGraphLayoutDefinitionText(localizedGraphLayoutDefinitionFile, language);
                    Trace.WriteLine("Localized text for " + language + " loaded from " + localizedGraphLayoutDefinitionFile);
                }
            }
        }

        private void LoadGraphLayoutDefinitionText(string fileName, string language)
        {
            // Open and parse failures are caught and traced, leaving _name as it was, so a broken
            // language file only costs that language's name.
            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                using (XmlTextReader xmlReader = new XmlTextReader(reader))
                {
                    LoadGraphLayoutDefinitionText(xmlReader, language);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to load the graph layout text for language " + language + " - " + ex);
            }
        }

        /// <summary>
        /// English is hardcoded into resx resources as we will always have the english trans. Fallback if we don't
        /// support the current UI language.
        /// </summary>
        private void LoadEnglishText(string graphLayoutFile)
        {
            var resourceFileName = LanguageDictionary.GetNeutralLanguageFileName(graphLayoutFile);
            // GetManifestResourceStream returns null when the assembly has no resource with that
            // name, and that case is only traced.
            var textStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceFileName);
            if (textStream != null)
            {
                LoadGraphLayoutDefinitionText(textStream, "en");
            }
            else
            {
                Trace.WriteLine("Graph layout definition " + graphLayoutFile + " english text " + resourceFileName + " not found");
            }
        }

        private void LoadGraphLayoutDefinitionText(Stream stream, string language)
        {
            try
            {
                // Disposing an XmlTextReader built on a stream also closes that stream, so the
                // resource stream is released here.
                using (XmlTextReader xmlReader = new XmlTextReader(stream))
                {
                    LoadGraphLayoutDefinitionText(xmlReader, language);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to load the graph layout text for language " + language + " - " + ex);
            }
        }

        /// <summary>
        /// Deserialise the XML from an xml reader
        /// </summary>
        private void LoadGraphLayoutDefinitionText(XmlTextReader xmlReader, string language)
        {
            // XmlSerializer expects the root to map to GraphLayoutDefinitionText; a document that
            // does not match throws InvalidOperationException, which both calling overloads catch.
            XmlSerializer cs = new XmlSerializer(typeof(GraphLayoutDefinitionText));
            GraphLayoutDefinitionText? entry = cs.Deserialize(xmlReader) as GraphLayoutDefinitionText;
            if (entry != null)
            {
                // The stored name may be null when the text XML had no Name element; Name then
                // returns null for that language.
                _name[language] = entry.Name;
            }
            else
            {
                Trace.WriteLine("Warning: The graph layout model text stream for language " + language + " did not contain a GraphLayoutDefinitionText");
            }
        }

        public bool IsApplicableTo(int instrumentRange, int instrumentType, int procedureType)
        {
            // Each stored filter of 0 matches anything; e.g. stored range 0, type 3, procedure 0
            // gives true for (5, 3, 7) and false for (5, 4, 7).
            bool range = _instrumentRange == 0 || _instrumentRange == instrumentRange;
            bool type = _instrumentType == 0 || _instrumentType == instrumentType;
            bool proc = _procedureType == 0 || _procedureType == procedureType;
            return range && type && proc;
        }

        private bool Load(XmlDocument doc)
        {
            bool retval = false;
            // Only a root named Document is accepted; otherwise nothing loads and false is
            // returned, which makes LoadFromResources skip the text files.
            if (doc.DocumentElement != null && doc.DocumentElement.Name == "Document")
            {
                if (doc.DocumentElement.HasChildNodes)
                {
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node.Name == "GraphLayoutDefinition")
                        {
                            // Every GraphLayoutDefinition child loads into this same object, so
                            // with several of them later scalar values overwrite earlier ones and
                            // their axes accumulate.
                            LoadDefinition(node);
                            retval = true;
                        }
                        else {
                            // Ignore other nodes
                        }
                    }
                }
            }

            return retval;
        }

        private void LoadDefinition(IXPathNavigable node)
        {
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator.HasChildren)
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
                        else if (navigator.Name == "InstrumentRange")
                        {
                            _instrumentRange = AnalysisXMLHelper.LoadInstrumentRange(navigator);
                        }
                        else if (navigator.Name == "InstrumentType")
                        {
                            _instrumentType = AnalysisXMLHelper.LoadInstrumentType(navigator);
                        }
                        else if (navigator.Name == "ProcedureType")
                        {
                            _procedureType = AnalysisXMLHelper.LoadProcedureType(navigator);
                        }
                        else if (navigator.Name == "Axis")
                        {
                            // Each Axis element becomes a new axis appended in document order; the
                            // axis loader returns the navigator to this element, so MoveToNext
                            // continues with its siblings.
                            LoadAxisDefinition(navigator);
                        }
                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }

        private void LoadText(XPathNavigator navigator)
        {
            string lang = string.Empty;
            if (navigator.HasAttributes)
            {
                navigator.MoveToFirstAttribute();
                do
                {
                    if (navigator.Name == "Lang")
                    {
                        lang = navigator.Value;
                    }
                } while (navigator.MoveToNextAttribute());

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
                            _name.Add(lang, navigator.Value);
                        }
                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }

        private void LoadAxisDefinition(XPathNavigator navigator)
        {
            GraphLayoutAxisDefinition ad = new GraphLayoutAxisDefinition();
            ad.Load(navigator);
            _axes.Add(ad);
        }

        public Guid TypeId => _typeId;

        public string? Name
        {
            get
            {
                string? n;
                // Lookup order is the exact current UI tag, then "en", then the resource default;
                // a found entry can still hold null.
                if (_name.ContainsKey(CurrentCultureLetters))
                {
                    n = _name[CurrentCultureLetters];
                }
                else if (_name.ContainsKey("en"))
                {
                    n = _name["en"];
                }
                else
                {
                    n = Properties.Resources.AnalysisModelDefaultName;
                }
                return n;
            }
        }

        public int ApplicableInstrumentRange => _instrumentRange;
        public int ApplicableInstrumentType => _instrumentType;
        public int ApplicableProcedureType => _procedureType;

        public List<GraphLayoutAxisDefinition> Axes => _axes;

        public void CopyFrom(object o)
        {
            // An argument that is not a GraphLayoutDefinition leaves this instance unchanged.
            GraphLayoutDefinition? def = o as GraphLayoutDefinition;

            if (def != null)
            {
                this._typeId = def._typeId;
                this._typeName = def._typeName;

                // The name dictionary is copied rather than shared, and each axis goes through its
                // copy constructor, so later edits to the copy do not reach the source.
                this._name = new Dictionary<string, string?>(def._name);
                this._instrumentRange = def._instrumentRange;
                this._instrumentType = def._instrumentType;
                this._procedureType = def._procedureType;

                this._axes.Clear();
                foreach (GraphLayoutAxisDefinition axisdef in def._axes)
                {
                    _axes.Add(new GraphLayoutAxisDefinition(axisdef));
                }
            }
        }

        public IEnumerator<GraphLayoutAxisDefinition> GetEnumerator()
        {
            // Enumerates the live axis list, so changing Axes during enumeration makes the List
            // enumerator throw.
            return _axes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _axes.GetEnumerator();
        }

        public int CompareTo(Object? obj)
        {
            GraphLayoutDefinition? other = obj as GraphLayoutDefinition;
            CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(other, null);
            // Ordering follows the localized Name with culture-sensitive string comparison, so the
            // sort order depends on the current culture.
            return this.Name!.CompareTo(other!.Name);
        }

        public EntityId? Write(IWriter writer, object? context, EntityId? entityIdToUse = default, Keyword? elementKeyword = null)
        {
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, id, ObjectTypeId, Version, FastWriteContent, context);
            return id;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object? o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool found = helper.PreRead(out var _ /*card*/, out var _ /*position*/);
            if (found)
            {
                FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return found;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object? context)
        {
            writer.WriteField(entityId, Fields.GraphLayoutDefinitionTypeId, _typeId, TargetFormatFlags.Both);
            // Legacy-only presence flag; FastReadContent reads it as a Boolean before deciding
            // whether a type-name string follows.
            writer.WriteLegacyFormatOnly(_typeName is not null);
            if (_typeName != null)
            {
                writer.WriteField(entityId, Fields.TypeName, _typeName, TargetFormatFlags.Both);
            }

            var definitionNameCount = _name.Count;
            // Legacy-only count that FastReadContent reads before the key and value strings.
            writer.WriteLegacyFormatOnly(definitionNameCount);
            foreach (KeyValuePair<string, string?> dict in _name)
            {
                // Each name becomes its own entity with key and value fields, linked from this
                // definition through a StringKeyValuePair field; the reader takes key then value
                // as two strings.
                EntityId dictId = writer.GetNextEntityId();
                writer.WriteField(dictId, Fields.StringKey, dict.Key, TargetFormatFlags.Both);
                writer.WriteField(dictId, Fields.StringValue, dict.Value, TargetFormatFlags.Both);
                writer.WriteField(entityId, Fields.StringKeyValuePair, dictId);
            }

            // The three filters are written as enum fields with their current and legacy enum
            // types for mapping; the reader takes them back as three Int32 values in the order
            // range, type, procedure.
            writer.WriteEnumField(
                entityId,
                Fields.InstrumentRange,
                typeof(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange),
                typeof(CalroVex.Common.LegacyTriFileFormat.InstrumentRange),
                this._instrumentRange,
                TargetFormatFlags.Both);

            writer.WriteEnumField(
                entityId,
                Fields.InstrumentType,
                typeof(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType),
                typeof(CalroVex.Common.LegacyTriFileFormat.InstrumentType),
                this._instrumentType,
                TargetFormatFlags.Both);
            writer.WriteEnumField(
                entityId,
                Fields.ProcedureType,
                typeof(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType),
                typeof(CalroVex.Common.LegacyTriFileFormat.ProcedureType),
                this._procedureType,
                TargetFormatFlags.Both);

            var legacyCount = _axes.Count;
            // Legacy-only axis count, which FastReadContent reads before building that many axes.
            writer.WriteLegacyFormatOnly(legacyCount);
            var axis = _axes;
            for (int i = 0; i < legacyCount; i++)
            {
                // Each axis writes its own record and returns the entity id that is linked to this
                // definition below.
                var dictId = axis[i].Write(writer, context);
                // The entity/attribute/value format records each axis's index so the axes can be read back in the
                // same order.
                writer.WriteField(dictId!.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.GraphLayoutAxisDefinition, dictId!);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog? log, object? o)
        {
            // The reader is positional, so fields must be consumed in exactly the order
            // FastWriteContent writes them; the type id is its 16 raw bytes.
            _typeId = new(reader.ReadBytes(16));
            // Reset first, so a false presence flag does not keep a type name from an earlier
            // load.
            _typeName = null;
            var containsTypeName = reader.ReadBoolean();
            if (containsTypeName)
            {
                _typeName = reader.ReadString();
            }

            _name.Clear();
            var definitionNameCount = reader.ReadInt32();
            for (int i = 0; i < definitionNameCount; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();
                // Dictionary.Add throws on a repeated key, so a stream that holds the same
                // language twice fails here.
                _name.Add(key, value);
            }
            _instrumentRange = reader.ReadInt32();
            _instrumentType = reader.ReadInt32();
            _procedureType = reader.ReadInt32();

            _axes.Clear();
            var axisCount = reader.ReadInt32();
            for (int i = 0; i < axisCount; i++)
            {
                // Each axis constructor runs its own Read with header checks and consumes its
                // record from the same reader.
                var axis = new GraphLayoutAxisDefinition(reader, log, o);
                _axes.Add(axis);
            }
        }

        private byte Version => 1;
        private Int16 ObjectTypeId => 12057;
    }
}
