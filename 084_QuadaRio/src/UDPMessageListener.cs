/*
 * Discovers lab instruments on the network and keeps a shared table of their status.
 * Advertisements arrive over UDP, through a fixed-port socket or per-interface multicast sockets,
 * in three packet formats (binary, XML and a fixed-offset layout). ConvertReceivedData turns each
 * one into an INSTRUMENT_DATA and stores it in InstInfo's serial-number and ip:port lookups while
 * holding accessMutex. A timer can instead read the same records from a registry blob on the local
 * or remote host, and processInstData then ages them, marking entries offline after offlineTimeout
 * seconds and removing them after removeTimeout. CreateListenerObject must run first to start the
 * listener threads; setting EndThread to true closes every socket and stops the receive loop, and
 * outgoing TARGET queries go through the same per-interface sockets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using QuadaRio.Properties;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Net.NetworkInformation;

namespace QuadaRio
{
	public class UDPMessageListener
	{
		#region Mercury constants
		/// <summary>
		/// Bit flags combined in INSTRUMENT_DATA.nAccy. GetOptionString tests each one separately,
		/// so any mix can be set; for example 0x40000002 has ACCY_21CFR and ACCY_MFC set.
		/// </summary>
		public const uint ACCY_AUTOSAMPLER = 1u;           // Autosampler Accessory
		public const uint ACCY_MFC = 2u;               // Flow Control Accessory
		public const uint ACCY_MODULATED = 4u;         // Modulate BitMask
		public const uint ACCY_PCELL = 16u;            // Pressure Cell Accessories for TMA and DMA
		public const uint ACCY_HIRES = 8u;             // TGA Accessories
		public const uint ACCY_HUMIDITY = 32u;         // TGA Q5000 SA Accessories
		public const uint ACCY_QNX = 64u;              // Indicates QNX RTC Hardware Installed
		public const uint ACCY_DBS = 0x20000000u;              // GLP Accessory    
		public const uint ACCY_21CFR = 0x40000000u;            // 21CFR11 Accessory
		/* Some TA model and ID defines                                 */
		public const uint ID_NGTHERMAL = 44;                // UDP Instrument ID for NG Instruments
		/// <summary>
		/// ConvertReceivedData compares ID_NGTHERMAL and ID_Mercury with DATA_HEADER.ID to choose
		/// the XML parser or the fixed-offset parser GetMercuryAdvertisement.
		/// </summary>
		public const uint ID_Mercury = 45;                  // NO UDP ID mercury instrument identifier, will be ignored in comms

		/// <summary>
		/// Header IDs of the binary advertisement. The broadcast form and the point-to-point form
		/// both go through CheckDataPack and DeSerializeUdpStream in the same way.
		/// </summary>
		public const uint TAI_COM_ACT_UDP_INST_INFO = 4103;               // UDP package
		public const uint TAI_COM_ACT_UDP_INST_INFO_DIRECTING = 4113;         // UDP point to point package

		#region GEN_DATA_ID
		/* General Status Data */
		public const uint TAI_COM_STA_IP_ADDR = 8218;             // Instrument IP Address
		/// <summary>
		/// Field IDs of the general status blocks inside a binary advertisement. CheckDataPack
		/// accepts a packet only when its first block is TAI_COM_STA_IP_ADDR and the block after it
		/// is not some ID other than TAI_COM_STA_NET_MASK.
		/// </summary>
		public const uint TAI_COM_STA_INST_TYPE = 8215;               // Deprecated - Instrument Type Enum
		public const uint TAI_COM_STA_INST_VER = 8217;              // Instrument Software Version
		public const uint TAI_COM_STA_CTRL_VER = 8205;                // Instrument Firmware Version
		public const uint TAI_COM_STA_TEMP = 8220;                // Instrument Temperature 
		public const uint TAI_COM_STA_INST_SIGNAL_A = 8254;             // Raw PreAmp Signal A 
		public const uint TAI_COM_STA_INST_SIGNAL_B = 8255;             // Raw PreAmp Signal B 
		public const uint TAI_COM_STA_INST_EUNITID_TEMPERATURE = 8250;      // Temperature Unit Type for TAI_COM_STA_TEMP 
		public const uint TAI_COM_STA_INST_EUNITID_SIGNAL_A = 8252;       // Signal Unit Type for TAI_COM_STA_INST_SIGNAL_A/B 
		public const uint TAI_COM_STA_INST_LANGUAGE = 8278;             // User interface langauge setting for the selected installation 
		public const uint TAI_COM_STA_INST_ACCY = 8216;               // Accessory Flag State Bitflags
		public const uint TAI_COM_STA_TM_UPDATE = 8222;               // Update Time Since Epoch (seconds)
		public const uint TAI_COM_STA_TM_RCV = 8196;                // Recvd Time Since Epoch (seconds)
		public const uint TAI_COM_STA_NET_MASK = 8195;                // Instrument Network Mask
		public const uint TAI_COM_STA_HOP_COUNT = 8223;               // How many hops from instrument to here
		public const uint TAI_COM_STA_INST_MODEL = 8193;              // Instrument  Model String
		public const uint TAI_COM_STA_INST_NAME = 8192;               // Instrument  Name 
		public const uint TAI_COM_STA_INST_LOC = 8219;                // Instrument Location
		public const uint TAI_COM_STA_INST_SERIAL = 8194;               // Instrument Serial Number
		public const uint TAI_COM_STA_MTH_STATE = 8221;               // Instrument/Method State - For Mercury
		public const uint TAI_COM_STA_INST_LOG_DEST = 8289;             // Instrument Log Desination Host
		public const uint TAI_COM_STA_LAST_LOG_TIME = 8265;             // Last Log Time
		public const uint TAI_COM_STA_INST_MASTER_IP = 8248;            // Controlling Master IP
		public const uint TAI_COM_STA_INST_NUM_OF_CONNECTIONS = 8249;       // /Active Connections
		public const uint TAI_COM_STA_OFFLINE = 8237;                   // Is offline - always false for field
		public const uint TAI_COM_STA_INST_CONNECTED = 8251;            // Client is connected
		public const uint TAI_COM_STA_INST_APP_THDID = 8256;            // Primary Instrument Thread ID
		public const uint TAI_COM_STA_INST_MACADDRESS = 8260;           // Instrument ID

		public const uint TAI_COM_STA_PLAT_STD_STAT = 8283;            // Shows the current status of the Weighing Calibration   
		public const uint TAI_COM_STA_PLAT_CAL_STAT = 8284;            // Shows the current status of the Temperature Calibration      
		public const uint TAI_COM_STA_PLAT_AUTO_DIAG_STAT = 8286;            // Shows the current status of the TAU auto diagnostics      
		public const uint TAI_COM_STA_INST_CMD_STAT = 8287;            // Shows the current status of the last instrument command 
		public const uint TAI_COM_STA_WGT_CAL_STAT = 8288;            // Shows the current status of the  weighting cable calibration for   

		#endregion //GEN_DATA_ID

		#endregion //Mercury constants

		#region Private members
		/// <summary>
		/// Parsed in the constructor only for ListenerType.Multicasting; it stays null for other
		/// types.
		/// </summary>
		readonly System.Net.IPAddress multiCastIPAddr;
		/// <summary>
		/// Port bound by the broadcast listener in listenBroadcastMessage, and the port of the
		/// multicast endpoint built in ListeningThread.
		/// </summary>
		public readonly int listeningPortNo = 5050;     // Based on protocol spec
		public readonly int udpIPListeningPortNo = 50501;
		/// <summary>
		/// Destination port of every TARGET query sent by SendUdpDatagram and the Send* wrappers.
		/// </summary>
		const int InstUdpIpPortNo   = 50500;  // Used for New IP based system
		/// <summary>
		/// Local port bound by the per-interface clients of listenUDPIPMessage, so datagrams sent
		/// to it reach OnReceiveUdpData.
		/// </summary>
		const int InstUdpIpPortNo2  = 50501;  // Used for New IP based system	
		const int instUdpPortNo     = 5056;   // Port Number for Broadcasting
		const int ARInstUdpPortNo   = 20020;
		/// <summary>
		/// Stays Unknown when the constructor returns early on a rejected multicast address, and
		/// ListeningThread then does nothing.
		/// </summary>
		readonly ListenerType listenerType = ListenerType.Unknown;
		/// <summary>
		/// Set to true by OnTimerRegRefresh when neither registry source is available but broadcast
		/// sockets exist.
		/// </summary>
		volatile bool updateTimeout = false;
		/// <summary>
		/// Counts timer ticks; OnTimerRegRefresh uses it to trim the process working set once every
		/// 360 ticks.
		/// </summary>
		int timerTic;
		#endregion

		#region INSTRUMENT TYPE ID ENUM
		/// <summary>
		/// Instrument type IDs carried in nInstModuleId. Values below InstTypeTable.Length index
		/// that table directly. Values 101–106, strictly between ID_NGTHERMALOFFSET and
		/// ID_NGTHERMALEND, and 201–224, between ID_MERCURYOFFSET and ID_MERCURYEND, are named from
		/// this enum instead. The explicit values pin the start of each run, so the members after
		/// them count on from there and match the index comments of InstTypeTable.
		/// </summary>
		public enum TA_ID : uint
		{
			ID_NULL = 0,
			ID_AutoDSC,
			ID_2010DSC,
			ID_2910DSC,
			ID_2910MDSC,
			ID_2920DSC,
			ID_2920MDSC = 6,
			ID_2050TGA,
			ID_2950TGAhr,
			ID_2950TGA,
			ID_2950TGAhrAuto,
			ID_2950TGAAuto = 11,
			ID_2940TMA,
			ID_2960SDT,
			ID_2980DMA,
			ID_2970DEA,
			ID_Loader,
			ID_983DMA = 17,
			ID_MIM,
			ID_2910DSCAuto,
			ID_2920DSCAuto,
			ID_TESTINSTR,	
			ID_Q10DSC = 22,
			ID_Q100DSC	,
			ID_Q50TGA	,
			ID_Q500TGA	,
			ID_3950TGAAuto,
			ID_Q400TMA	,
			ID_Q600SDT	,
			ID_3980DMA	,
			ID_3970DEA,
			ID_3910DSCAuto,
			ID_Q1000DSC	,
			ID_3920DSCAuto,
			ID_Q10PDSC	,
			ID_Q5000TGA	,
			ID_ARG2 ,
			ID_AR2000EX ,
			ID_UNUSED1 ,
			ID_Q20DSC	,
			ID_Q200DSC	,
			ID_Q2000DSC	,
			ID_Q20PDSC	,
			ID_ARESG2	,
			ID_RSAG2	,
			ID_AR1500EX ,
			Reserved1	,
			Reserved2	,
			Reserved3	,
			Reserved4	,
			NGDMA,
			Reserved6	,
			Reserved7	,
			ID_DHR1 = 53,
			ID_DHR2		,
			ID_DHR3		,
			ID_HR10		,
			ID_HR20		,
			ID_HR30		,
			//NG Thermal
			ID_NGTHERMALOFFSET = 100,
			NGDSC,
			NGTGA,					//  NG TGA
			NGSDT,					//  NG SDT
			NGDMA2,					//  NG 780
			NGTMA,					//  NG 450
			NGSA,					//  NG 450EM
			ID_NGTHERMALEND = 107,
			//Mercury Hardware
			ID_MERCURYOFFSET = 200,	//Mercury Base
			DSC2500,				//  Mercury DSC
			TGA5500,				//  Mercury TGA
			SDT650,					//  Mercury SDT
			SA,						//  Mercury Autosampler
			DMA,					//  Mercury DMA
			TMA450,					//  Mercury 450 Advanced
			DSC250,					//  Mercury DSC250
			DSC25,					//  Mercury DSC25
			TGA550,					//  Mercury TGA550
			TGA55,					//  Mercury TGA55
			SDT650LT,	            //  Mercury SDT650LT
			SDT65,		            //  Mercury SDT65
			DSC25P,		            //  Mercury DSC25P
			HPTGA750, 	            //  Mercury BOOSTER
			X3DSC, 		            //  Mercury 450
			DSC250M, 		        //  Mercury DSC250M
			DSC25M, 		        //  Mercury DSC25M
			TMA4500, 		        //  Mercury 450 EM
			HPTGA75, 	            //  Mercury HP TGA75
			TMA450EM, 		        //  Mercury 450 EM
			HR10, 	                //  Mercury HR10
			HR20, 	                //  Mercury HR20
			HR30, 	                //  Mercury HR30
			HPTGA7500, 	            //  Mercury HP TGA7500
			ID_MERCURYEND = 225,
			NUM_INST = 226
		};
		#endregion //INSTRUMENT TYPE ID ENUM

		#region Public Constants
		/// <summary>
		/// Passed as the IOControl code in GenerateUdpClients, with four zero bytes as the input
		/// buffer.
		/// </summary>
		public const int SIO_UDP_CONNRESET = -1744830452;  // got this number from the examples online.
		#endregion

		#region Static members
		/// <summary>
		/// Display names indexed by TA_ID value, so entry n names nInstModuleId n; for example
		/// index 27 is ID_Q400TMA and reads "TMA Q400". Its length of 60 is the cut-off that
		/// processInstData, ConvertReceivedData, GetOptionString and GetMercuryAdvertisement check
		/// before they fall back to enum names.
		/// </summary>
		[Localizable(false)] public static string[] InstTypeTable =
		{
			"Unknown",
			"DSC Autosampler",   // Old DSC2910/New DSC2920 Autosampler
			"2010 DSC",
			"2910 DSC",
			"2910 MDSC",
			"2920 DSC",
			"2920 MDSC",
			"2050 TGA",
			"2950 TGA HR",
			"2950 TGA",
			"AutoTGA 2950HR",
			"AutoTGA 2950"  ,
			"2940 TMA",
			"2960 SDT",
			"2980 DMA",
			"2970 DEA",
			"Module Loader",	//16
			"983 DMA", // 17
			"TA Module Interface", // 18
			"slot-2910Auto", // 19
			"slot-2920Auto", // 20
			"slot-GoCats!", // 21
			"DSC Q10", // 22
			"DSC Q100", // 23
			"TGA Q50", // 24
			"TGA Q500", // 25
			"3950 AutoTGA(Not used)", // 26
			"TMA Q400", // 27
			"SDT Q600", // 28
			"DMA Q800", // 29
			"3970 DEA", // 30
			"3910 AutoDSC(Not used)", // 31
			"DSC Q1000", // 32
			"3920 AutoDSC(Not used)", // 33
			"DSC Q10P", // 34
			"TGA Q5000", // 35
			"ARG2", // 36
			"AR2000EX", // 37
			"{unused}", // 38
			"DSC Q20", // 39
			"DSC Q200", // 40
			"DSC Q2000", // 41
			"DSC Q20P", // 42
			"AresG2", // 43
			"RSAG2", // 44
			"AR1500EX", // 45
			"Reserve1", // 46
			"Reserve2", // 47
			"Reserve3", // 48
			"Reserve4", // 49
			"NGDMA", // 50
			"Reserve6", // 51
			"Reserve7", // 52
			"DHR1", // 53
			"DHR2", // 54
			"DHR3", // 55
			"HR10", // 56
			"HR20", // 57
			"HR30", // 58
			"\x00", // 59
		};

		/// <summary>
		/// Rows of {language tag ID, keyboard layout ID}. getLanguageName takes the first row whose
		/// first value equals the tag and compares its second value with
		/// CultureInfo.KeyboardLayoutId. Two tags can share one layout ID, as the last row shows.
		/// </summary>
		static readonly int[][] instLangId =
		{
			new[] {11339, 2052},
			new[] {11358, 1028},
			new[] {11340, 1029},
			new[] {11341, 1030},
			new[] {11342, 1043},
			new[] {11274, 1033},
			new[] {11343, 1035},
			new[] {11344, 1036},
			new[] {11275, 1031},
			new[] {11345, 1032},
			new[] {11346, 1038},
			new[] {11347, 1039},
			new[] {11348, 1040},
			new[] {11276, 1041},
			new[] {11349, 1042},
			new[] {11350, 1044},
			new[] {11351, 1045},
			new[] {11352, 2070},
			new[] {11361, 1046},
			new[] {11353, 1049},
			new[] {11354, 1051},
			new[] {11355, 1034},
			new[] {11359, 2058},
			new[] {11360, 3082},
			new[] {11356, 1053},
			new[] {11357, 1055},
			new[] {8773,  1033},
		};

		/// <summary>
		/// Broadcast-port clients. They are closed and cleared under udpListenersLock.
		/// </summary>
		static List<UdpClient> udpListeners = new List<UdpClient>();
		/// <summary>
		/// Per-interface clients on InstUdpIpPortNo2. SendUdpDatagram sends through these same
		/// clients, so queries go out on each interface that bound successfully.
		/// </summary>
		static List<UdpClient> udpIpListeners = new List<UdpClient>(); 
		/// <summary>
		/// Starts true, so nothing counts as running until CreateListenerObject sets it false.
		/// OnReceiveUdpData checks it on each completion and stops re-arming once it is true.
		/// </summary>
		static volatile bool endThread = true;
		static int refreshSeconds = 10;
		/// <summary>
		/// Seconds without a newer tmRcv before isInstOffline reports an instrument offline.
		/// removeTimeout is the longer limit, after which processInstData deletes the entry; with
		/// 30 and 45, an instrument last heard 40 seconds ago is shown offline but kept.
		/// </summary>
		public static int offlineTimeout = 30;
		public static int removeTimeout = 45;
		/// <summary>
		/// Created by RecreateRefreshTimer and disposed when EndThread is set to true.
		/// </summary>
		static System.Threading.Timer regRefreshTimer = null;
		#region Instrument List Variables

		static bool mutexIsNew;
		/// <summary>
		/// Named mutex held around reads and writes of the InstInfo lookups. Because it is named,
		/// any process that opens the same name shares it.
		/// </summary>
		public static Mutex accessMutex = new Mutex(false , "TamaTaieMutext" ,out mutexIsNew);
		/// <summary>
		/// Holds the mutex created by CreateListenerObject for as long as listening runs, so a
		/// second creation fails.
		/// </summary>
		internal static Mutex singletonMutex;
		internal static InstInfo iInfo = new InstInfo();
		static string accessedPath;
		/// <summary>
		/// Display records keyed by serial number and rebuilt by processInstData. A record keeps
		/// its editable flag across rebuilds.
		/// </summary>
		static DictionarySr<string , INST_ACCESS> subInfoDic = new DictionarySr<string , INST_ACCESS>();
		#endregion
		
		#region Unmanaged fields and routines
		/// <summary>
		/// Maps a dotted IPv4 string to a MAC in dash-separated hex. updateIPMacDictionary fills it
		/// and GetInstMACaddressByIP reads it.
		/// </summary>
		static readonly Dictionary<string , string> ipMacLookup = new Dictionary<string, string>();        
		/// <summary>
		/// Snapshot of all cultures, taken once so getLanguageName can scan it without calling
		/// GetCultures each time.
		/// </summary>
		static readonly CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
		//masterIP , masterName
		static readonly Dictionary<uint , string> masterNameLoockup = new Dictionary<uint , string>();
		public static FileSystemWatcher fWatch = new FileSystemWatcher();
		/// <summary>
		/// Each constructor sets this to its own OnTimerRegRefresh. RecreateRefreshTimer needs it,
		/// so an instance must be built before a timer is created.
		/// </summary>
		private static TimerCallback timerDelegate = null;
		#endregion

		/// <summary>
		/// Access records keyed by serial number, read by isConnected, isMyFavorite and
		/// MyFavoriteDic.
		/// </summary>
		static readonly DictionarySr<string , INST_ACCESS> accessedDic = new DictionarySr<string , INST_ACCESS>();

		private static object udpIpListenersLock = new object();
		private static object udpListenersLock = new object();
		/// <summary>
		/// Clients whose Send has thrown once. SendUdpDatagram skips them for unicast targets but
		/// still tries them for broadcasts.
		/// </summary>
		private static List<UdpClient> unAccessibleClients = new List<UdpClient>();
		#endregion

		#region Constructors
		/// <summary>
		/// Builds a listener and prepares the shared instrument tables. For a multicast type it
		/// parses and checks the address; if verifyIPAddress rejects it, the constructor returns
		/// before listenerType and timerDelegate are set. Otherwise it registers this instance's
		/// timer callback and stamps every known instrument's tmRcv with the current time, so a new
		/// listener does not at once treat them as offline.
		/// </summary>
		public UDPMessageListener(ListenerType type , string multiCastIP)
		{
			if(type == ListenerType.Multicasting)
			{
				multiCastIPAddr = System.Net.IPAddress.Parse(multiCastIP);

				if(multiCastIPAddr != null)
				{
					if(!verifyIPAddress(multiCastIPAddr))
					{
						return;
					}
				}
			}

			listenerType = type;
			
			timerDelegate = new TimerCallback(OnTimerRegRefresh);

			// Creates the shared lookups on first use, so later code can index them without null
			// checks.
			if(InstInfo.SerialNoInstDataLookup == null)
				InstInfo.SerialNoInstDataLookup = new DictionarySr<string, INSTRUMENT_DATA>();
			foreach(var o in InstInfo.SerialNoInstDataLookup)
			{
				// Seconds since 1970 measured from local DateTime.Now, the same scale that
				// isInstOffline subtracts tmRcv from.
				o.Value.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970 , 1 , 1 , 0 , 0 , 0 , 0)).TotalSeconds));
			}

			if(InstInfo.IpSerialNoLookup == null) 
				InstInfo.IpSerialNoLookup = new DictionarySr<string , string>();

			if(subInfoDic == null) subInfoDic = new DictionarySr<string , INST_ACCESS>();

		}
		#endregion

		/// <summary>
		/// Must run before AccessedPath is read. It creates the cache folders under the user's
		/// application data folder when they are missing and stores the full path of the access
		/// list file.
		/// </summary>
		public static void InitializeFolderAndPaths()
		{
			string m = MakeupFolder(Environment.SpecialFolder.ApplicationData , "InstrumentAccessCache");

			accessedPath = m + "\\AccessList.xml";
		}

		/// <summary>
		/// Appends a fixed parent folder and then subFolderName to the special folder, creating
		/// each level that does not exist, and returns the full path.
		/// </summary>
		private static string MakeupFolder(Environment.SpecialFolder enuFolder , string subFolderName)
		{
			string folder = Environment.GetFolderPath(enuFolder);
			folder += "\\CalroVex";

			if(!Directory.Exists(folder)) Directory.CreateDirectory(folder);

			folder += "\\" + subFolderName;
			if(!Directory.Exists(folder)) Directory.CreateDirectory(folder);
			return folder;
		}


		/// <summary>
		/// True when the Bypass5050 key exists under the current user. The first read caches the
		/// answer in isBypass5050 as a marker string or an empty string, so later registry changes
		/// are not seen. When true, listenBroadcastMessage opens its sockets but never starts
		/// receiving, and ReadInstDataFromRegistry returns the current table without reading.
		/// </summary>
		public static bool IsBypass5050
		{
			get
			{
				if(isBypass5050 == null)
				{
					if(Registry.CurrentUser.OpenSubKey("Software\\CalroVex\\Trios\\1.0\\Bypass5050") != null)
						isBypass5050 = "bypass5050";
				}

				if(isBypass5050 == null)
					isBypass5050 = string.Empty;

				return !string.IsNullOrEmpty(isBypass5050 as string);
			}
		}

		/// <summary>
		/// Same cached registry test for the Bypass50500 key. When true, listenUDPIPMessage opens
		/// its sockets but does not start receiving.
		/// </summary>
		public static bool IsBypass50500
		{
			get
			{
				if(isBypass50500 == null)
				{
					if(Registry.CurrentUser.OpenSubKey("Software\\CalroVex\\Trios\\1.0\\Bypass50500") != null)
						isBypass50500 = "bypass50500";
				}

				if(isBypass50500 == null)
					isBypass50500 = string.Empty;

				return !string.IsNullOrEmpty(isBypass50500 as string);
			}
		}

		/// <summary>
		/// Null means not yet checked. After the first read each holds either a non-empty marker or
		/// an empty string.
		/// </summary>
		static object isBypass5050 = null;
		static object isBypass50500 = null;

		/// <summary>
		/// With Program.TamaServiceInstalled false, both socket groups must be closed; otherwise
		/// only the per-interface group is checked.
		/// </summary>
		public static bool IsUdpSocketsClosed
		{
			get
			{
				if(!Program.TamaServiceInstalled)
				{
					return !UdpIpSocketOpened && !UdpSocketOpened;
				}
				else
					return !UdpIpSocketOpened;
			}
		}

		private static bool UdpIpSocketOpened { get; set; }
		private static bool UdpSocketOpened { get; set; }

		#region Public properties and routines

		public static InstInfo IInfo
		{
			get { return iInfo; }
		}

		/// <summary>
		/// Returns a new dictionary on each call, holding only the accessedDic entries flagged
		/// myFavorite. Adding to or removing from it leaves accessedDic unchanged.
		/// </summary>
		public DictionarySr<string , INST_ACCESS> MyFavoriteDic
		{
			get
			{
				DictionarySr<string , INST_ACCESS> favoriteDic = new DictionarySr<string , INST_ACCESS>();
				foreach(var o in accessedDic)
				{
					if(o.Value.myFavorite) favoriteDic[o.Key] = o.Value;
				}
				return favoriteDic;
			}
		}

		public static DictionarySr<string , INST_ACCESS> SubInfoDic
		{
			get { return UDPMessageListener.subInfoDic; }
			set { UDPMessageListener.subInfoDic = value; }
		}

		public static string AccessedPath
		{
			get { return accessedPath; }
		}

		public static Dictionary<string , string> IpMacLookup
		{
			get { return ipMacLookup; }
		}

		public static DictionarySr<string , INST_ACCESS> AccessedDic
		{
			get { return accessedDic; }
		}
		public static Dictionary<uint , string> MasterNameLoockup
		{
			get { return masterNameLoockup; }
		}

		/// <summary>
		/// Setting true disposes the refresh timer, then under each lock closes and clears one
		/// client list and clears its opened flag, and only then stores the flag. Closing the
		/// sockets completes any pending BeginReceive calls, and callbacks that run after the flag
		/// is stored return without re-arming. Setting false only stores the flag.
		/// </summary>
		public static bool EndThread
		{
			get { return endThread; }
			set
			{
				if(value)
				{

					if(regRefreshTimer != null) regRefreshTimer.Dispose();
					regRefreshTimer = null;

					lock(udpListenersLock)
					{
						foreach(UdpClient udpClient in udpListeners)
						{
							if(udpClient != null)
								udpClient.Close();
						}
						udpListeners.Clear();
						UdpSocketOpened = false;
					}

					lock(udpIpListenersLock)
					{
						foreach(UdpClient udpClient in udpIpListeners)
						{
							if(udpClient != null)
								udpClient.Close();
						}
						udpIpListeners.Clear();
						UdpIpSocketOpened = false;
					}

				}

				endThread = value;
			}
		}


		public static int RefreshSeconds
		{
			get { return refreshSeconds; }
			set { refreshSeconds = value; }
		}
		#endregion 

		#region Other Internal helper functions

		/// <summary>
		/// Maps an instrument language tag to a culture name. An unknown tag gives layout ID 0, and
		/// the method returns an empty string. Otherwise the first culture with that
		/// KeyboardLayoutId supplies either TextInfo.CultureName (a name such as "en-US") when
		/// twoLetter is true, or its three-letter Windows name. If no culture matches, it falls
		/// back to "en-US" or "ENU".
		/// </summary>
		public static string getLanguageName(uint tagID , bool twoLetter)
		{
			string langName = "";
			int keyboardLayoutId = instLangId.Where(t => t[0] == tagID).Select(t => t[1]).FirstOrDefault();

			if(keyboardLayoutId == 0)
				return langName;

			foreach(CultureInfo ci in cultureInfo)
			{
				if(ci.KeyboardLayoutId == keyboardLayoutId)
				{
					langName = twoLetter ? ci.TextInfo.CultureName : ci.ThreeLetterWindowsLanguageName;
					break;
				}
			}

			if(langName == "")
				langName = twoLetter ? "en-US" : "ENU";

			return langName;
		}

		public static void updateAccessedList()
		{
		}

		/// <summary>
		/// Adds the byte size of obj to len by walking its public instance fields recursively. A
		/// value with no such fields is sized by its type name as a primitive or array; for
		/// example, an object whose fields are an Int32 and a Double adds 4 + 8 = 12. Char counts 2
		/// bytes and arrays count per element. Any other leaf type trips Debug.Assert and adds
		/// nothing.
		/// </summary>
		public static void getDataSize(object obj , ref int len)
		{
			System.Reflection.FieldInfo[] fieldInfos = obj.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			if(fieldInfos.Length == 0)
			{
				switch(obj.GetType().Name)
				{
				case "Single": len += 4; break;
				case "Double": len += 8; break;
				case "Int32": len += 4; break;
				case "UInt32": len += 4; break;
				case "Int64": len += 8; break;
				case "UInt64": len += 8; break;
				case "IntPtr": len += Marshal.SizeOf((IntPtr)0); break;
				case "UIntPtr": len += Marshal.SizeOf((IntPtr)0); break;
				case "Byte": len++; break;
				case "SByte": len++; break;
				case "Char": len += 2; break;
				case "Char[]": len += 2 * ((char[])obj).Length; break;
				case "Int16": len += 2; break;
				case "UInt16": len += 2; break;
				case "Byte[]": len += ((Byte[])obj).Length; break;
				case "Boolean": len += Marshal.SizeOf(false); break;
				default:
					Debug.Assert(false); break;
				}
			}
			else
				foreach(System.Reflection.FieldInfo fieldInfo in fieldInfos)
				{
					object val = fieldInfo.GetValue(obj);
					getDataSize(val , ref len);
				}
		}

		/// <summary>
		/// Refreshes the shared instrument table after a registry read, holding accessMutex
		/// throughout. Keys and values are first copied into arrays, because entries are removed
		/// and replaced during the pass and a dictionary cannot change while it is enumerated. The
		/// first loop sets the model name, MAC and bOffline, then either deletes entries silent
		/// past removeTimeout or refreshes their ip:port key. The second loop writes the remaining
		/// entries back and rebuilds their subInfoDic records.
		/// </summary>
		private void processInstData()
		{
			if(InstInfo.SerialNoInstDataLookup.Count == 0)return;
			try
			{
				accessMutex.WaitOne();
				Cursor.Current = Cursors.WaitCursor;
				string[] serialNos = new string[InstInfo.SerialNoInstDataLookup.Count];
				InstInfo.SerialNoInstDataLookup.Keys.CopyTo(serialNos, 0);
				INSTRUMENT_DATA[] instDatas = new INSTRUMENT_DATA[serialNos.Length];
				InstInfo.SerialNoInstDataLookup.Values.CopyTo(instDatas, 0);

				for(int i = 0; i < serialNos.Length; i++)
				{
					#region try to remove old instrument data
					string sn = serialNos[i];

					// IDs from 225 (ID_MERCURYEND) upward are left out of this pass, so they are
					// neither renamed nor aged out here.
					if(instDatas[i].nInstModuleId >= 225)
						continue;

					// For example, ID 27 is below the table length and reads "TMA Q400", while ID
					// 101 is past it and takes the enum name "NGDSC".
					instDatas[i].sModel = (InstTypeTable.Length > instDatas[i].nInstModuleId) ? InstTypeTable[instDatas[i].nInstModuleId] : ((TA_ID)instDatas[i].nInstModuleId).ToString();

					//Update Mac address
					instDatas[i].pbInstMacAddress = GetInstMACaddressByIP(instDatas[i].nInstIp);

					instDatas[i].bOffline = isInstOffline(sn);

					// Same "address:port" key format that ConvertReceivedData writes for binary
					// and XML packets.
					string keyIP = getIPv4String(instDatas[i].nInstIp) + ":" + instDatas[i].PortNumber.ToString(CultureInfo.InvariantCulture);
					// An entry is removed only when it is offline and also past the longer
					// removeTimeout; newer offline entries stay and are still shown.
					if(instDatas[i].bOffline && isInstNeedDelete(sn))
					{
						#region Remove instrument data

						if(InstInfo.IpSerialNoLookup.ContainsKey(keyIP)) InstInfo.IpSerialNoLookup.Remove(keyIP);
						InstInfo.SerialNoInstDataLookup.Remove(sn);
						subInfoDic.Remove(sn);
						#endregion
					}
					else
					{
						//Update IpSerialNoLookup to latest
						InstInfo.IpSerialNoLookup[keyIP] = instDatas[i].sInstSerial;
						instDatas[i].bConnected = isConnected(sn);
						instDatas[i].nAppThd = 0;
					}
					#endregion
				}
				for(int i = 0; i < instDatas.Length; i++)
				{
					// Entries removed by the first loop are skipped here, so they are not written
					// back.
					if(InstInfo.SerialNoInstDataLookup.ContainsKey(serialNos[i]))
					{
						InstInfo.SerialNoInstDataLookup[serialNos[i]] = instDatas[i];
						INST_ACCESS sub_info = getSubInfo(instDatas[i]);
						// Keeps the editable flag from the previous record; instruments seen for
						// the first time take InstrumentVeiw.blockUpdate.
						if(subInfoDic.ContainsKey(serialNos[i]))
							sub_info.editable = (subInfoDic[serialNos[i]]).editable;
						else
						{
							
							sub_info.editable = InstrumentVeiw.blockUpdate;
						}
						subInfoDic[serialNos[i]] = sub_info;
					}
				}

				updateAccessedList();
				Cursor.Current = Cursors.Default;
			}
			finally
			{

				accessMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Builds the display record for one instrument from its INSTRUMENT_DATA. When
		/// nInstLanguage is 0, the instrument's own locale string is used. Otherwise
		/// getLanguageName maps the tag, in culture-name form for instruments that
		/// Program.isNGInstrument accepts and three-letter form for the rest. The constructor
		/// argument passes the culture-name form, which this later assignment replaces.
		/// </summary>
		private INST_ACCESS getSubInfo(INSTRUMENT_DATA iData)
		{
			INST_ACCESS iAccess = new INST_ACCESS(getLanguageName(iData.nInstLanguage, true))
			{
				name = iData.sInstName,
				location = iData.sInstLocation,
				userLevel = Program.DoScramble("Normal", true),
				instSerialNo = iData.sInstSerial,
				type = iData.sModel,
				dotIP = getIPv4String(iData.nInstIp),
				nAccy = (int)iData.nAccy,
				offline = isInstOffline(iData.sInstSerial),
				portNo = iData.PortNumber,
				instVersion = Program.ConvertVersionString(iData),
				CabinetSerialNumber = iData.CabinetSerialNumber,
				masterUserName = iData.MasterUserName,
				masterMachineName = iData.MasterPCName
			};

			if(iData.nInstLanguage == 0)
				iAccess.language = iData.InstrumentLocale;
			else
				iAccess.language = getLanguageName(iData.nInstLanguage, Program.isNGInstrument((TA_ID)iData.nInstModuleId));

			return iAccess;
		}

		/// <summary>
		/// Fills IpMacLookup for online instruments whose IP has no entry yet. Each such IP first
		/// gets an all-zero placeholder, so later calls do not ping it again, and then one ping,
		/// which makes the local ARP table resolve the address. If any ping ran, the output of arp
		/// -a is parsed. Everything runs under accessMutex while the wait cursor is shown.
		/// </summary>
		public static void updateIPMacDictionary()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				var psi = new ProcessStartInfo("ping.exe") {CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden};
				bool toUpdate = false;

				accessMutex.WaitOne();
				foreach(INSTRUMENT_DATA insData in InstInfo.SerialNoInstDataLookup.Values)
				{
					string ipStr = getIPv4String(insData.nInstIp);

					if(IpMacLookup.ContainsKey(ipStr) || isInstOffline(insData.sInstSerial)) continue;

					if(!IpMacLookup.ContainsKey(ipStr)) IpMacLookup.Add(ipStr, "00-00-00-00-00-00");

					psi.Arguments = " -n 1 " + ipStr;
					Trace.WriteLine(psi.Arguments);
					// Waits for each ping to exit, so the ARP table has been updated before it is
					// read.
					using(Process p = Process.Start(psi))
						p.WaitForExit();
					toUpdate = true;
				}
				if(toUpdate)
				{
					psi.FileName = "arp.exe";    // ref http://www.techrepublic.com/blog/tech-sanity-check/command-line-tutorial-find-your-mac-address-in-ipconfigarp/541
					psi.Arguments = "-a";
					psi.RedirectStandardOutput = true;
					psi.StandardOutputEncoding = Encoding.UTF8;
					psi.UseShellExecute = false;

					Process arpPro = Process.Start(psi);
					StreamReader sr = arpPro.StandardOutput;

					string str = sr.ReadToEnd();
					arpPro.Dispose();
					string[] lines = str.Split(new[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);

					foreach(string line in lines)
					{
						string[] items = line.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
						// Only lines with exactly three space-separated fields (IP, MAC, type) are
						// used; header and interface lines have other counts. The MAC is stored
						// upper-cased under its IP, overwriting any placeholder.
						if(items.Length != 3) continue;

						IpMacLookup[items[0]] = items[1].ToUpper();
					}
				}
			}
			finally
			{
				accessMutex.ReleaseMutex();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Timer callback. When the service is installed or the remote host is reachable, it reads
		/// the registry blob and ages the table: on every tick if the service is installed,
		/// otherwise only on the first tick after OnlyAccessOnce was set. Without either source, it
		/// sets updateTimeout while broadcast sockets exist and ends all listening once none
		/// remain.
		/// </summary>
		private void OnTimerRegRefresh(object sender)
		{
			if(Program.TamaServiceInstalled || Program.RemoteHostAccessible)
			{
				if(Program.OnlyAccessOnce || Program.TamaServiceInstalled)   // if lauched by tama , it must from service
				{
					Program.OnlyAccessOnce = false;
					bool alive;
					ReadInstDataFromRegistry(out alive);
					processInstData();
				}
			}
			else if(udpListeners != null && udpListeners.Count > 0)
			{
				if(!updateTimeout)
					updateTimeout = true;
			}
			else
			{
				EndThread = true;
			}

			// The post-increment makes this true on ticks 3, 363, 723 and so on; at a 10-second
			// period that is about once an hour.
			if(timerTic++ % 360 == 3)
				Program.ResetProcessWorkingset();

		}

		/// <summary>
		/// Decodes record number index from the registry blob, reading exactly size bytes from
		/// offset index * size. Fixed-length UTF-16 text fields take their lengths from
		/// INSTRUMENT_DATA_OLD, or from INSTRUMENT_DATA for the two char arrays, and lose trailing
		/// NULs. After a run of text the position is rounded up to a multiple of 4 within the
		/// record, so 42 becomes 44 while 44 stays. Returns the serial number, which the caller
		/// uses as the key.
		/// </summary>
		static string GetInstData(Byte[] data , int index , int size , out INSTRUMENT_DATA iData)
		{
			MemoryStream ms = new MemoryStream(data , index * size , size);
			BinaryReader rdr = new BinaryReader(ms);

			INSTRUMENT_DATA_OLD dummy = new INSTRUMENT_DATA_OLD();

			iData = new INSTRUMENT_DATA
			{
				nInstIp = rdr.ReadUInt32(),
				nNetMask = rdr.ReadUInt32(),
				nInstModuleId = rdr.ReadUInt32(),
				nInstVersion = rdr.ReadUInt32(),
				nCtrlVersion = rdr.ReadUInt32(),
				fTemp = rdr.ReadSingle(),
				EUnit_Temp = rdr.ReadUInt32(),
				nAccy = rdr.ReadUInt32(),
			};
			Byte[] psz = rdr.ReadBytes(dummy.sModel.Length * 2);
			iData.sModel = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			psz = rdr.ReadBytes(dummy.sInstName.Length * 2);
			iData.sInstName = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			psz = rdr.ReadBytes(dummy.sInstLocation.Length * 2);
			iData.sInstLocation = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			psz = rdr.ReadBytes(dummy.sInstSerial.Length * 2);
			iData.sInstSerial = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			psz = rdr.ReadBytes(dummy.sInstState.Length * 2);
			iData.sInstState = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			ms.Position = (ms.Position % 4 != 0) ? (ms.Position / 4) * 4 + 4 : ms.Position;
			iData.fSignalA = rdr.ReadSingle();
			iData.fSignalB = rdr.ReadSingle();
			iData.EUnit_SignalA = rdr.ReadUInt32();
			iData.nInstLanguage = rdr.ReadUInt32();

			iData.nSegment = rdr.ReadUInt32();
			iData.bStore = (rdr.ReadUInt32() != 0);
			iData.nGasNo = rdr.ReadUInt32();
			iData.bEvent = (rdr.ReadUInt32() != 0);
			iData.nErrors = rdr.ReadUInt32();

			psz = rdr.ReadBytes(dummy.sLastError.Length * 2);
			iData.sLastError = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			ms.Position = (ms.Position % 4 != 0) ? (ms.Position / 4) * 4 + 4 : ms.Position;
			iData.tErrorTime = GetLocalTimeTSeconds(rdr.ReadInt32());

			psz = rdr.ReadBytes(dummy.sAsState.Length * 2);
			iData.sAsState = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			ms.Position = (ms.Position % 4 != 0) ? (ms.Position / 4) * 4 + 4 : ms.Position;
			iData.nRunNumber = rdr.ReadUInt32();

			// For IDs 101–106, the run-number slot holds the port, so it is moved into PortNumber
			// and the run number is reset to 0.
			if(iData.nInstModuleId > (uint)TA_ID.ID_NGTHERMALOFFSET && iData.nInstModuleId < (uint)TA_ID.ID_NGTHERMALEND)
			{
				// Note the rundumber == port number on et config
				iData.PortNumber = (int)iData.nRunNumber;
				iData.nRunNumber = 0;
			}

			psz = rdr.ReadBytes(dummy.sAsStatus.Length * 2);
			iData.sAsStatus = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			psz = rdr.ReadBytes(iData.sSampleName.Length * 2);
			iData.sSampleName = Encoding.Unicode.GetString(psz).ToCharArray(0, psz.Length / 2);
			psz = rdr.ReadBytes(iData.sLogDestHost.Length * 2);
			iData.sLogDestHost = Encoding.Unicode.GetString(psz).ToCharArray(0, psz.Length / 2);

			ms.Position = (ms.Position % 4 != 0) ? (ms.Position / 4) * 4 + 4 : ms.Position;
			// Both times go through GetLocalTimeTSeconds, so stored tmRcv values are local-clock
			// seconds, the scale isInstOffline compares against.
			iData.tmUpdate = GetLocalTimeTSeconds(rdr.ReadInt32());
			iData.tmRcv = GetLocalTimeTSeconds(rdr.ReadInt32());

			iData.nHops = rdr.ReadUInt32();
			iData.bConnected = (rdr.ReadUInt32() != 0);

			iData.nAppThd = rdr.ReadUInt32();
			iData.bOffline = (rdr.ReadUInt32() != 0);

			iData.nRouted = rdr.ReadInt32();

			iData.nMasterIP = rdr.ReadUInt32();
			iData.nNumOfConnections = rdr.ReadUInt32();

			// Copies into the existing MAC array, so that array's length decides how many bytes
			// are consumed.
			rdr.ReadBytes(iData.pbInstMacAddress.Length).CopyTo(iData.pbInstMacAddress, 0);

			ms.Position = (ms.Position % 4 != 0) ? (ms.Position / 4) * 4 + 4 : ms.Position;

			iData.iStdSeqStatus = rdr.ReadInt32(); //PlatformService std status
			iData.iCalSeqStatus = rdr.ReadInt32();
			iData.iDiagnoseStatus = rdr.ReadInt32();
			iData.iInstCmdStatus = rdr.ReadInt32();
			iData.iWgtCalStatus = rdr.ReadInt32();

			psz = rdr.ReadBytes(dummy.CabinetSerialNumber.Length * 2);
			// An empty read, as at the end of a shorter record, leaves CabinetSerialNumber as it
			// was.
			if(psz.Length != 0)
				iData.CabinetSerialNumber = Encoding.Unicode.GetString(psz).TrimEnd('\0');

			return iData.sInstSerial;
		}

		/// <summary>
		/// Shifts a UTC seconds-since-1970 value onto the local clock. For example, 0 in a zone two
		/// hours ahead of UTC returns 7200.
		/// </summary>
		private static int GetLocalTimeTSeconds(int timeTSeconds)
		{
			// Since it's number of seconds since 1/1/1970, convert it into DateTime class
			var uTime = new DateTime(timeTSeconds * 10000000L + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);

			//Convert it to local time
			var lTime = uTime.ToLocalTime();

			//Convert it back into seconds, and return it
			return (int)((lTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local)).Ticks / 10000000L);
		}

		/// <summary>
		/// Loads the instrument records stored under the TAMA InstInfo key in the LocalMachine
		/// registry of Program.RemoteHostName and merges them into SerialNoInstDataLookup under
		/// accessMutex. The InstData value holds InstDataCount records of InstDataSize bytes each,
		/// decoded by GetInstData; a missing key or a zero size leaves the table as it is. alive
		/// becomes true only when the newest tmRcv is within 20 seconds of now. With the bypass
		/// flag set, it returns true without reading.
		/// </summary>
		public static DictionarySr<string , INSTRUMENT_DATA> ReadInstDataFromRegistry(out bool alive)
		{
			if(IsBypass5050)
			{
				alive = true;
				return InstInfo.SerialNoInstDataLookup;
			}

			alive = false;
			try
			{
				accessMutex.WaitOne();
				RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine , Program.RemoteHostName);
				RegistryKey tama = regKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\TAMA\InstInfo");

				if(tama == null)
				{
					regKey.Close();
					return InstInfo.SerialNoInstDataLookup; // tama service not installed yet
				}

				int instDataCount = (int)tama.GetValue("InstDataCount" , 0);
				int instDataSize = (int)tama.GetValue("InstDataSize" , 0);
				byte[] instData = (byte[])tama.GetValue("InstData" , new Byte[0]);

				Debug.Assert((instDataSize == 0 && instData.Length == 0 && instDataCount == 0) || instData.Length % instDataSize == 0);
				Debug.Assert((instDataSize == 0 && instData.Length == 0 && instDataCount == 0) || instData.Length / instDataSize == instDataCount);

				int maxRcvOffset = 0;

				if(instDataSize > 0)
				{
					for(int i = 0; i < instDataCount; ++i)
					{
						INSTRUMENT_DATA iData;
						string tmpSN = GetInstData(instData , i , instDataSize , out iData).Trim();
						if(iData.tmRcv > maxRcvOffset) maxRcvOffset = iData.tmRcv;

						// A record without a serial gets a key made from the port and IP number: a
						// leading 1 for port 8080 or 2 otherwise, then the decimal IP number
						// without its first digit. IP number 16820416 gives "16820416" on port
						// 8080 and "26820416" on any other port.
						if(string.IsNullOrEmpty(tmpSN))
						{
							tmpSN = string.Format("{0}{1}", (iData.PortNumber == 8080) ? 1 : 2,
							iData.nInstIp.ToString(CultureInfo.InvariantCulture).Substring(1));
							iData.sInstSerial = tmpSN;
						}

						InstInfo.SerialNoInstDataLookup[tmpSN] = iData;
					}

					alive = (DateTime.Now - new DateTime(maxRcvOffset * 10000000L + new DateTime(1970 , 1 , 1 , 0 , 0 , 0 , DateTimeKind.Utc).Ticks , DateTimeKind.Utc)).TotalSeconds <= 20;
				}

				tama.Close();
				regKey.Close();
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				accessMutex.ReleaseMutex();
			}

			return InstInfo.SerialNoInstDataLookup;
		}


		/// <summary>
		/// Accepts IPv6 only if the OS supports it. An IPv4 address is accepted only in
		/// 239.252–239.255, judged by combining the first two octets as first * 1000 + second, e.g.
		/// 239.253 gives 239253.
		/// </summary>
		private bool verifyIPAddress(IPAddress ip)
		{
			bool appRunning = false;
			if(ip.AddressFamily == AddressFamily.InterNetworkV6)
			{
				if(!Socket.OSSupportsIPv6)
					MessageBox.Show(Resources.NotSupportIPV6);
				else
					appRunning = true;
			}
			else if(ip.AddressFamily == AddressFamily.InterNetwork)
			{
				Byte[] ipBytes = ip.GetAddressBytes();

				// For example, 239.252 gives 239252 and is accepted, while 239.251 gives 239251
				// and is rejected.
				float badValC1 = ipBytes[0] * 1000 + ipBytes[1];

				// IP range reserved for multicast
				if(badValC1 < 239252 || badValC1 >= 240000)
					MessageBox.Show(string.Format(Resources.BadMulticastIP , ip));
				else
					appRunning = true;

			}
			else MessageBox.Show(Resources.UnknowIPFamily);

			return appRunning;
		}

		private void listenMulticastMessage(IPEndPoint ept)
		{
		}

		private void listenUDPIPMessage()
		{
			try
			{
				lock(udpIpListenersLock)
				{
					foreach(UdpClient udpClient in udpIpListeners)
					{
						if(udpClient != null)
							udpClient.Close();
					}
					udpIpListeners.Clear();
				}

				udpIpListeners = GenerateUdpClients(InstUdpIpPortNo2, "239.15.15.15");

				UdpIpSocketOpened = true;

				if(IsBypass50500)
					return;

				ReceiveAsyncUdpData(udpIpListeners);

			} 
			catch(SocketException exp)
			{
				if(exp.ErrorCode != 10004 && exp.ErrorCode != 10048)
				{
					//Not when multilpe instances of tama are open.
					File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\InstrumentAccessCache\\SocketErrorOuter.txt", (exp.ErrorCode + "   " + exp.Message));
					UdpIpSocketOpened = false;
				}
			}
			finally
			{
			}
		}

		private void listenBroadcastMessage()
		{
			UdpSocketOpened = false;
			try
			{
				lock(udpListenersLock)
				{
					foreach(UdpClient udpClient in udpListeners)
					{
						if(udpClient != null)
							udpClient.Close();
					}
					udpListeners.Clear();
				}

				if(!Program.IsProcessRunning("Tama"))
				{
					UdpClient newClient = new UdpClient();
					newClient.Client.SetSocketOption(SocketOptionLevel.Socket , SocketOptionName.ReuseAddress , true);
					newClient.Client.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0") , listeningPortNo));
					udpListeners.Add(newClient);
					UdpSocketOpened = true;
				}
				else
					udpListeners = GenerateUdpClients(listeningPortNo, "239.15.15.15");


				UdpSocketOpened = true;

				if(IsBypass5050)
					return;

				ReceiveAsyncUdpData(udpListeners);

			}
			catch(SocketException exp)
			{
				if(exp.ErrorCode != 10004 && exp.ErrorCode != 10048)
				{
					//Not when multilpe instances of tama are open.
					File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\InstrumentAccessCache\\SocketErrorOuter.txt", (exp.ErrorCode + "   " + exp.Message));
					UdpSocketOpened = false;
				}
			}
			finally
			{
			}
		}
		#endregion

		#region Message Convertion
		/// <summary>
		/// Parses one datagram and stores the result in the shared lookups under accessMutex. The
		/// DATA_HEADER ID picks the format: a binary advertisement, accepted only when
		/// CheckDataPack finds an IP block; XML NGUdpData; or the fixed-offset ID_Mercury layout.
		/// Binary and XML entries are keyed by "address:port" and ID_Mercury entries by address
		/// alone, all by serial in SerialNoInstDataLookup. A later packet for the same serial
		/// replaces the earlier one. Returns false when the header or the IP check fails.
		/// </summary>
		private static bool ConvertReceivedData(IPEndPoint ept , Byte[] bytes)
		{
			MemoryStream ms = new MemoryStream(bytes , 0 , bytes.Length);
			BinaryReader rdr = new BinaryReader(ms);

			DATA_HEADER dataHeader = new DATA_HEADER();
			if(dataHeader.DeSerialize(rdr) == false) return false;

			INSTRUMENT_DATA iData = new INSTRUMENT_DATA();
			if(dataHeader.ID == TAI_COM_ACT_UDP_INST_INFO || dataHeader.ID == TAI_COM_ACT_UDP_INST_INFO_DIRECTING)
			{
				UInt32 ipaddr = CheckDataPack(rdr);

				// Zero means CheckDataPack found no IP address block, so the packet is dropped.
				if(ipaddr == 0)
				{
					return false;
				}

				if(iData.DeSerializeUdpStream(rdr) == true)
				{
					// The model name is the table entry below index 60, the enum name for 101–106,
					// and "Unknown" otherwise.
					if(iData.nInstModuleId < InstTypeTable.Length)
					{
						iData.sModel = InstTypeTable[iData.nInstModuleId];
					}
					else if(iData.nInstModuleId > (uint)TA_ID.ID_NGTHERMALOFFSET &&  iData.nInstModuleId < (uint)TA_ID.ID_NGTHERMALEND)
					{
						iData.sModel = ((TA_ID)iData.nInstModuleId).ToString();
					}
					else
					{
						iData.sModel = InstTypeTable[(int)TA_ID.ID_NULL];
					}

					try
					{
						accessMutex.WaitOne();

						string ipKeyPort = ept.Address + ":" + iData.PortNumber.ToString(CultureInfo.InvariantCulture);
						string serialKeyStr = iData.sInstSerial;

						// Without a serial, the sender's raw address bytes read as ASCII form the
						// key, so each sender still gets a single entry.
						if(string.IsNullOrEmpty(serialKeyStr))
							serialKeyStr = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());
						
						InstInfo.IpSerialNoLookup[ipKeyPort] = serialKeyStr;
						InstInfo.SerialNoInstDataLookup[serialKeyStr] = iData;
					}
					finally
					{
						accessMutex.ReleaseMutex();
					}
				}
				else
				{
					Debug.Assert(false);
				}

				rdr.Close();
				ms.Close();
			}
			else if(dataHeader.ID == ID_NGTHERMAL)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(NGUdpData));
				// Takes the XML text from everything after the header except the final 4 bytes of
				// the datagram.
				Byte[] currentXml = rdr.ReadBytes((int)(ms.Length - ms.Position - 4));
				MemoryStream xmlStream = new MemoryStream(currentXml);
				NGUdpData xmlReceivedData = (NGUdpData)xmlSerializer.Deserialize(xmlStream);
				iData = NGUdpData.ConvertToLegcyDataStructure(xmlReceivedData , ept);
				try
				{
					accessMutex.WaitOne();

					string ipKeyPort = ept.Address + ":" + iData.PortNumber.ToString(CultureInfo.InvariantCulture);
					string serialKeyStr = iData.sInstSerial;

					if(string.IsNullOrEmpty(serialKeyStr))
						serialKeyStr = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());

					InstInfo.IpSerialNoLookup[ipKeyPort] = serialKeyStr;
					InstInfo.SerialNoInstDataLookup[serialKeyStr] = iData;
				}
				catch(Exception)
				{
					throw;
				}
				finally
				{
					accessMutex.ReleaseMutex();

				}
			}
			else if(dataHeader.ID == ID_Mercury)
			{
				iData = GetMercuryAdvertisement(rdr, ept);

				try
				{
					accessMutex.WaitOne();

					string ipKeyPort = ept.Address.ToString();
					string serialKeyStr = iData.sInstSerial;

					if(string.IsNullOrEmpty(serialKeyStr))
						serialKeyStr = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());

					InstInfo.IpSerialNoLookup[ipKeyPort] = serialKeyStr;
					InstInfo.SerialNoInstDataLookup[serialKeyStr] = iData;
				}
				catch(Exception)
				{
					throw;
				}
				finally
				{
					accessMutex.ReleaseMutex();
				}
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Starts a new timer that calls the stored OnTimerRegRefresh after dueTime milliseconds
		/// and then every refresheSecondsIn seconds. A constructor must have set timerDelegate
		/// first.
		/// </summary>
		public static void RecreateRefreshTimer(int dueTime , int refresheSecondsIn) { regRefreshTimer = new System.Threading.Timer(timerDelegate , null , dueTime , refresheSecondsIn * 1000); }
		#region Instrument List managing routines

		/// <summary>
		/// True when accessedDic has the serial and its connected time was ever set above
		/// DateTime.MinValue.
		/// </summary>
		private static bool isConnected(string serialNo)
		{
			if(accessedDic != null && accessedDic.ContainsKey(serialNo))
				return accessedDic[serialNo].connected > DateTime.MinValue;
			return false;
		}

		/// <summary>
		/// False for serials that are not in accessedDic.
		/// </summary>
		public static bool isMyFavorite(string serialNo)
		{
			if(accessedDic.ContainsKey(serialNo))
				return accessedDic[serialNo].myFavorite;
			return false;
		}

		/// <summary>
		/// Unknown serials count as offline. Otherwise local-clock seconds since 1970 are compared
		/// with the stored tmRcv: with offlineTimeout at 30, a record received 31 seconds ago is
		/// offline and one received 30 seconds ago is not.
		/// </summary>
		private static bool isInstOffline(string InstSerial)
		{
			if(!InstInfo.SerialNoInstDataLookup.ContainsKey(InstSerial))
				return true;

			long diff = Convert.ToUInt32(Math.Abs((DateTime.Now - new DateTime(1970 , 1 , 1 , 0 , 0 , 0 , 0)).TotalSeconds)) - InstInfo.SerialNoInstDataLookup[InstSerial].tmRcv;

			return diff > offlineTimeout;
		}

		/// <summary>
		/// Same test against removeTimeout. Unknown serials report true, so they are always
		/// eligible for removal.
		/// </summary>
		private static bool isInstNeedDelete(string InstSerial)
		{
			if(!InstInfo.SerialNoInstDataLookup.ContainsKey(InstSerial))
				return true;

			long diff = Convert.ToUInt32(Math.Abs((DateTime.Now - new DateTime(1970 , 1 , 1 , 0 , 0 , 0 , 0)).TotalSeconds)) - InstInfo.SerialNoInstDataLookup[InstSerial].tmRcv;
			return diff > removeTimeout;
		}
		#endregion

		/// <summary>
		/// Builds the list of accessory options in a fixed order, each one prefixed with ", ".
		/// ACCY_MODULATED reads Q400EM on a Q400 TMA and MOD on any other type, and a TGA Q5000
		/// adds SA or IR depending on ACCY_HUMIDITY. For example, nAccy 0x40000006 on a Q400 TMA
		/// gives ", INTEGRITY, MFC, Q400EM". An nAccy of 0 returns an empty string at once.
		/// </summary>
		public static string GetOptionString(UInt32 nAccy , UInt32 nInstID)
		{
			string ret = "";

			if(nAccy == 0) return ret;

			if((nAccy & ACCY_21CFR) != 0) ret = ", INTEGRITY";
			if((nAccy & ACCY_DBS) != 0) ret += ", GLP";
			if((nAccy & ACCY_AUTOSAMPLER) != 0) ret += ", AUTO";
			if((nAccy & ACCY_MFC) != 0) ret += ", MFC";
			if((nAccy & ACCY_MODULATED) != 0)
			{
				if(nInstID == (uint) TA_ID.ID_Q400TMA)
					ret += ", Q400EM";
				else
					ret += ", MOD";
			}
			if((nAccy & ACCY_HIRES) != 0) ret += ", HIRES";
			string instType = InstTypeTable[(int)TA_ID.ID_NULL];
			if(nInstID < InstTypeTable.Length)
				instType = InstTypeTable[nInstID];
			else if(nInstID > (uint)TA_ID.ID_NGTHERMALOFFSET && nInstID < (uint)TA_ID.ID_NGTHERMALEND)
				instType = ((TA_ID)nInstID).ToString();

			if(instType == "TGA Q5000")
			{
				ret += ((nAccy & ACCY_HUMIDITY) > 0) ? ", SA" : ", IR";
			}
			return ret;
		}

		/// <summary>
		/// Parses the cached dash-separated hex MAC for the IP into 6 bytes; an IP with no cache
		/// entry gives six zero bytes.
		/// </summary>
		internal static byte[] GetInstMACaddressByIP(uint ip)
		{
			byte[] macBytes = new byte[6];
			string ipStr = getIPv4String(ip);

			if(IpMacLookup.ContainsKey(ipStr))
			{
				string[] macStr = IpMacLookup[ipStr].Split('-');
				for(int i = 0; i < macBytes.Length; ++i)
					macBytes[i] = Convert.ToByte(macStr[i] , 16);
			}
			return macBytes;
		}

		public static string getMacAddressByBytes(byte[] mac)
		{
			Debug.Assert(mac.Length == 6);
			return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}" , mac[0] , mac[1] , mac[2] , mac[3] , mac[4] , mac[5]);
		}

		/// <summary>
		/// 0 and 0xFFFFFFFF mean there is no master and give an empty string. A cached name is
		/// returned directly; with useCached and no cached name, the dotted IP is returned without
		/// a lookup. Otherwise a blocking DNS lookup runs and its host name is cached; a failed
		/// lookup throws from Dns.GetHostEntry.
		/// </summary>
		public static string getMasterNameByIP(uint masterIP , bool useCached)
		{
			if(masterIP == 0 || masterIP == uint.MaxValue)
				return "";

			if(masterNameLoockup.ContainsKey(masterIP))
				return masterNameLoockup[masterIP];
			else if(useCached)
				return getIPv4String(masterIP);

			string ipStr = getIPv4String(masterIP);
			IPHostEntry h = System.Net.Dns.GetHostEntry(ipStr);
			masterNameLoockup[masterIP] = h.HostName;
			return h.HostName;
		}

		public static string getIPv4String(uint ip)
		{
			Byte[] bytes = BitConverter.GetBytes(ip);
			return string.Format("{0}.{1}.{2}.{3}" , bytes[0] , bytes[1] , bytes[2] , bytes[3]);
		}

		public static uint DotIPToIPNumber(string IPaddress)
		{
			uint ipNumber = 0;
			if(IPaddress == "") return ipNumber;

			string[] arrIP = IPaddress.Split('.');
			if(arrIP.Length != 4) return ipNumber;

			for(int i = 0; i < arrIP.Length; i++)
			{
				ipNumber += (uint)((int.Parse(arrIP[i]) % 256) * Math.Pow(256 , i));
			}
			return ipNumber;
		}

		/// <summary>
		/// Peeks at the first two general status blocks without consuming them. The first must
		/// deserialize with ID TAI_COM_STA_IP_ADDR, and its 32-bit value is returned. The result is
		/// forced to 0 when the second block deserializes with an ID other than
		/// TAI_COM_STA_NET_MASK. The position is restored either way, so DeSerializeUdpStream reads
		/// the packet from the same start.
		/// </summary>
		static uint CheckDataPack(BinaryReader rdr)
		{
			uint ret = 0;
			long startPos = (rdr.BaseStream.Position);

			GEN_DATA_HEADER genDataHeader = new GEN_DATA_HEADER();
			//read first 2 TAI_COM_STA_
			if(genDataHeader.DeSerialize(rdr) == true && genDataHeader.ID == TAI_COM_STA_IP_ADDR)
			{
				ret = rdr.ReadUInt32();

				genDataHeader = new GEN_DATA_HEADER();
				if(genDataHeader.DeSerialize(rdr) == true && genDataHeader.ID != TAI_COM_STA_NET_MASK)
					ret = 0;
			}

			rdr.BaseStream.Position = startPos;
			return ret;
		}

		/// <summary>
		/// Thread entry for the non-IP listener. Broadcasting opens the broadcast-port sockets;
		/// Multicasting builds an endpoint on the parsed address and listeningPortNo and passes it
		/// to listenMulticastMessage; other types do nothing.
		/// </summary>
		public void ListeningThread()
		{
			if(listenerType == ListenerType.Multicasting)
			{
				IPEndPoint ept = new IPEndPoint(multiCastIPAddr , listeningPortNo);
				listenMulticastMessage(ept);
			}
			else if(listenerType == ListenerType.Broadcasting)
			{
				listenBroadcastMessage();
			}
		}

		public void UdpIpListeningThread()
		{
			listenUDPIPMessage();
		}
		
		/// <summary>
		/// Starts listening and returns the broadcast listener. It creates a named mutex, throws if
		/// the mutex already exists, and otherwise keeps it in singletonMutex. The per-interface
		/// listener thread is always started first. The method returns null, with no broadcast
		/// listener, when Program.TamaServiceInstalled is true, the remote host is not reachable
		/// and the named process is not running.
		/// </summary>
		internal static UDPMessageListener CreateListenerObject(ListenerType type)
		{
			bool createdNew;
			Mutex newMutex = new Mutex(false, "QuadaRioUDPSocketMutex", out createdNew);

			if(!createdNew)
			{
				newMutex.Close();
				throw new Exception("Singleton violation");
			}

			singletonMutex = newMutex;
			EndThread = false;
			UDPMessageListener udpListener = null;

			#region Start UDPERVICEN/IP listener

			UDPMessageListener udpListenerIp = new UDPMessageListener(type, "");
			Thread ipThread = new Thread(udpListenerIp.UdpIpListeningThread)
			{
				Name = "UDP/IP Listening Thread"
			};
			ipThread.Start();
			// Waits until the thread has left the Unstarted state before the broadcast listener is
			// considered.
			while(ipThread.ThreadState == System.Threading.ThreadState.Unstarted)
			{
				Thread.Sleep(10);
			}
			#endregion


			if(Program.TamaServiceInstalled && !Program.RemoteHostAccessible && !Program.IsProcessRunning("Tama")) {
				return null;
			}
			else
			{
				#region Start explicit endpoint for udp 5050
				udpListener = new UDPMessageListener(type, "");

				Thread thread = new Thread(udpListener.ListeningThread)
				{
					Name = "UDP Listening Thread"
				};
				thread.Start();
				while(!thread.IsAlive)
				{
					Thread.Sleep(10);
				}
				#endregion
			}

			return udpListener;
			
		}

		/// <summary>
		/// The Send* helpers broadcast a UTF-8 text query of the form "TARGET key=value" to
		/// InstUdpIpPortNo through each per-interface client; this one selects by serial number.
		/// </summary>
		public static void SendQueryByInstrumentSerialNumber(string instSerialNo)
		{
			string cmdStr = string.Format("TARGET SerialNumber={0}", instSerialNo);
			SendUdpBroadcastMessage(cmdStr, InstUdpIpPortNo);
		}

		public static void SendQueryByInstrumentType(string instType)
		{
			string cmdStr = string.Format("TARGET InstrumentType={0}", instType);
			SendUdpBroadcastMessage(cmdStr, InstUdpIpPortNo);
		}

		/// <summary>
		/// Port 8080 is always appended to the given address text.
		/// </summary>
		public static void SendQueryByInstrumentIpPortNo(string IpPortNo)
		{
			string cmdStr = string.Format("TARGET CheckAddress={0}:8080", IpPortNo);
			SendUdpBroadcastMessage(cmdStr, InstUdpIpPortNo);
		}

		/// <summary>
		/// Accepts "ip" or "ip:port" and keeps only the address. TARGET All is sent directly to it
		/// only when a synchronous ping succeeds, and the return value tells whether the ping
		/// succeeded.
		/// </summary>
		public static bool SendQueryByInstrumentIpDirect(string ip)
		{
			if(ip == "")
				return false;

			if(ip.Contains(':'))
			{
				string[] ipArr = ip.Split(':');
				ip = ipArr[0];
			}
			
			Ping p = new Ping();
			PingReply reply = p.Send(ip);

			if(reply.Status == IPStatus.Success)
			{
				SendUdpDatagram("TARGET All", ip, InstUdpIpPortNo);
				return true;
			}
			else
			{
				return false;
			}

		}

		public static void SendQueryGetAll()
		{
			SendUdpBroadcastMessage("TARGET All", InstUdpIpPortNo);
		}

		private static void SendUdpDatagram(string message, string hostAddress, int hostPortNo)
		{
			byte[] cmdToBytes = Encoding.UTF8.GetBytes(message);
			try
			{
				IPAddress instIP;
				if(IPAddress.TryParse(hostAddress, out instIP))
				{
					IPEndPoint endPoint = new IPEndPoint(instIP, hostPortNo);
					foreach(UdpClient client in udpIpListeners)
					{
						if(client != null && client.Client != null)
						{
							if(unAccessibleClients.Contains(client) && hostAddress != "255.255.255.255")
							{
								continue;
							}

							try
							{
								client.Send(cmdToBytes, cmdToBytes.Length, endPoint);
							}
							catch(Exception ex)
							{
								if(!unAccessibleClients.Contains(client))
								{
									unAccessibleClients.Add(client);
								}
								Debug.WriteLine("CAUGHT EXCEPTION ON SENDING UDP MESSING IN QUADARIO " + ex.ToString());
								Debug.WriteLine("Socket messages attempted: " + message + " to " + hostAddress + " From IP: " + ((IPEndPoint)client.Client.LocalEndPoint).Address);
							}
						}
					}
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		private static void SendUdpBroadcastMessage(string message, int portNumber)
		{
			SendUdpDatagram(message, "255.255.255.255", portNumber);
		}

		/// <summary>
		/// Decodes the fixed-offset advertisement, starting at byte 36 of the datagram. In order it
		/// reads a 24-character serial, a 48-byte UTF-16 name and location, four Int32 version
		/// parts joined with dots, the module ID offset by ID_MERCURYOFFSET, the temperature, the
		/// accessory flags and a 4-byte flag word. The master IP with 64-byte ASCII user and PC
		/// names follows when flag bit 0 is set, then state, end status and segment when bit 1 is
		/// set. tmRcv gets the current local-clock time.
		/// </summary>
		private static INSTRUMENT_DATA GetMercuryAdvertisement(BinaryReader rdr, IPEndPoint ept)
		{
			INSTRUMENT_DATA iData = new INSTRUMENT_DATA();

			rdr.BaseStream.Position = 36;

			iData.nInstIp = DotIPToIPNumber(ept.Address.ToString());

			char[] psz = new char[24];
			// Reads 24 characters through the reader's text decoding, UTF-8 for a BinaryReader
			// built without an encoding, so exactly 24 bytes are consumed only when each character
			// is single-byte.
			rdr.Read(psz, 0, 24);
			iData.sInstSerial = new string(psz).Replace("\0" , "").Replace("\n" , "").Replace("\r" , "");

			Byte[] byteArray = rdr.ReadBytes(48);
			iData.sInstName = Encoding.Unicode.GetString(byteArray).Replace("\0" , "").Replace("\n" , "").Replace("\r" , "");

			byteArray = rdr.ReadBytes(48);
			iData.sInstLocation = Encoding.Unicode.GetString(byteArray).Replace("\0" , "").Replace("\n" , "").Replace("\r" , "");
			
			iData.InstrumentVersion = rdr.ReadInt32().ToString();
			iData.InstrumentVersion += "." + rdr.ReadInt32();
			iData.InstrumentVersion += "." + rdr.ReadInt32();
			iData.InstrumentVersion += "." + rdr.ReadInt32();
			// A raw ID of 1 becomes 201 (DSC2500). A raw 0 becomes 200, which falls outside the
			// named range below and reads "Unknown".
			iData.nInstModuleId = rdr.ReadUInt32() + (uint)TA_ID.ID_MERCURYOFFSET;
			iData.fTemp = rdr.ReadSingle();
			iData.nAccy = rdr.ReadUInt32();

			// BitArray makes the lowest bit of the first byte index 0.
			var bitArray = new BitArray(rdr.ReadBytes(4));

			bool useMasterIp = bitArray[0];
			bool hasStateInfo = bitArray[1];


			if(useMasterIp)
			{
				// The octets arrive in dotted order and are packed with DotIPToIPNumber for
				// nMasterIP.
				iData.MasterIPAddr = rdr.ReadByte().ToString();
				iData.MasterIPAddr += "." + rdr.ReadByte();
				iData.MasterIPAddr += "." + rdr.ReadByte();
				iData.MasterIPAddr += "." + rdr.ReadByte();
				iData.nMasterIP = DotIPToIPNumber(iData.MasterIPAddr);

				byteArray = rdr.ReadBytes(64);
				iData.MasterUserName = Encoding.ASCII.GetString(byteArray).Replace("\0" , "");

				byteArray = rdr.ReadBytes(64);
				iData.MasterPCName = Encoding.ASCII.GetString(byteArray).Replace("\0" , "");
			}

			if(hasStateInfo)
			{
				int instState = rdr.ReadInt32();
				int procEndStatus = rdr.ReadInt32();
				int curSegment = rdr.ReadInt32();

				// Values outside the listed cases leave sInstState and sProcEndStatus unset.
				switch(instState)
				{
					case 0:
						iData.sInstState = Resources.Idle;
						break;
					case 1:
						iData.sInstState = Resources.PreTest;
						break;
					case 2:
						iData.sInstState = Resources.Running;
						break;
					case 3:
						iData.sInstState = Resources.PostTest;
						break;
				}

				switch(procEndStatus)
				{
					case 0:
						iData.sProcEndStatus = Resources.Running;
						break;
					case 1:
						iData.sProcEndStatus = Resources.Complete;
						break;
					case 2:
						iData.sProcEndStatus = Resources.UserStopped;
						break;
					case 3:
						iData.sProcEndStatus = Resources.Error;
						break;
					case 4:
						iData.sProcEndStatus = Resources.NotRun;
						break;
				}

				// A segment of -1 means there is no current segment and becomes an empty string.
				iData.sCurrentSegment = (curSegment != -1) ? curSegment.ToString() : "";
			}

			// The fallback serial is the decimal IP number without its first digit, so 16820416
			// gives "6820416".
			if(string.IsNullOrEmpty(iData.sInstSerial.Trim()))
			{
				iData.sInstSerial = string.Format("{0}", iData.nInstIp.ToString(CultureInfo.InvariantCulture).Substring(1));
			}

			if(iData.nInstModuleId < InstTypeTable.Length)
				iData.sModel = InstTypeTable[(int)iData.nInstModuleId];
			else if((iData.nInstModuleId) > (uint)TA_ID.ID_MERCURYOFFSET && (iData.nInstModuleId) < (uint)TA_ID.ID_MERCURYEND)
			{
				switch(iData.nInstModuleId)
				{
					case (uint)TA_ID.DSC25:
						iData.sModel = "DSC25";
						break;
					case (uint)TA_ID.DSC250:
						iData.sModel = "DSC250";
						break;
					case (uint)TA_ID.DSC2500:
						iData.sModel = "DSC2500";
						break;
					case (uint)TA_ID.TGA55:
						iData.sModel = "TGA55";
						break;
					case (uint)TA_ID.TGA550:
						iData.sModel = "TGA550";
						break;
					case (uint)TA_ID.TGA5500:
						iData.sModel = "TGA5500";
						break;
					case (uint)TA_ID.SDT650:
						iData.sModel = "SDT650";
						break;
					case (uint)TA_ID.SDT650LT:
						iData.sModel = "SDT650LT";
						break;
					case (uint)TA_ID.SDT65:
						iData.sModel = "SDT65";
						break;
					case (uint)TA_ID.DSC25P:
						iData.sModel = "DSC25P";
						break;
					case (uint)TA_ID.HPTGA750:
						iData.sModel = "HPTGA750";
						break;
					case (uint)TA_ID.HPTGA75:
						iData.sModel = "HPTGA75";
						break;
					case (uint)TA_ID.X3DSC:
						iData.sModel = "X3DSC";
						break;
					case (uint)TA_ID.DSC250M:
						iData.sModel = "DSC250M";
						break;
					case (uint)TA_ID.DSC25M:
						iData.sModel = "DSC25M";
						break;
					case (uint)TA_ID.TMA450:
						iData.sModel = "TMA450";
						break;

					default:
						iData.sModel = ((TA_ID)iData.nInstModuleId).ToString();
						break;
				}
			}
			else
				iData.sModel = InstTypeTable[(int)TA_ID.ID_NULL];

			//Convert into seconds, store as tmRcv
			iData.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));

			//The dataheader has already been read.

			return iData;
		}

		/// <summary>
		/// Collects one address per interface that is up and supports IPv4: the first non-loopback
		/// IPv4 unicast address found. Interfaces without such an address add nothing.
		/// </summary>
		static List<IPAddress> GetAllNetworkIps()
		{
			var ips = new List<IPAddress>();
			NetworkInterface[] netInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			foreach(var netInterface in netInterfaces)
			{
				if(!netInterface.Supports(NetworkInterfaceComponent.IPv4) ||
				   netInterface.OperationalStatus != OperationalStatus.Up)
					continue;

				var prop = netInterface.GetIPProperties();
				UnicastIPAddressInformationCollection unicastIpAddressInfo = prop.UnicastAddresses;

				IPAddress ip = null;

				foreach(UnicastIPAddressInformation unicastIpInfo in unicastIpAddressInfo)
				{
					if(unicastIpInfo.Address.AddressFamily != AddressFamily.InterNetwork)
						continue;

					if(IPAddress.IsLoopback(unicastIpInfo.Address))
						continue;

					ips.Add(unicastIpInfo.Address);
					break;
				}

				if(ip == null)
					continue;
			}
			return ips;
		}

		/// <summary>
		/// Creates one client per address from GetAllNetworkIps, each bound to that address and
		/// port with address reuse and joined to the multicast group on that interface. A client
		/// that fails at any step is closed and left out, with a message box for ports other than
		/// 5050, so the list can be shorter than the address list, or empty.
		/// </summary>
		private static List<UdpClient> GenerateUdpClients(int port, string multiCastAddress)
		{
			var clients = new List<UdpClient>();

			foreach(IPAddress ip in GetAllNetworkIps())
			{
				UdpClient udpClient = null;
				try
				{
					udpClient = new UdpClient(AddressFamily.InterNetwork);

					//Used to prevent TAMA failure when the host sends a broadcast message. 4.1.4
					udpClient.Client.IOControl((IOControlCode) SIO_UDP_CONNRESET , new byte[4] , null);
															 
					udpClient.Client.SetSocketOption(SocketOptionLevel.Socket , SocketOptionName.ReuseAddress , true);
					udpClient.Client.Bind(new IPEndPoint(ip , port));
					udpClient.JoinMulticastGroup(IPAddress.Parse(multiCastAddress) , ip);
					clients.Add(udpClient);
				}
				catch(Exception)
				{
					if(udpClient != null) udpClient.Close();
					try
					{
						// 99.99% of the time, the exceptions seen are related to tama not able to connect to a port, for the test and auto study
						// operations. No apparent negative impact on the general practice of TAMA and TAIE being installed on the same machine
						if(port != 5050) MessageBox.Show("Failed Connecting to Port: " + port + " On IP: " + ip.ToString() + ". Possibly port in use by another application, any instruments on this ip/port cannot be seen", "DEBUG MESSAGE", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					catch
					{
					}
				}
			}

			return clients;
		}

		/// <summary>
		/// Arms one asynchronous receive per client. The state array carries the client and a copy
		/// of its local endpoint, and OnReceiveUdpData passes the same array back when it re-arms.
		/// </summary>
		private static void ReceiveAsyncUdpData(List<UdpClient> clients)
		{
			foreach(var client in clients)
			{
				client.BeginReceive(OnReceiveUdpData , new object[] { client, new IPEndPoint(((IPEndPoint)client.Client.LocalEndPoint).Address, ((IPEndPoint)client.Client.LocalEndPoint).Port) });
			}
		}

		/// <summary>
		/// Completion callback of BeginReceive. It ends the receive, hands the datagram to
		/// ConvertReceivedData and re-arms the same client with the same state, so each client has
		/// one receive pending at a time until EndThread is set. If ending or parsing throws, it
		/// logs and re-arms at once; if that re-arm also throws, the failure goes to a timestamped
		/// file and the client stops receiving. A failed re-arm after a good packet is written to a
		/// fixed file and shown in a message box.
		/// </summary>
		private static void OnReceiveUdpData(IAsyncResult result)
		{
			// Returns before EndReceive, so after shutdown no receive is re-armed.
			if(EndThread) return;

			IPEndPoint ept = null;
			object[] session = null;
			UdpClient sessionClient = null;
			IPEndPoint sessionEndPoint = null;
			try
			{
				session = (object[])result.AsyncState;
				sessionClient = (UdpClient)session[0];
				if(sessionClient == null)
					Debug.WriteLine("OnReceiveUdpData session in args is null");
				sessionEndPoint = (IPEndPoint)session[1];
				if(sessionEndPoint == null)
				{
					Debug.WriteLine("OnReceiveUdpData ipendpoint in args is null");
				}

				var bytes = new Byte[0];

				// ept receives the sender's address, which ConvertReceivedData uses to build its
				// keys.
				bytes = sessionClient.EndReceive(result , ref ept);

				ConvertReceivedData(ept , bytes);
			}
			catch(Exception exp)
			{
				try
				{
					Debug.WriteLine("Failed to deserialize message from socket in ReceiveUdpData: " + (ept != null ? ept.Port.ToString() : "ep is null ") + " IP: " + (sessionClient != null ? (sessionClient.Client != null ? ((IPEndPoint)sessionClient.Client.LocalEndPoint).Address.ToString() : "Session Client Null ") : "Session null ") + " Exception: " + exp.ToString());
					Debug.WriteLine("Attempting to restart listener");
					if(sessionClient != null && sessionClient.Client != null && sessionEndPoint != null)
						sessionClient.BeginReceive(OnReceiveUdpData, session);
					return;
				}
				catch(Exception exp1)
				{
					var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\InstrumentAccessCache\\" + DateTime.Now.ToString("dd_MMM_HH_mm_ss_") + "ListenerDied.txt";
	
					try
					{
						Debug.WriteLine("Exception in restarting receive socket after failing to deserialize: Port " + (ept!=null? ept.Port.ToString(): "ep is null ") + " IP:" + (sessionClient != null ? (sessionClient.Client != null ? ((IPEndPoint)sessionClient.Client.LocalEndPoint).Address.ToString() : "Session Client Null ") : "Session null ") + " Exception: " + exp1.ToString());
						File.WriteAllText(path, (ept != null ? ept.Port.ToString() : "ep is null ") + " IP: " + (sessionClient != null ? (sessionClient.Client != null ? ((IPEndPoint)sessionClient.Client.LocalEndPoint).Address.ToString() : "Session Client Null ") : "Session null ") + DateTime.Now.ToString("F") + "   " + exp1.ToString());
					}
					catch
					{
					}
					return;
				}
			}

			if (session != null && session.Count() >= 2)
			{
				try
				{
					if (sessionClient != null && sessionClient.Client != null && sessionEndPoint != null)
						sessionClient.BeginReceive(OnReceiveUdpData, session);
				}
				catch (Exception exp1)
				{
					Debug.WriteLine("Exception: " + exp1.ToString());
					try
					{
						Debug.WriteLine("Exception in restarting receive socket after a successful read: " + (ept != null ? ept.Port.ToString() : "ep is null ") + " IP: " + (sessionClient != null ? (sessionClient.Client != null ? ((IPEndPoint)sessionClient.Client.LocalEndPoint).Address.ToString() : "Session Client Null ") : "Session null "));
						File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\InstrumentAccessCache\\ListenerDied.txt", DateTime.Now.ToString("dd MMM HH: mm:ss ") + (ept != null ? ept.Port.ToString() : "ep is null ") + " IP: " + (sessionClient != null ? (sessionClient.Client != null ? ((IPEndPoint)sessionClient.Client.LocalEndPoint).Address.ToString() : "Session Client Null ") : "Session null ") + DateTime.Now.ToString("F") + "   " + exp1.ToString());
						MessageBox.Show("Failed Reconnecting to Port: " + (ept != null ? ept.Port.ToString() : "unknown") + " Any instruments on this port will no longer be seen", "DEBUG MESSAGE", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					catch
					{
					}
				}
			}
			else
			{
				if (session == null)
				{
					Debug.WriteLine("OnReceiveUdpData ARGS are null");
				}
				if(session.Count() < 2)
				{
					Debug.WriteLine("OnReceiveUdpData ARGS are less than 2");
				}
			}
		}
	}
}
