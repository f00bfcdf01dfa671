/*
 * Holds a set of Variable objects keyed by their Guid Id and raises VariableAdded and
 * VariableRemoved as entries come and go through Add and Remove. The query methods scan every
 * stored variable and return a new VariableCollection filled through Add, so each result has its
 * own dictionary and its own, initially unsubscribed, events. Persistence runs two ways: XML
 * through Save and Load, and a binary form through Write and Read, which wrap FastWriteContent and
 * FastReadContent in header helpers keyed by ObjectTypeId and Version. UpdateVariable and
 * UpdateText change stored variables in place, and UpdateVariable re-keys a variable when its Id
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Data;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Variables
{
    public class VariableCollection : IWritable, ILegacyFormatReadable, IVersionable, IEnumerable<Variable>, System.Collections.IEnumerable
    {
        public event EventHandler<GuidEventArgs> VariableAdded;

        public event EventHandler<GuidEventArgs> VariableRemoved;

        /// <summary>
        /// Builds a new List on every call, so callers get a snapshot that later Add or Remove
        /// calls do not change.
        /// </summary>
        public List<Variable> Values
        {
            get { return _variables.Values.ToList(); }
        }

        public int Count
        {
            get { return _variables.Values.Count; }
        }

        /// <summary>
        /// Like Values, this returns a fresh copy of the keys, so the caller may change the list
        /// freely.
        /// </summary>
        public List<Guid> VariableIds
        {
            get
            {
                var ids = new List<Guid>();
                foreach (Guid id in _variables.Keys)
                {
                    ids.Add(id);
                }
                return ids;
            }
        }

        /// <summary>
        /// Builds a new display collection on every call by adding each stored variable in
        /// dictionary order.
        /// </summary>
        public VariableDisplayCollection VariableDisplayCollection
        {
            get
            {
                var value = new VariableDisplayCollection();
                foreach (Variable v in _variables.Values)
                {
                    value.Add(v);
                }
                return value;
            }
        }

        /// <summary>
        /// Passed with ObjectTypeId to the binary read and write helpers, so a change here alters
        /// the header that Read expects.
        /// </summary>
        public byte Version => 1;

        const int SerializationVersion = 1;

        public short ObjectTypeId => 10262;

        /// <summary>
        /// Keeps the rule that each dictionary key equals the stored variable's Id; VariableAdded
        /// is raised only after the entry is stored.
        /// </summary>
        public void Add(Variable value)
        {
            CheckParameter.ForNull(value, null);
            // Throws DuplicateVariableIdException before the dictionary is touched, so a failed
            // Add leaves the collection unchanged and raises no event.
            CheckDuplicateId(value);
            // if we don't stop here and check for duplicates
            // an ArgumentException will be thrown
            _variables.Add(value.Id, value);
            OnVariableAdded(value.Id);
        }

        /// <summary>
        /// The id is removed whether or not it was present, and VariableRemoved is raised in both
        /// cases.
        /// </summary>
        public void Remove(Variable value)
        {
            CheckParameter.ForNull(value, null);
            _variables.Remove(value.Id);
            OnVariableRemoved(value.Id);
        }

        public bool Contains(Variable value)
        {
            CheckParameter.ForNull(value, null);
            return _variables.ContainsKey(value.Id);
        }

        /// <summary>
        /// Delegates to the dictionary's value collection, so the array must have room for Count
        /// elements from index onward.
        /// </summary>
        public void CopyTo(Variable[] array, int index)
        {
            _variables.Values.CopyTo(array, index);
        }

        /// <summary>
        /// Shallow copy: the new collection holds the same Variable instances, and it fills its
        /// dictionary directly, so no VariableAdded event fires and no duplicate check runs.
        /// </summary>
        public VariableCollection Clone()
        {
            var c = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                c._variables.Add(v.Id, v);
            }
            return c;
        }

        /// <summary>
        /// Returns null when the id is absent, because TryGetValue leaves the out value at its
        /// default.
        /// </summary>
        public Variable Find(Guid id)
        {
            Variable var;
            _variables.TryGetValue(id, out var);
            return var;
        }

        public bool TryGet(Guid id, out Variable value)
        {
            return _variables.TryGetValue(id, out value);
        }

        /// <summary>
        /// Matches TypeId ignoring case with invariant culture; the loop does not stop early, so
        /// when several variables match, the last one in enumeration order is returned. A null or
        /// empty typeId returns null.
        /// </summary>
        public IVariableDisplay FindVariableWithTypeId(string typeId)
        {
            IVariableDisplay found = null;
            if (!string.IsNullOrEmpty(typeId))
            {
                foreach (Variable variable in _variables.Values)
                {
                    if (string.Compare(variable.TypeId, typeId, true, CultureInfo.InvariantCulture) == 0)
                    {
                        found = variable;
                    }
                }
            }
            return found;
        }

        // For autocomplete
        public VariableCollection FindExactMatchingName(string name, bool ignoreCase)
        {
            // A null or empty name gives an empty collection without calling MatchingName.
            var collection = new VariableCollection();
            if (!string.IsNullOrEmpty(name))
            {
                foreach (Variable v in _variables.Values)
                {
                    if (v.VariableText.MatchingName(name, ignoreCase) == MatchType.Full)
                    {
                        collection.Add(v);
                    }
                }
            }
            return collection;
        }

        // For autocomplete
        public VariableCollection FindAnyNameStartsWith(string name, bool ignoreCase)
        {
            // Unlike FindExactMatchingName, the name is passed on unchecked, even when null or
            // empty, and Full or StartsWith results are both kept.
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                MatchType mt = v.VariableText.MatchingName(name, ignoreCase);
                if (mt == MatchType.Full || mt == MatchType.StartsWith)
                {
                    collection.Add(v);
                }
            }
            return collection;
        }

        // For autocomplete
        public VariableCollection FindAnyMatchingName(string name, bool ignoreCase)
        {
            // Keeps every variable whose match type is anything other than None.
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                if (v.VariableText.MatchingName(name, ignoreCase) != MatchType.None)
                {
                    collection.Add(v);
                }
            }
            return collection;
        }

        /// <summary>
        /// User-defined variables are skipped only when ignoreUserVariable is Yes. The
        /// string.Compare overload with a bool ignore-case argument compares with the current
        /// culture.
        /// </summary>
        public VariableCollection FindExactMatchingShortName(string name, VariablesManager.IgnoreCase ignoreCase,
                                                              VariablesManager.IgnoreUserDefinedVariables ignoreUserVariable
                                                              )
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                if (ignoreUserVariable == VariablesManager.IgnoreUserDefinedVariables.Yes &&
                    v.Type == VariableType.UserDefined)
                {
                    continue;
                }
                if (string.Compare(v.ShortName, name, (ignoreCase == VariablesManager.IgnoreCase.Yes)) == 0)
                {
                    collection.Add(v);
                }
            }
            return collection;
        }

        public VariableCollection FindMatchingUnits(UnitType unitType)
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                // The casts to object force a reference comparison, so only variables holding this
                // exact UnitType instance match, even if an equality operator is defined.
                if ((object)v.UnitType == (object)unitType)
                {
                    collection.Add(v);
                }
            }
            return collection;
        }

        // special unit lookup for value input controls upon entering units of the input
        public VariableCollection FindMatchingUnits(string units)
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                ValueSettings vs;
                // The ValueSettings produced by MatchingUnits is discarded; only the match result
                // decides inclusion.
                if (v.UnitType.MatchingUnits(units, out vs))
                {
                    collection.Add(v);
                }
            }
            return collection;
        }


        /// <summary>
        /// Wraps a single attribute name and value pair in a VariablePreferences and defers to the
        /// preference-based overload.
        /// </summary>
        public VariableCollection FindAnyMatching(string attributeName, string attributeValue, AttributeMatchType matchType)
        {
            return FindAnyMatching(new VariablePreferences(attributeName, attributeValue), matchType);
        }

        // Note that not having defined preferences always matches
        public VariableCollection FindAnyMatching(IVariablePreferences attributes, AttributeMatchType matchType)
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                // Variables without attributes are left out of the result here and in
                // FindAllMatching, while FindNotMatching includes them.
                if (v.HasAttributes) //note some preferences don't have attributes, for example global measuring system
                {
                    if (attributes.MatchAny(v.Attributes, matchType))
                    {
                        collection.Add(v);
                    }
                }
            }
            return collection;
        }

        // Note that not having defined preferences always matches
        public VariableCollection FindAllMatching(IVariablePreferences attributes, AttributeMatchType matchType)
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                if (v.HasAttributes) //note some preferences don't have attributes, for example global measuring system
                {
                    if (attributes.MatchAll(v.Attributes, matchType))
                    {
                        collection.Add(v);
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Builds a single-pair VariablePreferences, as FindAnyMatching does, before filtering.
        /// </summary>
        public VariableCollection FindNotMatching(string attributeName, string attributeValue, AttributeMatchType matchType)
        {
            return FindNotMatching(new VariablePreferences(attributeName, attributeValue), matchType);
        }

        // Non-matching always matches
        public VariableCollection FindNotMatching(IVariablePreferences attributes, AttributeMatchType matchType)
        {
            var collection = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                if (v.HasAttributes) //note some preferences do not have attributes, for example global measuring system
                {
                    // A variable is kept when none of its attributes match, which is the
                    // complement of the FindAnyMatching test for attributed variables.
                    if (!attributes.MatchAny(v.Attributes, matchType))
                    {
                        collection.Add(v);
                    }
                }
                else
                {
                    collection.Add(v);
                }
            }
            return collection;
        }

        /// <summary>
        /// Writes one Variables element holding only variables whose Type equals the given type,
        /// ordered by TypeId. The loadedVariables list is handed to each Variable.Save unchanged.
        /// </summary>
        public void Save(XmlWriter writer, VariableType type, List<VariableDuringLoad> loadedVariables)
        {
            CheckParameter.ForNull(writer, null);
            writer.WriteStartElement("Variables");
            // this removes only the \r characters not the \n so the following string shows blank lines
            // instead of \r\n\r + indentation
            writer.WriteWhitespace("\r");

            // sort to make the files easier to diff and only save the variables of the specified type
            var sortedVariables = _variables.OrderBy(x => x.Value.TypeId).ToDictionary(pair => pair.Key, pair => pair.Value);
            // A carriage return is written after each saved variable and after the closing
            // element, matching the spacing set up at the start.
            foreach (Variable v in sortedVariables.Values)
            {
                if (v.Type == type)
                {
                    v.Save(writer, loadedVariables);
                    writer.WriteWhitespace("\r");
                }
            }

            writer.WriteEndElement();
            writer.WriteWhitespace("\r");
        }

        /// <summary>
        /// Collects every key enumerated from each variable's VariableText once, in first-seen
        /// order; the inner loop is a linear search of what has been collected so far.
        /// </summary>
        public StringCollection MakeLanguageList()
        {
            var set = new StringCollection();
            foreach (Variable v in _variables.Values)
            {
                foreach (string key in v.VariableText)
                {
                    var keyFound = false;
                    foreach (string address in set)
                    {
                        if (address == key)
                        {
                            keyFound = true;
                            break;
                        }
                    }
                    if (!keyFound)
                    {
                        set.Add(key);
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// The subset is built through Add, so it receives the same duplicate checking and events
        /// as any other new collection.
        /// </summary>
        public VariableCollection GetVariables(VariableType type)
        {
            var subSet = new VariableCollection();
            foreach (Variable v in _variables.Values)
            {
                if (v.Type == type)
                {
                    subSet.Add(v);
                }
            }
            return subSet;
        }

        /// <summary>
        /// When no stored variable has value.Id, nothing changes: the result is None and newId is
        /// value.Id. Otherwise the stored instance is updated in place and newId reports its Id
        /// afterwards.
        /// </summary>
        public VariableModifiedParts UpdateVariable(Variable value, VariablesManager.ForceUpdateId forceUpdateId,
                                                    IVariablePreferences preferences, out Guid newId)
        {
            CheckParameter.ForNull(value, null);
            VariableModifiedParts modifiedParts = VariableModifiedParts.None;
            Variable variable = Find(value.Id);
            if (variable != null)
            {
                modifiedParts = variable.Compare(value, preferences);
                // Forcing the Id flag makes the remove and re-add steps below run even when
                // Compare found no Id change.
                if (forceUpdateId == VariablesManager.ForceUpdateId.Yes)
                {
                    modifiedParts = modifiedParts | VariableModifiedParts.Id;
                }
                // Removal must happen before CopyFrom, because Remove looks up variable.Id, and
                // after the copy that Id may no longer be the dictionary key.
                if ((modifiedParts & VariableModifiedParts.Id) != VariableModifiedParts.None)
                {
                    Remove(variable);
                }
                // The clone-id option passed to CopyFrom depends on whether the Id flag is set in
                // modifiedParts; the unit type is passed as ReferenceSame.
                variable.CopyFrom(value,
                                  (modifiedParts & VariableModifiedParts.Id) != VariableModifiedParts.None ? CloneId.CopyId : CloneId.NewId,
                                  Variable.CloneUnitType.ReferenceSame);
                // Re-adding after the copy stores the variable under its current Id and raises
                // VariableAdded, following the VariableRemoved raised above.
                if ((modifiedParts & VariableModifiedParts.Id) != VariableModifiedParts.None)
                {
                    Add(variable);
                }
                newId = variable.Id;
            }
            else
            {
                newId = value.Id;
            }
            return modifiedParts;
        }

        /// <summary>
        /// The count is written only for the legacy format. Each variable then writes itself and
        /// its entity id is recorded as a Variable field on this collection's entity, in dictionary
        /// order.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int count = _variables.Values.Count;
            writer.WriteLegacyFormatOnly(count);
            foreach (Variable v in _variables.Values)
            {
                var variableEntityId = v.Write(writer, context);
                writer.WriteField(entityId, Fields.Variable, variableEntityId);
            }
        }

        /// <summary>
        /// Reads an Int32 count, then reads and adds that many variables. The loop stops at the
        /// first variable whose Read returns false, and that failure is returned; variables read
        /// before it stay in the collection.
        /// </summary>
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool done = true;

            int count = reader.ReadInt32();
            for (int i = 0; i < count && done; i++)
            {
                FastSerializationHelper helper = new FastSerializationHelper();

                // observed case where variable in variable.ind file that had a nested variable
                // was missing a required variable yep (added in 2.4.17) and so we
                // treated it as an unknown object and continued to the next line and
                // read the next variable in the file "temp deltaT%" overwriting the
                // "deltaT%" variable as the same id (id appears to be out of date)
                // and no identity.  Note that the deltaT variable was working on load.
                // So in this code we check the object type id  -- is it a userDefinedVariable (10264)
                // or some other variable type, like a standard one. Yep, is normally a userDefinedVariable.

                short typeId = helper.PeekObjectTypeId(reader);

                // The peeked type id picks the class to build, so each record is read by the
                // matching Read method; 10264 is handled as UserDefinedVariable and any other id
                // as Variable.
                switch (typeId)
                {
                    case 10264:
                        UserDefinedVariable userDefinedVariable = new UserDefinedVariable();
                        done = userDefinedVariable.Read(reader, log, o);
                        if (done)
                        {
                            // Add can throw DuplicateVariableIdException here, which ends the read
                            // with the exception instead of a false result.
                            Add(userDefinedVariable);
                        }
                        break;
                    default:
                        Variable variable = new Variable();
                        done = variable.Read(reader, log, o);
                        if (done)
                        {
                            Add(variable);
                        }
                        break;
                }
            }
            return done;
        }

        /// <summary>
        /// FastReadContent runs only when PreRead returns true, and PostRead is then called
        /// whatever the content read returned; the result is that of the content read.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool done = readHelper.PreRead(out _, out _);
            if (done)
            {
                done = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return done;
        }

        /// <summary>
        /// The entity id comes from the writer, using entityIdToUse when supplied. The helper
        /// writes the header from ObjectTypeId and Version and calls FastWriteContent for the body.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// Enumerates the live dictionary values, so adding or removing variables during a foreach
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerator<Variable> GetEnumerator()
        {
            return _variables.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Reads each child element named Variable, compared ignoring case, that has children of
        /// its own, adds it, and returns each new variable paired with the Guid its Load call
        /// returned.
        /// </summary>
        public List<VariableDuringLoad> Load(IXPathNavigable node)
        {
            var result = new List<VariableDuringLoad>();
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null)
            {
                if (navigator.HasChildren)
                {
                    if (navigator.MoveToFirstChild())
                    {
                        // Duplicate-id failures are gathered instead of thrown at once, so every
                        // other variable is still loaded; all of them are then thrown together as
                        // one exception after the loop. Any other exception leaves at once.
                        var duplicates = new List<DuplicateVariableIdException>();
                        do
                        {
                            if (string.Compare(navigator.Name, "Variable", true, CultureInfo.InvariantCulture) == 0)
                            {
                                // we need to check for children here with a single variable name child
                                // we are not checking that variable name is in the xml as some variables
                                // may be missing due to language skipping on read instead we check for 
                                // any xml children at all and do not attempt to read with none
                                // this results in variables not having a ValueA,B,C nodes written out in the
                                // variables.xml and so they can pass empty, since no children exist.
                                // and we are skipping xml without children
                                // the alternative approach is to use the version on ExternalMethod.Update() that
                                // uses a single child per variable name, if we allowed that and output those single
                                // child nodes with empty value we then could end up with a case where the single child
                                // node exists and contain empty child variable - not what we want or using.
                                if (navigator.HasChildren) //node existence of variables in XML is checked elsewhere
                                {
                                    try
                                    {
                                        var variable = new Variable();
                                        Guid tempId = variable.Load(navigator);
                                        Add(variable);
                                        result.Add(new VariableDuringLoad(variable, tempId));
                                    }
                                    catch (DuplicateVariableIdException e)
                                    {
                                        duplicates.Add(e);
                                    }
                                }
                            }
                        } while (navigator.MoveToNext());
                        // The navigator is moved back to the parent only on the path where
                        // children were walked.
                        navigator.MoveToParent();
                        if (duplicates.Count > 0)
                        {
                            var finalException = new DuplicateVariableIdException(duplicates);
                            throw finalException;
                        }
                    }
                }
            }
            return result;
        }

        public override string ToString()
        {
            return "VariableCollection contains " + Count.ToString() + " variables.";
        }

        /// <summary>
        /// Copying the delegate to a local first means a handler removed between the null check and
        /// the call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnVariableAdded(Guid id)
        {
            EventHandler<GuidEventArgs> eh = VariableAdded;
            if (eh != null)
            {
                eh(this, new GuidEventArgs(id));
            }
        }

        /// <summary>
        /// Traces both the new and the stored variable before throwing, so the log shows which two
        /// share the id.
        /// </summary>
        protected void CheckDuplicateId(Variable value)
        {
            if (_variables.ContainsKey(value.Id))
            {
                Variable first = _variables[value.Id];
                Trace.WriteLine(string.Format("Duplicate {0} original {1}", value, first));
                throw new DuplicateVariableIdException(value, first);
            }
        }

        private void OnVariableRemoved(Guid id)
        {
            EventHandler<GuidEventArgs> eh = VariableRemoved;
            if (eh != null)
            {
                eh(this, new GuidEventArgs(id));
            }
        }

        /// <summary>
        /// Applies localized text for one language to each variable whose id is found. Unknown ids
        /// are only traced, with a separate message for Guid.Empty, and never stop the loop.
        /// </summary>
        internal void UpdateText(VariableCollectionLocalized variablesText, string language)
        {
            try
            {
                for (int i = 0; i < variablesText.Count; i++)
                {
                    VariableLocalized localized = variablesText[i];
                    if (_variables.ContainsKey(localized.Id))
                    {
                        Variable variable = _variables[localized.Id];
                        variable.UpdateText(localized, language);
                    }
                    else
                    {
                        if (localized.Id != Guid.Empty)
                        {
                            Trace.WriteLine("VariableCollection.UpdateText Variable " + localized.Id.ToString() +
                                            " (" + localized.TypeId + ") not found for language " + language);
                        }
                        else
                        {
                            Trace.WriteLine(
                                "VariableCollection.UpdateText Empty variable id (check that the xml contains Id not ID) for " +
                                localized.TypeId + " for language " + language);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is traced with the language and rethrown by a bare throw, which
                // keeps the original stack trace.
                Trace.WriteLine("Failed to UpdateText in VariableCollection for language " + language + "  " + e);
                throw;
            }
        }

        /// <summary>
        /// Each key must equal its variable's Id. Add, Clone, FastReadContent, Load and
        /// UpdateVariable all rely on this when they look up or re-key entries.
        /// </summary>
        readonly Dictionary<Guid, Variable> _variables = new Dictionary<Guid, Variable>();
    }
}
