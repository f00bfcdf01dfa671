using System;
using System.Xml.Serialization;

namespace QuadaRio
{
    /// <summary>
    /// A point is created containing the X and Y Coordinates
    /// </summary>
    internal struct POINT
    {
        /// <summary>
        /// Identifies the X Coordinate
        /// </summary>
        public Int32 X;
        /// <summary>
        /// Identifies the Y Coordinate
        /// </summary>
        public Int32 Y;
        /// <summary>
        /// Initializes the position of the X and Y Coordinates
        /// </summary>
        /// <param name="x">X Coordinate</param>
        /// <param name="y">Y Coordinate</param>
        public POINT(int x, int y) { X = x; Y = y; }
    }

        /// <summary>
        /// This is the primary data structure of the advertisement protocol.  This packet is sent via a UDP 
        /// broadcast from the instrument.  There is an overloaded function that allows you to choose different
        /// ways to access the data (i.e. a string, byte array or xml stream)
        /// </summary>
        /// <example>
        ///     <![CDATA[The following example shows how to create the actual structure send over the wire
        ///     UdpClient sender = new UdpClient(TA_UDP_PORT, AddressFamily.InterNetwork);
        ///     IPEndPoint remoteEPBroadcast= new IPEndPoint(IPAddress.Broadcast, TA_UDP_PORT);
        ///     string data = NGUdpData.GenerateXMLPacket(sInstName, sInstSerial, sInstLocation, 1, 0, 255, 123456, 1, InstRecordState.Idle, 65535 << 16);
        ///     loopbackSocket.SendTo(data, remoteEPBroadcast);
        ///]]></example>
        /// 
        [XmlRoot("Advertisement")]
        public class NGUdpData
        {
            public int PortNumber = 0;  // The port number detected
            public string TemperatureUnits;
            public uint NumberOfConnections = 0;
            public bool AutoSamplerState = false;

            public string NetMask = "";
            public string MasterIPAddr = "";
            public string InstrumentSerialNumber = "";
            public UInt32 InstrumentId = 0;
            public UInt32 AccessoryBits = 0;
            public double Temperature = 0;
            public string InstrumentType = "";
            public string InstrumentName = "";
            public string InstrumentLocation = "";
            public string InstrumentLocale = "";         // The language of the instrument.
            public string AutoSamplerStatus = "";
            public string InstrumentVersion = "";
            public string ShortStatus = "";
            public string InstrumentDotIP = "";
            public string CabinetSerialNumber = "";

            /// <summary>
            /// Used to convert the XML data structur to the legacy data structure for backwards compatability,
            /// not used in very recent code, but still present in YAMF
            /// </summary>
            /// <param name="data"></param>
            /// <param name="ept"></param>
            /// <returns></returns>
            public static INSTRUMENT_DATA ConvertToLegcyDataStructure(NGUdpData data, System.Net.IPEndPoint ept)
            {
                var legacyData = new INSTRUMENT_DATA();

                legacyData.nInstModuleId = data.InstrumentId + 100;
                if (legacyData.nInstModuleId < UDPMessageListener.InstTypeTable.Length)
                    legacyData.sModel = UDPMessageListener.InstTypeTable[legacyData.nInstModuleId];
                else if(legacyData.nInstModuleId > 100 && legacyData.nInstModuleId < 107)
                {
                    legacyData.sModel = ((UDPMessageListener.TA_ID)legacyData.nInstModuleId).ToString();
                }
                else
                    legacyData.sModel = UDPMessageListener.InstTypeTable[0];
                legacyData.TemperatureUnits = data.TemperatureUnits;
                legacyData.fTemp = (float)data.Temperature;
                legacyData.nAccy = data.AccessoryBits;
                legacyData.nInstIp = UDPMessageListener.DotIPToIPNumber(ept.Address.ToString());
                legacyData.InstrumentVersion = data.InstrumentVersion;
                legacyData.InstrumentLocale = data.InstrumentLocale;
                legacyData.nMasterIP = UDPMessageListener.DotIPToIPNumber(data.MasterIPAddr);
                legacyData.nNetMask = UDPMessageListener.DotIPToIPNumber(data.NetMask);
                legacyData.nNumOfConnections = data.NumberOfConnections;
                legacyData.AutoSamplerState = data.AutoSamplerState;
                legacyData.sAsStatus = data.AutoSamplerStatus;
                legacyData.sInstLocation = data.InstrumentLocation;
                legacyData.sInstName = data.InstrumentName;
                legacyData.sInstSerial = dacalroVexerialNumber;
                if (string.IsNullOrEmpty(data.InstrumentName))
                    data.InstrumentName = Properties.Resources.StringUnspecified;
                if (string.IsNullOrEmpty(data.InstrumentLocation))
                    data.InstrumentLocation = Properties.Resources.StringUnspecified;
                legacyData.sInstLocation = data.InstrumentLocation;
                legacyData.sInstState = data.ShortStatus;
                legacyData.PortNumber = data.PortNumber;
                if (legacyData.PortNumber == 0) legacyData.PortNumber = 8080;
                legacyData.CabinetSerialNumber = data.CabinetSerialNumber;
                legacyData.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));

                if (String.IsNullOrEmpty(legacyData.sInstSerial.Trim()))
                {
                    legacyData.sInstSerial = String.Format("{0}{1}",
                        legacyData.PortNumber == 8080 ? 1 : 2,
                        legacyData.nInstIp.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(1));
                }

                return legacyData;
            }
        }  

}
