/*
 * Holds the state one instrument reports over UDP and decodes it from a tagged binary stream. Each
 * DeSerializeUdpStream loop reads a GEN_DATA_HEADER, switches on its ID to read that field's
 * payload into the matching member, and stops once no more than eight bytes remain. On an unknown
 * ID it rewinds and returns false. INSTRUMENT_DATA keeps text as strings and is the value type
 * DictionarySr serializes to XML. INSTRUMENT_DATA_OLD decodes the same tags but keeps text as char
 * arrays, and both types stamp tmUpdate at construction and offer a reflection-based copy
 * constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace QuadaRio
{
    /// <summary>
    /// Fields are public so that both the copy constructor's reflection and XmlSerializer see every
    /// member. Only fields tagged XmlAttribute are written as XML attributes, under the names
    /// given; the rest take XmlSerializer's default handling of public fields.
    /// </summary>
    public class INSTRUMENT_DATA
    {
        [XmlAttribute(AttributeName = "InstrumentType")]
        public string sModel = "";

        [XmlAttribute(AttributeName = "InstrumentName")]
        public string sInstName = "";

        [XmlAttribute(AttributeName = "InstrumentLocation")]
        public string sInstLocation = "";

        [XmlAttribute(AttributeName = "InstrumentSerialNumber")]
        public string sInstSerial = "";

        /// <summary>
        /// The IPv4 address as a 32-bit value read straight from the stream; DictionarySr.ReadXml
        /// turns it into a string with UDPMessageListener.getIPv4String to key
        /// UDPMessageListener.IpMacLookup.
        /// </summary>
        public uint nInstIp;

        public uint nNetMask;

        [XmlAttribute(AttributeName = "InstrumentId")]
        public uint nInstModuleId;

        public uint nInstVersion;

        public uint nCtrlVersion;

        [XmlAttribute(AttributeName = "Temperature")]
        public float fTemp;

        public uint EUnit_Temp;

        [XmlAttribute(AttributeName = "AccessoryBits")]
        public uint nAccy;

        public float fSignalA;

        public float fSignalB;

        public uint EUnit_SignalA;

        public uint nInstLanguage;

        public uint nSegment;

        public bool bStore;

        public uint nGasNo;

        public bool bEvent;

        public uint nErrors;

        public int tErrorTime;

        public uint nRunNumber;

        /// <summary>
        /// Seconds since the Unix epoch. The constructor sets it from the local clock, and a
        /// TA_INTERFACE_SETTING_UPDATE field in the stream overwrites it with the instrument's own
        /// value.
        /// </summary>
        public int tmUpdate;

        /// <summary>
        /// Set to local-clock seconds since the Unix epoch, but only when DeSerializeUdpStream
        /// finishes its loop without meeting an unknown ID.
        /// </summary>
        public int tmRcv;

        public uint nHops;

        public bool bConnected;

        public uint nAppThd;

        public bool bOffline;

        public int nRouted;

        public uint nMasterIP;

        [XmlAttribute(AttributeName = "NumOfConnections")]
        public uint nNumOfConnections;

        [XmlAttribute(AttributeName = "InstrumentState")]
        public string sInstState = "";

        public string sProcEndStatus = "";

        public string sCurrentSegment = "";

        public string sLastError = "";

        public string sAsState = "";

        [XmlAttribute(AttributeName = "AutoSamplerStatus")]
        public string sAsStatus = "";

        public int iStdSeqStatus;

        public int iCalSeqStatus;

        public int iDiagnoseStatus;

        public int iInstCmdStatus;

        public int iWgtCalStatus;

        public char[] sSampleName = new char[33];

        /// <summary>
        /// Starts as 33 chars, but a TA_INTERFACE_SETTING_LOG_DEST_HOST field replaces it with an
        /// array of payload bytes / 2 chars, so readers must use its actual Length.
        /// </summary>
        public char[] sLogDestHost = new char[33];

        /// <summary>
        /// Six bytes, zero-filled at construction. DeSerializeUdpStream skips the MAC payload and
        /// leaves these bytes untouched, while DictionarySr.ReadXml reads them with nInstIp to fill
        /// UDPMessageListener.IpMacLookup.
        /// </summary>
        public byte[] pbInstMacAddress = new byte[6];

        public int PortNumber;

        public string InstrumentLocale;

        public string TemperatureUnits;

        public string InstrumentVersion;

        public string IPAddr;

        public string NetMask;

        public string MasterIPAddr;

        public string MasterUserName;

        public string MasterPCName;

        public bool AutoSamplerState;

        public string CabinetSerialNumber;

        public INSTRUMENT_DATA()
        {
            // Convert.ToInt32 rounds the fractional seconds to the nearest integer and throws
            // OverflowException once the count passes int.MaxValue. Math.Abs keeps the value
            // positive if the clock is set before the epoch.
            tmUpdate = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
        }

        /// <summary>
        /// Copies every public instance field from iData by reflection, so added fields are picked
        /// up without edits. Arrays are shared with iData, not duplicated, and tmUpdate comes from
        /// iData because the default constructor does not run.
        /// </summary>
        public INSTRUMENT_DATA(INSTRUMENT_DATA iData)
        {
            Type type = GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo field in fields)
            {
                field.SetValue(this, field.GetValue(iData));
            }
        }

		#region DeSerializeUdp
		/// <summary>
		/// The fields returned by the twelve series do not occur in a fixed order.
		/// Additionally, not all fields occur in every message. Old fields are maintained for compatibility..
		/// </summary>
		public bool DeSerializeUdpStream(BinaryReader rdr)
		{
			// Kept so that an unknown ID can rewind the reader to where this call began.
			long startPos = rdr.BaseStream.Position;
			try
			{
				// Loops while more than eight bytes remain. For example, a 40-byte stream at
				// position 31 loops again, but at position 32 it stops, so a field starting within
				// the last eight bytes is never read.
				while (rdr.BaseStream.Position < rdr.BaseStream.Length - 8)
				{
					// Each field begins with a header. Its ID selects the case below, and its
					// prSize gives the payload length in bytes, which the string and skip cases
					// use.
					GEN_DATA_HEADER hdr = new GEN_DATA_HEADER();
					hdr.DeSerialize(rdr);

					// Fixed-width cases read by their own type and ignore prSize, so a header
					// whose size disagrees would leave the reader out of step for the next header.
					switch (hdr.ID)
					{
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_INET_ADDR:
							nInstIp = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_MODULE_ID:
							nInstModuleId = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_VERSION_INSTRUMENT:
							nInstVersion = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_VERSION_CONTROLLER:
							nCtrlVersion = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_TEMPERATURE:
							fTemp = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SIGNAL_A:
							fSignalA = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SIGNAL_B:
							fSignalB = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_TEMPERATURE_UNITS:
							EUnit_Temp = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_DEF_SIGNAL_A_UNITS:
							EUnit_SignalA = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_LANGUAGE:
							nInstLanguage = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_ACCESSORY_BITS:
							nAccy = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_UPDATE:
							tmUpdate = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_MAC_ADDRESS:
							// The MAC payload is skipped by prSize rather than read, so
							// pbInstMacAddress is not updated; the other skip cases below drop
							// their payloads the same way.
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_MAC_ADDR_MASK:
							nNetMask = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_NUM_HOPS_TO_TA:
							nHops = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_TYPE:
							{
								byte[] chMdl = rdr.ReadBytes((int)hdr.prSize);
								// The payload is UTF-16 little-endian text, and TrimEnd strips the
								// NUL padding. For example, 22 bytes holding a 5-char name and six
								// NUL chars give that 5-char string.
								sModel = Encoding.Unicode.GetString(chMdl).TrimEnd('\0');
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_NAME:
							{
								byte[] chName = rdr.ReadBytes((int)hdr.prSize);
								sInstName = Encoding.Unicode.GetString(chName).TrimEnd('\0');
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_LOCATION:
							{
								byte[] chLoc = rdr.ReadBytes((int)hdr.prSize);
								sInstLocation = Encoding.Unicode.GetString(chLoc).TrimEnd('\0');
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SERIAL_NO:
							{
								byte[] chSern = rdr.ReadBytes((int)hdr.prSize);
								sInstSerial = Encoding.Unicode.GetString(chSern).TrimEnd('\0');
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_INSTRUMENT_STATUS:
							{
								byte[] chInstState = rdr.ReadBytes((int)hdr.prSize);
								sInstState = Encoding.Unicode.GetString(chInstState).TrimEnd('\0');
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_LOG_DEST_HOST:
							{
								byte[] chLogDestHost = rdr.ReadBytes((int)hdr.prSize);
								// Unlike the string cases, the NULs are kept here. The array holds
								// payload length / 2 chars, so 66 bytes give 33 chars, padding
								// included.
								sLogDestHost = Encoding.Unicode.GetString(chLogDestHost).ToCharArray(0, chLogDestHost.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_LAST_ERROR_TIME:
							tErrorTime = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CONNECTION_MASTER:
							nMasterIP = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_NUM_OF_CONNECTIONS:
							// Reads only two bytes. A negative short sign-extends on the uint
							// cast, so -1 becomes 4294967295.
							nNumOfConnections = (uint)rdr.ReadInt16();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_PROC_END_STATUS:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CURRENT_SEGMENT:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_ERROR:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_AUTOSAMPLER_STATUS:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_STD_SEQ_STATUS:
							iStdSeqStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CAL_SEQ_STATUS:
							iCalSeqStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_DIAGNOSE_STATUS:
							iDiagnoseStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_COMMAND_STATUS:
							iInstCmdStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_WEIGHT_CALIBRATION_SEQ_STATUS:
							iWgtCalStatus = rdr.ReadInt32();
							break;
						default:
							// An unknown ID stops a debug build here. Past that point the reader
							// is rewound and false is returned, but fields already assigned during
							// this call keep their new values.
							Debug.Assert(false);
                            rdr.BaseStream.Position = startPos;
                            return false;
					}
				}
                // Stamped only when the loop ends normally, not on the false return or on an
                // exception.
                tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));

            }
            catch (Exception ex)
            {
                // Any read failure, such as running past the end of the stream on a short payload,
                // is rethrown with the resource message plus the inner exception's text. The
                // stream is not rewound on this path.
                throw new Exception(Properties.Resources.DeserializeInstDataFailed + ex, ex);
            }
            return true;
		}
        #endregion
    }

    // Class for containing old Instrument Data
    public class INSTRUMENT_DATA_OLD
    {
        /// <summary>
        /// The numeric fields match INSTRUMENT_DATA's one for one and are filled by the same tag
        /// cases in this class's DeSerializeUdpStream.
        /// </summary>
        public uint nInstIp;

        public uint nNetMask;

        public uint nInstModuleId;

        public uint nInstVersion;

        public uint nCtrlVersion;

        public float fTemp;

        public uint EUnit_Temp;

        public uint nAccy;

        public float fSignalA;

        public float fSignalB;

        public uint EUnit_SignalA;

        public uint nInstLanguage;

        public uint nSegment;

        public bool bStore;

        public uint nGasNo;

        public bool bEvent;

        public uint nErrors;

        public int tErrorTime;

        public uint nRunNumber;

        public int tmUpdate;

        public int tmRcv;

        public uint nHops;

        public bool bConnected;

        public uint nAppThd;

        public bool bOffline;

        public int nRouted;

        public uint nMasterIP;

        public uint nNumOfConnections;

        public int iStdSeqStatus;

        public int iCalSeqStatus;

        public int iDiagnoseStatus;

        public int iInstCmdStatus;

        public int iWgtCalStatus;

        /// <summary>
        /// Text fields are char arrays with starting sizes, but each decoded text field is replaced
        /// by an array of payload bytes / 2 chars with the NULs kept. For example, a 32-byte model
        /// payload gives 16 chars, not 11.
        /// </summary>
        public char[] sModel = new char[11];

        public char[] sInstName = new char[16];

        public char[] sInstLocation = new char[16];

        public char[] sInstSerial = new char[11];

        public char[] sInstState = new char[11];

        public char[] sLastError = new char[81];

        public char[] sAsState = new char[11];

        public char[] sAsStatus = new char[81];

        public char[] sSampleName = new char[33];

        public char[] sLogDestHost = new char[33];

        public byte[] pbInstMacAddress = new byte[6];

        public char[] CabinetSerialNumber = new char[17];

        public INSTRUMENT_DATA_OLD()
        {
            // The same stamp as INSTRUMENT_DATA: local-clock seconds since the Unix epoch, rounded
            // to an int.
            tmUpdate = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
        }

        /// <summary>
        /// A reflection copy as in INSTRUMENT_DATA: every char and byte array is shared with iData,
        /// and tmUpdate is taken from it.
        /// </summary>
        public INSTRUMENT_DATA_OLD(INSTRUMENT_DATA_OLD iData)
        {
            Type type = GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo field in fields)
            {
                field.SetValue(this, field.GetValue(iData));
            }
        }

		/// <summary>
		/// Uses the same tag loop, eight-byte stop and rewind rule as
		/// INSTRUMENT_DATA.DeSerializeUdpStream. It differs in keeping text as char arrays and in
		/// when tmRcv is stamped.
		/// </summary>
		public bool DeSerializeUdpStream(BinaryReader rdr)
		{
			long startPos = rdr.BaseStream.Position;
			try
			{
				while (rdr.BaseStream.Position < rdr.BaseStream.Length - 8)
				{
					GEN_DATA_HEADER hdr = new GEN_DATA_HEADER();
					hdr.DeSerialize(rdr);

					switch (hdr.ID)
					{
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_INET_ADDR:
							nInstIp = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_MODULE_ID:
							nInstModuleId = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_VERSION_INSTRUMENT:
							nInstVersion = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_NETWORK_SETTINGS_VERSION_CONTROLLER:
							nCtrlVersion = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_TEMPERATURE:
							fTemp = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SIGNAL_A:
							fSignalA = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SIGNAL_B:
							fSignalB = rdr.ReadSingle();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_TEMPERATURE_UNITS:
							EUnit_Temp = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_DEF_SIGNAL_A_UNITS:
							EUnit_SignalA = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_LANGUAGE:
							nInstLanguage = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_ACCESSORY_BITS:
							nAccy = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_UPDATE:
							tmUpdate = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_MAC_ADDRESS:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_MAC_ADDR_MASK:
							nNetMask = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_NUM_HOPS_TO_TA:
							nHops = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_TYPE:
							{
								byte[] chMdl = rdr.ReadBytes((int)hdr.prSize);
								// There is no TrimEnd here, so the padding NULs stay in the array.
								sModel = Encoding.Unicode.GetString(chMdl).ToCharArray(0, chMdl.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_NAME:
							{
								byte[] chName = rdr.ReadBytes((int)hdr.prSize);
								sInstName = Encoding.Unicode.GetString(chName).ToCharArray(0, chName.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_LOCATION:
							{
								byte[] chLoc = rdr.ReadBytes((int)hdr.prSize);
								sInstLocation = Encoding.Unicode.GetString(chLoc).ToCharArray(0, chLoc.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_SERIAL_NO:
							{
								byte[] chSern = rdr.ReadBytes((int)hdr.prSize);
								sInstSerial = Encoding.Unicode.GetString(chSern).ToCharArray(0, chSern.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_INSTRUMENT_STATUS:
							{
								byte[] chInstState = rdr.ReadBytes((int)hdr.prSize);
								sInstState = Encoding.Unicode.GetString(chInstState).ToCharArray(0, chInstState.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_LOG_DEST_HOST:
							{
								byte[] chLogDestHost = rdr.ReadBytes((int)hdr.prSize);
								sLogDestHost = Encoding.Unicode.GetString(chLogDestHost).ToCharArray(0, chLogDestHost.Length / 2);
							}
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_LAST_ERROR_TIME:
							tErrorTime = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CONNECTION_MASTER:
							nMasterIP = rdr.ReadUInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_NUM_OF_CONNECTIONS:
							nNumOfConnections = (uint)rdr.ReadInt16();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_PROC_END_STATUS:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CURRENT_SEGMENT:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_ERROR:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_AUTOSAMPLER_STATUS:
							rdr.BaseStream.Position += hdr.prSize;
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTING_STD_SEQ_STATUS:
							iStdSeqStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_CAL_SEQ_STATUS:
							iCalSeqStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_DIAGNOSE_STATUS:
							iDiagnoseStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_INSTRUMENT_COMMAND_STATUS:
							iInstCmdStatus = rdr.ReadInt32();
							break;
						case (uint)UdpSeries.TA_INTERFACE_SETTINGS_WEIGHT_CALIBRATION_SEQ_STATUS:
							iWgtCalStatus = rdr.ReadInt32();
							break;
						default:
							Debug.Assert(false);
							rdr.BaseStream.Position = startPos;
							return false;
					}
					// This runs inside the loop, so tmRcv is refreshed after every decoded field.
					// A call that later meets an unknown ID or an exception still leaves the stamp
					// from its last good field.
					tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
				}
			}
			catch (Exception ex)
			{
				// Wrapped with this class's own resource message; the stream is not rewound on
				// this path either.
				throw new Exception(Properties.Resources.DeserializeOldInstDataFailed + ex, ex);
			}
			return true;
		}
    }
}
