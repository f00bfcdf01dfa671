#region Using Directives
using System;
using System.Collections.Generic;
using CalroVex.XmlRpc.Notify; //NotificationLevel
using System.Globalization;
using System.Xml.Serialization;
#endregion

namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// Struct of instrument information in server, synchronized with <see cref="Database.InstrumentAccess"/>
    /// </summary>
    public class InstStartupInfo
    {
        private enum NGTHERMAL_INST_ID
        {
            UNKNOWN = 0,
            NGDSC   = 1,
            NGTGA   = 2,
            NGSA    = 3,
            NGSDT   = 4,
            NGDMA   = 5,
            NGTMA   = 6,
            ID_NGTHERMALEND=7
        }

        [XmlIgnore]
        public int InstrumentTypeID
        {
            get
            {
                NGTHERMAL_INST_ID typeid;
                NGTHERMAL_INST_ID output;
                if (Enum.TryParse<NGTHERMAL_INST_ID>(InstType, out output) == true)
                {
                    typeid = output;
                }
                else
                {
                    typeid = NGTHERMAL_INST_ID.UNKNOWN;
                }

                return (int)typeid;
            }
        }

        [XmlIgnore]
        public string UrlString
        {
            get 
            { 
                urlString = GetUrlString();
                return urlString; 
            }
        }

        #region same with Database.InstrumentAccess

        private INST_ACCESS instAccess;
        private string urlString;

        public string InstName
        {
            set { instAccess.name = value; }
            get { return instAccess.name; }
        }

        public string InstLocation
        {
            set { instAccess.location = value; }
            get { return instAccess.location; }
        }

        public string InstType
        {
            set { instAccess.type = value; }
            get { return instAccess.type; }
        }

        public string InstTypeName
        {
            get { return instAccess.InstTypeName; }
        }

        public string InstLanguage
        {
            set { instAccess.language = value; }
            get { return instAccess.language; }
        }

        public string InstDotIP
        {
            set { instAccess.dotIP = value; }
            get { return instAccess.dotIP; }
        }

        public int InstPortNo
        {
            set { instAccess.portNo = value; }
            get { return instAccess.portNo; }
        }

        public int InstAccy
        {
            set { instAccess.nAccy = value; }
            get { return instAccess.nAccy; }
        }

        public bool BeMaster
        {
            set { instAccess.beMaster = value; }
            get { return instAccess.beMaster; }
        }

        public bool MyFavorite
        {
            set { instAccess.myFavorite = value; }
            get { return instAccess.myFavorite; }
        }

        public DateTime Connected
        {
            set { instAccess.connected = value; }
            get { return instAccess.connected; }
        }
        
        public string UserLevel
        {
            set { instAccess.userLevel = value; }
            get { return instAccess.userLevel; }
        }
        
        public bool InstOffline    //it is 'true' if application is running in 'Offline Mode'
        {
            set 
            { 
                instAccess.offline = value;
                if (value) InstrumentState = ProcedureState.Offline;
            
            }
            get { return instAccess.offline; }
        }

        public string InstVersion
        {
            set { instAccess.instVersion = value; }
            get { return instAccess.instVersion; }
        }
        public string CabinetSerialNumber
        {
            set { instAccess.CabinetSerialNumber = value; }
            get { return instAccess.CabinetSerialNumber; }
        }
        public bool InstHasAutoSampler
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_AUTOSAMPLER); }
        }
        public bool InstHasMFC
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_MFC); }
        }
        public bool InstHasModulated
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_MODULATED); }
        }
        public bool InstHasPressureCell
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_PCELL); }
        }
        public bool InstHasHiRes
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_HIRES); }
        }
        public bool InstHasHumidity
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_HUMIDITY); }
        }
        public bool InstHasIntegrity
        {
            get { return IsInstAccessoryInstalled(AccessoryBitmap.ACCY_21CFR); }
        }

        #endregion

        #region Datamember

        private ProcedureState instrumentState;    //record the state of instrument

        private List<Type> interfaceTypes;

        private List<Type> dynamicTypes;

        private string instSerial;

        private bool enableRpcLogging;

        private bool enableSaveLogToStorage;

        private bool enableRpcEncrypt;
        
        private bool enableCallback;

        private int callbackPort;

        private string callbackIP; //ip of local pc (collect ip address from end point)

        ///<inheritdoc/>
        [XmlIgnore]
        public ProcedureState InstrumentState { get => instrumentState; set => instrumentState = value; }

        /// <summary>
        /// List of data types in NG interface, might include some of complex structure type, see also <see cref="ConnectionInfo.TypesFromInstrument"/>
        /// </summary>
        public List<Type> InterfaceTypes { get => interfaceTypes; set => interfaceTypes = value; }

        /// <summary>
        /// List of data types come from NG instrument, which are compiled when connection is created successfullly, see also <see cref="ConnectionInfo.TypesFromInstrument"/>
        /// </summary>
        public List<Type> DynamicTypes { get => dynamicTypes; set => dynamicTypes = value; }

        /// <summary>
        /// Body serial number, no connection with NG instrument serial number
        /// </summary>
        public string InstSerial { get => instSerial; set => instSerial = value; }

        /// <summary>
        /// Log XmlRpc communication 
        /// </summary>
        public bool EnableRpcLogging { get => enableRpcLogging; set => enableRpcLogging = value; }

        /// <summary>
        /// Log XmlRpc communication to Storage of ThermalDAQ
        /// </summary>
        public bool EnableSaveLogToStorage { get => enableSaveLogToStorage; set => enableSaveLogToStorage = value; }

        /// <summary>
        /// encode password, see also <see cref="EncodeOption.rpcEncyption"/>
        /// </summary>
        public bool EnableRpcEncrypt { get => enableRpcEncrypt; set => enableRpcEncrypt = value; }

        /// <summary>
        /// Activate the mode of call back from NG instrument, like Data Push or reverse call, see also <see cref="EncodeOption.reverseCall"/>
        /// </summary>
        public bool EnableCallback { get => enableCallback; set => enableCallback = value; }

        /// <summary>
        /// listen port of reverse call, see also <see cref="EncodeOption.reverseCall"/>
        /// </summary>
        public int CallbackPort { get => callbackPort; set => callbackPort = value; }

        /// <summary>
        /// Listen ip address of reverse call, see also <see cref="EncodeOption.reverseCall"/>
        /// </summary>
        public string CallbackIP { get => callbackIP; set => callbackIP = value; }
        #endregion

        ///<inheritdoc/>
        public InstStartupInfo()
        {
            instAccess = new INST_ACCESS("en-US");
            InstrumentState = ProcedureState.Unknown;
        }

        public static int GetInstrumentTypeID(string instType)
        {
            NGTHERMAL_INST_ID typeid;
            NGTHERMAL_INST_ID output;
            if (Enum.TryParse<NGTHERMAL_INST_ID>(instType, out output) == true)
            {
                typeid = output;
            }
            else
            {
                typeid = NGTHERMAL_INST_ID.UNKNOWN;
            }

            return (int)typeid;
        }
        /// <summary>
        /// Set ip and port nunber by URL
        /// </summary>
        /// <param name="Url"> Cannot be null or empty</param>
        public void SetIPnPortByUrlString(string Url)
        {
            if (string.IsNullOrEmpty(Url)) throw new ArgumentNullException("Url");
            Uri url = new Uri(Url);
            this.InstDotIP = url.Host;
            this.InstPortNo = url.Port;
        }

        public string GetUrlString()
        {
            if (string.IsNullOrEmpty(InstDotIP)) return string.Empty;
            else if (InstOffline) return GetOfflineUrlString(InstDotIP, InstPortNo);
            else return string.Format(InstDotIP.IndexOf('.') > 0 ? "http://{0}:{1}/system.fileXfer" : "http://{0}:{1}/ThermalInst.rmt", 
                InstDotIP, InstPortNo.ToString(CultureInfo.InvariantCulture)); //2013/12/30
        }

        public bool IsInstAccessoryInstalled(AccessoryBitmap accessaries)
        {
            AccessoryBitmap ab = (AccessoryBitmap)instAccess.nAccy;
            return ab.HasFlag(accessaries);
        }

        /// <summary>
        /// This function will robustly determine that an instrument is running a procedure, or 
        /// is idle, is done, etc.  It will return "TRUE" if an instrument is running a procedure. 
        /// It returns false in all other cases (including being in offline mode).
        /// </summary>
        /// <returns></returns>
        public bool IsProcedureRunning()
        {
            if (InstOffline == true)
                return false;

            switch (InstrumentState)
            {
                case ProcedureState.Common_Procdeure_State_Idle:
                case ProcedureState.Common_Procdeure_State_Incomplete:
                case ProcedureState.Common_Procdeure_State_Complete:
                    return false;
            }

            return true;
        }

        public static string GetOfflineUrlString(string InstDotIP, int InstPortNo)
        {
            if (InstDotIP.Length == 0) return "";
            return string.Format("http://{0}:{1}/offline", InstDotIP, InstPortNo.ToString(CultureInfo.InvariantCulture));
        }

        public Uri GetUrl()    
        {
            string urlString = GetUrlString();
            if (string.IsNullOrEmpty(urlString)) return null;
            return new Uri(urlString);
        }
    }
}
