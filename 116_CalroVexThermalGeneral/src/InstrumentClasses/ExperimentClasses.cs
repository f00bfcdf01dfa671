// The experiment classes of a Discovery thermal instrument: experiment -> sequences -> procedures ->
// methods -> segments, each with its id (a GUID), and the members that iiAccessor reaches by name
// (its GetObjectByID, SetObjectByID, DeleteObjectByID, InsertObjectAtID, AddChildCollectionItem,
// CreateExperimentObject and GetFullPath delegates, GetData/SetData, GetInstObjecTypeByName, GetObjectFieldInfo and the
// registered sequences and procedures). Not part of the main build: embedded as
// CalroVex.Thermal.Discovery.ThermalGeneral.<InstType>ExperimentClasses.cs and compiled at run time
// by iiAccessor.CompileInstrumentClasses, with the instrument's classes and RuntimeAssemblyInfo.cs.
// lastmodified time : 12/15/2026 02:30:00 AM
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Base of every experiment element: its id, the copy constructor and the by-name access the
    /// accessor uses.
    /// </summary>
    [Serializable]
    public class ExperimentBase
    {
        /// <summary>
        /// Holds the names of the most-derived type's own public fields, filled once by
        /// GetVariableNames.
        /// </summary>
        [XmlIgnore]
        public TAList<string> variableNames;

        [XmlIgnore]
        public bool instOffline;

        /// <summary>
        /// Set directly only by the Id property and by XmlSerializer; the copy constructor leaves
        /// it null, so a copy gets a new GUID the first time Id is read.
        /// </summary>
        [XmlIgnore]
        public string id;

        [XmlAttribute(AttributeName = "id")]
        public string Id
        {
            // The GUID is created lazily and kept, so reading Id on an element without an id gives
            // it a lasting one; even walking the tree in Experiment.Nodes assigns ids this way.
            get { if (string.IsNullOrEmpty(id)) id = Guid.NewGuid().ToString(); return id; }
            set { id = value; }
        }

        public ExperimentBase()
        {
            // Derived field initializers run before this base constructor, but GetVariableNames
            // reads field declarations, not values, so the names list is complete.
            variableNames = GetVariableNames();
        }

        /// <summary>
        /// A new element (source null) or a copy of source with new ids throughout.
        /// </summary>
        public ExperimentBase(bool instOffline, object source) : this()
        {
            this.instOffline = instOffline;
            if (source == null)
                return;
            // Inherited public fields are copied too, apart from the three skipped below; a field
            // that Copy cannot duplicate ends up shared with source.
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // The new element keeps its own fresh id, and its own names list and offline flag;
                // it does not take these from source.
                if (field.Name == "id" || field.Name == "variableNames" || field.Name == "instOffline")
                    continue;
                // Copy runs over the whole subtree, so a copied Sequence brings new Procedure,
                // Method and Segment instances, each with a new id.
                field.SetValue(this, Copy(field.GetValue(source), instOffline));
            }
        }

        private static object Copy(object value, bool instOffline)
        {
            // Strings are immutable, so the same instance can be shared.
            if (value == null || value is string)
                return value;
            // Nested elements recurse through their own (bool, object) constructor, which must
            // exist for each such type.
            if (value is ExperimentBase)
                return Activator.CreateInstance(value.GetType(), instOffline, value);
            Type type = value.GetType();
            // Lists are rebuilt item by item, which keeps both the order and the nulls; this
            // covers Segment.Arguments and the TAList collections.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(TAList<>) || type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                object list = Activator.CreateInstance(type);
                MethodInfo add = type.GetMethod("Add");
                foreach (object item in (IEnumerable)value)
                    add.Invoke(list, new[] { Copy(item, instOffline) });
                return list;
            }
            // The instrument's value sets (TAStringSet, TAListSet<T>, ...) copy through their copy constructor.
            ConstructorInfo copyConstructor = type.GetConstructor(new[] { type });
            // A type without a copy constructor is returned as it is, so the copy and source share
            // that instance.
            return copyConstructor == null ? value : copyConstructor.Invoke(new[] { value });
        }

        public TAList<string> GetVariableNames()
        {
            // The list is built once per instance, with DeclaredOnly; for Procedure it holds type,
            // Name, PreTest and the rest, but not id.
            if (variableNames == null)
            {
                variableNames = new TAList<string>();
                foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    variableNames.Add(field.Name);
            }
            return variableNames;
        }

        public Type GetExpDataType(string typeName)
        {
            // Looks only in this assembly and namespace: "Procedure" resolves to
            // CalroVex.ThermalGeneral.Procedure, and an unknown name gives null.
            return typeof(ExperimentBase).Assembly.GetType(typeof(ExperimentBase).Namespace + "." + typeName);
        }

        public object GetVaraibleData(object instance, string variableName, out Type type)
        {
            // Field names must match exactly, but the property look-up ignores case: on an
            // Experiment, "instoffline" matches no field and falls through to the InstOffline
            // property.
            FieldInfo field = instance.GetType().GetField(variableName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                type = field.FieldType;
                return field.GetValue(instance);
            }
            PropertyInfo property = instance.GetType().GetProperty(variableName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            type = property == null ? null : property.PropertyType;
            // With no field and no property, type is null and the result is null.
            return property == null ? null : property.GetValue(instance, null);
        }

        public void SetVariableData(object instance, string variableName, object value)
        {
            // Unlike GetVaraibleData, both look-ups here are case-sensitive; a value of the wrong
            // type makes SetValue throw ArgumentException.
            FieldInfo field = instance.GetType().GetField(variableName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(instance, value);
                return;
            }
            PropertyInfo property = instance.GetType().GetProperty(variableName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
                throw new ArgumentException(string.Format("No variable {0} in {1}", variableName, instance.GetType().Name), "variableName");
            property.SetValue(instance, value, null);
        }

        /// <summary>
        /// A new element of the named type: args empty or null for a default one, one argument for
        /// the type's own one-argument constructor, else [0] the offline flag and [1] the element to
        /// copy (or null).
        /// </summary>
        public object CreateExperimentObject(string objType, object[] args)
        {
            // The name is resolved through GetExpDataType, so an unknown name throws
            // NotImplementedException.
            Type type = GetExpDataType(objType);
            if (type == null)
                throw new NotImplementedException("No experiment object type " + objType);
            if (args == null || args.Length == 0)
                return Activator.CreateInstance(type);
            // A single argument picks the one-argument constructor, e.g. CalibrationSetIDs with a
            // calibration id.
            if (args.Length == 1)
                return Activator.CreateInstance(type, args);
            // args[0] must be a bool or the cast throws; args[1] is the source, where null gives
            // an empty element and an element gives a copy with new ids.
            return Activator.CreateInstance(type, (bool)args[0], args.Length > 1 ? args[1] : null);
        }

        /// <summary>
        /// The fields of the named element type the table view shows (034 ExperimentBase's, which the accessor's
        /// GetVariableList asks for by name).
        /// </summary>
        public TAList<FieldInfo> GetObjectFieldInfo(string typeName, string InstType)
        {
            var fieldInfoList = new TAList<FieldInfo>();
            Type type = null;
            // Both "TestInfo" and "PreTest" map to TestInfo, and "Test" maps to Method. An unknown
            // name returns an empty list.
            if (typeName == "Procedure")
            { type = typeof(Procedure); }
            else if (typeName == "Test")
            { type = typeof(Method); }
            else if (typeName == "TestInfo")
            { type = typeof(TestInfo); }
            else if (typeName == "SampleInfo")
            { type = typeof(SampleInfo); }
            else if (typeName == "PreTest")
            { type = typeof(TestInfo); }
            else if (typeName == "PostTestParams")
            { type = typeof(PostTest); }
            else if (typeName == "PreTestParams")
            { type = typeof(PreTest); }
            if (type == null)
                return fieldInfoList;
            // GetFields returns public fields including inherited ones, so the base fields are
            // filtered out by name below.
            FieldInfo[] fis = type.GetFields();
            // Results: Procedure keeps Test, Run, SampleInfo, TestInfo and CalibrationSetIDs;
            // Method keeps Name and Segments; TestInfo keeps PostTestParams, PreTestParams and
            // _testType.
            foreach (FieldInfo fi in fis)
            {
                // Internal bookkeeping and nested sections are never offered for editing, whatever
                // the type.
                if (fi.Name == "id" || fi.Name == "type" || fi.Name == "TestState" || fi.Name == "Layout" || fi.Name == "PreTest" || fi.Name == "PostTest" || fi.Name == "variableNames" || fi.Name == "keyChain" || fi.Name == "GuidTree" || fi.Name == "instOffline")
                {
                    continue;
                }
                if (type == typeof(Procedure))
                {
                    if ((fi.Name == "Name"))
                        continue;
                }
                if (type == typeof(Method))
                {
                    if ((fi.Name == "Comments" || fi.Name == "Description"))
                        continue;
                }
                if (type == typeof(TestInfo))
                {
                    if ((fi.Name == "SignalList" || fi.Name == "BasicSignalList" || fi.Name == "TemplateName") ||
                        (fi.Name == "InstrumentMode" || fi.Name == "TestType" || fi.Name == "Name"))
                        continue;          //BasicSignalList   output of Preferences.ParseTestInfoDefaults
                }
                // SampleInfo gives 11 fields for "NGDSC" and 8 for any other InstType.
                if (type == typeof(SampleInfo))
                {
                    // EnablePanMass is always left out. The reference pan fields are kept only
                    // when InstType is exactly "NGDSC".
                    if (fi.Name == "EnablePanMass" || (InstType != "NGDSC" && (fi.Name == "ReferencePanNumber" || fi.Name == "ReferenceSize" || fi.Name == "ReferencePanMass"))) continue;
                }
                fieldInfoList.Add(fi);
            }
            return fieldInfoList;
        }
    }

    /// <summary>
    /// The root: the instrument's sequences and its preferences, configuration and gas settings.
    /// </summary>
    [Serializable]
    [XmlRoot("Instrument")]
    public class Experiment : ExperimentBase
    {
        /// <summary>
        /// Starts as an empty list so that Nodes, AddChildCollectionItem and the ordering setter
        /// never meet a null list.
        /// </summary>
        public TAList<Sequence> Sequences = new TAList<Sequence>();
        public Preferences Preferences;
        public Configuration Configuration;
        public GDM GDM;
        public CustomDataObjects CustomDataObjs;

        public Experiment() { }

        public Experiment(bool instOffline, object source) : base(instOffline, source) { }

        /// <summary>
        /// Unlike Sequence.InstOffline and Procedure.InstOffline, this setter does not pass the
        /// flag down to the sequences.
        /// </summary>
        [XmlIgnore]
        public bool InstOffline
        {
            get { return instOffline; }
            set { instOffline = value; }
        }

        /// <summary>
        /// The sequences' ids in order; set while online, it orders the sequences as given.
        /// </summary>
        [XmlIgnore]
        public string[] sequenceGUIDs
        {
            get
            {
                List<string> ids = new List<string>();
                foreach (Sequence sequence in Sequences)
                    if (sequence != null)
                        ids.Add(sequence.Id);
                return ids.ToArray();
            }
            set
            {
                if (instOffline || value == null)
                    return;
                // Matches are collected before Clear, because GetRegisteredSequence searches
                // Sequences. For example, [A,B,C] given {"C","X","A"} becomes [C,A]: X is skipped
                // and B is dropped, while an id listed twice adds its sequence twice.
                List<Sequence> ordered = new List<Sequence>();
                foreach (string guid in value)
                    if (GetRegisteredSequence(guid) != null)
                        ordered.Add(GetRegisteredSequence(guid));
                Sequences.Clear();
                foreach (Sequence sequence in ordered)
                    Sequences.Add(sequence);
            }
        }

        public Sequence GetRegisteredSequence(string sequenceGUID)
        {
            foreach (Sequence sequence in Sequences)
                if (sequence != null && sequence.Id == sequenceGUID)
                    return sequence;
            return null;
        }

        public void SetRegisteredSequence(string sequenceGUID, Sequence sequence)
        {
            // The sequence takes the given id first; an existing sequence with that id is replaced
            // at its position, so the order is kept, and otherwise it is appended.
            sequence.Id = sequenceGUID;
            Sequence old = GetRegisteredSequence(sequenceGUID);
            if (old == null)
                Sequences.Add(sequence);
            else
                Sequences[Sequences.IndexOf(old)] = sequence;
        }

        /// <summary>
        /// Sequences stay, but each one loses all its procedures.
        /// </summary>
        public void ClearSequenceCache()
        {
            foreach (Sequence sequence in Sequences)
                if (sequence != null)
                    sequence.Procedures.Clear();
        }

        /// <summary>
        /// Nothing is cached beside the lists: every look-up walks them.
        /// </summary>
        public void RefreshObjecTree(changTypes changeType)
        {
        }

        public object ExpDeSerializeSequences(Type type, string xmlString)
        {
            // The result is a new Experiment holding only the parsed sequences, with this
            // instance's offline flag; this instance is not changed and the result's other
            // sections stay null.
            Experiment experiment = new Experiment(instOffline, null);
            // A null XmlResolver keeps external entities and DTDs from being fetched; the string
            // is read as UTF-8 bytes.
            using (XmlTextReader reader = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(xmlString))) { XmlResolver = null })
                experiment.Sequences = (TAList<Sequence>)new XmlSerializer(typeof(TAList<Sequence>)).Deserialize(reader);
            return experiment;
        }

        /// <summary>
        /// Where an element stands: its path ("index/id" from the root, joined by '.'), the element and
        /// how to replace, remove it or insert before it in the list that holds it.
        /// </summary>
        private class Node
        {
            /// <summary>
            /// For example, "0/Root.0/&lt;sequence id&gt;.1/&lt;procedure id&gt;" is the second
            /// procedure of the first sequence.
            /// </summary>
            public string Path;
            public object Item;
            public Action<object> Set;
            public Action Remove;
            public Action<object> Insert;
        }

        /// <summary>
        /// The delegates capture the list and the index, not the element, so a Node is good only
        /// until that list changes; Find builds new nodes on every call.
        /// </summary>
        private static Node NodeOf<T>(IList<T> list, int index, string parentPath)
        {
            T item = list[index];
            return new Node
            {
                Path = parentPath + "." + index + "/" + ((ExperimentBase)(object)item).Id,
                Item = item,
                Set = v => list[index] = (T)v,
                Remove = () => list.RemoveAt(index),
                Insert = v => list.Insert(index, (T)v),
            };
        }

        /// <summary>
        /// A depth-first walk: sequence, then each of its procedures, that procedure's Test method
        /// and the method's segments. Null entries are skipped but keep their indices, so path
        /// numbers are positions in the list.
        /// </summary>
        private IEnumerable<Node> Nodes()
        {
            for (int s = 0; s < Sequences.Count; s++)
            {
                if (Sequences[s] == null)
                    continue;
                Node sequence = NodeOf(Sequences, s, "0/Root");
                yield return sequence;
                TAList<Procedure> procedures = Sequences[s].Procedures;
                for (int p = 0; p < procedures.Count; p++)
                {
                    if (procedures[p] == null)
                        continue;
                    Node procedure = NodeOf(procedures, p, sequence.Path);
                    yield return procedure;
                    Procedure owner = procedures[p];
                    // Only Test is walked, so ids inside PreTest, PostTest or Run are never found
                    // by Find and its callers.
                    if (owner.Test == null)
                        continue;
                    // A method node has only Set, since the method is a field and not a list item,
                    // so deleting or inserting at a method id does nothing.
                    Node method = new Node { Path = procedure.Path + ".0/" + owner.Test.Id, Item = owner.Test, Set = v => owner.Test = (Method)v };
                    yield return method;
                    for (int g = 0; g < owner.Test.Segments.Count; g++)
                        if (owner.Test.Segments[g] != null)
                            yield return NodeOf(owner.Test.Segments, g, method.Path);
                }
            }
        }

        private Node Find(string guid)
        {
            // The first match in walk order wins, so if an id appears twice, the later element
            // cannot be reached.
            foreach (Node node in Nodes())
                if (((ExperimentBase)node.Item).Id == guid)
                    return node;
            return null;
        }

        private static void CheckType(string type, object value)
        {
            if (value == null)
                throw new ArgumentException("The value cannot be null", "value");
            Type valueType = value.GetType();
            // Only names are compared: the exact class, or its direct base class, passes. A
            // Segment passes as "Segment" or as "ExperimentBase".
            if (valueType.Name != type && (valueType.BaseType == null || valueType.BaseType.Name != type))
                throw new ArgumentException(string.Format("The object is a {0}, not a {1}", valueType.Name, type), "type");
        }

        public object GetObjectByID(string guid, string type)
        {
            // With no id, asking for a "Sequence" gives the first one, or null when there are
            // none.
            if (string.IsNullOrEmpty(guid) && type == "Sequence")
                return Sequences.Count > 0 ? Sequences[0] : null;
            // "Root" returns the experiment itself, with no type check.
            if (guid == "Root")
                return this;
            Node node = Find(guid);
            if (node == null)
                return null;
            // An id that is found but has the wrong type throws instead of returning null.
            CheckType(type, node.Item);
            return node.Item;
        }

        public void SetObjectByID(string guid, string type, object value)
        {
            // The value is checked before the search, and a missing id throws. A segment or
            // procedure is replaced at the same index, and a method is set as its procedure's
            // Test.
            CheckType(type, value);
            Node node = Find(guid);
            if (node == null)
                throw new ArgumentException("No object with the id " + guid, "guid");
            node.Set(value);
        }

        public void DeleteObjectByID(string guid, string type)
        {
            Node node = Find(guid);
            // A missing id, or a method id, is ignored silently; the type is not checked.
            if (node != null && node.Remove != null)
                node.Remove();
        }

        public void InsertObjectAtID(string guid, string type, object value)
        {
            CheckType(type, value);
            Node node = Find(guid);
            // Inserts value before the element with that id, in the same list. If CheckType passes
            // but the value is of another kind than the list holds, the cast in Node.Insert throws
            // InvalidCastException.
            if (node != null && node.Insert != null)
                node.Insert(value);
        }

        public void AddChildCollectionItem(string OwnerGuid, string type, object value)
        {
            CheckType(type, value);
            // "Root" means the experiment itself; any other id is looked up with Find, and an
            // unknown id leaves owner null, which then throws below.
            object owner = OwnerGuid == "Root" ? this : Find(OwnerGuid) == null ? null : Find(OwnerGuid).Item;
            if (owner is Experiment && type == "Sequence")
                Sequences.Add((Sequence)value);
            else if (owner is Sequence && type == "Procedure")
                ((Sequence)owner).Procedures.Add((Procedure)value);
            else if (owner is Procedure && type == "Segment")
            {
                Procedure procedure = (Procedure)owner;
                // A procedure without a Test gets a new empty Method, and the segment becomes its
                // first segment.
                if (procedure.Test == null)
                    procedure.Test = new Method();
                procedure.Test.Segments.Add((Segment)value);
            }
            else if (owner is Method && type == "Segment")
                ((Method)owner).Segments.Add((Segment)value);
            else
                throw new ArgumentException(string.Format("No owner {0} of a {1}", OwnerGuid, type), "OwnerGuid");
        }

        public string GetFullPath(string currentGuid)
        {
            // Root's path is the prefix that NodeOf puts in front of every other path; an unknown
            // id throws.
            if (currentGuid == "Root")
                return "0/Root";
            Node node = Find(currentGuid);
            if (node == null)
                throw new ArgumentException("No such id " + currentGuid, "currentGuid");
            return node.Path;
        }
    }

    [Serializable]
    [XmlInclude(typeof(ScheduleTime))]
    public class Sequence : ExperimentBase
    {
        /// <summary>
        /// Written as an XML attribute, so the kind of the element appears in its serialized form.
        /// </summary>
        [XmlAttribute]
        public string type = "Sequence";
        public ScheduleTime Schedule;
        public TAList<Procedure> Procedures = new TAList<Procedure>();
        public TAStringSet Name;
        public TAStringSet Description;
        public TAStringSet Comments;
        public TABoolSet SampleSequencingEnable;

        /// <summary>
        /// Private, so XmlSerializer neither writes it nor reads it; copies and deserialized
        /// sequences start with "" here and null in scheduledProcedureGuid.
        /// </summary>
        private string selectedProcedureGuid = "";
        private string scheduledProcedureGuid;

        public Sequence() { }

        public Sequence(bool instOffline, object source) : base(instOffline, source) { }

        [XmlIgnore]
        public bool InstOffline
        {
            get { return instOffline; }
            set
            {
                // Each procedure passes the flag on to its own sections, one level down.
                instOffline = value;
                foreach (Procedure procedure in Procedures)
                    if (procedure != null)
                        procedure.InstOffline = value;
            }
        }

        [XmlIgnore]
        public string SelectedProcedureGuid
        {
            get { return selectedProcedureGuid; }
            set { selectedProcedureGuid = value; }
        }

        [XmlIgnore]
        public string ScheduledProcedureGuid
        {
            get { return scheduledProcedureGuid; }
            set { scheduledProcedureGuid = value; }
        }

        /// <summary>
        /// The procedures' ids in order; set while online, it orders the procedures as given.
        /// </summary>
        [XmlIgnore]
        public string[] procedureGUIDs
        {
            get
            {
                List<string> ids = new List<string>();
                foreach (Procedure procedure in Procedures)
                    if (procedure != null)
                    {
                        // The Sequence back-reference is XmlIgnore and is not copied, so reading
                        // the ids also links each procedure back to this sequence.
                        procedure.Sequence = this;
                        ids.Add(procedure.Id);
                    }
                return ids.ToArray();
            }
            set
            {
                if (instOffline || value == null)
                    return;
                // As with sequenceGUIDs, matches are gathered before Clear; procedures whose ids
                // are not listed drop out and unknown ids are skipped.
                List<Procedure> ordered = new List<Procedure>();
                foreach (string guid in value)
                    if (GetRegisteredProcedure(guid) != null)
                        ordered.Add(GetRegisteredProcedure(guid));
                Procedures.Clear();
                foreach (Procedure procedure in ordered)
                    Procedures.Add(procedure);
            }
        }

        public Procedure GetRegisteredProcedure(string procedureGUID)
        {
            foreach (Procedure procedure in Procedures)
                if (procedure != null && procedure.Id == procedureGUID)
                {
                    // Finding a procedure also links it back to this sequence.
                    procedure.Sequence = this;
                    return procedure;
                }
            return null;
        }

        public void SetRegisteredProcedure(string procedureGUID, Procedure procedure)
        {
            // Unlike SetRegisteredSequence, this keeps the new procedure's own id; it replaces at
            // the same index whichever procedure has procedureGUID, or appends the new one when
            // none does.
            Procedure old = GetRegisteredProcedure(procedureGUID);
            if (old == null)
                Procedures.Add(procedure);
            else
                Procedures[Procedures.IndexOf(old)] = procedure;
            procedure.Sequence = this;
        }
    }

    [Serializable]
    public class Procedure : ExperimentBase
    {
        [XmlAttribute]
        public string type = "Procedure";
        public TAStringSet Name;
        public Method PreTest;
        public Method Test;
        public Method PostTest;
        public Method Run;
        public TestState TestState;
        public SampleInfo SampleInfo;
        public TestInfo TestInfo;
        public TAStringSet Layout;
        public CalibrationSetIDs CalibrationSetIDs;

        public Procedure() { }

        public Procedure(bool instOffline, object source) : base(instOffline, source) { }

        /// <summary>
        /// This back-reference is set only by the Sequence methods above, and it is null after
        /// deserialization or copying until one of them runs.
        /// </summary>
        [XmlIgnore]
        public Sequence Sequence { get; set; }

        [XmlIgnore]
        public string SequenceId
        {
            // An unlinked procedure reports "" instead of throwing.
            get { return Sequence == null ? "" : Sequence.Id; }
        }

        [XmlIgnore]
        public bool InstOffline
        {
            get { return instOffline; }
            set
            {
                instOffline = value;
                // Only direct sections such as Test, SampleInfo and TestInfo get the flag; their
                // segments and value sets are left alone, and fields that are not ExperimentBase
                // are skipped by the as-cast.
                foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    ExperimentBase part = field.GetValue(this) as ExperimentBase;
                    if (part != null)
                        part.instOffline = value;
                }
            }
        }
    }

    [Serializable]
    [XmlInclude(typeof(Segment))]
    public class Method : ExperimentBase
    {
        [XmlAttribute]
        public string type = "Method";
        public TAStringSet Name;
        public TAStringSet Description;
        public TAStringSet Comments;
        public TAStringSet Layout;
        /// <summary>
        /// Starts empty so that segments can be appended and walked without a null check.
        /// </summary>
        public TAList<Segment> Segments = new TAList<Segment>();

        public Method() { }

        public Method(bool instOffline, object source) : base(instOffline, source) { }
    }

    /// <summary>
    /// One step of a method: its kind (type), the text it shows (FormatString, "name|argument
    /// formats") and its argument values.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TADoubleSet))]
    [XmlInclude(typeof(TAIntSet))]
    [XmlInclude(typeof(TAStringSet))]
    [XmlInclude(typeof(TABoolSet))]
    [XmlInclude(typeof(TAListSet<double>))]
    [XmlInclude(typeof(TAListSet<int>))]
    [XmlInclude(typeof(TAListSet<bool>))]
    [XmlInclude(typeof(TAListSet<string>))]
    [XmlInclude(typeof(TAArrayList))]
    public class Segment : ExperimentBase
    {
        [XmlAttribute]
        public string type = "Segment";
        public string Description;
        public string FormatString;
        /// <summary>
        /// Arguments are declared as object, so XmlSerializer needs the XmlInclude types above to
        /// write and read each argument's runtime type.
        /// </summary>
        public List<object> Arguments = new List<object>();

        public Segment() { }

        public Segment(bool instOffline, object source) : base(instOffline, source) { }
    }
}
