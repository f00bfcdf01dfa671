/*
 * Gives one instrument accessor its derived state: share and template folder paths built from
 * settings format strings, status values read by reflection from the shared status block, and the
 * current or scheduled sequence, procedure and sub-objects reached by walking named fields. The
 * experiment objects are only known at run time, so most getters go through GetObjectField,
 * SetObjectField, CallObjectMethod and the collection helpers, and many of them return null, empty
 * or zero when a link in the chain is missing. Static fields such as connection info, status
 * block, live document and live data are shared by every accessor, while instance, startup and the
 * offline template belong to one. Some members talk to the instrument over XML-RPC through
 * TAXmlRpcProxyBase.CallRemoteMethod, using a dotted command path with ctGet or ctSet. The
 * instrument path properties read ConnectInfoFromMainApp, so that must be assigned before they
 * give anything useful.
 */
namespace CalroVex.ThermalGeneral
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using System.Reflection;
    using CalroVex.Utils;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Linq;
    using CalroVex.Common.Variables;
    using System.Runtime.InteropServices.ComTypes;
    using System.Xml.Serialization;
    using System.Resources;
    using System.Runtime.InteropServices;

    using ResourceStrings = CalroVex.ThermalResources.Properties.Resources;
    using CalroVex.ThermalResources.Properties;


    using TAXmlRpcLib = CalroVex.XmlRpc;
    using LinkedInstrument = CalroVex.XmlRpc.BaseInterface.InstStartupInfo;
    using InstrumentState = CalroVex.XmlRpc.BaseInterface.ProcedureState;

    // Bound at run time to the experiment object's methods of the same names (see CreateDelegates,
    // GetData and SetData).
    internal delegate object dGetObjectByID(string guid, string type);
    internal delegate void dSetObjectByID(string guid, string type, object value);
    internal delegate void dDeleteObjectByID(string guid, string type);
    internal delegate void dInsertObjectAtID(string guid, string type, object value);
    internal delegate void dAddChildCollectionItem(string ownerGuid, string type, object value);
    internal delegate object dCreateExperimentObject(string objType, params object[] args);
    internal delegate object dGetData(object instance, string variableName, out Type type);
    internal delegate void dSetData(object instance, string variableName, object value);

    /// <summary>
    /// iiAccessor class
    /// </summary>
    public partial class iiAccessor : IDisposable
    {
        #region < Member Variables >

        /// <summary>
        /// Per-accessor bindings onto the experiment object's ID-based get, set, delete, insert and
        /// child-add operations; unlike CreateExperimentObject below, which is static and so shared
        /// by every accessor.
        /// </summary>
        private dGetObjectByID GetObjectByID;
        private dSetObjectByID SetObjectByID;
        private dDeleteObjectByID DeleteObjectByID;
        private dInsertObjectAtID InsertObjectAtID;
        private dAddChildCollectionItem AddChildCollectionItem;
        private static dCreateExperimentObject CreateExperimentObject;

        public static bool JustInsertProcedure;
        private static int completeThreadCount;
        private NGDataFileInfo attachedDataFileInfo;
        /// <summary>
        /// Being a constant false, this makes ClosingLiveDoc report false on every read.
        /// </summary>
        private const bool closingLiveDoc = false;

        private static ReferenceSettings refSettings;
        private static CalroVex.Utils.IAppDoc liveDoc;

        private TATableViewForm linkedTableView;
        private static NGDataFileInfo liveData;
        /// <summary>
        /// Readonly, so it can only be assigned during construction; every Offline*Template
        /// property walks down from this sequence object.
        /// </summary>
        private readonly object offlineSequenceTemplate;
        private object instance;
        /// <summary>
        /// Two-level map from an outer string key to a map of names to Types, held statically so
        /// all accessors see the same contents.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Type>> importedTypesDicDic;
        private readonly CalroVex.XmlRpc.BaseInterface.InstStartupInfo startup;
        private CalroVex.XmlRpc.BaseInterface.RealTimeBlock realTimeBlock;
        /// <summary>
        /// Backing store for StatusBlock; LoadedSamplePanNumber and RunningSegmentID test this
        /// field directly before reading through the property.
        /// </summary>
        private static object statusBlock;

        /// <summary>
        /// is it connected to an instrument?
        /// </summary>
        private static CalroVex.XmlRpc.INST_ACCESS connectInfoFromMainApp;

        private static Assembly dmcAssm;

        /// <summary>
        /// Automatic calibration 
        /// </summary>
        public static bool autoCalEnabled;
        private static string lastContext;

        /// <summary>
        /// Reads the English string table from the Strings folder under GetTriosPath() into
        /// _englishStrings, which GetSegmentID then searches; when the file is absent nothing is
        /// loaded and _englishStrings keeps whatever it held.
        /// </summary>
        private void LoadEnglishStrings()
        {
            // Detect English strings
            string pFile = string.Format("{0}\\Strings\\ThermalStringTable_en-US.xml", GetTriosPath());
            if (System.IO.File.Exists(pFile))
            {
                // The using block disposes the reader even when deserialization throws, so the
                // file handle is not left open.
                using (StreamReader sr = new StreamReader(pFile))
                {
                    var serializer = new XmlSerializer(typeof(CalroVex.XmlRpc.BaseInterface.DictionarySr<string, string>));
                    _englishStrings = (CalroVex.XmlRpc.BaseInterface.DictionarySr<string, string>)serializer.Deserialize(sr);
                }
            }
        }

        /// <summary>
        /// Reverse lookup from display text to string ID: returns the key of the first entry whose
        /// English value equals the given text once every space is removed from both, so "Iso
        /// thermal" would match a stored "Isothermal"; a null or empty value, or no match, gives
        /// null.
        /// </summary>
        public static string GetSegmentID(string value)
        {
            return _englishStrings.Where(pair => !string.IsNullOrEmpty(value) && pair.Value.Replace(" ", string.Empty) == value.Replace(" ", string.Empty)).Select(pair => pair.Key).FirstOrDefault();
        }
        #endregion

        public static object InstDataAccess
        {
            get
            {
                // Pure pass-through; nothing is cached on the accessor.
                return QuadaRio.ConnectionHelper.InstDataAccess;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the linked assembly that the
        /// accessor is using.
        /// The assembly should be defined in XML-RPC (e.g. "NGLib").
        /// </summary>
        public System.Reflection.Assembly LinkedAssembly
        {
            get
            {
                // Without a startup block or an instrument type there is no assembly to look up,
                // so the getter returns null rather than asking the proxy.
                if (startup == null || string.IsNullOrEmpty(startup.InstType))
                {
                    return null;
                }

                // The second argument tells the proxy whether this accessor reads a data file
                // rather than a live instrument.
                return CalroVex.XmlRpc.TAXmlRpcProxyBase.GetAssembly(startup.InstType, accessorType == AccessorTypes.DataFileAccessor);
            }

            set
            {
                // Setting is silently ignored when there is no instrument type to key the assembly
                // by.
                if (startup == null || string.IsNullOrEmpty(startup.InstType))
                {
                    return;
                }

                CalroVex.XmlRpc.TAXmlRpcProxyBase.SetAssembly(startup.InstType, value);
            }
        }

        /// <summary>
        /// Prevents updating a redundant view while an experiment is still running on an instrument.
        /// This flag is for hard coded GPA only for now.
        /// This should NOT be used if it is intended for a general view.
        /// </summary>
        public static bool NoExperimentViewUpdate { get; set; }

        /// <summary>
        /// does the current thread belong to the Main UI thread.
        /// </summary>
        public static bool IsUIThread
        {
            get
            {
                // Relies on the main thread having been named "UI"; any other thread, including an
                // unnamed one, reports false.
                return Thread.CurrentThread.Name == "UI";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether table views other than the one created by the accessor stop updating.
        /// property can be changed by the template file if needed.
        /// </summary>
        public bool DontUpdateTableView { get; set; }
    
        /// <summary>
        /// is the instrument status object already has a handle back.
        /// The property can be a flag to indicate whether an accessor is fully initialized.
        /// </summary>
        public static bool IsStatusBlockInitialized { get; set; }

        public bool IsASEnabled
        {
            get
            {
                // Goes through GetStatusObject; any result that is not a TABoolSet, including
                // null, counts as disabled.
                object autoSamplerEnable = GetStatusObject("AutoSamplerDeviceEnable");
                TAXmlRpcLib.BaseInterface.TABoolSet asEnable = autoSamplerEnable as TAXmlRpcLib.BaseInterface.TABoolSet;
                if (asEnable != null)
                    return asEnable.value;
                else
                    return false;
            }
        }

        public bool IsPCAInstalled
        {
            get
            {
                object oValue = GetStatusObject("PCAStatus");
                TAXmlRpcLib.BaseInterface.TAIntSet pcaStatus = oValue as TAXmlRpcLib.BaseInterface.TAIntSet;
                if (pcaStatus != null)
                    return pcaStatus.value > 0 && pcaStatus.value < 3;
                else
                    return false;
            }
        }

        public bool IsAutoSamplerConnected
        {
            get
            {
                // Non-instrument accessors answer false without making a remote call.
                if (!IsInstAccessor())
                    return false;

                // Unlike IsASEnabled, this issues a live ctGet to the instrument on every read, so
                // it costs a round trip each time.
                object oValue = TAXmlRpcLib.TAXmlRpcProxyBase.CallRemoteMethod("Instrument.AutoSampler.DeviceConnected", typeof(TAXmlRpcLib.BaseInterface.TABoolSet), this.startup, new object[] { TAXmlRpcLib.BaseInterface.TACommandType.ctGet, null });

                TAXmlRpcLib.BaseInterface.TABoolSet asEnable = oValue as TAXmlRpcLib.BaseInterface.TABoolSet;
                if (asEnable != null)
                    return asEnable.value;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the instrument's preferences object.
        /// The preferences are mapped from the pm25 control library.
        /// </summary>
        public object InstrumentPreferences
        {
            get
            {
                object preference = null;

                //DesignAccessor grabs preferences from offLineTemplateLib
                //--since Pref is externalized from recipe in ver 5.1-
                //no need to check transfer offline and instrument version because instrument accessor is null when connect failed
                if (accessorType == AccessorTypes.DesignAccessor && GetInstAccessor(this.startup) != null)
                {
                    preference = GetObjectField("Preferences", GetInstAccessor(this.startup).Instance);
                    if (GetObjectField("Preferences", instance) == null)
                        SetObjectField("Preferences", instance, new object[] { preference });
                }
                else if (instance != null)
                    preference = GetObjectField("Preferences", instance);
                
                // When neither path produced preferences, they are fetched from the instrument as
                // XML; that call also stores the result on the instance.
                return preference ?? GetPreferencesFromInstrment(instance, startup);
            }

            set
            {
                // Replaces the object on the local instance only; nothing is sent to the
                // instrument here.
                SetObjectField("Preferences", instance, new object[] { value });
            }
        }

        public object InstrumentConfiguration
        {
            get
            {
                object preference = null;

                //DesignAccessor grabs preferences from offLineTemplateLib
                //--since Pref is externalized from recipe in ver 5.1-
                //no need to check transfer offline and instrument version because instrument accessor is null when connect failed
                if (accessorType == AccessorTypes.DesignAccessor && GetInstAccessor(this.startup) != null)
                {
                    preference = GetObjectField("Configuration", GetInstAccessor(this.startup).Instance);
                    if (GetObjectField("Configuration", instance) == null)
                        SetObjectField("Configuration", instance, new object[] { preference });
                }
                else if (instance != null)
                    preference = GetObjectField("Configuration", instance);

                return preference ?? GetPreferencesFromInstrment(instance, startup);
            }

            set
            {
                SetObjectField("Configuration", instance, new object[] { value });
            }
        }

        public static CalroVex.XmlRpc.INST_ACCESS ConnectInfoFromMainApp
        {
            get
            {
                return connectInfoFromMainApp;
            }
            set
            {
                // The connection info is stored before the language default is applied to the
                // incoming value.
                connectInfoFromMainApp = value;
                if (string.IsNullOrEmpty(value.language))
                    value.language = "en-US";
                // The proxy's string file is pointed at the en-US file under the application path
                // whatever language is set.
                CalroVex.XmlRpc.TAXmlRpcProxyBase.fullStringFileName = string.Format("{0}\\Strings\\Thermal_en-US.str", GetTriosPath());
            }
        }

        public static string InstVersion
        {
            get
            {
                // Filled lazily from the connection info the first time it is read empty; an
                // explicit set wins until it is set back to null or empty.
                if (string.IsNullOrEmpty(instVersion))
                {
                    instVersion = ConnectInfoFromMainApp.instVersion;
                }
                return instVersion;
            }

            set
            {
                instVersion = value;
            }
        }

        public static bool IsDual
        {
            get
            {
                // Dual mode is decided from the major version only, which must be numeric and
                // followed by at least one more dotted part: "5.1" gives 5 and true, "4.9" false,
                // a bare "5" false, and a non-numeric major false.
                if (string.IsNullOrEmpty(InstVersion))
                    return false;
                string[] vStrings = InstVersion.Split('.');
                int firmwareVersion;
                if(vStrings.Length > 1 && int.TryParse(vStrings[0] , out firmwareVersion))
                    return firmwareVersion >= 5;
                return false;
            }
        }

        public static string InstSharePath
        {
            get
            {
                // Only instrument types starting with "NG", in any letter case, have a share; for
                // anything else every share-based path below is empty.
                if (ConnectInfoFromMainApp.type == null || !ConnectInfoFromMainApp.type.StartsWith("NG", StringComparison.OrdinalIgnoreCase))
                    return "";
                // Preference order is a connected instrument accessor's startup, then the local
                // discovery folder when offline, then the raw connection info.
                iiAccessor instAccessor = GetInstAccessor(null);
                if (instAccessor != null)
                {
                    if (IsDual)
                        return string.Format(Properties.Settings.Default.InstrumentSharePathDualFormat, instAccessor.Startup.InstDotIP, instAccessor.Startup.InstType.Substring(2).ToLower());
                    else
                        return string.Format(Properties.Settings.Default.InstrumentSharePathFormat, instAccessor.Startup.InstDotIP,
                                        instAccessor.Startup.InstType.Substring(2).ToLower(), instAccessor.Startup.InstPortNo.ToString(CultureInfo.InvariantCulture));
                }
                else if (ConnectInfoFromMainApp.offline) // offline mode
                {
                    return GetLocalDiscoveryPath();
                }
                else if (IsDual)
                    return string.Format(Properties.Settings.Default.InstrumentSharePathDualFormat, ConnectInfoFromMainApp.dotIP, ConnectInfoFromMainApp.type.Substring(2).ToLower());
                else
                    return string.Format(Properties.Settings.Default.InstrumentSharePathFormat, ConnectInfoFromMainApp.dotIP, ConnectInfoFromMainApp.type.Substring(2).ToLower(), ConnectInfoFromMainApp.portNo);
            }
        }

        public static string InstDataFilePath
        {
            get
            {
                // Each mention of InstSharePath re-runs its getter, including any instrument
                // accessor lookup, since nothing is cached.
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instDataFilePathFormat = Properties.Settings.Default.InstrumentDataFilePathFormat;
                if (IsDual)
                {
                    // For dual instruments the data folder sits one level up: the last backslash
                    // segment is cut off, so a share of "\\host\share\mod" gives "\\host\share"
                    // before formatting.
                    int index = InstSharePath.LastIndexOf('\\');
                    string firstModuleDataFilePath = InstSharePath.Substring(0, index);
                    return string.Format(instDataFilePathFormat, firstModuleDataFilePath);
                }
                else
                    return string.Format(instDataFilePathFormat, InstSharePath);
            }
        }

        public static string LocalDesignSequencePath
        {
            get
            {
                // Built on the local discovery folder rather than the instrument share, so it
                // works without a connection.
                string instDesignPath = GetLocalDiscoveryPath();
                if (string.IsNullOrEmpty(instDesignPath))
                    return "";

                string instDesignSequencePathFormat = Properties.Settings.Default.InstrumentDesignSequencePathFormat;
                return string.Format(instDesignSequencePathFormat, instDesignPath);
            }
        }

        public static string InstFavoritePath
        {
            get
            {
                // Each share-based path follows the same rule: empty when no share path is
                // available, otherwise its settings format string with the share path as argument
                // zero.
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instOptionFavoritePathFormat = Properties.Settings.Default.InstrumentFavoriteProcPathFormat;
                return string.Format(instOptionFavoritePathFormat, InstSharePath);
            }
        }
        public static string InstMiscPath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instMiscPathFormat = Properties.Settings.Default.InstrumentMiscPathFormat;
                return string.Format(instMiscPathFormat, InstSharePath);
            }
        }

        public static string InstProcedureXmlPath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instProcedurePathFormat = Properties.Settings.Default.InstrumentProcedureXmlPathFormat;
                return string.Format(instProcedurePathFormat, InstSharePath);
            }
        }

        public static string InstCalTemplatePath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instCalTemplatePathFormat = Properties.Settings.Default.InstrumentCalTemplatePathFormat;
                return string.Format(instCalTemplatePathFormat, InstSharePath);
            }
        }

        public static string InstStdTemplatePath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instStdTemplatePathFormat = Properties.Settings.Default.InstrumentStdTemplatePathFormat;
                return string.Format(instStdTemplatePathFormat, InstSharePath);
            }
        }

        public static string InstModTemplatePath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                string instModTemplatePathFormat = Properties.Settings.Default.InstrumentModTemplatePathFormat;
                return string.Format(instModTemplatePathFormat, InstSharePath);
            }
        }

        private static bool CheckLocalTemplate(string directoryPath, string language)
        {
            // A null language means the executable folder itself is checked; a non-null one adds
            // the culture-named subfolder.
            var localFolderPath = language != null ? Path.Combine(GetTriosExePath, language) : GetTriosExePath;
            // True only when a language is given and both the language folder beside the
            // executable and the candidate template folder exist; a null or empty language returns
            // false.
            return !string.IsNullOrEmpty(language) && Directory.Exists(localFolderPath) && Directory.Exists(directoryPath);
        }

        public static string GetTriosExePath
        {
            get
            {
                // Location comes from the executing assembly's CodeBase URI; UnescapeDataString
                // turns escapes such as %20 back into characters before the directory part is
                // taken.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        public static string LocalCalTemplatePath
        {
            get
            {
                string language = null;
                CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                // Any English UI culture, such as en-US or en-GB, leaves language null and goes
                // straight to the plain folder.
                if (currentCulture.TwoLetterISOLanguageName != "en")
                {
                    language = currentCulture.Name;
                }
                string instLocalCalTemplatePathFormat = Properties.Settings.Default.InstrumentCalTemplatePathFormat;
                //Try transfer language model first
                var folderPath = string.Format(instLocalCalTemplatePathFormat, GetLocalDiscoveryPath() + (language != null ? "\\" + language : ""));
                if (CheckLocalTemplate(folderPath, language))
                {
                    return folderPath;
                }
                
                // Fallback used when the language-specific folder or the language folder beside
                // the executable does not exist.
                return string.Format(instLocalCalTemplatePathFormat, GetLocalDiscoveryPath());
            }
        }

        public static string LocalStdTemplatePath
        {
            get
            {
                string language = null;
                CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                if (currentCulture.TwoLetterISOLanguageName != "en")
                {
                    language = currentCulture.Name;
                }
                string instStdTemplatePathFormat = Properties.Settings.Default.InstrumentStdTemplatePathFormat;
                //Try transfer language model first
                var folderPath = string.Format(instStdTemplatePathFormat, GetLocalDiscoveryPath() + (language != null ? "\\" + language : ""));
                if (CheckLocalTemplate(folderPath, language))
                {
                    return folderPath;
                }

                //Original model
                return string.Format(instStdTemplatePathFormat, GetLocalDiscoveryPath());
            }
        }

        public static string LocalModTemplatePath
        {
            get
            {
                string language = null;
                CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                if (currentCulture.TwoLetterISOLanguageName != "en")
                {
                    language = currentCulture.Name;
                }
                string instModTemplatePathFormat = Properties.Settings.Default.InstrumentModTemplatePathFormat;
                //Try transfer language model first
                var folderPath = string.Format(instModTemplatePathFormat, GetLocalDiscoveryPath() + (language != null ? "\\" + language : ""));
                if (CheckLocalTemplate(folderPath, language))
                {
                    return folderPath;
                }

                //Original model
                return string.Format(instModTemplatePathFormat, GetLocalDiscoveryPath());
            }
        }

        public static string InstUpgradePath
        {
            get
            {
                if (string.IsNullOrEmpty(InstSharePath))
                    return "";

                // The same upgrade format is reused by InstFlashUpgradePath with the flash share
                // in place of the instrument share.
                string instUpgradePathFormat = Properties.Settings.Default.InstrumentUpgradsPathFormat;
                return string.Format(instUpgradePathFormat, InstSharePath);
            }
        }


        public static string InstFlashSharePath
        {
            get
            {
                string instFlashPathFormat = Properties.Settings.Default.InstrumentFlashPathFormat;
                // Shares the "NG" type gate with InstSharePath; offline mode uses a fixed folder
                // under the common application data directory, while online mode formats the flash
                // path from the IP only, with no type or port.
                if (ConnectInfoFromMainApp.type == null || !ConnectInfoFromMainApp.type.StartsWith("NG", StringComparison.OrdinalIgnoreCase))
                    return "";
                else if (ConnectInfoFromMainApp.offline)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\Flash";
                }
                else
                    return string.Format(instFlashPathFormat, ConnectInfoFromMainApp.dotIP);
            }
        }

        public static string InstFlashUpgradePath
        {
            get
            {
                if (string.IsNullOrEmpty(InstFlashSharePath))
                    return "";

                string instUpgradePathFormat = Properties.Settings.Default.InstrumentUpgradsPathFormat;
                return string.Format(instUpgradePathFormat, InstFlashSharePath);
            }
        }

        public static string LocalProcedurePath
        {
            get
            {
                // Local folders are fixed subfolders appended to the local discovery path; none of
                // these depends on the connection state.
                return GetLocalDiscoveryPath() + @"\Procedures";
            }
        }

        public static string LocalSequencePath
        {
            get
            {
                return GetLocalDiscoveryPath() + @"\Sequences";
            }
        }

        public static string LocalMiscPath
        {
            get
            {
                return GetLocalDiscoveryPath() + @"\Misc";
            }
        }

        /// <summary>
        /// gets or sets a value if the DataList instance is calling
        /// begins a loop that reads the instrument's status, typically during a Run method.
        /// When set to false, loop is broken an returns.
        /// </summary>
        public bool BlokInstListUpdate { get; set; }

        /// <summary>
        /// For a dataFileAccessor, there is a class for accessing to the nggo file.
        /// Otherwise, it should be null
        /// </summary>
        public NGDataFileInfo AttachedDataFileInfo 
        { 
            get
            {
                return attachedDataFileInfo;
            }
            set
            {
                // Only a data-file accessor may carry an attached data file, so any other accessor
                // kind throws; the getter has no such check.
                if (!IsDataFileAccessor())
                    throw new InvalidDataException(ResourceStrings.iiAccessor_AttachedDataFileInfo_The_AttachedDataFileInfo_property_is_for_DataFile_Accessor_object_only_);

                attachedDataFileInfo = value;
            } 
        }

        public static bool MainAppClosing
        {
            get 
            {
                // Forwards to the application's shutdown flag at the time of reading.
                return MainApp.App.IsShuttingDown; 
            }
        }

        /// <summary> 
        /// return the first instrument IP if exists.  
        /// or return empty string 
        /// </summary> 
        public static string InstrumentIP
        {
            get
            {
                if (AccessorDictionary.Count > 0)
                {
                    Dictionary<string, iiAccessor>.KeyCollection keysCollection = AccessorDictionary.Keys;
                    Dictionary<string, iiAccessor>.KeyCollection.Enumerator enumerator = keysCollection.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        if (enumerator.Current != null)
                        {
                            Uri iplocator = new Uri(enumerator.Current);
                            return iplocator.Host;
                        }
                    }
                }
                return "";
            }
        }

        /// <summary> 
        /// Return true if this is the last live accessor is being closed. 
        /// </summary> 
        public static bool ClosingLiveDoc 
        {
            get
            {
                return closingLiveDoc; 
            }
        }

        /// <summary> 
        /// Gets or sets the data view that will update.
        /// 
        /// Only the accessor with the live data object
        /// should have a data view attached to it.  Acquired
        /// by user interaction.
        /// </summary> 
        public static IAppDoc LiveDoc
        {
            // Static, so one live document is shared by all accessors.
            get { return liveDoc; }
            set { liveDoc = value; }
        }

        /// <summary>
        /// Gets or sets the linked table view that is expecting to receive updates.
        /// The method does NOT loo at the table view collection that holds all open table views.
        /// The property value is supposed to be set once accessor is first initialized.
        /// </summary>
        public TATableViewForm LinkedTableView
        {
            get { return linkedTableView; }
            set { linkedTableView = value; }
        }

        public static NGDataFileInfo LiveData 
        {
            // Synchronized on a static accessor locks on the iiAccessor type, so reads and writes
            // of live data never interleave with each other or with other synchronized static
            // members of the class.
            [MethodImpl(MethodImplOptions.Synchronized)] 
            get { return liveData; } 
            [MethodImpl(MethodImplOptions.Synchronized)] 
            set { liveData = value; } 
        } 
        
        /// <summary>
        /// return start up info.
        /// </summary>
        public CalroVex.XmlRpc.BaseInterface.InstStartupInfo Startup
        {
            get { return startup; }
        }

        /// <summary>
        /// property to return the last set of status updates from the instrument
        /// </summary>
        /// <returns>
        /// property to return the last set of status updates from the instrument
        /// </returns>
        private CalroVex.XmlRpc.BaseInterface.TADoubleSet LastStatusUpdate { get; set; }

        /// <summary>
        /// static property for holding the last updated StatusBlock.
        /// This is used by table cell update delegates.
        /// This property is not always reliable if more then one instruments are present.
        /// 
        /// The current data is held by property LinkedInstrument.StatusPanel.StatusBlock
        /// </summary>
        public static object StatusBlock
        {
            get { return statusBlock; }
            set { statusBlock = value; }
        }

        /// <summary>
        /// return Status Block Parameters object
        /// </summary>
        public static object StatusBlockParameters
        {
            get
            {
                // Null covers both no status block yet and a block whose type has no public field
                // named StatusParameters.
                if (StatusBlock == null)
                    return null;

                FieldInfo statusParamsfield = StatusBlock.GetType().GetField("StatusParameters");
                if (statusParamsfield == null)
                    return null;

                return statusParamsfield.GetValue(StatusBlock);
            }
        }

        /// <summary>
        /// return the loaded sample pan number object
        /// </summary>
        public static int LoadedSamplePanNumber
        {
            get
            {
                // Zero is returned for every missing link and for a value that is not a TAIntSet,
                // so callers cannot tell those cases from a real pan number of zero.
                if (statusBlock == null)
                    return 0;
                object statusParams = GetObjectField("StatusParameters", StatusBlock);
                if (statusParams == null)
                    return 0;
                object loadedSamplePanNumber = GetObjectField("SamplePanNumber", statusParams);
                if (loadedSamplePanNumber == null)
                    return 0;
                TAXmlRpcLib.BaseInterface.TAIntSet v = loadedSamplePanNumber as TAXmlRpcLib.BaseInterface.TAIntSet;
                if (v != null)
                    return v.value;
                else
                    return 0;
            }
        }

        /// <summary>
        /// return the currently running segment string ID
        /// this string is measured by operator/user language of the offline results module,
        /// not the language at the time it was logged into a .dat file.
        /// </summary>
        public static string RunningSegmentID
        {
            get 
            {
                // Missing block, parameters or segment field give an empty string, but a
                // CurrentSegmentId of some other type than TADataSet<string> gives null.
                if (statusBlock == null)
                    return "";

                FieldInfo statusParamsfield = StatusBlock.GetType().GetField("StatusParameters");

                object statusParams = statusParamsfield.GetValue(StatusBlock);
                if (statusParams == null)
                    return "";

                object currentSegmentID = GetObjectField("CurrentSegmentId", statusParams);
                if (currentSegmentID == null)
                    return "";

                TAXmlRpcLib.BaseInterface.TADataSet<string> v = currentSegmentID as TAXmlRpcLib.BaseInterface.TADataSet<string>;
                if (v != null)
                    return v.value;

                return null;
            }
        }

        /// <summary>
        /// get and set the realTimeBlock.
        /// 
        /// #warning currently it is still handled as delegate objects.
        /// Need to be centralized in the near future.
        /// </summary>
        public TAXmlRpcLib.BaseInterface.RealTimeBlock RealTimeBlock
        {
            get
            {
                // Created lazily so the getter never returns null.
                if (realTimeBlock == null)
                    realTimeBlock = new TAXmlRpcLib.BaseInterface.RealTimeBlock();

                // An empty signal list triggers GetRealTimeBlockFromInstrument on every read until
                // the list has entries.
                if (realTimeBlock.SignalList.Count == 0)
                {
                    GetRealTimeBlockFromInstrument(this.startup);
                }

                return realTimeBlock;
            }

            set
            {
                // Assigning null makes the next read create a fresh empty block and fetch again.
                realTimeBlock = value;
            }
        }

        public object OfflineSequenceTemplate
        {
            get
            {
                return offlineSequenceTemplate;
            }
        }

        public object OfflineProcedureTemplate
        {
            get
            {
                // The procedure template is the first item of the sequence template's Procedures
                // collection; with no collection the result is null.
                object procs = GetObjectField("Procedures", offlineSequenceTemplate);
                return procs != null ? CollectionGetItem(procs, 0) : null;
            }
        }

        public object OfflineSampleInfoTemplate
        {
            get
            {
                // Sample info, test state, method and test info templates each hang directly off
                // the procedure template.
                var procedure = OfflineProcedureTemplate;
                return GetObjectField("SampleInfo", procedure);
            }
        }

        public object OfflineMethodTemplate
        {
            get
            {
                return GetObjectField("Test", OfflineProcedureTemplate);
            }
        }

        public object OfflineTestInfoTemplate
        {
            get
            {
                return GetObjectField("TestInfo", OfflineProcedureTemplate);
            }
        }

        public object OfflineTestStateTemplate
        {
            get
            {
                object procedure = OfflineProcedureTemplate;
                return GetObjectField("TestState", procedure);
            }
        }

        public object OfflinePreTestParamsTemplate
        {
            get
            {
                // Pre- and post-test parameter templates sit one level deeper, under the test info
                // template.
                return GetObjectField("PreTestParams", OfflineTestInfoTemplate);
            }
        }

        public object OfflinePostTestParamsTemplate
        {
            get
            {
                return GetObjectField("PostTestParams", OfflineTestInfoTemplate);
            }
        }

        public object OfflineSegmentsTemplate
        {
            get
            {
                // Segments are taken from the method template, which is the procedure's Test
                // field.
                return GetObjectField("Segments", OfflineMethodTemplate);

            }
        }

        public object OfflineSecheduleTemplate
        {
            get
            {
                // The schedule is read straight from the sequence template, not from a procedure.
                return GetObjectField("Schedule", offlineSequenceTemplate);
            }
        }

        public object OfflineGDM
        {
            get
            {
                return GetObjectField("GDM", offlineGDM);
            }
        }

        public object OfflineInstrumentPreferences
        {
            get
            {
                return GetObjectField("Preferences", offlineInstrumentPreferences);
            }
        }

        public object OfflineCellUSBSetting
        {
            get
            {
                return GetObjectField("Preferences", offlineCellUSBSetting);
            }
        }

        public object CustomDataObj
        {
            get
            {
                object customDataObject = null;
                // The custom data object is created and attached to the instance the first time
                // none is found, so every later read returns the same object.
                if (instance != null)
                    customDataObject = GetObjectField("CustomDataObjs", instance);
                if (customDataObject == null)
                {
                    customDataObject = CreateTypedExperimentObject("CustomDataObjects", null);
                    SetObjectField("CustomDataObjs", instance, new object[] { customDataObject });
                }

                // Every read refreshes the object's values from the instrument under the
                // "Instrument" namespace, costing one remote call per variable name on an
                // instrument accessor.
                GetObjectFieldValuesFromInstrument(customDataObject, this, "Instrument");

                return customDataObject;
            }

            set
            {
                // Values are pushed to the instrument before the object is stored locally, so a
                // throwing remote call leaves the instance unchanged.
                SetObjectFieldValuesToInstrument(value, this, "Instrument");
                SetObjectField("CustomDataObjs", instance, new object[] { value });
            }
        }

        public object GDM
        {
            get {
                object gdm = null;
                if (instance != null)
                    gdm = GetObjectField("GDM", instance);
                if (gdm == null)
                {
                    // Same create-on-first-read pattern as CustomDataObj, with values refreshed
                    // under the "Instrument.GDM" namespace.
                    gdm = CreateTypedExperimentObject("GDM", null);
                    SetObjectField("GDM", instance, new object[] { gdm });
                }

                GetObjectFieldValuesFromInstrument(gdm, this, "Instrument.GDM");

                return gdm;
            }
            set
            {
                // Pushed to the instrument under "Instrument.GDM" first, then stored on the
                // instance.
                SetObjectFieldValuesToInstrument(value, this, "Instrument.GDM");
                SetObjectField("GDM", instance, new object[] { value });
            }
        }

        public static void GetObjectFieldValuesFromInstrument(object obj, iiAccessor accessor, [Localizable(false)]string DMCNamespace)
        {
            
            // Offline or non-instrument accessors keep their local values; nothing is fetched.
            if (accessor.startup.InstOffline || !accessor.IsInstAccessor())
                return;

            // The object lists its own field names in a variableNames collection; each name drives
            // one ctGet whose result is written back to that field.
            object varNameCollection =  GetObjectField("variableNames", obj);
            if (varNameCollection != null)
            {
                for (int i = 0; i < CollectionGetCount(varNameCollection); i++)
                {
                    var varName = CollectionGetItem(varNameCollection, i) as string;
                    var type = GetObjectFieldType(obj,varName);
                    if (varName != null)
                    {
                        // Underscores in a field name become dots in the command path, so
                        // namespace "Instrument.GDM" and field "Flow_Rate" give
                        // "Instrument.GDM.Flow.Rate".
                        var cmdGetPath = DMCNamespace + "." + varName.Replace("_", ".");
                        try
                        {
                            object v = TAXmlRpcLib.TAXmlRpcProxyBase.CallRemoteMethod(cmdGetPath, type, accessor.Startup, new object[] { TAXmlRpcLib.BaseInterface.TACommandType.ctGet, null });
                            SetObjectField(varName, obj, new object[] { v });
                        }
                        catch (TAXmlRpcLib.TAXmlRpcException ex)
                        {
                            // An XML-RPC failure for one field is reported without a dialog and
                            // the loop moves on to the next name; other exception types are not
                            // caught and end the loop.
                            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.plError, 1019, ResourceStrings.iiAccessor_GetObjectFieldValuesFromInstrument_The_instrument_s_method_has_not_been_found_or_changed_, ex, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the runtime type of the field's current value when it has one, which may be more
        /// derived than the declaration, and otherwise the declared type of the public instance
        /// field of that name.
        /// </summary>
        private static Type GetObjectFieldType(object obj, string varName)
        {
            TAXmlRpcLib.CheckArgument.EnsureNotNull(obj, varName);

            Type type;
            object objField = GetObjectField(varName, obj);
            if (objField != null)
                type = objField.GetType(); 
            else
            {
                FieldInfo objectField = obj.GetType().GetField(varName);
                type = objectField.FieldType;
            }

            return type;
        }

        public static void SetObjectFieldValuesToInstrument(object obj, iiAccessor accessor, [Localizable(false)]string DMCNamespace)
        {
            //If this is offline or hint accessor, not need to update them.
            if (accessor.startup.InstOffline || !accessor.IsInstAccessor())
                return;

            // Only public instance fields declared by the object's own type are sent; inherited
            // fields are skipped.
            FieldInfo[] filedInfos = obj.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo fieldInfo in filedInfos)
            {
                // The path is namespace, the object's type name and the field name, so namespace
                // "Instrument", type "CustomDataObjects" and field "X" give
                // "Instrument.CustomDataObjects.X"; array-set fields get ".Table" appended.
                string cmdSetPath = string.Format("{0}.{1}.{2}", DMCNamespace, fieldInfo.ReflectedType.Name, fieldInfo.Name);
                if (fieldInfo.FieldType == typeof(CalroVex.XmlRpc.BaseInterface.TADoubleArraySet))
                    cmdSetPath += ".Table";
                object v1 = fieldInfo.GetValue(obj);
                object v2 = TAXmlRpcLib.TAXmlRpcProxyBase.CallRemoteMethod(cmdSetPath, fieldInfo.FieldType, accessor.Startup, new object[] { TAXmlRpcLib.BaseInterface.TACommandType.ctSet, new object[] { v1 } });
                // The instrument's reply is compared with the value sent; a mismatch raises a
                // warning dialog for that field and the loop carries on with the rest.
                if (!object.Equals(v1, v2))
                    TAMessageBox.Show(MainApp.App.MainForm, cmdSetPath, string.Format(ResourceStrings.iiAccessor_SetObjectFieldValuesToInstrument_Failed_to_set_value_of__0__to_the_instrument, cmdSetPath), MessageBoxIcon.Warning);

            }
                     
        }


        public static bool IsExothermDown()
        { 
            iiAccessor instAccessor = GetInstAccessor(null);
            // Only a connected, online instrument accessor with preferences is consulted; each
            // InstrumentPreferences read below goes through that property's full lookup again.
            if (instAccessor != null && !instAccessor.Startup.InstOffline && instAccessor.InstrumentPreferences != null)
            {
                if (GetObjectField("ExothermDown", instAccessor.InstrumentPreferences) is TAXmlRpcLib.BaseInterface.TABoolSet)
                {
                    TAXmlRpcLib.BaseInterface.TABoolSet exothermDown = GetObjectField("ExothermDown", instAccessor.InstrumentPreferences) as TAXmlRpcLib.BaseInterface.TABoolSet;
                    if (exothermDown != null)
                        return exothermDown.value;
                }
            }
            return false;
        }
        /// <summary>
        /// return the instrument object type by searching its name.
        /// Typical type is [Instrument].CustomData
        /// </summary>
        public static Type GetInstObjecTypeByName([Localizable(false)]string typeName, object obj)
        {
            if (obj == null)
                return null;

            // The object itself reports the type through its GetExpDataType method; the result is
            // cast directly to Type.
            return (Type)CallObjectMethod("GetExpDataType", obj, new object[] { typeName });
        }

        public object GetPreferencesFromInstrment(object instanceIn, TAXmlRpcLib.BaseInterface.InstStartupInfo startupIn)
        { 
            object preference = null;
            // The target type is resolved from the instance first; with a null instance
            // GetInstObjecTypeByName gives null.
            Type type = GetInstObjecTypeByName("Preferences", instanceIn);
            // The preferences come back as one XML string through a ctGet on
            // "Instrument.Preferences.xml".
            String xmlString = (String)TAXmlRpcLib.TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.xml", typeof(String), startupIn, new object[] { TAXmlRpcLib.BaseInterface.TACommandType.ctGet, null }); 
            // A null or empty reply returns null and leaves the instance untouched.
            if (!String.IsNullOrEmpty(xmlString))
            { 
                preference = DeserializeXmlStringToObject(type, xmlString, startupIn.InstType, IsDataFileAccessor());
                SetObjectField("Preferences", instanceIn, new object[] { preference });
            }
            return preference;
        }

        public string Pref_SelectHeatFlow
        {
            get {
                CalroVex.XmlRpc.BaseInterface.TAListSet<string> selectHeatFlow = GetObjectField("SelectHeatFlow", this.InstrumentPreferences) as CalroVex.XmlRpc.BaseInterface.TAListSet<string>;
                // Uses the first selected index to pick the item text; with no selection the
                // result is an empty string.
                if (selectHeatFlow != null && selectHeatFlow.selections.Length > 0)
                return selectHeatFlow.items[selectHeatFlow.selections[0]];

                return "";
            }
        }
        #region < Sequence, Procedure property gets and sets >

        public object ScheduledSequence
        {
            get
            {
                // Sequences are resolved by GUID through the instance's registry on every read;
                // nothing is cached on the accessor.
                if (instance != null)
                    return CallObjectMethod("GetRegisteredSequence", instance, new object[] { scheduledSequenceGuid });
                return null;
            }
        }

        public object CurrentSequence
        {
            get
            {
                if (instance != null)
                    return CallObjectMethod("GetRegisteredSequence", instance, new object[] { selectedSequenceGuid });
                return null;
            }
        }

        public object CurrentProcedure
        {
            get
            {
                // Each read resolves the sequence and then the procedure again, so getters that
                // mention CurrentProcedure twice do the full lookup twice.
                if (this.CurrentSequence != null)
                    return CallObjectMethod("GetRegisteredProcedure", this.CurrentSequence, new object[] { SelectedProcedureGuid });
                return null;
            }
        }

        public object ScheduledProcedure
        {
            get
            {
                if (ScheduledSequence != null)
                    return CallObjectMethod("GetRegisteredProcedure", ScheduledSequence, new object[] { ScheduledProcGuid });
                return null;
            }
        }


        public object CurrentSampleInfo
        {
            get
            {
                if (CurrentProcedure != null)
                    return GetObjectField("SampleInfo", CurrentProcedure);
                return null;
            }

            set
            {
                // Without a current procedure the assignment is dropped silently.
                if (CurrentProcedure != null)
                    SetObjectField("SampleInfo", CurrentProcedure, new object[] {value});
            }
        }

        public object CurrentTestInfo
        {
            get
            {
                if (CurrentProcedure != null)
                    return GetObjectField("TestInfo", CurrentProcedure);
                return null;
            }
        }

        public object CurrentPreTestParams
        {
            get
            {
                // The test info is resolved once for the check and again for the read, each
                // through the full sequence and procedure chain.
                if (CurrentTestInfo != null)
                    return GetObjectField("PreTestParams", CurrentTestInfo);
                return null;
            }
        }

        public object CurrentPostTestParams
        {
            get
            {
                if (CurrentTestInfo != null)
                    return GetObjectField("PostTestParams", CurrentTestInfo);
                return null;
            }
        }

        public object CurrentTestState
        {
            get
            {
                if (CurrentProcedure != null)
                    return GetObjectField("TestState", CurrentProcedure);
                return null;
            }
        }

        public object CurrentMethod
        {
            get
            {
                if (this.CurrentProcedure != null)
                    return GetObjectField("Test", this.CurrentProcedure);
                return null;
            }
        }

        #endregion

        #region < Scheduled Operation >
        public object ScheduledTestInfo
        {
            get
            {
                if (this.ScheduledProcedure != null)
                {
                    return GetObjectField("TestInfo", this.ScheduledProcedure);
                }
                return null;
            }
        }

        public object ScheduledMethod
        {
            get
            {
                if (this.ScheduledProcedure != null)
                {
                    // While the instrument is running, the procedure's Run object is returned
                    // instead of its Test.
                    if (startup.InstrumentState == TAXmlRpcLib.BaseInterface.ProcedureState.psRunning)
                        return GetObjectField("Run", this.ScheduledProcedure);
                    else
                    {
                        object method = GetObjectField("Test", this.ScheduledProcedure);
                        object segmentLists = GetObjectField("Segments", method);
                        // When not running, the Test is returned only if it has at least one
                        // segment; a method with no segments, or none at all, gives null.
                        if (segmentLists != null && CollectionGetCount(segmentLists) > 0)
                        {
                            return method;
                        }
                    }
                }
                return null;
            }

        }
        #endregion
        #region < private methods, handlers, and nested classes >
        #region < COM Event (delegate) registration and removal methods >

        public event EventHandler RunCompleted;
        public event EventHandler RunDataStarted;

        public delegate void CurProcedureContentChanged(object sender, ProcedureContentChangedEventArgs e);
        public delegate void CurSelSequenceChanged(object sender, GUIDChangedEventArgs e);
        public delegate void CurSelProcedureChanged(object sender, GUIDChangedEventArgs e);
        public delegate void ScheduledProcedureChanged(object sender, GUIDChangedEventArgs e);
        public delegate void ProcedureListChanged(object sender, ProcedureListEventArgs e);

        public event CurProcedureContentChanged ProcContentChanged;
        public event CurSelSequenceChanged SelectedSequenceChanged;
        public event CurSelProcedureChanged SelectedProcedureChanged;
        public event ScheduledProcedureChanged ScheduledProcedureGuidChanged;
        public event ProcedureListChanged ProcedureListModified;

        #endregion

        #endregion
    }
}
