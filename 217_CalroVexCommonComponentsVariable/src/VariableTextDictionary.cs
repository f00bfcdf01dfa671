using System;
using System.Globalization;
using System.IO;
using System.Xml;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using DataFormatFunctions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// A dictionary of localized text. Key is language code, value is a VariableText object.
    /// </summary>
    public class VariableTextDictionary : LanguageDictionary, IVariableText, IVeryFastSerializable, IVersionable
    {
        #region Variable text dictionary methods

        /// <summary>
        /// Indexer for the dictionary
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public VariableText this[string language]
        {
            get { return (VariableText)Dictionary[language]; }
            set { Dictionary[language] = value; }
        }

        /// <summary>
        /// Copies to array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index.</param>
        public void CopyTo(VariableText[] array, int index)
        {
            base.CopyTo(array, index);
        }

        /// <summary>
        /// Adds the specified language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="value">The value.</param>
        public void Add(string language, VariableText value)
        {
            // An existing language is left untouched; a duplicate Add is ignored silently rather
            // than replacing the text or throwing. Use the indexer to overwrite.
            if (!Dictionary.Contains(language))
            {
                Dictionary.Add(language, value);
            }
        }

        #endregion Variable text dictionary methods

        #region Undo/Redo support

        /// <summary>
        /// Core implementation of adding a new key and value.
        /// This method is called by both Add and IDictionary.Add
        /// </summary>
        protected override void OnInsert(object key, object value)
        {
        }

        /// <summary>
        /// Core implementation of removing the specified key and value at the specified index.
        /// This method is called by IDictionary.Remove and IDictionary.Clear
        /// </summary>
        protected override void OnRemove(object key, object value)
        {
        }

        /// <summary>
        /// Updates the value for the specified key and index
        /// </summary>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Core implementation that determines whether the specified key and value pair is valid.
        /// This method is called by Add, IDictionary.Add, indexer, IDictionary.this, and IDictionary.Insert
        /// </summary>
        protected override void OnValidate(object key, object value)
        {
            base.OnValidate(key, value);

            if (value == null)
            {
                // The parameter named in the exception is "key" although the value is at fault.
                throw new ArgumentException(string.Format(VariablesResources.VariableFailure, "value must not be null."), "key");
            }

            // The check demands the exact VariableText type, so subclasses of VariableText are
            // rejected as well as other types.
            Type valueType = Type.GetType("CalroVex.CommonComponents.Variables.VariableText");
            if (value.GetType() != valueType)
            {
                throw new ArgumentException(string.Format(VariablesResources.VariableFailure, "value must be a VariableText object."), "key");
            }
        }

        #endregion Undo/Redo support

        #region Properties

        /// <summary>
        /// The name of this variable.
        /// </summary>
        public string Name
        {
            get
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    return variableText.Name;
                else return string.Empty;
            }
            set
            {
                // Setting a property writes into whichever text FindVariableText returns, which
                // may be a fallback language rather than the current one. Only when no text exists
                // at all is a new neutral-language entry created.
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    variableText.Name = value;
                else
                    Add(NeutralLanguageName, new VariableText(value));
            }
        }

        /// <summary>
        /// Symbolic Name of this variable.
        /// </summary>
        public string SymbolicName
        {
            get
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    return variableText.SymbolicName;
                else return null;

            }
            set
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    variableText.SymbolicName = value;
                else
                    Add(NeutralLanguageName, new VariableText(string.Empty, value));
            }
        }

        /// <summary>
        /// The name of this variable that will appear in graph.
        /// </summary>
        public string ShortName
        {
            get
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    return variableText.ShortName;
                else return string.Empty;
            }
            set
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    variableText.ShortName = value;
                else
                {
                    VariableText newText = new VariableText(string.Empty);
                    newText.ShortName = value;
                    Add(NeutralLanguageName, newText);
                }
            }
        }

        /// <summary>
        /// Whether the variable has switch text for any discrete values.
        /// </summary>
        public bool HasSwitchText
        {
            get
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    return variableText.HasSwitchText;
                else
                    return false;
            }
        }

        /// <summary>
        /// Number of unique switch strings.
        /// Note that this is not the number of discrete values.
        /// Two indices might have the same switch string. e.g. '0' and '10'
        /// could have the same switch text string "OFF".
        /// </summary>
        public int SwitchTextCount
        {
            get
            {
                VariableText variableText = FindVariableText();
                if (variableText != null)
                    return variableText.SwitchTextCount;
                else
                    return 0;
            }
        }

        /// <summary>        
        /// Gets format of name for sorting.
        /// <remarks>
        /// Returns <see langword="null"/> if no text exists for the current culture.
        /// </remarks>
        /// </summary>
        /// <returns>The name.</returns>
        public string GetCurrentNameForSorting()
        {            
            VariableText variableText = FindVariableText();
            if (variableText != null)
                return variableText.GetCurrentNameForSorting();
            else
                return null;
        }

        /// <summary>
        /// Returns the switch text for the specified index, or null if there is no switch text
        /// for that index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetSwitchText(int index)
        {
            VariableText variableText = FindVariableText();
            if (variableText != null)
                return variableText.GetSwitchText(index);
            else
                return null;
        }

        /// <summary>
        /// Return true if there is switch text assigned to the index.
        /// </summary>
        /// <param name="index"></param>
        public bool IsValidSwitchTextIndex(int index)
        {
            VariableText variableText = FindVariableText();
            if (variableText != null)
                return variableText.IsValidSwitchTextIndex(index);
            else
                return false;
        }

        #endregion Properties

        #region Find Methods

        /// <summary>
        /// Calls FindEntry with the VariableTextDictionaryEntry that contains the current language
        /// and returns that entry's VariableText member.
        /// </summary>
        /// <returns></returns>
        public VariableText FindVariableText()
        {
            // Lookup for the current UI culture allows fallback, so the text of another language
            // can be returned when the current one is missing.
            return (VariableText)FindEntry(GetLanguageName(System.Globalization.CultureInfo.CurrentUICulture), false);
        }

        /// <summary>
        /// Calls FindEntry with the VariableTextDictionaryEntry that contains the
        /// <paramref name="cultureInfo"/>
        /// and returns that entry's VariableText member.
        /// </summary>
        /// <returns></returns>
        /// <param name="cultureInfo"></param>
        public VariableText FindVariableText(System.Globalization.CultureInfo cultureInfo)
        {
            return (VariableText)FindEntry(GetLanguageName(cultureInfo), false);
        }

        /// <summary>
        /// Calls FindEntry with the VariableTextDictionaryEntry that contains
        /// <paramref name="language"/>
        /// and returns that entry's VariableText member.
        /// </summary>
        /// <returns></returns>
        public VariableText FindVariableText(string language, bool ignoreFallback = false)
        {
            // With ignoreFallback true, null is returned unless the exact language is present.
            return (VariableText)FindEntry(language, ignoreFallback);
        }

        #endregion Find Methods

        #region Matching Methods
        /// <summary>
        /// Returns how the variable's text matches the name passed.
        /// </summary>
        public MatchType MatchingName(string name, bool ignoreCase)
        {
            VariableText variableText = FindVariableText();
            MatchType matchType = MatchType.None;

            if ( variableText != null )
            {
                matchType = variableText.Matches(name, ignoreCase);
                // The neutral language is tried only when more than one language exists; with a
                // single entry the current-language lookup already fell back to whatever FindEntry
                // returns.
                if (matchType == MatchType.None && Dictionary.Count > 1)
                {
                    // no match in the current language, check the neutral language
                    variableText = FindVariableText(NeutralLanguageName);
                    if (variableText != null)
                    {
                        MatchType anotherMatchType = variableText.Matches(name, ignoreCase);
                        // A neutral-language result replaces the current one only when it is a
                        // real match, so None from the current language stays None.
                        if (anotherMatchType != MatchType.None)
                            matchType = anotherMatchType;
                    }
                }
            }
            return matchType;
        }

        /// <summary>
        /// True if the name passed in matches any of the localized names.
        /// NB: the name must match the ENTIRE name in the language, not just a portion of it.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public MatchType MatchingNameAnyCulture(string name, bool ignoreCase)
        {
            MatchType matchType = MatchType.None;
            // The first language that matches wins and the loop stops, so the result depends on
            // the dictionary's key order when several languages match with different match types.
            foreach (VariableText variableText in this)
            {
                MatchType anotherMatchType = variableText.Matches(name, ignoreCase);
                if (anotherMatchType != MatchType.None)
                {
                    matchType = anotherMatchType;
                    break;
                }
            }
            return matchType;
        }

        #endregion Matching Methods

        #region Serialization

        /// <summary>
        /// Serializes to the specified XML writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Save(XmlWriter writer)
        {
            foreach (string language in Dictionary.Keys)
            {
                writer.WriteStartElement("Text");
                writer.WriteAttributeString("Lang", language);

                VariableText localizedText = this[language];
                // Empty name, symbolic name, sort name and short name are skipped, so a reader
                // must treat a missing element as empty text.
                if (localizedText.Name.Length > 0)
                {
                    writer.WriteStartElement("Name");
                    writer.WriteCData(localizedText.Name);
                    writer.WriteEndElement();
                }

                // only write symbolic name if it contains characters
                string symbolicName = localizedText.SymbolicName;
                // SymbolicName is read through Length, so a null symbolic name throws here even
                // though the SymbolicName property of the dictionary can return null.
                if (symbolicName.Length > 0)
                {
                    writer.WriteStartElement("SymbolicName");
                    writer.WriteCData(symbolicName);
                    writer.WriteEndElement();
                }

                if (localizedText.SortName.Length > 0)
                {
                    writer.WriteStartElement("SortName");
                    writer.WriteCData(localizedText.SortName);
                    writer.WriteEndElement();
                }

                if (localizedText.ShortName.Length > 0)
                {
                    writer.WriteStartElement("ShortName");
                    writer.WriteCData(localizedText.ShortName);
                    writer.WriteEndElement();
                }

                int i = 0;

                if (localizedText.HasSwitchText)
                {
                    writer.WriteStartElement("SwitchTextList");

                    // Switch texts are written by position 0..SwitchTextCount-1, so the saved
                    // index is the ordinal of the unique string, not the discrete value it was
                    // assigned to; i always equals j here.
                    for (int j = 0; j < localizedText.SwitchTextCount; j++)
                    {
                        writer.WriteStartElement("SwitchText");
                        writer.WriteAttributeString("index", i.ToString(CultureInfo.InvariantCulture));
                        writer.WriteCData(localizedText.GetSwitchText(j));
                        writer.WriteEndElement();
                        ++i;
                    }

                    writer.WriteEndElement();
                }

                WriteAlternativeNames(writer, localizedText);

                writer.WriteEndElement();

                // A carriage return separates each Text element; this is written even when the
                // writer does no indenting.
                writer.WriteWhitespace("\r");
            }
        }

        /// <summary>
        /// Saves the alternative names only.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void SaveAlternativeNamesOnly(XmlWriter writer)
        {
            // Nothing is written unless at least one language has alternative names; when one
            // does, every language gets a Text element, possibly empty.
            bool hasAlternateNames = false;
            foreach (string language in Dictionary.Keys)
            {
                VariableText localizedText = this[language];
                if (localizedText.HasAlternativeNames)
                {
                    hasAlternateNames = true;
                    break;
                }
            }

            if (hasAlternateNames)
            {
                foreach (string language in Dictionary.Keys)
                {
                    // Two tabs indent each Text element by hand before it is started.
                    writer.WriteWhitespace("\t");
                    writer.WriteWhitespace("\t");
                    writer.WriteStartElement("Text");
                    writer.WriteAttributeString("Lang", language);

                    VariableText localizedText = this[language];
                    WriteAlternativeNames(writer, localizedText);
                    writer.WriteEndElement();

                    writer.WriteWhitespace("\r");
                }
            }
        }

        private void WriteAlternativeNames(XmlWriter writer, VariableText varText)
        {
            if (varText.HasAlternativeNames)
            {
                for (int i = 0; i < varText.AlternativeNamesCount; ++i)
                {
                    writer.WriteStartElement("AlternativeName");
                    // Alternative names are written as plain escaped text, unlike the other names,
                    // which are written as CDATA.
                    writer.WriteString(varText.GetAlternativeName(i));
                    writer.WriteEndElement();
                }
            }
        }

        #endregion Serialization

        #region ICloneable Members

        /// <summary>
        /// Returns a clone of the VariableTextDictionary.
        /// </summary>
        /// <returns></returns>
        public virtual VariableTextDictionary Clone()
        {
            VariableTextDictionary clone = new VariableTextDictionary();
            foreach (string item in Dictionary.Keys)
            {
                // Each VariableText is cloned too, so editing the copy does not change this
                // dictionary's texts.
                clone.Add(item, this[item].Clone());
            }
            return clone;
        }

        #endregion
        #region fast serialization

        /// <summary>
        /// Returned as Version and passed to the read and write helpers; change it together with
        /// the content layout.
        /// </summary>
        private const int SerializationVersion = 1;

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            // Type id written into the binary frame; it must stay equal between writing and
            // reading for PreRead to accept the data.
            get { return 10250; }
        }

        /// <summary>
        /// Internal fast write method
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // Layout is the entry count as Int32, then per language the key string followed by
            // that VariableText's own framed block. FastReadContent must read in the same order.
            writer.Write(Count);
            foreach (String key in Dictionary.Keys)
            {
                writer.Write(key);
                VariableText vt = this[key];
                vt.FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Internal fast read method
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool ok = true;
            int cnt = reader.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                String key = reader.ReadString();
                VariableText vt = new VariableText();
                // A failed entry is not added but reading continues, so later entries are still
                // read and the result is false.
                if (!vt.FastRead(reader, log, o))
                {
                    ok = false;
                }
                else
                {
                    // Add ignores duplicates, so a repeated key in the stream keeps the first text
                    // read.
                    Add(key, vt);
                }
            }
            return ok;
        }

        /// <summary>
        /// Implements {@link IVeryFastSerializable.FastRead(BinaryReader, IFastSerializationLog, Object)}
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks type id and version before the content is read; when PreRead fails
            // nothing is read and false is returned.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte serVersion;
            int serLength;
            if (!readHelper.PreRead(out serVersion, out serLength))
            {
                return false;
            }

            bool ok = FastReadContent(reader, log, o);

            // PostRead runs even when an entry failed, so the reader is finished with this block
            // whatever the content result was.
            readHelper.PostRead();
            return ok;
        }

        /// <summary>
        /// Implements {@link IVeryFastSerializable.FastWrite(BinaryWriter, object)}
        /// </summary>
        public void FastWrite(BinaryWriter writer, object o)
        {
            // PreWrite and PostWrite frame the content with type id and version; the order
            // PreWrite, content, PostWrite must match FastRead.
            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            writeHelper.PreWrite();

            FastWriteContent(writer, o);

            writeHelper.PostWrite();
        }

        /// <summary>
        /// Writes the dictionary through an IWriter in the layout FastRead reads: the framed block
        /// with the entry count, then per language the key followed by that VariableText's own
        /// framed block (written by its FastWrite, so both layouts stay the same).
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return DataFormatFunctions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, Version, WriteContent);
        }

        private void WriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteLegacyFormatOnly(Count);
            foreach (String key in Dictionary.Keys)
            {
                writer.WriteLegacyFormatOnly(key);
                using (MemoryStream stream = new MemoryStream())
                using (BinaryWriter binaryWriter = new BinaryWriter(stream))
                {
                    this[key].FastWrite(binaryWriter, context);
                    binaryWriter.Flush();
                    writer.WriteLegacyFormatOnly(stream.ToArray());
                }
            }
        }

        #endregion

        #region internal methods

        internal void UpdateText(VariableTextLocalized variableTextLocalized, string language)
        {
            // Fallback is ignored so that the update goes into this language's own entry and never
            // overwrites the neutral or another fallback text.
            VariableText variableText = FindVariableText(language, true);
            if (variableText == null)
            {
                variableText = new VariableText();
                Add(language, variableText);
            }

            // Null or empty incoming values leave existing text unchanged, so a partial
            // localization only overrides the fields it supplies.
            if (!string.IsNullOrEmpty(variableTextLocalized.Name))
                variableText.Name = variableTextLocalized.Name;

            if (!string.IsNullOrEmpty(variableTextLocalized.ShortName))
                variableText.ShortName = variableTextLocalized.ShortName;

            if (!string.IsNullOrEmpty(variableTextLocalized.SortName))
                variableText.SortName = variableTextLocalized.SortName;

            if (!string.IsNullOrEmpty(variableTextLocalized.SymbolicName))
                variableText.SymbolicName = variableTextLocalized.SymbolicName;

            if (variableTextLocalized.SwitchTextList.Count > 0)
            {
                foreach( VariableTextLocalized.SwitchTextLocalized switchTextLocalized in variableTextLocalized.SwitchTextList)
                {
                    // Negative switch indices are reported to trace output and skipped; empty
                    // switch texts are skipped without a trace.
                    if (switchTextLocalized.Index >= 0)
                    {
                        if (!string.IsNullOrEmpty(switchTextLocalized.SwitchText))
                            variableText.SetSwitchText(switchTextLocalized.Index, switchTextLocalized.SwitchText);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("Invalid index " + switchTextLocalized.Index.ToString() + " in SwitchText");
                    }
                }
            }
        }

        #endregion internal methods
    }
}
