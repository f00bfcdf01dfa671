/*
 * Supplies property-grid dropdown lists of reflected names for data links: field paths from an
 * experiment type, and method names from a client interface. Both converters return only "(none)"
 * while TARpcDataLink.clientInterface is null. FieldNameConverter loads an assembly from a fixed
 * path once. If the shared TARpcDataLink.DicFieldNameInfo is empty, it then walks public fields
 * recursively and stores each one under a dotted path rooted at "DSC". MethodNameConverter loads
 * TARpcDataLink.mainAssembly, caches the public instance methods of the matching interface in a
 * static table, and lists their names sorted. Both caches are static, so later calls reuse the
 * first result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace CalroVex.ThermalDMCComponents
{
    internal class FieldNameConverter : global::System.ComponentModel.StringConverter
    {      
        private static Hashtable fields = new Hashtable();
        /// <summary>
        /// Loaded on the first request and kept; later calls do not reload it.
        /// </summary>
        private static System.Reflection.Assembly asm = null;

        #region StringConverter override methods

        public override bool GetStandardValuesSupported(global::System.ComponentModel.ITypeDescriptorContext context) { return true; }

        /// <summary>
        /// Exclusive, so the grid offers only the listed names and accepts no free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(global::System.ComponentModel.ITypeDescriptorContext context) { return true; }

        public override global::System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            string[] fieldNames = new string[] { "(none)" };

            if (TARpcDataLink.clientInterface != null)
            {
                FillInterfaceFieldInfoDictionary("C:\\ng-thermal\\bin\\BlackBox.dll");
                // One slot more than the dictionary, so index 0 can hold "(none)" and the fields
                // fill from index 1.
                fieldNames = new string[TARpcDataLink.DicFieldNameInfo.Count + 1];

                int i = 1;
                foreach (KeyValuePair<string, System.Reflection.FieldInfo> item in TARpcDataLink.DicFieldNameInfo)
                {
                    // Each entry shows the path and the field's type name, for example "DSC.Rate
                    // [Double]".
                    fieldNames[i++] = string.Format("{0} [{1}]", item.Key, item.Value.FieldType.Name);
                }
                fieldNames[0] = "(none)";
            }
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(fieldNames);
        }

        /// <summary>
        /// The path argument only matters while asm is null; the dictionary is filled only while it
        /// is empty, so later calls reuse it.
        /// </summary>
        private static void FillInterfaceFieldInfoDictionary(string asmFilePath)
        {
            if (asm == null)
                asm = System.Reflection.Assembly.LoadFile(asmFilePath);
            if (TARpcDataLink.DicFieldNameInfo.Count == 0)
            {
                Type type = asm.GetType("CalroVex.ThermalDMCComponents.Experiment");
                string path = "DSC";
                GetFieldNames(type, TARpcDataLink.DicFieldNameInfo, path);
            }
        }

        /// <summary>
        /// Depth-first: each field is added under its dotted path, and then its own type is walked
        /// with that path as the new prefix. A null type ends the branch, which also covers a type
        /// name the assembly does not contain.
        /// </summary>
        private static void GetFieldNames(Type type, Dictionary<string, System.Reflection.FieldInfo> DicFieldNameInfo, string path)
        {
            if (type == null) return;
            System.Reflection.FieldInfo[] fInfos = type.GetFields();
            foreach (System.Reflection.FieldInfo fInfo in fInfos)
            {
                System.Xml.Serialization.XmlIgnoreAttribute[] ignoreAttributeArray =
                    CalroVex.XmlRpc.BaseInterface.CastTo<System.Xml.Serialization.XmlIgnoreAttribute[]>.From(fInfo.GetCustomAttributes(typeof(System.Xml.Serialization.XmlIgnoreAttribute), true));
                // A field marked XmlIgnore is left out together with its whole subtree.
                if (ignoreAttributeArray.Length > 0) continue;
                if (fInfo.FieldType.Name == "String" && fInfo.Name == "Empty") continue;
                if (fInfo.FieldType.Name == "Boolean" && (fInfo.Name == "BooleanTrue" || fInfo.Name == "BooleanFalse")) continue;
                // A static field of the type being walked, such as String.Empty inside String,
                // would otherwise send the walk back into the same type forever.
                if (fInfo.IsStatic && fInfo.FieldType == type) continue;

                DicFieldNameInfo.Add(path + "." + fInfo.Name, fInfo);

                // For a generic type with an indexer, such as a List of some element type, the
                // walk continues into the element type, so element fields appear under the
                // collection's path; other generic types are walked as they are.
                if (fInfo.FieldType.IsGenericType)
                {
                    System.Reflection.PropertyInfo genericProp = fInfo.FieldType.GetProperty("Item");
                    if (genericProp != null)
                        GetFieldNames(genericProp.PropertyType, DicFieldNameInfo, path + "." + fInfo.Name);
                    else
                        GetFieldNames(fInfo.FieldType, DicFieldNameInfo, path + "." + fInfo.Name);
                }
                else
                    GetFieldNames(fInfo.FieldType, DicFieldNameInfo, path + "." + fInfo.Name);
            }
        }
 #endregion
    }

    internal class MethodNameConverter : global::System.ComponentModel.StringConverter
    {
	    private static Hashtable methods = new Hashtable();
	    private static System.Reflection.Assembly asm;

        #region StringConverter override methods
		public override bool GetStandardValuesSupported(global::System.ComponentModel.ITypeDescriptorContext context) { return true; }
		/// <summary>
		/// Not exclusive, so a name that is not in the list may still be typed.
		/// </summary>
		public override bool GetStandardValuesExclusive(global::System.ComponentModel.ITypeDescriptorContext context) { return false; }
		
        public override global::System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(global::System.ComponentModel.ITypeDescriptorContext context)
		{
			string[] methodNames = new string[] { "(none)" };
			if (TARpcDataLink.clientInterface != null)
			{
			string serviceInterface=TARpcDataLink.clientInterface;

                // The table is cleared and the assembly reloaded whenever the table is still
                // empty, so an empty result is retried on the next request.
                if (asm == null || methods.Count == 0)
                {
                    // A missing assembly file is ignored: asm keeps its earlier value (null on the
                    // first try), and the list then holds only "(none)".
                    try
                    {
                        methods.Clear();
                        asm = System.Reflection.Assembly.Load(TARpcDataLink.mainAssembly);
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                    }
                }

                if (asm != null && methods.Count == 0)
                {
                    // Looks up "TAXmlRpcClient.I" plus the interface name, ignoring case and
                    // returning null instead of throwing; for "Heater" the lookup name is
                    // "TAXmlRpcClient.IHeater".
                    Type wsInterface = asm.GetType(string.Format(System.Globalization.CultureInfo.CurrentCulture, "TAXmlRpcClient.I{0}", serviceInterface), false, true);
                    if (wsInterface != null)
                    {
                        MethodInfo[] methodsInfo = wsInterface.GetMethods(BindingFlags.Public | BindingFlags.Instance);
                        foreach (MethodInfo method in methodsInfo)
                            methods.Add(method.Name, method);
                    }
                }

                // The extra last slot takes "(none)". Underscores become dots, so "Get_Value" is
                // shown as "Get.Value", and the whole array is then sorted.
                methodNames = new string[methods.Count + 1];
                methods.Keys.CopyTo(methodNames, 0);
                for (int i = 0; i < methodNames.Length - 1; i++)
                    methodNames[i] = methodNames[i].Replace('_', '.');

                methodNames[methodNames.Length - 1] = "(none)";
                Array.Sort(methodNames);
			}

            return new System.ComponentModel.TypeConverter.StandardValuesCollection(methodNames);
    }
        #endregion
    }

}
