/*
 * Holds the state of one XML-RPC connection to an instrument, along with the instrument's startup
 * record and helpers for real-time signal lists. ConnectionInfo pairs the login request and reply
 * with the proxy, endpoint and keep-alive timer. It also keeps a lazily built list of value types:
 * the entry assembly's own value types merged with types compiled at runtime from C-like source
 * fetched from the instrument. InstStartupInfo wraps an INST_ACCESS record, builds the instrument
 * URL from host, port and offline flag, and decodes accessory bits. RealTimeBlock turns a signal
 * list into parallel arrays of names, units and values, skipping element 0 and a static set of
 * excluded signal IDs.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;
using CalroVex.XmlRpc;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Immutable2;

namespace CalroVex.XmlRpc.BaseInterface
{
    #region ConnectionInfo
    [Serializable]
    public class ConnectionInfo : IDisposable
    {
        /// <summary>
        /// Login request data; AppName, ComputerName and Master read and write its fields directly.
        /// </summary>
        TALoginStruct logInput;
        /// <summary>
        /// Login reply data; SessionId and SessionTimeout are views onto its fields.
        /// </summary>
        TALoginReplyStruct logOutput;
        bool noDialog = true;
        TAXmlRpcProxyBase rpcProxy;
        EndpointTestStru endpoint;
        /// <summary>
        /// Starts empty so the first CommonDataTypes read scans the entry assembly; ClearTypeArrays
        /// empties it again to force a rescan.
        /// </summary>
        List<Type> commonDataTypes = new List<Type>();
        /// <summary>
        /// Stays null until TypesFromInstrument can reach a proxy with a server URL; null means the
        /// instrument has not been queried yet.
        /// </summary>
        List<Type> typesFromInstrument;
        Timer timerKeepAlive;
        public TALoginStruct LoggingInput { get { return logInput; } set { logInput = value; } }
        public TALoginReplyStruct LoggingOuput { get { return logOutput; } set { logOutput = value; } }

        public bool NoLoginDialog { get { return noDialog; } set { noDialog = value; } }

        public TAXmlRpcProxyBase Proxy { get { return rpcProxy; } set { rpcProxy = value; } }
        public int SessionTimeout
        {
            get
            {
                return logOutput.sessionTimeout;
            }
            set
            {
                logOutput.sessionTimeout = value;
            }
        }
        /// <summary>
        /// Session ID
        /// </summary>
        public string SessionId
        {
            get
            {
                return logOutput.sessionID;
            }
            set
            {
                logOutput.sessionID = value;
                // Setting the session ID to null or empty reports the file server as disconnected,
                // so Dispose, which sets it to "", raises this event too.
                if (String.IsNullOrEmpty(value))
                    TAXmlRpcProxyBase.FileServerDisconnectedEvent(this);
            }
        }
        public string AppName
        {
            get
            {
                return logInput.appName;
            }
            set
            {
                logInput.appName = value;
            }
        }
        public string ComputerName
        {
            get
            {
                return logInput.computerName;
            }
            set
            {
                logInput.computerName = value;
            }
        }
        public bool Master { get { return logInput.master; } set { logInput.master = value; } }
        public string LocalIP
        {
            get { return endpoint.LocalIp; }
            set { endpoint.LocalIp = value; }
        }
        public CalroVex.XmlRpc.EndpointTestStru Endpoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                endpoint = value;
            }
        }
        /// <summary>
        /// Every read rebuilds nothing already present but re-merges instrument types, so types
        /// added after the first read still appear; the list returned is the live field, not a
        /// copy.
        /// </summary>
        public List<Type> CommonDataTypes
        {
            get
            {
                // The entry assembly is scanned only while the list is empty, so this runs on
                // first use and again after ClearTypeArrays.
                if (commonDataTypes.Count == 0)
                {
                    Assembly a = Assembly.GetEntryAssembly();
                    Type[] Types = a.GetTypes();
                    foreach (Type t in Types)
                    {
                        // Nested value types are skipped, so only top-level structs and enums from
                        // the entry assembly are kept.
                        if (t.IsValueType && !t.IsNested && !commonDataTypes.Contains(t)) // exclude local types (Methods like flashmethods...)
                            commonDataTypes.Add(t);

                    }
                }
                // if there are dynamic data defined on the instrument, then merge with the local data types.
                foreach (Type t in TypesFromInstrument ?? new List<Type>())
                {
                    // Reading TypesFromInstrument here may trigger the remote fetch and runtime
                    // compilation; a null result is treated as an empty list.
                    if (t.IsValueType && !commonDataTypes.Contains(t))
                        commonDataTypes.Add(t);
                }
                return commonDataTypes;
            }
            set { commonDataTypes = value; }
        }
        /// <summary>
        /// Fetches once and caches; while no proxy or server URL is set, the getter returns null
        /// and retries on the next read.
        /// </summary>
        public List<Type> TypesFromInstrument
        {
            get
            {
                if (typesFromInstrument == null)
                {
                    // Both checks are needed because the fetch looks the connection up by
                    // ServerUrl in TAXmlRpcProxyBase.ConnInfo.
                    if (rpcProxy != null && rpcProxy.ServerUrl != null)
                    {
                        typesFromInstrument = getDataTypesListFromeInstruments(rpcProxy.ServerUrl);
                    }
                }
                return typesFromInstrument;
            }
            set { typesFromInstrument = value; }
        }
        /// <summary>
        /// Timer to keep the XML-RPC proxy alive by checking sessionID
        /// </summary>
		public Timer TimerKeepAlive { get { return timerKeepAlive; } set { timerKeepAlive = value; } }

        /// <summary>
        /// Startup record of the instrument this connection belongs to; it is left null by every
        /// constructor here.
        /// </summary>
        public InstStartupInfo Startup;
        public ConnectionInfo()
        {
            logInput = new TALoginStruct(0);
            logOutput = new TALoginReplyStruct(0);
            endpoint = new EndpointTestStru();
        }
        public ConnectionInfo(bool noLoginDialog)
        {
            logInput = new TALoginStruct(0);
            logOutput = new TALoginReplyStruct(0);
            endpoint = new EndpointTestStru();
            noDialog = noLoginDialog;
        }
        /// <summary>
        /// commonDataTypes gets its own list, while the instrument type list and the keep-alive
        /// timer are the same objects as in src, so clearing or disposing them on one instance
        /// affects the other.
        /// </summary>
        public ConnectionInfo(ConnectionInfo src)
        {
            logInput = src.logInput;
            logOutput = src.logOutput;
            noDialog = src.noDialog;
            rpcProxy = src.rpcProxy;
            endpoint = src.endpoint;

            commonDataTypes = new List<Type>(src.commonDataTypes);
            typesFromInstrument = src.typesFromInstrument;

            timerKeepAlive = src.timerKeepAlive;
        }
        /// <summary>
        /// Hash code and equality both fall back to object identity, so two ConnectionInfo
        /// instances with identical data are not equal.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // The cast makes this call the ConnectionInfo overload below, which in turn compares
            // references through base.Equals.
            return obj is ConnectionInfo && this.Equals((ConnectionInfo)obj);
        }

        public bool Equals(ConnectionInfo other)
        {
            return base.Equals((object)other);
        }
        /// <summary>
        /// Clearing the instrument list before nulling it also empties it for any copy that shares
        /// it; after this the next CommonDataTypes read rescans the entry assembly and refetches
        /// from the instrument.
        /// </summary>
        public void ClearTypeArrays()
        {
            if (typesFromInstrument != null)
            {
                typesFromInstrument.Clear();
                typesFromInstrument = null;
            }
            commonDataTypes.Clear();
        }
        /// <summary>
        /// Returns an empty list when the registered connection for url has no proxy; otherwise
        /// compiles the instrument's type source and returns every value type in the result.
        /// </summary>
        public static List<Type> getDataTypesListFromeInstruments(Uri url)
        {
            List<Type> dataTypeList = new List<Type>();
            // TAXmlRpcProxyBase.ConnInfo is indexed by URL, so url must already be registered
            // there for this lookup to succeed.
            if (TAXmlRpcProxyBase.ConnInfo[url].Proxy != null)
            {
                string xmlTypeDefinition = ConnectionInfo.GetDataTypeXmlDefinitionFromInstrument(url);

                CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
                CompilerParameters cplist = new CompilerParameters();
                cplist.ReferencedAssemblies.Add("System.dll");
                // Referencing the assembly that holds DataContractAttribute lets the instrument
                // source use data-contract attributes.
                cplist.ReferencedAssemblies.Add(typeof(System.Runtime.Serialization.DataContractAttribute).Assembly.Location);
                // The compiled assembly lives only in memory and is reached through
                // res.CompiledAssembly.
                cplist.GenerateInMemory = true;
                CompilerResults res = provider.CompileAssemblyFromSource(cplist, xmlTypeDefinition);
                if (res.Errors.HasErrors)
                {
                    // The message starts with the error count, then adds one line per error with
                    // its line number and text, e.g. "2 errors" followed by two "Line: n - text"
                    // lines.
                    string szMessage = res.Errors.Count.ToString(CultureInfo.InvariantCulture) + Properties.Resources.String_Errors_; // errors, Errors:
                    for (int i = 0; i < res.Errors.Count; i++)
                        szMessage = szMessage + "\r\n" + Properties.Resources.StringLine__ + res.Errors[i].Line.ToString(CultureInfo.InvariantCulture) + " - " + res.Errors[i].ErrorText; // Line:, 
                    BrivoTo.NotifyDialog(NotificationLevel.Error, 4507, szMessage, null, false, false);
                    // After the error dialog, compilation failure ends with an exception carrying
                    // QUITINGAPP as its message rather than returning a partial list.
                    throw new Exception(TAXmlRpcProxyBase.QUITINGAPP);
                }
                Assembly ourAss = res.CompiledAssembly;
                Type[] types = ourAss.GetTypes();
                foreach (Type t in types)
                {
                    // Only value types are returned, which matches the value-type filter applied
                    // to local types in CommonDataTypes.
                    if (t.IsValueType)
                    {
                        dataTypeList.Add(t);
                    }
                }
            }

            return dataTypeList;
        }
        /// <summary>
        /// Fetches the data type source from the instrument and rewrites its C-style syntax so the
        /// C# compiler can accept it; a null reply is returned unchanged.
        /// </summary>
        public static string GetDataTypeXmlDefinitionFromInstrument(Uri URL)
        {
            string xml = TAXmlRpcProxyBase.ConnInfo[URL].Proxy.system_getDataTypeSource();
            if (xml != null)
            {
                // "public:" labels become plain "public" modifiers, and tab-indented structs are
                // made public so the compiled types can be reached by reflection.
                xml = xml.Replace("public:", "public");
                xml = xml.Replace("\tstruct ", "\tpublic struct ");
                // Uncomments C# using lines kept commented in the source and comments out the
                // C-style "using namespace" and "#include" lines.
                xml = xml.Replace("//using System", "using System");
                xml = xml.Replace("using namespace ", "//using namespace ");
                xml = xml.Replace("#ifdef", "#if");
                xml = xml.Replace("#include ", "//#include ");
                // Turns "#ifndef NAME" into "#if !NAME"; "#ifdef" was already turned into "#if"
                // above.
                xml = xml.Replace("#ifndef ", "#if !");
                // Normalises bare line feeds to CRLF, so compiler line numbers match the text
                // reported in the error dialog.
                xml = xml.Replace("\n", "\r\n");
            }
            return xml;
        }
        /// <summary>
        /// Order matters: the proxy is disposed and nulled before SessionId is cleared, so the
        /// disconnect event sees a connection with no proxy.
        /// </summary>
        public void Dispose()
        {
            commonDataTypes.Clear();
            if (this.Proxy != null)
            {
                this.Proxy.Dispose();
                this.Proxy = null;
            }
            this.SessionId = "";

            if (TimerKeepAlive != null)
                TimerKeepAlive.Dispose();
            timerKeepAlive = null;

            // The getter returns the cached list directly here because it is not null, so no
            // remote fetch is started during disposal.
            if (typesFromInstrument != null)
                this.TypesFromInstrument.Clear();
        }
    }
    #endregion
    /// <summary>
    /// Startup and access settings for one instrument, backed by an INST_ACCESS record plus a
    /// cached URL string.
    /// </summary>
    public class InstStartupInfo
    {
        #region "Private enumerations"
        /// <summary>
        /// Names of this enum are matched against InstType text; the position gives the numeric ID,
        /// e.g. NGDSC is 1 and NGTGA is 2.
        /// </summary>
        enum NGTHERMAL_INST_ID
        {
            UNKNOWN = 0,
            NGDSC,
            NGTGA,
            NGSA,
            NGSDT,
            NGDMA,
            NGTMA,
            ID_NGTHERMALEND
        }
        #endregion
        #region "Private field variables"
        INST_ACCESS instAccess;
        /// <summary>
        /// Cache for UrlString; the setters of InstDotIP, InstPortNo and InstOffline reset it to
        /// null so the URL is rebuilt on next read.
        /// </summary>
        string urlString;
        #endregion
        [XmlIgnore]
        public int InstrumentTypeID
        {
            get
            {
                NGTHERMAL_INST_ID instTypeEnum = NGTHERMAL_INST_ID.UNKNOWN;
                // Enum.TryParse here is case-sensitive and also accepts numeric text, so "NGTGA"
                // gives 2, "ngtga" gives 0 and "3" gives 3.
                if (Enum.TryParse(InstType, out instTypeEnum))
                    return (int)instTypeEnum;
                else
                    return 0;
            }
        }
        [XmlIgnore]
        public string UrlString
        {
            get
            {
                // An empty result is not cached, so the URL is rebuilt on every read until
                // InstDotIP is set.
                if (String.IsNullOrEmpty(urlString))
                    urlString = GetUrlString();
                return urlString;
            }
        }
        [XmlIgnore]
        public ProcedureState InstrumentState { get; set; }
        public List<Type> InterfaceTypes { get; set; }
        public List<Type> DynamicTypes { get; set; }

        public string InstSerial { get; set; }
        public bool EnableRpcLogging { get; set; }
        public bool EnableSaveLogToStorage { get; set; }
        public bool EnableRpcEncrypt { get; set; }
        //for call back capability
        public bool EnableCallback { get; set; }
        public int CallbackPort { get; set; }
        public string CallbackIP { get; set; }
        public string InstName { get { return instAccess.name; } set { instAccess.name = value; } }
        public string InstLocation { get { return instAccess.location; } set { instAccess.location = value; } }
        [System.ComponentModel.Localizable(false)]
        public string InstType { get { return instAccess.type; } set { instAccess.type = value; } }
        /// <summary>
        /// Modified instrument/model Type Name/description
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public string InstTypeName { get { return instAccess.InstTypeName; } }
        public string InstLanguage { get { return instAccess.language; } set { instAccess.language = value; } }
        [System.ComponentModel.Localizable(false)]
        public string InstDotIP { get { return instAccess.dotIP; } set { instAccess.dotIP = value; urlString = null; } }
        public int InstPortNo { get { return instAccess.portNo; } set { instAccess.portNo = value; urlString = null; } }
        public int InstAccy { get { return instAccess.nAccy; } set { instAccess.nAccy = value; } }
        public bool BeMaster { get { return instAccess.beMaster; } set { instAccess.beMaster = value; } }
        public bool MyFavorite { get { return instAccess.myFavorite; } set { instAccess.myFavorite = value; } }

        public DateTime Connected { get { return instAccess.connected; } set { instAccess.connected = value; } }
        public string UserLevel { get { return instAccess.userLevel; } set { instAccess.userLevel = value; } }
        /// <summary>
        /// Going offline also sets InstrumentState to Offline; going back online leaves the state
        /// as it was.
        /// </summary>
        public bool InstOffline { get { return instAccess.offline; } set { instAccess.offline = value; urlString = null; if (value) InstrumentState = ProcedureState.Offline; } }
        public string InstVersion { get { return instAccess.instVersion; } set { instAccess.instVersion = value; } }
        public string CabinetSerialNumber { get { return instAccess.CabinetSerialNumber; } set { instAccess.CabinetSerialNumber = value; } }
        public bool InstHasAutoSampler { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_AUTOSAMPLER); } }
        public bool InstHasMFC { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_MFC); } }
        public bool InstHasModulated { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_MODULATED); } }
        public bool InstHasPressureCell { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_PCELL); } }
        public bool InstHasHiRes { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_HIRES); } }
        /// <summary>
        /// The existence of 'Humidity' accessory means the Instrument type is TGA
        /// because only TGA (the decades one before the new TGA3) has the humidity module.
        /// </summary>
        public bool InstHasHumidity { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_HUMIDITY); } }
        public bool InstHasIntegrity { get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_21CFR); } }
        public InstStartupInfo()
        {
            // Starts with an INST_ACCESS created for the "en-US" language and an Unknown
            // instrument state.
            instAccess = new INST_ACCESS("en-US");
            InstrumentState = ProcedureState.Unknown;
        }
        /// <summary>
        /// InstrumentType Enum name --> Value
        /// </summary>
        /// <param name="instType">InstrumentType Enum name</param>
        /// <returns></returns>
        public static int GetInstrumentTypeID(string instType)
        {
            NGTHERMAL_INST_ID instTypeEnum = NGTHERMAL_INST_ID.UNKNOWN;
            if (Enum.TryParse(instType, out instTypeEnum))
                return (int)instTypeEnum;
            else
                return 0;
        }
        /// <summary>
        /// Null or empty input throws ArgumentNullException, and a malformed URL lets the Uri
        /// constructor throw; when no port is given, Uri supplies the scheme default, e.g. 80 for
        /// http.
        /// </summary>
        public void SetIPnPortByUrlString(string Url)
        {
            if (string.IsNullOrEmpty(Url))
                throw new ArgumentNullException("Url");
            // Setting InstDotIP and InstPortNo through their properties also clears the cached URL
            // string.
            Uri uri = new Uri(Url);
            InstDotIP = uri.Host;
            InstPortNo = uri.Port;
        }
        /// <summary>
        /// Returns empty when there is no host, an "/offline" URL when offline, and otherwise a
        /// path chosen by whether the host contains a dot after its first character.
        /// </summary>
        public string GetUrlString()
        {
            if (string.IsNullOrEmpty(InstDotIP))
                return string.Empty;
            else if (InstOffline)
                return GetOfflineUrlString(InstDotIP, InstPortNo);
            else
                return string.Format(InstDotIP.IndexOf( '.' ) > 0 ? "http://{0}:{1}/system.fileXfer" : "http://{0}:{1}/ThermalInst.rmt", InstDotIP, InstPortNo.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// HasFlag is true only when every bit of accessaries is set in nAccy, so passing several
        /// flags requires all of them to be installed.
        /// </summary>
        public bool IsInstAccessoryInstalled(AccessoryBitmap accessaries)
        {
            AccessoryBitmap nAccy = (AccessoryBitmap)instAccess.nAccy;
            return nAccy.HasFlag(accessaries);
        }
        /// <summary>
        /// Any state other than Idle, Incomplete or Complete counts as running while online,
        /// including the initial Unknown state.
        /// </summary>
        public bool IsProcedureRunning()
        {
            return !this.InstOffline && this.InstrumentState != ProcedureState.Common_Procdeure_State_Idle
                && this.InstrumentState != ProcedureState.Common_Procdeure_State_Incomplete
                && this.InstrumentState != ProcedureState.Common_Procdeure_State_Complete;
        }


        #region Static Class Members
        public static string GetOfflineUrlString(string InstDotIP, int InstPortNo)
        {
            if (InstDotIP.Length == 0)
                return "";
            else
                return string.Format("http://{0}:{1}/offline", InstDotIP, InstPortNo.ToString(CultureInfo.InvariantCulture));
        }
        #endregion
        /// <summary>
        /// Returns null instead of throwing when GetUrlString yields an empty string.
        /// </summary>
        public Uri GetUrl()
        {
            string url = GetUrlString();
            return string.IsNullOrEmpty(url) ? null : new Uri(url);
        }
    }
    /// <summary>
    /// One named real-time value; the name is serialized as the XML attribute "id" and is what
    /// ToString shows.
    /// </summary>
    public class RealTimeSignal
    {
        [XmlAttribute(AttributeName = "id")]
        public string signalName;
        public TADoubleSet Data;
        public RealTimeSignal(double value)
        {
            signalName = "";
            Data = new TADoubleSet(value);
        }
        /// <summary>
        /// A signal created without a value starts at -1.0.
        /// </summary>
        public RealTimeSignal()
        {
            signalName = "";
            Data = new TADoubleSet(-1.0);
        }
        public RealTimeSignal(string nameId, double value)
        {
            signalName = nameId;
            Data = new TADoubleSet(value);
        }
        public override string ToString()
        {
            return signalName;
        }
    }

    /// <summary>
    /// Holds a signal list and the shared set of signal IDs that the static listing methods leave
    /// out.
    /// </summary>
    public class RealTimeBlock
    {
        /// <summary>
        /// Only the keys are used; the values are always empty strings.
        /// </summary>
        static readonly Dictionary<string, string> dicExcludedIDs = new Dictionary<string, string>();
        /// <summary>
        /// Signal name strings that need to be filtered out.
        /// e.g) Common.ClockTime (is an overall clock for an instrument)
        /// </summary>
        public static Dictionary<string, string> DicExcludedIDs { get { return dicExcludedIDs; } }
        public TAList<RealTimeSignal> SignalList = new TAList<RealTimeSignal>();
        /// <summary>
        /// The static exclusion set is filled by the first constructor call, so the static Get
        /// methods exclude nothing until at least one RealTimeBlock has been created.
        /// </summary>
        public RealTimeBlock()
        {
            if (dicExcludedIDs.Count == 0)
            {
                dicExcludedIDs.Add("Signal.Common.ClockTime", "");
                dicExcludedIDs.Add("Signal.Common.LastLogMsgUpdateTime", "");
                dicExcludedIDs.Add("Signal.Common.LastStatusUpdateTime", "");
                dicExcludedIDs.Add("Signal.Common.RuntimeInfoTime", "");
                dicExcludedIDs.Add("Signal.Common.RuntimeListTime", "");
                dicExcludedIDs.Add("Signal.Common.RuntimeSampleTime", "");
                dicExcludedIDs.Add("Signal.DSC.AutoSamplerStatus", "");
                dicExcludedIDs.Add("Signal.DSC.GDMStatus", "");
                dicExcludedIDs.Add("Signal.DSC.CellStatus", "");
                dicExcludedIDs.Add("Signal.DSC.LidStatus", "");
                dicExcludedIDs.Add("Signal.Common.PowerSupplyStatus", "");
                dicExcludedIDs.Add("Signal.TGA.AutoSamplerStatus", "");
                dicExcludedIDs.Add("Signal.TGA.GDMStatus", "");
                dicExcludedIDs.Add("Signal.TGA.TransducerStatus", "");
            }
        }
        /// <summary>
        /// Index 0 is skipped, and the filters match GetSignalUnits and GetSignalValues, so for the
        /// same list and visibleOnly the three results line up entry by entry.
        /// </summary>
        public static TAList<RealTimeSignal> GetSignalNames(TAList<RealTimeSignal> signalList, bool visibleOnly, InstStartupInfo startup)
        {
            TAList<RealTimeSignal> signalNames = new TAList<RealTimeSignal>();
            // The returned list holds the same RealTimeSignal objects, so edits made below also
            // change signalList.
            for (int i = 1; i < signalList.Count; i++)
            {
                RealTimeSignal RS = signalList[i];
                if (signalList[i].signalName == "Signal.Common.ClockTime") // For Clock Time String
                    signalList[i].Data.description = "Signal.Common.ClockTime";
                // The display name is the looked-up text before the first '(', trimmed; e.g.
                // "Temperature (C)" becomes "Temperature". This runs even for signals excluded
                // just after.
                string str = TAXmlRpcProxyBase.GetInstString(RS.signalName, startup);
                if (!String.IsNullOrEmpty(str))
                    RS.Data.Name = str.Split('(')[0].TrimEnd();
                if (InExcludeList(signalList[i].signalName))
                    continue;
                else if (visibleOnly == false)
                    signalNames.Add(RS);
                else if (signalList[i].Data.Visible == true)
                    signalNames.Add(RS);
            }
            return signalNames;
        }
        private static bool InExcludeList(string signalID)
        {
            return dicExcludedIDs.ContainsKey(signalID);
        }
        /// <summary>
        /// Returns the unit text of each kept signal, using the same index-1 start, exclusions and
        /// visibility filter as GetSignalNames.
        /// </summary>
        public static string[] GetSignalUnits(TAList<RealTimeSignal> signalList, bool visibleOnly, InstStartupInfo startup)
        {
            List<string> signalUnits = new List<string>(signalList.Count);
            for (int i = 1; i < signalList.Count; i++)
            {
                if (InExcludeList(signalList[i].signalName))
                    continue;
                string unitStr = signalList[i].Data.units;
                if (visibleOnly == false)
                    signalUnits.Add(unitStr);
                else if (signalList[i].Data.Visible == true)
                    signalUnits.Add(unitStr);
            }
            return signalUnits.ToArray();
        }

        /// <summary>
        /// Returns formatted values in the same order as GetSignalNames and GetSignalUnits for the
        /// same list and visibleOnly.
        /// </summary>
        public static string[] GetSignalValues(TAList<RealTimeSignal> signalList, bool visibleOnly, bool includeUnit)
        {
            List<string> signalValues = new List<string>(signalList.Count);
            for (int i = 1; i < signalList.Count; i++)
            {
                if (InExcludeList(signalList[i].signalName))
                    continue;
                if (visibleOnly == false)
                    signalValues.Add(GetSignalValue(signalList, i, includeUnit));
                else if (signalList[i].Data.Visible == true)
                    signalValues.Add(GetSignalValue(signalList, i, includeUnit));
            }
            return signalValues.ToArray();
        }
        public static string GetSignalValue(TAList<RealTimeSignal> signalList, int index, bool includeUnit)
        {
            return DataToStringValue(signalList, index, includeUnit);
        }
        /// <summary>
        /// Formats one signal's value, with the clock signal shown as a local time of day instead
        /// of a number.
        /// </summary>
        public static string DataToStringValue(TAList<RealTimeSignal> signalList, int i, bool includeUnit)
        {
            string dataStr;
            if (signalList[i].signalName == "Signal.Common.ClockTime")
            {
                // The clock value is read as seconds since 1970-01-01 UTC; e.g. 3600 becomes
                // 01:00:00 UTC and is shown as local time of day, without units.
                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(signalList[i].Data.value);
                dataStr = dt.ToLocalTime().TimeOfDay.ToString();
            }
            else
            {
                // Other values are formatted with the signal's own precision, and " units" is
                // appended only when includeUnit is true.
                dataStr = TADataSet<double>.ToString(signalList[i].Data.value, signalList[i].Data.precision);
                if (includeUnit)
                    dataStr += " " + signalList[i].Data.units;
            }
            return dataStr;
        }
    }
}
