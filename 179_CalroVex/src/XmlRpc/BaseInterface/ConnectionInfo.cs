/*
 * Holds the login request and reply, endpoint, RPC proxy and keep-alive timer for one connection
 * to an instrument server, and builds the list of value types the connection can exchange. Those
 * types come from two places: top-level structs and enums of the entry assembly, and structs and
 * enums compiled at run time from source text that the server returns through the proxy. The
 * instrument types are compiled lazily on the first read of TypesFromInstrument, and only when a
 * proxy with a server URL is set. ClearTypeArrays or Dispose empties the cached lists so that they
 * can be rebuilt or released.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using CalroVex.XmlRpc.Notify; //NotificationLevel
using System.Runtime.Serialization; //DataContract, DataMember
using System.Threading; //Timer, TimerCallback, Thread
using System.Reflection;
using System.CodeDom.Compiler;
using System.Globalization;

#endregion

namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// Equality and hashing stay reference-based, so two instances with identical login data are
    /// still different keys.
    /// </summary>
    [Serializable]
    public class ConnectionInfo : IDisposable
    {
        #region Members

        private TALoginStruct logInput;  //data transfer to RemoteLogin
        private TALoginReplyStruct logOutput;  //data returned from RemoteLogin
        private bool noDialog = true;
        private AlbeRiaProxyBase rpcProxy;
        private EndpointTestStru endpoint;
        private List<Type> commonDataTypes = new List<Type>();
        private List<Type> typesFromInstrument;
        private Timer timerKeepAlive;
        public InstStartupInfo Startup;

        #endregion

        #region Properties
        public TALoginStruct LoggingInput
        {
            get { return logInput; }
            set { logInput = value; }
        }

        public TALoginReplyStruct LoggingOuput
        {
            get { return logOutput; }
            set { logOutput = value; }
        }

        public bool NoLoginDialog
        {
            get { return noDialog; }
            set { noDialog = value; }
        }

        public AlbeRiaProxyBase Proxy
        {
            get { return rpcProxy; }
            set { rpcProxy = value; }
        }

        /// <summary>
        /// Reads and writes go straight into the reply data, so a later assignment to LoggingOuput
        /// replaces the timeout set here.
        /// </summary>
        public int SessionTimeout
        {
            get { return logOutput.sessionTimeout; }
            set { logOutput.sessionTimeout = value; }
        }

        public string SessionId
        {
            get { return logOutput.sessionID; }
            // Setting null or an empty string also raises the file-server disconnect event for
            // this connection, which is how Dispose stops file transfers.
            set 
            {
                logOutput.sessionID = value;
                if (string.IsNullOrEmpty(value)) AlbeRiaProxyBase.FileServerDisconnectedEvent(this);   //stop file transfer when disconnect
            }
        }

        public string AppName
        {
            get { return logInput.appName; }
            set { logInput.appName = value; }
        }

        public string ComputerName
        {
            get { return logInput.computerName; }
            set { logInput.computerName = value; }
        }

        public bool Master
        {
            get { return logInput.master; }
            set { logInput.master = value; }
        }

        public string LocalIP
        {
            get { return endpoint.LocalIp; }
            set { endpoint.LocalIp = value; }
        }

        public EndpointTestStru Endpoint
        {
            get { return endpoint; }
            set { endpoint = value; }
        }

        public List<Type> CommonDataTypes
        {
            // The entry assembly is scanned only while the list is empty, and the instrument types
            // are merged on every read; the Contains checks keep repeated reads from adding
            // duplicates.
            get
            {
                if (commonDataTypes.Count == 0)
                {
                    Assembly asem = Assembly.GetEntryAssembly();
                    Type[] tps = asem.GetTypes();
                    foreach (Type t in tps)
                    {
                        // Value types cover both structs and enums; nested types are left out of
                        // the entry-assembly scan but not out of the instrument types.
                        if (t.IsValueType && !t.IsNested && !commonDataTypes.Contains(t))
                            commonDataTypes.Add(t);
                    }
                }
                if (TypesFromInstrument != null)
                {
                    foreach (Type t in TypesFromInstrument)
                    {
                        if (t.IsValueType && !commonDataTypes.Contains(t))
                            commonDataTypes.Add(t);
                    }
                }
                return commonDataTypes;
            }
            set { commonDataTypes = value; }
        }

        public List<Type> TypesFromInstrument
        {
            // Reading this can compile server-supplied source and can throw when that source fails
            // to compile; the result is cached until ClearTypeArrays sets the field back to null.
            get
            {
                if (typesFromInstrument == null && rpcProxy != null && rpcProxy.ServerUrl != null)
                {
                    typesFromInstrument = getDataTypesListFromeInstruments(rpcProxy.ServerUrl);
                }
                return typesFromInstrument;
            }
            set { typesFromInstrument = value; }
        }

        public Timer TimerKeepAlive { get; set; }

        #endregion

        #region Apis
        ///<inheritdoc/>
        public ConnectionInfo()
        {
            logInput = new TALoginStruct(0);
            logOutput = new TALoginReplyStruct(0);
            endpoint = new EndpointTestStru();
        }

        ///<inheritdoc/>
        public ConnectionInfo(bool noLoginDialog)
        {
            logInput = new TALoginStruct(0);
            logOutput = new TALoginReplyStruct(0);
            endpoint = new EndpointTestStru();
            noDialog = noLoginDialog;
        }

        ///<inheritdoc/>
        public ConnectionInfo(ConnectionInfo src)
        {
            logInput = src.logInput;
            logOutput = src.logOutput;
            noDialog = src.noDialog;
            rpcProxy = src.rpcProxy;
            endpoint = src.endpoint;
            commonDataTypes = new List<Type>(src.commonDataTypes);
            typesFromInstrument = src.typesFromInstrument;
            TimerKeepAlive = src.TimerKeepAlive;
        }

        ///<inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        ///<inheritdoc/>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current
        /// System.Object.
        /// </summary>
        /// <param name="other"> The System.Object to compare with the current System.Object.</param>
        /// <returns> true if the specified System.Object is equal to the current 
        /// System.Object; otherwise, false.</returns>
        public bool Equals(ConnectionInfo other)
        {
            return base.Equals(other);
        }
        #endregion

        #region ClearTypeArrays

        /// <summary>
        /// Nulling typesFromInstrument makes the next read of TypesFromInstrument recompile from
        /// the server, and the empty commonDataTypes makes the next read of CommonDataTypes rescan
        /// the entry assembly.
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

        #endregion

        #region Utilities

        /// <summary>
        /// Returns an empty list when the connection registered under url has no proxy; otherwise
        /// only the value types of the freshly compiled in-memory assembly are returned.
        /// </summary>
        public static List<Type> getDataTypesListFromeInstruments(Uri url)
        {
            List<Type> tpList = new List<Type>();
            if (AlbeRiaProxyBase.ConnInfo[url].Proxy != null)
            {
                string DefinitionOfStructureAndEnum = GetDataTypeXmlDefinitionFromInstrument(url);

                CodeDomProvider codeProvider = CodeDomProvider.CreateProvider("CSharp");  //"C#", "CSharp
                CompilerParameters options = new CompilerParameters();
                // The generated source may use DataContract and DataMember, so the assembly that
                // defines those attributes is referenced alongside System.dll.
                options.ReferencedAssemblies.Add("System.dll");
                options.ReferencedAssemblies.Add(typeof(DataContractAttribute).Assembly.Location);  //DataContract, DataMember
                options.GenerateInMemory = true;
                CompilerResults result =
                   codeProvider.CompileAssemblyFromSource(options, DefinitionOfStructureAndEnum);
                if (result.Errors.HasErrors)
                {
                    // The message is built as a count followed by one line per error, for example
                    // "2 Errors:" then "Line: 14 - ..." for each error, before it is shown and the
                    // method aborts.
                    string str = result.Errors.Count.ToString(CultureInfo.InvariantCulture) + " Errors:";
                    for (int e = 0; e < result.Errors.Count; e++)
                        str += "\r\nLine: " + result.Errors[e].Line.ToString(CultureInfo.InvariantCulture) +
                               " - " + result.Errors[e].ErrorText;
                    BrivoTo.NotifyDialog(NotificationLevel.Error, 4507, str, null, false, false);
                    throw new Exception(AlbeRiaProxyBase.QUITINGAPP);
                }
                else
                {
                    Assembly a = result.CompiledAssembly;
                    Type[] tpls = a.GetTypes();
                    foreach (Type tp in tpls)
                    {
                        if (tp.IsValueType)
                        {
                            tpList.Add(tp);
                        }
                    }
                }
            }
            return tpList;
        }

        /// <summary>
        /// Get data type and struct information from instrument server
        /// </summary>
        public static string GetDataTypeXmlDefinitionFromInstrument(Uri URL)
        {
            // The server text is patched with plain string replacements so that the C# compiler
            // can accept it: C++ access labels, bare struct declarations, using-namespace and
            // include lines, and ifdef/ifndef directives are rewritten, and LF line ends become
            // CRLF.
            string struc = AlbeRiaProxyBase.ConnInfo[URL].Proxy.system_getDataTypeSource();
            if (struc != null)
            {
                struc = struc.Replace("public:", "public");  //NG has this keyword, B or L does not 2010/09/23
                struc = struc.Replace("\tstruct ", "\tpublic struct ");  //NG has this keyword, B or L does not 2010/09/23
                struc = struc.Replace("//using System", "using System");  //NG has this keyword, B or L does not 2010/09/23
                struc = struc.Replace("using namespace ", "//using namespace ");  //NG has this keyword, B or L does not 2010/09/23
                struc = struc.Replace("#ifdef", "#if");
                struc = struc.Replace("#include ", "//#include ");
                struc = struc.Replace("#ifndef ", "#if !");
                struc = struc.Replace("\n", "\r\n");       //NG instrument does not have this code
            }
            return struc;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The proxy is disposed before SessionId is cleared, and clearing SessionId raises the
        /// file-server disconnect event.
        /// </summary>
        public void Dispose()
        {
            commonDataTypes.Clear();
            if (Proxy != null)
            {
                Proxy.Dispose();
                Proxy = null;
            }
            SessionId = "";
            if(TimerKeepAlive != null)
                TimerKeepAlive.Dispose();
            timerKeepAlive = null;
            // The backing field is checked first, so the property getter below returns the
            // existing list and does not trigger a compilation during disposal.
            if (typesFromInstrument != null)
                TypesFromInstrument.Clear();
        }

        #endregion
    }
}
