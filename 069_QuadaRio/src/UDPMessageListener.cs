using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using QuadaRio.Properties;
using CalroVex.Utils;

namespace QuadaRio
{
  public class UDPMessageListener
  {
    /// <summary>
    /// 1 =autosampler, 2 = mfc, 4 = mod, 16=pcell, 8 = hires, 32 = humidity, 64 = qnx, 
    /// v4.7.3130.0 [536870912] = 0x20000000 = dbs, 
    /// v4.7.3130.0 [1073741824] = 0x40000000 = 21CFR
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "instLangId")]
    private static readonly int[][] instLangId =
                      {new[] {11339, 2052}, // Chinese(China)
                        new[] {11358, 1028}, // Chinese(Taiwan)
                        new[] {11340, 1029}, // Czech
                        new[] {11341, 1030}, // Danish
                        new[] {11342, 1043}, // Dutch
                        new[] {11274, 1033}, // English(United States)
                        new[] {11343, 1035}, // Finnish
                        new[] {11344, 1036}, // French
                        new[] {11275, 1031}, // German
                        new[] {11345, 1032}, // Greek
                        new[] {11346, 1038}, // Hungarian
                        new[] {11347, 1039}, // Icelandic
                        new[] {11348, 1040}, // Italian
                        new[] {11276, 1041}, // Japanese
                        new[] {11349, 1042}, // Korean
                        new[] {11350, 1044}, // Norwegian
                        new[] {11351, 1045}, // Polish
                        new[] {11352, 2070}, // Portuguese(Portugal)
                        new[] {11361, 1046}, // Portuguese-Brazil
                        new[] {11353, 1049}, // Russian
                        new[] {11354, 1051}, // Slovak
                        new[] {11355, 1034}, // Spanish(Spain)
                        new[] {11359, 2058}, // Spanish(Mexican)
                        new[] {11360, 3082}, // Spanish(Modern Spanish)
                        new[] {11356, 1053}, // Swedish
                        new[] {11357, 1055}, // Turkish
                        new[] {8773, 1033}}; //ENU
    
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]

    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public const uint ACCY_AUTOSAMPLER = 1;
    public const uint ACCY_MFC = 2;
    public const uint ACCY_MODULATED = 4;
    public const uint ACCY_PCELL = 16;
    public const uint ACCY_HIRES = 8;
    public const uint ACCY_HUMIDITY = 32;
    public const uint ACCY_QNX = 64;
    public const uint ACCY_DBS = 0x20000000;
    public const uint ACCY_21CFR = 0x40000000;
    
    //ID for new thermal analysis instruments and Mercury
    //Old thermal analysis instruments don't have IDs
    public const uint ID_NGTHERMAL = 44;
    public const uint ID_Mercury = 45;
    
    public const uint TAI_COM_ACT_UDP_INST_INFO = 4103;
    public const uint TAI_COM_ACT_UDP_INST_INFO_DIRECTING = 4113;

    public const uint TAI_COM_STA_IP_ADDR = 8218;
    public const uint TAI_COM_STA_INST_TYPE = 8215;
    public const uint TAI_COM_STA_INST_VER = 8217;
    public const uint TAI_COM_STA_CTRL_VER = 8205;
    public const uint TAI_COM_STA_TEMP = 8220;
    public const uint TAI_COM_STA_INST_SIGNAL_A = 8254;
    public const uint TAI_COM_STA_INST_SIGNAL_B = 8255;
    public const uint TAI_COM_STA_INST_EUNITID_TEMPERATURE = 8250;
    public const uint TAI_COM_STA_INST_EUNITID_SIGNAL_A = 8252;
    public const uint TAI_COM_STA_INST_LANGUAGE = 8278;
    public const uint TAI_COM_STA_INST_ACCY = 8216;
    public const uint TAI_COM_STA_TM_UPDATE = 8222;
    public const uint TAI_COM_STA_TM_RCV = 8196;
    public const uint TAI_COM_STA_NET_MASK = 8195;
    public const uint TAI_COM_STA_HOP_COUNT = 8223;
    public const uint TAI_COM_STA_INST_MODEL = 8193;
    public const uint TAI_COM_STA_INST_NAME = 8192;
    public const uint TAI_COM_STA_INST_LOC = 8219;
    public const uint TAI_COM_STA_INST_SERIAL = 8194;
    public const uint TAI_COM_STA_MTH_STATE = 8221;
    public const uint TAI_COM_STA_INST_LOG_DEST = 8289;
    public const uint TAI_COM_STA_LAST_LOG_TIME = 8265;
    public const uint TAI_COM_STA_INST_MASTER_IP = 8248;
    public const uint TAI_COM_STA_INST_NUM_OF_CONNECTIONS = 8249;
    public const uint TAI_COM_STA_OFFLINE = 8237;
    public const uint TAI_COM_STA_INST_CONNECTED = 8251;
    public const uint TAI_COM_STA_INST_APP_THDID = 8256;
    public const uint TAI_COM_STA_INST_MACADDRESS = 8260;
    public const uint TAI_COM_STA_PLAT_STD_STAT = 8283;
    public const uint TAI_COM_STA_PLAT_CAL_STAT = 8284;
    public const uint TAI_COM_STA_PLAT_AUTO_DIAG_STAT = 8286;
    public const uint TAI_COM_STA_INST_CMD_STAT = 8287;
    public const uint TAI_COM_STA_WGT_CAL_STAT = 8288;
    private readonly IPAddress multiCastIPAddr;

    /// <summary>
    /// DSC2500 currently using Port 50500; TGA5500 currently using Port 50505; ARG Currently using prot 20020; 
    /// TAMA Service currently using Port 50500.
    /// </summary>

    private const int InstUdpIpPortNo = 50500;
    private const int InstUdpIpPortNo2 = 50501;
    private const int instUdpPortNo = 5056;
    private const int ARInstUdpPortNo = 20020;

    private readonly ListenerType listenerType;
    private volatile bool updateTimeout;

    private static List<UdpClient> udpListeners = new List<UdpClient>();
    private static List<UdpClient> udpIpListeners = new List<UdpClient>();
    private static volatile bool endThread = true;
    private static int refreshSeconds = 10;

    /// <summary>
    /// if the PC shutdown unexceptially, the lifetime of a process can not be so accurate that instruments may stay on-line forever; 
    /// we should take away the warning about the "connection special" in this case.
    /// </summary>
    public static int offlineTimeout = 30;

    public static int removeTimeout = 45;
    private int timerTic;

    public static Mutex accessMutex = new Mutex(false, "TamaTaieMutext", out mutexIsNew);
    
    internal static InstInfo iInfo = new InstInfo();

    private static DictionarySr<string, INST_ACCESS> subInfoDic = new DictionarySr<string, INST_ACCESS>();
    
    private static readonly Dictionary<string, string> ipMacLookup = new Dictionary<string, string>();
    private static bool mutexIsNew;
    private static System.Threading.Timer regRefreshTimer;
    private static string accessedPath;
    private static readonly CultureInfo[] cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);

    private static readonly Dictionary<uint, string> masterNameLoockup = new Dictionary<uint, string>();
    
    public static FileSystemWatcher fWatch = new FileSystemWatcher();
    
    private static readonly DictionarySr<string, INST_ACCESS> accessedDic = new DictionarySr<string, INST_ACCESS>();
    private static TimerCallback timerDelegate;
    internal static Mutex singletonMutex;
    public readonly int listeningPortNo = 5050;
    public readonly int udpIPListeningPortNo = 50501;

    /// <summary>
    /// NOTE: increase array size when adding new instrument ID
    /// </summary>

    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Globalization", "CA1303")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    [Localizable(false)]
    public static string[] InstTypeTable =
    {
      "Unknown",
      "DSC Autosampler",
      "2010 DSC",
      "2910 DSC",
      "2910 MDSC",
      "2920 DSC",
      "2920 MDSC",
      "2050 TGA",
      "2950 TGA HR",
      "2950 TGA",
      "AutoTGA 2950HR",
      "AutoTGA 2950",
      "2940 TMA",
      "2960 SDT",
      "2980 DMA",
      "2970 DEA",
      "Module Loader",
      /*18 */"983 DMA",
      "TA Module Interface",
      "slot-2910Auto",
      "slot-2920Auto",
      "slot-GoCats!",
      "DSC Q10",
      "DSC Q100",
      "TGA Q50",
      "TGA Q500",
      "3950 AutoTGA(Not used)",
      "TMA Q400",
      "SDT Q600",
      "DMA Q800",
      "3970 DEA",
      "3910 AutoDSC(Not used)",
      "DSC Q1000",
      "3920 AutoDSC(Not used)",
      "DSC Q10P",
      "TGA Q5000",
      "ARG2",
      "AR2000EX",
      "{unused}",
      "DSC Q20",
      "DSC Q200",
      "DSC Q2000",
      "DSC Q20P",
      "AresG2",
      "RSAG2",
      "AR1500EX",
      //<New Thermal type>
      "Reserve1", 
      "Reserve2", 
      "Reserve3", 
      "Reserve4",
      "NGDMA",
      "AresG3",
      "AresRDA",
      "DHR1",
      "DHR2",
      "DHR3",
      //<Mercury type>
      "HR10",
      "HR20",
      "HR30",
      "DCR",
      "\0"
    };

    public enum TA_ID : uint
    {
      ID_NULL = 0,
      ID_AutoDSC = 1,
      ID_2010DSC = 2,
      ID_2910DSC = 3,
      ID_2910MDSC = 4,
      ID_2920DSC = 5,
      ID_2920MDSC = 6,
      ID_2050TGA = 7,
      ID_2950TGAhr = 8,
      ID_2950TGA = 9,
      ID_2950TGAhrAuto = 10,
      ID_2950TGAAuto = 11,
      ID_2940TMA = 12,
      ID_2960SDT = 13,
      ID_2980DMA = 14,
      ID_2970DEA = 15,
      ID_Loader = 16,
      ID_983DMA = 17,
      ID_MIM = 18,
      ID_2910DSCAuto = 19,
      ID_2920DSCAuto = 20,
      ID_TESTINSTR = 21,
      ID_Q10DSC = 22,
      ID_Q100DSC = 23,
      ID_Q50TGA = 24,
      ID_Q500TGA = 25,
      ID_3950TGAAuto = 26,
      ID_Q400TMA = 27,
      ID_Q600SDT = 28,
      ID_3980DMA = 29,
      ID_3970DEA = 30,
      ID_3910DSCAuto = 31,
      ID_Q1000DSC = 32,
      ID_3920DSCAuto = 33,
      ID_Q10PDSC = 34,
      ID_Q5000TGA = 35,
      ID_ARG2 = 36,
      ID_AR2000EX = 37,
      ID_UNUSED1 = 38,
      ID_Q20DSC = 39,
      ID_Q200DSC = 40,
      ID_Q2000DSC = 41,
      ID_Q20PDSC = 42,
      ID_ARESG2 = 43,
      ID_RSAG2 = 44,
      ID_AR1500EX = 45,
      //</Old Thermal type>
      //<New Thermal type>
      Reserved1 = 46, 
      Reserved2 = 47, 
      Reserved3 = 48, 
      Reserved4 = 49, 
      NGDMA = 50,
      ID_ARESG3 = 51, 
      ID_ARESRDA = 52,
      ID_DHR1 = 53,
      ID_DHR2 = 54,
      ID_DHR3 = 55,
      //</New Thermal type>
      //<Mercury type>
      ID_HR10 = 56,
      ID_HR20 = 57,
      ID_HR30 = 58,
      ID_BQR = 59,
      ID_NGTHERMALOFFSET = 100,
      NGDSC = 101,
      NGTGA = 102,
      NGSDT = 103,
      NGDMA2 = 104,
      NGTMA = 105,
      NGSA = 106,
      ID_NGTHERMALEND = 107,
      ID_MERCURYOFFSET = 200,
      DSC2500 = 201,    //!!!only reserved, won't be broadcast
      TGA5500 = 202,    //!!!only reserved, won't be broadcast
      SDT650 = 203,     //!!!only reserved, won't be broadcast
      SA = 204,         //!!!only reserved, won't be broadcast
      DMA = 205,        //!!!only reserved, won't be broadcast
      TMA450 = 206,     //!!!only reserved, won't be broadcast
      DSC250 = 207,
      DSC25 = 208,
      TGA550 = 209,
      TGA55 = 210,
      SDT650LT = 211,
      SDT65 = 212,
      DSC25P = 213,
      HPTGA750 = 214,
      X3DSC = 215,
      DSC250M = 216,
      DSC25M = 217,
      TMA4500 = 218,
      HPTGA75 = 219,
      TMA450EM = 220,
      HR10 = 221,
      HR20 = 222,
      HR30 = 223,
      HPTGA7500 = 224,
      TMARH = 225,
      DCR = 226,
      COINCELLDSC = 227,
      DSC25JPN = 228,
      DSC25L = 229,
      ID_MERCURYEND = 230,
      //</Mercury type>
      NUM_INST = 231
    }
    public const int SIO_UDP_CONNRESET = unchecked((int)0x9800000C);
    public static bool IsBypass5050
    {
      get
      {
        // The registry is checked only once; afterwards the cached value is a string, empty
        // meaning the key was absent.
        if (isBypass5050 == null)
        {
          RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\CalroVex\\Trios\\1.0\\Bypass5050");
          if (regKey != null)
          {
            isBypass5050 = "bypass5050";
          }
        }
        if (isBypass5050 == null)
        {
          isBypass5050 = string.Empty;
        }
        return !string.IsNullOrEmpty(isBypass5050 as string);
      }   
    }
    public static bool IsBypass50500
    {
      get
      {
        if (isBypass50500 == null)
        {
          RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\CalroVex\\Trios\\1.0\\Bypass50500");
          if (regKey != null)
          {
            isBypass50500 = "bypass50500";
          }
        }
        if (isBypass50500 == null)
        {
          isBypass50500 = string.Empty;
        }
        return !string.IsNullOrEmpty(isBypass50500 as string);
      }   
    }
    public static bool IsUdpSocketsClosed
    {
      get
      {
        // With the service installed, only the UDP/IP sockets count; otherwise both socket groups
        // must be closed.
        return Program.TamaServiceInstalled ? !UdpIpSocketOpened : !UdpIpSocketOpened && !UdpSocketOpened;
      }
    }
    private static bool UdpIpSocketOpened
    {
      get;
      set;
    }

    private static bool UdpSocketOpened
    {
      get;
      set;
    }

    private static object udpIpListenersLock = new object();
    private static object udpListenersLock = new object();
    private static List<UdpClient> unAccessibleClients = new List<UdpClient>();
    private static object isBypass5050;
    private static object isBypass50500;

    public DictionarySr<string, INST_ACCESS> MyFavoriteDic
    {
      get
      {
        var dic = new DictionarySr<string, INST_ACCESS>();
        foreach (var kv in accessedDic)
          if (kv.Value.myFavorite) dic[kv.Key] = kv.Value;
        return dic;
      }
    }

    public static InstInfo IInfo
    {
      get { return iInfo; }
    }

    public static DictionarySr<string, INST_ACCESS> SubInfoDic
    {
      get
      {
        return subInfoDic;
      }

      set
      {
        subInfoDic = value;
       }
    }

    public static string AccessedPath
    {
       get { return accessedPath; }
    }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    public static Dictionary<string, string> IpMacLookup
    {
      get { return ipMacLookup; }
    }

    public static DictionarySr<string, INST_ACCESS> AccessedDic
    {
      get { return accessedDic; }
    }

    public static Dictionary<uint, string> MasterNameLoockup
    {
      get { return masterNameLoockup; }
    }

    public static bool EndThread
    {
      get
      {
        return endThread;
      }
      set
      {
        // Setting this to true disposes the refresh timer and closes every socket, each under its
        // own lock, before the flag is set.
        if (value == true)
        {
          // release the resources allocated for UDP listener threads when TruTest is closed.
          if (regRefreshTimer != null)
          {
            regRefreshTimer.Dispose();
          }
          regRefreshTimer = null;
          lock (udpListenersLock)
          {
            foreach (UdpClient udpClient in udpListeners)
            {
              if (udpClient != null)
              {
                udpClient.Close();
              }
            }
            udpListeners.Clear();
            UdpSocketOpened = false;
          }

          lock (udpIpListenersLock)
          {
            foreach (UdpClient udpIpClient in udpIpListeners)
            {
              if (udpIpClient != null)
              {
                udpIpClient.Close();
              }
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

    /// <summary>
    /// Constructor of UdpListenerThread
    /// </summary>
    /// <param name="type">monitoring type: unicasting or multicasting</param>
    /// <param name="multiCastIP">IP address of monitoring group</param>
    public UDPMessageListener(ListenerType type, string multiCastIP)
    {
      if (type == ListenerType.Multicasting)
      {
        this.multiCastIPAddr = IPAddress.Parse(multiCastIP);
        // An invalid multicast address returns early, leaving the listener type and the lookup
        // tables uninitialized.
        if (this.multiCastIPAddr != null && !verifyIPAddress(this.multiCastIPAddr))
        {
          return;
        }
      }
      this.listenerType = type;
      timerDelegate = OnTimerRegRefresh;
      if (InstInfo.SerialNoInstDataLookup == null)
      {
        InstInfo.SerialNoInstDataLookup = new DictionarySr<string, INSTRUMENT_DATA>();
      }
      foreach (var kv in InstInfo.SerialNoInstDataLookup)
      {
        // Cached instruments are restamped as just received, so they are not reported offline at
        // startup.
        kv.Value.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds));
      }
      if (InstInfo.IpSerialNoLookup == null)
      {
        InstInfo.IpSerialNoLookup = new DictionarySr<string, string>();
      }

      if (subInfoDic == null)
      {
        subInfoDic = new DictionarySr<string, INST_ACCESS>();
      }
    }

    /// <summary>
    /// Initialize folders and file paths.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1301:AvoidDuplicateAccelerators")]
    public static void InitializeFolderAndPaths()
    {
      accessedPath = MakeupFolder(Environment.SpecialFolder.ApplicationData, "InstrumentAccessCache") + "\\AccessList.xml";
    }

    /// <summary>
    /// Makup folder:
    /// Desc:
    ///     Makup a folder and it's included all the sub-folders that's maped the right name in the system.
    /// Return:
    ///     The made folder path.
    /// </summary>
    /// <param name="enuFolder"></param>
    /// <param name="subFolderName"></param>
    private static string MakeupFolder(Environment.SpecialFolder enuFolder, string subFolderName)
    {
      // Find out the ApplicationData sub folder.
      string folderPath = Environment.GetFolderPath(enuFolder);
      // Makeup TAInstrument folder
      folderPath = folderPath + "\\CalroVex";
      if (!Directory.Exists(folderPath))
      {
        Directory.CreateDirectory(folderPath);
      }

      // Finally for the subFolderName's cache
      folderPath = folderPath + "\\" + subFolderName;
      if (!Directory.Exists(folderPath))
      {
        Directory.CreateDirectory(folderPath);
      }

      return folderPath;
    }

    public static string getLanguageName(uint tagID, bool twoLetter)
    {
      string langName = "";
      int langId = instLangId.Where(t => t[0] == tagID).Select(t => t[1]).FirstOrDefault();
      // An unknown tag returns an empty string, while a known tag with no matching culture falls
      // back to English.
      if (langId == 0)
      {
        return langName;
      }

      foreach (CultureInfo ci in cultureInfo)
      {
        if (ci.KeyboardLayoutId == langId)
        {
          langName = twoLetter ? ci.TextInfo.CultureName : ci.ThreeLetterWindowsLanguageName;
          break;
        }
      }
      if (langName == "")
      {
        langName = twoLetter ? "en-US" : "ENU";
      }
      return langName;
    }

    /// <summary>
    /// Process instrument data
    /// </summary>
    void processInstData()
    {
      if (InstInfo.SerialNoInstDataLookup.Count == 0)
      {
        return;
      }
      try 
      {
        accessMutex.WaitOne();
        Cursor.Current = Cursors.WaitCursor;

        string[] InstKeys = new string[InstInfo.SerialNoInstDataLookup.Count];
        InstInfo.SerialNoInstDataLookup.Keys.CopyTo(InstKeys, 0);

        INSTRUMENT_DATA[] InstData = new INSTRUMENT_DATA[InstKeys.Length];
        InstInfo.SerialNoInstDataLookup.Values.CopyTo(InstData, 0);
        for (int i = 0; i < InstKeys.Length; i++)
        {
          string InstSerial = InstKeys[i];
          // Ids at or above ID_MERCURYEND are left untouched, and their entries are not refreshed
          // in this pass.
          if (InstData[i].nInstModuleId >= (uint)TA_ID.ID_MERCURYEND)
          {
            continue;
          }

          InstData[i].sModel = InstData[i].nInstModuleId < InstTypeTable.Length ? InstTypeTable[InstData[i].nInstModuleId] : ((TA_ID) InstData[i].nInstModuleId).ToString();

          InstData[i].pbInstMacAddress = GetInstMACaddressByIP(InstData[i].nInstIp);

          // get instrument offline flag in a order

          InstData[i].bOffline = isInstOffline(InstSerial);

          // Keys and values are copied first, because entries are removed from the dictionary
          // while the loop runs.
          string key = getIPv4String(InstData[i].nInstIp) + ":" + InstData[i].PortNumber.ToString(CultureInfo.InvariantCulture);

          //If Instrument has removed, then remove all the informaion related to this Instrument.
          if (InstData[i].bOffline && isInstNeedDelete(InstSerial))
          {
            if (InstInfo.IpSerialNoLookup.ContainsKey(key))
            {
              InstInfo.IpSerialNoLookup.Remove(key);
            }

            InstInfo.SerialNoInstDataLookup.Remove(InstSerial);
            subInfoDic.Remove(InstSerial);
          }
          else
          {
            InstInfo.IpSerialNoLookup[key] = InstData[i].sInstSerial;
            InstData[i].bConnected = isConnected(InstSerial);
            InstData[i].nAppThd = 0;
          }
        }

        for (int i = 0; i < InstData.Length; i++)
        {
          if (InstInfo.SerialNoInstDataLookup.ContainsKey(InstKeys[i]))
          {
            InstInfo.SerialNoInstDataLookup[InstKeys[i]] = InstData[i];

            INST_ACCESS subInst = getSubInfo(InstData[i]);
            // The editable flag carries over from the previous entry; a new instrument takes the
            // current view-wide block setting.
            if (subInfoDic.ContainsKey(InstKeys[i]))
            {
              subInst.editable = subInfoDic[InstKeys[i]].editable;
            }
            else
            {
              subInst.editable = InstrumentVeiw.blockUpdate;
            }
            subInfoDic[InstKeys[i]] = subInst;
          }
        }
        Cursor.Current = Cursors.Default;
      }
      finally 
      {
        accessMutex.ReleaseMutex();
      }
    }

    INST_ACCESS getSubInfo(INSTRUMENT_DATA iData)
    {
      var subInfo = new INST_ACCESS(getLanguageName(iData.nInstLanguage, true))
      {
        name = iData.sInstName,
        location = iData.sInstLocation,
        userLevel = Program.DoScramble("Normal", true),
        instSerialNo = iData.sInstSerial,
        type = ConnectionHelper.NormalizeDiscoveredInstrumentModel(iData.sModel),
        dotIP = getIPv4String(iData.nInstIp), nAccy = (int) iData.nAccy, offline = isInstOffline(iData.sInstSerial),
        portNo = iData.PortNumber,
        instVersion = Program.ConvertVersionString(iData),
        CabinetSerialNumber = iData.CabinetSerialNumber,
        masterUserName = iData.MasterUserName,
        masterMachineName = iData.MasterPCName
      };
      // A language tag of zero means the instrument sends its own locale string.
      if (iData.nInstLanguage == 0)
      {
        subInfo.language = iData.InstrumentLocale;
      }
      else
      {
        subInfo.language = getLanguageName(iData.nInstLanguage, Program.isNGInstrument((TA_ID) iData.nInstModuleId));
      }
      return subInfo;
    }

    /// <summary>
    /// Retrieve ip to mac address lookup for all instrument ip address in dictionary
    /// </summary>
    public static void updateIPMacDictionary() 
    {
      Cursor.Current = Cursors.WaitCursor;
      try {
        //  The below ping command will get the complete arp table. 
        //  Then the process will grab the MAC or physical address that relates to your instruments ip address we're looking for.

        var startInfo = new ProcessStartInfo("ping.exe") {CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden};

        bool refreshArpTable = false;

        accessMutex.WaitOne();
        // Only online instruments whose IP has no MAC yet are pinged; the zero MAC placeholder
        // keeps them from being pinged again.
        foreach (INSTRUMENT_DATA instData in InstInfo.SerialNoInstDataLookup.Values.Where(instData => !IpMacLookup.ContainsKey(getIPv4String(instData.nInstIp)) && !isInstOffline(instData.sInstSerial)))
        {
          string ipString = getIPv4String(instData.nInstIp);

          //  This part make sure that the MAC address grabbed isn't empty (if it's not in the arp table, we got empty string).
          //  Add a default value MAC address for the meantime of get MAC address if MAC address is not obtained.
          //  Note: It used to make sure instrument offlie. 
          //  But mercury instrument can not be pinged when they are on direct network connection mode.
          //  So remove the condition [!=adrressList[0]].
          if (!IpMacLookup.ContainsKey(ipString))
          {
            IpMacLookup.Add(ipString, "00-00-00-00-00-00");  //Default MAC address(00-00-00-00-00-00)
          }

          startInfo.Arguments = " -n 1 " + ipString;
          Trace.WriteLine(startInfo.Arguments);  
          using (Process ping = Process.Start(startInfo))
          {
            ping.WaitForExit();
          }
          refreshArpTable = true;
        }

        if (refreshArpTable)  // Only refresh if we did a new ping.
        {
          startInfo.FileName = "arp.exe";
          startInfo.Arguments = "-a";
          startInfo.RedirectStandardOutput = true;
          startInfo.StandardOutputEncoding = Encoding.UTF8;
          startInfo.UseShellExecute = false;

          string arpOutput;
          using (Process arp = Process.Start(startInfo))
          {
            arpOutput = arp.StandardOutput.ReadToEnd();
          }
          foreach (string line in arpOutput.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
          {
            string[] array = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // Only lines with exactly three fields (address, MAC and type) are treated as ARP
            // entries.
            if (array.Length == 3)
            {
              //  Get all the entry with MAC address.
              //  Not just Instrument IP match in this list.
              //  But the Arp may contain more the length of 3.
              //  As 3 is the number that had been confirmed with.
              IpMacLookup[array[0]] = array[1].ToUpper();
            }
          }
        }
      }
      finally {
        accessMutex.ReleaseMutex();
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Delegate for timer
    /// Inspect the udp listening thread has more available to receive in the network. If not, we will cancel the listening thread to save whole PC resource.
    /// </summary>
    /// <param name="sender">timer's state parameter</param>
    void OnTimerRegRefresh(Object sender)
    {
      // With the service or a remote host available, the registry cache is polled; otherwise the
      // listener depends on live UDP.
      if (Program.TamaServiceInstalled || Program.RemoteHostAccessible)
      {
        if (Program.OnlyAccessOnce || Program.TamaServiceInstalled)
        {
          Program.OnlyAccessOnce = false;
          bool alive; // always alive
          try
          {
            ReadInstDataFromRegistry(out alive);
          }
          catch (Exception)
          {
            // registry not reachable on this tick; the cached data is kept.
          }
          // alive flag would be false if Tama Service stopped after 20 seconds, it's better to just do polling instead of updateTimeout. 
          // Program.IsProcessRunning("Tama") will always return false if there's no Tama.exe module, so updateTimeout won't be set in most cases if Service installed.
          processInstData();
        }
      }
      else if (udpListeners != null && udpListeners.Count > 0)
      {
        if (updateTimeout == false)
        {
          updateTimeout = true;  // still being checked
        }
      }
      else
      {
        EndThread = true;
      }

      // do working set reset after 30 minutes to decrease memory, while there are pagefaults caused by this. 360 = 6 Min
      //
      if (timerTic++ % 360 == 3)
      {
        Program.ResetProcessWorkingset();
      }
    }

    [
      SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"),
      SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")
    ]
    static string GetInstData(byte[] data, int index, int size, out INSTRUMENT_DATA iData)
    {
      // Each record occupies exactly size bytes, so record index starts at index * size; a buffer
      // shorter than (index + 1) * size makes the MemoryStream constructor throw.
      var ms = new MemoryStream(data, index * size, size);
      var br = new BinaryReader(ms);

      INSTRUMENT_DATA_OLD inst = new INSTRUMENT_DATA_OLD();

      iData = new INSTRUMENT_DATA()
      {
        nInstIp = br.ReadUInt32(),
        nNetMask = br.ReadUInt32(),
        nInstModuleId = br.ReadUInt32(),
        nInstVersion = br.ReadUInt32(),
        nCtrlVersion = br.ReadUInt32(),
        fTemp = br.ReadSingle(),
        EUnit_Temp = br.ReadUInt32(),
        nAccy = br.ReadUInt32()
      };

      // The text field widths come from the fixed-size arrays of INSTRUMENT_DATA_OLD, two bytes
      // per character, so the layout of that type defines how this buffer is read.
      byte[] b = br.ReadBytes(inst.sModel.Length * 2);
      iData.sModel = Encoding.Unicode.GetString(b).TrimEnd('\0');

      b = br.ReadBytes(inst.sInstName.Length * 2);
      iData.sInstName = Encoding.Unicode.GetString(b).TrimEnd('\0');

      b = br.ReadBytes(inst.sInstLocation.Length * 2);
      iData.sInstLocation = Encoding.Unicode.GetString(b).TrimEnd('\0');

      b = br.ReadBytes(inst.sInstSerial.Length * 2);
      iData.sInstSerial = Encoding.Unicode.GetString(b).TrimEnd('\0');

      b = br.ReadBytes(inst.sInstState.Length * 2);
      iData.sInstState = Encoding.Unicode.GetString(b).TrimEnd('\0');

      // The record is packed with 4-byte alignment after each run of UTF-16 text, so round the
      // position up to the next multiple of 4 before reading numeric fields; for example, 203
      // becomes 204 and 208 stays 208.
      ms.Position = ms.Position % 4 != 0 ? (ms.Position / 4) * 4 + 4 : ms.Position;
      iData.fSignalA = br.ReadSingle();
      iData.fSignalB = br.ReadSingle();
      iData.EUnit_SignalA = br.ReadUInt32();
      iData.nInstLanguage = br.ReadUInt32();
      iData.nSegment = br.ReadUInt32();
      iData.bStore = br.ReadUInt32() != 0;
      iData.nGasNo = br.ReadUInt32();
      iData.bEvent = br.ReadUInt32() != 0;
      iData.nErrors = br.ReadUInt32();

      b = br.ReadBytes(inst.sLastError.Length * 2);
      iData.sLastError = Encoding.Unicode.GetString(b).TrimEnd('\0');

      ms.Position = ms.Position % 4 != 0 ? (ms.Position / 4) * 4 + 4 : ms.Position;
      iData.tErrorTime = GetLocalTimeTSeconds(br.ReadInt32());

      b = br.ReadBytes(inst.sAsState.Length * 2);
      iData.sAsState = Encoding.Unicode.GetString(b).TrimEnd('\0');

      ms.Position = ms.Position % 4 != 0 ? (ms.Position / 4) * 4 + 4 : ms.Position;
      iData.nRunNumber = br.ReadUInt32();
      // Set udp port number (nRunNumber is overloaded with UDP port number for the Q5000
      // and is never used as a runnumber so don't worry)
      if (iData.nInstModuleId > 100 && iData.nInstModuleId < 107) // 4Q5000 ID's
      {
        iData.PortNumber = (int)iData.nRunNumber;
        iData.nRunNumber = 0;
      }

      b = br.ReadBytes(inst.sAsStatus.Length * 2);
      iData.sAsStatus = Encoding.Unicode.GetString(b).TrimEnd('\0');

      // These two variables are legacy and are apparently unused in any broadcast, but must be read
      b = br.ReadBytes(iData.sSampleName.Length * 2);
      iData.sSampleName = Encoding.Unicode.GetString(b).ToCharArray(0, b.Length / 2);

      b = br.ReadBytes(iData.sLogDestHost.Length * 2);
      iData.sLogDestHost = Encoding.Unicode.GetString(b).ToCharArray(0, b.Length / 2);

      // obsolete
      ms.Position = ms.Position % 4 != 0 ? (ms.Position / 4) * 4 + 4 : ms.Position;
      iData.tmUpdate = GetLocalTimeTSeconds(br.ReadInt32());

      iData.tmRcv = GetLocalTimeTSeconds(br.ReadInt32());

      iData.nHops = br.ReadUInt32();
      iData.bConnected = br.ReadUInt32() != 0;
      iData.nAppThd = br.ReadUInt32();
      iData.bOffline = br.ReadUInt32() != 0;
      iData.nRouted = br.ReadInt32();
      iData.nMasterIP = br.ReadUInt32();
      iData.nNumOfConnections = br.ReadUInt32();

      br.ReadBytes(iData.pbInstMacAddress.Length).CopyTo(iData.pbInstMacAddress, 0);

      ms.Position = ms.Position % 4 != 0 ? (ms.Position / 4) * 4 + 4 : ms.Position;
      iData.iStdSeqStatus = br.ReadInt32();
      iData.iCalSeqStatus = br.ReadInt32();
      iData.iDiagnoseStatus = br.ReadInt32();
      iData.iInstCmdStatus = br.ReadInt32();
      iData.iWgtCalStatus = br.ReadInt32();


      b = br.ReadBytes(inst.CabinetSerialNumber.Length * 2);
      // A record that ends before this field yields an empty array, and CabinetSerialNumber keeps
      // its default.
      if (b.Length != 0)
      {
        iData.CabinetSerialNumber = Encoding.Unicode.GetString(b).TrimEnd('\0');
      }

      return iData.sInstSerial;
    }

    static int GetLocalTimeTSeconds(int timeTSeconds)
    {
      // Converts a UTC Unix time to the same clock reading counted from a local-kind epoch, so the
      // result is shifted by the local UTC offset; for example, in UTC+2, 0 becomes 7200.
      DateTime dtLocal = new DateTime((Int64)timeTSeconds * TimeSpan.TicksPerSecond + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
      dtLocal = dtLocal.ToLocalTime();
      return (int)((dtLocal - new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local)).Ticks / TimeSpan.TicksPerSecond);
    }

    public static DictionarySr<string, INSTRUMENT_DATA> ReadInstDataFromRegistry(out bool alive)
    {
      if (IsBypass5050)
      {
        alive = true;
        return InstInfo.SerialNoInstDataLookup;
      }
      alive = false;
      try
      {
        accessMutex.WaitOne();
        using (RegistryKey regKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, Program.RemoteHostName))
        using (RegistryKey regKey1 =
          regKey.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\TAMA\\InstInfo"))
        {
        if (regKey1 == null)
        {
          regKey.Close();
          return InstInfo.SerialNoInstDataLookup;
        }
        // The registry values are read as int and byte[]; a value of any other type throws
        // InvalidCastException, which the catch rethrows after the finally releases the mutex.
        int nInst = (int)regKey1.GetValue("InstDataCount", 0);
        int nInstSize = (int)regKey1.GetValue("InstDataSize", 0);
        byte[] buffer = (byte[])regKey1.GetValue("InstData", new byte[] { });
        int tmRcv = 0;

        // An InstDataSize of zero skips parsing completely, and alive stays false.
        if (nInstSize > 0)
        {
          for (int i = 0; i < nInst; ++i)
          {
            INSTRUMENT_DATA inst;
            string InstSerial = GetInstData(buffer, i, nInstSize, out inst).Trim();   // Trim() value causes problems 

            if (inst.tmRcv > tmRcv)
            {
              tmRcv = inst.tmRcv;
            }
            if (string.IsNullOrEmpty(InstSerial)) // Madule type Mercury64, below NG
            {
              // Records with an empty serial get a synthetic key: 1 for port 8080 and 2 otherwise,
              // followed by the decimal IP number without its first digit.
              InstSerial = $"{(inst.PortNumber == 8080 ? 1 : 2)}{inst.nInstIp.ToString(CultureInfo.InvariantCulture).Substring(1)}";
              inst.sInstSerial = InstSerial;
            }

            InstInfo.SerialNoInstDataLookup[InstSerial] = inst;
          }
          // The cache counts as alive only if its newest receive time is within 20 seconds of now.
          alive = (DateTime.Now - new DateTime(tmRcv * TimeSpan.TicksPerSecond  + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc)).TotalSeconds <= 20;
        }
        regKey1.Close();
        regKey.Close();
        }
      }
      catch (Exception) 
      {
        // Turn Off Registry Debug here that pop up UI when exception happens.
        throw;
      }
      finally 
      {
        accessMutex.ReleaseMutex();
      }
      return InstInfo.SerialNoInstDataLookup;
    }

    /// <summary>
    /// Verify IPAddress
    /// </summary>
    /// <param name="ip">IP</param>
    /// <returns>bool</returns>
    bool verifyIPAddress(IPAddress ip)
    {
      var addressIsValid = false;
      if (ip.AddressFamily == AddressFamily.InterNetworkV6)
      {
        if (!Socket.OSSupportsIPv6)
        {
          TAMessageBox.Show(Resources.NotSupportIPV6, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
        }
        else
        {
          addressIsValid = true;
        }
      }
      else if (ip.AddressFamily == AddressFamily.InterNetwork)
      {

        byte[] byteIPv4 = ip.GetAddressBytes();
        var ctlValue = byteIPv4[0] * 256 + byteIPv4[1];
        // The first two octets are compared as one number, so 239.252.x.x to 239.255.x.x are
        // accepted and every other address is rejected.
        if (ctlValue < 239 * 256 + 252 || ctlValue >= 240 * 256) // Range of 239.252 -> 239.255.255.255 are reserve by IANA for "administratively scoped applications"
          // Use 239.252 and below for specific application and 238 and below
          // for organization wide use
        {
          TAMessageBox.Show(String.Format(Resources.BadMulticastIP, ip), "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
        }
        else
        {
          addressIsValid = true;
        }
      }
      else
      {
        TAMessageBox.Show(Resources.UnknowIPFamily, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
      }
      return addressIsValid;
    }

    /// <summary>
    /// Waiting for udp listening socket
    /// </summary>
    private void listenUDPIPMessage()
    {
      try
      {
        // make sure there are no other sockets still listening.
        lock (udpIpListenersLock)
        {
          foreach (UdpClient udpClient in udpIpListeners)
          {
            if (udpClient != null)
            {
              udpClient.Close();
            }
          }
          udpIpListeners.Clear();
        }

        udpIpListeners = GenerateUdpClients(InstUdpIpPortNo2, "239.15.15.15");
        UdpIpSocketOpened = true;

        if (IsBypass50500)
        {
          return;
        }

        // Under the lock EndThread closes and clears the clients with, so a stop meanwhile leaves none.
        lock (udpIpListenersLock)
        {
          ReceiveAsyncUdpData(udpIpListeners);
        }
      }
      catch (SocketException e) 
      {
        // Coming here when Close() or exit application
        //"A blocking operation was interrupted by a call to WSACancelBlockingCall"
        //Socket could be closed by program, so we do not need to close it for netstat.
        //Address already in use (10048): already listened by someone else. The registered multicast type(ListenerType) is changed between Broadcasting and Multicasting. so should be closed.
        // close udpIpSocket for status inspection.
        if ((e.ErrorCode != 10004) && (e.ErrorCode != 10048))
        {
          UdpIpSocketOpened = false;
        }
      }
    }

    /// <summary>
    /// Waiting for receiving broadcasting message
    /// </summary>
    private void listenBroadcastMessage()
    {
      UdpSocketOpened = false;
      try
      {
        // make sure there are no other sockets still listening.
        lock (udpListenersLock)
        {
          foreach (UdpClient udpClient in udpListeners)
          {
            if (udpClient != null)
            {
              udpClient.Close();
            }
          }
          udpListeners.Clear();
        }

        // Tama is not installed.
        if (!Program.IsProcessRunning("Tama"))
        {
          var localUdpClient = new UdpClient();
          try
          {
            // Without the TAMA service process, a single broadcast socket is bound on all
            // interfaces to port 5050.
            localUdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            localUdpClient.Client.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0"), 5050));
            lock (udpListenersLock)
            {
              udpListeners.Add(localUdpClient);
            }
          }
          catch
          {
            localUdpClient.Dispose();
            throw;
          }
          UdpSocketOpened = true;
        }
        else
        {
          lock (udpListenersLock)
          {
            udpListeners = GenerateUdpClients(listeningPortNo, "239.15.15.15");
          }
        }
        UdpSocketOpened = true;

        if (IsBypass5050)
        {
          return;
        }

        // Under the lock EndThread closes and clears the clients with, so a stop meanwhile leaves none.
        lock (udpListenersLock)
        {
          ReceiveAsyncUdpData(udpListeners);
        }
      }
      catch (SocketException e)
      {
        // Coming here when Close() or exit application
        //"A blocking operation was interrupted by a call to WSACancelBlockingCall"
        //Socket could be closed by program, so we do not need to close it for netstat.
        //Address already in use (10048): already listened by someone else. The registered multicast type(ListenerType) is changed between Broadcasting and Multicasting. so should be closed.
        // close udpSocket for status inspection.
        if ((e.ErrorCode != 10004) && (e.ErrorCode != 10048))
        {
          UdpSocketOpened = false;
        }
      }
    }


    static bool ConvertReceivedData(IPEndPoint ept, byte[] bytes)
    {
      var ms = new MemoryStream(bytes, 0, bytes.Length);
      var br = new BinaryReader(ms);
      var head = new DATA_HEADER();
      if (!head.DeSerialize(br))
      {
        return false;
      }

      INSTRUMENT_DATA inst = new INSTRUMENT_DATA();
      if (head.ID == TAI_COM_ACT_UDP_INST_INFO || head.ID == TAI_COM_ACT_UDP_INST_INFO_DIRECTING)
      {
        // The payload must begin with an IP-address block followed by a net-mask block; otherwise
        // the packet is dropped before it is deserialized.
        if (CheckDataPack(br) == 0)
        {
          return false;
        }

        if (inst.DeSerializeUdpStream(br))
        {
          // Ids inside the table use its names, ids 101 to 106 use the enum name, and every other
          // id falls back to "Unknown".
          if (inst.nInstModuleId < InstTypeTable.Length)
          {
            inst.sModel = InstTypeTable[inst.nInstModuleId];
          }
          else if (inst.nInstModuleId > (uint)TA_ID.ID_NGTHERMALOFFSET && inst.nInstModuleId < (uint)TA_ID.ID_NGTHERMALEND)
          {
            inst.sModel = ((TA_ID) inst.nInstModuleId).ToString();
          }
          else
          {
            inst.sModel = InstTypeTable[(int) TA_ID.ID_NULL];
          }

          try
          {
            accessMutex.WaitOne();

            // The IP lookup key is address:port, so several instruments behind one address stay
            // separate when their ports differ.
            String key = ept.Address?.ToString() + ":" + inst.PortNumber.ToString(CultureInfo.InvariantCulture);
            String serNum = inst.sInstSerial;
            if (string.IsNullOrEmpty(serNum)) //Madule type Mercury64, below NG
            {
              // Without a serial, the raw address bytes read as ASCII serve as the dictionary key.
              serNum = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());
            }

            InstInfo.IpSerialNoLookup[key] = serNum;
            InstInfo.SerialNoInstDataLookup[serNum] = inst;
          }
          finally
          {
            accessMutex.ReleaseMutex();
          }
        }
        br.Close();
        ms.Close();
      }
      // new thermal analysis instruments udp communication
      else if (head.ID == ID_NGTHERMAL)
      {
        var serializer = new XmlSerializer(typeof(NGUdpData));
        // The trailing 4 bytes of the datagram are left out of the XML payload.
        var instAdvInfo = br.ReadBytes((int) ((int) ms.Length - (int) ms.Position - 4));
        var ms1 = new MemoryStream(instAdvInfo);
        var xmlReader = XmlReader.Create(ms1, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
        NGUdpData udpdata = (NGUdpData) serializer.Deserialize(xmlReader);

        inst = NGUdpData.ConvertToLegcyDataStructure(udpdata, ept);

        try
        {
          accessMutex.WaitOne();

          // without appthumbprint
          String key = ept.Address?.ToString() + ":" + inst.PortNumber.ToString(CultureInfo.InvariantCulture);
          String serNum = inst.sInstSerial;
          if (string.IsNullOrEmpty(serNum)) //Madule type Mercury64, below NG
          {
            serNum = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());
          }
          InstInfo.IpSerialNoLookup[key] = serNum;
          InstInfo.SerialNoInstDataLookup[serNum] = inst;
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
      //  new Mercury UDP communication
      else if (head.ID == ID_Mercury)
      {
        inst =GetMercuryAdvertisement(br, ept);

        try
        {
          accessMutex.WaitOne();

          // without appthumbprint
          String key = ept.Address?.ToString() + ":" + inst.PortNumber.ToString(CultureInfo.InvariantCulture);
          String serNum = inst.sInstSerial;
          if (string.IsNullOrEmpty(serNum)) //Madule type Mercury64, below NG
          {
            serNum = Encoding.ASCII.GetString(ept.Address.GetAddressBytes());
          }
          InstInfo.IpSerialNoLookup[key] = serNum;
          InstInfo.SerialNoInstDataLookup[serNum] = inst;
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

    public static void RecreateRefreshTimer(int dueTime, int refresheSecondsIn)
    {
      regRefreshTimer?.Dispose();
      regRefreshTimer = new System.Threading.Timer(timerDelegate, null, dueTime, refresheSecondsIn * 1000);  // create new timer with updated refresh rate
    }

    static bool isConnected(String serialNo)
    {
      if (accessedDic != null && accessedDic.ContainsKey(serialNo))
      {
        // An instrument counts as connected when its connected time has ever been set above
        // DateTime.MinValue.
        return accessedDic[serialNo].connected > DateTime.MinValue;
      }
      return false;
    }

    public static bool isMyFavorite(String serialNo)
    {
      if (accessedDic.ContainsKey(serialNo))
      {
        return accessedDic[serialNo].myFavorite;
      }
      return false;
    }

    static bool isInstOffline(String InstSerial)
    {
      if (!InstInfo.SerialNoInstDataLookup.ContainsKey(InstSerial))
      {
        return true;
      }
      // The tmRcv value is seconds since 1970 taken from the local clock; more than offlineTimeout
      // seconds (30 by default) since the last message means offline.
      return Convert.ToUInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds)) - InstInfo.SerialNoInstDataLookup[InstSerial].tmRcv > offlineTimeout;
    }

    static bool isInstNeedDelete(String InstSerial)
    {
      if (!InstInfo.SerialNoInstDataLookup.ContainsKey(InstSerial))
      {
        return true;
      }
      // The entry is removed after removeTimeout seconds (45 by default), so an instrument is
      // shown offline for about 15 seconds before it is deleted.
      return Convert.ToUInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds)) - InstInfo.SerialNoInstDataLookup[InstSerial].tmRcv > removeTimeout;
    }

    /// <summary>
    /// Build the option string of the instrument's accessories.
    /// </summary>
    /// <param name="nAccy"></param>
    /// <param name="nInstID"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "CalroVex.Utils.TAMessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]
    public static string GetOptionString(uint nAccy, uint nInstID)
    {
      var str = "";
      if (nAccy == 0) return str;
      // DBS was in here, but should not be in this long table
      // DBS can be used by itself.

      if ((nAccy & ACCY_21CFR) > 0)
      {
        str = ", " + "INTEGRITY";
      }

      if ((nAccy & ACCY_DBS) > 0)
      {
        str = str + ", " + "GLP";
      }

      if ((nAccy & ACCY_AUTOSAMPLER) > 0)
      {
        str = str + ", " + "AUTO";
      }

      if ((nAccy & ACCY_MFC) > 0)
      {
        str = str + ", " + "MFC";
      }

      if ((nAccy & ACCY_MODULATED) > 0)
      {
        if (nInstID == (int) TA_ID.ID_Q400TMA)
        {
          str = str + ", " + "Q400EM";
        }
        else
        {
          str = str + ", " + "MOD";
        }
      }

      if ((nAccy & ACCY_HIRES) > 0)
      {
        str = str + ", " + "HIRES";
      }
      // This resolves the model name the same way as the receive path: table first, then ids 101
      // to 106, then "Unknown".
      String InstModel = (nInstID < InstTypeTable.Length) ? InstTypeTable[nInstID] : (nInstID > (int)TA_ID.ID_NGTHERMALOFFSET && nInstID < (int)TA_ID.ID_NGTHERMALEND) ? ((TA_ID)nInstID).ToString() : InstTypeTable[(int)TA_ID.ID_NULL];
      // It is not known why the sa can give up the humidity accessory bit.
      // This "hack" is necessary to make it work.
      if (InstModel == "TGA Q5000")
      { //only do this if a sa is Q5000.
        // For the Q5000, the humidity bit chooses between the SA and IR labels, so one of the two
        // is always appended.
        str += (nAccy & ACCY_HUMIDITY) > 0 ? ", " + "SA" : ", " + "IR";
      }
      return str;
    }

    #region Tools

    /// <summary>
    /// get one instrument's MAC adapter's address, using ip address as a parameter
    /// </summary>
    /// <param name="ip"></param>
    /// <returns></returns>
    internal static Byte[] GetInstMACaddressByIP(uint ip)
    {
      var mac = new byte[6];
      var ipString = getIPv4String(ip);

      if (IpMacLookup.ContainsKey(ipString))
      {
        // The stored MAC must have six hyphen-separated hex pairs; a shorter string throws
        // IndexOutOfRangeException.
        var stringMac = IpMacLookup[ipString].Split('-');
        for (int i = 0; i < mac.Length; i++)
        {
          mac[i] = Convert.ToByte(stringMac[i], 16);
        }
      }
      return mac;
    }

    /// <summary>
    /// getMacAddressByBytes
    /// </summary>
    /// <param name="mac">mac</param>
    /// <returns>HexString</returns>
    public static string getMacAddressByBytes([SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")] Byte[] mac)
    {
      return String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
    }

    /// <summary>
    /// getMasterNameByIP
    /// </summary>
    /// <param name="masterIP">masterIP</param>
    /// <param name="useCached"> master name lookup using cache or not</param>
    /// <returns>hostname</returns>
    public static string getMasterNameByIP(uint masterIP, bool useCached)
    {
      // Zero and all-ones mean no master, and both give an empty name.
      if (masterIP == uint.MaxValue || masterIP == 0)
      {
        return "";
      }
      if (masterNameLoockup.ContainsKey(masterIP))
      {
        return masterNameLoockup[masterIP];
      }
      // When useCached is true, an IP missing from the cache comes back as its dotted form without
      // any DNS lookup.
      if (useCached)
      {
        return getIPv4String(masterIP);
      }
      // This lookup blocks on DNS and throws SocketException when the name cannot be resolved.
      IPHostEntry dnsHost = Dns.GetHostEntry(getIPv4String(masterIP));
      masterNameLoockup[masterIP] =dnsHost.HostName;
      return dnsHost.HostName;
    }
    /// <summary>
    /// convert a uint integer into an IPv4 string
    /// </summary>
    /// <param name="ip"></param>
    /// <returns></returns> IPstring
    public static string getIPv4String(uint ip)
    {
      // The uint holds the octets in memory order; on little-endian Windows, 0x0100A8C0 formats as
      // 192.168.0.1.
      var byteIPv4 = BitConverter.GetBytes(ip);
      return String.Format("{0}.{1}.{2}.{3}", byteIPv4[0], byteIPv4[1], byteIPv4[2], byteIPv4[3]);
    }

    /// <summary>
    /// convert ipString to a UInt32 in Bigendian mode
    /// </summary>
    /// <param name="IPstring"></param>
    /// <returns></returns>
    public static UInt32 DotIPToIPNumber(string IPaddress)
    {
      UInt32 DotIPToIPnumber = 0;
      if (IPaddress == "")
      {
        return DotIPToIPnumber;
      }
      String[] ArrDec = IPaddress.Split('.');
      if (ArrDec.Length != 4)
      {
        return DotIPToIPnumber;
      }

      for (int i = 0; i < ArrDec.Length; i++)
      {
        DotIPToIPnumber += (uint)(int.Parse(ArrDec[i]) % 256 * Math.Pow(256, i));
      }
      return DotIPToIPnumber;
    }

    /// <summary>
    /// CheckDataPack 
    /// </summary>
    /// <summary>
    /// GetInstIP
    /// Desc: 
    ///     Temp trick function to prevent invalid instrument AutoDSC adveratisement.
    /// </summary>
    /// <param name="rdr">Binary reader for TCP/IP stream.</param>
    /// <returns>Temp serialize IP.</returns>
    static uint CheckDataPack(BinaryReader rdr)
    {
      uint ip = 0;
      // This only peeks: the stream position is restored, so the caller then deserializes from the
      // same point.
      long pos = rdr.BaseStream.Position;
      var dataHeader = new GEN_DATA_HEADER();
      
      if (dataHeader.DeSerialize(rdr) && dataHeader.ID == TAI_COM_STA_IP_ADDR)
      {
        ip = rdr.ReadUInt32();

        // we need asure the specific two UDP packets are valid
        // fill the receiced IP to info dictionary when the id is TAI_COM_STA_IP_ADDR
        dataHeader = new GEN_DATA_HEADER();
        // there are broadcast 0x266 for another instrument, abort this broadcast if the next block is not the NETMASK
        if (dataHeader.DeSerialize(rdr) && dataHeader.ID != TAI_COM_STA_NET_MASK)
        {
          ip = 0;
        }
      }
      rdr.BaseStream.Position = pos;
      return ip;
    }
    #endregion

    public void ListeningThread()
    {
      if (listenerType == ListenerType.Multicasting)
      { // multicasting is strictly local subnet
        var ipep = new IPEndPoint(multiCastIPAddr, listeningPortNo);
      }
      else if (listenerType == ListenerType.Broadcasting)
        listenBroadcastMessage();
    }

    public void UdpIpListeningThread()
    {
      listenUDPIPMessage();
    }
    /// <summary>
    /// CreateListener
    /// </summary>
    /// <param name="type">ListenerType</param>
    /// <returns>UDPMessageListener</returns>
    internal static UDPMessageListener CreateListenerObject(ListenerType type)
    {
      // The named mutex is kept for the life of the process in singletonMutex, so a second call,
      // even from another process, throws.
      var mutex = new Mutex(false, "QuadaRioUDPSocketMutex", out bool fIsNew);  // To check the UDP Multicasting is not broken or not enabled
      // Singleton guarden
      if (!fIsNew)
      {
        mutex.Close();
        throw new Exception("Singleton violation");
      }
      singletonMutex = mutex;

      EndThread = false;

      //Check Connect Thread
      var iChkThreadObj = new UDPMessageListener(type, "");
      var iChkThread = new Thread(iChkThreadObj.UdpIpListeningThread) 
      { 
        Name ="UDP/IP Listening Thread"
      };
      iChkThread.Start();
      // A thread that has already done its work (it only starts the receives) is no longer alive:
      // the wait ends then too.
      while (!iChkThread.IsAlive && (iChkThread.ThreadState & System.Threading.ThreadState.Stopped) == 0)
      {
        Thread.Sleep(10);
      }

      // With the service installed but unreachable and no Tama process, only the UDP/IP thread
      // runs and null is returned.
      if (Program.TamaServiceInstalled && !Program.RemoteHostAccessible && !Program.IsProcessRunning("Tama"))
      {
        return null;
      }

      UDPMessageListener listener;
      listener = new UDPMessageListener(type, "");
      var thrd = new Thread(listener.ListeningThread)
      {
        Name = "UDP Listening Thread"
      };
      thrd.Start();
      while (!thrd.IsAlive && (thrd.ThreadState & System.Threading.ThreadState.Stopped) == 0)
      {
        Thread.Sleep(10);
      }
      return listener;
    }

    static void SendUdpDatagram(string message, string hostAddress, int hostPortNo)
    {
      Task.Factory.StartNew(() =>
      {
        byte[] data = Encoding.UTF8.GetBytes(message);
        
        try
        {
          IPAddress hostIP;
          if (IPAddress.TryParse(hostAddress, out hostIP))
          {
            var dstEp = new IPEndPoint(hostIP, hostPortNo);
            foreach (UdpClient cln in udpIpListeners)
            {
              if (cln == null || cln.Client == null)
              {
                continue;
              }

              // A client that failed once is skipped for directed sends but still tried for
              // broadcasts.
              lock (unAccessibleClients)
              {
                if (unAccessibleClients.Contains(cln) && hostAddress != "255.255.255.255")
                {
                  continue;
                }
              }

              try
              {
                cln.Send(data, data.Length, dstEp);
              }
              catch (Exception)
              {
                // A send failure marks the client as unusable instead of stopping the loop over
                // the remaining interfaces.
                lock (unAccessibleClients)
                {
                  if (!unAccessibleClients.Contains(cln))
                  {
                    unAccessibleClients.Add(cln);
                  }
                }
              }
            }
          }
        }
        catch(Exception)
        {
          throw;
        }
      });
    }

    /// <summary>
    /// The address the discovery queries go to: the broadcast address, or the one that the
    /// variable CALROVEX_DISCOVERY_ADDRESS names; a loopback address keeps discovery on this machine.
    /// </summary>
    public static string DiscoveryAddress = Environment.GetEnvironmentVariable("CALROVEX_DISCOVERY_ADDRESS") ?? "255.255.255.255";

    static void SendUdpBroadcastMessage(string message, int portNumber)
    {
      SendUdpDatagram(message, DiscoveryAddress, portNumber);
    }

    public static void SendQueryByInstrumentSerialNumber(String instSerialNo)
    {
      SendUdpBroadcastMessage("TARGET SerialNumber="+instSerialNo, InstUdpIpPortNo);
    }

    public static void SendQueryByInstrumentType(String instType)
    {
      SendUdpBroadcastMessage("TARGET InstrumentType="+instType, InstUdpIpPortNo);
    }

    public static void SendQueryByInstrumentIpPortNo(String IpPortNo)
    {
      SendUdpBroadcastMessage("TARGET CheckAddress=" + IpPortNo + ":8080", InstUdpIpPortNo);
    }

    public static void SendQueryByInstrumentIpDirect(String ip)
    {
      if (ip == "")
      {
        return;
      }

      if (ip.Contains(':'))
      {
        ip = ip.Split(':')[0];
      }

      Task.Factory.StartNew(() =>
      {
        var pingSender = new Ping();

        // check the connection first, so to avoid the unreachable instrument making a connection block by waiting until timeout. 
        if (pingSender.Send(ip).Status == IPStatus.Success)
        {
          SendUdpDatagram("TARGET All", ip, InstUdpIpPortNo);
        }
      });
    }

    public static void SendQueryGetAll()
    {
      SendUdpBroadcastMessage("TARGET All", InstUdpIpPortNo);
    }

    private static INSTRUMENT_DATA GetMercuryAdvertisement(BinaryReader br, IPEndPoint ept)
    {
      var iData = new INSTRUMENT_DATA();
      // The Mercury layout is fixed: the serial starts at byte 36 and is followed by 24 one-byte
      // characters, then two 48-byte UTF-16 fields.
      br.BaseStream.Position = 36;//position of sInstSerial
      iData.nInstIp = DotIPToIPNumber(ept.Address.ToString());

      //sInstSerial
      char[] lByte = new char[24];
      // The reader uses UTF-8 by default, so Read(char[]) decodes these bytes as characters;
      // multibyte text would use more than 24 bytes.
      br.Read(lByte, 0, 24);
      iData.sInstSerial = new string(lByte).Replace("\0", "").Replace("\n", "").Replace("\r", "");

      // sInstName read
      byte[] b = br.ReadBytes(48);
      iData.sInstName = Encoding.Unicode.GetString(b).Replace("\0", "").Replace("\n", "").Replace("\r", "");

      // sInstLocation read
      b = br.ReadBytes(48);
      iData.sInstLocation = Encoding.Unicode.GetString(b).Replace("\0", "").Replace("\n", "").Replace("\r", "");

      //instrumentVersion
      iData.InstrumentVersion = br.ReadInt32().ToString();
      iData.InstrumentVersion = iData.InstrumentVersion + "." + br.ReadInt32();
      iData.InstrumentVersion = iData.InstrumentVersion + "." + br.ReadInt32();
      iData.InstrumentVersion = iData.InstrumentVersion + "." + br.ReadInt32();

      //instrument type nInstModuleId=Nginstrumentype+200
      uint ninstType = br.ReadUInt32();
      // Mercury type numbers are offset by 200 to place them in the Mercury range of TA_ID; for
      // example, type 8 becomes 208, which is DSC25.
      iData.nInstModuleId = ninstType+200;
      
      //instrument temperature
      iData.fTemp = br.ReadSingle();

      // instrument accessory
      iData.nAccy = br.ReadUInt32();
      
      // Bit 0 of this flags word marks a master block and bit 1 marks a run-status block; each
      // block is present in the stream only when its bit is set, so the read order depends on
      // these flags.
      BitArray ba = new BitArray(br.ReadBytes(4));
      // master flag
      var masterFlag = ba[0];
      // instrument's running status
      var runningFlag = ba[1];

      // instrument is accespted by master
      if (masterFlag)
      {
        //masterIP is 4 bytes' integer
        iData.MasterIPAddr = br.ReadByte().ToString();
        iData.MasterIPAddr = iData.MasterIPAddr + "." + br.ReadByte();
        iData.MasterIPAddr = iData.MasterIPAddr + "." + br.ReadByte();
        iData.MasterIPAddr = iData.MasterIPAddr + "." + br.ReadByte();
        iData.nMasterIP = DotIPToIPNumber(iData.MasterIPAddr);
        
        b = br.ReadBytes(64);
        iData.MasterUserName = Encoding.ASCII.GetString(b).Replace("\0", "");
        
        b = br.ReadBytes(64);
        iData.MasterPCName = Encoding.ASCII.GetString(b).Replace("\0", "");
      }

      if (runningFlag)
      {
        var instState = br.ReadInt32();
        var procEndStatus = br.ReadInt32();
        var currentSegment = br.ReadInt32();

        switch (instState)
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

        switch (procEndStatus)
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
        // A segment of -1 means none and is shown as an empty string.
        iData.sCurrentSegment = currentSegment != -1 ? currentSegment.ToString() : "";
      }

      //get model
      if ((iData.sInstSerial.Trim() == ""))
      {
        // An empty serial becomes the decimal IP number without its first digit.
        iData.sInstSerial= $"{iData.nInstIp.ToString(CultureInfo.InvariantCulture).Substring(1)}";
      }
      
      if (iData.nInstModuleId < InstTypeTable.Length)
      {
        iData.sModel = InstTypeTable[iData.nInstModuleId];
      }
      else if (iData.nInstModuleId > (uint)TA_ID.ID_MERCURYOFFSET && iData.nInstModuleId < (uint)TA_ID.ID_MERCURYEND)
      {
        switch (iData.nInstModuleId)
        {
          case (uint)TA_ID.DSC25:
            iData.sModel = "DSC25";
            break;
          case (uint)TA_ID.DSC25L:
            iData.sModel = "DSC25L";
            break;
          case (uint)TA_ID.DSC25JPN:
            iData.sModel = "DSC25JPN";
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
          case (uint)TA_ID.HPTGA7500:
            iData.sModel = "HPTGA7500";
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
          case (uint)TA_ID.TMARH:
            iData.sModel = "TMARH";
            break;
          case (uint)TA_ID.DCR:
            iData.sModel = "DCR";
            break;
          case (uint)TA_ID.COINCELLDSC:
            iData.sModel = "COINCELLDSC";
            break;
          default:
            iData.sModel = ((TA_ID) iData.nInstModuleId).ToString();
            break;
        }
      }
      else 
      {
        iData.sModel = InstTypeTable[(int) TA_ID.ID_NULL];
      }
      iData.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds));
      
      return iData;
    }

    private static List<IPAddress> GetAllNetworkIps()
    {
      var addrs = new List<IPAddress>();
      // Discovery pointed at this machine listens and asks on the loopback alone.
      if (IPAddress.IsLoopback(IPAddress.Parse(DiscoveryAddress)))
      {
        addrs.Add(IPAddress.Loopback);
        return addrs;
      }
      foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
      {
        // Only the first non-loopback IPv4 address of each interface that is up is used.
        if (!card.Supports(NetworkInterfaceComponent.IPv4) || card.OperationalStatus != OperationalStatus.Up)
        {
          continue;
        }
        foreach (UnicastIPAddressInformation address in card.GetIPProperties().UnicastAddresses)
        {
          if (address.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address.Address))
          {
            addrs.Add(address.Address);
            break;
          }
        }
      }
      return addrs;
    }
    private static List<UdpClient> GenerateUdpClients(int port, string multiCastAddress)
    {
      var udpClients = new List<UdpClient>();
      foreach (IPAddress ntAddr in GetAllNetworkIps())
      {
        UdpClient udpClient = null;
        try
        {
          // Call Socket.IOControl passing SIO_UDP_CONNRESET to stop connection reset from events from the system.
          // https://support.microsoft.com/en-us/help/263823/connectionreset-and-connectionaborted-socket-exceptions-on-a-slow-netw
          // http://stackoverflow.com/questions/10332630/connection-reset-in-udp-socket-after-icmp-port-unreachable
          udpClient = new UdpClient(AddressFamily.InterNetwork);

          // -1744830452 is 0x9800000C; the control is Windows' own, other systems have no such reset.
          if (Environment.OSVersion.Platform == PlatformID.Win32NT)
          {
            udpClient.Client.IOControl(unchecked((int) SIO_UDP_CONNRESET), new byte[] {0, 0, 0, 0}, null);
          }

          udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
          udpClient.Client.Bind(new IPEndPoint(ntAddr, port));
          // Each client binds to one interface address and joins the group on that interface;
          // interfaces that fail are skipped, so the list can be empty.
          udpClient.JoinMulticastGroup(IPAddress.Parse(multiCastAddress), ntAddr);

          udpClients.Add(udpClient);
        }
        catch (Exception e)
        {
          // probably a bogus network entry; the socket is released and the interface skipped.
          Trace.WriteLine(e.Message);
          udpClient?.Close();
        }
      }
      return udpClients;
    }

    private static void ReceiveAsyncUdpData(List<UdpClient> clients)
    {
      foreach (UdpClient udpClnt in clients)
      {
        IPEndPoint listener = new IPEndPoint(((IPEndPoint)udpClnt.Client.LocalEndPoint).Address, ((IPEndPoint)udpClnt.Client.LocalEndPoint).Port);
        udpClnt.BeginReceive(OnReceiveUdpData, new object[] { udpClnt, listener});
      }
    }
    /* from msdn tutorial:
     *The state object contains the client socket and any state data
     * that needs to be preserved during the asynchronous receives.
     * 
     */
    private static void OnReceiveUdpData(IAsyncResult result)
    {
      // Once EndThread is true, the receive chain stops and no further BeginReceive is issued.
      if (EndThread == true) { return;}
      var listener = (IPEndPoint)null;
      var state = (object[])null; // must be in terms of function scope to allow
      var udpClient = (UdpClient)null;
      var localListener = (IPEndPoint) null;
      //reuse for operation in second try
      byte[] bytes;
      try
      {
        state = (object[]) result.AsyncState;
        udpClient =  (UdpClient)state[0];
        localListener = (IPEndPoint)state[1];
        bytes = new byte[0];
        bytes = udpClient.EndReceive(result, ref listener);
        ConvertReceivedData(listener, bytes);
      }
      catch (Exception)
      {
        // After a failed receive or parse, listening is re-armed so that one bad datagram does not
        // stop the socket.
        try
        {
          if (udpClient != null && udpClient.Client != null && localListener != null)  // was in state[0]
          {
            udpClient.BeginReceive(OnReceiveUdpData, state); // was state[0]
          }
        }
        catch (Exception)
        {
          // Didn't want to show. The testers may overlook it.
        }
        return;
      }
      // Every successful callback re-arms its own receive, which keeps exactly one pending receive
      // per client.
      if (state != null && state.Count() >= 2)
      {
        try
        {
          if (udpClient != null && udpClient.Client != null && localListener != null)
          {
            udpClient.BeginReceive(OnReceiveUdpData, state);
          }
        }
        catch (Exception)
        {
        }
      }
    }
  }
}
