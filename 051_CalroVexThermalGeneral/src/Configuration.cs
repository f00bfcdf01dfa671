using CalroVex.XmlRpc.BaseInterface;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Configuration. The configuration of the instrument.
    /// Sub-node but optional.
    /// </summary>
    public class Configuration : ExperimentBase
    {
        /// <summary>
        /// Version and network fields are strings as the instrument reports them; only the port, id
        /// and accessory bits are integers.
        /// </summary>
        public TAStringSet BootScriptVersion;
        public TAStringSet UsbServerLibVersion;
        public TAStringSet InstrumentSerialNumber;
        public TAStringSet GUIVersionNumber;
        public TAStringSet InstrumentLocale;
        public TAStringSet InstrumentIpAddress;
        public TAStringSet InstrumentNetMask;
        /// <summary>
        /// gateway
        /// </summary>
        public TAStringSet InstrumentGateWay;
        /// <summary>
        /// Port of the instrument. This is the instrument port used to connect and communicate with the instrument controller.
        /// </summary>
        public TAIntSet InstrumentXmlRpcPort;
        public TAStringSet Layout;
        public TABoolSet DHCPSetting;
        public TAStringSet ControllerBuildNumber;
        public TAStringSet CabinetSerialNumber;
        public TAListSet<string> InstrumentType;
        public TAListSet<string> IntegrityMode;
		public TAIntSet InstrumentId;
		/// <summary>
		/// The accessory bits are stored in the instrument web server (XmlRpc) 
		/// and need to be gotten by calling the xmlrpc function
		/// cabinet.GetAccessoryBits();
		/// and then assigning the returned value to this member
		/// </summary>
		public TAIntSet AccessoryBits;
    }
}
