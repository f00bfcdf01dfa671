/*
 * Holds one instrument's connection record and builds it from discovered INSTRUMENT_DATA.
 * GetInstAccess copies the discovery fields and turns the raw master IP into a display string
 * through getMasterIP. getMasterNameByIP goes further: it pings the master and, if it answers,
 * resolves its host name with a reverse DNS query. That query goes through ReverseIPLookup and
 * DnsGetPtrRecord into the native DnsQuery_W and DnsRecordListFree calls. GetInstTypeName maps
 * model codes to localized display names, and InstTypeName applies it to the current type.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QuadaRio
{
	public struct INST_ACCESS
	{
		/// <summary>
		/// Managed view of the header of a native DNS record, which Marshal.PtrToStructure reads.
		/// The field order must stay as it is so that pNext and pNameHost land at the right
		/// offsets. For a PTR record, pNameHost points to the target host name as a Unicode string.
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

		private string nameValue;

		private string instSerialNoValue;

		private string locationValue;

		private string typeValue;

		private string languageValue;

		private string dotIPValue;

		private int portNoValue;

		private int nAccyValue;

		private bool beMasterValue;

		private bool myFavoriteValue;

		private DateTime connectedValue;

		private string userLevelValue;

		private bool offlineValue;

		private string instVersionValue;

		private string cabinetSerialNumberValue;

		private bool lastAccessedValue;

		internal float temperature;

		internal string tempUnit;

		internal string instStatus;

		internal string instProcedureEndStatus;

		internal string instCurrentSegment;

		internal string masterPC;

		private string masterUserNameValue;

		private string masterMachineNameValue;

		internal uint modelType;

		public bool editable;

		/// <summary>
		/// Static cache of master IP to display name, shared by every value of this struct.
		/// getMasterIP checks it before formatting a dotted address.
		/// </summary>
		private static Dictionary<uint, string> masterNameLoockup = new Dictionary<uint, string>();

		public string InstTypeName => GetInstTypeName(type);

		public string name
		{
			get
			{
				return nameValue;
			}
			set
			{
				nameValue = value;
			}
		}

		public string instSerialNo
		{
			get
			{
				return instSerialNoValue;
			}
			set
			{
				instSerialNoValue = value;
			}
		}

		public string location
		{
			get
			{
				return locationValue;
			}
			set
			{
				locationValue = value;
			}
		}

		public string type
		{
			get
			{
				return typeValue;
			}
			set
			{
				typeValue = value;
			}
		}

		[Localizable(false)]
		public string language
		{
			get
			{
				return languageValue;
			}
			set
			{
				languageValue = value;
			}
		}

		[Localizable(false)]
		public string dotIP
		{
			get
			{
				return dotIPValue;
			}
			set
			{
				dotIPValue = value;
			}
		}

		public int portNo
		{
			get
			{
				return portNoValue;
			}
			set
			{
				portNoValue = value;
			}
		}

		public int nAccy
		{
			get
			{
				return nAccyValue;
			}
			set
			{
				nAccyValue = value;
			}
		}

		public bool beMaster
		{
			get
			{
				return beMasterValue;
			}
			set
			{
				beMasterValue = value;
			}
		}

		public bool myFavorite
		{
			get
			{
				return myFavoriteValue;
			}
			set
			{
				myFavoriteValue = value;
			}
		}

		public DateTime connected
		{
			get
			{
				return connectedValue;
			}
			set
			{
				connectedValue = value;
			}
		}

		public string userLevel
		{
			get
			{
				return userLevelValue;
			}
			set
			{
				userLevelValue = value;
			}
		}

		public bool offline
		{
			get
			{
				return offlineValue;
			}
			set
			{
				offlineValue = value;
			}
		}

		public string instVersion
		{
			get
			{
				return instVersionValue;
			}
			set
			{
				instVersionValue = value;
			}
		}

		public string CabinetSerialNumber
		{
			get
			{
				return cabinetSerialNumberValue;
			}
			set
			{
				cabinetSerialNumberValue = value;
			}
		}

		public bool lastAccessed
		{
			get
			{
				return lastAccessedValue;
			}
			set
			{
				lastAccessedValue = value;
			}
		}

		public string masterUserName
		{
			get
			{
				return masterUserNameValue;
			}
			set
			{
				masterUserNameValue = value;
			}
		}

		public string masterMachineName
		{
			get
			{
				return masterMachineNameValue;
			}
			set
			{
				masterMachineNameValue = value;
			}
		}

		[DllImport("Dnsapi.dll", EntryPoint = "DnsQuery_W", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int DnsQuery(string lpstrName, short wType, int options, IntPtr pExtra, ref IntPtr ppQueryResultsSet, IntPtr pReserved);

		[DllImport("Dnsapi.dll", EntryPoint = "DnsRecordListFree", SetLastError = true)]
		private static extern void DnsRecordListFree(IntPtr pRecordList, int freeType);

		/// <summary>
		/// Starting state of a blank record: empty strings, type "Undefined", offline, never
		/// connected (DateTime.MinValue) and not master. Only language comes from the caller.
		/// </summary>
		public INST_ACCESS(string language)
			: this()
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
			userLevel = Program.DoScramble("Normal", true);
			offline = true;
			instVersion = "";
			CabinetSerialNumber = "";
			lastAccessed = false;
			temperature = 0f;
			tempUnit = "";
			instStatus = "";
			masterPC = "";
			editable = false;
			modelType = 0u;
			instProcedureEndStatus = "";
			instCurrentSegment = "";
			masterUserName = "";
			masterMachineName = "";
		}

		/// <summary>
		/// Gets its state from an XML round trip: the argument is serialized with InstInfoAccess
		/// and the result is deserialized as INST_ACCESS, so only what survives that round trip
		/// carries over.
		/// </summary>
		public INST_ACCESS(object otherINST_ACCESS)
		{
			otherINST_ACCESS.GetType().ToString().EndsWith("INST_ACCESS");
			string xml = InstInfoAccess.SerializeToString(otherINST_ACCESS);
			this = (INST_ACCESS)ConnectionHelper.DeserializeString(xml, typeof(INST_ACCESS));
		}

		public static INST_ACCESS GetInstAccess(INSTRUMENT_DATA instInfo)
		{
			// A language code of 0 means none was reported, so the record falls back to "en-US".
			string language = ((instInfo.nInstLanguage != 0) ? ConnectionHelper.GetLanguageName(instInfo.nInstLanguage) : "en-US");
			// tmRcv is read as seconds since 1970 UTC and multiplied by 10,000,000 ticks per
			// second before the epoch is added. For example, 60 gives 600,000,000 ticks, which is
			// 1970-01-01 00:01:00 UTC.
			long ticks = instInfo.tmRcv * 10000000L;
			DateTime connected;
				connected = new DateTime(ticks + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
			// beMaster is true only when the master IP is neither 0 nor all ones (4294967295).
			// Both of those values mean no master, and getMasterIP returns "" for them as well.
			return new INST_ACCESS(language)
			{
				beMaster = (instInfo.nMasterIP != 0 && instInfo.nMasterIP != 4294967295u),
				dotIP = new IPAddress(instInfo.nInstIp).ToString(),
				instSerialNo = instInfo.sInstSerial,
				instVersion = instInfo.InstrumentVersion,
				location = instInfo.sInstLocation,
				nAccy = (int)instInfo.nAccy,
				name = instInfo.sInstName,
				offline = instInfo.bOffline,
				portNo = instInfo.PortNumber,
				type = ConnectionHelper.NormalizeDiscoveredInstrumentModel(instInfo.sModel),
				connected = connected,
				temperature = instInfo.fTemp,
				tempUnit = instInfo.TemperatureUnits,
				instStatus = instInfo.sInstState,
				instProcedureEndStatus = instInfo.sProcEndStatus,
				instCurrentSegment = instInfo.sCurrentSegment,
				modelType = instInfo.nInstModuleId,
				masterUserName = instInfo.MasterUserName,
				masterMachineName = instInfo.MasterPCName,
				userLevel = Program.DoScramble("Normal", true),
				masterPC = getMasterIP(instInfo.nMasterIP)
			};
		}

		public static string getMasterIP(uint masterIP)
		{
			if (masterIP == 0 || masterIP == 4294967295u)
			{
				return "";
			}
			if (masterNameLoockup.ContainsKey(masterIP))
			{
				return masterNameLoockup[masterIP];
			}
			byte[] bytes = BitConverter.GetBytes(masterIP);
			return string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
		}

		/// <summary>
		/// Slow path to a master's name. It formats the dotted address, pings it with a 20 ms
		/// timeout, and on success asks reverse DNS for a host name. An unreachable host, a missing
		/// PTR record or any exception all fall back to the dotted address, so the method returns a
		/// string for every input except 0 and all ones, which give "".
		/// </summary>
		public static string getMasterNameByIP(uint masterIP)
		{
			if (masterIP == 0 || masterIP == 4294967295u)
			{
				return "";
			}
			byte[] bytes = BitConverter.GetBytes(masterIP);
			string text = $"{bytes[0]}.{bytes[1]}.{bytes[2]}.{bytes[3]}";
			try
			{
				if (IPAddress.Parse(text).AddressFamily == AddressFamily.InterNetworkV6)
				{
					return text;
				}
				using (Ping ping = new Ping())
				{
					PingOptions options = new PingOptions
					{
						DontFragment = true
					};
					string @string = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa"));
					int timeout = 20;
					IPStatus status = ping.Send(text, timeout, Encoding.ASCII.GetBytes(@string), options).Status;
					if (status != IPStatus.Success)
					{
						return text;
					}
				}
				// ReverseIPLookup returns null when DNS has no PTR answer, so ?? keeps the dotted
				// address.
				return ReverseIPLookup(IPAddress.Parse(text)) ?? text;
			}
			catch
			{
			}
			return text;
		}

		public static string ReverseIPLookup(IPAddress ipAddress)
		{
			if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
			{
				throw new ArgumentException("IP address is not IPv4.", "ipAddress");
			}
			return DnsGetPtrRecord(string.Join(".", from b in Enumerable.Reverse(ipAddress.GetAddressBytes())
			select b.ToString()) + ".in-addr.arpa");
		}

		/// <summary>
		/// Queries DNS for record type 12 (PTR) and walks the returned linked list through pNext.
		/// It returns the host name of the first PTR record found, or null if there is none.
		/// </summary>
		private static string DnsGetPtrRecord(string domain)
		{
			IntPtr ppQueryResultsSet = IntPtr.Zero;
			try
			{
				int num = DnsQuery(domain, 12, 0, IntPtr.Zero, ref ppQueryResultsSet, IntPtr.Zero);
				// This status is treated as a normal "no such name" result and yields null; any
				// other non-zero status becomes a Win32Exception.
				if (num == 9003)
				{
					return null;
				}
				if (num != 0)
				{
					throw new Win32Exception(num);
				}
				for (IntPtr intPtr = ppQueryResultsSet; intPtr != IntPtr.Zero; intPtr = ((DnsRecordPtr)Marshal.PtrToStructure(intPtr, typeof(DnsRecordPtr))).pNext)
				{
					DnsRecordPtr dnsRecordPtr = (DnsRecordPtr)Marshal.PtrToStructure(intPtr, typeof(DnsRecordPtr));
					if (dnsRecordPtr.wType == 12)
					{
						return Marshal.PtrToStringUni(dnsRecordPtr.pNameHost);
					}
				}
				return null;
			}
			finally
			{
				// The native record list must be released whether the method returns or throws;
				// the pointer is only non-zero when DnsQuery allocated one.
				if (ppQueryResultsSet != IntPtr.Zero)
				{
					DnsRecordListFree(ppQueryResultsSet, 1);
				}
			}
		}

		/// <summary>
		/// Known model codes map to localized resource strings, and CoinCell and COINCELLDSC share
		/// one name. The codes in the final group return string.Empty. Any other code is returned
		/// unchanged.
		/// </summary>
		[Localizable(false)]
		public static string GetInstTypeName([Localizable(false)] string type)
		{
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
			case "AresG2":
				return Properties.Resources.DiscoveryAresG2;
			case "AresG3":
				return Properties.Resources.DiscoveryAresG3;
			case "AresRDA":
				return Properties.Resources.DiscoveryAresRDA;
			case "RSAG2":
				return Properties.Resources.DiscoveryRSAG2;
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
				return Properties.Resources.ElectroForceInst;
			case "HPTGA750":
				return Properties.Resources.HPTGA750;
			case "HPTGA75":
				return Properties.Resources.HPTGA75;
			case "HPTGA7500":
				return Properties.Resources.HPTGA7500;
			case "CoinCell":
			case "COINCELLDSC":
				return Properties.Resources.CoinCellDSCInst;
			case "DCR":
				return Properties.Resources.DiscoveryBQR;
			case "LS1":
				return Properties.Resources.Apex1Name;
			case "HPTGA":
			case "DSC25M":
			case "X3 DSC":
			case "RuboTGA":
			case "DSC250M":
			case "DSC2500M":
			case "HP-TGA75":
			case "MercurySA":
			case "HP-TGA750":
			case "BQR":
			case "MercuryDSC":
			case "MercurySDT":
			case "MercuryTGA":
			case "MercuryTMA":
			case "MercuryDSCMultiSample":
				return string.Empty;
			default:
				return type;
			}
		}
	}
}
