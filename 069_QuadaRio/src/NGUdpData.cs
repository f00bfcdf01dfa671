/*
 * Receives an instrument advertisement deserialized from XML with the root "Advertisement" and
 * converts it into the INSTRUMENT_DATA shape. That conversion fills in defaults for the port,
 * name, location and serial number. It also stamps the record with the time it was received.
 */
using System;
using System.Globalization;
using System.Net;
using System.Xml.Serialization;
using QuadaRio.Properties;

namespace QuadaRio
{
	[XmlRoot("Advertisement")]
	public class NGUdpData
	{
		public int PortNumber;

		public uint InstrumentId;

		public uint AccessoryBits;

		public double Temperature;

		public string TemperatureUnits;

		public string NetMask = "";

		public string MasterIPAddr = "";

		public string InstrumentSerialNumber = "";

		public string InstrumentType = "";

		public string InstrumentName = "";

		public string InstrumentLocation = "";

		public string InstrumentLocale = "";

		public string AutoSamplerStatus = "";

		public string InstrumentVersion = "";

		public string ShortStatus = "";

		public string InstrumentDotIP = "";

		public string CabinetSerialNumber = "";

		public uint NumberOfConnections;

		public bool AutoSamplerState;

		/// <summary>
		/// The model id is InstrumentId plus 100. It is looked up in InstTypeTable when it fits. An
		/// id from 101 to 106 that does not fit takes the TA_ID enum name, and anything else takes
		/// entry 0. The source address comes from the sender endpoint, not from InstrumentDotIP.
		/// </summary>
		public static INSTRUMENT_DATA ConvertToLegcyDataStructure(NGUdpData data, IPEndPoint ept)
		{
			INSTRUMENT_DATA result = new INSTRUMENT_DATA
			{
				nInstModuleId = data.InstrumentId + 100
			};
			if (result.nInstModuleId < (uint)UDPMessageListener.InstTypeTable.Length)
			{
				result.sModel = UDPMessageListener.InstTypeTable[result.nInstModuleId];
			}
			else if ((result.nInstModuleId > 100) && (result.nInstModuleId < 107))
			{
				result.sModel = ((UDPMessageListener.TA_ID)(result.nInstModuleId)).ToString();
			}
			else
			{
				result.sModel = UDPMessageListener.InstTypeTable[0];
			}

			result.TemperatureUnits = data.TemperatureUnits;
			result.fTemp = (float)data.Temperature;
			result.nAccy = data.AccessoryBits;
			result.nInstIp = UDPMessageListener.DotIPToIPNumber(ept.Address.ToString());

			result.InstrumentVersion = data.InstrumentVersion;
			result.InstrumentLocale = data.InstrumentLocale;
			result.nMasterIP = UDPMessageListener.DotIPToIPNumber(data.MasterIPAddr);
			result.nNetMask = UDPMessageListener.DotIPToIPNumber(data.NetMask);
			result.nNumOfConnections = data.NumberOfConnections;
			result.AutoSamplerState = data.AutoSamplerState;
			result.sAsStatus = data.AutoSamplerStatus;
			result.sInstLocation = data.InstrumentLocation;
			result.sInstName = data.InstrumentName;
			result.sInstSerial = data.InstrumentSerialNumber;
			// An empty name or location in the incoming data is replaced with the "unspecified"
			// text. The location is then copied again below, so the result carries that
			// placeholder.
			if (string.IsNullOrEmpty(data.InstrumentName)) {
				data.InstrumentName = Resources.StringUnspecified;
			}
			if (string.IsNullOrEmpty(data.InstrumentLocation)) {
				data.InstrumentLocation = Resources.StringUnspecified;
			}
			result.sInstLocation = data.InstrumentLocation;
			result.sInstState = data.ShortStatus;

			result.PortNumber = data.PortNumber;
			// An advertised port of 0 becomes 8080. The serial fallback below also uses this
			// value.
			if (result.PortNumber == 0)
			{
				result.PortNumber = 8080;
			}

			result.CabinetSerialNumber = data.CabinetSerialNumber;

			// Seconds since 1970 are measured from local DateTime.Now, and Math.Abs keeps the
			// result non-negative before it is converted to an int.
			result.tmRcv = Convert.ToInt32(Math.Abs((DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
			// When no serial is given, one is made from a prefix, 1 for port 8080 and 2 otherwise,
			// followed by the decimal IP number without its first digit. Port 8080 with IP number
			// 3232235521 gives "1232235521".
			if (string.IsNullOrEmpty(result.sInstSerial.Trim()))
            {
				result.sInstSerial = string.Format("{0}{1}", (result.PortNumber == 8080) ? 1 : 2, result.nInstIp.ToString(CultureInfo.InvariantCulture).Substring(1));
			}
			return result;
		}
	}
}
