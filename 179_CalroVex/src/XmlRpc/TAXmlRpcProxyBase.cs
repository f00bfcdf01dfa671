using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Notify;
using CalroVex.XmlRpc.Properties;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// DON'T USE THIS CLASS INDIVIDUALLY
    /// THIS IS A BASE CLASS ONLY FOR USED BY TAXmlRpcProxy ONLY
    /// </summary>
    public class TAXmlRpcProxyBase : ITABaseInterface, IDisposable
    {
        /// <summary>
        /// Event when proxy updated
        /// </summary>
        public static event EventHandler<EventArgs> FireProxyUpdated;

        /// <summary>
        /// Event when server connected
        /// </summary>
        public static event EventHandler<EventArgs> ServerConnected;

        /// <summary>
        /// Event when server disconnected
        /// </summary>
        public static event EventHandler<EventArgs> ServerDisconnected;
        /// <summary>
        /// Timeout for the current communication object
        /// </summary>
        private int timeoutSeconds = 100; // number of seconds before dropping TCP/IP connection
        /// <summary>
        /// Timer callback for the current communication object
        /// </summary>
        public System.Threading.TimerCallback timerDelegate;

        /* For listning client.  This part of code are start up the listing thread. */
        public static ListeningThread ListeningObj;
        public static Thread ListeningThread;
        #region private class variables

        // For logging xml-rpc call
        private string sLogPathName = null;

        // For connection timeout check 
        private int timerTic = 0;

        #endregion private class variables

        // For caching strings and offline function call results
        public static string stringFileName;
        public static string rpcCatcheFileName;

        public static string[] stdTemplateNames;
        public static string[] modTemplateNames;
        public static string[] calTemplateNames;

        // XML-RPC element names
        private const string kMethodCall = "methodCall";
        private const string kMethodName = "methodName";
        private const string kMethodResponse = "methodResponse";
        private const string kFaultResponse = "fault";
        private const string kParamsTag = "params";
        private const string kValueTag = "value";
        private const string kInt4 = "i4";

        /// <summary>
        /// Hold the URI of the instrument (server) we are talking to.
        /// </summary>
        private System.Uri serverUrl;
        /// <summary>
        /// Get and set server URI
        /// </summary>
        public System.Uri ServerUrl
        {
            get { return serverUrl; }
            set 
            { 
                serverUrl = value; 
                InstOffline = serverUrl.ToString().IndexOf("offline", StringComparison.Ordinal) > 0;
            }
        }

        /// <summary>
        /// For logging xml content
        /// </summary>
        private bool logContent;
        /// <summary>
        /// For logging
        /// </summary>
        public bool LogContent
        {
            get { return logContent; }
            set { logContent = value; }
        }

        /// <summary>
        /// Set if content to be saved to file
        /// </summary>
        private bool saveLogToFile;
        /// <summary>
        /// Get and set if save log to file
        /// </summary>
        public bool SaveLogToFile
        {
            get { return saveLogToFile; }
            set { saveLogToFile = value; }
        }

        private bool instOffline = false;
        /// <summary>
        /// OfflineMode
        /// </summary>
        public bool InstOffline
        {
            get { return instOffline; }
            set { instOffline = value; }
        }

        /// <summary>
        /// If xml to be encrypted
        /// </summary>
        private bool xmlEncrypting;
        /// <summary>
        /// Allow/Disallow to encrypt the xml serialization in/out of the instrument in client.
        /// </summary>
        public bool XmlEncrypting { get { return xmlEncrypting; } set { xmlEncrypting = value; } }

        /// <summary>
        /// Credential associated with the server URL
        /// </summary>
        private ICredentials credentials;
        /// <summary>
        /// Get and set the credential associated with the server URL
        /// </summary>
        public ICredentials Credentials
        {
            get { return credentials; }
            set { credentials = value; }
        }

        /// <summary>
        /// HTTP header of the outgoing request.
        /// </summary>
        private string requestHttpHeader;
        /// <summary>
        /// Get and set http request header
        /// </summary>
        public string RequestHttpHeader
        {
            get { return requestHttpHeader; }
            set { requestHttpHeader = value; }
        }

        /// <summary>
        /// HTTP header of the incoming response.
        /// </summary>
        private string responseHttpHeader;
        public string ResponseHttpHeader
        {
            get { return responseHttpHeader; }
            set { responseHttpHeader = value; }
        }
        /// <summary>
        /// represents the xml content for TA outgoing content
        /// </summary>
        private string requestXmlContent;
        public string RequestXmlContent
        {
            get { return requestXmlContent; }
            set { requestXmlContent = value; }
        }

        /// <summary>
        /// represents the xml content for TA incoming content
        /// </summary>
        private string responseXmlContent;
        public string ResponseXmlContent
        {
            get { return responseXmlContent; }
            set { responseXmlContent = value; }
        }

        /// <summary>
        /// represents encrypted xml content of the request.
        /// </summary>
        private string requestEncryptedXmlContent;
        public string RequestEncryptedXmlContent
        {
            get { return requestEncryptedXmlContent; }
            set { requestEncryptedXmlContent = value; }
        }

        /// <summary>
        /// represents encrypted xml content of the response.
        /// </summary>
        private string responseEncryptedXmlContent;
        public string ResponseEncryptedXmlContent
        {
            get { return responseEncryptedXmlContent; }
            set { responseEncryptedXmlContent = value; }
        }

        private static DictionarySr<string, string> instStrLib = null;

        /// <summary>
        /// Timeout in seconds, limited to 100 seconds
        /// </summary>
        public int TimeoutSeconds
        {
            get { return timeoutSeconds; }
            set { timeoutSeconds = value > 100 ? 100 : value; }
        }

        /// <summary>
        /// Initializes the servers 
        /// </summary>
        public TAXmlRpcProxyBase()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the server url, if xml log is to be viewed, and if to be saved into a file.
        /// </summary>
        /// <param name="URL">Server URL</param>
        /// <param name="xmlLogContent">True implies that the transmission is to be logged as a string</param>
        /// <param name="storeLog">True implies that the transmission is to be logged to a file named ".\\TAXmlRpcContentDump_<host name>_<port>.txt"</param>
        /// <param name="encrypting">True implies that the xml content is encrypted</param>
        public TAXmlRpcProxyBase(Uri URL, bool xmlLogContent, bool storeLog, bool encrypting)
        {
            ServerUrl = URL;
            LogContent = xmlLogContent;
            SaveLogToFile = storeLog;
            XmlEncrypting = encrypting;
            Initialize();
        }

        /// <summary>
        /// Get instrument interface field dictionary
        /// </summary>
        /// <param name="instTypeKey"></param>
        /// <returns></returns>
        public static Dictionary<string, FieldInfo> GetInterfaceFieldInfoDic(string instTypeKey, bool forDatafileAccessor)
        {
            if (string.IsNullOrEmpty(instTypeKey))
            {
                Debug.Assert(false, "Instrument type key should not be null!");
                return null;
            }
            Dictionary<string, FieldInfo> fieldDic;
            if (!interfaceFieldInfoDicDic.TryGetValue(instTypeKey, out fieldDic))
            {
                fieldDic = new Dictionary<string, FieldInfo>();
                Assembly asm = GetAssembly(instTypeKey, forDatafileAccessor);
                if (asm != null)
                {
                    Type expType = asm.GetType("CalroVex.ThermalGeneral.Experiment");
                    GetFieldNames(expType, fieldDic, "Instrument");
                }
                if (fieldDic.Count > 0)
                {
                    interfaceFieldInfoDicDic.Add(instTypeKey, fieldDic);
                }
            }
            return fieldDic;
        }

        private static Dictionary<string, Assembly> instrumentAssemblyDic;
        public static Assembly GetAssembly(string key, bool forDatafileAccessor)
        {
            if (instrumentAssemblyDic == null)
                instrumentAssemblyDic = new Dictionary<string, Assembly>();
            Assembly asm;
            if (forDatafileAccessor && (instrumentAssemblyDic == null || !instrumentAssemblyDic.TryGetValue(key, out asm)))
                LoadExperimentClassAssembly(key, ref instrumentAssemblyDic);
            instrumentAssemblyDic.TryGetValue(key, out asm);
            return asm;
        }

        public static void SetAssembly(string key, Assembly asm)
        {
            if (string.IsNullOrEmpty(key) || asm == null) return;
            instrumentAssemblyDic.Add(key, asm);
        }

        /// <summary>
        /// Load experiment class assembly
        /// </summary>
        /// <param name="instType"></param>
        /// <param name="instAssmDic"></param>
        public static Assembly LoadExperimentClassAssembly(string instType, ref Dictionary<string, Assembly> instAssmDic)
        {
            Debug.Assert(instType != null);
            if (instAssmDic == null)
                instAssmDic = new Dictionary<string, Assembly>();
            else if (instAssmDic.ContainsKey(instType)) return instAssmDic[instType];
            const string filter = "*_Offline*_InstInterfaceCache.dll";

            string cachePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache";
            string[] instAsmFileNames = Directory.GetFiles(cachePath, filter, SearchOption.TopDirectoryOnly);
            foreach (string fullName in instAsmFileNames)
            {
                string asmFileName = Path.GetFileName(fullName);
                if (asmFileName == null) continue;
                string[] dllNameParts = asmFileName.Split('_');
                if (!string.IsNullOrEmpty(instType) && dllNameParts[0] != instType) continue;
                SetAssembly(dllNameParts[0], Assembly.LoadFile(fullName));
                break;
            }
            Assembly retVal = instAssmDic.ContainsKey(instType) ? instAssmDic[instType] : null;
            if (retVal == null)
            {
                string dllFileName = string.Format("{0}_Offline-{0}_InstInterfaceCache.Dll", instType);
                string error = string.Format("Cannot load the instrument interface dll {0} instrument. Please make sure it is installed correctly.", dllFileName);
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.InstErrorLoadingInterface, error, null);
            }
            return retVal;
        }

        /// <summary>
        /// Get interface field info for instrument datafile accessor
        /// </summary>
        /// <param name="type"></param>
        /// <param name="DicFieldNameInfo"></param>
        /// <param name="path"></param>
        private static void GetFieldNames(Type type, Dictionary<string, FieldInfo> DicFieldNameInfo, string path)
        {
            if (type == null) return;
            FieldInfo[] fields = type.GetFields();

            foreach (FieldInfo field in fields)
            {
                XmlIgnoreAttribute[] ignoreAttribs = CastTo<XmlIgnoreAttribute[]>.From(field.GetCustomAttributes(typeof(XmlIgnoreAttribute), true));
                if (ignoreAttribs.Length > 0) continue;
                if (field.FieldType.Name == "String" && field.Name == "Empty") continue;
                if (field.FieldType.Name == "Boolean" && (field.Name == "BooleanTrue" || field.Name == "BooleanFalse")) continue;
                if (field.IsStatic && field.FieldType == type) continue;
                DicFieldNameInfo.Add(path + "." + field.Name, field);
                if (field.FieldType.IsGenericType)
                {
                    PropertyInfo pi = field.FieldType.GetProperty("Item");
                    GetFieldNames(pi != null ? pi.PropertyType : field.FieldType, DicFieldNameInfo, path + "." + field.Name);
                }
                else
                    GetFieldNames(field.FieldType, DicFieldNameInfo, path + "." + field.Name);
            }
        }

        /// <summary>
        /// Keep-alive timer callback
        /// </summary>
        /// <param name="state">Not used, always null</param>
        /// <remarks>If the keep alive call to the instrument fails, the failure is traced and the timer stopped</remarks>
        void OnTimerRegRefresh(object state)
        {
            if (!InstOffline)
            {
                if (timerTic++ == (timeoutSeconds - 5) &&
                    ConnInfo.ContainsKey(serverUrl) &&
                    ConnInfo[serverUrl].SessionId != "")
                {
                    // ping the server first to detect server be bumped off.
                    try
                    {
                        system_keepAlive();
                        Trace.WriteLine(string.Format("Sent keep alive at {0}", DateTime.Now));
                    }
                    catch (Exception ex)
                    {
                        if (connInfoDic.ContainsKey(serverUrl))
                        {
                            ConnInfo[serverUrl].SessionId = "";
                            // stop the timer
                            if (ConnInfo.Count > 0 && ConnInfo[serverUrl].TimerKeepAlive != null)
                                ConnInfo[serverUrl].TimerKeepAlive.Dispose();
                            timerTic = 0;
                            Trace.WriteLine(string.Format("Sent keep alive failed at {0}", DateTime.Now));
                            Trace.WriteLine("Exception in OnTimerRegRefresh: " + ex.Message);
                        }
                    }
                }
                else
                {
                    if (ConnInfo.ContainsKey(serverUrl) && !IsConnected(serverUrl))
                    {
                        connInfoDic[serverUrl].Dispose();
                        ConnInfo.Remove(serverUrl);
                    }
                }
            }
        }

        public static void GoBackOnline(InstStartupInfo startup)
        {
            ProcessStartInfo info = new ProcessStartInfo("trios.exe");
            info.UseShellExecute = false;
            info.Arguments = string.Format(@"/IP {0} /TYPE {1} /LAN {2} /MASTER {3} /USERLEVEL {4} /HIDECONNFORM true",
                                startup.InstDotIP + (startup.InstPortNo == 0 ? "" : ":" + Convert.ToString(startup.InstPortNo)),
                                startup.InstType, startup.InstLanguage, startup.BeMaster, startup.UserLevel);
            Process process = Process.Start(info);
            process.WaitForInputIdle();
        }

        /// <summary>
        /// Hang up Listening thread if it's active.
        /// </summary>
        internal static void StopListeningThread()
        {
            if (ListeningObj != null)
            {
                System.Runtime.Remoting.Channels.IChannel chnl = System.Runtime.Remoting.Channels.ChannelServices.GetChannel("CallbackHttpChannel");
                if (chnl != null)
                    System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(chnl);
                ListeningObj.StopThread = true;
                ListeningThread.Join();
                ListeningThread = null;
                ListeningObj = null;
            }
        }

        /// <summary>
        /// Start listening thread, 
        /// If the Listin thread is running,stop the Listen Thread and restart it with the new setting .
        /// </summary>
        /// <param name="enableCallback"></param>
        /// <param name="IPCallback"></param>
        /// <param name="callbackPort"></param>
        public static void ImplementCallback(bool enableCallback, string IPCallback, int callbackPort)
        {
            if (ListeningObj != null)
                StopListeningThread();
            if (ListeningObj == null && enableCallback)
            {
                ListeningObj = new ListeningThread(callbackPort);
                ListeningThread = new Thread(ListeningObj.doListening);
                ListeningThread.Name = "Xml RPC Callback Listening Thread";
                ListeningThread.Start();
                while (!ListeningThread.IsAlive)
                    Thread.Sleep(10);
                while (ListeningThread.IsAlive)     // Just wait until the thread finish its initialzation.
                    Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Check connection status of a given URL 
        /// </summary>
        /// <param name="URL"></param>
        /// <returns>If the URL has registered</returns>
        public static bool IsConnected(Uri URL)
        {
            if (URL != null && ConnInfo.ContainsKey(URL))
            {
                if (ConnInfo[URL].Proxy != null && !String.IsNullOrEmpty(ConnInfo[URL].SessionId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Connect to Instrument
        /// </summary>
        /// <param name="startup"></param>
        /// <param name="proxyType"></param>
        /// <param name="serverList"></param>
        /// <param name="notifications"></param>
        /// <returns></returns>
        public static TALoginReplyStruct ReconnectToInstrument(InstStartupInfo startup, Type proxyType, string[] serverList, string[] notifications)
        {
            Uri url = startup.GetUrl();
            TALoginReplyStruct rStrc = new TALoginReplyStruct(0);
            // saving current if any
            try
            {
                if (!startup.InstOffline)
                {
                    try
                    {
                        ConnectionInfo oldInfo;
                        if (connInfoDic.TryGetValue(url, out oldInfo) && oldInfo != null && oldInfo.TimerKeepAlive != null)
                            oldInfo.TimerKeepAlive.Dispose();
                        connInfoDic[url] = new ConnectionInfo(true);
                        using (EndpointTestStru lep = BrivoTo.GetEndpointIPsByUrl(url))
                        {
                            if (lep.LocalIp == null)
                                return rStrc;
                            startup.CallbackPort = startup.EnableCallback && lep.LocalPort > 0 ? lep.LocalPort : 0;
                            startup.CallbackIP = startup.CallbackPort != 0 ? lep.LocalIp : "";
                            connInfoDic[url].Endpoint = lep;
                        }
                        if (startup.CallbackPort == 0 && startup.EnableCallback)
                            throw new Exception("Callback port number has not been specified");
                        ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort);
                        if (ListeningObj != null)
                            startup.CallbackPort = ListeningObj.PortNo;
                    }
                    catch (Exception e)
                    {
                        if (LastError != e.Message)
                        {
                            LastError = e.Message;
                            BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.UnexpectedErrorCallbacking, e.Message, e);
                        }
                        return null;
                    }
                }
                // connect to master using ip to do the login
                ConnectionInfo conInfo = UserLogin(url.AbsoluteUri, "operator1", "<password>", proxyType, true, startup.EnableRpcLogging, startup.EnableSaveLogToStorage, startup.EnableRpcEncrypt,
                                                   serverList, notifications, startup.CallbackPort, startup.CallbackIP, true);
                if (conInfo.Proxy == null) return rStrc;

                // userlogin successful, retrive serial number.
                rStrc = ConnInfo[url].LoggingOuput;
                if (!String.IsNullOrEmpty(rStrc.serialNo))
                    startup.Connected = DateTime.Now;
                ConnInfo[url].Startup = startup;
                if (!startup.InstOffline)
                {
                    // create an offline url based on connection endpoint, so we can find it in later logout.
                    string offUrl = InstStartupInfo.GetOfflineUrlString(connInfoDic[url].Endpoint.RemoteIp, connInfoDic[url].Endpoint.RemotePort);
                    connInfoDic[new Uri(offUrl)] = new ConnectionInfo(true);
                    connInfoDic[new Uri(offUrl)].Proxy = new TAXmlRpcProxyBase(new Uri(offUrl), false, false, false);
                }
                if (!startup.InstOffline)
                {
                    ConnInfo[url].TimerKeepAlive = new System.Threading.Timer(ConnInfo[url].Proxy.timerDelegate, null, 1000, 1000);
                    // test connection.
                    ConnInfo[startup.GetUrl()].Proxy.system_setTimeout(ConnInfo[startup.GetUrl()].Proxy.TimeoutSeconds);
                }
            }
            catch (Exception ex)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.UnexpectedErrorLogin, ex.Message, ex);
                return null;
            }
            return rStrc;
        }

        /// <summary>
        /// Connect to instrument
        /// </summary>
        /// <param name="startup"></param>
        /// <param name="proxyType"></param>
        /// <param name="serverList"></param>
        /// <param name="notifications"></param>
        /// <param name="uiThread"></param>
        /// <param name="ignoreSerialMismatch"></param>
        /// <param name="abortOnEmptySerial"></param>
        /// <exception cref="TAXmlRpcException">INCORRECT INSTSERIALNUMBER</exception>
        public static TALoginReplyStruct ConnectToInstrument(InstStartupInfo startup, Type proxyType, string[] serverList, string[] notifications, bool uiThread, 
            bool ignoreSerialMismatch = false, bool abortOnEmptySerial = false)
        {
            CheckArgument.EnsureNotNull();
            Uri url = startup.GetUrl();
            TALoginReplyStruct rStrc = new TALoginReplyStruct(0);
            stringFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\InstrumentInfoCache" + @"\ThermalStringTable.xml";
            rpcCatcheFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\InstrumentInfoCache\\" + startup.InstType + "_RpcOfflineObjectCache.xml";

            if (!File.Exists(rpcCatcheFileName) && !startup.InstOffline)
            {
                RecordXmlRpcMethodCalls = true;
                DicRpcObjectsCache.Clear();
            }
            else if (startup.InstOffline) LoadRpcObjectsCache(startup);

            if (IsConnected(url))
            {
                if (ConnInfo[url].Proxy != null && ConnInfo[url].SessionId.Length > 0)
                {
                    // already connected in Offline.
                    return ConnInfo[url].LoggingOuput;
                }
            }
            // saving current if any
            try
            {
                if(!startup.InstOffline)
                {
                    try
                    {
                        connInfoDic[url] = new ConnectionInfo(true);
                        using (EndpointTestStru lep = BrivoTo.GetEndpointIPsByUrl(url))
                        {
                            if (lep.LocalIp == null)
                                return rStrc;
                            startup.CallbackPort = startup.EnableCallback && lep.LocalPort > 0 ? lep.LocalPort : 0;
                            startup.CallbackIP = startup.CallbackPort != 0 ? lep.LocalIp : "";
                            connInfoDic[url].Endpoint = lep;
                        }
                        if (startup.CallbackPort == 0 && startup.EnableCallback)
                            throw new Exception("Callback port number has not been specified");
                        ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort);
                        if (ListeningObj != null)
                            startup.CallbackPort = ListeningObj.PortNo;
                    }
                    catch (Exception e)
                    {
                        BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.UnexpectedErrorConnecting, e.Message, e);
                        throw;
                    }
                }
                // note that the global dictionary connection should not be changed.
                ConnectionInfo conInfo = UserLogin(url.AbsoluteUri, "operator1", "<password>", proxyType, true, startup.EnableRpcLogging, startup.EnableSaveLogToStorage,
                                                   startup.EnableRpcEncrypt, serverList, notifications, startup.CallbackPort, startup.CallbackIP, uiThread);
                if (conInfo.Proxy == null) return rStrc;

                // userlogin successful, retriev serial number.
                rStrc = ConnInfo[url].LoggingOuput;
                if (!String.IsNullOrEmpty(rStrc.serialNo) && !startup.InstOffline && !String.IsNullOrEmpty(startup.InstSerial))
                {
                    if (startup.InstSerial != rStrc.serialNo && !ignoreSerialMismatch)
                    {
                        LogoutFromInstrument(startup.GetUrl());
                        throw new TAXmlRpcException(INCORRECTINSTSERIALNUMBER);
                    }
                    startup.Connected = DateTime.Now;
                }
                startup.InstName = GetInstrumentNameFromInst(startup);
                ConnInfo[url].Startup = startup;
                if (!startup.InstOffline)
                {
                    // create an offline url based on connection endpoint, so we can find it in later logout.
                    string offUrl = InstStartupInfo.GetOfflineUrlString(connInfoDic[url].Endpoint.RemoteIp, connInfoDic[url].Endpoint.RemotePort);
                    connInfoDic[new Uri(offUrl)] = new ConnectionInfo(true);
                    connInfoDic[new Uri(offUrl)].Proxy = new TAXmlRpcProxyBase(new Uri(offUrl), false, false, false);
                }
                if (!startup.InstOffline)
                {
                    TAXmlRpcProxyBase proxy = ConnInfo[url].Proxy;
                    if (proxy != null)
                    {
                        ConnInfo[url].TimerKeepAlive = new System.Threading.Timer(proxy.timerDelegate, null, 1000, 1000);
                        // test connection.
                        ConnInfo[startup.GetUrl()].Proxy.system_setTimeout(ConnInfo[startup.GetUrl()].Proxy.TimeoutSeconds);
                    }
                }
            }
            catch (Exception excp)
            {
                if (excp.Message == INCORRECTINSTSERIALNUMBER) throw;
                int index = excp.Message.IndexOf("Log.Common.System.ExceededConnectionLimitToInstrument:", StringComparison.Ordinal);
                if (index > 0)
                {
                    string ipStart = excp.Message.Substring(index);
                    string strIpNode = ipStart.Split(':')[1];
                    string strIp = strIpNode.Split('\r')[0];
                    IPAddress hostIP = string.IsNullOrEmpty(strIp) ? null : IPAddress.Parse(strIp);
                    if (hostIP != null)
                    {
                        IPHostEntry hostEntry = Dns.GetHostEntry(hostIP);
                        string hostName = string.Format(Resources.ExceedConnectionLimit1Format, hostEntry != null && !string.IsNullOrEmpty(hostEntry.HostName) ? hostEntry.HostName : strIp);
                        MessageBox.Show(hostName, Resources.LoginFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        string notresolved = string.Format(Resources.ExceedConnectionLimit1Format, "0.0.0.0");
                        MessageBox.Show(notresolved, Resources.LoginFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    throw new Exception(QUITINGAPP);
                }
                throw new Exception(INCORRECTINSTSERIALNUMBER, excp);
            }
            return rStrc;
        }

        private static string GetInstrumentNameFromInst(InstStartupInfo startup)
        {
            const string strPrefName = @"Instrument.Preferences.InstrumentName";
            string strConfigName = @"Instrument.Configuration.InstrumentName";
            TAStringSet instNameSet = CallRemoteMethod(strPrefName, typeof(TAStringSet), startup, true, false,
                                            new object[] { TACommandType.TAGET_VALUE, null }) as TAStringSet ?? CallRemoteMethod(strConfigName,
                                            typeof(TAStringSet), startup, true, false, new object[] { TACommandType.TAGET_VALUE, null }) as
                                            TAStringSet;
            return instNameSet != null ? instNameSet.value : "";
        }

        /// <summary>
        /// Logout with URL to an instrument, servers supplied in URL
        /// </summary>
        /// <param name="URL">URL to log out</param>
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
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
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
        /// User login 
        /// </summary>
        /// <param name="serverName">Server name to login</param>
        /// <param name="userID">User ID</param>
        /// <param name="password">Password</param>
        /// <param name="proxyType">Type of proxy to login</param>
        /// <param name="beMaster">Become master</param>
        /// <returns>ConnectionInfo structure, without a proxy if the login failed.</returns>
        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType, bool beMaster)
        {
            return UserLogin(serverName, userID, password, proxyType, beMaster, false, false, true, null, null, 0, string.Empty, true);
        }

        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType, bool beMaster,
                                               bool logRpcContent, bool logContentToFile, 
                                               bool encryptRpcContent, string[] serverList, string[] notifications)
        {
            return UserLogin(serverName, userID, password, proxyType, beMaster, logRpcContent, logContentToFile,
                                               encryptRpcContent, serverList, notifications, 0, string.Empty, true); 
        }

        /// <summary>
        /// To Login into the server (instrument)
        /// If from command line, try to log the user on the instrument directly, if not successful display UserLogin dialog
        /// </summary>
        /// <param name="serverName">Name of the instrument to connect to</param>
        /// <param name="userID">If from command line, the user ID is set here</param>
        /// <param name="password">If from command line, the user's password is set here</param>
        /// <param name="proxyType">If from command line, the type of instrument is set here</param>
        /// <param name="beMaster">If from command line, if you want to become master is set here</param>
        /// <param name="logRpcContent">If you want xml RPC content to be logged to TextBox</param>
        /// <param name="logContentToFile">If you want xml RPC content to be logged to a file</param>
        /// <param name="encryptRpcContent">If you want xml dump to be encrypted</param>
        /// <param name="serverList">List of available servers. It's used by UserLoginForm only.</param>
        /// <param name="notifications">List of noticed messages. It's used by UserLoginForm only</param>
        /// <param name="callbackPort">Callback port</param>
        /// <param name="callbackIP">Callback IP</param>
        /// <param name="uiThread">If the login may show the login dialog</param>
        /// <returns>Connection info of the logged in URL if successful, 
        /// otherwise a new ConnectionInfo; its SessionTimeout is -1 if the login was cancelled</returns>
        public static ConnectionInfo UserLogin(string serverName, string userID, string password, Type proxyType, bool beMaster,
                       bool logRpcContent, bool logContentToFile, bool encryptRpcContent, string[] serverList,
                       string[] notifications, int callbackPort,string callbackIP, bool uiThread)
        {
            Uri url = null;
            DialogResult dr = DialogResult.Cancel;

            if (uiThread)
            {
                UserLoginForm login = new UserLoginForm(serverName, userID, password, proxyType, beMaster, logRpcContent, logContentToFile, encryptRpcContent, serverList, notifications);
                login.CallbackPort = callbackPort; login.CallbackIP = callbackIP;
                if (serverName.Length > 0 && userID.Length > 0 && password.Length > 0 )
                {
                    url = new Uri(serverName);
                    login.OnLogin(login, EventArgs.Empty);
                    dr = login.DialogResult;
                }
                // Find the selected URL.
                if (dr == DialogResult.Cancel || dr == DialogResult.None)
                { // never do login successful for this give name, so show UserLogin Dialog
                    dr = login.ShowDialog();
                    if (dr == DialogResult.OK)
                        url = new Uri(login.CmbURL.Text);
                }
            }
            else
            {
                if (serverName.Length > 0 && userID.Length > 0 && password.Length > 0)
                {
                    url = new Uri(serverName);
                    dr = UserLoginForm.Login(serverName, userID, password, proxyType, beMaster, logRpcContent, logContentToFile, encryptRpcContent,
                                             notifications, callbackPort, callbackIP);
                }
            }

            if (dr  == DialogResult.OK && url != null && ConnInfo.ContainsKey(url))
            {
                // it's safe to lanucah server connected event 
                if (ServerConnected != null)
                    ServerConnected(ConnInfo[url].LoggingOuput, EventArgs.Empty);
                return ConnInfo[url];
            }
            ConnectionInfo ret = new ConnectionInfo(false);
            if (dr == DialogResult.Cancel)
                ret.SessionTimeout = -1;
            return ret;
        }

        /// <summary>
        /// Get proxy upon available 
        /// </summary>
        /// <param name="serverUrl">Server's URL</param>
        /// <param name="proxyType">It's a proxy type dervided from TAXmlRpcProxyBase</param>
        /// <param name="xmlLogContent">If Log content</param>
        /// <param name="storeToFile">If store to file</param>
        /// <param name="encrypting">If encrypt</param>
        /// <returns></returns>
        public static TAXmlRpcProxyBase GetProxy(Uri serverUrl, Type proxyType, bool xmlLogContent, bool storeToFile, bool encrypting)
        {
            if (!connInfoDic.ContainsKey(serverUrl) || connInfoDic[serverUrl].Proxy == null ||
                !connInfoDic[serverUrl].Proxy.ServerUrl.Equals(serverUrl))
            {
                if (connInfoDic.ContainsKey(serverUrl)
                    && connInfoDic[serverUrl].Proxy != null
                    && !connInfoDic[serverUrl].Proxy.ServerUrl.Equals(serverUrl))
                    OnUriChanged();
                if (!connInfoDic.ContainsKey(serverUrl))
                    connInfoDic[serverUrl] = new ConnectionInfo(true);
                connInfoDic[serverUrl].Proxy =
                    (TAXmlRpcProxyBase)Activator.CreateInstance(proxyType, serverUrl, xmlLogContent, storeToFile,
                                                                encrypting);
                if (connInfoDic[serverUrl].Proxy != null)
                    if (FireProxyUpdated != null)
                        FireProxyUpdated(connInfoDic[serverUrl].Proxy, EventArgs.Empty);
                return connInfoDic[serverUrl].Proxy;
            }
            else
            {
                if (connInfoDic[serverUrl].Proxy != null && // Not the default, create it and return
                    (connInfoDic[serverUrl].Proxy.XmlEncrypting != encrypting
                     || connInfoDic[serverUrl].Proxy.LogContent != xmlLogContent
                     || connInfoDic[serverUrl].Proxy.SaveLogToFile != storeToFile))
                {
                    // Use Default one or the modified one.
                    connInfoDic[serverUrl].Proxy.XmlEncrypting = encrypting;
                    connInfoDic[serverUrl].Proxy.LogContent = xmlLogContent;
                    connInfoDic[serverUrl].Proxy.SaveLogToFile = storeToFile;
                    if (FireProxyUpdated != null)
                        FireProxyUpdated(connInfoDic[serverUrl].Proxy, EventArgs.Empty);
                }
                return connInfoDic[serverUrl].Proxy;
            }
        }
        /// <summary>
        /// Initialize all the content strings 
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
        /// Executes the remote method for a given method name 
        /// </summary>
        /// <param name="methodName">Method name to execute</param>
        /// <param name="startup"></param>
        public static void CallRemoteMethod(string methodName, InstStartupInfo startup)
        {
            CallRemoteMethod(methodName, typeof(void), startup, new object[0]);
        }

        /// <summary>
        /// Call Remote method
        /// </summary>
        /// <param name="mi">Method Info</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Remote method return object according to the result type given in mi. Null if no result</returns>
        public object CallRemoteMethod(MethodInfo mi, params object[] parameters)
        {
            object result;
            try
            {
                lock (this)
                {
                    result = InvokStaticRemoteCall(mi, parameters);
                }
            }
            catch (WebException e)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.ExceptionCallingInstMethod, e.Message, e);
                InstOffline = true;
                throw;
            }
            catch (Exception e)
            {
                InstOffline = true;
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.ExceptionCallingInstMethod, e.Message, e);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Call remote method on an instrument
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="returnType"></param>
        /// <param name="startup"></param>
        /// <param name="param"></param>
        /// <returns>if connection unavailable return null</returns>
        public static object CallRemoteMethod(string methodName, Type returnType, InstStartupInfo startup, object[] param)
        {
            object result = null;
            if (!startup.InstOffline && connInfoDic.Count == 0) return null;
            // these issuses may occur when offline.
            ConnectionInfo conInfo = GetConnectionInfo(startup.GetUrl());
            if (conInfo != null && conInfo.Proxy != null)
            {
                result = conInfo.Proxy.InvokDynamicRemoteCall(methodName, returnType, startup, false, false, param);
            }
            return result;
        }

        /// <summary>
        /// Call remote method on an instrument
        /// </summary>
        /// <param name="methodName">Remote method name</param>
        /// <param name="returnType">Type of return class</param>
        /// <param name="startup"></param>
        /// <param name="ignoreBadMethodName"></param>
        /// <param name="throwBadMethodNameException"></param>
        /// <param name="param">Array of parameters</param>
        /// <returns>Remote method retunr obj according to the result type. Null if no result</returns>
        public static object CallRemoteMethod(string methodName, Type returnType, InstStartupInfo startup, bool ignoreBadMethodName,
            bool throwBadMethodNameException, object[] param)
        {
            object result = null;
            if (!startup.InstOffline && connInfoDic.Count == 0) return null;

            // these issuses may occur when offline.
            ConnectionInfo conInfo = GetConnectionInfo(startup.GetUrl());
            if (conInfo != null && conInfo.Proxy != null)
            {
                result = conInfo.Proxy.InvokDynamicRemoteCall(methodName, returnType, startup, ignoreBadMethodName,
                                                                              throwBadMethodNameException, param);
            }
            return result;
        }

        /// <summary>
        /// Create string contain both response and request xml content, in same format
        /// as will appear in the debugger.
        /// </summary>
        /// <param name="webReq">Web request to create string log about</param>
        /// <param name="webResp">Next web response to create string log about</param>
        /// <returns>Assembled string contaitn both response and request logs</returns>
        private string CreateLogString(HttpWebRequest webReq, HttpWebResponse webResp)
        {
            // Get the HTTP headers
            String reqString = webReq.Address.ToString();
            int i = reqString.IndexOf(".com/", StringComparison.CurrentCulture);
            if (i > 0)
                reqString = reqString.Substring(i + 4);     // string "X.com/"

            i = reqString.LastIndexOf(":", StringComparison.CurrentCulture);
            if (i > 0)
            {
                i = reqString.IndexOf("/", i, StringComparison.CurrentCulture);
                if (i > 0)
                    reqString = reqString.Substring(i);
            }
            string versionString = webReq.ProtocolVersion.ToString();

            requestHttpHeader = string.Format(CultureInfo.CurrentCulture,
                                               "{0} {1} HTTP/{2}\r\n{3}",
                                               webReq.Method,
                                               reqString,
                                               versionString,
                                               webReq.Headers);

            responseHttpHeader = string.Format(CultureInfo.CurrentCulture,
                                               "HTTP/{0} {1} {2}\r\nContent-Type: {3}\r\nServer: {4}\r\nContent-Length: {5}",
                                               webResp.ProtocolVersion,
                                               (int)webResp.StatusCode,
                                               webResp.StatusCode,
                                               webResp.ContentType,
                                               webResp.Server,
                                               webResp.ContentLength
                                               );
            
            // Get the xml
            string reqString1 = requestHttpHeader + requestXmlContent + "\r\n";
            string respString2 = responseHttpHeader + "\r\n\r\n" + responseXmlContent + "\r\n";

            return (">>>>>>>>>>>> XML-RPC Request >>>>>>>>>>>>\r\n\r\n"
                    + reqString1
                    + "\r\n<<<<<<<<<<<< XML-RPC Response <<<<<<<<<<<<\r\n\r\n"
                    + respString2);
        }

        /// <summary>
        /// Invoke a dynamic method call
        /// </summary>
        /// <param name="remoteMethodName"></param>
        /// <param name="returnType"></param>
        /// <param name="startup"></param>
        /// <param name="ignoreBadMethodName"></param>
        /// <param name="throwBadMethodNameException"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <exception cref="WebException"></exception>
        /// <exception cref="Exception"></exception>
        object InvokDynamicRemoteCall(String remoteMethodName, Type returnType, InstStartupInfo startup, bool ignoreBadMethodName,
                          bool throwBadMethodNameException, params object[] parameters)
        {
            object result = null;            
            if (startup == null || !startup.InstOffline && !IsConnected(startup.GetUrl()))
                return null;
            try
            {
                result = InvokDynamicRemoteCall(remoteMethodName, returnType, startup.EnableRpcLogging, startup.EnableRpcEncrypt, parameters);   // decrypted by client.
            }
            catch (TAXmlRpcException tae)
            {
                string msg = string.Format("Executing InvokDynamicRemoteCall call with method name [{0}] caused the exception: {1}",
                                           remoteMethodName, tae.Message);
                if (tae.Message.Contains("User not logged in"))
                {
                    InstOffline = true;
                    ReconnectToInstrument(startup);
                    return result;
                }
                if (tae.Message.Contains("unknown method name") || tae.Message.Contains("type error:"))
                {
                    if (!ignoreBadMethodName)
                        BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.MethodNameError, msg, tae);
                    if (throwBadMethodNameException) throw;
                }
                else
                {
                    InstOffline = true;
                    BrivoTo.NotifyNoDialog(NotificationLevel.Debug, TxrpcNotifyId.InvokRemoteCallTAException, msg, tae);
                    throw;
                }
            }
            catch (WebException webex)
            {
                InstOffline = true;
                if (webex.Status == WebExceptionStatus.KeepAliveFailure && (DateTime.Now - startup.Connected).TotalSeconds > 10)
                {
                    ReconnectToInstrument(startup);
                    return result;
                }
                BrivoTo.NotifyNoDialog(NotificationLevel.Debug, TxrpcNotifyId.InvokRemoteCallTAException, webex.ToString(), null);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Reconnect to instrument after the connection has been lost
        /// </summary>
        /// <param name="startup"></param>
        public static void ReconnectToInstrument(InstStartupInfo startup)
        {
            ImplementCallback(false, "", 0);
            Trace.WriteLine("Calling ReconnectToInstrument() function");
            string reconnMsg = string.Format(Resources.ConnectionLostErrorTitle, startup.InstDotIP + ":" + startup.InstPortNo.ToString(CultureInfo.InvariantCulture));
            DialogResult reconnect = TAMessageForm.ShowReconnectDialog(startup, Resources.ConnectionLostError, reconnMsg,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, DialogResult.No, 10);
            if (reconnect == DialogResult.No && TAMessageForm.ReconnectedState == TAMessageForm.connState.Connected)
            {
                ImplementCallback(startup.EnableCallback, startup.CallbackIP, startup.CallbackPort);
                if (ListeningObj != null)
                    startup.CallbackPort = ListeningObj.PortNo;
            }
            else if (reconnect == DialogResult.OK)
            {
                ConnectErrorCloseApp = true;
                if (TAMessageForm.ReconnectedState ==
                    TAMessageForm.connState.ConnecteToWrongInstrument)
                {
                    MessageBox.Show(Resources.InstrumentReplaced,
                        Resources.ConnectionLostErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }
        /// <summary>
        /// Call a remote method by name and map the XML result to a CLR object of the required return type.
        /// </summary>
        /// <param name="remoteMethodName"></param>
        /// <param name="returnType"></param>
        /// <param name="needLogging"></param>
        /// <param name="needEncryption"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <exception cref="System.Net.WebException">
        ///             - Extended error information when the application that corresponds to the URI could not be established.
        ///             - Extended error information when the request resulted in an exception
        /// </exception>
        /// <exception cref="TAXmlRpcException">
        ///             - If the user is not logged in
        ///             - If the generated xml can't read the element below methodResponse
        ///             - If the response is a fault
        ///             - If the generated xml can't read the element below param
        /// </exception>
        public object InvokDynamicRemoteCall(String remoteMethodName, Type returnType, bool needLogging, bool needEncryption, params object[] parameters)
        {
            object result = null;
            lock (this)
            {
                if (InstOffline)
                {
                    if (remoteMethodName == "Instrument.Cmd.RealTimeValues")
                    {
                        return null;
                    }
                    if (remoteMethodName == "system.getString")
                    {
                        string strVal = "";
                        if (parameters != null && parameters[0] != null)
                        {
                            string id = parameters[0] as string;
                            if (id != null && dicInstStringCache.ContainsKey(id)) dicInstStringCache.TryGetValue(id, out strVal);
                        }
                        return strVal;
                    }
                    string dicString = remoteMethodName + "|" + returnType.FullName + "|" + parametersToString(parameters);
                    if (dicRpcObjectsCache.ContainsKey(dicString))
                    {
                        if (parameters.Length > 1 && parameters[0] is TACommandType && parameters[1] != null && parameters[1].ToString() != "")
                            return parameters[1];
                        return dicRpcObjectsCache[dicString];
                    }
                    if (parameters.Length == 0) return null;
                    // if client offline try to get last pushed informaiton by command.
                    if (parameters.Length > 1 && parameters[0] is TACommandType &&
                        (returnType == typeof(int) || returnType == typeof(double) || returnType == typeof(string) ||
                        returnType == typeof(TAListSet<string>) || returnType == typeof(TAStringSet) 
                        || returnType == typeof(TADoubleSet) || returnType == typeof(TADoubleArraySet)) ) return parameters[1];
                    if (parameters.Length > 1 && parameters[0] is string )
                        result = parameters[1];
                    return result;
                }

                if (string.IsNullOrEmpty(ConnInfo[serverUrl].SessionId))
                {
                    throw new TAXmlRpcException("Either the user does not log in or disconnected by the instrument");
                }

                InitialContentStrings();

                HttpWebRequest webReq = CreateWebRequest();

                // In .NET 1.1, the default proxy is the http proxy of IE, 
                // NOT the webProxy setting in the machine.config or .exe.config.
                // Therefore, we need to forcely indicate to use the system proxy to 
                // get rid of the proxy problem coming with .NET framework.

                if (webReq.Proxy != null)
                    webReq.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                WriteWebReqestXmlContent(remoteMethodName, parameters, ref webReq, needLogging, needEncryption);

                XmlDocument xDoc = GetResponseFromServer(webReq, needEncryption);
                timerTic = 0;
                if (returnType == typeof(XmlDocument))
                    return xDoc;

                result = XmlDynamicResultToObject(xDoc, returnType);
                // time out need to be synced with the server
                if (remoteMethodName == "system.getTimeout")
                {
                    int result1 = (int)result;
                    timeoutSeconds = result1 > 100 ? 100 : result1;
                }
                else if (remoteMethodName == "system.setTimeout")
                {
                    if ((int)result > 0) timeoutSeconds = Convert.ToInt32(result) > 100 ? 100 : Convert.ToInt32(result);
                }
                else if (remoteMethodName == "system.keepAlive")
                {
                    if ((int)result > 0) timeoutSeconds = (Convert.ToInt32(result) / 100) > 100 ? 100 : (Convert.ToInt32(result) / 100);
                }

                if (RecordXmlRpcMethodCalls && !InstOffline)
                    RecordXmlRpcCall(remoteMethodName, returnType, parameters, result);
                return result;
            }
        }

        /// <summary>
        /// record result on xmlrpc method call.
        /// They are saved for offline use as they are data query call only.
        /// They may be cached since they rarely update during a connection.
        /// </summary>
        /// <param name="remoteMethodName"></param>
        /// <param name="returnType"></param>
        /// <param name="parameters"></param>
        /// <param name="retObj"></param>
        void RecordXmlRpcCall(string remoteMethodName, Type returnType, object[] parameters, object retObj)
        {
            if (remoteMethodName == "system.getString" || remoteMethodName == "system_keepAlive" 
                || remoteMethodName == "Instrument.Cmd.RealTimeValues") return;
            // filter out sequence setting since they have time sequence and not always same.
            if (remoteMethodName.IndexOf("Instrument.Sequences", StringComparison.Ordinal) >= 0) return;

            string[] parts = remoteMethodName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // format GUIDs folder.guildId.MethodName
            if (parts.Length > 2 && parts[2].Length == 36)
            {
                long folderId;
                long.TryParse(parts[2].Substring(0, 8), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out folderId);
                if (folderId > 0) return;   // filter out macro proc folder call since they always change
            }

            string dicString = remoteMethodName +
                               "|" +
                               (returnType == null ? "void" : returnType.FullName) +
                               "|" +
                               parametersToString(parameters);
            if (!dicRpcObjectsCache.ContainsKey(dicString))
            {
                dicRpcObjectsCache[dicString] = retObj;
                Trace.WriteLine("Captured: " + dicString);
            }
        }

        /// <summary>
        /// Save Rpc Objects cache
        /// </summary>
        /// <param name="startup"></param>
        public static void SaveRpcObjectsCache(InstStartupInfo startup)
        {
            if (startup.InstOffline) return;
            XmlSerializer serializer = new XmlSerializer(typeof(RpcObjectsDictionary<string, Object>));
            // Create a new file to write to.
            TextWriter writer = new StreamWriter(rpcCatcheFileName);
            serializer.Serialize(writer, dicRpcObjectsCache);
            writer.Close();
        }

        /// <summary>
        /// Load Rpc Objects cache
        /// </summary>
        /// <param name="startup"></param>
        public static void LoadRpcObjectsCache(InstStartupInfo startup)
        {
            if (!startup.InstOffline) return;
            XmlSerializer serializer = new XmlSerializer(typeof(RpcObjectsDictionary<string, Object>));
            TextReader reader = new StreamReader(rpcCatcheFileName);
            dicRpcObjectsCache = (RpcObjectsDictionary<string, Object>)serializer.Deserialize(reader);
            reader.Close();
        }
        /// <summary>
        /// Create Web Request
        /// </summary>
        /// <returns></returns>
        private HttpWebRequest CreateWebRequest()
        {
            ConnectionInfo info = connInfoDic[ServerUrl];
            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(ServerUrl);

            webReq.Method = "POST";
            webReq.ContentType = "text/xml";
            webReq.UserAgent = "CalroVex.XmlRpc";
            webReq.ProtocolVersion = HttpVersion.Version11;
            webReq.Timeout = 1000 * WebRequestTimeoutSeconds; // the timeout is for whole HTTP POST request.
            webReq.ReadWriteTimeout = 100000;

            // pass the HTTP Header

            webReq.KeepAlive = true;
            webReq.Credentials = credentials;
            webReq.Headers.Add("AppName", info.LoggingInput.appName); 
            webReq.Headers.Add("SourceIP", info.Endpoint.LocalIp);
            webReq.Proxy = null;

            return webReq;
        }

        /// <summary>
        /// Get resposen from server
        /// </summary>
        /// <param name="webReq">HttpWebRequest required to get instance of HttpWebResponse</param>
        /// <param name="needEncryption">Encryption or not</param>
        /// <exception cref="System.Net.WebException">
        ///             - Extended error information when the application that corresponds to the URI could not be established.
        ///             - Extended error information when the request resulted in an exception
        /// </exception>
        /// <exception cref="TAXmlRpcException">If the status code is not OK</exception>
        private XmlDocument GetResponseFromServer(HttpWebRequest webReq, bool needEncryption)
        {
            HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse();
            if (webResp.StatusCode != HttpStatusCode.OK)
                throw (new TAXmlRpcException(-1, String.Format(CultureInfo.CurrentCulture, "Status Code {0}. {1}", webResp.StatusCode.ToString(), webResp.StatusDescription)));

            Stream respStream = webResp.GetResponseStream();
            StreamReader respStreamRd;
            if (respStream != null)
            {
                respStreamRd = new StreamReader(respStream, Encoding.UTF8);
                responseXmlContent = respStreamRd.ReadToEnd();
                respStream.Close();
                respStreamRd.Close();
            }
            if (needEncryption)
            {
                string str = responseXmlContent;
                responseEncryptedXmlContent = str;
                BrivoTo.EncryptString(false, ref str, "myStringKey", 0x4531874F, 12345);
                responseXmlContent = str;
            }

            string logString = "";
            if (LogContent)
                logString = CreateLogString(webReq, webResp);

            webResp.Close();

            if (SaveLogToFile)
            {
                BrivoTo.dumpLogToStorage(sLogPathName, logString, BrivoTo.dumpLog.File);
            }
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(responseXmlContent);
            
            return xDoc;
        }

        /// <summary>
        /// Invoke Static Remote Method call
        /// </summary>
        /// <param name="mi">MethodInfo object containt method name</param>
        /// <param name="parameters">Parameters</param>
        /// <returns>Object returned by remote method. Null if no return type specified</returns>
        /// <exception cref="WebException"></exception>
        /// <exception cref="TAXmlRpcException"></exception>
        private object InvokStaticRemoteCall(MethodInfo mi, params object[] parameters)
        {
            if (InstOffline)
            {
                string dicString = mi.Name + "|" + mi.ReturnType.FullName + "|" + parametersToString(parameters);
                if (dicRpcObjectsCache.ContainsKey(dicString))
                    return dicRpcObjectsCache[dicString];
                if (parameters.Length == 0) return null;
                if (mi.ReturnParameter != null)
                {
                    Type type = mi.ReturnParameter.ParameterType;
                    if (type == typeof(int) || type == typeof(double) || type == typeof(string) || type == typeof(bool))
                        return parameters[0];
                }
                MessageBox.Show("Connection to the instrument has been dropped. Please reconnect to the " + 
                                "instrument again.",
                                     "Warning", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }

            // done't make the Webrequest if the client session time out.
            if (mi.Name != "system_login" && !IsConnected(serverUrl))
                return null;

            InitialContentStrings();

            HttpWebRequest webReq = CreateWebRequest();

            // In .NET 1.1, the default proxy is the http proxy of IE, 
            // NOT the webProxy setting in the machine.config or .exe.config.
            // Therefore, we need to forcely indicate to use the system proxy to 
            // get rid of the proxy problem coming with .NET framework.

            if (webReq.Proxy != null)
                webReq.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;

            bool needEncryption = needEncryptionByMethodAttr(mi);

            WriteWebReqestXmlContent(getRemoteMethodName(mi), parameters, ref webReq, LogContent, needEncryption);

            XmlDocument xDoc = GetResponseFromServer(webReq, needEncryption);

            object result = XmlStaticResultToMethodReturnObj(xDoc, mi);

            if (RecordXmlRpcMethodCalls && !InstOffline)
                if (mi.ReturnParameter != null)
                {
                    RecordXmlRpcCall(mi.Name, mi.ReturnParameter.ParameterType, parameters, result);
                }
            timerTic = 0;
            return result;
        }

        private string parametersToString(params object[] parameters)
        {
            string dicString = "";
            for (int i = 0; parameters != null && i < parameters.Length; i++)
            {
                if (parameters[i] != null)
                    dicString += parameters[i] + "~";
            }
            return dicString;
        }

        /// <summary>
        /// Map XML document to object according to the return type of the given method
        /// </summary>
        /// <param name="xDoc">XmlDocument containing the response from the instrument</param>
        /// <param name="mi">MethodInfo needed to rever engineer what kind of data to pull out</param>
        /// <returns>Object thas was deserialized from the xml</returns>
        /// <exception cref="TAXmlRpcException">
        ///             - If the generated xml can't read the element below methodResponse - Generated XML-RPC response missing the <methodResponse> element
        ///             - If the generated xml can't read the element below fault - XML-RPC fault response({0}): {1}
        ///             - If the the methodResponse doesn't have <params> and if the parameter returnType is not void - Generated XML-RPC response missing the <params> element
        ///             - If the generated xml can't read the element below param - XML-RPC response missing the <value> element 
        ///</exception>
        private static object XmlStaticResultToMethodReturnObj(XmlDocument xDoc, MethodInfo mi)
        {
            object result = null;
            ParameterInfo ri = mi.ReturnParameter;
            if (ri != null)
            {
                Type returnType = ri.ParameterType;
                // get first element
                XmlNode xnMethodResponse = xDoc.SelectSingleNode(kMethodResponse);
                if (xnMethodResponse == null)
                    throw new TAXmlRpcException(-1, "Generated XML-RPC response missing the <methodResponse> element");
                // check for fault
                XmlNode xnFault = xnMethodResponse.SelectSingleNode(kFaultResponse);
                if (xnFault != null)
                {
                    int faultCode = 0;
                    string faultString = "";
                    XmlNode xnItemValue = xnFault.SelectSingleNode(kValueTag), xnItemMemKey;

                    if (xnItemValue != null)
                    {
                        xnItemValue = xnItemValue.SelectSingleNode("struct");
                    }
                    if (xnItemValue != null)
                    {
                        foreach (XmlNode xnMember in xnItemValue.ChildNodes)
                        {
                            xnItemMemKey = xnMember.SelectSingleNode(kValueTag);
                            if (xnItemMemKey != null && xnItemMemKey.FirstChild.Name == kInt4)
                                faultCode = int.Parse(xnItemMemKey.FirstChild.InnerText, CultureInfo.CurrentCulture);
                            else if (xnItemMemKey != null && (xnItemMemKey.FirstChild.Name == "#text" || xnItemMemKey.FirstChild.Name == "string"))
                                faultString = xnItemMemKey.FirstChild.InnerText;
                        }
                    }
                    string msg = (faultString.Length != 0 ? (string.Format(CultureInfo.CurrentCulture, "XML-RPC fault response({0}): {1}", faultCode, faultString)) : "XML-RPC fault response without description");
                    throw new TAXmlRpcException(-1, msg);
                }
                // from here fetch the params
                XmlNode xnParams = xnMethodResponse.SelectSingleNode(kParamsTag);
                if (xnParams == null && returnType != typeof(void))
                    throw new TAXmlRpcException(-1, "Generated XML-RPC response missing the <params> element");
                if (xnParams == null && returnType == typeof(void)) return null;
                if (returnType == typeof(void)) return null;
                    // Loop through <params> tag. Unwrap <value> elements
                for (int i = 0; xnParams != null && i < xnParams.ChildNodes.Count; i++)
                {
                    XmlNode xnMember = xnParams.ChildNodes[i].SelectSingleNode(kValueTag);
                    if (xnMember == null)
                        throw new TAXmlRpcException(-1, "XML-RPC response missing the parameter " + xnParams.Name + "'s <value> element");

                    result = BrivoTo.MapValueToObj(xnMember.FirstChild, ri.ParameterType, ri);
                    // Only one parameter element). 
                }
            }
            return result;
        }

        /// <summary>
        /// Map XML document to object according to the return type required
        /// </summary>
        /// <param name="xDoc">XmlDocument containing the response from the instrument</param>
        /// <param name="returnType">Type of the object to pull out</param>
        /// <returns>Object thas was deserialized from the xml, null if there are no params</returns>
        /// <exception cref="TAXmlRpcException">
        ///             - If the generated xml can't read the element below methodResponse - Generated XML-RPC response missing the <methodResponse> element
        ///             - If the generated xml can't read the element below fault - XML-RPC fault response({0}): {1}
        ///             - If the generated xml can't read the element below param - XML-RPC response missing the <value> element 
        ///</exception>
        private static object XmlDynamicResultToObject(XmlDocument xDoc, Type returnType)
        {
            object result = null;
            // get first element
            XmlNode xnMethodResponse = xDoc.SelectSingleNode(kMethodResponse);
            if (xnMethodResponse == null)
                throw new TAXmlRpcException(-1, "Generated XML-RPC response missing the <methodResponse> element");
            // check for fault
            XmlNode xnFault = xnMethodResponse.SelectSingleNode(kFaultResponse);
            if (xnFault != null)
            {
                int faultCode = 0;
                string faultString = "";
                XmlNode xnItemValue = xnFault.SelectSingleNode(kValueTag);

                if (xnItemValue != null)
                {
                    xnItemValue = xnItemValue.SelectSingleNode("struct");
                }
                if (xnItemValue != null)
                {
                    var membersWithValues = 
                        from XmlNode member in xnItemValue.ChildNodes
                        let valueNode = member.SelectSingleNode(kValueTag)
                        where valueNode.HasChildNodes
                        select valueNode;

                    foreach (var xnItemMemKey in membersWithValues)
                    {
                        var xnValue = xnItemMemKey;
                         if (xnValue.FirstChild.Name == kInt4)
                            faultCode = int.Parse(xnValue.FirstChild.InnerText, CultureInfo.CurrentCulture);
                        else if (xnValue.FirstChild.Name == "#text" || xnValue.FirstChild.Name == "string")
                            faultString = xnValue.FirstChild.InnerText;
                    }
                }
                string msg = (faultString.Length != 0 ? (string.Format(CultureInfo.CurrentCulture, "XML-RPC fault response({0}): {1}", faultCode, faultString)) : "XML-RPC fault response without description");
                throw new TAXmlRpcException(-1, msg);
            }
            // from here fetch the params
            XmlNode xnParams = xnMethodResponse.SelectSingleNode(kParamsTag);
            if (xnParams == null) 
                return null;
            // Loop through <params> tag. Unwrap <value> elements
            for (int i = 0; i < xnParams.ChildNodes.Count; i++)
            {
                XmlNode xnMember = xnParams.ChildNodes[i].SelectSingleNode(kValueTag);
                if (xnMember == null)
                    throw new TAXmlRpcException(-1, "XML-RPC response missing the parameter " + xnParams.Name + "'s <value> element");
                result = BrivoTo.MapValueToObj(xnMember.FirstChild, returnType);
                // Only one parameter element). 
            }
            return result;
        } 

        /// <summary>
        /// replaced underline to divider for the instrument remote method name.
        /// </summary>
        private static string getRemoteMethodName(MethodInfo mi)
        {
            return mi.Name.Replace('_', '.');
        }

        /// <summary>
        /// get cust attribute
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        bool needEncryptionByMethodAttr(MethodInfo mi)
        {
            // tell the receiver that the passed data needs encryption,
            // also instruct the client to encryt the returned XML content.
            TAMethodAttribute cusAttr = (TAMethodAttribute) System.Attribute.GetCustomAttribute(mi, typeof(TAMethodAttribute));
            if( cusAttr != null)
            {
                return cusAttr.MethodEncryption && XmlEncrypting;
            }
            return true; // default is to enctypt always.
        }

        /// <summary>
        /// Write a stream of data to the web request 
        /// </summary>
        /// <param name="remoteMethodName">Remote method name to call</param>
        /// <param name="parameters">Parameters for the remote method</param>
        /// <param name="webReq">WebRequest instance to write the content to</param>
        /// <param name="needLogContent">Whether this content to be logged</param>
        /// <param name="needEncryption">If this content needs to be encrypted</param>
        /// <exception cref="TAXmlRpcException">
        /// If writing the request content fails
        /// </exception>
        public void WriteWebReqestXmlContent(string remoteMethodName, object[] parameters,
                                             ref HttpWebRequest webReq, bool needLogContent, bool needEncryption)
        {
            // wipe away old content
            requestXmlContent = "";
            Stream memStreamWithCache = null;
            XmlTextWriter xwVerifier = null;
            XmlTextWriter xwWebReqStream = null;
            Stream tmpReqStream = null;

            try
            {
                //Since the XmlTextWriter is created on a stream, it will close it when 
                // the XmlTextWriter gets closed. 
                //Calling either Flush or Close on yourXmlTextWriter will 
                //call Flush on the underlying stream. Therefore it is OK to call 
                //Close on your XmlTextWriter, because you will get the Flush on the 
                //underlying stream.
                //To solve this problem you could write to a MemoryStream instead, call 
                //Flush on the XmlTextWriter and then Flush on the MemoryStream right 
                //before you start writing the data. The reason for doing this is that you 
                //might want to use a CryptoStream to encrypt the data before sending it to 
                // the host.

                if (needLogContent || needEncryption)
                    memStreamWithCache = new MemoryStream(2000);
                else
                    memStreamWithCache = webReq.GetRequestStream();

                // create xml Writer to be used to fillup the cache stream (memstream)
                // then copy last cache into webReq stream

                xwVerifier = new XmlTextWriter(memStreamWithCache, null);

                // Begin building the document
                xwVerifier.WriteStartDocument();
                xwVerifier.WriteStartElement(kMethodCall);
                xwVerifier.WriteElementString(kMethodName, remoteMethodName);
                xwVerifier.WriteStartElement(kParamsTag);

                foreach (object param in parameters)
                    BrivoTo.ParamToXml(xwVerifier, param, null);
                xwVerifier.WriteEndElement();
                xwVerifier.WriteEndElement();

                xwVerifier.WriteEndDocument();

                xwVerifier.Flush();
                memStreamWithCache.Flush();

                if (needLogContent || needEncryption)
                {
                    // Backup the the request content.
                    memStreamWithCache.Position = 0;
                    StreamReader memRd = new StreamReader(memStreamWithCache);
                    string str = memRd.ReadToEnd();
                    memRd.Close();
                    // backup 
                    requestXmlContent = str;
                    if (needEncryption)
                    {
                        BrivoTo.EncryptString(true, ref str, "myStringKey", 0x4531874F, 12345);
                        requestEncryptedXmlContent = str;
                    }
                    // write the request to http xml request.
                    webReq.Proxy = null;
                    tmpReqStream = webReq.GetRequestStream();
                    xwWebReqStream = new XmlTextWriter(tmpReqStream, new UTF8Encoding());
                    // The writer will append only end elements to a document or start a new document. 
                    // We can only add contents at this point..
                    xwWebReqStream.WriteRaw(str);
                    xwWebReqStream.Flush();

                }

                memStreamWithCache.Close();

            }
            catch (Exception e)
            {
                BrivoTo.NotifyNoDialog(NotificationLevel.Error, TxrpcNotifyId.ConnectionLostToInstrument, "Connection to the instrument has been lost.", e);
                throw new TAXmlRpcException("User not logged in");
            }
            finally
            {
                if (xwVerifier != null) xwVerifier.Close();

                if (xwWebReqStream != null) xwWebReqStream.Close();

                if (tmpReqStream != null) tmpReqStream.Close();

                if (memStreamWithCache != null) memStreamWithCache.Close();

            }
        }

        /// <summary>
        /// Initializes the TAXmlRpcProxyBase object on creation event
        /// </summary>
        public void Initialize()
        {
            timerDelegate = new TimerCallback(OnTimerRegRefresh);
            Assembly callingAssembly = Assembly.GetEntryAssembly();
            if (ServerUrl != null && !connInfoDic.ContainsKey(ServerUrl))
                connInfoDic.Add(ServerUrl, new ConnectionInfo(true));
            if (ServerUrl != null)
                connInfoDic[ServerUrl].AppName = callingAssembly.ManifestModule.ToString();
            // need to set the timeout otherwise client will be dropped automatically.
            ServicePointManager.MaxServicePointIdleTime = 1800000;
            ServicePointManager.SetTcpKeepAlive(true, 1800000, 30000);

            // dirty fix to fix time out problem on webrequest gestresult after sucessful RPC call.
            ServicePointManager.Expect100Continue = false;

            if (BrivoTo.StreamWriter != null) BrivoTo.StreamWriter.Close();

            if (ServerUrl != null)
                sLogPathName = ".\\TAXmlRpcContentDump_" + ServerUrl.Host + "_" + ServerUrl.Port + ".txt";

            if (logContent && saveLogToFile)
            {
                FileInfo fiLogDump = new FileInfo(sLogPathName);
                BrivoTo.StreamWriter = fiLogDump.CreateText();
            }
            WebRequestTimeoutSeconds = WebRequestTimeOutDefaultSeconds;
        }

        /// <summary>
        /// Called when URL to send instrument command had changed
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
        /// get the instrument server connection info from the given URI
        /// </summary>
        public static ConnectionInfo GetConnectionInfo(Uri URL)
        {
            ConnectionInfo conInfo;
            if (connInfoDic.Count > 0 && connInfoDic.TryGetValue(URL, out conInfo))
                return conInfo;
            return null;
        }

        /// <summary>
        /// Get Instrument String
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startup"></param>
        /// <returns></returns>
        public static string GetInstString(string id, InstStartupInfo startup)
        {
            string ret = "";
            if (string.IsNullOrEmpty(id)) return ret;
            if (dicInstStringCache.TryGetValue(id, out ret) && !string.IsNullOrEmpty(ret))
                return ret;
            if (startup != null && !startup.InstOffline && id == "System.Resource.VersionBuildNo")
            {
                ret = (string)TAXmlRpcProxyBase.CallRemoteMethod("system.getString",
                    typeof(string), startup, new object[] { id });
                if (!string.IsNullOrEmpty(ret))
                {
                    dicInstStringCache[id] = ret;
                    return ret;
                }
            }
            else
            {
                if (instStrLib == null || instStrLib.Count == 0)
                {
                    if (string.IsNullOrEmpty(InstStringFileName))
                    {
                        if (startup == null || string.IsNullOrEmpty(startup.InstLanguage))
                            InstStringFileName = string.Format(@"{0}\Strings\Thermal_{1}.str", GetTriosPath(), "en-US");
                        else
                            InstStringFileName = string.Format(@"{0}\Strings\Thermal_{1}.str", GetTriosPath(), startup.InstLanguage);
                    }
                    instStrLib = GetStringLiberary();
                }
                if (instStrLib.ContainsKey(id))
                {
                    dicInstStringCache[id] = instStrLib[id];
                    return instStrLib[id];
                }
                return id;
            }
            return id;
        }

        public static string GetTriosPath()
        {
            string allUsrDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return string.Format(@"{0}\CalroVex\TRIOS", allUsrDir);
        }

        /// <summary>
        /// Get instrument string
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetInstString(string id)
        {
            string ret = "";
            if (string.IsNullOrEmpty(id)) return ret;
            if (dicInstStringCache.TryGetValue(id, out ret) && !string.IsNullOrEmpty(ret))
                return ret;
            return id;
        }
        /// <summary>
        /// Get String liberary
        /// </summary>
        /// <returns></returns>
        static DictionarySr<string, string> GetStringLiberary()
        {
            DictionarySr<string, string> dicLib = new DictionarySr<string, string>();
            if (string.IsNullOrEmpty(InstStringFileName) || !File.Exists(InstStringFileName))
            {
                Debug.Assert(false);
                return dicLib;
            }

            StreamReader streamReader = new StreamReader(InstStringFileName);
            string strLine;
            while (null != (strLine = streamReader.ReadLine()))
            {
                if (strLine.StartsWith("//") || strLine == "")
                    continue;
                strLine = strLine.Replace("\"", "");
                int index = strLine.IndexOf(" ", StringComparison.Ordinal);
                if (index <= 0) continue;
                dicLib[strLine.Substring(0, index)] = strLine.Substring(index + 1);
            }
            streamReader.Close();
            return dicLib;
        }
        /// <summary>
        /// Load string resource from defined cache file
        /// </summary>
        public static void LoadStringResourceFromCacheFile(InstStartupInfo startup)
        {
            string fileBuildRev = "";
            if (!startup.InstOffline)
                fileBuildRev = GetInstString("System.Resource.VersionBuildNo", startup);
            string rscVers = Properties.Settings.Default.ResourceVersion;
            // we always use the string to present the rcv time stamp, it will avoid the adminstror configuration setting comparison confusion.
            XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(DictionarySr<string, string>));
            if (File.Exists(stringFileName))
            {
                TextReader reader = new StreamReader(stringFileName);
                dicInstStringCache = (DictionarySr<string, string>)serializer.Deserialize(reader);
                reader.Close();
            }
            if (string.IsNullOrEmpty(rscVers) || string.Compare(rscVers, fileBuildRev, StringComparison.Ordinal) >= 0)
            {
                Properties.Settings.Default.ResourceVersion = dicInstStringCache["System.Resource.VersionBuildNo"];
                Properties.Settings.Default.Save();
                dicInstStringCache["System.Resource.VersionBuildNo"] = fileBuildRev;
            } else
            {
                using (DictionarySr<string, string> dicStrLiberary = GetStringLiberary())
                {
                    string[] paths = new string[dicInstStringCache.Keys.Count];
                    dicInstStringCache.Keys.CopyTo(paths, 0);
                    foreach (string key in paths)
                    {
                        if (dicStrLiberary.ContainsKey(key)) dicInstStringCache[key] = dicStrLiberary[key];
                    }
                    Properties.Settings.Default.ResourceVersion = dicInstStringCache["System.Resource.VersionBuildNo"];
                    Properties.Settings.Default.Save();
                }
            }
        }
        /// <summary>
        /// Save string resource in defined cache file
        /// </summary>
        public static void SaveStringResourceToCacheFile()
        {
            if (string.IsNullOrEmpty(stringFileName)) return;
            XmlSerializer serializer = new XmlSerializer(typeof(DictionarySr<string, string>));
            TextWriter writer = new StreamWriter(stringFileName);
            serializer.Serialize(writer, dicInstStringCache);
            writer.Close();
            string val;
            if( dicInstStringCache.TryGetValue("System.Resource.VersionBuildNo", out val))
            {
                Properties.Settings.Default.ResourceVersion = val;
                Properties.Settings.Default.Save();
            }
            var exeFilePath = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
            System.Diagnostics.Trace.WriteLine(exeFilePath.FilePath);
        }

        /// <summary>
        /// Server connected as it disconnect, in turn cause subscribers disconnect
        /// </summary>
        /// <param name="conInfo"></param>
        public static void FileServerDisconnectedEvent(ConnectionInfo conInfo)
        {
            if (conInfo.Proxy != null)
                if (ServerDisconnected != null)
                    ServerDisconnected(conInfo, EventArgs.Empty);
        }

        #region TAXmlRpcApi proxies

        [OperationContract]
        [TAMethod(RemoteName = "system.methodList")]
        public string[] system_methodList()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (string[])CallRemoteMethod(mi);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.methodDefs")]
        public object[] system_methodDefs(string MethodName)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (object[])CallRemoteMethod(mi, MethodName);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.methodInfo")]
        public string system_methodInfo(string MethodName)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (string)CallRemoteMethod(mi, MethodName);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.login")]
        public TALoginReplyStruct system_login(TALoginStruct logStru)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (TALoginReplyStruct)CallRemoteMethod(mi, logStru);
        }


        [OperationContract]
        [TAMethod(RemoteName = "system.logout")]
        public bool system_logout(string sessionId)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (bool)CallRemoteMethod(mi, sessionId);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.getDataTypeSource", Description = "Get data definition text from the server.", AllowIntrospection = true, MethodEncryption = true)]
        public string system_getDataTypeSource()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (string)CallRemoteMethod(mi);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.keepAlive", Description = "Kick the XMLRPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        public int system_keepAlive()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            int ret = (int)CallRemoteMethod(mi);
            if (ret > 0)
            {
                timeoutSeconds = ret / 10 > 100 ? 100 : ret / 10;
            }
            return ret;
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.setTimeout", Description = "Set a new timeout in Seconds for the XML-RPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        public int system_setTimeout(int seconds)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            int ret = (int)CallRemoteMethod(mi, seconds);
            if (ret > 0)
            {
                timeoutSeconds = ret > 100 ? 100 : ret;            // value will be return in seconds
            }
            return ret;
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.getTimeout", Description = "Get a current timout setting in Seconds for the XML-RPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        public int system_getTimeout()
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            int ret = (int)CallRemoteMethod(mi);
            timeoutSeconds = ret > 100 ? 100 : ret;
            return ret;
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.saveFile", Description = "Save a file to the instrument current directory ", AllowIntrospection = true, MethodEncryption = true)]
        public bool system_saveFile(string fileName, byte[] data, bool overritten, int offset)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (bool)CallRemoteMethod(mi, fileName, data, overritten, offset);
        }

        [OperationContract]
        [TAMethod(RemoteName = "system.fileXfer", Description = "Transfer file from server to client and use int for offset and buffer size", AllowIntrospection = true, MethodEncryption = true)]
        public byte[] system_fileXfer(string filename, int sOffset, int sBuffsize)
        {
            MethodInfo mi = (MethodInfo)MethodInfo.GetCurrentMethod();
            return (byte[])CallRemoteMethod(mi, filename, sOffset, sBuffsize);
        }

        #endregion TAXmlRpcApi proxies

        #region IDisposable Members

        public void Dispose()
        {
            ServerConnected = null;
            FireProxyUpdated = null;
            ServerDisconnected = null;
        }

        #endregion
        // Quiting via specifical error to close TA applications.
        public static readonly string QUITINGAPP = "QUITINGAPP";
        public static readonly string INCORRECTINSTSERIALNUMBER = "Incorrect instrument serial number";

        /// <summary>
        /// Last instrument string file name
        /// </summary>
        public static string InstStringFileName { get; set; }
        /// <summary>
        /// Last error string
        /// </summary>
        public static string LastError { get; set; }
        /// <summary>
        /// Time out in seconds to wait for a web request response
        /// </summary>
        public static int WebRequestTimeoutSeconds { get; set; }

        /// <summary>
        /// Web request time outin seconds
        /// </summary>
        public static int WebRequestTimeOutDefaultSeconds = 100;

        private static string instAsmFilePath = "";
        /// <summary>
        /// Instrument Assembly file path
        /// </summary>
        public static string InstAsmFilePath
        {
            get { return instAsmFilePath; }
            set { instAsmFilePath = value; }
        }
        /// <summary>
        /// Connect error to close or not.
        /// </summary>
        public static bool ConnectErrorCloseApp { get; set; }

        static DictionarySr<string, string> dicInstStringCache = new DictionarySr<string, string>();
        /// <summary>
        /// Buffer of the RPC string call for offline use.
        /// </summary>
        static RpcObjectsDictionary<string, Object> dicRpcObjectsCache = new RpcObjectsDictionary<string, Object>();

        /// <summary>
        /// Buffer of the RPC calls for offline use.
        /// </summary>
        public static RpcObjectsDictionary<string, Object> DicRpcObjectsCache
        {
            get { return dicRpcObjectsCache; }
            set { dicRpcObjectsCache = value; }
        }

        /// <summary>
        /// Gets and sets if use the instrument share; if false use the new lan share
        /// </summary>
        public static bool UseInstrumentShare { get; set; }
        /// <summary>
        /// Gets and sets whether cache all the http method calls for offline use
        /// </summary>
        public static bool RecordXmlRpcMethodCalls { get; set; }
        /// <summary>
        /// Method information dictionary for the interface Methods
        /// </summary>
        private static readonly Hashtable interfaceMethodInfoDic = new Hashtable();

        /// <summary>
        /// Method information dictionary of the interface proxy in the entry assembly
        /// </summary>
        public static Hashtable InterfaceMethodInfoDic
        {
            get
            {
                if (interfaceMethodInfoDic.Count == 0)
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    if (entryAssembly != null)
                    {
                        foreach (Type type in entryAssembly.GetTypes())
                        {
                            if (type.FullName != null && type.FullName.IndexOf("TAXmlRpcClient.", StringComparison.CurrentCulture) != 0)
                                continue;
                            if (type.Name.IndexOf("InterfaceProxy", StringComparison.CurrentCulture) > 0)
                            {
                                foreach (MethodInfo mi in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                                    interfaceMethodInfoDic.Add(mi.Name, mi);
                                break;
                            }
                        }
                    }
                }
                return interfaceMethodInfoDic;
            }
        }
        /// <summary>
        /// Interface field info dictionary, non-static
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, FieldInfo>> interfaceFieldInfoDicDic = new Dictionary<string, Dictionary<string, FieldInfo>>();
        /// <summary>
        /// URI and ConnectionInformation dictionary
        /// </summary>
        private static readonly Dictionary<Uri, ConnectionInfo> connInfoDic = new Dictionary<Uri, ConnectionInfo>();

        /// <summary>
        /// Connection information dictionary
        /// </summary>
        public static Dictionary<Uri, ConnectionInfo> ConnInfo
        {
            get { return connInfoDic; }
        }
        #region WINDOW REFRESHING APPLICATION

        [DllImport("user32.dll")]
        private static extern int PostMessage(IntPtr hWnd, uint wMsg, UIntPtr wParam, IntPtr lParam);

        #endregion
    }
}
