/*
 * Reads and rewrites the procedure, method, test-info and segment objects of a linked instrument
 * assembly through reflection helpers such as GetObjectField, SetObjectField and CallObjectMethod,
 * with no typed access. Lookups go from a procedure or guid to its "Test" method and then to that
 * method's segment collection. The XML helpers either call public static methods of the linked
 * Method type or serialize objects straight to files. Template handling loads a .tmp procedure,
 * clamps its temperature limits for one instrument type, and copies the template's parts into the
 * selected procedure, through remote SetData calls online or directly offline.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Reflection;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.TAMethodEditor;
using System.Windows.Forms;
namespace CalroVex.ThermalGeneral
{
    public partial class iiAccessor : IDisposable
    {
        /// <summary>
        /// Walks a type's fields depth first. Fields of a set type go into retList; any other field
        /// is recursed into, with the field's name used as the next type name. Segments,
        /// PostTestParams and PreTestParams are not descended. The map key is ReflectedType.Name
        /// plus "." plus field name. The value is typeName while nameSpace is empty, otherwise
        /// nameSpace plus "." plus field name. Example: a top call with nameSpace "" reaches field
        /// "Sub" with nameSpaceA ".Sub", so a set field "Rate" inside it maps to ".Sub.Rate".
        /// </summary>
        public TAList<FieldInfo> GetVariableList(string typeName, ref TAList<FieldInfo> retList, DictionarySr<string, string> nameSpaceDic, ref string nameSpace)
        {
            // A null map is replaced by a local one so the writes below need no null checks;
            // callers see the entries only when they pass their own map.
            if (nameSpaceDic == null)
                nameSpaceDic = new DictionarySr<string, string>();

            // Field metadata comes from the instance's "GetObjectFieldInfo" method, called with
            // the type name and the instrument type; the result must cast to TAList<FieldInfo>.
            TAList<FieldInfo> auxList = CastTo<TAList<FieldInfo>>.From(CallObjectMethod("GetObjectFieldInfo", instance, new Object[] { typeName, startup.InstType }));

            foreach (FieldInfo item in auxList)
            {
                // Leaf test: the four scalar set types, any type whose name starts with
                // "TAListSet" (which covers generic list sets), and the template list set.
                if (item.FieldType == typeof(TAStringSet) || item.FieldType == typeof(TAIntSet) ||
                    item.FieldType == typeof(TABoolSet) || item.FieldType == typeof(TADoubleSet) ||
                    (item.FieldType.Name.StartsWith("TAListSet")) ||
                    item.FieldType == typeof(TATemplateListSet))
                {
                    retList.Add(item);
                    string type = item.ReflectedType.Name + "." + item.Name;
                    string nameSpaceA = (string.IsNullOrEmpty(nameSpace) ? typeName : nameSpace + "." + item.Name);
                    // The indexer overwrites, so a second field with the same owner type and name
                    // keeps only the latest namespace.
                    nameSpaceDic[type] = nameSpaceA;
                }
                else
                {
                    // Non-set fields are treated as nested objects; these three names are excluded
                    // from the walk.
                    if (item.Name != "Segments" && item.Name != "PostTestParams" && item.Name != "PreTestParams")
                    {
                        string nameSpaceA = nameSpace + "." + item.Name;
                        GetVariableList(item.Name, ref retList, nameSpaceDic, ref nameSpaceA);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Accepts only an object whose runtime type is named "Procedure". It returns that object's
        /// "Test" field, which is the method; a null input returns null rather than throwing.
        /// </summary>
        public object GetMethod(object procObj)
        {
            if (procObj == null)
                return null;
            Type auxType = procObj.GetType();
            if (auxType.Name != "Procedure")
                throw new ArgumentException(CalroVex.ThermalResources.Properties.Resources.OwnerObjectHasNoSuchMethod, "procObj");

            // The procedure's method is stored in the field named "Test", the same field
            // GetSegmentListFromProcGuid and the template code read.
            return GetObjectField("Test", procObj);
        }

        public object GetMethod(string ownerGuid)
        {
            // Resolves the guid through GetObjectByID with the "Method" kind, so a guid of another
            // kind is not found through this overload.
            return GetObjectByID(ownerGuid, "Method");
        }

        /// <summary>
        /// Static entry point: the item type of the owner's runtime type must be "Segments",
        /// otherwise an ArgumentException is thrown; null gives null.
        /// </summary>
        public static object GetSegmentList(object ownerObj)
        {
            if (ownerObj == null)
                return null;
            if (getItemType(ownerObj.GetType()) != "Segments")
                throw new ArgumentException(CalroVex.ThermalResources.Properties.Resources.NoSegmentCollection, "ownerObj");

            return getObjectList(ownerObj);
        }

        public object GetSegmentList(string guid)
        {
            // The guid is looked up as a Method, and that object is passed to the static overload
            // for the item-type check.
            object ownerObj = GetObjectByID(guid, "Method");
            return GetSegmentList(ownerObj);
        }

        /// <summary>
        /// Chains procedure guid to procedure, procedure to its "Test" method, and method to its
        /// segment list; a missing procedure or method yields null instead of an exception.
        /// </summary>
        public object GetSegmentListFromProcGuid(string guid)
        {
            object procObj = GetProcedureByGuid(guid);
            if (procObj != null)
            {
                object methodObj = GetObjectField("Test", procObj);
                if (methodObj != null)
                {
                    return GetSegmentList(methodObj);
                }
            }
            return null;
        }

        public TAList<object> GetSegmentsFromXmlMethodString(string XmlString)
        {
            // The Method type comes from LinkedAssembly; if that assembly has no such type,
            // objtype is null and the GetMethod call below throws.
            Type objtype = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Method");

            // Get the MethodInfo for the GetSegmentsFromXmlMethodString method
            MethodInfo GetSegmentsFromXmlMethodString = objtype.GetMethod("GetSegmentsFromXmlMethodString", BindingFlags.Static | BindingFlags.Public);

            // For a static method, MethodInfo.Invoke ignores the target, so passing this has no
            // effect. The cast throws if the result is not a TAList<object>. This variant does no
            // empty-string check before invoking.
            TAList<object> segList = (TAList<object>)GetSegmentsFromXmlMethodString.Invoke(this, new object[] { XmlString });

            return segList;
        }

        public TAList<object> GetSegmentsFromXmlSegmentsString(string XmlString)
        {
            // An empty or null string returns null without reaching the linked assembly.
            if (string.IsNullOrEmpty(XmlString))
                return null;
            Type objtype = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Method");

            // Get the MethodInfo for the GetSegmentsFromXmlSegmentsString method
            MethodInfo GetSegmentsFromXmlSegmentsString = objtype.GetMethod("GetSegmentsFromXmlSegmentsString", BindingFlags.Static | BindingFlags.Public);

            // Lookup is by name and binding flags only; if the Method type declares more than one
            // public static overload of this name, GetMethod throws AmbiguousMatchException.
            TAList<object> segList = (TAList<object>)GetSegmentsFromXmlSegmentsString.Invoke(this, new object[] { XmlString });

            return segList;
        }

        public void SaveMethodToXmlDoc(string fileName, object method)
        {
            // Saving is delegated to the static SaveMethodToXmlDoc on the linked Method type, with
            // the file name and method object passed in that order.
            Type objtype = LinkedAssembly.GetType("CalroVex.ThermalGeneral.Method");

            // Get the MethodInfo for the SaveMethodToXmlDoc method with 2 arguments
            MethodInfo SaveMethodToXmlDoc = objtype.GetMethod("SaveMethodToXmlDoc", BindingFlags.Static | BindingFlags.Public);
            SaveMethodToXmlDoc.Invoke(this, new object[] { fileName, method });
        }

        /// <summary>
        /// Tags the procedure's "type" field as "Procedure-" plus instType before writing.
        /// GetTemplateProcedure later looks for this tag near the top of a template file.
        /// </summary>
        public static void SaveProcedureToXmlDoc(string fileName, object procedure, string instType)
        {
            SetObjectField("type", procedure, new Object[] { "Procedure-" + instType });

            // The assembly is chosen by instrument type. When none is found, nothing is written,
            // although the type tag set above stays on the procedure.
            Assembly procedureAssembly = TAXmlRpcProxyBase.GetAssembly(instType, false);
            if (procedureAssembly != null)
            {
                Type intType = procedureAssembly.GetType("CalroVex.ThermalGeneral.Procedure");
                // The serializer is built for the Procedure type of that assembly, so the
                // procedure passed in must be of that type or a subclass.
                XmlSerializer xmlsi = new XmlSerializer(intType);
                // StreamWriter on a path creates or overwrites the file.
                using (TextWriter writeri = new StreamWriter(fileName))
                {
                    xmlsi.Serialize(writeri, procedure);
                    writeri.Close();
                }
            }
        }

        /// <summary>
        /// Writes a reduced copy of a procedure's TestInfo to the offline signal-list file for the
        /// instrument mode it names. Only the cloned TestInfo is serialized.
        /// </summary>
        public static void SaveOfflineSignalListToXmlDoc(object procedure, InstStartupInfo startup)
        {
            object testInfo = GetObjectField("TestInfo", procedure);
            object method = GetObjectField("Test", procedure);
            // TestInfo and the method are cloned so that the clears below do not touch the live
            // objects.
            testInfo = Helpers.CloneObjectBin(testInfo);
            method = Helpers.CloneObjectBin(method);
            // Each one-element array carries a single null as the new value of the named field.
            SetObjectField("Layout", method, new object[1]);
            SetObjectField("Name", testInfo, new object[1]);
            SetObjectField("PostTestParams", testInfo, new object[1]);
            SetObjectField("PreTestParams", testInfo, new object[1]);
            SetObjectField("TemplateName", testInfo, new object[1]);
            SetObjectField("TestType", testInfo, new object[1]);

            // _InstrumentMode is read from the clone after the clears; it is not among the cleared
            // fields, so it still holds the procedure's mode id.
            string instModeId = GetObjectProperty("_InstrumentMode", testInfo) as string;

            string inst = GetInstString(instModeId, startup);
            // The target file name depends on both the startup info and the instrument string
            // derived from the mode id.
            string fileNamei = GetOfflineSignalListXmlFileName(startup, inst);

            // The serializer uses the clone's runtime type, so whatever TestInfo subtype the
            // procedure holds is written.
            XmlSerializer xmlsi = new XmlSerializer(testInfo.GetType());
            using (TextWriter writeri = new StreamWriter(fileNamei))
            {
                xmlsi.Serialize(writeri, testInfo);
                writeri.Close();
            }
        }
        /// <summary>
        /// Builds "&lt;template folder&gt;\&lt;templateName&gt;.tmp" for the current test-info mode
        /// and the instrument language, then falls back to the en-US folder. It returns null when
        /// neither file exists or the file fails CheckFileType. On success the deserialized
        /// procedure goes through GetProcedureWithTempLimits with forceAdjust set, so its layout
        /// limits are overwritten.
        /// </summary>
        public static object GetTemplateProcedure(iiAccessor accessor, string templateName)
        {
            object templateProc = null;

            // The mode id comes from the accessor's current TestInfo, so the template folder
            // follows the currently selected procedure.
            string testTypeMode = GetObjectProperty("_InstrumentMode", accessor.CurrentTestInfo) as string;

            string templatePath = String.Format("{0}\\{1}.tmp", GetTemplateFilePathByModeId(testTypeMode,
                accessor.Startup.InstLanguage), templateName);

            if (!File.Exists(templatePath))
            {
                templatePath = String.Format("{0}\\{1}.tmp", GetTemplateFilePathByModeId(testTypeMode, "en-US"), templateName);
            }

            if (!File.Exists(templatePath))
                return null;
            // The file must pass CheckFileType for "Procedure" before its text is read.
            if (!CheckFileType(templatePath, "Procedure", accessor))
                return null;

            string templateXml = "";
            try
            {
                // A read failure is reported as a fatal notification and is not rethrown;
                // templateXml then stays empty and the deserialize step below is skipped.
                StreamReader sri = new StreamReader(templatePath);

                templateXml = sri.ReadToEnd();
                sri.Close();
            }
            catch (Exception ex2)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Fatal, (ushort)1058, "GetTemplateProcedure: " + ex2.Message, ex2, false);
                // Clears the field selectedProcedureGuid and then writes the saved value back
                // through the SelectedProcedureGuid property, so the setter runs again with the
                // same guid.
                string selectedProcedureGuid = accessor.SelectedProcedureGuid;
                accessor.selectedProcedureGuid = "";
                accessor.SelectedProcedureGuid = selectedProcedureGuid;
            }

            // Deserializes only if the tag type="Procedure-NG appears after position 0 within the
            // first 180 characters. The text must be at least 180 characters long, because
            // Substring(0, 180) throws on shorter input.
            if (!string.IsNullOrEmpty(templateXml) && templateXml.Substring(0, 180).IndexOf("type=\"Procedure-NG", StringComparison.Ordinal) > 0)
                templateProc = DeserializeXmlStringToObject(accessor.CurrentProcedure.GetType(), templateXml, accessor.Startup.InstType, accessor.IsDataFileAccessor());

            // templateProc is still null when the tag check fails, and that null is passed on.
            return GetProcedureWithTempLimits(templateProc, true);
        }

        /// <summary>
        /// Acts only when the instrument accessor's type name matches the one checked below, and
        /// when the procedure has a method, segments, TestInfo and a non-Custom template name. In
        /// every other case the procedure comes back untouched. Low and high temperature limits
        /// come from the cooler and lid preferences and are written both to segment arguments and
        /// to the matching layout controls. The edited layout is then serialized back into the
        /// method.
        /// </summary>
        public static object GetProcedureWithTempLimits(object procedure, bool forceAdjust)
        {
            iiAccessor instAccessor = GetInstAccessor();

            if (instAccessor == null || instAccessor.Startup.InstTypeName != "Discovery DSC")
                return procedure;

            object method = GetObjectField("Test", procedure);
            if (method == null) return procedure;

            object segments = GetObjectField("Segments", method);
            if (segments == null) return procedure;

            object testInfo = GetObjectField("TestInfo", procedure);
            if (testInfo == null) return procedure;

            object templateName = GetObjectField("TemplateName", testInfo);
            if (templateName == null) return procedure;

            // The layout controls are edited in place below and re-serialized at the end, so this
            // list is the source of the new Layout string.
            List<ControlObj> layout = TAMethodHelper.GetLayoutObjects(method);

            // The Custom template returns before any limits are computed, leaving its layout
            // string unchanged.
            if (((TAStringSet)templateName).value == "Common.Template.Custom")
                return procedure;

            // set default low limit!
            double lowLimit = -90.0;

            // set default high limit!
            double highLimit = 400.0;

            // Both preferences must be present for the cooler switch to run; otherwise the
            // defaults of -90 and 400 are used.
            TAListSet<string> cooling = GetObjectField("CoolerType", instAccessor.InstrumentPreferences) as TAListSet<string>;
            TAListSet<string> lid = GetObjectField("SelectLidType", instAccessor.InstrumentPreferences) as TAListSet<string>;

            if (cooling != null && lid != null)
            {
                // Only the first selection counts, and both selection lists must hold at least one
                // index or the lookup throws.
                string coolType = cooling.items[cooling.selections[0]];
                string lidType = lid.items[lid.selections[0]];

                // Worked case: for the last cooler key, low is 20; high is 725 with the
                // high-temperature lid key and 400 otherwise. Unknown cooler keys fall back to -90
                // and 400.
                switch (coolType)
                {
                    case "DSC.CoolerType.RCS90Cooler":
                        lowLimit = -90.0;
                        highLimit = (lidType == "DSC.LidType.HighTempLid") ? 550 : 400;
                        break;
                    case "DSC.CoolerType.RCS40Cooler":
                        lowLimit = -40.0;
                        highLimit = 400.0;
                        break;
                    case "DSC.CoolerType.LNPCooler":
                        lowLimit = -180.0;
                        highLimit = (lidType == "DSC.LidType.HighTempLid") ? 550 : 400;
                        break;
                    case "DSC.CoolerType.QuenchCooler":
                        lowLimit = -180.0;
                        highLimit = 400.0;
                        break;
                    case "DSC.CoolerType.FinnedCooler":
                        lowLimit = 20.0;
                        highLimit = (lidType == "DSC.LidType.HighTempLid") ? 725 : 400;
                        break;
                    default:
                        lowLimit = -90.0;
                        highLimit = 400.0;
                        break;
                }
            }

            // The segments are copied into a List so that CollectionGetItem can index them by
            // position.
            int count = CollectionGetCount(segments);
            List<object> items = new List<object>();

            for (int n = 0; n < count; n++)
                items.Add(CollectionGetItem(segments, n));

            // Check against layout objects!
            foreach (ControlObj ctlObj in layout)
            {
                // Control names follow "C_<segment>_<argument>": each branch reads segment
                // <segment> and argument <argument>. For example, C_3_1 uses segment 3 and
                // argument 1. The segment must exist, or the index lookup fails.
                if (((TAStringSet)templateName).value == "DSC.StandardTypes.VerifyTzero" ||
                    ((TAStringSet)templateName).value == "DSC.CalibrationTypes.TZero" ||
                    ((TAStringSet)templateName).value == "DSC.CalibrationTypes.StdHeatCapacity")
                {
                    if (ctlObj.Name == "C_0_0")
                    {
                        object item = CollectionGetItem(items, 0);
                        // With as, an Arguments field of any other type gives null and the segment
                        // is left as it is.
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the low limit w/ no matter with the value in template!
                                ctlObj.Text = lowLimit.ToString();
                                ((TADoubleSet)argList[0]).value = lowLimit;
                            }
                            else
                            {
                                // Without forceAdjust, the value is raised only when it is below
                                // the limit. Example: -60 with a low limit of -40 becomes -40,
                                // while -20 is kept.
                                if (((TADoubleSet)argList[0]).value < lowLimit)
                                {
                                    ((TADoubleSet)argList[0]).value = lowLimit;
                                    // The control text is refreshed from ValueF so the layout
                                    // shown on screen matches the argument that was changed.
                                    ctlObj.Text = ((TADoubleSet)argList[0]).ValueF;
                                }
                            }
                    }

                    if (ctlObj.Name == "C_3_1")
                    {
                        object item = CollectionGetItem(items, 3);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the high limit w/ no matter with the value in template!
                                ((TADoubleSet)argList[1]).value = highLimit;
                                ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                            }
                            else
                            {
                                // Without forceAdjust, a high value is lowered only when it
                                // exceeds the limit. Example: 500 with a limit of 400 becomes 400.
                                if (((TADoubleSet)argList[1]).value > highLimit)
                                {
                                    ((TADoubleSet)argList[1]).value = highLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                                }
                            }
                    }
                }
                else if (((TAStringSet)templateName).value == "DSC.StandardTypes.Cyclic")
                {
                    // Cyclic templates place the upper temperature in segment 4 instead of segment
                    // 3.
                    if (ctlObj.Name == "C_0_0")
                    {
                        object item = CollectionGetItem(items, 0);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the low limit w/ no matter with the value in template!
                                ctlObj.Text = lowLimit.ToString();
                                ((TADoubleSet)argList[0]).value = lowLimit;
                            }
                            else
                            {
                                if (((TADoubleSet)argList[0]).value < lowLimit)
                                {
                                    ((TADoubleSet)argList[0]).value = lowLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[0]).ValueF;
                                }
                            }
                    }

                    if (ctlObj.Name == "C_4_1")
                    {
                        object item = CollectionGetItem(items, 4);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the high limit w/ no matter with the value in template!
                                ((TADoubleSet)argList[1]).value = highLimit;
                                ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                            }
                            else
                            {
                                if (((TADoubleSet)argList[1]).value > highLimit)
                                {
                                    ((TADoubleSet)argList[1]).value = highLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                                }
                            }
                    }
                }
                else if (((TAStringSet)templateName).value == "DSC.ModulatedTypes.RevHeatCapacity")
                {
                    // RevHeatCapacity reads the low limit from segment 1, argument 0, and the high
                    // limit from segment 7, argument 1.
                    if (ctlObj.Name == "C_1_0")
                    {
                        object item = CollectionGetItem(items, 1);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the low limit w/ no matter with the value in template!
                                ((TADoubleSet)argList[0]).value = lowLimit;
                                ctlObj.Text = ((TADoubleSet)argList[0]).ValueF;
                            }
                            else
                            {
                                if (((TADoubleSet)argList[0]).value < lowLimit)
                                {
                                    ((TADoubleSet)argList[0]).value = lowLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[0]).ValueF;
                                }
                            }
                    }

                    if (ctlObj.Name == "C_7_1")
                    {
                        object item = CollectionGetItem(items, 7);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the high limit w/ no matter with the value in template!
                                ((TADoubleSet)argList[1]).value = highLimit;
                                ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                            }
                            else
                            {
                                if (((TADoubleSet)argList[1]).value > highLimit)
                                {
                                    ((TADoubleSet)argList[1]).value = highLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                                }
                            }
                    }
                }
                else if (((TAStringSet)templateName).value == "DSC.StandardTypes.HeatCoolHeat")
                {
                    // HeatCoolHeat has a single rule: argument 1 of segment 3 receives the low
                    // limit, forced or clamped upward, and no high limit is applied.
                    if (ctlObj.Name == "C_3_1")
                    {
                        object item = CollectionGetItem(items, 3);
                        List<object> argList = GetObjectField("Arguments", item) as List<object>;
                        if (argList != null)
                            if (forceAdjust)
                            {
                                // Adjust the low limit w/ no matter with the value in template!
                                ((TADoubleSet)argList[1]).value = Convert.ToDouble(lowLimit);
                                ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                            }
                            else
                            {
                                if (((TADoubleSet)argList[1]).value < lowLimit)
                                {
                                    ((TADoubleSet)argList[1]).value = lowLimit;
                                    ctlObj.Text = ((TADoubleSet)argList[1]).ValueF;
                                }
                            }
                    }
                }
            }

            // serialize the modified layout and write it back!
            XmlSerializer serializer = new XmlSerializer(layout.GetType());
            
            // The layout is serialized into memory as UTF-8 and decoded back to a string for the
            // Layout field.
            System.IO.MemoryStream xmlmems = new System.IO.MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(xmlmems, Encoding.UTF8);
            serializer.Serialize(writer, layout);
            writer.Close();

            // convert stream to string
            var utf8 = new UTF8Encoding();
            string outStr = utf8.GetString(xmlmems.ToArray());
            
            // Put the string to original layout
            SetObjectField("Layout", method, new object[1] { new TAStringSet(outStr) });

            // The same procedure object is returned, now with edited segment arguments and a
            // replaced Layout string.
            return procedure;
        }
        
        /// <summary>
        /// Copies a template procedure's Test, TestInfo, SampleInfo name and CalibrationSetIDs into
        /// the current procedure. Each part is serialized first. Online it is sent to its remote
        /// path with SetData and the returned value is used; offline the local value is used
        /// directly. Processing stops quietly when a step yields nothing.
        /// </summary>
        public static void UpdateProcedureByTemplateObject(iiAccessor accessor, object templateProc)
        {
            if (accessor.CurrentProcedure == null)
                return;
            // Serialize the new method
            string strXml = SerializeObjectToXmlString(GetObjectField("Test", templateProc), accessor.Startup.InstType, accessor.IsDataFileAccessor());

            string strXml2 = SerializeObjectToXmlString(GetObjectField("TestInfo", templateProc), accessor.Startup.InstType, accessor.IsDataFileAccessor());

            string strXml3 = SerializeObjectToXmlString(GetObjectField("SampleInfo", templateProc), accessor.Startup.InstType, accessor.IsDataFileAccessor());

            string strXml4 = SerializeObjectToXmlString(GetObjectField("CalibrationSetIDs", templateProc), accessor.Startup.InstType, accessor.IsDataFileAccessor());

            // The remote path is built from the selected sequence and procedure guids, so both
            // must refer to the procedure being replaced.
            string xmlMethod = String.Format("Instrument.Sequences.{0}.Procedures.{1}.Test.xml", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);

            string strXmlMethod = accessor.Startup.InstOffline ? strXml : (string)TAXmlRpcProxyBase.CallRemoteMethod(xmlMethod, typeof(string), accessor.Startup, new Object[] { TACommandType.SetData, strXml });

            if (strXmlMethod == null)
                return;

            // The returned XML is rebuilt as the current method's type before it replaces the
            // procedure's "Test" field.
            object objMethod = DeserializeXmlStringToObject(accessor.CurrentMethod.GetType(), strXmlMethod, accessor.Startup.InstType, accessor.IsDataFileAccessor());

            SetObjectField("Test", accessor.CurrentProcedure, new object[] { objMethod });

            xmlMethod = String.Format("Instrument.Sequences.{0}.Procedures.{1}.TestInfo.xml", accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);

            strXmlMethod = accessor.startup.InstOffline ? strXml2 : (string)TAXmlRpcProxyBase.CallRemoteMethod(xmlMethod, typeof(string), accessor.Startup, new Object[] { TACommandType.SetData, strXml2 });

            // A missing TestInfo or an empty reply ends the update here, after the method has
            // already been replaced.
            if (accessor.CurrentTestInfo == null || string.IsNullOrEmpty(strXmlMethod))
                return;

            object objMethod2 = DeserializeXmlStringToObject(accessor.CurrentTestInfo.GetType(), strXmlMethod, accessor.Startup.InstType, accessor.IsDataFileAccessor());

            SetObjectField("TestInfo", accessor.CurrentProcedure, new object[] { objMethod2 });

            string testType = GetObjectProperty("_InstrumentMode", objMethod2) as string;

            // A mode id ending in ".InstrumentMode.Calibration" marks a calibration test.
            bool calibrationTest = testType != null && testType.EndsWith(".InstrumentMode.Calibration");

            string templateName = GetObjectProperty("_TestType", objMethod2) as string;

            // CurrentSampleInfo must be non-null, because its type is needed to deserialize the
            // template's sample info.
            object objMethod3 = DeserializeXmlStringToObject(accessor.CurrentSampleInfo.GetType(), strXml3, accessor.Startup.InstType, accessor.IsDataFileAccessor());

            // Take over only the standard, from the new sampleinfo.
            TAStringSet auxSampleInfoName = GetObjectField("Name", calibrationTest || templateName != null &&
                 (templateName.EndsWith("Types.RevHeatCapacity")
                 || templateName.EndsWith("Types.CuriePoint")
                 || templateName.EndsWith("Types.VerifyTemp"))
                 ? objMethod3 : accessor.CurrentSampleInfo) as TAStringSet;

            xmlMethod = String.Format("Instrument.Sequences.{0}.Procedures.{1}.SampleInfo.Name",
                accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);

            // Online, the chosen name is pushed remotely and the returned value is used; offline,
            // the chosen name is used as is.
            TAStringSet auxSampleInfoName2 = accessor.startup.InstOffline ? auxSampleInfoName :
                TAXmlRpcProxyBase.CallRemoteMethod(xmlMethod,
                typeof(TAStringSet), accessor.Startup, new Object[] { 
                        TACommandType.SetData, auxSampleInfoName }) as TAStringSet;

            SetObjectField("Name", accessor.CurrentSampleInfo, new object[] { auxSampleInfoName2 });

            // Sample info editor Name field
            var sampleInfoForm = System.Windows.Forms.Application.OpenForms["SampleInfoForm"];

            // FormCollection's name indexer returns null when no SampleInfoForm is open. The text
            // box is looked up as a non-public instance field.
            if (sampleInfoForm != null && IsObjectExist("C_SampleInfo_Name", sampleInfoForm, System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField))
            {
                var textCtl = GetObjectField("C_SampleInfo_Name", sampleInfoForm);
                var rpcDatalink = GetObjectField("SampleInfoRpcDataLink", sampleInfoForm) as TARpcDataLink;

                // The name text box is updated and passed to the data link's ValidateAndSave when
                // that link exists.
                if (textCtl is TextBox && auxSampleInfoName2 != null)
                {
                    (textCtl as TextBox).Text = auxSampleInfoName2.value;
                    if (rpcDatalink != null)
                        rpcDatalink.ValidateAndSave(textCtl as TextBox, false);
                }

                // Standard field
                var stdCtl = GetObjectField("cmbStandard", sampleInfoForm);

                // The standard combo box shows the name after it passes through GetInstString, not
                // the raw value.
                if (stdCtl is ComboBox && auxSampleInfoName2 != null)
                {
                    (stdCtl as ComboBox).Text = accessor.GetInstString(auxSampleInfoName2.value);
                }
            }

            // Set calibration type
            xmlMethod = String.Format("Instrument.Sequences.{0}.Procedures.{1}.CalibrationSetIDs.xml",
                accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);

            strXmlMethod = accessor.startup.InstOffline ? strXml4 : (string)TAXmlRpcProxyBase.CallRemoteMethod(xmlMethod, typeof(string), accessor.Startup, new Object[] { TACommandType.SetData, strXml4 });

            if (accessor.CurrentTestInfo == null || string.IsNullOrEmpty(strXmlMethod))
                return;

            // Only offline is the procedure's CalibrationSetIDs replaced locally, with the result
            // of Helpers.CloneObject on the template's value.
            if (accessor.startup.InstOffline)
            {
                SetObjectField("CalibrationSetIDs", accessor.CurrentProcedure,
                    new object[] { Helpers.CloneObject(
                        GetObjectField("CalibrationSetIDs", templateProc))
                    });
            }
        }

        /// <summary>
        /// Replaces the selected procedure, or appends one when none is selected, with a procedure
        /// built from XML after the current sample info is merged in. It then reselects by the old
        /// index and reapplies the calibration set. A wait cursor is shown during the work.
        /// Accessors that are neither instrument nor design return without changes.
        /// </summary>
        public static void UpdateProcedureByXml(iiAccessor accessor, string xmlProcedure)
        {
            CalroVex.Utils.MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            string currentSelectedProcedureGuid = accessor.selectedProcedureGuid;
            // The old position is taken before any insert or delete, so the selection can later be
            // restored by index.
            int currentIndex = GetIndexFromStringArray(accessor.procedureGUIDs, currentSelectedProcedureGuid);

            string strCurrentSampleInfoData = PreserveCurrentSampleInfoInXmlString(accessor, xmlProcedure);

            // Insert into inst
            if (accessor.IsInstAccessor())
            {
                // Block inst update, it will be updated explicitly below!
                accessor.BlokInstListUpdate = true;

                // The insert is keyed on the old guid, so it runs before the delete while that
                // guid still exists. Blocking the list update keeps the insert from refreshing the
                // list before the delete.
                accessor.procedureGUIDs = accessor.InsertProcedureFromXmlString(currentSelectedProcedureGuid, accessor.selectedSequenceGuid, strCurrentSampleInfoData);

                //reenable inst list update!
                accessor.BlokInstListUpdate = false;

                if (!string.IsNullOrEmpty(currentSelectedProcedureGuid))
                {
                    // The guid list returned by the delete replaces the one returned by the
                    // insert.
                    accessor.procedureGUIDs = accessor.DeleteProcedure(currentSelectedProcedureGuid, accessor.selectedSequenceGuid);
                }
            }
            else if (accessor.IsDesignAccessor()) // or design
            {
                var objectType = GetInstObjecTypeByName("Procedure", accessor.CurrentSequence);
                object newProcedure = DeserializeXmlStringToObject(objectType, strCurrentSampleInfoData, accessor.Startup.InstType, accessor.IsDataFileAccessor());

                if (!string.IsNullOrEmpty(currentSelectedProcedureGuid))
                {
                    // Requires the Procedure type to have a constructor taking a bool and a
                    // procedure; otherwise Activator throws MissingMethodException.
                    var currentProcedure = Activator.CreateInstance(newProcedure.GetType(), new[] { true, newProcedure });
                    accessor.InsertProcedureAtGuid(currentSelectedProcedureGuid, currentProcedure);
                    accessor.DeleteProcedure(currentSelectedProcedureGuid, accessor.SelectedSequenceGuid);
                }
                else
                {
                    object auxListProcedures = GetObjectField("Procedures", accessor.CurrentSequence);
                    if (auxListProcedures != null)
                    {
                        CollectionAddItem(auxListProcedures, newProcedure);
                    }
                }
                // Rebuilds the offline guid list used for the reselection below.
                accessor.refreshOfflineProcedureGuid();
            }
            else
            {
                CalroVex.Utils.MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }

            // A guid that was not found gives -1, which is mapped to 0, the first procedure.
            if (currentIndex < 0)
            {
                currentIndex = 0;
            }

            // Worked case: a procedure at index 2 is reselected as procedureGUIDs[2]. An empty
            // list throws here.
            accessor.SelectedProcedureGuid = accessor.procedureGUIDs[currentIndex];

            accessor.SetCalibrationSetInProcedure(accessor.CurrentProcedure);

            CalroVex.Utils.MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.Default;
        }
    }
}
