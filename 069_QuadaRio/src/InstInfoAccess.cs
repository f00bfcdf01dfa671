using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Windows.Forms;
using CalroVex.Utils;



namespace QuadaRio
{
   #region ProxyStub Interfaces

    /// <summary>
    /// Each live instance holds a lock on QuadaRio.Instance from construction until its finalizer
    /// runs. Release therefore waits for garbage collection, not for the COM client's last Release.
    /// </summary>
    [ComVisible(false)]
    public class ReferenceCountedObject
    {
        public ReferenceCountedObject()
        {
            QuadaRio.Instance.Lock();
        }
        /// <summary>
        /// The finalizer runs on the GC finalizer thread, so Unlock is called from a thread other
        /// than the one that called Lock.
        /// </summary>
        ~ReferenceCountedObject()
        {
            QuadaRio.Instance.Unlock();
        }
    }

    #endregion


    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IInstInfoAccessEvents))]
    [Guid("60F46E9B-7C97-48FD-8679-D15A88A8A0C7")]
    public class InstInfoAccess : ReferenceCountedObject, IInstInfoAccess
    {
        [ComVisible(false)]
        public delegate void FloatPropertyChangingEventHandler(float NewValue, ref bool Cancel);
        public event FloatPropertyChangingEventHandler FloatPropertyChanging;
        private float fField;
        public float FloatProperty
        {
            get { return fField; }
            set
            {
                // A handler sets Cancel to true to veto the change. With no subscriber the new
                // value is always stored.
                bool Cancelled = false;
                if (FloatPropertyChanging != null)
                    FloatPropertyChanging(value, ref Cancelled);
                if (!Cancelled)
                    fField = value;
            }
        }

        #region Constants
        /// <summary>
        /// This must stay equal to the Guid attribute on the class, because
        /// SimpleObjectClassFactory compares the requested riid against it.
        /// </summary>
        internal const string ClassId = "60F46E9B-7C97-48FD-8679-D15A88A8A0C7";
        internal const string InterfaceId = "094F17D4-CF3B-4927-9D76-4B0B06B274C4";
        internal const string EventsId = "2DEEC335-9F52-45D6-BA33-CD1F9B2FD451";
        // The following constants define some common filters and handling of the input data.
        internal const string AnyLocation = " Any Location";
        internal const string AnyType = " Any Type";

        public static UDPMessageListener ListeningObj { get; set; }
        #endregion

        public InstInfoAccess()
        {
        }

        /// <summary>
        /// Only this overload starts the UDP listener. The parameterless constructor, which the
        /// class factory uses, leaves the listener to InitializeListenerObject.
        /// </summary>
        public InstInfoAccess(bool createListener)
        {
            if (createListener)
                ConnectionHelper.CreateListener(false);
        }

        //
        // Register needs to modify behavior for InprocServer most registration utilities along with
        // regasm seem to handle this differently.
        [ComRegisterFunction()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {

            try
            {
                COMHelper.RegasmRegisterLocalServer(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // The exception is rethrown after logging so that registration tooling still sees
                // the failure.
                throw;
            }
        }

        //
        // Unregister must restore the original registry entries. This is important not to impact dual-home
        // clients su as VB6 which expects the LocalServer32 entries for the CLSID
        [ComUnregisterFunction()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Unregister(Type t)
        {
            try
            {
                COMHelper.RegasmUnregisterLocalServer(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        //
        // Methods Start
        // GetThreadID: returns the ThreadID for the entity that invokes this method.
        public Int32 GetThreadID()
        {
            return (Int32)NativeMethod.GetCurrentThreadId();
        }


        //This method returns the current process Id.
        public Int32 GetProcessID()
        {
            return (Int32)NativeMethod.GetCurrentProcessId();
        }

        public DateTime ProcessStartTime()
        {
            // The start time is set lazily on first query if nothing set it earlier, so it can be
            // later than the real process start.
            if (Program.StartTime == default(DateTime))
            {
                Program.StartTime = DateTime.Now;
            }

            return Program.StartTime;
        }

        [Localizable(false)]
        internal List<string> GetTypesFromXmlFile()
        {
            List<string> listTypes = ReadInstrumentXmlFiles();

            // Each promoted name is moved to the front after sorting, so the last one handled ends
            // up first. For example, sorted [ARG2, AresG2, NGDSC, NGTGA] becomes [AresG2, ARG2,
            // NGDSC, NGTGA]. After that, AnyType is inserted ahead of all of them.
            listTypes.Sort();
            int index = listTypes.IndexOf("NGTGA");
            // The test is > 0 rather than >= 0 because an item already at index 0 needs no move.
            // After Insert(0, …) the original entry has shifted by one, which is why RemoveAt uses
            // index + 1.
            if (index > 0)
            {
                listTypes.Insert(0, listTypes[index]);
                listTypes.RemoveAt(index + 1);
            }

            index = listTypes.IndexOf("NGDSC");
            if (index > 0)
            {
                listTypes.Insert(0, listTypes[index]);
                listTypes.RemoveAt(index + 1);
            }

            index = listTypes.IndexOf("ARG2");
            if (index > 0)
            {
                listTypes.Insert(0, listTypes[index]);
                listTypes.RemoveAt(index + 1);
            }

            index = listTypes.IndexOf("AresG2");
            if (index > 0)
            {
                listTypes.Insert(0, listTypes[index]);
                listTypes.RemoveAt(index + 1);
            }

            // This instrument is not used anymore
            index = listTypes.IndexOf("Analysis");
            // Only the first occurrence is removed, so a name listed in several files can still
            // appear again.
            if (index >= 0)
                listTypes.RemoveAt(index); // Remove the string


            // This instrument is not used anymore
            index = listTypes.IndexOf("NGSDT");
            if (index >= 0)
                listTypes.RemoveAt(index); // Remove the string

            // This instrument is not used anymore
            index = listTypes.IndexOf("NGSA");
            if (index >= 0)
                listTypes.RemoveAt(index); // Remove the string

            listTypes.Insert(0, AnyType);

            return listTypes;
        }

        private List<string> ReadInstrumentXmlFiles()
        {
            var instrumentTypeList = new List<string>();

            // Only files matching Instrument*.xml in the startup folder are read. If there are
            // none, the current directory is used instead.
            string[] xmlFiles = Directory.GetFiles(Application.StartupPath, "Instrument*.xml");

            // This if statement is used when running tests. Not needed otherwise.            
            if (xmlFiles.Length == 0)
            {
                xmlFiles = Directory.GetFiles(System.IO.Directory.GetCurrentDirectory(), @"Instrument*.xml");
            }

            foreach (string f in xmlFiles)
            {
                var instrumentXmlDoc = new XmlDocument();
                try
                {
                    instrumentXmlDoc.Load(@f);
                    // The name comparison is case-insensitive. Every direct child named
                    // "instrument" contributes its full text value, and duplicates across files
                    // are kept.
                    if (instrumentXmlDoc.DocumentElement != null && !instrumentXmlDoc.DocumentElement.HasChildNodes)
                    {
                        continue;
                    }

                    if (instrumentXmlDoc.DocumentElement != null)
                        instrumentTypeList.AddRange(instrumentXmlDoc.DocumentElement.ChildNodes.Cast<XmlNode>()
                            .Select(child => child.CreateNavigator())
                            .Where(nav => nav.Name.ToLower() == "instrument")
                            .Select(nav => nav.Value));

                }
                catch (Exception ex)
                {
                    // A file that fails to load only shows a message box and is skipped, so one
                    // bad file does not stop the others. In a service with no desktop, this box
                    // may block the calling thread.
                    TAMessageBox.Show(String.Format(Properties.Resources.InstInfoAccess_ReadInstrumentXmlFiles_Failed_to_load_xml_file__0__for_instrument_type___1_, @f, ex.Message),
                   "CalroVex TRIOS", MessageBoxIcon.Information, "");
                }
            }

            return instrumentTypeList;
        }

        // GetInstrumentInfoArrayXml: This method returns the NGUdpData for calrovex connected to the PC.
        // Providing instType and instLocation filters the returning arrary of NGUdpData returned. Any instrument matching that filter is
        //that is returned.

        public String GetInstrumentInfoArrayXml(String instType, String instLocation)
        {
            // The broadcast query only prompts fresh replies. The result is built at once from
            // whatever is already cached, so replies to this query show up only on a later call.
            UDPMessageListener.SendQueryGetAll();

            List<INSTRUMENT_DATA> instArray = GetInstInfoArray(instType, instLocation);
            return SerializeToString(instArray);
        }

        public static DictionarySr<string, INSTRUMENT_DATA> GetNGInstInfoDic(string typeFilter)
        {
            var instArray = GetInstInfoArray(typeFilter, AnyLocation);

            var instInfoDict = new DictionarySr<string, INSTRUMENT_DATA>();
            foreach (var instInfo in instArray)
            {
                // A later entry with the same serial overwrites an earlier one.
                instInfoDict[instInfo.sInstSerial] = instInfo;
            }

            return instInfoDict;
        }
        public static List<INSTRUMENT_DATA> GetInstInfoArray(string instType, string instLocation)
        {
            var instArray = new List<INSTRUMENT_DATA>();
            try
            {
                // The wait and release are paired in try/finally so that the mutex is released
                // even if the type lookup throws.
                UDPMessageListener.accessMutex.WaitOne();

                // only return NG instrumnets
                foreach (var inst in InstInfo.SerialNoInstDataLookup)
                {
                    // If serial number is empty or IP = 0,ignore this entry
                    if (String.IsNullOrEmpty(inst.Value.sInstSerial) || inst.Value.nInstIp == 0)
                        continue; // continue iterating (while discard this entry

                    uint ModuleId = inst.Value.nInstModuleId;

                    if (!ConnectionHelper.isNGInstrument((ConnectionHelper.TA_ID)ModuleId)) continue; // drop non NG instruments

                    string sNGType;

                    // an entry exists for this serial number, must be sure is within range of nInstType.
                    if( (inst.Value.nInstModuleId > 100 && inst.Value.nInstModuleId < 107) ||
                        (inst.Value.nInstModuleId > 200 && inst.Value.nInstModuleId < 230))
                        sNGType = ((UDPMessageListener.TA_ID)inst.Value.nInstModuleId).ToString();
                    else
                        sNGType = UDPMessageListener.InstTypeTable[(int)ModuleId];

                    // The type filter is a case-insensitive substring test of instType against the
                    // type name. For example, "NGTGA,NGDSC" matches both types, and "NGTGA" also
                    // matches any type name contained in it.
                    if (instType.ToLower().Contains(sNGType.ToLower()) || instType == AnyType) //use any type filter
                    {
                        // Unlike the type filter, the location filter is an exact, case-sensitive
                        // match.
                        if (instLocation == inst.Value.sInstLocation || instLocation == AnyLocation)//use any type filter
                        {
                            instArray.Add(inst.Value);
                        }
                    }
                }
            }
            finally
            {
                UDPMessageListener.accessMutex.ReleaseMutex();
            }

            return instArray;
        }

        /// <summary>
        /// get IPSerialNoLookupXml
        /// </summary>
        /// <returns></returns>
        public String GetIPSerialNoLookupXml()
        {
            UDPMessageListener.SendQueryGetAll();

            UDPMessageListener.accessMutex.WaitOne();
            string data = SerializeToString(InstInfo.IpSerialNoLookup);
            // This release is not in a finally block, so an exception during serialization leaves
            // the mutex held by this thread.
            UDPMessageListener.accessMutex.ReleaseMutex();

            return data;
        }

        /// <summary>
        /// Get SubInfoDictionaryXml
        /// </summary>
        /// <returns></returns>
        public String GetSubInfoDictionaryXml()
        {
            UDPMessageListener.SendQueryGetAll();

            UDPMessageListener.accessMutex.WaitOne();
            string data = SerializeToString(UDPMessageListener.SubInfoDic);
            UDPMessageListener.accessMutex.ReleaseMutex();

            return data;

        }

        /// <summary>
        /// Verify single NG instrumnet
        /// </summary>
        /// <param name="IpAddress"></param>
        /// <returns></returns>
        public String VerifyInstInfo(string IpAddress)
        {
            INSTRUMENT_DATA retData = GetInstDataFromIP(IpAddress, true);
            if (retData == null)
                return String.Empty;

            if (String.IsNullOrEmpty(retData.sInstSerial))
                return String.Empty;

            return SerializeToString(retData);
        }


        /// <summary>
        /// GetInstrumentInfoXml: Get instrument information includes IP address
        /// </summary>
        /// <param name="instSerialNumber"> instrument serial number</param>
        /// <param name="mustWait">Wait n second for the instrument information</param>
        /// <returns></returns>
        public String GetInstrumentInfoXml(string instSerialNumber, bool mustWait)
        {
            INSTRUMENT_DATA datRet = GetInstrumentInfo(instSerialNumber, mustWait);
            if (datRet == null)
                return string.Empty;

            return SerializeToString(datRet);
        }

        /// <summary>
        /// GetInstrumentInfo: Get instrument information includes IP address
        /// </summary>
        /// <param name="instSerialNumber"> instrument serial number</param>
            /// <param name="mustWait">Wait n second for the instrument information</param>
        /// <returns></returns>
        public INSTRUMENT_DATA GetInstrumentInfo(string instSerialNumber, bool mustWait)
        {
            INSTRUMENT_DATA instNgData = null;

            // This read and the retry reads below do not take accessMutex.
            InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out instNgData);

            bool dataOld = true;
            // If we don't get a result, or if data looks too old to trust, 
            // re-query instrument serial number lookup using UDP.

            if (instNgData == null || (dataOld = IsOutDated(instNgData.tmRcv)))
            {
                UDPMessageListener.SendQueryByInstrumentSerialNumber(instSerialNumber);

                int retryCount = 20;

                // The first loop waits at most about 20 × 10 ms = 200 ms. Data that is present but
                // 10 s or older does not end the loop, which keeps waiting for a fresh reply.
                while (retryCount-- > 0)
                {
                    Thread.Sleep(10);

                    InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out instNgData);

                    if (instNgData != null && !(dataOld = IsOutDated(instNgData.tmRcv)))
                        break;

                    // fire the query off again on the fourth and twelfth retries
                    if (retryCount == 16 || retryCount == 8)
                        UDPMessageListener.SendQueryByInstrumentSerialNumber(instSerialNumber);
                }
            }

            // Stale data found by this loop is still returned once it times out. Callers may
            // therefore get an entry older than 10 s, or null.
            if (mustWait && ((instNgData == null) || dataOld))  // Wait 20 seconds total for response
            {
                int retry = 20;
                do
                {
                    Thread.Sleep(1000);
                    InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out instNgData);

                    if(instNgData != null)
                        dataOld = IsOutDated(instNgData.tmRcv);
                }
                while (--retry > 0 && ((instNgData == null) || dataOld));
            }
            return instNgData;
        }

        /// <summary>
        /// GetSerialNoInstInfoLookupXml: Return instrument information.
        /// </summary>
        /// <returns></returns>
        public String GetSerialNoInstInfoLookupXml()
        {
            UDPMessageListener.accessMutex.WaitOne();
            string data = SerializeToString(InstInfo.SerialNoInstDataLookup);
            UDPMessageListener.accessMutex.ReleaseMutex();
            return data;
        }

        /// <summary>
        /// GetInstDataFromIP : Get Instrument Data from IP
        /// </summary>
        /// <param name="ipAddress">NG IP Address</param>
        /// <param name="queryMultiple">System will try 20 more times in 50 milliseconds in ase of instrument with give IP is busy</param>
        /// <returns></returns>
        public INSTRUMENT_DATA GetInstDataFromIP(string ipAddress, bool queryMultiple)
        {
            string retSerial = string.Empty;
            bool found = false;
            INSTRUMENT_DATA instData = null;

            UDPMessageListener.accessMutex.WaitOne();
            // Ports 8080 and 8081 are kept as part of the key. Any other address is reduced to
            // host plus ":0", matching the form IpSerialNoLookup uses for plain entries.
            string ipPort = ipAddress.EndsWith("8080") || ipAddress.EndsWith("8081") ? ipAddress : ipAddress.Split(':')[0] + ":0";

            if (InstInfo.IpSerialNoLookup.ContainsKey(ipPort))
            {
                retSerial = InstInfo.IpSerialNoLookup[ipPort];
                InstInfo.SerialNoInstDataLookup.TryGetValue(retSerial, out instData);

                if(instData != null && !IsOutDated(instData.tmRcv))
                    found = true;
            }
            UDPMessageListener.accessMutex.ReleaseMutex();

            if (found)
                return instData;
            else if (ListeningObj == null || UDPMessageListener.IsUdpSocketsClosed)
            {
                try
                {
                    ConnectionHelper.CreateListener(true);
                }
                catch (Exception e)
                {
                    // Only the "Singleton violation" message aborts. Any other listener failure is
                    // swallowed and the query is still sent.
                    if (e.Message == "Singleton violation") // there is a listner already on QuadaRio instance
                    {
                        TAMessageBox.Show(Properties.Resources.MultipleListener, Properties.Resources.FailedToStart, MessageBoxIcon.Error, "");

                        return instData;
                    }
                }
            }

            if (ipAddress.Contains(":"))
            {
                ipAddress = ipAddress.Split(':')[0];
            }

            // Any port is stripped, so the direct query goes to the host alone while the lookup
            // key keeps the port form.
            UDPMessageListener.SendQueryByInstrumentIpDirect(ipAddress);

            if (queryMultiple)
            {
                // If no success, then try to query 20 times, 50 msec each.
                int retryCount = 20;
                while (retryCount-- > 0)
                {
                    Thread.Sleep(50);

                    UDPMessageListener.accessMutex.WaitOne();
                    found = InstInfo.IpSerialNoLookup.ContainsKey(ipPort) &&
                        InstInfo.SerialNoInstDataLookup.TryGetValue(InstInfo.IpSerialNoLookup[ipPort], out instData) &&
                        instData != null && !IsOutDated(instData.tmRcv);
                    UDPMessageListener.accessMutex.ReleaseMutex();

                    //if the ip is found means we got serial number    
                    if (found)
                    {
                        // These reads happen after the mutex has been released.
                        retSerial = InstInfo.IpSerialNoLookup[ipPort];
                        InstInfo.SerialNoInstDataLookup.TryGetValue(retSerial, out instData);
                        break;
                    }

                    // fire the query off again on the fourth and twelfth retries
                    if (retryCount == 16 || retryCount == 8)
                        UDPMessageListener.SendQueryByInstrumentIpDirect(ipAddress);
                }
            }

            return instData;
        }

        //
        // Conversion Utilities
        [XmlInclude(typeof(INSTRUMENT_DATA))]
        public static string SerializeToString(object obj)
        {
            var serializer = new XmlSerializer(obj.GetType());
            using (var stringWriter = new StringWriter())
            {
                serializer.Serialize(stringWriter, obj);
                return stringWriter.ToString();
            }
        }

        public bool IsOutDated(int time_t)
        {
            // time_t is read as whole seconds since the Unix epoch in UTC. The subtraction uses
            // local DateTime.Now against a UTC value, so the age is off by the machine's UTC
            // offset.
            DateTime test = new DateTime(time_t * (long)10000000 + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
            TimeSpan interval = DateTime.Now - test;
            // Anything aged 10 s or more counts as outdated. Future timestamps give a negative
            // interval and count as fresh.
            if (interval.TotalSeconds < 10) //Make sure the data is less than 10 secs old. otherwise need to update
                return false;
            return true;
        }
    }


}
