/*
 * Supplies the property-grid dropdown lists for a TARpcDataLink component. FieldNameConverter
 * lists dotted field paths found by reflection in an instrument interface assembly, and
 * MethodNameConverter lists the public instance method names of a client interface in that same
 * assembly. Both find the link by taking the last space-separated word of the context's string
 * form as a component name in the context's container. Both resolve the assembly path through
 * iiAccessor.GetAssemblyPath with an "Offline-" prefixed key and also store that path in
 * TAXmlRpcProxyBase.InstAsmFilePath. Problems are reported as the sole dropdown entry rather than
 * by an exception.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    ///  This class was written to load field names from instrument interface assemly instead of General assembly
    /// </summary>
    internal class FieldNameConverter : StringConverter
    {
        /// <summary>
        /// Loaded assemblies keyed by file path, static so that converter instances reuse an
        /// assembly instead of loading it again; MethodNameConverter reads from this cache too.
        /// </summary>
        static Dictionary<string, Assembly> asmInstInterfaceDic = new Dictionary<string, Assembly>();
        static public Dictionary<string, Assembly> AsmInstInterfaceDic
        {
            get { return FieldNameConverter.asmInstInterfaceDic; }
            set { FieldNameConverter.asmInstInterfaceDic = value; }
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true;}
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true;} //must select item from dropdown list        

        /// <summary>
        /// Builds "path [FieldTypeName]" entries preceded by the none entry, e.g. a field path
        /// Instrument.Temp.value of type Double reads "Instrument.Temp.value [Double]".
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> fields = new List<string>();
            string[] nms = context.ToString().Split(' ');
            TARpcDataLink rpcLink = context.Container.Components[nms[nms.Length - 1]] as TARpcDataLink;
            // A missing link, instrument type or client interface returns just an explanatory
            // message, so the dropdown shows why it has no fields.
            if (null == rpcLink || string.IsNullOrEmpty(rpcLink.InstType) || string.IsNullOrEmpty(rpcLink.clientInterface))
            {
                fields.Add(ThermalResources.Properties.Resources.FieldNameConverter_GetStandardValues_TARpcDataLink_component_not_found__client_interface_not_specified__or_missing_instrument_type_in_TARpcDataLink_component);
                return new TypeConverter.StandardValuesCollection (fields);
            }

			string dir = iiAccessor.GetAssemblyPath(rpcLink.InstType, "Offline-" + rpcLink.InstType);
            TAXmlRpcProxyBase.InstAsmFilePath  = dir;
            string asmFilePath     = dir; 

            string result = FillInterfaceFieldInfoDictionary(asmFilePath, rpcLink);
            if(!string.IsNullOrEmpty(result))
            {
                fields.Add(result);
                return new TypeConverter.StandardValuesCollection (fields);
            }

            fields.Clear();
            fields.Add(ThermalResources.Properties.Resources.FieldNameConverter_GetStandardValues__none_);
            // InstObjNamespace holds path prefixes separated by ';' or spaces; empty pieces from
            // doubled separators are skipped in the loop below.
            string[] exculde = rpcLink.InstObjNamespace.Split(new char[] { ';', ' ' });
            foreach (KeyValuePair<string, FieldInfo> kp in rpcLink.DicFieldNameInfo)
            {
                // With prefixes given, a field is listed for each prefix its path starts with
                // (ordinal, case-sensitive), e.g. "Instrument.Temp;Instrument.Gas" keeps
                // Instrument.Temp.value and drops Instrument.Cell.x; with no prefixes every field
                // is listed.
                if (!string.IsNullOrEmpty(rpcLink.InstObjNamespace))
                {
                    for (int i = 0; i < exculde.Length; i++)
                        if (!string.IsNullOrEmpty(exculde[i]) && (kp.Key.IndexOf(exculde[i], StringComparison.Ordinal) == 0)) // match the exculde namespace
                            fields.Add(string.Format("{0} [{1}]", kp.Key, kp.Value.FieldType.Name));
                }
                else fields.Add(string.Format("{0} [{1}]", kp.Key, kp.Value.FieldType.Name));
            }
            return new TypeConverter.StandardValuesCollection (fields);
        }

        /// <summary>
        /// Ensures the assembly is loaded and cached and that the link's field dictionary is
        /// filled, returning an empty string on success or a formatted message on failure.
        /// </summary>
        static private string FillInterfaceFieldInfoDictionary(string asmFilePath, TARpcDataLink rpcLink)
        {
            if (!System.IO.File.Exists(asmFilePath))
                return string.Format(ThermalResources.Properties.Resources.FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_find__0___Please_generate_one_, asmFilePath);

            Assembly asm = null;
            AsmInstInterfaceDic.TryGetValue(asmFilePath, out asm);
            if (asm == null)
            {
                asm = Assembly.LoadFile(asmFilePath);
                if (null == asm) 
                    return  string.Format(ThermalResources.Properties.Resources.FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_load__0__assembly_, rpcLink.InstType);
                AsmInstInterfaceDic[asmFilePath] = asm;
            }

            // The dictionary is built only while empty, so it stays with the link and later
            // dropdowns reuse it without reflecting again.
            if (rpcLink.DicFieldNameInfo.Count == 0)
            {
                // Walks the Experiment type of the instrument assembly with every path rooted at
                // "Instrument"; if that type is absent, GetFieldNames returns at once and the
                // dictionary stays empty.
                Type t = asm.GetType("CalroVex.ThermalGeneral.Experiment");
                rpcLink.DicFieldNameInfo.Clear();
                GetFieldNames(t, rpcLink.DicFieldNameInfo, "Instrument");
            }
            return "";
        }

        /// <summary>
        /// Adds each public field under "path.FieldName" and then descends into the field's type,
        /// so nested fields get longer keys such as Instrument.Temp.value. XmlIgnore fields,
        /// string.Empty, the named Boolean constants and static fields of the type's own type are
        /// skipped, the last keeping such a type from walking into itself.
        /// </summary>
        static void GetFieldNames(Type type, Dictionary<string, FieldInfo> DicFieldNameInfo, string path)
        {
            if (null == type) return;

            FieldInfo[] fis = type.GetFields();
            foreach (FieldInfo fi in fis)
            {
                XmlIgnoreAttribute[] ignored = CastTo<XmlIgnoreAttribute[]>.From(fi.GetCustomAttributes(typeof(XmlIgnoreAttribute), true));
                if (ignored.Length > 0)
                {
                    continue;
                }

                if (fi.FieldType.Name == "String" && fi.Name == "Empty")
                {
                    continue;
                }

                if (fi.FieldType.Name == "Boolean" && (fi.Name == "BooleanTrue" || fi.Name == "BooleanFalse"))
                {
                    continue;
                }
                if (fi.IsStatic && fi.FieldType == type)
                {
                    continue;
                }

                DicFieldNameInfo.Add(path + "." + fi.Name, fi);

                // For a generic field type such as List<T>, the indexer property named Item gives
                // the element type to descend into; a generic type without Item is walked itself.
                if (fi.FieldType.IsGenericType)
                {
                    PropertyInfo pi = fi.FieldType.GetProperty("Item");
                    GetFieldNames(pi != null ? pi.PropertyType : fi.FieldType, DicFieldNameInfo, path + "." + fi.Name);
                }
                else
                    GetFieldNames(fi.FieldType, DicFieldNameInfo, path + "." + fi.Name);
            }
        }
    }

    /// <summary>
    ///  This class was written to load client direct call method names from instrument interface assemly instead of General assemly
    /// </summary>
    internal class MethodNameConverter : StringConverter
    {
        /// <summary>
        /// Method name to MethodInfo for this converter instance, filled once and cleared whenever
        /// an assembly has to be loaded.
        /// </summary>
        readonly Hashtable methods = new Hashtable();
        static readonly Dictionary<string, Assembly> asmInstInterfaceDic = new Dictionary<string, Assembly>();

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        /// <summary>
        /// Not exclusive, so a method name can be typed in as well as picked.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] strs = new string[]{ThermalResources.Properties.Resources.FieldNameConverter_GetStandardValues__none_};

            string[] nms = context.ToString().Split(' ');
            TARpcDataLink rpcLink = context.Container.Components[nms[nms.Length - 1]] as TARpcDataLink;
            if(null == rpcLink || string.IsNullOrEmpty(rpcLink.InstType) || string.IsNullOrEmpty(rpcLink.clientInterface)) 
            {
                strs[0] = ThermalResources.Properties.Resources.FieldNameConverter_GetStandardValues_TARpcDataLink_component_not_found__client_interface_not_specified__or_missing_instrument_type_in_TARpcDataLink_component;
                return new StandardValuesCollection (strs);
            }

            string interfaceName = rpcLink.clientInterface;

            string dir = iiAccessor.GetAssemblyPath(rpcLink.InstType, "Offline-" + rpcLink.InstType);
            TAXmlRpcProxyBase.InstAsmFilePath  = dir;
            string asmFilePath     = dir; 

            if (!System.IO.File.Exists(asmFilePath))
                return new StandardValuesCollection (new string[]{string.Format(ThermalResources.Properties.Resources.FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_find__0___Please_generate_one_, asmFilePath)});

            Assembly asm = null;
            FieldNameConverter.AsmInstInterfaceDic.TryGetValue(asmFilePath,out asm);
            if (asm == null)
            {
                asm = Assembly.LoadFile(asmFilePath);
                if (null == asm) return new StandardValuesCollection (new string[]{string.Format(ThermalResources.Properties.Resources.FieldNameConverter_FillInterfaceFieldInfoDictionary_Cannot_load__0__assembly_, rpcLink.InstType)});
                asmInstInterfaceDic[asmFilePath] = asm;
                methods.Clear();
            }	

            if (methods.Count == 0)
            {
                // Looked up as TAXmlRpcClient.I plus the link's clientInterface, ignoring case and
                // giving null instead of throwing when absent, which leaves only the none entry.
                Type interfType = asm.GetType("TAXmlRpcClient.I" + interfaceName, false, true);
                if (interfType != null)
                {
                    MethodInfo[] mis = interfType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
                    foreach (MethodInfo mi in mis)
                        methods.Add(mi.Name,mi);
                }
            }
           
            // One slot more than the method count, reserved for the none entry.
            strs = new string[methods.Count + 1];
            methods.Keys.CopyTo(strs, 0);
            
            // The last slot is still null here, so the loop stops before it; e.g. Get_Temp is
            // shown as Get.Temp.
            for (int i = 0; i < strs.Length - 1; i++)
                strs[i] = strs[i].Replace('_', '.');

            strs[strs.Length - 1 ] = ThermalResources.Properties.Resources.FieldNameConverter_GetStandardValues__none_;
            // Sorting runs after the none entry is added, so it takes its alphabetical place among
            // the method names.
            Array.Sort(strs);
            return new StandardValuesCollection (strs);
        }
    }
}
