/*
 * Holds one discovered instrument's connection and status record as a value type. An instance is
 * built in one of three ways: empty with a language, as a copy made by serializing another
 * instance to a string and back, or from an INSTRUMENT_DATA packet through GetInstAccess. A master
 * PC address arrives as a raw 32-bit number. getMasterIP turns it into a cached name or dotted
 * text without touching the network. getMasterNameByIP pings the host first, then asks the Windows
 * DNS API for a PTR record through ReverseIPLookup and DnsGetPtrRecord, and falls back to the
 * dotted text when either step fails. GetInstTypeName maps model codes to display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace QuadaRio

{
    /// <summary>
    /// Because this is a struct, plain assignment copies every field, so a copy held by a UI
    /// control's Tag changes independently of the one it came from.
    /// </summary>
    public struct INST_ACCESS
    {
        public string name;                // instrument name
        public string instSerialNo;        // instrument serial #
        public string location;            // location
        public string type;                // type of instrument (DMA2980, etc...)
        /// <summary>
        /// Localizable(false) tells designer and localization tooling not to treat this string as
        /// translatable text.
        /// </summary>
        [Localizable(false)]
        public string language;            // language (response from FindMasterInstrument call()
        [Localizable(false)]
        public string dotIP;               // instrument IP address
        public int portNo;	                // port number
        public int nAccy;                  // accessories
        public bool beMaster;              // Is the current instrument a Master instrument?
        public bool myFavorite;            // flag for if the user has previously designated that this is a "favorite" instrument
        public DateTime connected;         // connection time
        public string userLevel;           // Normal/User/Administrator
        public bool offline;               // offline flag
        public string instVersion;         // firmware version
        public string CabinetSerialNumber;

        public bool lastAccessed;          // flag for if user has accessed this instrument last (regardless of faster discovery process)

        public string masterUserName;      // value sent to support TMA2000 
        public string masterMachineName;   // value sent to support TMA2000 

        // data below cannot be edited directly
        internal float temperature;       // temperature
        internal string tempUnit;         // C, F or K
        internal string instStatus;       // status string from UDP
        internal string instProcedureEndStatus;   // status of procedure ending
        internal string instCurrentSegment;   // segment where the procedure has ended
        internal string masterPC;          // master PC name
        internal uint modelType;           // 44(ID_SDT2960) is sdt
        public bool editable;       

        /// <summary>
        /// 12 is the PTR record type from the DNS standard, and 0 requests a standard query with no
        /// option flags.
        /// </summary>
        private const short DNS_TYPE_PTR = 12;
        private const int DNS_QUERY_STANDARD = 0;

        /// <summary>
        /// Binds the wide-character DnsQuery_W. On success, ppQueryResultsSet receives a native
        /// linked list of records, which the caller must release with DnsRecordListFree.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Dnsapi.dll", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        private static extern int DnsQuery(
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
            string lpstrName,
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            short wType,
           [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            int options,
            IntPtr pExtra,
            ref IntPtr ppQueryResultsSet,
            IntPtr pReserved);

        /// <summary>
        /// The freeType argument selects how the list is released; DnsGetPtrRecord passes 1, the
        /// value that frees a whole record list.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Dnsapi.dll", EntryPoint = "DnsRecordListFree", SetLastError = true)]
        private static extern void DnsRecordListFree(
            IntPtr pRecordList,
            int freeType);

        /// <summary>
        /// Assigns every field, as a struct constructor must. An instance starts offline, with type
        /// "Undefined", no connection time and only the given language set.
        /// </summary>
        public INST_ACCESS(string language)
        {
            name = "";
            instSerialNo = "";
            location = "";
            type = "Undefined";
            this.language = language;
            dotIP = "";
            portNo = 0;
            nAccy = 0;
            beMaster = false;
            myFavorite = false;
            connected = DateTime.MinValue;
            // userLevel is stored in scrambled form, ending in DoScramble's three-character end
            // mark, so readers must call DoScramble(value, false) to get the plain level.
            userLevel = Program.DoScramble("Normal", true);
            offline = true;
            instVersion = "";
            CabinetSerialNumber = "";
            lastAccessed = false;
            temperature = 0;
            tempUnit = "";
            instStatus = "";
            masterPC = "";
            editable = false;
            modelType = 0;
            instProcedureEndStatus = "";
            instCurrentSegment = "";
            masterUserName = "";
            masterMachineName = "";
        }
        /// <summary>
        /// Copies another boxed INST_ACCESS by serializing it to a string and deserializing the
        /// result. The final assignment to this replaces every field of the new value in one step.
        /// </summary>
        public INST_ACCESS(Object otherINST_ACCESS)
        {
            // The check compares only the type name's ending, and Debug.Assert has no effect in
            // release builds.
            if (!otherINST_ACCESS.GetType().ToString().EndsWith("INST_ACCESS"))
                System.Diagnostics.Debug.Assert(false, "Must be type INST_ACCESS");

            // The round trip depends on InstInfoAccess and ConnectionHelper agreeing on the string
            // format for this type.
            string serializedString = InstInfoAccess.SerializeToString(otherINST_ACCESS);
            var newAccess = ConnectionHelper.DeserializeString(serializedString, typeof(INST_ACCESS));
            this = (INST_ACCESS)newAccess;
        }

        // this conversion component must be here because of the dotIP and InstrumentLanguage change
        // we don't want to create dependancy on some specific classes.
        public static INST_ACCESS GetInstAccess(INSTRUMENT_DATA instInfo)
        {
            // Language code 0 means the instrument reported none, so en-US is used. Any other code
            // is resolved to a culture name.
            string language = instInfo.nInstLanguage == 0 ? "en-US" : ConnectionHelper.GetLanguageName(instInfo.nInstLanguage, true);
            var instAccess = new INST_ACCESS(language);

            // Any nonzero master address sets beMaster.
            instAccess.beMaster = instInfo.nMasterIP == 0 ? false : true;
            instAccess.dotIP = new System.Net.IPAddress((long)instInfo.nInstIp).ToString();
            instAccess.instSerialNo = instInfo.sInstSerial;
            instAccess.instVersion = instInfo.InstrumentVersion;
            instAccess.location = instInfo.sInstLocation;
            instAccess.nAccy = (int)instInfo.nAccy;
            instAccess.name = instInfo.sInstName;
            instAccess.offline = instInfo.bOffline;
            instAccess.portNo = instInfo.PortNumber;
            instAccess.type = instInfo.sModel;
            // tmRcv counts seconds since the Unix epoch. Multiplying by 10,000,000 converts it to
            // ticks, and adding the epoch's ticks gives a UTC time. For example, tmRcv 60 gives
            // 00:01:00 UTC on the epoch day.
            DateTime ConnectTime = new DateTime(instInfo.tmRcv * 10000000L + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
            instAccess.connected = ConnectTime;
            instAccess.temperature = instInfo.fTemp;
            instAccess.tempUnit = instInfo.TemperatureUnits;
            instAccess.instStatus = instInfo.sInstState;
            instAccess.instProcedureEndStatus = instInfo.sProcEndStatus;
            instAccess.instCurrentSegment = instInfo.sCurrentSegment;
            instAccess.modelType = instInfo.nInstModuleId;
            instAccess.masterUserName = instInfo.MasterUserName;
            instAccess.masterMachineName = instInfo.MasterPCName;
            // The packet carries no user level, so each converted record restarts at the scrambled
            // "Normal" level.
            instAccess.userLevel = Program.DoScramble("Normal", true);
            // This fills masterPC from the cache or from dotted text only, so building a record
            // never waits on ping or DNS.
            instAccess.masterPC = getMasterIP(instInfo.nMasterIP);
            return instAccess;
        }

        /// <summary>
        /// Static and unlocked, so it is shared by all instances. getMasterIP reads it, and a hit
        /// returns the stored name in place of dotted text.
        /// </summary>
        static Dictionary<UInt32, String> masterNameLoockup = new Dictionary<UInt32, String>();
        public static String getMasterIP(UInt32 masterIP)
        {
            String MasterPC;
            // Both 0 and 0xFFFFFFFF mean the instrument has no master, and give an empty string.
            if (masterIP == 0 || masterIP == 0xFFFFFFFF)
            {
                MasterPC = ""; // no master for this instrument
            }
            else if(masterNameLoockup.ContainsKey(masterIP))
            {
                MasterPC = masterNameLoockup[masterIP];
            }
            else
            {
                byte[] bytes = BitConverter.GetBytes(masterIP);
                MasterPC = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
            }
            return MasterPC;
        }

        /// <summary>
        /// Returns "" when there is no master, the PTR host name when the address answers a ping
        /// and has a reverse record, and the dotted address in every other case, including any
        /// exception.
        /// </summary>
        public static String getMasterNameByIP(UInt32 masterIP)
        {
            if (masterIP == 0 || masterIP == 0xFFFFFFFF)
            {
                return ""; // no master for this instrument
            }

            // first convert it to '.' notation.
            byte[] bytes = BitConverter.GetBytes(masterIP);
            // A four-number dotted string always parses as IPv4.
            string ip_string = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]); ;

            // try to do a reverse look up now..
            try
            {
                IPAddress ipAddress = System.Net.IPAddress.Parse(ip_string);
                // if it is V6 just return it. 
                if(ipAddress.AddressFamily == AddressFamily.InterNetworkV6) 
                {
                    return ip_string;
                }

                // The ping is a reachability gate: a host that does not answer is not looked up in
                // DNS.
                using (Ping ping = new System.Net.NetworkInformation.Ping())
                {
                PingOptions options = new PingOptions();
                options.DontFragment = true;
                string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                // The 20 ms timeout bounds how long a dead host can stall the caller. A host
                // slower than that is treated as unreachable and returns dotted text.
                int timeout = 20;
                PingReply reply = ping.Send(ip_string, timeout, buffer, options);
                if (IPStatus.Success != reply.Status)
                    return ip_string;
                // ReverseIPLookup returns null when no PTR record exists, and the null-coalescing
                // operator then falls back to the dotted address.
                return ReverseIPLookup(System.Net.IPAddress.Parse(ip_string)) ?? ip_string;
                }
            }
            catch
            {
                // This catches ping failures as well as the Win32Exception thrown by
                // DnsGetPtrRecord for DNS errors.
                return ip_string;
            }
        }

        public static string ReverseIPLookup(IPAddress ipAddress)
        {
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException("IP address is not IPv4.", "ipAddress");
            string domain = string.Join(".", ipAddress.GetAddressBytes().Reverse().Select(b => b.ToString()))
                   + ".in-addr.arpa";
            return DnsGetPtrRecord(domain);
        }
        private static string DnsGetPtrRecord(string domain)
        {
            // Declare variables.
            IntPtr pQueryResults = IntPtr.Zero;

            // The finally block frees the native list on every exit: the early return inside the
            // loop, the null returns and a thrown Win32Exception.
            try
            {
                // Perform a DNS query for a PTR record.
                int result = DnsQuery(domain,
                   DNS_TYPE_PTR,
                   DNS_QUERY_STANDARD,
                   IntPtr.Zero,
                   ref pQueryResults,
                   IntPtr.Zero);

                // The code treats this result as "no record" and returns null, so callers fall
                // back to other text. Any other nonzero result is raised as a Win32Exception
                // carrying that code.
                if (result == 9003) // no records found
                    return null;

                // If the DnsQuery returned an error,
                // throw an exception.
                if (result != 0)
                    throw new Win32Exception(result);

                // Walks the linked list through pNext, skipping records of other types, and
                // returns the host name of the first PTR record found.
                var dnsRecord = new DnsRecordPtr();
                var ptr = pQueryResults;
                while (ptr != IntPtr.Zero)
                {
                    // PtrToStructure copies the native record header into DnsRecordPtr. For a PTR
                    // record, pNameHost is the first field of the record data.
                    dnsRecord = (DnsRecordPtr)Marshal.PtrToStructure(ptr, typeof(DnsRecordPtr));
                    if (dnsRecord.wType == DNS_TYPE_PTR)
                        return Marshal.PtrToStringUni(dnsRecord.pNameHost);
                    ptr = dnsRecord.pNext;
                }
                return null;
            }
            finally
            {
                if (pQueryResults != IntPtr.Zero)
                    DnsRecordListFree(pQueryResults, 1);
            }
        }

        public String InstTypeName
        {
            get
            {
                // Delegates to the static mapping, so the same code always yields the same display
                // text.
                return GetInstTypeName(type);
            }
        }

        [Localizable(false)]
        public static String GetInstTypeName([Localizable(false)] String type)
        {
            // Discovery and HR codes map to localized resource strings. HPTGA750 and HPTGA75 map
            // to hyphenated names, the listed legacy names map to an empty string, and any other
            // code is returned unchanged. For example, "HPTGA750" gives "HP-TGA750", but
            // "HP-TGA750" itself gives "".
            switch (type)
            {
                case "NGDSC":
                    return Properties.Resources.DiscoveryDSC;
                case "NGTGA":
                    return Properties.Resources.DiscoveryTGA;
                case "NGSA":
                    return Properties.Resources.DiscoverySA;
                case "NGSDT":
                    return Properties.Resources.DiscoverySDT;
                case "NGDMA":
                    return Properties.Resources.DiscoveryDMA;
                case "NGTMA":
                    return Properties.Resources.DiscoveryTMA;

                case "DHR1":
                    return Properties.Resources.DiscoveryHR1;
                case "DHR2":
                    return Properties.Resources.DiscoveryHR2;
                case "DHR3":
                    return Properties.Resources.DiscoveryHR3;
                case "HR10":
                    return Properties.Resources.DiscoveryHR10;
                case "HR20":
                    return Properties.Resources.DiscoveryHR20;
                case "HR30":
                    return Properties.Resources.DiscoveryHR30;
                case "ElectroForce":
                    return Properties.Resources.ElectroForceDMA;
                // all legacy names 
                case "HPTGA750": return "HP-TGA750";
                case "HPTGA75": return "HP-TGA75";
                // These cases fall through together to the empty-string result.
                case "MercuryDSC":
                case "MercurySDT":
                case "MercuryTGA":
                case "MercuryTMA":
                case "RuboTGA":
                case "DSC2500M":
                case "DSC250M":
                case "DSC25M":
                case "X3 DSC":
                case "MercuryDSCMultiSample":
                case "HPTGA":
                case "HP-TGA750":
                case "HP-TGA75":
                    return string.Empty;
                default:
                    return type;
            }
        }

        /// <summary>
        /// Field order mirrors the native DNS record header so that Marshal.PtrToStructure lands
        /// pNext, wType and pNameHost at the right offsets. pName is not read.
        /// </summary>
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
    }

        
}
