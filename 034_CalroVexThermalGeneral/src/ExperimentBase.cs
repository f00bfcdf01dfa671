using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using System.IO;
using System.ComponentModel;
using CalroVex.XmlRpc.Properties;
using System.Xml;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace CalroVex.ThermalGeneral
#pragma warning restore 1591
{
    /// <summary>
    /// Base class for experiment elements
    /// </summary>
    [Serializable]
    public class ExperimentBase
    {
        /// <summary>
        /// Returns a list of all variable names from the instance fields
        /// </summary>
        [XmlIgnore]
        public TAList<string> variableNames;
        /// <summary>
        /// Offline instrument
        /// </summary>
        [XmlIgnore]
        public bool instOffline;

        /// <summary>
        /// All objects GUID list
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> keyChain = new Dictionary<string, string>();
        /// <summary>
        /// All objects GUID based treeview
        /// </summary>
        [XmlIgnore]
        public TreeNode GuidTree = new TreeNode();

        /// <summary>
        /// constructor
        /// </summary>
        public ExperimentBase() { variableNames = GetVariableNames(); }

        /// <summary>
        /// The constructor for deserialization and copy.
        /// Usage: 1)a new ExperimentBase instance = new ExperimentBase(instOffline, null), for exmple, a new Sequence, or a new Segment
        ///        2)a copy:                      = new ExperimentBase(instOffline, ExperimentBase deserializedInstane), for exmple, a new Sequence, or a new Segment
        /// </summary>
        /// <param name="instOffline"></param>
        /// <param name="source"></param>
        public ExperimentBase(bool instOffline, object source)
        {
            variableNames = GetVariableNames();
            // With a null source the object is left at its defaults, apart from the instOffline
            // argument, which is stored.
            this.instOffline = instOffline;
            if (source == null)
                return;
            // DeclaredOnly limits the copy to fields declared on the runtime type itself, so
            // fields inherited from ExperimentBase, such as keyChain and GuidTree, are not copied
            // and keep the fresh values this instance got at construction.
            FieldInfo[] myFieldInfo = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo myfield in myFieldInfo)
            {
                // Each field is copied by kind: nested experiment elements and TAList values are
                // rebuilt through their (bool, object) constructor, so the copy gets its own
                // children; other BaseInterface types are rebuilt through a one-argument
                // constructor; every other value, including other reference types, is assigned as
                // it stands and so stays shared with the source.
                object fsrc = myfield.GetValue(source);
                Object fd = null;
                if (fsrc == null)
                    fd = null;
                else if (fsrc is ExperimentBase)
                    fd = Activator.CreateInstance(fsrc.GetType(), new[] { instOffline, fsrc}) ;
                else
                {
                    string fsrcfullName = fsrc.GetType().FullName;
                    // The match needs IndexOf to be greater than zero, so a namespace prefix must
                    // come before ".XmlRpc.BaseInterface.TAList"; a type name that begins with
                    // that text would not match.
                    if (fsrcfullName != null && fsrcfullName.IndexOf(".XmlRpc.BaseInterface.TAList", StringComparison.Ordinal) > 0 )
                        fd = Activator.CreateInstance(fsrc.GetType(), new[] { instOffline, fsrc });          //xmlrpc tatype
                    else
                    {
                        string fsrcBasefullName = fsrc.GetType().FullName;
                        if (fsrcBasefullName != null && fsrcBasefullName.IndexOf(".XmlRpc.BaseInterface.", StringComparison.Ordinal) > 0 )
                            fd = Activator.CreateInstance(fsrc.GetType(), new[] { fsrc });       //xmlrpc base type
                        else
                            fd = fsrc;
                    }
                }
                myfield.SetValue(this, fd);


            }//end of field solution

            PropertyInfo[] myPropertyInfo = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (PropertyInfo myproperty in myPropertyInfo)
            {
                // Read-only properties are skipped because SetValue would throw on them.
                if (!myproperty.CanWrite)       //read_only, omit
                    continue;
                object value = myproperty.GetValue(source, null);
                // The offline flag passed in wins over the source's value, so a copy follows the
                // caller's instrument state.
                if (myproperty.Name == "InstOffline")
                {
                    value = instOffline;
                }
                // Every writable "Id" property gets a new GUID instead of the source value. A copy
                // therefore never has the same ID as its source, which the uniqueness checks
                // against keyChain in the insert and add paths depend on. Nested elements built
                // above repeat this, so they get new IDs too.
                myproperty.SetValue(this, (myproperty.Name == "Id" ? Guid.NewGuid().ToString() : value),null);
            }//end of property solution
            // variableNames is not null after the first call, so this returns the cached list
            // unless the field copy above set it to null.
            variableNames = GetVariableNames();
        }

        /// <summary>
        /// Retruns name of all vaiable fields. For setting variable parameter fields.
        /// </summary>
        public TAList<string> GetVariableNames()
        {
            // The list is built once and cached. Later changes to the instance's fields do not
            // change it.
            if (variableNames == null)
            {
                variableNames = new TAList<string>();
                // Only fields declared on the runtime type are listed, not inherited ones. For
                // example, a Segment lists its own fields and not keyChain or GuidTree.
                FieldInfo[] myFieldInfo = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                foreach (FieldInfo myfield in myFieldInfo)
                {
                    variableNames.Add(myfield.Name);
                }
            }
            return variableNames;
        }

        /// <summary>
        /// Gets type of an experiment object, for example: Segment
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public Type GetExpDataType(string typeName)
        {
            // Load the assembly in order to creawte objets based on their names defined in element names in Sequences.
            Assembly assem = Assembly.GetAssembly(typeof(Experiment));
            string asName = typeof(Experiment).FullName;
            if (asName != null)
            {
                // The type name is looked up in the namespace of Experiment. For example,
                // "Segment" becomes "<namespace of Experiment>.Segment". Assembly.GetType returns
                // null when no such type exists in that assembly.
                string fullTypeName = asName.Substring(0, typeof(Experiment).FullName.LastIndexOf('.') + 1) + typeName;

                Type ExpObjType = assem.GetType(fullTypeName);
                return ExpObjType;
            }
            return null;
        }

        /// <summary>
        /// Gets data from an experiment object by variable name
        /// </summary>
        /// <param name="instance">Experiment object type</param>
        /// <param name="variableName"></param>
        /// <param name="type">type of the varable</param>
        /// <returns></returns>
        public object GetVaraibleData(object instance, string variableName, out Type type)
        {
            type = null;
            // Fields are matched by exact case, while the property fallback below ignores case. So
            // "name" can find a property Name but not a field Name.
            var fieldInfo = instance.GetType().GetField(variableName,
                BindingFlags.Public | BindingFlags.Instance);
            object data;
            if (fieldInfo == null)
            {
                // try GetProperty
                var property = instance.GetType().GetProperty(variableName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                // When no member matches, the caller gets null with type left null, and a
                // notification with code 4526 is raised. No exception is thrown.
                if (property == null)
                {
                    string msg = string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.ExperimentBase_GetVaraibleData_Variable_named___0___could_not_been_found_in__1__object,
                        variableName, instance.GetType().Name);
                    BrivoTo.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Settings,
                        4526, msg);
                    return null;
                }
                data = property.GetValue(instance, BindingFlags.IgnoreCase,
                    null /* binder */, null, null /* culture */);
                type = property.PropertyType;
            }
            else
            {
                data = fieldInfo.GetValue(instance);
                // Make sure TestType is updated.
                if (data == null && variableName == "_testType")
                {
                    TestInfo t = instance as TestInfo;
                    if (t != null)
                    {
                        t.LoadTestType();
                        data = t._testType;
                    }
                }
                type = fieldInfo.FieldType;
            }
            return data;
        }


        /// <summary>
        /// Sets an object's value by its field name
        /// </summary>
        /// <param name="instance">Experiment object type</param>
        /// <param name="variableName">Field name of an experiment instance</param>
        /// <param name="value">Value for setting</param>
        /// <exception cref="System.ArgumentException">
        /// No such variable has been defineded.
        /// </exception>
        public void SetVariableData(object instance, string variableName, object value)
        {
            // A null instance or name is checked first. An empty name is rejected separately,
            // because no member has that name.
            CalroVex.XmlRpc.CheckArgument.EnsureNotNull(instance, variableName);
            if (variableName == string.Empty)
                throw new ArgumentException("variableName");

            var fieldInfo = instance.GetType().GetField(variableName,
                BindingFlags.Public | BindingFlags.Instance);
            if (fieldInfo == null)
            {
                // try GetProperty
                var property = instance.GetType().GetProperty(variableName,
                    BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                {
                    string msg = string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.ExperimentBase_GetVaraibleData_Variable_named___0___could_not_been_found_in__1__object,
                        variableName, instance.GetType().Name);
                    // When no member matches, a notification with code 4528 is raised and nothing
                    // is set. The caller gets no exception.
                    BrivoTo.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Settings,
                        4528, msg);
                    return;
                }
                // The value is passed on as it is. A value of the wrong type makes the reflection
                // call throw; it is not converted.
                property.SetValue(instance, value, null);
                return;
            }
            fieldInfo.SetValue(instance, value);
        }

        /// <summary>
        /// This method would be called after object is desrialized.
        /// This is a hack to put post-processing of deserialized objects.
        /// If prototype is changed in object, object is also changed after deserialization.
        /// </summary>
        /// <param name="objDeserialized">deserialized target object</param>
        /// 
        public void PostDeserialize(Object objDeserialized)
        {
            if (objDeserialized == null)
                return;
            // if there was a class change, then we need to do something
            string objType = objDeserialized.GetType().ToString();

            // The check is on the type name's ending, and the cast below must then succeed before
            // any work is done.
            if (objType.EndsWith("DataFileHeader"))
            {
                DataFileHeader objDF = objDeserialized as DataFileHeader;
                if (objDF != null)
                    ExchangeDataFileHeaderSerialNumbers(objDF);
            }

        }
        /// <summary>
        /// Mirror function meant to be done after prototype change is made to DataFileHeader
        /// </summary>
        /// <param name="dfHeader"></param>
        private static void ExchangeDataFileHeaderSerialNumbers(DataFileHeader dfHeader)
        {
            // A header type that has neither a Configuration nor a Preferences field is left
            // unchanged.
            if (dfHeader.GetType().GetField("Configuration") == null && dfHeader.GetType().GetField("Preferences") == null) //this is added to support V2 data files when Perfernce creates a dfh
                return;

            // Both parts must declare CellSerialNumber before they are read, so the direct member
            // access below only runs on matching shapes.
            if (dfHeader.Configuration.GetType().GetField("CellSerialNumber") == null || dfHeader.Preferences.GetType().GetField("CellSerialNumber") == null)
                return;

            // The serial number only flows from Preferences to Configuration, and only when
            // Configuration has none. An existing value is never overwritten.
            if (dfHeader.Configuration.CellSerialNumber == null && dfHeader.Preferences.CellSerialNumber != null)//empty configFile copied from disk
            {
                dfHeader.Configuration.CellSerialNumber = dfHeader.Preferences.CellSerialNumber;
                return;
            }
        }

        /// <summary>
        /// This method would be called before object is serialized.
        /// This is a hack to put pre-processing on top of serialized objects.
        /// </summary>
        /// <param name="objTobeSerialized">target object to be serialized</param>
        public void PreSerialize(Object objTobeSerialized)
        {
            if (objTobeSerialized == null)
                return;
            // if there was a class change, then we need to do something
            string objType = objTobeSerialized.GetType().ToString();
            // Serialization runs the same one-way copy as deserialization, so the saved header
            // carries the serial number too.
            if (objType.EndsWith("DataFileHeader"))
            {
                DataFileHeader objDF = objTobeSerialized as DataFileHeader;
                if (objDF != null)
                    ExchangeDataFileHeaderSerialNumbers(objDF);
            }
        }

        /// <summary>
        /// Create a sequences object by Deserializing from XML.
        /// </summary>
        /// <param name="type">type of created object to serialized from string</param>
        /// <param name="xmlString">xml source used to create the object</param>
        /// <returns>deserialized object</returns>
        public object ExpDeSerializeSequences(Type type, string xmlString)
        {
            // The call only works when the requested type equals this instance's runtime type. Any
            // other type returns null.
            if (type != GetType())
                return null;
            MemoryStream objMemStr = null;
            XmlTextReader objXmlTextReader = null;
            //user ctor with param bool
            object objDeserialized = type == typeof(Experiment) ? new Experiment(instOffline, null) : Activator.CreateInstance(type);
            try
            {
                // The XML is always read as a list of Sequence, whatever type was asked for. For a
                // non-Experiment type, that list replaces the created object.
                XmlSerializer objXmlSerializer = new XmlSerializer(typeof(TAList<Sequence>));
                byte[] byteArray = (new UTF8Encoding()).GetBytes(xmlString);
                objMemStr = new MemoryStream(byteArray);
                objXmlTextReader = new XmlTextReader(objMemStr);
                // A null XmlResolver stops the reader from resolving external entities or DTDs
                // named in the XML.
                objXmlTextReader.XmlResolver = null;

                // Order matters here: the sequences are assigned first, then their events are
                // attached, and only then is the tree rebuilt, so the new IDs are registered in
                // keyChain and GuidTree.
                if (objDeserialized is Experiment)
                {    
                    ((Experiment)objDeserialized).Sequences = (TAList<Sequence>)objXmlSerializer.Deserialize(objXmlTextReader);
                    ((Experiment)objDeserialized).AddSequencesEvent();
                    ((Experiment)objDeserialized).RefreshObjecTree(changTypes.ADD);
                }
                else
                    objDeserialized = objXmlSerializer.Deserialize(objXmlTextReader);
            }
            catch (Exception exc)
            {
                // On failure the error is reported with code 4503, and the object created above is
                // still returned. For an Experiment that means one without the loaded sequences.
                BrivoTo.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Settings, 
                    4503, Resources.ExperimentBase_ExpDeSerializeSequences_, exc);
            }
            finally
            {
                // Reader and stream are closed in finally, so they are released on both success
                // and failure.
                if (objXmlTextReader != null)
                    objXmlTextReader.Close();
                if (objMemStr != null)
                    objMemStr.Close();
            }
            return objDeserialized;
        }

        /// <summary>
        /// Create a experiment object of given type(special for serialization/deserialization).
        /// </summary>
        /// <param name="objType">type of Experiment class based object</param>
        /// <param name="args">for new instance of Ctor with params
        ///                      :[0]=instOffline bool, [1]=source object
        /// </param>
        /// <returns>a new Experiment object</returns>
        /// <exception cref="NotImplementedException">
        ///     The specified type has not been implemetente.
        ///     This exception is thrown when sequences.xsd change but ExperimentBase.cs
        ///     has not been modified.
        /// </exception>
        public object CreateExperimentObject([Localizable(false)]string objType, object[] args)
        {
        // args is positional: [0] is the offline flag as bool and [1] is the source to copy, or
        // null for a new object. A wrong type in [0] makes the cast throw.
        if (objType == "Sequence")
                return new Sequence((bool)args[0], args[1] as Sequence);
            if (objType == "Procedure")
            {
                // An empty args array gives a plain new Procedure. Other arities use the copy
                // constructor.
                return args.Length == 0 ? new Procedure() : new Procedure((bool)args[0], args[1] as Procedure);
            }
            if (objType == "Method")
                return new Method((bool)args[0], args[1] as Method);
            if (objType == "Segment")
            {
                // For Segment, the number of args picks the constructor: one arg copies the given
                // Segment, none gives a new one, and two use the offline-aware copy constructor.
                return args.Length == 1 ? new Segment((Segment)args[0]) : args.Length == 0 ? new Segment() : new Segment((bool)args[0], args[1] as Segment);
            }
            if (objType == "SampleInfo")
                return args.Length == 0 ? new SampleInfo() : new SampleInfo((bool)args[0], args[1] as SampleInfo);
            if (objType == "TestInfo")
                return new TestInfo((bool)args[0], args[1] as TestInfo);
            if (objType == "TestState")
                return new TestState((bool)args[0], args[1] as TestState);
            if (objType == "ScheduleTime")
                return new ScheduleTime((bool)args[0], args[1] as ScheduleTime);
            if (objType == "CustomDataObjects")
                return new CustomDataObjects();
            if (objType == "StatusBlock")
                return new StatusBlock();
            if (objType == "DataFileHeader")
                return new DataFileHeader();
            // GDM and Preferences ignore args and take this instance's offline flag.
            if (objType == "GDM")
                return new GDM(instOffline, null);
            if (objType == "Preferences")
                return new Preferences(instOffline, null);
            if (objType == "CalibrationSetIDs")
                return args.Length == 0 ? new CalibrationSetIDs() : new CalibrationSetIDs(args[0] as string);
            // Any name not listed here throws, so each new element type must be added to this
            // list.
            throw new NotImplementedException(Resources.ExperimentBase_CreateExperimentObject_The_specified_object_type_has_not_been_implemented);
        }

        /// <summary>
        /// The returned ID is the key looked up in keyChain and the tree. Experiment always maps to
        /// "Root".
        /// </summary>
        private string getObjectID(object obj)
        {
            string id;
            if (obj is Experiment)
                id = "Root";
            else if (obj is Sequence)
                id = (obj as Sequence).Id;
            else if (obj is Procedure)
                id = (obj as Procedure).Id;
            else if (obj is Method)
                id = (obj as Method).Id;
            else if (obj is Segment || obj.GetType().BaseType == typeof(Segment))
                id = ((Segment)obj).Id;
            else
                throw new InvalidDataException(Resources.ExperimentBase_getObjectID_Unsupported_object_type);
            return id;
        }

        private object getObjectByFullPath(string fullPath)
        {
            var exp = this as Experiment;
            if (exp != null)
            {
                TAList<Sequence> seqs = exp.Sequences;
                // get hierarchal element ids in fullPath
                // It may end up with 6 elements for example: 0.Root/1.Sequence0/0.Procedure0
                // It may end up with 8 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/
                // It may end up with 10 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/7.Segment1
                // Use string split to get the exact segment indexs
                // index[0] : Index of layer, for example index[0] is 0 in ("0.Root/1.Sequence0")
                // index[1] : Name of layer Elements for example "Root" in ("0.Root")
                // index[2] : Index of Sequence elements in fullPath for example index[2] is 1 in ("0.Root/1.Sequence0/0.Procedure0"), and is 0 in ("0.Root/0.Sequence0/0.Procedure0")
                // index[3] : Sequence name, example :1.Sequence0, which include "Sequence0"
                // index[4] : Index of Procedure elements in fullPath for example index[4] is 0 in ("0.Root/1.Sequence0/0.Procedure0"), index[4] is 2 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/2.Segment1")
                // index[5] : Procedure name, example :0.Procedure0 ,which include "Procedure0"
                // index[6] : Index of Method elements in fullPath for example index[6] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method"), index[6] is 1 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/2.Segment1")
                // index[7] : Method name, example :1.Method, ,which include "Method"
                // index[8] : Index of Segment elements in fullPath for example index[8] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method/2.Segment1")
                // index[9] : segment name, example :2.Segment0, which include "Segment0"
                string[] index = fullPath.Split('.', '/');
                // The path comes from FindObjectNodeByID as pairs of "index/name" joined by '.'.
                // Splitting on both characters gives two entries per level, so the length gives
                // the depth. For example, "0/Root.1/<seq id>.0/<proc id>" splits into 6 parts and
                // resolves to seqs[1].Procedures[0]. Node names must not contain '.' or '/', or
                // the count shifts.
                switch (index.Length)
                {
                    case 10://SegmentValue
                        // The indexes are tree node positions, so they are only right while the
                        // tree order matches the list order. That is why every change ends with
                        // RefreshObjecTree.
                        return seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments[Convert.ToInt32(index[8])];
                    case 8://TestValue
                        return seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test;
                    case 6://ProcedureValue
                        return seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])];
                    case 4://SequenceValue
                        return seqs[Convert.ToInt32(index[2])];
                    case 2://Root
                        return this;
                    default:
                        throw new ArgumentOutOfRangeException("fullPath");
                }
            }
            // On anything that is not an Experiment, nothing is resolved and the result is null.
            return null;
        }

        private void setObjectByFullPath(string fullPath, [Localizable(false)]string type, object value)
        {
            var exp = this as Experiment;
            if (exp != null)
            {
                TAList<Sequence> seqs = exp.Sequences;

                // check that guid isn't already used by another object in the system
                string guid = getObjectID(value);
                // A duplicate ID is allowed only when it already appears in the path being
                // replaced. This lets an object be written back over itself, while an ID used
                // elsewhere is rejected.
                if (keyChain.ContainsKey(guid) && !fullPath.Contains(guid))
                {
                    throw new ArgumentException(Resources.ExperimentBase_setObjectByFullPath_The_object_ID_is_not_unique_in_the_system, "value");
                }

                // get hierarchal element ids in fullPath
                // It may end up with 8 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/
                // It may end up with 10 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment0
                // Use string split to get the exact segment indexs
                // index[0] : Index of layer, for example index[0] is 0 in ("0.Root/1.Sequence0")
                // index[1] : Name of layer Elements for example "Root" in ("0.Root")
                // index[2] : Index of Sequence elements in fullPath for example index[2] is 1 in ("0.Root/1.Sequence0/0.Procedure0"), and is 0 in ("0.Root/0.Sequence0/0.Procedure0")
                // index[3] : Sequence name, example :1.Sequence0, which include "Sequence0"
                // index[4] : Index of Procedure elements in fullPath for example index[4] is 0 in ("0.Root/1.Sequence0/0.Procedure0"), index[4] is 2 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/3.Segment1")
                // index[5] : Procedure name, example :0.Procedure0 ,which include "Procedure0"
                // index[6] : Index of Method elements in fullPath for example index[6] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method"), index[6] is 1 in ("0.Root/0.Sequence0/2.Procedure0/3.Method/3.Segment1")
                // index[7] : Method name, example :1.Method, ,which include "Method"
                // index[8] : Index of Segment elements in fullPath for example index[8] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment1")
                // index[9] : segment name, example :3.Segment0, which include "Segment0"
                string[] index = fullPath.Split('.', '/');
                switch (index.Length)
                {
                    // Each depth takes only its matching type name, so a replacement cannot change
                    // the kind of element in that position.
                    case 10://Segment Value
                        if ("Segment" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Segment_, type), "value" );
                        }
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments[Convert.ToInt32(index[8])] = (Segment)value;
                        break;
                    case 8://Method Value
                        if ("Method" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Method_, type), "value");
                        }
                        // Depth 8 is the method node, and its value replaces the procedure's whole
                        // Test, not one segment.
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test = (Method)value;
                        break;
                    case 6://Procedure Value
                        if ("Procedure" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Procedure_, type), "value");
                        }
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])] = (Procedure)value;
                        break;
                    case 4://Sequence Value
                        if ("Sequence" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Sequence_, type), "value");
                        }
                        seqs[Convert.ToInt32(index[2])] = (Sequence)value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fullPath", Resources.ExperimentBase_setObjectByFullPath_Invalid_fullPath_);
                }
            }
            // The tree is refreshed even when this is not an Experiment and nothing changed.
            RefreshObjecTree(changTypes.EDIT);
        }


        private void deleteObjectByFullPath(string fullPath, [Localizable(false)]string type)
        {
            var exp = this as Experiment;
            if (exp != null)
            {
                TAList<Sequence> seqs = exp.Sequences;
                // get hierarchal element ids in fullPath
                // It may end up with 6 elements for example: 0.Root/1.Sequence0/0.Procedure0
                // It may end up with 8 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/
                // It may end up with 10 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment0
                // Use string split to get the exact segment indexs
                // index[0] : Index of layer, for example index[0] is 0 in ("0.Root/1.Sequence0")
                // index[1] : Name of layer Elements for example "Root" in ("0.Root")
                // index[2] : Index of Sequence elements in fullPath for example index[2] is 1 in ("0.Root/1.Sequence0/0.Procedure0"), and is 0 in ("0.Root/0.Sequence0/0.Procedure0")
                // index[3] : Sequence name, example :1.Sequence0, which include "Sequence0"
                // index[4] : Index of Procedure elements in fullPath for example index[4] is 0 in ("0.Root/1.Sequence0/0.Procedure0"), index[4] is 2 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/2.Segment1 ")
                // index[5] : Procedure name, example :0.Procedure0 ,which include "Procedure0"
                // index[6] : Index of Method elements in fullPath for example index[6] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method"), index[6] is 1 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/2.Segment1")
                // index[7] : Method name, example :1.Method, ,which include "Method"
                // index[8] : Index of Segment elements in fullPath for example index[8] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method/ 2.Segment1")
                // index[9] : segment name, example :2.Segment0, which include "Segment0"
                string[] index = fullPath.Split('.', '/');
                switch (index.Length)
                {
                    case 10://Segment Value                              
                        if ("Segment" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Segment_, type), "type");
                        }
                        // Deleting a segment removes only the list entry. Its ID is left to the
                        // tree refresh.
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments.RemoveAt(Convert.ToInt32(index[8]));
                        break;
                    case 8://Method Value
                        // Methods cannot be deleted by path. Depth 8 always throws, whatever type
                        // was given.
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Method_, type), "type");
                    case 6://Procedure Value
                        if ("Procedure" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Procedure_, type), "type");
                        }
                        seqs[Convert.ToInt32(index[2])].Procedures.RemoveAt(Convert.ToInt32(index[4]));
                        // index[5] and index[3] are the node names, which are the element IDs, so
                        // the removed element's ID is dropped from keyChain. Children removed with
                        // it are only cleared by the refresh below.
                        if (keyChain.ContainsKey(index[5]))
                            keyChain.Remove(index[5]);//Procedure GUID
                        break;
                    case 4://Sequence Value
                        if ("Sequence" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Sequence_, type), "type");
                        }
                        seqs.RemoveAt(Convert.ToInt32(index[2]));
                        if (keyChain.ContainsKey(index[3]))
                            keyChain.Remove(index[3]);//Sequence GUID
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fullPath", Resources.ExperimentBase_setObjectByFullPath_Invalid_fullPath_);
                }
            }
            RefreshObjecTree(changTypes.DELETE);
        }

        private void insertObjectByFullPath(string fullPath, [Localizable(false)] string type, object value)
        {
            var exp = this as Experiment;
            if (exp != null)
            {
                TAList<Sequence> seqs = exp.Sequences;

                // check that guid isn't already in the system
                string guid = getObjectID(value);
                // Unlike replacement, inserting rejects any ID already in keyChain. A copy made
                // through the (bool, object) constructor has a new ID and passes.
                if (keyChain.ContainsKey(guid))
                {
                    throw new ArgumentException(Resources.ExperimentBase_setObjectByFullPath_The_object_ID_is_not_unique_in_the_system, "value");
                }
                
                // get hierarchal element ids in fullPath
                // It may end up with 8 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/
                // It may end up with 10 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment0
                // Use string split to get the exact segment indexs
                // index[0] : Index of layer, for example index[0] is 0 in ("0.Root/1.Sequence0")
                // index[1] : Name of layer Elements for example "Root" in ("0.Root")
                // index[2] : Index of Sequence elements in fullPath for example index[2] is 1 in ("0.Root/1.Sequence0/0.Procedure0"), and is 0 in ("0.Root/0.Sequence0/0.Procedure0")
                // index[3] : Sequence name, example :1.Sequence0, which include "Sequence0"
                // index[4] : Index of Procedure elements in fullPath for example index[4] is 0 in ("0.Root/1.Sequence0/0.Procedure0"), index[4] is 2 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/3.Segment1")
                // index[5] : Procedure name, example :0.Procedure0 ,which include "Procedure0"
                // index[6] : Index of Method elements in fullPath for example index[6] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method"), index[6] is 1 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/3.Segment1")
                // index[7] : Method name, example :1.Method, ,which include "Method"
                // index[8] : Index of Segment elements in fullPath for example index[8] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment1")
                // index[9] : segment name, example :2.Segment0, which include "Segment0"
                string[] index = fullPath.Split('.', '/');
                switch (index.Length)
                {
                    case 10://Segment Value
                        if ("Segment" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Segment_, type), "value");
                        }
                        // The new element takes the position of the element the path points to,
                        // and that element and the ones after it move down by one.
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments.Insert(Convert.ToInt32(index[8]), (Segment)value);
                        break;
                    case 8://Method Value
                        // A method cannot be inserted. Depth 8 always throws.
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Method_, type), "value");
                    case 6://Procedure Value
                        if ("Procedure" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Procedure_, type), "value");
                        }
                        seqs[Convert.ToInt32(index[2])].Procedures.Insert(Convert.ToInt32(index[4]), (Procedure)value);
                        break;
                    case 4://Sequence Value
                        if ("Sequence" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Sequence_, type), "value");
                        }
                        seqs.Insert(Convert.ToInt32(index[2]), (Sequence)value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fullPath", Resources.ExperimentBase_setObjectByFullPath_Invalid_fullPath_);
                }
            }
            // The refresh puts the new element and the shifted positions into the tree, so paths
            // taken before the insert are no longer valid.
            RefreshObjecTree(changTypes.INSERT);
        }

        private void addObjectByFullPath(string fullPath, [Localizable(false)]string type, object value)
        {
            var exp = this as Experiment;
            if (exp != null)
            {
                TAList<Sequence> seqs = exp.Sequences;
                // check that guid isn't already in the system
                string guid = getObjectID(value);
                // Adding also rejects any ID that keyChain already holds.
                if (keyChain.ContainsKey(guid))
                {
                    throw new ArgumentException(Resources.ExperimentBase_setObjectByFullPath_The_object_ID_is_not_unique_in_the_system, "value");
                }
                // get hierarchal element ids in fullPath
                // It may end up with 8 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/
                // It may end up with 10 elements for example: 0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment0
                // Use string split to get the exact segment indexs
                // index[0] : Index of layer, for example index[0] is 0 in ("0.Root/1.Sequence0")
                // index[1] : Name of layer Elements for example "Root" in ("0.Root")
                // index[2] : Index of Sequence elements in fullPath for example index[2] is 1 in ("0.Root/1.Sequence0/0.Procedure0"), and is 0 in ("0.Root/0.Sequence0/0.Procedure0")
                // index[3] : Sequence name, example :1.Sequence0, which include "Sequence0"
                // index[4] : Index of Procedure elements in fullPath for example index[4] is 0 in ("0.Root/1.Sequence0/0.Procedure0"), index[4] is 2 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/3.Segment1")
                // index[5] : Procedure name, example :0.Procedure0 ,which include "Procedure0"
                // index[6] : Index of Method elements in fullPath for example index[6] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method"), index[6] is 1 in ("0.Root/0.Sequence0/2.Procedure0/1.Method/3.Segment1")
                // index[7] : Method name, example :1.Method, ,which include "Method"
                // index[8] : Index of Segment elements in fullPath for example index[8] is 2 in ("0.Root/1.Sequence0/0.Procedure0/2.Method/3.Segment1")
                // index[9] : segment name, example :2.Segment0, which include "Segment0"
                string[] index = fullPath.Split('.', '/');
                // Here the path names the owner, not a slot: the root takes sequences, a sequence
                // takes procedures, and a procedure takes segments into its Test or procedures
                // into its own sequence.
                switch (index.Length)
                {
                    case 10://Segment Value
                        if ("Segment" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Segment_, type), "value");
                        }
                        // Depth 10 is a segment as owner. A segment value is appended to the
                        // segments of the procedure holding it.
                        seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments.Add((Segment)value);
                        break;
                    case 8://Method Value
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Method_, type), "value");
                    case 6://Procedure Value
                        if ("Segment" == type)
                        {
                            // A procedure with no Test gets an empty Method first, so the segment
                            // has a list to go into.
                            if (seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test == null)
                            {
                                seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test = new Method();
                            }
                            seqs[Convert.ToInt32(index[2])].Procedures[Convert.ToInt32(index[4])].Test.Segments.Add((Segment)value);
                        }
                        else if ("Procedure" == type)
                        {
                            if ("Procedure" == type)
                            {
                                // A procedure added under a procedure is appended to the end of
                                // that procedure's sequence, not next to it.
                                seqs[Convert.ToInt32(index[2])].Procedures.Add((Procedure)value);
                            }
                            else
                            {
                                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                    Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Procedure_, type), "value");
                            }
                        }

                        // At depth 6, any type other than Segment or Procedure falls through
                        // without error or change.
                        break;
                    case 4://Sequence Value
                        // A sequence owner only accepts procedures, appended at the end.
                        if ("Procedure" == type)
                        {
                            seqs[Convert.ToInt32(index[2])].Procedures.Add((Procedure)value);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Procedure_, type), "value");
                        }
                        break;
                    case 2://"Root"
                        if ("Sequence" != type)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                Resources.ExperimentBase_setObjectByFullPath_The_objec_argument_type_is__0__which_does_not_match_the_required_type_Sequence_, type), "value");
                        }
                        // Sequences are only added at the root, and they go to the end of the
                        // list.
                        seqs.Add((Sequence)value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fullPath", Resources.ExperimentBase_setObjectByFullPath_Invalid_fullPath_);
                }
            }
            RefreshObjecTree(changTypes.ADD);
        }





        private static void checkObject(string type, ref object value)
        {
            if (value == null)
                throw new ArgumentException(Resources.ExperimentBase_checkObject_Value_cannot_be_null, "value");
            Type baseType = value.GetType().BaseType;
            // The value passes when its own type name or its direct base type's name equals the
            // given type. A value whose base type is null is not checked against the name.
            if ((baseType != null) && (value.GetType().Name != type) && (baseType.Name != type))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    Resources.ExperimentBase_checkObject_Object_is__0__type_that_does_not_match_the_specified_type__1__, value.GetType().Name, type), "type");
        }

        /// <summary>
        /// This method search the guid in all experiment element's guid tree.
        /// </summary>
        /// <param name="guid">the guid of the object in search</param>
        /// <param name="type">the name of the "CalroVex.XmlRpc.Experiment" class member to be searched</param>
        /// <returns>an experiment element which matched the given guid</returns>
        public object GetObjectByID(string guid, [Localizable(false)]string type)
        {
            // A null or empty ID with type "Sequence" gives the first sequence, or null when there
            // are none.
            if (String.IsNullOrEmpty(guid) && type == "Sequence")//all Sequence out
            {
                Experiment ex = this as Experiment;
                return ex != null && ex.Sequences.Count <= 0 ? null : ex != null ? ex.Sequences[0] : null;
            }
            // look/search for guid in guidTree
            string fullPath = "";
            // The tree is rebuilt before the search, so objects added since the last change can be
            // found.
            RefreshObjecTree(changTypes.FIND);
            TreeNode rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
            if (rc == null)
            {
                // On a miss the tree is rebuilt once more and searched again before the lookup
                // gives up.
                RefreshObjecTree(changTypes.FIND);
                rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
                if (rc == null)
                {
                    //special rule for backward compatiblity for old data file, the guid tree rule is changed for 10.1.1.

                    if (guid == "Root" && type == "Experiment")//old data file does not have the "Root" in the tree but everything is in the 
                    {
                        Experiment ex = this as Experiment;
                        return ex != null ? ex.Sequences : null;   //root node in the tree which is not base and does not have a guid
                    }
                    return null;
                }
            }
            object rv = getObjectByFullPath(fullPath);
            // A found object whose type does not match the name throws here, even though a miss
            // returns null.
            if (rv != null)
                checkObject(type, ref rv);
            return rv;
        }

        /// <summary>
        /// Sets an object's value by guid.
        /// </summary>
        /// <param name="guid">guid of the object</param>
        /// <param name="type">type of the object</param>
        /// <param name="value">value of the object</param>
        /// <exception cref="System.ArgumentException">
        /// Value is not allowed to be null.
        /// No such guid entered.
        /// Object is of a type that doesn't match the specified type.
        /// </exception>
        public void SetObjectByID(string guid, string type, object value)
        {
            // Type and null are checked before any lookup, so a bad value fails even when the ID
            // exists.
            checkObject(type, ref value);
            string fullPath = "";
            // No refresh runs first, so the ID must already be in the current tree.
            TreeNode rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
            if( rc == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ExperimentBase_SetObjectByID_No_object_with_the_guid__0__, guid), "guid");
            setObjectByFullPath(fullPath, type, value);
        }

        /// <summary>
        /// delete  an experiment Element from GuidTree according to its guid. 
        /// </summary>
        /// <param name="guid">guid of the object</param>
        /// <param name="type">type of the object</param>
        public void DeleteObjectByID(string guid, string type)
        {
            string fullPath = "";
            TreeNode rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
            // An unknown ID is ignored without error, unlike SetObjectByID, which throws.
            if (rc == null)//No such guid entered
                return;
            deleteObjectByFullPath(fullPath, type);
        }

        /// <summary>
        /// insert an experiment Element from GuidTree according to its guid.
        /// </summary>
        /// <param name="guid">guid of the object</param>
        /// <param name="type">type of the object</param>
        /// <param name="value">value of the object</param>
        public void InsertObjectAtID(string guid, string type, object value)
        {
            checkObject(type, ref value);
            string fullPath = "";
            TreeNode rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
            if (rc == null)
            {
                // One rebuild is tried on a miss. If the ID is still missing, nothing is inserted
                // and nothing is reported.
                RefreshObjecTree(changTypes.INSERT);
                rc = FindObjectNodeByID(GuidTree.Nodes, guid, ref fullPath);
            }
            if( rc != null)
                insertObjectByFullPath(fullPath, type, value);
        }

        /// <summary>
        /// Add a new experiment Element to the Collection according to its Owner's guid.
        /// </summary>
        /// <param name="OwnerGuid">OwnerGuid(Owner's guid)of the object</param>
        /// <param name="type">type of the object</param>
        /// <param name="value">value of the object</param>
        /// <exception cref="System.ArgumentException">
        /// No such guid entered.
        /// </exception>
        public void AddChildCollectionItem(string OwnerGuid, string type, object value)
        {
            // An empty tree is built before the search, so the first add after loading can find
            // its owner.
            if (GuidTree == null || GuidTree.Nodes.Count == 0)
                RefreshObjecTree(changTypes.ADD);
            checkObject(type, ref value);
            string fullPath = "";
            if (GuidTree != null)
            {
                TreeNode rc = FindObjectNodeByID(GuidTree.Nodes, OwnerGuid, ref fullPath);
                if (rc == null)
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Resources.ExperimentBase_SetObjectByID_No_object_with_the_guid__0__, OwnerGuid), "OwnerGuid");//No such guid entered
                addObjectByFullPath(fullPath, type, value);
            }
        }

        /// <summary>
        /// Searchs the object which matches with specified guid.
        /// This method searches a GUID tree. 
        /// </summary>
        /// <param name="nodes">node collection for search</param>
        /// <param name="guid">object ID in search</param>
        /// <param name="fullPath">full hierarchical path of the object</param>
        /// <returns>if find matched object return the Treenode, else return null</returns>
        private static TreeNode FindObjectNodeByID(TreeNodeCollection nodes, string guid, ref string fullPath)
        {
            // Direct children are checked by key first. TreeNodeCollection key lookup matches Name
            // without regard to case.
            if (nodes.ContainsKey(guid))
            {
                TreeNode node = nodes[guid];
                // At the match, the path starts as "index/name". Each caller on the way up puts
                // its own "index/name." in front, so the root-most level comes first.
                fullPath = node.Index.ToString(CultureInfo.InvariantCulture) + '/' + node.Name;
                return node;
            }
            foreach (TreeNode node in nodes)
            {
                TreeNode rc = FindObjectNodeByID(node.Nodes, guid, ref fullPath);
                if (rc != null)
                {
                    // The search is depth-first, and the first match found wins.
                    fullPath = node.Index.ToString(CultureInfo.InvariantCulture) + '/' + node.Name + '.' + fullPath;
                    return rc;
                }
            }
            // On a miss, fullPath is left as the caller passed it.
            return null;
        }

        /// <summary>
        /// Get the FullPath of the object by it's GUID
        /// </summary>
        /// <param name="currentGuid">Given object GUID</param>
        /// <returns>Full Path of Given object GUID</returns>
        public string GetFullPath(string currentGuid)
        {
            string fullPath = "";
            FindObjectNodeByID(GuidTree.Nodes, currentGuid, ref fullPath);
            // Callers pass an empty path, so an empty result after the search means the ID was not
            // found.
            if (String.IsNullOrEmpty(fullPath))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    Resources.ExperimentBase_GetFullPath_No_such_guid__0__in_the_system_, currentGuid), "currentGuid");
            return fullPath;
        }


        /// <summary>
        /// Create an object for setting GUID dictionary and GUID treenode
        /// </summary>
        /// <param name="text">text of that object</param>
        /// <param name="name">guid of that object</param>
        /// <returns>Created treeNode object</returns>
        public TreeNode createOjbectNode(string text, string name)
        {
            TreeNode node;
            // Name holds the ID and is the key that FindObjectNodeByID searches by. Text is only
            // the label.
            node = new TreeNode(text) {Name = name};
            return node;
        }

        /// <summary>
        /// !!Overridable!! The base class has no real contents. The child class does it.
        /// Create treenode refresh fun for child node only. 
        /// </summary>
        public virtual void RefreshObjecTree(changTypes changeType)
        {
        }


        /// <summary>
        /// Gets the field info for an object based on a 
        /// 
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="InstType"></param>
        /// <returns></returns>
        public TAList<FieldInfo> GetObjectFieldInfo([Localizable(false)]string typeName, [Localizable(false)] string InstType)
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
}
