/*
 * Client side of an XML-RPC link to an instrument: it logs in silently or through a login form,
 * keeps one ConnectionInfo per URL in a shared static dictionary, and sends calls either through
 * reflected proxy methods (CallRemoteMethod with a MethodInfo) or by dotted remote method name
 * (InvokDynamicRemoteCall). Each online call writes a methodCall document, optionally encrypts it,
 * posts it over HTTP, parses the methodResponse and resets the idle counter that a one-second
 * timer uses to decide when to send keep-alive calls. While an instance is marked offline, calls
 * are answered from an in-memory cache of earlier call results, which is saved and loaded as XML
 * per instrument type. Failures set the instance offline and can lead to ReconnectToInstrument,
 * which drives a reconnect dialog and posts messages to the main form. The class also loads
 * instrument interface assemblies for field-path reflection and keeps string tables that map
 * dotted ids to display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.TAXmlRpcLib;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Instances are created per server URL (GetProxy uses the four-argument constructor through
    /// Activator), while connections, caches, string tables and the callback thread are static and
    /// shared by every instance.
    /// </summary>
    public class TAXmlRpcProxyBase : ITABaseInterface, IDisposable
    {
        /// <summary>
        /// Raised by GetProxy whenever a proxy is created or its logging or encryption flags
        /// change; the sender is the proxy.
        /// </summary>
        public static event EventHandler<EventArgs> FireProxyUpdated;
        /// <summary>
        /// Raised by UserLogin on a successful login, with the login reply as sender rather than
        /// the proxy.
        /// </summary>
        public static event EventHandler<EventArgs> ServerConnected;
        public static event EventHandler<EventArgs> ServerDisconnected;

        /// <summary>
        /// Backing field for InstAsmFilePath.
        /// </summary>
        static string instAsmFilePath = "";
        /// <summary>
        /// Holds the message of the last connection setup failure so that ReconnectToInstrument
        /// reports the same error only once; it is cleared after a successful endpoint setup, and a
        /// non-empty value also silences the error notifications in CallRemoteMethod and the outer
        /// catch of ReconnectToInstrument.
        /// </summary>
        public static string LastReconnectError { get; set; }

        /// <summary>
        /// Cache of localized strings keyed by dotted id; it is filled from the XML string table by
        /// LoadStringResourceFromSubFile, extended by GetInstString and answers system.getString
        /// calls while offline.
        /// </summary>
        static DictionarySr<string, string> subStringLib = new DictionarySr<string, string>();
        /// <summary>
        /// Used by CreateWebRequest as the HTTP timeout in seconds; Initialize resets it to 100
        /// each time an instance is constructed.
        /// </summary>
        public static int WebRequestTimeoutSeconds { get; set; }
        /// <summary>
        /// Set to OnTimerRegRefresh in Initialize; the connect methods hand it to the one-second
        /// keep-alive timer.
        /// </summary>
        public System.Threading.TimerCallback timerDelegate;

        /// <summary>
        /// Set when the user answers OK in the reconnect dialog shown by ReconnectToInstrument.
        /// </summary>
        public static bool ConnectErrorCloseApp { get; set; }

        /// <summary>
        /// Lazily filled map from proxy method name to MethodInfo; see InterfaceMethodInfoDic.
        /// </summary>
        static readonly Hashtable interfaceMethodInfoDic = new Hashtable();
        /// <summary>
        /// Per instrument type key, the map of dotted field paths to FieldInfo built by
        /// GetInterfaceFieldInfoDic.
        /// </summary>
        static Dictionary<string, Dictionary<string, FieldInfo>> interfaceFieldInfoDicDic = new Dictionary<string, Dictionary<string, FieldInfo>>();
        /// <summary>
        /// Instrument interface assemblies keyed by instrument type; created on first use in
        /// GetAssembly.
        /// </summary>
        static Dictionary<string, Assembly> instrumentAssemblyDic;

        /// <summary>
        /// Path of the per-server content dump file, built in Initialize from the server host and
        /// port.
        /// </summary>
        private string sLogPathName;

        /// <summary>
        /// When true, remote calls are not sent and are answered from the offline cache; it is set
        /// by the ServerUrl setter and by every failed call.
        /// </summary>
        public bool InstOffline { get; set; }

        public static string InstAsmFilePath { get { return instAsmFilePath; } set { instAsmFilePath = value; } }

        public static bool UseInstrumentShare { get; set; }

        /// <summary>
        /// The callback listener object and its thread, shared by all connections;
        /// ImplementCallback and StopListeningThread keep them both set or both null.
        /// </summary>
        public static ListeningThread ListeningObj;
        public static Thread ListeningThread;
        /// <summary>
        /// Seconds since the last successful remote call, counted by the keep-alive timer and reset
        /// to 0 after each reply.
        /// </summary>
        private int timerTic;

        /// <summary>
        /// XML file that persists the offline call cache; ConnectToInstrument sets it per
        /// instrument type, so it must run before SaveRpcObjectsCache or LoadRpcObjectsCache.
        /// </summary>
        public static string rpcCatcheFileName;
        /// <summary>
        /// When true, each successful online call is added to the offline cache through
        /// RecordXmlRpcCall.
        /// </summary>
        public static bool RecordXmlRpcMethodCalls { get; set; }

        public static string[] stdTemplateNames;
        public static string[] modTemplateNames;
        public static string[] calTemplateNames;

        public static RpcObjectsDictionary<string, object> DicRpcObjectsCache { get => dicRpcObjectsCache; set { dicRpcObjectsCache = value; } }

        /// <summary>
        /// Starts at the 100 second cap and is then overwritten from the server's timeout replies.
        /// </summary>
        private int timeoutSeconds = WebRequestTimeOutDefaultSeconds;

        /// <summary>
        /// Values above 100 are clamped, so setting 150 stores 100 and setting 30 stores 30.
        /// </summary>
        public int TimeoutSeconds
        { get { return timeoutSeconds; } set { timeoutSeconds = (value > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : value; } }

        /// <summary>
        /// Upper limit for the watchdog timeout in seconds and the default HTTP timeout.
        /// </summary>
        public const int WebRequestTimeOutDefaultSeconds = 100;

        /// <summary>
        /// subStringFileName is the XML string table chosen by LoadStringResourceFromSubFile;
        /// fullStringFileName is the plain-text .str file that GetInstString falls back to.
        /// </summary>
        public static string subStringFileName;
        public static string fullStringFileName;

        private Uri serverUrl;
        private bool logContent;
        private bool saveLogToFile;
        private ICredentials credentials;
        private string requestHttpHeader;
        private string responseHttpHeader;
        /// <summary>
        /// The six strings below capture the HTTP headers and XML bodies of the last call;
        /// InitialContentStrings clears them before each request, and CreateLogString reads them to
        /// build the dump text.
        /// </summary>
        private string requestXmlContent;
        private string responseXmlContent;
        private string requestEncryptedXmlContent;
        private string responseEncryptedXmlContent;
        /// <summary>
        /// subStringLibLoaded becomes true once a large enough string table is read; newStringAdded
        /// marks that GetInstString has added entries that SaveStringToStringTableFile must write
        /// back.
        /// </summary>
        private static bool subStringLibLoaded;
        private static bool newStringAdded;

        /// <summary>
        /// Window message posted to the main form during reconnection; the wParam value tells the
        /// stage.
        /// </summary>
        private const uint MSG_TRY_RECONNECTED = 1126;

        /// <summary>
        /// Win32 PostMessage queues the message and returns without waiting for the window to
        /// handle it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(IntPtr hWnd, uint wMsg, UIntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Offline answer cache keyed by "method|return type full name|parameters", where each
        /// non-null parameter is followed by '~'.
        /// </summary>
        private static RpcObjectsDictionary<string, object> dicRpcObjectsCache = new RpcObjectsDictionary<string, object>();
        /// <summary>
        /// Lazily built on first read and then reused; an empty result causes a new scan on every
        /// read.
        /// </summary>
        public static Hashtable InterfaceMethodInfoDic
        {
            get
            {
                // The scan covers only the entry assembly and stops at the first type whose full
                // name starts with "TAXmlRpcClient." and whose name contains "InterfaceProxy"
                // after its first character.
                if (interfaceMethodInfoDic.Count == 0)
                {
                    var tAXmlRpcClient = Assembly.GetEntryAssembly();
                    if (tAXmlRpcClient != null)
                    {
                        var asmTypes = tAXmlRpcClient.GetTypes();
                        foreach (var type in asmTypes)
                        {
                            // Types whose FullName is null are not skipped by this test.
                            if (type.FullName != null && type.FullName.IndexOf("TAXmlRpcClient.", StringComparison.CurrentCulture) != 0)
                                continue;
                            if (type.Name.IndexOf("InterfaceProxy", StringComparison.CurrentCulture) > 0)
                            {
                                // DeclaredOnly keeps inherited members such as the system_ methods
                                // of this base class out of the map.
                                MethodInfo[] prpxyMd = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                                foreach (MethodInfo md in prpxyMd)
                                    interfaceMethodInfoDic.Add(md.Name, md);
                                break;
                            }
                        }
                    }
                }
                return interfaceMethodInfoDic;
            }
        }


        /// <summary>
        /// Shared by all instances and keyed by the full server Uri; the online and offline URLs of
        /// one instrument are separate entries.
        /// </summary>
        private static readonly Dictionary<Uri, ConnectionInfo> connInfoDic = new Dictionary<Uri, ConnectionInfo>();

        public static Dictionary<Uri, ConnectionInfo> ConnInfo
        {
            get
            {
                return connInfoDic;
            }
        }

        public Uri ServerUrl
        {
            get { return serverUrl; }
            // Setting the URL also sets the offline mode: the instance goes offline when "offline"
            // occurs anywhere in the URL text except at its first character.
            set
            {
                serverUrl = value;
                InstOffline = serverUrl.ToString().IndexOf("offline", StringComparison.Ordinal) > 0;
            }
        }
        public bool LogContent { get { return logContent; } set { logContent = value; } }
        public bool SaveLogToFile { get { return saveLogToFile; } set { saveLogToFile = value; } }
        public bool XmlEncrypting { get; set; }
        public ICredentials Credentials { get { return credentials; } set { credentials = value; } }

        public string RequestHttpHeader { get { return requestHttpHeader; } set { requestHttpHeader = value; } }

        public string ResponseHttpHeader { get { return responseHttpHeader; } set { responseHttpHeader = value; } }

        public string RequestXmlContent { get { return requestXmlContent; } set { requestXmlContent = value; } }

        public string ResponseXmlContent { get { return responseXmlContent; } set { responseXmlContent = value; } }

        public string RequestEncryptedXmlContent { get { return requestEncryptedXmlContent; } set { requestEncryptedXmlContent = value; } }

        public string ResponseEncryptedXmlContent { get { return responseEncryptedXmlContent; } set { responseEncryptedXmlContent = value; } }

        /// <summary>
        /// Leaves ServerUrl null, so Initialize registers no connection entry and opens no log
        /// file.
        /// </summary>
        public TAXmlRpcProxyBase()
        {
            Initialize();
        }

        /// <summary>
        /// Properties are set before Initialize because Initialize uses ServerUrl and the logging
        /// flags to register the connection and open the dump file.
        /// </summary>
        public TAXmlRpcProxyBase(Uri URL, bool xmlLogContent, bool storeLog, bool encrypting)
        {
            ServerUrl = URL;
            LogContent = xmlLogContent;
            SaveLogToFile = storeLog;
            XmlEncrypting = encrypting;
            Initialize();
        }

        /// <summary>
        /// Returns null for an empty key; otherwise builds the map once per instrument type and
        /// caches it only when it has entries, so a failed assembly load is retried on the next
        /// call.
        /// </summary>
        public static Dictionary<string, FieldInfo> GetInterfaceFieldInfoDic(string instTypeKey, bool forDatafileAccessor)
        {
            if (string.IsNullOrEmpty(instTypeKey)) return null;
            if (!interfaceFieldInfoDicDic.TryGetValue(instTypeKey, out var DicFieldNameInfo))
            {
                DicFieldNameInfo = new Dictionary<string, FieldInfo>();
                Assembly asm = GetAssembly(instTypeKey, forDatafileAccessor);
                if (asm != null)
                {
                    // Field paths start at "Instrument" and descend through the public fields of
                    // the Experiment type found in that assembly.
                    Type type = asm.GetType("CalroVex.ThermalGeneral.Experiment");
                    GetFieldNames(type, DicFieldNameInfo, "Instrument");
                }

                if (DicFieldNameInfo.Count > 0)
                {
                    interfaceFieldInfoDicDic.Add(instTypeKey, DicFieldNameInfo);
                }
            }
            return DicFieldNameInfo;
        }
        /// <summary>
        /// Returns the assembly registered for key, or null; a load from disk is attempted only
        /// when forDatafileAccessor is true and nothing is registered yet.
        /// </summary>
        public static Assembly GetAssembly(string key, bool forDatafileAccessor)
        {
            if (instrumentAssemblyDic == null)
            {
                instrumentAssemblyDic = new Dictionary<string, Assembly>();
            }

            if (forDatafileAccessor && (instrumentAssemblyDic == null || !instrumentAssemblyDic.TryGetValue(key, out var asm)))
            {
                // instrumentAssemblyDic is passed by reference, so the load below writes into the
                // same dictionary that this method then reads.
                LoadExperimentClassAssembly(key, ref instrumentAssemblyDic);
            }

            instrumentAssemblyDic.TryGetValue(key, out var asmV);
            return asmV;
        }

        // ReSharper disable once UnusedMember.Global
        public static void SetAssembly(string key, Assembly asm)
        {
            // Null keys or assemblies are ignored; Dictionary.Add throws if the key is already
            // registered.
            if (string.IsNullOrEmpty(key) || asm == null) return;
            instrumentAssemblyDic.Add(key, asm);
        }

        /// <summary>
        /// Returns the cached assembly when present; otherwise it scans the shared instrument cache
        /// folder, loads the first matching DLL and reads the result back from instAssmDic.
        /// </summary>
        public static Assembly LoadExperimentClassAssembly(string instType, ref Dictionary<string, Assembly> instAssmDic)
        {
            if (instAssmDic == null)
            {
                instAssmDic = new Dictionary<string, Assembly>();
            }
            else if (instAssmDic.ContainsKey(instType))
            {
                return instAssmDic[instType];
            }

            string rootPath =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                @"\CalroVex\InstrumentInfoCache";
            // Directory.GetFiles throws if the cache folder does not exist; only the top folder is
            // searched.
            string[] offlineAssemblyPaths = Directory.GetFiles(rootPath, "*_Offline*_InstInterfaceCache.Dll",
                SearchOption.TopDirectoryOnly);
            foreach (var p in offlineAssemblyPaths)
            {
                string asmName = Path.GetFileName(p);
                if (asmName == null) continue;
                // The instrument type is the text before the first '_', so
                // "XYZ_Offline-XYZ_InstInterfaceCache.Dll" gives "XYZ".
                string[] nameSegments = asmName.Split('_');
                // With an empty instType the first file found is loaded, whatever its type.
                if (!string.IsNullOrEmpty(instType)
                    && nameSegments[0] != instType)
                    continue;
                // SetAssembly writes into the static instrumentAssemblyDic; when called from
                // GetAssembly that is the same object as instAssmDic, so the lookup below finds
                // it.
                SetAssembly(nameSegments[0], Assembly.LoadFile(p));
                break;
            }

            var expAsm = instAssmDic.ContainsKey(instType) ? instAssmDic[instType] : null;

            // No matching file reports error 0x11A8 without a dialog and returns null.
            if (expAsm == null)
            {
                string intAssemblyName = $"{instType}_Offline-{instType}_InstInterfaceCache.Dll";
                string expAssemblyLoadingErrMsg =
                    string.Format(Resources.TAXmlRpcProxyBase_LoadExperimentClassAssembly_Cannot_load_the_instrument_interface_dll__0__instrument__Please_make_sure_it_is_installed_correctly_,
                        intAssemblyName);
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x11A8, expAssemblyLoadingErrMsg, null, false);
            }

            return expAsm;
        }

        /// <summary>
        /// Walks public fields depth first and records each one under its dotted path, so a field B
        /// inside field A of the root gives "Instrument.A.B".
        /// </summary>
        private static void GetFieldNames(Type type, IDictionary<string, FieldInfo> DicFieldNameInfo, string path)
        {
            if (type == null) return;

            FieldInfo[] fieldInfo = type.GetFields();
            foreach (FieldInfo item in fieldInfo)
            {
                // Fields marked XmlIgnore are left out together with everything below them.
                var memberAttrs = CastTo<XmlIgnoreAttribute[]>.From(item.GetCustomAttributes(typeof(XmlIgnoreAttribute), true));
                if (memberAttrs.Length > 0)
                {
                    continue;
                }
                // These checks stop the walk from listing constant-like fields of framework types
                // it descends into, such as String.Empty.
                if (item.FieldType.Name == "String" && item.Name == "Empty")
                {
                    continue;
                }
                else if (item.FieldType.Name == "Boolean" && (item.Name == "BooleanTrue" || item.Name == "BooleanFalse"))
                {
                    continue;
                }
                else if (item.IsStatic && item.FieldType == type)
                {
                    continue;
                }
                // Dictionary.Add throws if the same path is produced twice.
                DicFieldNameInfo.Add(path + "." + item.Name, item);

                // For a generic field the walk continues into the type of its indexer, so a
                // List<T> field lists the fields of T under the list's path; a generic type
                // without an indexer is walked as itself.
                if (item.FieldType.IsGenericType)
                {
                    PropertyInfo itemGetter = item.FieldType.GetProperty("Item");
                    GetFieldNames(itemGetter != null ? itemGetter.PropertyType : item.FieldType, DicFieldNameInfo, path + "." + item.Name);
                }
                else
                    GetFieldNames(item.FieldType, DicFieldNameInfo, path + "." + item.Name);
            }
        }

        /// <summary>
        /// Runs once per second on a thread-pool thread; when the idle count reaches timeoutSeconds
        /// - 5 it sends a keep-alive, otherwise it drops the connection entry once the session is
        /// gone.
        /// </summary>
        private void OnTimerRegRefresh(object state)
        {
            if (!InstOffline)
            {
                // The post-increment compares the old count, so with timeoutSeconds 100 the
                // keep-alive is sent on the 96th tick without a reply, i.e. about five seconds
                // before the watchdog limit; a successful keep-alive resets timerTic to 0 and the
                // count starts again.
                if (timerTic++ == timeoutSeconds - 5 && ConnInfo.ContainsKey(serverUrl) && (ConnInfo[serverUrl].SessionId != ""))
                {
                    try
                    {
                        object result = system_keepAlive();
                        Trace.WriteLine($"Sent keep alive at {DateTime.Now}");
                    }
                    catch (Exception)
                    {
                        // A failed keep-alive clears the session and disposes this timer, so no
                        // further ticks run for this connection.
                        if (connInfoDic.ContainsKey(serverUrl))
                        {
                            ConnInfo[serverUrl].SessionId = "";
                            if (ConnInfo.Count > 0 && ConnInfo[serverUrl].TimerKeepAlive != null) ConnInfo[serverUrl].TimerKeepAlive.Dispose();
                            timerTic = 0;
                            Trace.WriteLine($"Sent keep alive failed at {DateTime.Now}");
                        }
                    }
                }
                else
                {
                    // On every other tick, a registered URL without a live session is disposed and
                    // removed from the shared dictionary.
                    if (ConnInfo.ContainsKey(serverUrl) && !IsConnected(serverUrl))
                    {
                        connInfoDic[serverUrl].Dispose();
                        ConnInfo.Remove(serverUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new trios.exe process with the instrument settings as command-line switches and
        /// waits until its message loop is idle.
        /// </summary>
        public static void GoBackOnline(InstStartupInfo startup)
        {
            const string trios = @"trios.exe";
            ProcessStartInfo psi = new ProcessStartInfo(trios)
            {
                UseShellExecute = false,
                Arguments = $@"/IP {startup.InstDotIP + (startup.InstPortNo == 0 ? string.Empty : @":" + Convert.ToString(startup.InstPortNo))} /TYPE {startup.InstType} /LAN {startup.InstLanguage} /MASTER {startup.BeMaster} /USERLEVEL {startup.UserLevel} /HIDECONNFORM true"
            };
            Process triosProc = Process.Start(psi);
            triosProc.WaitForInputIdle();
        }

        /// <summary>
        /// The remoting channel is unregistered before the thread is told to stop, and Join waits
        /// for the thread to finish before both statics are cleared.
        /// </summary>
        internal static void StopListeningThread()
        {
            if (ListeningObj != null)
            {
                IChannel threadedChannel = ChannelServices.GetChannel("CallbackHttpChannel");
                if (threadedChannel != null)
                    ChannelServices.UnregisterChannel(threadedChannel);
                ListeningObj.StopThread = true;
                ListeningThread.Join();
                ListeningThread = null;
                ListeningObj = null;
            }
        }
        /// <summary>
        /// Any running listener is always stopped first; a new one is started only when
        /// enableCallback is true, so passing false simply shuts the callback down.
        /// </summary>
        public static void ImplementCallback(bool enableCallback, string IPCallback, int callbackPort)
        {
            if (ListeningObj != null)
            {
                StopListeningThread();
            }
            // If require callback
            if (ListeningObj == null && enableCallback)
            {
                ListeningObj = new ListeningThread(callbackPort);
                // The listener is created for callbackPort; after it is started the caller reads
                // ListeningObj.PortNo, which may differ from the port requested.
                ListeningThread = new Thread(ListeningObj.doListening)
                {
                    Name = "Xml RPC Callback Listening Thread"
                };
                ListeningThread.Start();
                // Join blocks the calling thread until doListening returns.
                ListeningThread.Join();
            }
        }


        /// <summary>
        /// A URL counts as connected only when its entry has a proxy and a non-empty session id; a
        /// null URL gives false.
        /// </summary>
        public static bool IsConnected(Uri URL)
        {
            if (URL != null && ConnInfo.ContainsKey(URL))
            {
                if (ConnInfo[URL].Proxy != null && !string.IsNullOrEmpty(ConnInfo[URL].SessionId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the connection for startup's URL: new endpoint and callback setup, a login that
        /// may show UI, an offline sibling entry and a new keep-alive timer; it returns null on
        /// failure and an empty reply when the local endpoint cannot be found or login yields no
        /// proxy.
        /// </summary>
        public static TALoginReplyStruct ReconnectToInstrument(InstStartupInfo startup,
            Type proxyType, string[] serverList, string[] notifications)
        {
            Uri url = startup.GetUrl();

            TALoginReplyStruct loginReply = new TALoginReplyStruct(0);
            try
            {
                if (!startup.InstOffline)
                {
                    try
                    {
                        ConnectionInfo oldInfo;
                        // The old keep-alive timer must be disposed before the entry is replaced,
                        // or it would keep ticking against the new entry.
                        if (connInfoDic.TryGetValue(url, out oldInfo) && oldInfo != null && oldInfo.TimerKeepAlive != null)
                            oldInfo.TimerKeepAlive.Dispose();
                        connInfoDic[url] = new ConnectionInfo(true);

                        // The endpoint probe gives the local IP and port; the callback uses that
                        // local port only when callbacks are enabled, and the callback IP stays
                        // empty when the port is 0.
                        using (var endpointTestStru = BrivoTo.GetEndpointIPsByUrl(url))
                        {
                            if (endpointTestStru.LocalIp == null)
                                return loginReply;
                            startup.CallbackPort = (startup.EnableCallback && endpointTestStru.LocalPort > 0) ? endpointTestStru.LocalPort : 0;
                            startup.CallbackIP = ((startup.CallbackPort) > 0 ? endpointTestStru.LocalIp : "");
                            connInfoDic[url].Endpoint = endpointTestStru;
                        }


                        if (startup.CallbackPort == 0 && startup.EnableCallback) throw new Exception(Properties.Resources.TAXmlRpcProxyBase_ReconnectToInstrument_Callback_port_number_has_not_been_specified);
                        ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort); // Set IP and Port to default as Browser Launcher
                        if (ListeningObj != null) startup.CallbackPort = ListeningObj.PortNo;
                    }
                    catch (Exception e)
                    {
                        // Each distinct error message is reported once; repeated identical
                        // failures during reconnect attempts only return null.
                        if (LastReconnectError != e.Message)
                        {
                            LastReconnectError = e.Message;
                            BrivoTo.NotifyNoDialog(NotificationLevel.Exception, 0x11A1, e.Message, e, false);
                        }
                        return null;
                    }
                    LastReconnectError = string.Empty;
                }
                // Login runs with uiThread true, so the login form can appear if the silent login
                // does not succeed.
                ConnectionInfo conInfo = UserLogin(url.AbsoluteUri, @"demo-operator", "<password>",
                    proxyType, true, startup.EnableRpcLogging,
                    startup.EnableSaveLogToStorage, startup.EnableRpcEncrypt, serverList, notifications, startup.CallbackPort,
                    startup.CallbackIP, true);

                // The reply is read from the shared entry rather than from conInfo, which is the
                // same object only when login succeeded.
                if (conInfo.Proxy == null) return loginReply;

                loginReply = ConnInfo[url].LoggingOuput;
                // startup.Connected records the time of a login that returned a serial number;
                // InvokDynamicRemoteCall uses it to ignore keep-alive failures in the first ten
                // seconds.
                if (!string.IsNullOrEmpty(loginReply.serialNo))
                    startup.Connected = DateTime.Now;

                ConnInfo[url].Startup = startup;

                if (!startup.InstOffline)
                {
                    // Create an Offline connection but does not start a timer to keep the connection alive
                    string offlineUrlString = InstStartupInfo.GetOfflineUrlString(connInfoDic[url].Endpoint.RemoteIp,
                        connInfoDic[url].Endpoint.RemotePort);
                    // The offline entry's proxy has logging and encryption off, and because its
                    // URL is the offline one its constructor marks it offline, so it answers from
                    // the cache.
                    connInfoDic[new Uri(offlineUrlString)] = new ConnectionInfo(true)
                    {
                        Proxy = new TAXmlRpcProxyBase(new Uri(offlineUrlString), false,false,false)
                    };
                }
                if (!startup.InstOffline)
                {
                    // The timer first fires after one second and then every second, driving
                    // OnTimerRegRefresh.
                    ConnInfo[url].TimerKeepAlive = new System.Threading.Timer(ConnInfo[url].Proxy.timerDelegate, null, 1000, 1000);
                    // Pushes the client's current timeout to the server, which also stores the
                    // server's clamped reply in timeoutSeconds.
                    ConnInfo[startup.GetUrl()].Proxy.system_setTimeout(ConnInfo[startup.GetUrl()].Proxy.TimeoutSeconds);
                }
            }
            catch (Exception e)
            {
                // Errors are reported here only when no setup error is already recorded in
                // LastReconnectError.
                if (string.IsNullOrEmpty(LastReconnectError)) BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x11A2, e.Message, e, false);
                return null;
            }
            return loginReply;
        }
        /// <summary>
        /// Connects to the instrument given by startup, checks the serial number it reports and
        /// prepares offline caching; it returns the login reply, an empty reply when no endpoint or
        /// proxy is found, or null when the serial step is abandoned, and throws on serial mismatch
        /// or connection limit.
        /// </summary>
        public static TALoginReplyStruct ConnectToInstrument(InstStartupInfo startup,
            Type proxyType, string[] serverList, string[] notifications, bool uiThread, bool ignoreSerialMismatch = false, bool abortOnEmptySerial = false)
        {
            CheckArgument.EnsureNotNull();
            Uri url = startup.GetUrl();

            TALoginReplyStruct loginReply = new TALoginReplyStruct(0);
            // One cache file per instrument type under the shared InstrumentInfoCache folder.
            rpcCatcheFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\" + startup.InstType + @"_RpcOfflineObjectCache.xml";
            // Online without a saved cache, every call is recorded into a fresh cache; offline,
            // the saved cache is loaded and LoadRpcObjectsCache throws if the file is absent.
            if (!File.Exists(rpcCatcheFileName) && !startup.InstOffline)
            {
                RecordXmlRpcMethodCalls = true;
                DicRpcObjectsCache.Clear();
            }
            else if (startup.InstOffline)
                LoadRpcObjectsCache(startup);

            // An already connected URL returns its stored reply without logging in again.
            if (IsConnected(url))
            {
                if (ConnInfo[url].Proxy != null && (ConnInfo[url].SessionId.Length > 0))
                {
                    return ConnInfo[url].LoggingOuput;
                }
            }
            try
            {
                if (!startup.InstOffline)
                {
                    try
                    {
                        // Any previous entry for the URL is replaced without disposing its timer;
                        // ReconnectToInstrument is the path that disposes it.
                        connInfoDic[url] = new ConnectionInfo(true);
                        using (var endpointTestStru = BrivoTo.GetEndpointIPsByUrl(url))
                        {
                            if (endpointTestStru.LocalIp == null)
                                return loginReply;
                            startup.CallbackPort = (startup.EnableCallback && endpointTestStru.LocalPort > 0) ? endpointTestStru.LocalPort : 0;
                            startup.CallbackIP = ((startup.CallbackPort) > 0 ? endpointTestStru.LocalIp : "");
                            connInfoDic[url].Endpoint = endpointTestStru;
                        }

                        if (startup.CallbackPort == 0 && startup.EnableCallback) throw new Exception(Properties.Resources.TAXmlRpcProxyBase_ReconnectToInstrument_Callback_port_number_has_not_been_specified);
                        ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort); // Set IP and Port to default as Browser Launcher
                        if (ListeningObj != null) startup.CallbackPort = ListeningObj.PortNo;
                    }
                    catch (Exception e)
                    {
                        // Unlike ReconnectToInstrument, setup failures are always reported and
                        // rethrown, where the outer catch turns them into an exception with the
                        // serial-number message.
                        BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x11A3, e.Message, e, false);
                        throw;
                    }
                }
                // uiThread decides whether a login form may be shown; with false and empty
                // credentials no login is tried.
                var conInfo = UserLogin(url.AbsoluteUri, @"demo-operator", "<password>",
                    proxyType, true, startup.EnableRpcLogging,
                    startup.EnableSaveLogToStorage, startup.EnableRpcEncrypt, serverList, notifications, startup.CallbackPort,
                    startup.CallbackIP, uiThread);

                if (conInfo.Proxy == null) return loginReply;

                loginReply = ConnInfo[url].LoggingOuput;

                // The non-short-circuit & still evaluates both sides; the result is the same as
                // with &&.
                if (string.IsNullOrWhiteSpace(loginReply.serialNo) & abortOnEmptySerial)
                {
                    return null;
                }

                // A blank serial lets the user enter one and writes it to the instrument's
                // transducer serial setting.
                if (string.IsNullOrWhiteSpace(loginReply.serialNo))
                {
                    SetSerialNumber dlg = new SetSerialNumber("InstrumentSerial");
                    using (var dir = DialogWrapper.CreateFromForm(dlg))
                    {
                        // The second lambda supplies the result used when no dialog can be shown:
                        // OK with the serial already held by the form.
                        var (result, serialNo) = dir.ShowDialog((res, d) => d.SerialNumber, () => (DialogResult.OK, dlg.SerialNumber));
                        if (result == DialogResult.OK)
                        {
                            // The set call ignores bad method names and does not rethrow them, so
                            // a failed write gives null here.
                            var strRetObj = CallRemoteMethod("Instrument.Hub.USBSetting.TransducerSerialNumber", typeof(TAStringSet), startup, true, false, new object[] { TACommandType.TASET_VALUE, new TAStringSet(serialNo) }) as TAStringSet;
                            if (strRetObj == null || String.IsNullOrEmpty(strRetObj.value.Trim()))
                            {
                                TAMessageBox.Show(Resources.FailedToReplaceBalnkSerialNumber, "CalroVex TRIOS", MessageBoxIcon.Information, "");
                                return null;
                            }

                            // After a successful write the connection is abandoned by throwing the
                            // serial-number exception, which the catch below rethrows unchanged.
                            throw new TAXmlRpcException(INCORRECTINSTSERIALNUMBER);
                        }
                        TAMessageBox.Show(Resources.CancelSetSerialNumber, "CalroVex TRIOS", MessageBoxIcon.Information, "");
                        return null;                        
                    }

                }

                // Serial comparison only happens online and when startup names an expected serial;
                // ignoreSerialMismatch lets the caller accept a different instrument.
                if (!string.IsNullOrEmpty(loginReply.serialNo) && !startup.InstOffline && !string.IsNullOrEmpty(startup.InstSerial))
                {
                    if (startup.InstSerial != loginReply.serialNo && !ignoreSerialMismatch)
                    {
                        // The mismatched session is logged out and its entry removed before
                        // throwing.
                        LogoutFromInstrument(startup.GetUrl());
                        throw new TAXmlRpcException(INCORRECTINSTSERIALNUMBER);
                    }
                    startup.Connected = DateTime.Now;
                }

                // The instrument name comes from the instrument itself, not from startup.
                startup.InstName = GetInstrumentNameFromInst(startup);

                ConnInfo[url].Startup = startup;

                if (!startup.InstOffline)
                {
                    // Create an Offline connection but does not start a timer to keep the connection alive
                    string offlineUrlString = InstStartupInfo.GetOfflineUrlString(connInfoDic[url].Endpoint.RemoteIp,
                        connInfoDic[url].Endpoint.RemotePort);
                    connInfoDic[new Uri(offlineUrlString)] = new ConnectionInfo(true)
                    {
                        Proxy = new TAXmlRpcProxyBase(new Uri(offlineUrlString), false, false, false)
                    };
                }
                if (!startup.InstOffline)
                {
                    var proxy = ConnInfo[url].Proxy;
                    if (proxy != null)
                    {
                        ConnInfo[url].TimerKeepAlive =
                            new System.Threading.Timer(proxy.timerDelegate, null, 1000, 1000);
                        ConnInfo[startup.GetUrl()].Proxy.system_setTimeout(ConnInfo[startup.GetUrl()].Proxy.TimeoutSeconds);
                    }
                }
            }
            catch (Exception e)
            {
                // The serial-number exception passes through unchanged; this check matches on
                // message text only.
                if (e.Message == INCORRECTINSTSERIALNUMBER)
                    throw;
                // A connection-limit fault carries the other client's IPv4 address after the
                // marker's colon, up to the next carriage return; the marker must not be at the
                // very start of the message.
                int idx = e.Message.IndexOf("Log.Common.System.ExceededConnectionLimitToInstrument:", StringComparison.Ordinal);
                if (idx > 0)
                {
                    string serverIp = e.Message.Substring(idx);
                    string[] ips = serverIp.Split(':');
                    // ips[0] is the marker text, and ips[1] is the address because an IPv4 address
                    // has no colon.
                    string ip = ips[1];
                    ip = ip.Split('\r')[0];

                    IPAddress ipAddress = string.IsNullOrEmpty(ip) ? null : IPAddress.Parse(ip);
                    if (ipAddress != null)
                    {
                        // A PTR lookup turns the address into a host name for the message; with no
                        // name the address text is shown.
                        var name = ReverseIPLookup(ipAddress);
                        string errText =
                            String.Format(Resources.ExceedConnectionLimit1Format, name != null && !string.IsNullOrEmpty(name) ? name : ip);
                        TAMessageBox.Show(errText, Resources.LoginFailedTitle, MessageBoxIcon.Warning, "");
                    }
                    else
                    {
                        string errText =
                        String.Format(Resources.ExceedConnectionLimit1Format, "0.0.0.0");
                        TAMessageBox.Show(errText, Resources.LoginFailedTitle, MessageBoxIcon.Warning, "");
                    }
                    // Both connection-limit branches end by throwing QUITINGAPP.
                    throw new Exception(QUITINGAPP);
                }
                // Any other failure is rethrown with the serial-number message and the original as
                // inner exception.
                throw new Exception(INCORRECTINSTSERIALNUMBER, e);
            }
            return loginReply;
        }

        /// <summary>
        /// Binds the Unicode DnsQuery_W function of Dnsapi.dll; the result list it returns must be
        /// freed with DnsRecordListFree.
        /// </summary>
        [DllImport("Dnsapi.dll", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int DnsQuery(string lpstrName, short wType, int options, IntPtr pExtra, ref IntPtr ppQueryResultsSet, IntPtr pReserved);

        /// <summary>
        /// Mirrors the leading fields of the native DNS record header so that pNameHost lines up
        /// with the start of the record data, which holds the host name pointer of a PTR record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DnsRecordPtr
        {
            public IntPtr pNext;
            public string pName;
            public short wType;
            public short wDataLength;
            public int flags;
            public int dwTtl;
            public int dwReserved;
            public IntPtr pNameHost;
        }

        /// <summary>
        /// Frees a record list returned by DnsQuery; DnsGetPtrRecord always calls it when a list
        /// was returned.
        /// </summary>
        [DllImport("Dnsapi.dll", SetLastError = true)]
        private static extern void DnsRecordListFree(IntPtr pRecordList, int freeType);

        /// <summary>
        /// Reverses the four address bytes for the in-addr.arpa query, so an address a.b.c.d is
        /// looked up as "d.c.b.a.in-addr.arpa"; IPv6 addresses are rejected.
        /// </summary>
        public static string ReverseIPLookup(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException("IP address is not IPv4.", nameof(ipAddress));

            string reversedIP = string.Join(".", Enumerable.Reverse(ipAddress.GetAddressBytes()).Select(b => b.ToString())) + ".in-addr.arpa";
            return DnsGetPtrRecord(reversedIP);
        }

        /// <summary>
        /// Returns the first PTR host name in the result list, null when there is no record, and
        /// throws Win32Exception for other DNS errors.
        /// </summary>
        private static string DnsGetPtrRecord(string domain)
        {
            IntPtr queryResultSet = IntPtr.Zero;

            try
            {
                // Record type 12 asks for PTR records; options 0 uses the standard query
                // behaviour.
                int status = DnsQuery(domain, 12, 0, IntPtr.Zero, ref queryResultSet, IntPtr.Zero);
                if (status == 9003) // DNS_ERROR_RECORD_NOT_FOUND
                    return null;

                if (status != 0)
                    throw new Win32Exception(status);

                DnsRecordPtr dnsRecordPtr;
                IntPtr pDnsRecord = queryResultSet;
                // The list is walked through pNext until a PTR record is found; other record types
                // such as CNAME entries are skipped.
                while (pDnsRecord != IntPtr.Zero)
                {
                    dnsRecordPtr = (DnsRecordPtr)Marshal.PtrToStructure(pDnsRecord, typeof(DnsRecordPtr));
                    if (dnsRecordPtr.wType == 12) // DNS_TYPE_PTR
                        return Marshal.PtrToStringUni(dnsRecordPtr.pNameHost);
                    pDnsRecord = dnsRecordPtr.pNext;
                }

                return null;
            }
            finally
            {
                if (queryResultSet != IntPtr.Zero)
                    DnsRecordListFree(queryResultSet, 1); // DnsFreeRecordList
            }
        }

        /// <summary>
        /// The Preferences path is tried first and the Configuration path only when that gives no
        /// TAStringSet; with neither, the name is empty.
        /// </summary>
        private static string GetInstrumentNameFromInst(InstStartupInfo startup)
        {
            var strRetObj = CallRemoteMethod(@"Instrument.Preferences.InstrumentName", typeof(TAStringSet), startup, true, false, new object[] { TACommandType.TAGET_VALUE, null }) as TAStringSet ??
                CallRemoteMethod(@"Instrument.Configuration.InstrumentName", typeof(TAStringSet), startup, true, false, new object[] { TACommandType.TAGET_VALUE, null }) as TAStringSet;
            if (strRetObj != null) return strRetObj.value;
            return "";
        }

        /// <summary>
        /// Logs out if possible and then always disposes and removes the URL's entry; a missing
        /// entry makes the indexer throw KeyNotFoundException, which the catch only traces.
        /// </summary>
        public static void LogoutFromInstrument(Uri URL)
        {
            if (URL == null) return;
            try
            {
                if (ConnInfo[URL].Proxy != null)
                {
                    ConnInfo[URL].Proxy.system_logout(ConnInfo[URL].SessionId);
                    ConnInfo[URL].SessionId = "";
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
            finally
            {
                if (connInfoDic.ContainsKey(URL))
                {
                    ConnInfo[URL].Dispose();
                    ConnInfo.Remove(URL);
                }
            }
        }

        /// <summary>
        /// Shorthand with encryption on, RPC logging off, no callback and UI allowed.
        /// </summary>
        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType,
            bool beMaster)
        {
            return UserLogin(serverName, userID, password, proxyType, beMaster, false,
                false, true, null, null, 0, string.Empty, true);
        }

        /// <summary>
        /// Same as the full overload with no callback port or IP and UI allowed.
        /// </summary>
        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType,
            bool beMaster,
            bool logRpcContent, bool logContentToFile, bool encryptRpcContent, string[] serverList, string[] notifications)
        {
            return UserLogin(serverName, userID, password, proxyType,
                beMaster, logRpcContent, logContentToFile, encryptRpcContent, serverList, notifications, 0,
                string.Empty, true);
        }

        /// <summary>
        /// Returns the shared ConnectionInfo for the URL on success; on failure it returns a fresh
        /// ConnectionInfo(false), with SessionTimeout -1 when the outcome was Cancel.
        /// </summary>
        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType,

            bool beMaster,
            bool logRpcContent, bool logContentToFile, bool encryptRpcContent, string[] serverList,
            string[] notifications, int callbackPort, string callbackIP, bool uiThread)
        {
            Uri url = null;
            DialogResult result = DialogResult.Cancel;

            // With UI allowed, a silent login is tried first when all three credentials are
            // non-empty; the dialog is shown only when that leaves Cancel or None.
            if (uiThread)
            {
                var Form = new UserLoginForm(serverName, userID, password, proxyType, beMaster,
                    logRpcContent, logContentToFile, encryptRpcContent, serverList, notifications)
                {
                    CallbackPort = callbackPort,
                    CallbackIP = callbackIP,
                };

                if (serverName.Length > 0 && userID.Length > 0 && password.Length > 0)
                {
                    url = new Uri(serverName);
                    Form.OnLogin(Form, EventArgs.Empty);
                    result = Form.DialogResult;
                }
                if (result == DialogResult.Cancel || result == DialogResult.None)
                {
                    using (var dlg = DialogWrapper.CreateFromForm(Form))
                    {
                        // The lambda gives the dialog result to use when a modal dialog cannot be
                        // shown.
                        result = dlg.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_TAXmlRpcLib_ModalDialogDefaultResultProvider>().XmlRpc_TAXmlRpcProxyBase_GetDialogResult());
                    }
                    if (result == DialogResult.OK)
                        url = new Uri(Form.CmbURL.Text);
                }
            }
            else // should not bring UI
            {
                // Without UI, nothing is attempted unless all credentials are given, so result
                // stays Cancel and the caller gets SessionTimeout -1.
                if (serverName.Length > 0 && userID.Length > 0 && password.Length > 0)
                {
                    url = new Uri(serverName);
                    result = UserLoginForm.Login(serverName, userID, password, proxyType, beMaster,
                        logRpcContent, logContentToFile, encryptRpcContent, notifications,
                        callbackPort, callbackIP);
                }
            }

            // Success also needs an entry for the URL in the shared dictionary; an OK result
            // without one is still treated as a failure.
            if (result == DialogResult.OK && url != null && ConnInfo.ContainsKey(url))
            {
                if (ServerConnected != null) ServerConnected(ConnInfo[url].LoggingOuput, EventArgs.Empty);
                return ConnInfo[url];
            }
            else
            {
                var res = new ConnectionInfo(false);
                if (result == DialogResult.Cancel) res.SessionTimeout = -1;
                return res;
            }
        }

        /// <summary>
        /// Returns the URL's proxy, creating it through proxyType's (Uri, bool, bool, bool)
        /// constructor when there is none or its URL differs, and otherwise only updating its
        /// logging and encryption flags.
        /// </summary>
        public static TAXmlRpcProxyBase GetProxy(Uri serverUrl, Type proxyType, bool xmlLogContent,
            bool storeToFile, bool encrypting)
        {
            // Uri.Equals compares the URLs, so an existing proxy is reused only when its own URL
            // matches the key it is stored under.
            if (!(connInfoDic.ContainsKey(serverUrl) && connInfoDic[serverUrl].Proxy != null)
                || !connInfoDic[serverUrl].Proxy.ServerUrl.Equals(serverUrl))
            {
                if (connInfoDic.ContainsKey(serverUrl) && connInfoDic[serverUrl].Proxy != null &&
                    !connInfoDic[serverUrl].Proxy.ServerUrl.Equals(serverUrl))
                    OnUriChanged();
                if (!connInfoDic.ContainsKey(serverUrl))
                {
                    connInfoDic[serverUrl] = new ConnectionInfo(true);
                }

                connInfoDic[serverUrl].Proxy = (TAXmlRpcProxyBase)Activator.CreateInstance(proxyType, new object[]
                    { serverUrl, xmlLogContent, storeToFile, encrypting });
                if (connInfoDic[serverUrl].Proxy != null && FireProxyUpdated != null)
                    FireProxyUpdated(connInfoDic[serverUrl].Proxy, EventArgs.Empty);
                return connInfoDic[serverUrl].Proxy;
            }
            else
            {
                // FireProxyUpdated is raised only when at least one flag actually changes.
                if ((connInfoDic[serverUrl].Proxy == null ||
                     connInfoDic[serverUrl].Proxy.XmlEncrypting != encrypting) ||
                     (connInfoDic[serverUrl].Proxy.LogContent != xmlLogContent) ||
                     (connInfoDic[serverUrl].Proxy.SaveLogToFile != storeToFile))
                {
                    connInfoDic[serverUrl].Proxy.XmlEncrypting = encrypting;
                    connInfoDic[serverUrl].Proxy.LogContent = xmlLogContent;
                    connInfoDic[serverUrl].Proxy.SaveLogToFile = storeToFile;
                    if (FireProxyUpdated != null) FireProxyUpdated(connInfoDic[serverUrl].Proxy, EventArgs.Empty);
                }
                return connInfoDic[serverUrl].Proxy;
            }
        }

        /// <summary>
        /// Clears the captured request and response text so a log of this call never shows content
        /// from the previous one.
        /// </summary>
        public void InitialContentStrings()
        {
            requestEncryptedXmlContent = "";
            requestHttpHeader = "";
            requestXmlContent = "";
            responseEncryptedXmlContent = "";
            responseHttpHeader = "";
            responseXmlContent = "";
        }

        /// <summary>
        /// Calls a remote method that takes no parameters and returns nothing; any result is
        /// dropped.
        /// </summary>
        public static void CallRemoteMethod([Localizable(false)] string methodName, InstStartupInfo startup)
        {
            CallRemoteMethod(methodName, typeof(void), startup, new object[0]);
        }

        /// <summary>
        /// Sends a reflected proxy method call under a lock on this instance, so calls through one
        /// proxy are sent one at a time.
        /// </summary>
        public object CallRemoteMethod(MethodInfo mi, params object[] parameters)
        {
            object retObj;
            try
            {
                lock (this)
                {
                    retObj = InvokStaticRemoteCall(mi, parameters);
                }
            }
            catch (WebException e)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x11A7, e.Message, e, false);
                InstOffline = true;
                throw;
            }
            catch (Exception e)
            {
                InstOffline = true;
                // Errors other than WebException are reported only when no reconnect error is
                // already on record.
                if (string.IsNullOrEmpty(LastReconnectError))
                    BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x11A7, e.Message, e, false);
                throw;
            }

            return retObj;
        }

        /// <summary>
        /// Forwards to the URL's proxy with bad method names neither ignored nor rethrown; online
        /// with no connections at all, or with no proxy for the URL, it returns null.
        /// </summary>
        public static object CallRemoteMethod([Localizable(false)] string methodName, Type returnType, InstStartupInfo startup, params object[] param)
        {
            object returnObj = null;
            if (!startup.InstOffline && connInfoDic.Count == 0)
                return null;
            ConnectionInfo conInfo = GetConnectionInfo(startup.GetUrl());
            if (conInfo != null && conInfo.Proxy != null)
                returnObj = conInfo.Proxy.InvokDynamicRemoteCall(methodName, returnType, startup, false, false, param);

            return returnObj;
        }
        /// <summary>
        /// Same lookup as above, but the caller chooses whether unknown-method and type errors are
        /// reported and whether they are rethrown.
        /// </summary>
        public static object CallRemoteMethod([Localizable(false)] string methodName, Type returnType, InstStartupInfo startup, bool ignoreBadMethodName, bool throwBadMethodNameException, object[] param)
        {
            object returnObj = null;
            if (!startup.InstOffline && connInfoDic.Count == 0)
                return null;
            ConnectionInfo conInfo = GetConnectionInfo(startup.GetUrl());
            if (conInfo != null && conInfo.Proxy != null)
                returnObj = conInfo.Proxy.InvokDynamicRemoteCall(methodName, returnType, startup,
                    ignoreBadMethodName, throwBadMethodNameException,
                    param);

            return returnObj;
        }

        /// <summary>
        /// Builds the dump text for one call: the request line and headers with the body, then the
        /// response status line and main headers with its body.
        /// </summary>
        private string CreateLogString(HttpWebRequest webReq, HttpWebResponse webResp)
        {
            // Need to parse the Address of the req ...
            string addrStr = webReq.Address.ToString();
            // ind + 4 points at the '/' after ".com", so the path keeps its leading slash.
            int ind = addrStr.IndexOf(@".com/", StringComparison.CurrentCulture);
            if (ind > 0)
                addrStr = addrStr.Substring(ind + 4);
            ind = addrStr.LastIndexOf(@":", StringComparison.CurrentCulture);
            if (ind > 0)
            {
                ind = addrStr.IndexOf(@"/", ind, StringComparison.CurrentCulture);
                if (ind > 0)
                    addrStr = addrStr.Substring(ind);
            }
            // Need to parse the Base version of requestr
            string baseVerStr = webReq.ProtocolVersion.ToString();

            // The first line has the form "POST /path HTTP/1.1" followed by the request headers.
            requestHttpHeader =
                String.Format(CultureInfo.CurrentCulture, @"{0} {1} HTTP/{2}{4}{3}",
                    webReq.Method, addrStr, baseVerStr, webReq.Headers, "\r\n");

            responseHttpHeader = String.Format(CultureInfo.CurrentCulture, @"HTTP/{0} {1} {2}{6}Content-Type: {3}{6}Server: {4}{6}Content-Length: {5}",
                       webResp.ProtocolVersion, (int)webResp.StatusCode, webResp.StatusCode,
                       webResp.ContentType, webResp.Server, webResp.ContentLength, "\r\n");

            string requestContent = requestHttpHeader + requestXmlContent + "\r\n";
            string responseContent = responseHttpHeader + "\r\n" + "\r\n" + responseXmlContent + "\r\n";
            string logString = ">>>>>>>>>>>> XML-RPC Request >>>>>>>>>>>>\r\n\r\n"
                + requestContent + "\r\n" +
                "<<<<<<<<<<<< XML-RPC Response <<<<<<<<<<<<\r\n\r\n" + responseContent;

            return logString;
        }

        /// <summary>
        /// Wraps the public InvokDynamicRemoteCall with error handling; it returns null when
        /// startup is null, when online without a connection, or when an error leads to a reconnect
        /// or is an ignored bad method name.
        /// </summary>
        private object InvokDynamicRemoteCall(string remoteMethodName, Type returnType, InstStartupInfo startup, bool ignoreBadMethodName, bool throwBadMethodNameException, params object[] parameters)
        {
            object returnObj = null;
            if (startup == null || (!startup.InstOffline && !IsConnected(startup.GetUrl())))
                return null;

            try
            {
                returnObj = InvokDynamicRemoteCall(remoteMethodName, returnType,
                                                   startup.EnableRpcLogging, startup.EnableRpcEncrypt, parameters);
            }
            catch (TAXmlRpcException e)
            {
                string errStr = String.Format(Resources.TAXmlRpcProxyBase_InvokDynamicRemoteCall_Executing_InvokDynamicRemoteCall_call_with_method_name___0___caused_the_exception___1_, remoteMethodName, e.Message);

                // A lost login or a timeout sets the instance offline and starts the reconnect
                // flow; the call itself returns null.
                if (e.Message.Contains(USERNOTLOGGEDIN) || e.Message.Contains("TIMEOUTERROR"))
                {
                    InstOffline = true;
                    ReconnectToInstrument(startup);

                    if (BrivoTo.EuphylliaMainForm != null) BrivoTo.EuphylliaMainForm.BringToFront();

                }
                else if (e.Message.Contains(@"unknown method name") || e.Message.Contains(@"type error:"))
                {
                    if (!ignoreBadMethodName) BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x1194, errStr, e, false);
                    if (throwBadMethodNameException) throw;
                }
                else
                {
                    // Any other fault sets the instance offline, is reported and is rethrown.
                    InstOffline = true;
                    BrivoTo.NotifyNoDialog(NotificationLevel.Exception, 0x1195, errStr, e, false);
                    throw;
                }
            }
            catch (WebException we)
            {
                InstOffline = true;
                // A keep-alive failure more than ten seconds after the connect time starts a
                // reconnect; earlier ones, and other web errors, are reported and rethrown.
                if (we.Status == WebExceptionStatus.KeepAliveFailure
                    && (DateTime.Now - startup.Connected).TotalSeconds > 10 /* seconds only*/)
                {
                    ReconnectToInstrument(startup);

                    if (BrivoTo.EuphylliaMainApp != null) BrivoTo.EuphylliaMainForm.BringToFront();
                }
                else
                {
                    BrivoTo.NotifyNoDialog(NotificationLevel.Exception, 0x1195,
                        we.ToString(), null, false);
                    throw;
                }
            }
            return returnObj;
        }

        /// <summary>
        /// Stops the callback listener, tells the main form that reconnection has started, shows
        /// the reconnect dialog and then either resumes or closes the main form; with no main form
        /// it throws QUITINGAPP.
        /// </summary>
        public static void ReconnectToInstrument(InstStartupInfo startup)
        {
            ImplementCallback(false, "", 0);

            Trace.WriteLine(@"Calling ReconnectToInstrument() function");
            string errTitle =
                String.Format(Resources.ConnectionLostErrorTitle, startup.InstDotIP + @":" + startup.InstPortNo.ToString(CultureInfo.InvariantCulture));

            // First close "Runing" form
            if (BrivoTo.EuphylliaMainForm != null)
                PostMessage(BrivoTo.EuphylliaMainForm.Handle, MSG_TRY_RECONNECTED, (UIntPtr)0u, (IntPtr)0);
            else
            {
                throw new Exception(QUITINGAPP);
            }

            // The dialog's default answer is No; No together with a Connected state means the
            // dialog reconnected.
            DialogResult res = TAMessageForm.ShowReconnectDialog(startup, Resources.ConnectionLostError, errTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, DialogResult.No, 10);

            if (res == DialogResult.No && TAMessageForm.ReconnectedState == TAMessageForm.connState.Connected)
            {
                if (BrivoTo.EuphylliaMainForm != null)
                    PostMessage(BrivoTo.EuphylliaMainForm.Handle, MSG_TRY_RECONNECTED, (UIntPtr)1u, (IntPtr)0);

                // Restart callback thread
                ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort);

                if (ListeningObj != null) startup.CallbackPort = ListeningObj.PortNo;
            }

            // OK means the session is given up: the application is flagged to close, a replaced
            // instrument gets its own message, and the main form is closed.
            if (res == DialogResult.OK)
            {
                ConnectErrorCloseApp = true;
                if (TAMessageForm.ReconnectedState == TAMessageForm.connState.ConnecteToWrongInstrument)
                {
                    TAMessageBox.Show(Resources.InstrumentReplaced, Resources.ConnectionLostErrorTitle,
                        MessageBoxIcon.Hand, "");
                }
                if (BrivoTo.EuphylliaMainForm != null)
                {
                    PostMessage(BrivoTo.EuphylliaMainForm.Handle, MSG_TRY_RECONNECTED, (UIntPtr)2u, (IntPtr)0);
                    BrivoTo.EuphylliaMainForm.Close();
                }
            }
        }

        /// <summary>
        /// Sends a call by its dotted remote name under a lock on this instance, or answers it from
        /// the offline cache; system timeout replies also update timeoutSeconds.
        /// </summary>
        public object InvokDynamicRemoteCall(string remoteMethodName, Type returnType,
            bool needLogging, bool needEncryption, params object[] parameters)
        {
            lock (this)
            {
                object retObj = null;
                if (InstOffline)
                {
                    // Real-time values have no offline answer.
                    if (remoteMethodName == @"Instrument.Cmd.RealTimeValues")
                    {
                        return null;
                    }

                    // Offline string requests are answered from the local string table, with an
                    // empty string when the id is unknown.
                    if (remoteMethodName == @"system.getString")
                    {
                        string subString = "";
                        if (parameters != null && parameters[0] != null)
                        {
                            if (parameters[0] is string key && subStringLib.ContainsKey(key))
                                subStringLib.TryGetValue(key, out subString);

                        }
                        return subString;
                    }

                    // ReSharper disable once LocalizableElement
                    string prmJoined = remoteMethodName + @"|" + returnType.FullName + @"|" + parametersToString(parameters);
                    if (dicRpcObjectsCache.ContainsKey(prmJoined))
                    {
                        // For a cached command call whose second argument is non-empty, such as a
                        // set, the value being set is returned rather than the cached reply.
                        if (parameters.Length > 1 && parameters[0] is TACommandType && parameters[1] != null && parameters[1].ToString() != "")
                            return parameters[1];
                        return dicRpcObjectsCache[prmJoined];
                    }
                    else
                    {
                        // For a cache miss, a command call with a simple return type echoes its
                        // second argument, and a call whose first argument is a string returns the
                        // second; anything else gives null.
                        if (parameters.Length == 0) return null;
                        if (parameters.Length > 1 && parameters[0] is TACommandType &&
                            (returnType == typeof(int) || returnType == typeof(double)
                            || returnType == typeof(string) || returnType == typeof(TAListSet<string>) || returnType == typeof(TAStringSet)
                            || returnType == typeof(TADoubleSet) || returnType == typeof(TADoubleArraySet)))
                            return parameters[1];
                        if (parameters.Length > 1 && parameters[0] is string) retObj = parameters[1];
                        return retObj;
                    }
                }

                // Online calls need a session; the exception thrown here goes to the wrapper's
                // handling of TAXmlRpcException.
                if (string.IsNullOrEmpty(ConnInfo[serverUrl].SessionId))
                    throw new TAXmlRpcException(Resources.TAXmlRpcProxyBase_InvokDynamicRemoteCall_Either_the_user_does_not_log_in_or_disconnected_by_the_instrument);

                // Order matters: the content strings are cleared, the request is created, the body
                // is written, and then the response is read.
                InitialContentStrings();
                HttpWebRequest webReq = CreateWebRequest();
                if (webReq.Proxy != null) webReq.Proxy.Credentials = CredentialCache.DefaultCredentials;

                WriteWebReqestXmlContent(remoteMethodName, parameters, ref webReq, needLogging, needEncryption);
                XmlDocument xDoc = GetResponseFromServer(webReq, needEncryption);
                // A reply has arrived, so the keep-alive idle counter starts again.
                timerTic = 0;
                // Callers that ask for XmlDocument get the raw response without conversion or
                // recording.
                if (returnType == typeof(XmlDocument))
                    return xDoc;

                retObj = XmlDynamicResultToObject(xDoc, returnType);
                // Timeout replies update the watchdog timeout, clamped to 100: getTimeout always,
                // setTimeout only when the reply is positive.
                if (remoteMethodName == @"system.getTimeout")
                {
                    int ovrTimerValue = (int)retObj;
                    timeoutSeconds = (ovrTimerValue > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : ovrTimerValue;
                }
                else if (remoteMethodName == @"system.setTimeout")
                {
                    if ((int)retObj > 0)
                    {
                        var ovrTimerValue = (int)retObj;
                        timeoutSeconds = (ovrTimerValue > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : ovrTimerValue;
                    }
                }
                else if (remoteMethodName == @"system.keepAlive")
                {
                    // A positive keep-alive reply is divided by 100 before clamping, so 3000 gives
                    // 30 seconds; the reflected system_keepAlive below divides by 10 instead.
                    if ((int)retObj > 0)
                    {
                        var ovrTimerValue = ((int)retObj) / WebRequestTimeOutDefaultSeconds;
                        timeoutSeconds = (ovrTimerValue > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : ovrTimerValue;
                    };
                }
                // Only live replies are recorded, never answers that came from the cache.
                if (RecordXmlRpcMethodCalls && !InstOffline) RecordXmlRpcCall(remoteMethodName, returnType,
                    parameters, retObj);
                return retObj;
            }
        }
        /// <summary>
        /// Adds a live reply to the offline cache unless the method is excluded; the first reply
        /// stored for a key is kept and later ones are ignored.
        /// </summary>
        private void RecordXmlRpcCall(string remoteMethodName, Type returnType, object[] parameters, object retObj)
        {
            // Names are compared as given; reflected calls are recorded under their underscore
            // names such as "system_keepAlive".
            if (remoteMethodName == @"system.getString" || remoteMethodName == @"system_keepAlive" || remoteMethodName == @"Instrument.Cmd.RealTimeValues") return;
            if (remoteMethodName.IndexOf("Instrument.Sequences", StringComparison.Ordinal) >= 0) return; // Not want to save sequence data.
            string[] subPath = remoteMethodName.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            // A third dotted segment 36 characters long is treated as a GUID folder; it is skipped
            // when its first eight characters parse as a positive hex number, while a GUID
            // starting with "00000000" is still recorded.
            if (subPath.Length > 2 && subPath[2].Length == 36) // A Guid represents the folder of a Experiment Instance
            {
                long.TryParse(subPath[2].Substring(0, 8), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out long n);
                if (n > 0) return; // Not want to capture those generated-based on GUID
            }

            // A null return type is keyed as "void", otherwise the key matches the one used by the
            // offline lookup.
            string prmJoined = remoteMethodName + @"|" + (returnType == null ? "void" : returnType.FullName) + @"|" + parametersToString(parameters);
            if (!dicRpcObjectsCache.ContainsKey(prmJoined))
            {
                dicRpcObjectsCache[prmJoined] = retObj;
                Trace.WriteLine("Captured: " + prmJoined);
            }
        }
        /// <summary>
        /// Writes the whole cache to rpcCatcheFileName as XML, replacing the file; it does nothing
        /// offline, so a cache loaded from disk is never written back.
        /// </summary>
        public static void SaveRpcObjectsCache(InstStartupInfo startup)
        {
            if (startup.InstOffline)
                return;

            XmlSerializer sr = new XmlSerializer(typeof(RpcObjectsDictionary<string, object>));
            TextWriter txtWrt = new StreamWriter(rpcCatcheFileName);
            try
            {
                sr.Serialize(txtWrt, dicRpcObjectsCache);
            }
            finally
            {
                txtWrt.Close();
            }
        }
        /// <summary>
        /// Replaces the in-memory cache with the file's contents; it does nothing online and throws
        /// if the file is missing or unreadable.
        /// </summary>
        public static void LoadRpcObjectsCache(InstStartupInfo startup)
        {
            if (!startup.InstOffline)
                return;

            XmlSerializer sr = new XmlSerializer(typeof(RpcObjectsDictionary<string, object>));
            StreamReader txtRead = new StreamReader(rpcCatcheFileName);
            try
            {
                dicRpcObjectsCache = (RpcObjectsDictionary<string, object>)sr.Deserialize(txtRead);
            }
            finally
            {
                txtRead.Close();
            }
        }

        /// <summary>
        /// Builds the POST request for ServerUrl; it needs a registered entry with login input and
        /// endpoint set, because the AppName and SourceIP headers come from them.
        /// </summary>
        private HttpWebRequest CreateWebRequest()
        {
            ConnectionInfo conInfo = connInfoDic[ServerUrl];
            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(ServerUrl);

            webReq.Method = "POST";
            webReq.ContentType = "text/xml";
            webReq.UserAgent = "CalroVex.XmlRpc";
            webReq.ProtocolVersion = HttpVersion.Version11;

            // With the default of 100 seconds this is 100000 ms, the same as the read/write
            // timeout below.
            webReq.Timeout = 1000 * WebRequestTimeoutSeconds;
            webReq.ReadWriteTimeout = 100000;
            webReq.KeepAlive = true;

            webReq.Credentials = credentials;
            webReq.Headers.Add(@"AppName", conInfo.LoggingInput.appName);
            webReq.Headers.Add(@"SourceIP", conInfo.Endpoint.LocalIp);
            webReq.Proxy = null; // By passing web proxy. It will improve speed fairly.

            return webReq;
        }

        /// <summary>
        /// Reads the reply body as UTF-8, decrypts it when asked, writes the dump if enabled and
        /// parses the XML; a failed request or a non-200 status becomes a TAXmlRpcException with
        /// code -1.
        /// </summary>
        private XmlDocument GetResponseFromServer(HttpWebRequest webReq, bool needEncryption)
        {
            XmlDocument xDoc = new XmlDocument();
            HttpWebResponse webResp;

            try
            {
                webResp = (HttpWebResponse)webReq.GetResponse();
            }
            catch (Exception e)
            {
                (e as WebException)?.Response?.Close();
                throw new TAXmlRpcException(-1, string.Format(CultureInfo.CurrentCulture,
                    CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_GetResponseFromServer_Status_Code__0____1_, System.Net.HttpStatusCode.RequestTimeout, "TIMEOUTERROR"));
            }

            if (webResp.StatusCode != HttpStatusCode.OK)
            {
                webResp.Close();
                throw new TAXmlRpcException(-1, string.Format(CultureInfo.CurrentCulture,
                    CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_GetResponseFromServer_Status_Code__0____1_, webResp.StatusCode, webResp.StatusDescription));
            }
            Stream respStream = webResp.GetResponseStream();

            if (respStream != null)
            {
                StreamReader readStream = new StreamReader(respStream, Encoding.UTF8);

                responseXmlContent = readStream.ReadToEnd();
                respStream.Close();
                readStream.Close();
            }

            // The raw reply is kept in responseEncryptedXmlContent, and the text returned by
            // EncryptString with false as first argument, the reverse of the request side,
            // replaces responseXmlContent.
            if (needEncryption)
            {
                string xmlContent = responseXmlContent;
                responseEncryptedXmlContent = xmlContent;
                BrivoTo.EncryptString(false, ref xmlContent, @"myStringKey", 0x4531874F, 12345);
                responseXmlContent = xmlContent;
            }

            // The dump text is built before the response is closed because CreateLogString reads
            // its status and headers; with LogContent off an empty string is written.
            string logString = "";
            if (LogContent)
                logString = CreateLogString(webReq, webResp);

            webResp.Close();

            if (SaveLogToFile)
            {
                BrivoTo.dumpLogToStorage(sLogPathName, logString, BrivoTo.dumpLog.File);
            }

            // LoadXml throws XmlException if the reply is not well-formed XML.
            xDoc.LoadXml(responseXmlContent);
            return xDoc;
        }

        /// <summary>
        /// Reflected-method counterpart of InvokDynamicRemoteCall: offline it answers from the
        /// cache, online it sends the method named after mi and converts the reply to mi's return
        /// type.
        /// </summary>
        private object InvokStaticRemoteCall(MethodInfo mi, params object[] parameters)
        {
            if (InstOffline)
            {
                // ReSharper disable once LocalizableElement
                string prmJoined = mi.Name + @"|" + mi.ReturnType.FullName + @"|" + parametersToString(parameters);
                if (dicRpcObjectsCache.ContainsKey(prmJoined))
                    return dicRpcObjectsCache[prmJoined];
                else if (parameters.Length == 0)
                    return null;
                else
                {
                    // On a cache miss, a method with a simple return type echoes its first
                    // argument; others return null.
                    if (mi.ReturnParameter != null)
                    {
                        Type paramType = mi.ReturnParameter.ParameterType;
                        if (paramType == typeof(int) || paramType == typeof(double) || paramType == typeof(string) || paramType == typeof(bool))
                            return parameters[0];
                    }
                    return null;
                }
            }
            else if (mi.Name != "system_login")
            {
                if (!IsConnected(serverUrl))
                    return null;
            }

            InitialContentStrings();
            HttpWebRequest webReq = CreateWebRequest();
            if (webReq.Proxy != null) webReq.Proxy.Credentials = CredentialCache.DefaultCredentials;

            // Encryption is decided per method by its TAMethod attribute, and the remote name
            // comes from the method name, so system_keepAlive is sent as system.keepAlive.
            bool needEncryption = this.needEncryptionByMethodAttr(mi);
            WriteWebReqestXmlContent(getRemoteMethodName(mi), parameters, ref webReq, LogContent, needEncryption);

            XmlDocument xDoc = GetResponseFromServer(webReq, needEncryption);

            object retObj = XmlStaticResultToMethodReturnObj(xDoc, mi);
            if (RecordXmlRpcMethodCalls && !InstOffline)
                if (mi.ReturnParameter != null) { RecordXmlRpcCall(mi.Name, mi.ReturnParameter.ParameterType, parameters, retObj); }
            // A reply has arrived, so the keep-alive idle counter is reset.
            timerTic = 0;
            return retObj;
        }

        /// <summary>
        /// Joins the non-null parameters, each followed by '~': ("a", 5) gives "a~5~" and (x, null)
        /// gives "x~"; parameters without their own ToString, such as arrays, give their type name,
        /// so different byte arrays produce the same key.
        /// </summary>
        private string parametersToString(params object[] parameters)
        {
            string prmJoined = "";
            for (int idx = 0; parameters != null && idx < parameters.Length; idx++)
            {
                if (parameters[idx] != null)
                    prmJoined += parameters[idx] + @"~";
            }
            return prmJoined;
        }

        /// <summary>
        /// Converts a methodResponse to the method's return type; a fault always throws with its
        /// code and string, and a void method returns null whatever the reply holds.
        /// </summary>
        private static object XmlStaticResultToMethodReturnObj(XmlDocument xDoc, MethodInfo mi)
        {
            object retObj = null;
            ParameterInfo retPara = mi.ReturnParameter;

            // Notes for return type mismatch and value converting:
            // Because CS compiler will force a return null for void returned function, so void return type value should not be returned no matter which type the actual return value has.
            // Because SOAP can't identify -1 value for ushort return type function, so the return value type will be forced as the expected return value type here,
            // And that will cause some type mismatch of return value to return type. e.g. return value is a int type but template type is ushort(UInt16)
            // So in this function, we have to use TAUtils.MapValueToObj to make sure that return type is consistence.
            //
            if (retPara != null)
            {
                Type type = retPara.ParameterType;
                XmlNode respNode = xDoc.SelectSingleNode(@"methodResponse");
                if (respNode == null)
                    throw new TAXmlRpcException(-1, CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_Generated_XML_RPC_response_missing_the__methodResponse__element);

                XmlNode faultNode = respNode.SelectSingleNode(@"fault");
                if (faultNode != null)
                {
                    int faultCode = 0;
                    string faultString = "";
                    XmlNode structNode = faultNode.SelectSingleNode(@"value");
                    if (structNode != null)
                    {
                        structNode = structNode.SelectSingleNode(@"struct");
                    }
                    if (structNode != null)
                    {
                        // In the fault struct, an i4 member gives the code and a string or bare
                        // text member gives the message; a later member of the same kind
                        // overwrites an earlier one.
                        foreach (XmlNode member in structNode.ChildNodes)
                        {
                            XmlNode valueNode = member.SelectSingleNode(@"value");
                            if ((valueNode != null) && valueNode.FirstChild.Name == @"i4")
                                faultCode = int.Parse(valueNode.FirstChild.InnerText, CultureInfo.CurrentCulture);
                            else if ((valueNode != null) && (valueNode.FirstChild.Name == @"#text" || valueNode.FirstChild.Name == @"string"))
                                faultString = valueNode.FirstChild.InnerText;
                        }
                    }

                    string faultMsg = (faultString.Length > 0) ? string.Format(CultureInfo.CurrentCulture,
                        CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_fault_response__0_____1_, faultCode, faultString) : CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_fault_response_without_description;

                    throw new TAXmlRpcException(-1, faultMsg);
                }

                XmlNode retobjNode = respNode.SelectSingleNode(@"params");
                // A non-void method whose reply has no params element is an error.
                if (retobjNode == null && type != typeof(void))
                    throw new TAXmlRpcException(-1, CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_Generated_XML_RPC_response_missing_the__params__element);
                if ((retobjNode == null && type == typeof(void)) || type == typeof(void))
                {
                    return null;
                }
                // Every param is converted in turn and the last one is returned.
                for (int idx = 0; retobjNode != null && idx < retobjNode.ChildNodes.Count; idx++)
                {
                    XmlNode valueNode = retobjNode.ChildNodes[idx].SelectSingleNode(@"value");
                    if (valueNode == null)
                        throw new TAXmlRpcException(-1, string.Format(CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_response_missing_the_parameter__0__s__value__element, retobjNode.Name));

                    retObj = BrivoTo.MapValueToObj(valueNode.FirstChild, retPara.ParameterType, retPara);
                }
            }
            return retObj;
        }

        /// <summary>
        /// Converts a methodResponse to returnType for calls made by name; unlike the reflected
        /// version, a reply without params returns null instead of throwing.
        /// </summary>
        private static object XmlDynamicResultToObject(XmlDocument xDoc, Type returnType)
        {
            object retObj = null;
            XmlNode respNode = xDoc.SelectSingleNode(@"methodResponse");
            if (respNode == null)
                throw new TAXmlRpcException(-1, CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_Generated_XML_RPC_response_missing_the__methodResponse__element);

            XmlNode faultNode = respNode.SelectSingleNode(@"fault");
            if (faultNode != null)
            {
                int faultCode = 0;
                string faultString = "";
                XmlNode structNode = faultNode.SelectSingleNode(@"value");
                if (structNode != null)
                {
                    structNode = structNode.SelectSingleNode(@"struct");
                }
                if (structNode != null)
                {
                    // Fault members whose value element has no children are skipped.
                    foreach (var valueNode in from XmlNode member in structNode.ChildNodes
                                              let valueNode = member.SelectSingleNode(@"value")
                                              where valueNode.HasChildNodes
                                              select valueNode)
                    {
                        if (valueNode.FirstChild.Name == @"i4")
                            faultCode = int.Parse(valueNode.FirstChild.InnerText, CultureInfo.CurrentCulture);
                        else if (valueNode.FirstChild.Name == @"#text" || valueNode.FirstChild.Name == @"string")
                            faultString = valueNode.FirstChild.InnerText;
                    }
                }

                string faultMsg = (faultString.Length > 0) ? string.Format(CultureInfo.CurrentCulture,
                    CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_fault_response__0_____1_, faultCode, faultString) : CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_fault_response_without_description;

                throw new TAXmlRpcException(-1, faultMsg);
            }

            XmlNode retobjNode = respNode.SelectSingleNode(@"params");
            if (retobjNode == null)
                return null;
            // As in the reflected version, the last param's value is the result.
            for (int idx = 0; retobjNode != null && idx < retobjNode.ChildNodes.Count; idx++)
            {
                XmlNode valueNode = retobjNode.ChildNodes[idx].SelectSingleNode(@"value");
                if (valueNode == null)
                    throw new TAXmlRpcException(-1, string.Format(CalroVex.XmlRpc.Properties.Resources.TAXmlRpcProxyBase_XmlStaticResultToMethodReturnObj_XML_RPC_response_missing_the_parameter__0__s__value__element, retobjNode.Name));

                retObj = BrivoTo.MapValueToObj(valueNode.FirstChild, returnType);
            }
            return retObj;
        }

        /// <summary>
        /// Maps a C# proxy method name to its dotted remote name: system_methodList becomes
        /// system.methodList.
        /// </summary>
        private static string getRemoteMethodName(MethodInfo mi)
        {
            return mi.Name.Replace('_', '.');
        }

        /// <summary>
        /// With a TAMethod attribute, encryption needs both the attribute's flag and XmlEncrypting;
        /// a method without the attribute is always encrypted.
        /// </summary>
        private bool needEncryptionByMethodAttr(MethodInfo mi)
        {
            TAMethodAttribute attr = (TAMethodAttribute)Attribute.GetCustomAttribute(mi, typeof(TAMethodAttribute));
            if (attr != null)
            {
                return attr.MethodEncryption && XmlEncrypting;
            }
            return true;
        }

        /// <summary>
        /// Writes the methodCall XML for the request; any failure is reported and turned into a
        /// USERNOTLOGGEDIN exception, which makes the caller reconnect.
        /// </summary>
        public void WriteWebReqestXmlContent(string remoteMethodName, object[] parameters,
            ref HttpWebRequest webReq, bool needLogContent, bool needEncryption)
        {
            requestXmlContent = "";

            Stream memReqStream = null;
            XmlTextWriter memXmlWriter = null;
            XmlTextWriter memXmlEncrptWriter = null;
            Stream webReqStream = null;

            try
            {
                // When the text must be logged or encrypted, the XML is first written into memory
                // so it can be read back; otherwise it is streamed straight into the request.
                if (needLogContent | needEncryption)
                    memReqStream = new MemoryStream(2000);
                else
                    memReqStream = webReq.GetRequestStream();
                // A null encoding makes XmlTextWriter write UTF-8.
                memXmlWriter = new XmlTextWriter(memReqStream, null);

                memXmlWriter.WriteStartDocument();
                // The body is
                // <methodCall><methodName>name</methodName><params>…</params></methodCall>, with
                // one param element written per argument by BrivoTo.ParamToXml; null parameters
                // make the foreach throw, which ends in the catch below.
                memXmlWriter.WriteStartElement(@"methodCall");

                memXmlWriter.WriteElementString(@"methodName", remoteMethodName);
                memXmlWriter.WriteStartElement(@"params");
                foreach (object param in parameters)
                    BrivoTo.ParamToXml(memXmlWriter, param, null);
                memXmlWriter.WriteEndElement();

                memXmlWriter.WriteEndElement();
                memXmlWriter.WriteEndDocument();
                memXmlWriter.Flush();
                memReqStream.Flush();

                if (needLogContent | needEncryption)
                {
                    // The memory stream is rewound so the whole document can be read back as text.
                    memReqStream.Position = 0;
                    StreamReader memStrmRd = new StreamReader(memReqStream);

                    string xmlContent = memStrmRd.ReadToEnd();
                    memStrmRd.Close();
                    // The plain XML is kept for the dump before it may be replaced by the
                    // encrypted text.
                    requestXmlContent = xmlContent;
                  
                    if (needEncryption)
                    {
                        BrivoTo.EncryptString(true, ref xmlContent, @"myStringKey", 0x4531874F, 12345);
                        requestEncryptedXmlContent = xmlContent;
                    }

                    webReq.Proxy = null; // By passing web proxy. It will improve speed fairly.
                    webReqStream = webReq.GetRequestStream();
                    memXmlEncrptWriter = new XmlTextWriter(webReqStream, new UTF8Encoding());
                    // WriteRaw sends the text unchanged, encrypted or not, as UTF-8 into the
                    // request stream.
                    memXmlEncrptWriter.WriteRaw(xmlContent);
                    memXmlEncrptWriter.Flush();
                }
                memReqStream.Close();
            }
            catch (Exception e)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, 0x1196, Resources.TAXmlRpcProxyBase_WriteWebReqestXmlContent_Connection_to_the_instrument_has_been_lost_, e, false);
                throw new TAXmlRpcException(USERNOTLOGGEDIN);
            }
            finally
            {
                if (memXmlWriter != null) memXmlWriter.Close();
                if (memXmlEncrptWriter != null) memXmlEncrptWriter.Close();
                if (webReqStream != null) webReqStream.Close();
                if (memReqStream != null) memReqStream.Close();
            }
        }
        /// <summary>
        /// Wires the keep-alive callback, registers the URL entry with the application's module
        /// name, applies process-wide connection settings and opens the content dump file when
        /// logging to file is enabled.
        /// </summary>
        public void Initialize()
        {
            timerDelegate = OnTimerRegRefresh;
            Assembly myAssembly = Assembly.GetEntryAssembly();
            if (ServerUrl != null && !connInfoDic.ContainsKey(ServerUrl)) connInfoDic.Add(ServerUrl, new ConnectionInfo(true));
            if (ServerUrl != null) connInfoDic[ServerUrl].AppName = myAssembly.ManifestModule.ToString();

            // Increase performance by some settings
            ServicePointManager.MaxServicePointIdleTime = 30 * 60 * 1000;
            ServicePointManager.SetTcpKeepAlive(true, 30 * 60 * 1000, 30000);
            ServicePointManager.Expect100Continue = false;

            // The shared log writer is closed on every construction, so only the most recently
            // constructed proxy with file logging has an open dump.
            if (BrivoTo.StreamWriter != null) BrivoTo.StreamWriter.Close();

            // The dump goes to the current directory, named after the server host and port.
            if (ServerUrl != null)
                sLogPathName = string.Format(CultureInfo.CurrentCulture,
                    @".\TAXmlRpcContentDump_{0}_{1}.txt", ServerUrl.Host, ServerUrl.Port);
            if (logContent && saveLogToFile)
            {
                FileInfo fi1 = new FileInfo(sLogPathName);
                BrivoTo.StreamWriter = fi1.CreateText();
            }

            // Resetting this static here affects every proxy, since CreateWebRequest reads it for
            // all of them.
            WebRequestTimeoutSeconds = WebRequestTimeOutDefaultSeconds;
        }

        /// <summary>
        /// Closes and clears the shared log writer so a new proxy can open its own.
        /// </summary>
        public static void OnUriChanged()
        {
            if (BrivoTo.StreamWriter != null)
            {
                BrivoTo.StreamWriter.Close();
                BrivoTo.StreamWriter = null;
            }
        }

        /// <summary>
        /// Returns the entry for URL, or null when none is registered.
        /// </summary>
        public static ConnectionInfo GetConnectionInfo(Uri URL)
        {
            if (connInfoDic.Count > 0 && connInfoDic.TryGetValue(URL, out var ret))
                return ret;
            return null;
        }

        /// <summary>
        /// Turns a dotted id into display text: ids with a space or fewer than two dots are
        /// returned as they are ("A.B" stays "A.B", "A.B.C" is looked up), unknown ids are returned
        /// unchanged.
        /// </summary>
        public static string GetInstString([Localizable(false)] string id, InstStartupInfo startup)
        {
            string str = "";
            if (string.IsNullOrEmpty(id)) return str;           // null or ""

            if (id.IndexOf(' ') >= 0)                           // with " "
                return id;
            int idx = id.IndexOf('.');
            if (idx < 0)                                        // with "."
                return id;
            idx = id.IndexOf('.', idx + 1);
            if (idx < 0)                                        // with ".."
                return id;

            // An entry in the string table with an empty value counts as missing and falls through
            // to the full library.
            if (subStringLib.TryGetValue(id, out str) && !string.IsNullOrEmpty(str))
                return str;

            // The full library path is set once, only when startup is given, and always uses the
            // en-US file.
            if (startup != null && string.IsNullOrEmpty(fullStringFileName))
            {
                fullStringFileName =
                    string.Format(@"{0}\Strings\Thermal_{1}.str", GetTriosPath(),
                        "en-US");
            }

            // A missing or empty library file leaves the table empty, so it is read again on every
            // call.
            if (fullStringLib == null || fullStringLib.Count == 0)
            {
                fullStringLib = GetFullStringLiberary(fullStringFileName);
            }
            if (!fullStringLib.ContainsKey(id))
            {
                return id;
            }

            // Strings found only in the full library are copied into the string table, and
            // newStringAdded tells SaveStringToStringTableFile to write it back; this happens only
            // after the table has been loaded.
            if (subStringLibLoaded)
            {
                subStringLib[id] = fullStringLib[id];
                newStringAdded = true;
            }

            return fullStringLib[id];
        }

        private static string GetTriosPath()
        {
            return string.Format(@"{0}\CalroVex\TRIOS",
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        static DictionarySr<string, string> fullStringLib;
        /// <summary>
        /// Reads the plain-text library: comment and blank lines are skipped, quotes removed, and
        /// the key is the text before the first space; a line like Key.A.B "Some text" gives key
        /// "Key.A.B" and value "Some text".
        /// </summary>
        private static DictionarySr<string, string> GetFullStringLiberary(string fullStringFileName)
        {
            var ssTbl = new DictionarySr<string, string>();
            if (string.IsNullOrEmpty(fullStringFileName) || !File.Exists(fullStringFileName))
            {
                return ssTbl;
            }

            StreamReader sr = new StreamReader(fullStringFileName);
            while (sr.ReadLine() is { } line)
            {
                if ((line.StartsWith(@"//")) || (line == @""))
                    continue;

                line = line.Replace("\"", "");
                int i = line.IndexOf(" ", StringComparison.Ordinal);
                // Lines with no space, or one only at the start, are skipped; later lines with the
                // same key overwrite earlier ones.
                if (!(i>0)) continue;

                ssTbl[line.Substring(0, i)] = line.Substring(i+1);
            }
            sr.Close();
            return ssTbl;
        }
        /// <summary>
        /// Asks the instrument for its string resource version; offline or with no answer it
        /// returns an empty string.
        /// </summary>
        private static string GetInstStringVersion(InstStartupInfo startup)
        {
            string key = "System.Resource.VersionBuildNo";
            if (startup != null && !startup.InstOffline)
            {
                string version = (string)CallRemoteMethod("system.getString", typeof(string), startup, new object[] { key });
                if (!string.IsNullOrEmpty(version))
                {
                    return version;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Loads the string table once: it moves older table files into the TRIOS Strings folder,
        /// picks the file for the instrument language with an en-US fallback, and refreshes the
        /// stored version.
        /// </summary>
        public static void LoadStringResourceFromSubFile(InstStartupInfo startup)
        {
            if (subStringLibLoaded) return;
            string version = "";
            if (!startup.InstOffline)
                version = GetInstStringVersion(startup);

            string cachedVersion = Settings.Default.ResourceVersion;

            string oldSubStringFileName = string.Format(@"{0}\CalroVex\InstrumentInfoCache\ThermalStringTable.xml",
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

            string newSubStringFileName = string.Format(@"{0}\Strings\ThermalStringTable_en-US.xml", GetTriosPath());

            // Either older name, in the shared cache folder, is moved to the en-US file name only
            // when the new file does not exist yet.
            if (!File.Exists(newSubStringFileName) && File.Exists(oldSubStringFileName))
            {
                File.Move(oldSubStringFileName, newSubStringFileName);
            }
            else
            {
                oldSubStringFileName = oldSubStringFileName.Replace("ThermalStringTable.xml", "ThermalStringTable_en-US.xml");
                if (!File.Exists(newSubStringFileName))
                {
                    if(File.Exists(oldSubStringFileName))
                    {
                        File.Move(oldSubStringFileName, newSubStringFileName);
                    }
                }
            }

            subStringFileName = string.Format(CultureInfo.InvariantCulture, @"{0}\Strings\ThermalStringTable_{1}.xml", GetTriosPath(),
                        startup.InstLanguage);
            // With no file for the language, the en-US file is used; with a null language the name
            // is "ThermalStringTable_.xml", and the replace turns it into
            // "ThermalStringTable_en-US.xml".
            if (!File.Exists(subStringFileName))
                    if (startup.InstLanguage != null)
                    {
                        subStringFileName = subStringFileName.Replace(startup.InstLanguage, "en-US");
                    }
                    else
                    {
                        subStringFileName = subStringFileName.Replace(".xml", "en-US.xml");
                    }

            XmlSerializer sr = new XmlSerializer(typeof(DictionarySr<string, string>));
            if (File.Exists(subStringFileName))
            {
                StreamReader txtRead = new StreamReader(subStringFileName);

                subStringLib = (DictionarySr<string, string>)sr.Deserialize(txtRead);
                txtRead.Close();
                // An ordinal comparison is used, so "10" sorts before "9"; offline the version is
                // empty, so only an empty stored version triggers this branch.
                if ((string.IsNullOrEmpty(cachedVersion)) || (string.Compare(cachedVersion, version,
                        StringComparison.Ordinal) < 0))
                {
                    // The settings are updated only when the table already held a version key,
                    // while the table's own key is always set to the instrument version.
                    if (subStringLib.ContainsKey("System.Resource.VersionBuildNo"))
                    {
                        Settings.Default.ResourceVersion = version;
                        Settings.Default.Save();
                    }
                    subStringLib["System.Resource.VersionBuildNo"] = version;
                }

                // Only a table with more than 385 entries counts as loaded; a smaller one leaves
                // the flag false, so the next call reads the file again and GetInstString adds
                // nothing to it.
                subStringLibLoaded = subStringLib.Count > 385;
            }
        }

        /// <summary>
        /// Returns the string table entry for the id, or null when it is absent.
        /// </summary>
        public static string GetLocalizedSegment(string segmentId)
        {
            return subStringLib.ContainsKey(segmentId) ? subStringLib[segmentId] : null;
        }

        /// <summary>
        /// Writes the string table back only when it was loaded and GetInstString added entries,
        /// then stores the table's version in the user settings.
        /// </summary>
        public static void SaveStringToStringTableFile()
        {
            if (string.IsNullOrEmpty(subStringFileName) || !subStringLibLoaded || !newStringAdded)
                return;

            XmlSerializer sr = new XmlSerializer(typeof(DictionarySr<string, string>));
            TextWriter txtWrt = new StreamWriter(subStringFileName);

            sr.Serialize(txtWrt, subStringLib);
            txtWrt.Close();
            if (subStringLib.TryGetValue("System.Resource.VersionBuildNo", out var version))
            {
                Settings.Default.ResourceVersion = version;
                Settings.Default.Save();
            };

            // Opens the per-user roaming and local configuration only to trace where it is stored.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            Trace.WriteLine(config.FilePath);
        }

        /// <summary>
        /// Raises ServerDisconnected with the connection as sender, only when it has a proxy and
        /// there are subscribers.
        /// </summary>
        public static void FileServerDisconnectedEvent(ConnectionInfo conInfo)
        {
            if (conInfo.Proxy != null && ServerDisconnected != null) ServerDisconnected(conInfo, EventArgs.Empty);
        }

        /// <summary>
        /// These values are used as exception messages and matched by text, as in
        /// ConnectToInstrument's catch and InvokDynamicRemoteCall's USERNOTLOGGEDIN check.
        /// </summary>
        [Localizable(false)]
        public static readonly string QUITINGAPP = @"QUITINGAPP";
        [Localizable(false)]
        public static readonly string USERNOTLOGGEDIN = @"User not logged in";
        [Localizable(false)]
        public static readonly string INCORRECTINSTSERIALNUMBER = @"Incorrect instrument serial number";

        [TAMethod(RemoteName = @"system.methodList"), OperationContract]
        public String[] system_methodList()
        {
            // Each system_ method passes its own MethodInfo, so the remote name and the return
            // type come from the method's name and signature.
            MethodInfo mi = (MethodInfo) MethodInfo.GetCurrentMethod();
            return (String[]) CallRemoteMethod(mi);
        }

        [TAMethod(RemoteName = @"system.methodDefs")]
        [OperationContract]
        public object[] system_methodDefs(String MethodName)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (object[])CallRemoteMethod(mi, MethodName);
        }

        [TAMethod(RemoteName = @"system.methodInfo")]
        [OperationContract]
        public String system_methodInfo(String MethodName)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (String)CallRemoteMethod(mi, MethodName);
        }

        [TAMethod(RemoteName = @"system.login")]
        [OperationContract]
        public TALoginReplyStruct system_login(TALoginStruct logStru)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // This call is allowed before a session exists; see InvokStaticRemoteCall.
            return (TALoginReplyStruct)CallRemoteMethod(mi, logStru);
        }

        [TAMethod(RemoteName = @"system.logout")]
        [OperationContract]
        public bool system_logout(string sessionId)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // The session id stays in the entry until LogoutFromInstrument clears it after this
            // call.
            return (bool)CallRemoteMethod(mi, sessionId);
        }

        [TAMethod(RemoteName = @"system.getDataTypeSource", Description = "Get data definition text from the server.", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public String system_getDataTypeSource()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (String)CallRemoteMethod(mi);
        }

        [TAMethod(RemoteName = @"system.keepAlive", Description = "Kick the XMLRPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public int system_keepAlive()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // A positive reply is divided by 10 and clamped to 100, so 600 gives 60 seconds and
            // 2000 gives 100; the idle timer then sends the next keep-alive at that limit minus
            // five.
            int i = (int)CallRemoteMethod(mi);
            if (i > 0)
            {
                timeoutSeconds = (i / 10 > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : i / 10;
            }
            return i;
        }

        [TAMethod(RemoteName = @"system.setTimeout", Description = "Set a new timeout in Seconds for the XML-RPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public int system_setTimeout(int seconds)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // Called after each connect with the current TimeoutSeconds; a positive reply, clamped
            // to 100, becomes the new timeout.
            int i = (int)CallRemoteMethod(mi, seconds);
            if (i > 0)
            {
                timeoutSeconds = (i > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : i;
            }
            return i;
        }

        [TAMethod(RemoteName = @"system.getTimeout", Description = "Get a current timout setting in Seconds for the XML-RPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public int system_getTimeout()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            int i = (int)CallRemoteMethod(mi);
            // The reply is stored even when it is 0 or negative, only clamped above at 100.
            timeoutSeconds = (i > WebRequestTimeOutDefaultSeconds) ? WebRequestTimeOutDefaultSeconds : i;
            return i;
        }

        [TAMethod(RemoteName = @"system.saveFile", Description = "Save a file to the instrument current directory ", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public bool system_saveFile(string fileName, byte[] data, bool overritten, int offset)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // Arguments are sent in this order: file name, bytes, overwrite flag, offset.
            return (bool)CallRemoteMethod(mi, fileName, data, overritten, offset);
        }

        [TAMethod(RemoteName = @"system.fileXfer", Description = "Transfer file from server to client and use int for offset and buffer size", AllowIntrospection = true, MethodEncryption = true)]
        [OperationContract]
        public byte[] system_fileXfer(string filename, int sOffset, int sBuffsize)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            // Returns the block of sBuffsize bytes starting at sOffset in the named file, as sent
            // by the server.
            return (byte[])CallRemoteMethod(mi, filename, sOffset, sBuffsize);
        }
        /// <summary>
        /// Clears the static events, removing every subscriber for all instances; connections,
        /// timers and files are left open.
        /// </summary>
        public void Dispose()
        {
            FireProxyUpdated = null;
            ServerConnected = null;
            ServerDisconnected = null;
        }
    }
}
