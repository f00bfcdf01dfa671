/*
 * Builds and loads, at run time, an assembly of instrument interface classes and works on the
 * experiment tree of sequences, procedures and segments held in an object of those classes. The
 * assembly is compiled with CodeDom from embedded C# sources, plus class source fetched from the
 * instrument over XML-RPC when that source carries a newer timestamp, and it is cached as a DLL
 * under the common application data folder. Once an instance of the compiled classes exists,
 * CreateDelegates binds its public methods to delegate fields, and the ByGuid wrappers call
 * through those delegates with a type name such as "Sequence". Structural edits (append, insert,
 * delete, clear) go to the instrument as XML-RPC calls when online, or to offline helpers when the
 * startup is offline. Fields are read and written through each object's own GetVaraibleData and
 * SetVariableData methods, found by reflection on every call.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class iiAccessor : IDisposable
    {
        /// <summary>
        /// Pushes sequence settings to the instrument as XML and stores the instrument's reply
        /// locally. The local sequence is looked up first, and the remote Set on the sequence's
        /// Description path carries the serialized settings. Only a non-null TAStringSet reply is
        /// written into the local Description field, so the local copy holds whatever the
        /// instrument echoed back rather than the original XML string.
        /// </summary>
        public static void SetSequenceSettings(iiAccessor accessor, string sequenceGuid, SequenceSettings sequenceSettings)
        {
            // GetSequenceByGuid swallows lookup errors and returns null, so sequenceObj may be
            // null here.
            object sequenceObj = accessor.GetSequenceByGuid(sequenceGuid);
            // The serializer is told both the instrument type and whether this accessor reads a
            // data file, and both can change the XML it produces.
            string xmlString = SerializeObjectToXmlString(sequenceSettings, accessor.Startup.InstType, accessor.IsDataFileAccessor());

            string method = string.Format("Instrument.Sequences.{0}.Description", sequenceGuid);
            var resultStringSet = TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), accessor.Startup,
                new object[]{ TACommandType.Set, new TAStringSet(xmlString)}) as TAStringSet;

            if (resultStringSet != null)
                SetObjectField("Description", sequenceObj, new object[] { resultStringSet });

        }
        
        /// <summary>
        /// Compares two GUIDs lists.
        /// </summary>
        /// <param name="list1">The first GUID Collection. </param>
        /// <param name="list2">The second GUID collection</param>
        /// <returns>True if the two lists contain the same GUID (order dependent)</returns>
        public static bool IsTwoListsSame(string[] list1, string[] list2)
        {
            // A null on either side is never "the same", not even when both are null. Different
            // lengths end the check before any element is compared.
            if (list1 == null || list2 == null || list1.Length != list2.Length)
                return false;
            
            for (int index = 0; index < list1.Length; index++)
            {
                // The string inequality operator compares by value and ordinal, so case matters
                // and a null entry matches only a null entry. For example, {"a","b"} against
                // {"a","B"} gives false at index 1.
                if (list1[index] != list2[index])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the Guid collection and the row collection are the same. (order dependent)
        /// </summary>
        public static bool IsTwoListsSame(string[] list1, Infragistics.Win.UltraWinGrid.RowsCollection rows)
        {
            // Each row is matched by its Tag. A row whose Tag is not a string reads as null and
            // matches only a null entry in list1.
            if (rows == null || list1.Length != rows.Count)
                return false;

            for (int index = 0; index < list1.Length; index++)
            {
                if (list1[index] != (rows[index].Tag as string))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if the Guid collection and the row collection are the same. (order dependent)
        /// </summary>
        public static bool IsTwoListsSame(string[] list1, System.Windows.Forms.ListView.ListViewItemCollection items)
        {
            // Same rule as the grid overload: a ListView item matches only when its Tag is a
            // string equal to the entry at the same index.
            if (items == null || list1 == null || list1.Length != items.Count)
                return false;

            for (int index = 0; index < list1.Length; index++)
            {
                if (list1[index] != (items[index].Tag as string))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Makes sure the interface assembly for the accessor's instrument is available before the
        /// experiment objects are used. Three cases are handled: offline with a cached DLL, which
        /// is loaded; online and connected, which compiles or reloads through
        /// CompileInstrumentClasses; and anything else, which throws. Nothing is done when the
        /// accessor already has a LinkedAssembly.
        /// </summary>
        private static void LoadExperimentClassAssembly(iiAccessor accessor)
        {
            // Offline, the type's interface assembly is compiled from its embedded sources where
            // TAXmlRpcProxyBase.GetAssembly and the offline branch below look, when it is not there yet.
            if (accessor.Startup != null && accessor.Startup.InstOffline)
            {
                // Passing "Offline-" plus the type as the serial keeps the offline build apart
                // from any per-instrument DLL. For type "A" the name becomes
                // "A_Offline-A_InstInterfaceCache.Dll".
                string offlinePath = GetAssemblyPath(accessor.Startup.InstType, "Offline-" + accessor.Startup.InstType);
                // The compile is skipped when the DLL is already cached, or when no
                // ExperimentClasses resource is embedded for this type.
                if (!File.Exists(offlinePath) && Assembly.GetExecutingAssembly().GetManifestResourceInfo(
                        $"CalroVex.Thermal.Discovery.ThermalGeneral.{accessor.Startup.InstType}ExperimentClasses.cs") != null)
                    CompileInstrumentClasses(offlinePath, accessor.Startup, false, false, out bool _);
            }

            // A data file accessor with no linked assembly needs no instrument DLL, so it stops
            // after the offline step above.
            if (accessor.accessorType == AccessorTypes.DataFileAccessor && accessor.LinkedAssembly == null)
            {
                return;
            }

            if (accessor.LinkedAssembly == null)
            {
                // This static path is shared by every accessor, so the most recent load decides
                // which file TAXmlRpcProxyBase points at.
                TAXmlRpcProxyBase.InstAsmFilePath = GetAssemblyPath(accessor.Startup.InstType, accessor.Startup.InstSerial);

                if (accessor.Startup.InstOffline)
                {
                    if (File.Exists(TAXmlRpcProxyBase.InstAsmFilePath))
                    {
                        // Assembly.LoadFile loads the cached DLL from its path without compiling,
                        // so an offline session uses whatever interface was cached last.
                        TAXmlRpcProxyBase.SetAssembly(accessor.Startup.InstType, Assembly.LoadFile(TAXmlRpcProxyBase.InstAsmFilePath));
                    }
                    else
                    {
                        throw new Exception(string.Format(
                            ThermalResources.Properties.Resources.iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_found_, TAXmlRpcProxyBase.InstAsmFilePath));
                    }
                }
                else if (accessor.Startup != null && TAXmlRpcProxyBase.IsConnected(accessor.Startup.GetUrl()))
                {
                    bool newAssembly;
                    // Asking the instrument lets CompileInstrumentClasses keep the cached DLL when
                    // the remote source is not newer. The newAssembly flag is not used here.
                    TAXmlRpcProxyBase.SetAssembly(accessor.Startup.InstType, CompileInstrumentClasses(TAXmlRpcProxyBase.InstAsmFilePath, accessor.Startup, true, false, out newAssembly));
                }
                else
                {
                    // Reached when the startup is null or the instrument URL is not connected.
                    throw new Exception(string.Format(
                        ThermalResources.Properties.Resources.iiAccessor_LoadExperimentClassAssembly_Interface_Dll___0___could_not_be_loaded_, TAXmlRpcProxyBase.InstAsmFilePath));
                }
            }
        }
        /// <summary>
        /// Returns the cache path for an instrument's compiled interface DLL and creates the two
        /// cache folders on first use. For type "A" and serial "7" the result is the common
        /// application data folder, then "CalroVex\InstrumentInfoCache\A_7_InstInterfaceCache.Dll".
        /// </summary>
        public static string GetAssemblyPath(string instType, string instSerial)
        {
            string commonFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex";
            // Each level is created separately so the second Directory.Exists check has a parent
            // to look in.
            if (!Directory.Exists(commonFolderPath)) Directory.CreateDirectory(commonFolderPath);
            commonFolderPath = commonFolderPath + "\\InstrumentInfoCache";
            if (!Directory.Exists(commonFolderPath)) Directory.CreateDirectory(commonFolderPath);
            return string.Format("{0}\\{1}_{2}_InstInterfaceCache.Dll", commonFolderPath, instType, instSerial);
        }

        /// <summary>
        /// Binds the six tree operations to public instance methods of the compiled root object by
        /// name. These bindings must exist before any of the ByGuid, Add or Insert wrappers below
        /// are used. Nothing is bound while Instance is null.
        /// </summary>
        private void CreateDelegates()
        {
            if (Instance != null)
            {
                MethodInfo mi = instance.GetType().GetMethod("GetObjectByID", BindingFlags.Instance | BindingFlags.Public);
                // With throwOnBindFailure false, a method whose signature does not fit the
                // delegate type leaves the delegate null instead of throwing.
                GetObjectByID = (dGetObjectByID)Delegate.CreateDelegate(typeof(dGetObjectByID), instance, mi, false);

                mi = instance.GetType().GetMethod("SetObjectByID", BindingFlags.Instance | BindingFlags.Public);
                SetObjectByID = (dSetObjectByID)Delegate.CreateDelegate(typeof(dSetObjectByID), instance, mi, false);

                mi = instance.GetType().GetMethod("DeleteObjectByID", BindingFlags.Instance | BindingFlags.Public);
                DeleteObjectByID = (dDeleteObjectByID)Delegate.CreateDelegate(typeof(dDeleteObjectByID), instance, mi, false);

                mi = instance.GetType().GetMethod("InsertObjectAtID", BindingFlags.Instance | BindingFlags.Public);
                InsertObjectAtID = (dInsertObjectAtID)Delegate.CreateDelegate(typeof(dInsertObjectAtID), instance, mi, false);

                mi = instance.GetType().GetMethod("AddChildCollectionItem", BindingFlags.Instance | BindingFlags.Public);
                AddChildCollectionItem = (dAddChildCollectionItem)Delegate.CreateDelegate(typeof(dAddChildCollectionItem), instance, mi, false);

                mi = instance.GetType().GetMethod("CreateExperimentObject", BindingFlags.Instance | BindingFlags.Public);
                CreateExperimentObject = (dCreateExperimentObject)Delegate.CreateDelegate(typeof(dCreateExperimentObject), instance, mi, false);

            }
        }
        

        /// <summary>
        /// This method will create an assembly at the specified file location with the name specified by argument outputPath.
        /// It loads the instrument class definitions embedded for the instrument type. If requested and the instrument is online, it asks
        /// the instrument for its current interface and determines if the assembly needs to be updated because of a change in the structure of the instrument interface.
        /// If nothing changed and the assembly already exists, the existing assembly is loaded.
        /// </summary>
        public static System.Reflection.Assembly CompileInstrumentClasses(string outputPath, InstStartupInfo startup, bool getInterfaceFromInstrument, bool compileForBuild, out bool newAssembly)
        {
            // Compiles the instrument classes into an assembly at outputPath, or loads the DLL
            // already there. Source slot 0 holds the instrument class source, taken from the
            // embedded resource or from the instrument. Slots 1 and 2 hold the type's
            // ExperimentClasses and the runtime assembly info from embedded resources. newAssembly
            // is true only when a compile succeeded. A failed compile throws when compileForBuild
            // is set, and otherwise notifies and returns null.
            newAssembly = false;
            // Despite its name, this flag is true when the output DLL does not exist yet, and that
            // alone forces a compile.
            bool outputFileExists = !File.Exists(outputPath);
            Assembly asm = Assembly.GetExecutingAssembly();

            string instrumentSource = "";
            bool isNewInterface = true;
            var classTypeFile = string.Format("CalroVex.Thermal.Discovery.ThermalGeneral.ClassesFrom{0}Instrument.cs", startup.InstType);
            // An empty string stays in slot 0 when the type has no embedded ClassesFrom resource.
            Stream stream = asm.GetManifestResourceStream(classTypeFile);
            if (stream != null)
            {
                StreamReader reader = new StreamReader(stream);
                instrumentSource = reader.ReadToEnd();
                reader.Close();
            }

            // For a build compile the embedded source is used as is and the instrument is never
            // called.
            if (getInterfaceFromInstrument && !compileForBuild)
            {
                // use the instrument to determine if an update is needed
                instrumentSource = GetExperimentClassDefinitionsFromInstrument(startup, instrumentSource, out isNewInterface);
            }

            // multiple resximple sources.  
            string[] sourceFileNames = new string[]
            {
                "", 
                $"CalroVex.Thermal.Discovery.ThermalGeneral.{startup.InstType}ExperimentClasses.cs", 
                "CalroVex.Thermal.Discovery.ThermalGeneral.RuntimeAssemblyInfo.cs"
            };
            // The first name in sourceFileNames is a placeholder, because slot 0 is filled from
            // instrumentSource and not from a resource.
            string[] sources = new string[sourceFileNames.Length];
            sources[0] = instrumentSource;

            bool localInterfaceUpdated = false;
            for (int i = 1; i < sourceFileNames.Length; i++)
            {
                // A missing resource leaves null in its slot.
                sources[i] = GetEmbeddedSource(asm, sourceFileNames[i]);

                // Checked only for the ExperimentClasses source. This call also saves a newer
                // timestamp to settings, so the same change reports true only once.
                if (i == 1)
                    localInterfaceUpdated = IsInterfaceFileUpdated(sources[1], "useLocalInterfaceFileTimestamp");
            }

            // Any one of the four reasons triggers a compile. The non-short-circuit | makes no
            // difference here, because all four are plain booleans already computed.
            if (outputFileExists | isNewInterface | localInterfaceUpdated| compileForBuild)
            {
                // Get an instance of C# compiler
                CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("CSharp");

                CompilerParameters compilerParameters = new CompilerParameters();
                compilerParameters.ReferencedAssemblies.Add("System.dll");
                compilerParameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");
                compilerParameters.ReferencedAssemblies.Add("System.Xml.dll");
                // References the assembly that defines the common enums, by its location, so the
                // generated classes can use those types.
                compilerParameters.ReferencedAssemblies.Add(typeof(Common.PublicInterfaces.Core.Enums.Align).Assembly.Location);
                // add netstandard.dll to avoid input error of '[?]'; it stands beside the framework, or in its Facades folder (Mono).
                string netstandard = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "netstandard.dll");
                // If netstandard.dll is not in the runtime directory, its Facades subfolder is
                // assumed.
                compilerParameters.ReferencedAssemblies.Add(File.Exists(netstandard) ? netstandard : Path.Combine(Path.GetDirectoryName(netstandard), "Facades", "netstandard.dll"));
                compilerParameters.OutputAssembly = outputPath;
                compilerParameters.ReferencedAssemblies.Add(typeof(TAStringSet).Assembly.Location);
                // The output goes straight to outputPath, replacing the cached DLL that later runs
                // load with LoadFile.
                CompilerResults results = codeProvider.CompileAssemblyFromSource(compilerParameters, sources);

                if (results.Errors.HasErrors)
                {
                    CompilerErrorCollection errors = results.Errors;
                    int errorsCount = errors.Count;
                    string errMsg = errorsCount.ToString(CultureInfo.InvariantCulture) + ThermalResources.Properties.Resources.String_Errors_;

                    for (int i = 0; i < errorsCount; i++)
                    {
                        // Each error adds a line with its source line number and text. For
                        // example, 2 errors give a "2" prefix followed by two "Line: n - text"
                        // entries.
                        errMsg = errMsg +
                                                        "\r\nLine: " + errors[i].Line.ToString(CultureInfo.InvariantCulture) +
                                                        " - " + errors[i].ErrorText;
                    }

                    if (compileForBuild)
                    {
                        // Build compiles report failure by exception, with the full instrument
                        // source attached to help locate the error.
                        throw new Exception("Failed to compile source file: "+ errMsg + "\r\n\r\n" + instrumentSource);
                    }
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1007,
                        ThermalResources.Properties.Resources.iiAccessor_CompileInstrumentClasses_Compiler_Error__ + errMsg
                        + "\r\n\r\n" + instrumentSource);
                    // Callers that pass this to TAXmlRpcProxyBase.SetAssembly receive null when
                    // the compile fails.
                    return null;
                }
                else
                {
                    newAssembly = true;
                    return results.CompiledAssembly;
                }
            }
            
            // No compile was needed, so the cached file is loaded from disk.
            return Assembly.LoadFile(outputPath);
        }

        /// <summary>
        /// Reads an embedded resource as text, returning null when no resource has that name.
        /// </summary>
        private static string GetEmbeddedSource(Assembly asm, string sourceFileName)
        {
            Stream stream = asm.GetManifestResourceStream(sourceFileName);
            if (stream != null)
            {
                StreamReader reader = new StreamReader(stream);
                string source = reader.ReadToEnd();
                reader.Close();
                return source;
            }

            return null;
        }

        /// <summary>
        /// Compare the timestamps between the local compiled interface (if cached) and the instrument interface file. 
        /// If the instrument interface file was compiled later than the local compiled interface, update the local interface.
        /// If the local compiled interface is not cached, skip the timestamp check. 
        /// </summary>
        /// <param name="source">The local cached interface or the instrument interface file.</param>
        /// <param name="orgSource">A string to indicate the local interface file. If the input string is not the local interface, the function aims for instrument interface</param>
        /// <returns>True, if the input interface is updated.</returns>
        private static bool IsInterfaceFileUpdated(string source, string orgSource)
        {
            // Without source there is nothing to compare, so it never counts as updated.
            if (source == null)
                return false;
            else
            {
                // A source without a "lastmodified time" marker gets DateTime.MinValue and can
                // never be newer.
                DateTime interfaceTimestamp = getTimeStamp(source);
                DateTime cachedInterfaceTimestamp;
                
                if (orgSource == "useLocalInterfaceFileTimestamp")
                {
                    // The local mode compares against a timestamp kept in application settings. An
                    // empty setting falls back to a fixed early default, so the first embedded
                    // timestamp found counts as newer.
                    string utc_string = string.IsNullOrEmpty(ThermalGeneral.Properties.Settings.Default.LocalInterfaceTimestamp) ?
                        "1/1/2000 0:0:0 AM" : Properties.Settings.Default.LocalInterfaceTimestamp;

                    // Slashes become dashes so that the stored value and the default both parse
                    // with one dash-based format.
                    utc_string = utc_string.Replace('/', '-');

                    // The parse uses the en-US culture, so the AM/PM designator reads the same
                    // whatever the machine's culture. The format's single-letter h, m and s accept
                    // one or two digits.
                    cachedInterfaceTimestamp = DateTime.ParseExact(utc_string, "M-d-yyyy h:m:s tt", new CultureInfo("en-US"));

                    if (interfaceTimestamp > cachedInterfaceTimestamp)
                    {
                        // Saving the newer timestamp means the next run treats this same interface
                        // as unchanged and skips recompiling for it.
                        ThermalGeneral.Properties.Settings.Default.LocalInterfaceTimestamp = interfaceTimestamp.ToString("M-d-yyyy h:m:s tt", new CultureInfo("en-US"));
                        Properties.Settings.Default.Save();
                        return true;
                    }
                }
                else
                {
                    // In instrument mode orgSource is the embedded class source, whose own marker
                    // gives the timestamp to beat. An empty source yields MinValue, so any dated
                    // instrument source wins.
                    cachedInterfaceTimestamp = getTimeStamp(orgSource);
                    return interfaceTimestamp > cachedInterfaceTimestamp;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first line containing "lastmodified time " (case ignored), takes the text
        /// after " : " on that line, and parses it as an en-US "M/d/yyyy hh:mm:ss tt" value.
        /// Slashes are turned into dashes before parsing. Returns MinValue when no marker is
        /// present.
        /// </summary>
        private static DateTime getTimeStamp(string source)
        {
            CheckArgument.EnsureNotNull(source);

            int begin = source.IndexOf("lastmodified time ", 0, StringComparison.CurrentCultureIgnoreCase);
            if (begin < 0)
                return DateTime.MinValue;
            // The line ends at the next newline, so the marker must be followed by one.
            int end = source.IndexOf('\n', begin);
            string lastmodifiedPattern = source.Substring(begin, end - begin);

            // The split is limited to two parts, so a " : " inside the value itself stays in
            // words[1].
            string[] words = lastmodifiedPattern.Split(new string[] { " : " }, 2, StringSplitOptions.None);
            string utc_string = words[1].Trim();
            CultureInfo culture = new CultureInfo("en-US");
            var utc = DateTime.ParseExact(utc_string.Replace('/', '-'), "M-d-yyyy hh:mm:ss tt", culture);

            return utc;
        }

        /// <summary>
        /// Returns the instrument's class source when it is newer than orgSource, and orgSource
        /// otherwise. isNewInterface reports which one was chosen.
        /// </summary>
        private static string GetExperimentClassDefinitionsFromInstrument(InstStartupInfo startup, string orgSource, out bool isNewInterface)
        {
            if (startup.InstOffline)
            {
                isNewInterface = false;
                return orgSource; // avoid hitting electron exe repeatedly if there is no instrument.
            }

            // The instrument returns the class source through a remote call that takes no
            // arguments.
            string source = (string)TAXmlRpcProxyBase.CallRemoteMethod("system.getDataTypeSourceParsed", typeof(string), startup, new object[] { });

            isNewInterface = IsInterfaceFileUpdated(source, orgSource);

            return isNewInterface ? source : orgSource;
        }

        #region Private Methods

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "You cannot dispose of the value being returned.")]
        [Localizable(false)]
        private static string getItemType(Type ownerType)
        {
            // Maps an owner type to the name of its child collection: an experiment holds
            // sequences, a sequence holds procedures, a procedure holds methods, and a method
            // holds segments. Any other type throws ArgumentException.
            switch (ownerType.Name)
            {
                case "Experiment":
                    return "Sequences";
                case "Sequence":
                    return "Procedures";
                case "Procedure":
                    return "Methods";
                case "Method":
                    return  "Segments";
                // For the generic list type, the item kind is read from FullName, which includes
                // the type argument's name.
                case "TAList`1":
                    if (ownerType.FullName == null)
                        return null;

                    // The test is > 0, not >= 0, and the names are tried in this order. A FullName
                    // containing both "Sequence" and "Procedure" therefore maps to "Sequences".
                    if (ownerType.FullName.IndexOf("Sequence", StringComparison.Ordinal) > 0)
                        return "Sequences";

                    if (ownerType.FullName.IndexOf("Procedure", StringComparison.Ordinal) > 0)
                        return "Procedures";

                    if (ownerType.FullName.IndexOf("Segment", StringComparison.Ordinal) > 0)
                        return "Segments";

                    // A list of any other item type falls out of the switch to the exception
                    // below.
                    break;
            }

            throw new ArgumentException(string.Format("Unsupported type {0}", ownerType), "ownerType");
        }

        /// <summary>
        /// Reads an owner's child collection through GetData under the name from getItemType. Read
        /// failures are reported as error 1056 and return null. An unsupported owner type still
        /// throws, because getItemType runs before the try.
        /// </summary>
        private static object getObjectList(object ownerObject)
        {
            object obj;
            Type type;
            string name = getItemType(ownerObject.GetType()); 
            try
            {
                obj = GetData(ownerObject, name, out type);
            }
            catch(Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1056,
                    string.Format(ThermalResources.Properties.Resources.iiAccessor_getObjectList_Failed_to_Get__0__, name) + e.Message, e );
                return null;
            }
            
            return obj;
        }

        /// <summary>
        /// Writes an owner's child collection through SetData. Failures are reported as error 1057
        /// and not rethrown, so the caller cannot tell that the write failed.
        /// </summary>
        private void setObjectList(object ownerObject, object objectList)
        {
            string name = getItemType(ownerObject.GetType());
            try
            {
                SetData(ownerObject, name, objectList);
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1057,
                    string.Format(ThermalResources.Properties.Resources.iiAccessor_setObjectList_Failed_to_Set__0__, name) + e.Message, e);
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Looks up GetFullPath by reflection on the root object on each call and returns its
        /// string result for the given GUID.
        /// </summary>
        public string GetGuidPath(string currentGuid)
        {
            MethodInfo mi = instance.GetType().GetMethod("GetFullPath", BindingFlags.Instance | BindingFlags.Public);
            return (string)mi.Invoke(instance, new object[] { currentGuid });
        }

        /// <summary>
        /// Reads an object's GUID from its "Id" variable. A null obj returns null.
        /// </summary>
        public string GetObjectGuid(object obj)
        {
            Type type;
            return (string)GetData(obj, "Id", out type);
        }

        /// <summary>
        /// Creates an instance of a type registered in ImportedTypes, passing args to a matching
        /// constructor. An unknown name or a null registered type returns null, unless
        /// throwBindFailure asks for an ArgumentException.
        /// </summary>
        public object CreateTypedObject([Localizable(false)] string objType, object[] args, bool throwBindFailure)
        {
            CheckArgument.EnsureNotNull(objType);
            Type tp;
            if (ImportedTypes.TryGetValue(objType, out tp) && tp != null)
                return Activator.CreateInstance(tp, args);

            if (throwBindFailure)
                throw new ArgumentException(string.Format(ThermalResources.Properties.Resources.iiAccessor_CreateTypedObject_The_specified_object_type__0__dose_not_exist_, objType), "objType");
            return null;
        }
        /// <summary>
        /// Asks the root object's CreateExperimentObject to build the object. The whole args array
        /// is passed as one second argument, not spread out.
        /// </summary>
        public object CreateTypedExperimentObject([Localizable(false)] string objType, params object[] args)
        {
            CheckArgument.EnsureNotNull(objType);
            object obj = CallObjectMethod("CreateExperimentObject", instance, new object[] { objType, args } );
            return obj;
        }

        /// <summary>
        /// Reads a named variable by calling the object's public GetVaraibleData method, spelled
        /// that way and found by reflection on every call. type is set by that method, and is null
        /// when instance is null. Any failure is rethrown wrapped in a single Exception, with the
        /// inner exception kept.
        /// </summary>
        public static object GetData(object instance, [Localizable(false)] string variableName, out Type type)
        {
            type = null;
            if (instance == null) return null;
            if (string.IsNullOrEmpty(variableName)) throw new ArgumentException(ThermalResources.Properties.Resources.ArgumentCannotBeNullOrEmpty, "variableName");

            object obj = null;
            try
            {
                MethodInfo mi = instance.GetType().GetMethod("GetVaraibleData", BindingFlags.Instance | BindingFlags.Public);
                dGetData d = (dGetData)Delegate.CreateDelegate(typeof(dGetData), instance, mi, false);
                // The delegate is null when the found method's signature does not fit dGetData. In
                // that case obj and type stay null instead of raising an error.
                if (d != null)
                {
                    obj = d(instance, variableName, out type);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ThermalResources.Properties.Resources.iiAccessor_GetData_iiAccessor_GetData_function_failed__ + ex.Message, ex);
            }
            return obj;
        }

        /// <summary>
        /// The write counterpart of GetData, calling the object's SetVariableData. Unlike GetData,
        /// a null instance throws here.
        /// </summary>
        public static void SetData(object instance, string variableName, object value)
        {
            if (instance == null) throw new ArgumentException(ThermalResources.Properties.Resources.iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__instance__cannot_be_null);
            if (string.IsNullOrEmpty(variableName)) throw new ArgumentException(ThermalResources.Properties.Resources.iiAccessor_SetData_ExperimentAccessor_SetData_function_s_argument__variableName__cannot_be_empty_or_null);

            try
            {
                MethodInfo mi = instance.GetType().GetMethod("SetVariableData", BindingFlags.Instance | BindingFlags.Public);
                dSetData d = (dSetData)Delegate.CreateDelegate(typeof(dSetData), instance, mi, false);
                if (d != null)
                {
                    d(instance, variableName, value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ThermalResources.Properties.Resources.iiAccessor_SetData_iiAccessor_SetData_function_failed__ + ex.Message, ex);
            }
        }

        /// <summary>
        /// These wrappers use the delegates bound in CreateDelegates, passing the GUID and a type
        /// name that the root object resolves.
        /// </summary>
        public object GetObjectByGuid(string guid, string type)
        {
            return GetObjectByID(guid, type);
        }

        public void SetObjectByGuid(string guid, string type, object value)
        {
            SetObjectByID(guid, type, value);
        }

        /// <summary>
        /// Lookup errors are reported as an Info notification with code 1118, and the method
        /// returns null instead of throwing.
        /// </summary>
        public object GetSequenceByGuid(string guid)
        {
            object obj = null;
            try
            {
                obj = GetObjectByID(guid, "Sequence");
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 1118, ex.Message, ex);
            }
            return obj;            
        }

        public void SetSequenceByGuid(string guid, object value)
        {
            SetObjectByID(guid, "Sequence", value);
        }

        /// <summary>
        /// After the delete, refreshOfflineSequenceGuid is called so the offline sequence GUID list
        /// reflects the removal.
        /// </summary>
        public void DeleteSequenceByGuid(string guid)
        {
            DeleteObjectByID(guid, "Sequence");

            refreshOfflineSequenceGuid();
        }

        public void InsertSequenceAtGuid(string guid, object value)
        {
            InsertObjectAtID(guid, "Sequence", value);
        }

        public void AddSequence(object sequence)
        {
            // Sequences are added under the parent ID "Root".
            AddChildCollectionItem("Root", "Sequence", sequence);
        }

        /// <summary>
        /// Appends the sequence that has the given copyFromWithGuid, and returns the GUIDS of the new sequence that was added.
        /// </summary>
        /// <param name="copyFromWithGuid">The GUID of the sequence to copy from </param>
        /// <returns>The GUID of the new sequence</returns>
        public string[] AppendSequence(string copyFromWithGuid)
        {
            // Offline, the copy is made by the offline helper. Online, the instrument appends and
            // returns the GUIDs.
            if (startup.InstOffline)
            {
                return AppendOfflineSequence(copyFromWithGuid);
            }
            else
            {
                // CastTo converts the remote result, and a null result becomes an empty array, so
                // callers never receive null.
                string[] sequences = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.Append", typeof(string[]), startup,
                    new object[] { copyFromWithGuid })) ?? new string[0];
                return sequences;
            }
        }

        /// <summary>
        /// Inserts the sequence that has the given copyFromWithGuid, after the specified insertAtGuid returns the GUIDS of the new sequence that was added.
        /// </summary>
        /// <param name="insertAtGuid">The GUID of the sequence that the sequence will be added after. </param>
        /// <param name="copyFromWithGuid">The GUID of the sequence copy from. </param>
        /// <returns>The GUID of the new Sequence</returns>
        public string[] InsertSequence(string insertAtGuid, string copyFromWithGuid)
        {
            // The remote method name InsertFromSrc takes the insert-after GUID first and the
            // source GUID second.
            if (startup.InstOffline) return InsertOfflineSequence(insertAtGuid, copyFromWithGuid);
            string[] sequences = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.InsertFromSrc", typeof(string[]), startup,
                    new object[] { insertAtGuid, copyFromWithGuid })) ?? new string[0];

            return sequences;
        }

        /// <summary>
        /// Deletes the given sequence with the sequence GUID.
        /// </summary>
        /// <param name="sequenceGuid">The GUID of the sequence to delete. </param>
        /// <returns>The Guid of the deleted sequence. </returns>
        public string[] DeleteSequence(string sequenceGuid)
        {
            if (startup.InstOffline) return DeleteOfflineSequence(sequenceGuid);
            string[] sequences = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.Delete", typeof(string[]), startup,
                    new object[] { sequenceGuid })) ?? new string[0];

            return sequences;
        }

        /// <summary>
        /// Deletes all sequences in the sequence collection
        /// </summary>
        /// <returns>An empty GUID Collection</returns>
        public string[] DeleteAllSequences()
        {
            if (startup.InstOffline) return DeleteAllOfflineSequences();
            // The clear call sends a one-element array whose only element is null as its argument
            // list. This result uses a direct cast, not CastTo.
            string[] sequences = (string[])TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.Clear", typeof(string[]), startup,
                    new object[1]) ?? new string[0];

            return sequences;
        }

        /// <summary>
        /// Appends the procedure to the specified sequence, and returns an updated procedure GUID collection. This results in 
        /// @copyfromwithGuid's sequence being spotted at the end of the sequence collection. 
        /// </summary>
        /// <param name="copyFromWithGuid">The GUID of the procedure to copy from. </param>
        /// <param name="SequenceGuid">The GUID of the sequence that the procedure will be added to. </param>
        /// <returns>An string [], with a new list of guids under the given sequence GUId. </returns>
        public string[] AppendProcedure(string copyFromWithGuid, string SequenceGuid)
        {
            string[] procedures;
            if (startup.InstOffline)
            {
                procedures = AppendOfflineProcedure(copyFromWithGuid, SequenceGuid);
                return procedures;
            }
            // Procedure operations address the owning sequence in the method path, for example
            // "Instrument.Sequences.S1.Procedures.Append" for a sequence with GUID "S1".
            string method = string.Format("Instrument.Sequences.{0}.Procedures.Append", SequenceGuid);
            procedures = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]), startup,
                new object[] {copyFromWithGuid})) ?? new string[0];

            return procedures;
        }

        /// <summary>
        /// Inserts the procedure to the specified sequence, after the specified GUID. Returns an update procedure GUID collection. 
        /// </summary>
        /// <param name="insertAtGuid">The GUID of the procedure that the copy from procedure will be inserted after</param>
        /// <param name="copyFromWithGuid">The GUID of the procedure to copy from. </param>
        /// <param name="SequenceGuid">The GUID of the sequence that the procedure will be added to. </param>
        /// <returns>A string [], with a new list of guids under the given sequence GUId. </returns>
        public string[] InsertProcedure(string insertAtGuid, string copyFromWithGuid, string SequenceGuid)
        {
            if (startup.InstOffline) return InsertOfflineProcedure(insertAtGuid, copyFromWithGuid, SequenceGuid);
            string method = string.Format("Instrument.Sequences.{0}.Procedures.InsertFromSrc", SequenceGuid);
            string[] procedures = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]), startup,
                    new object[] { insertAtGuid, copyFromWithGuid })) ?? new string[0];

            return procedures;
        }

        /// <summary>
        /// Deletes the procedure with the procedure GUID. Returns an updated procedure GUID collection. 
        /// </summary>
        /// <param name="procedureGuid">The GUID of the procedure to delete.</param>
        /// <param name="SequenceGuid"> The GUID of the sequence that is holding the given procedure.</param>
        /// <returns>A string [], with a new list of guids under the given procedure GUId. </returns>
        public string[] DeleteProcedure(string procedureGuid, string SequenceGuid) // Needs to include a sequenceGuid to complete the real procedure path
        {
            // The offline helper is given only the procedure GUID. SequenceGuid is used only to
            // build the online path.
            if (startup.InstOffline) return DeleteOfflineProcedure(procedureGuid);
            string method = string.Format("Instrument.Sequences.{0}.Procedures.Delete", SequenceGuid );
            string[] procedures = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]), startup,
                    new object[] { procedureGuid })) ?? new string[0];

            return procedures;
        }

        /// <summary>
        /// Deletes all procedures under the given sequence Guid. 
        /// </summary>
        /// <param name="SequenceGuid">The Guid to the sequence.</param>
        /// <returns>An empty list of GUIDs. </returns>
        public string[] DeleteAllProcedures( string SequenceGuid )
        {
            if (startup.InstOffline) return DeleteAllOfflineProcedures(SequenceGuid);
            string method = string.Format("Instrument.Sequences.{0}.Procedures.Clear", SequenceGuid);
            string[] procedures = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]), startup,
                    new object[1]));
            // Same empty-array rule as the other editors, written as a separate check.
            if (procedures == null) return new string[0];
            
            return procedures;
        }

        /// <summary>
        /// Returns the display text of a procedure's status, or the Unknown resource when it cannot
        /// be found. When refreshFromInstrument is set for an online instrument accessor, the
        /// status is fetched, stored into TestState.Status, and returned. Otherwise the stored
        /// status is returned if not refreshing, or if this is a design accessor.
        /// </summary>
        public string GetProcedureStatus(string seqGuid, string procGuid, bool refreshFromInstrument)
        {
            object sequence = GetSequenceByGuid(seqGuid);
            if (sequence != null)
            {
                object proc = GetProcedure(procGuid, sequence, false);
                if (proc != null)
                {
                    object testState = GetObjectField("TestState", proc);
                    if (testState != null)
                    {
                        // A refresh on an instrument accessor whose instrument is offline takes
                        // the else branch. That branch requires a design accessor, so it returns
                        // Unknown.
                        if (refreshFromInstrument && IsInstAccessor() && !startup.InstOffline)
                        {
                            string method = string.Format("Instrument.Sequences.{0}.Procedures.{1}.TestState.Status", seqGuid, procGuid);
                            TAStringSet status = CastTo<TAStringSet>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), startup, new object[] { TACommandType.Get, }));
                            // A null reply returns Unknown and does not fall back to the stored
                            // status.
                            if (status != null)
                            {
                                SetObjectField("Status", testState, new object[] { status });
                                // GetInstString turns the raw instrument value into display text
                                // for this startup.
                                return GetInstString(status.value, startup);
                            }
                        }
                        else if (GetObjectField("Status", testState) is TAStringSet && (!refreshFromInstrument || IsDesignAccessor()))
                        {
                            TAStringSet statusSet = GetObjectField("Status", testState) as TAStringSet;
                            if (statusSet != null)
                            {
                                string status = statusSet.value;
                                return GetInstString(status, startup);
                            }
                        }
                    }
                }                        
            }
            return ThermalResources.Properties.Resources.iiAccessor_GetProcedureStatus_Unknown;
        }

        /// <summary>
        /// Finds the procedure in the given sequence object and hands it to the static overload,
        /// with the sequence's Id as the path GUID. An unknown procedure GUID does nothing.
        /// </summary>
        public void SetProcedureStatus(object sequence, string procGuid, bool updateInstrument, [Localizable(false)] string statusString)
        {
            object procedure = GetProcedure(procGuid, sequence, false);
            string sequenceId = GetObjectProperty("Id", sequence) as string;
            if (procedure != null)
            {
                SetProcedureStatus(sequenceId, this, updateInstrument, statusString, procedure);
            }
        }

        /// <summary>
        /// Writes a procedure status. For an online instrument accessor with updateInstrument set,
        /// the status is sent to the instrument and the reply is stored locally. Otherwise it is
        /// stored locally when no update is requested, or when this is a design accessor. In all
        /// other cases nothing changes.
        /// </summary>
        public static void SetProcedureStatus(string seqGuid, iiAccessor accessor, bool updateInstrument, string statusString, object procedure)
        {
            object testState = GetObjectField("TestState", procedure);
            if (testState != null)
            {
                if (updateInstrument && accessor.IsInstAccessor() && !accessor.Startup.InstOffline)
                {
                    string procGuid = GetObjectProperty("Id", procedure) as string;
                    string method = string.Format("Instrument.Sequences.{0}.Procedures.{1}.TestState.Status", seqGuid, procGuid);
                    TAStringSet statusSet = TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), accessor.Startup, new object[] 
                    { TACommandType.Set, new TAStringSet(statusString), }) as TAStringSet;
                    // Only the instrument's reply is stored, so a null reply leaves the local
                    // status unchanged.
                    if (statusSet != null)
                    {
                        SetObjectField("Status", testState, new object[] { statusSet });
                    }
                }
                else if (!updateInstrument || accessor.IsDesignAccessor())
                {
                    SetObjectField("Status", testState, new object[] { new TAStringSet(statusString) });
                }
            }
        }

        public object GetProcedureByGuid(string guid)
        {
            // Unlike the other getters, an empty GUID returns null without calling the bound
            // delegate.
            if (string.IsNullOrEmpty(guid)) return null;
            return GetObjectByID(guid, "Procedure");
        }

        public void SetProcedureByGuid(string guid, object value)
        {
            SetObjectByID(guid, "Procedure", value);
        }

        public void DeleteProcedrureByGuid(string guid)
        {
            DeleteObjectByID(guid, "Procedure");
        }

        public void InsertProcedureAtGuid(string guid, object procedure)
        {
            InsertObjectAtID(guid, "Procedure", procedure);
        }

        public bool AddProcedureUnderSequenceGuid(string seqGuid, object procedure)
        {
            CheckArgument.EnsureNotNull(seqGuid, procedure);
            System.Diagnostics.Debug.Assert(seqGuid != null, "seqGuid != null");
            // In the design view, a procedure cannot be added while no sequences exist. The user
            // is told so with a message box, and the method returns false.
            if (IsDesignAccessor() && sequenceGUIDs.Length == 0)
            {
                TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, ThermalResources.Properties.Resources.FailedToLoadProcedure, ThermalResources.Properties.Resources.CannotLoadProcedureInDesignView,
                    System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }

            // The procedure goes into the sequence's child collection through the bound
            // AddChildCollectionItem delegate.
            AddChildCollectionItem(seqGuid, "Procedure", procedure);
            return true;
        }

        public object GetSegmentByGuid(string guid)
        {
            return GetObjectByID(guid, "Segment");
        }

        public void SetSegmentByGuid(string guid, object value)
        {
            SetObjectByID(guid, "Segment", value);
        }

        public void DeleteSegmentByGuid(string guid)
        {
            DeleteObjectByID(guid, "Segment");
        }

        public void InsertSegmentAtGuid(string guid, object value)
        {
            InsertObjectAtID(guid, "Segment", value);
        }

        public void AddSegmentUnderProcedureGuid(string procGuid, object segment)
        {
            // Both arguments are checked before the delegate is called, each with its own error
            // message.
            if(segment == null) throw new ArgumentException(ThermalResources.Properties.Resources.MethodObjectCannotNull, "segment");
            if (string.IsNullOrEmpty(procGuid)) throw new ArgumentException(ThermalResources.Properties.Resources.BadProcedureGuid, "procGuid");

            AddChildCollectionItem(procGuid, "Segment", segment);
        }

        public object GetSequenceList(object ownerObj)
        {
            if (ownerObj == null) return null;
            // Only owners whose child collection is "Sequences" are accepted: the experiment, or a
            // list of sequences.
            if (getItemType(ownerObj.GetType()) != "Sequences")
                throw new ArgumentException(ThermalResources.Properties.Resources.DoesNotHaveSequenceCollection, "ownerObj");
            return getObjectList(ownerObj);
        }

        public object GetSequenceList()
        {
            // The experiment root is addressed by the ID "Root" with type "Experiment".
            object exp = GetObjectByID("Root", "Experiment");
            return GetSequenceList(exp);
        }

        public static object GetProcedureList(object ownerObj)
        {
            // Accepts a sequence, or a list whose type name contains "Procedure", as the owner.
            // Any other owner throws.
            if (getItemType(ownerObj.GetType()) != "Procedures")
                throw new ArgumentException(ThermalResources.Properties.Resources.DoesNotHaveProcedureCollection, "ownerObj");
            return getObjectList(ownerObj);
        }

        public object GetProcedureList(string guid)
        {
            // The sequence is found by GUID and then its procedure collection is returned.
            object seq = GetObjectByID(guid, "Sequence");
            return GetProcedureList(seq);
        }

        #endregion Public Methods
    }
}
