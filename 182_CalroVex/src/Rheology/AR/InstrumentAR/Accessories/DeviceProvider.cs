using System.Xml.Serialization;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories {
	/// <summary>
	/// This enumeration is used to identify the different types of device providers, that are supported for their different purposes.
	/// </summary>
	public enum DeviceProvider {
		/// <summary>
		/// There is no device of this type.
		/// </summary>
		[XmlEnum("None")]
		None,
		/// <summary>
		/// The device is provided by Keysight.
		/// </summary>
		[XmlEnum("Keysight")]
		Keysight,
		/// <summary>
		/// The device is provided by Hioki.
		/// </summary>
		[XmlEnum("Hioki")]
		Hioki,
		[XmlEnum("Sentris")]
		Sentris
	} // enum DeviceProvider
}
