/*
 * Pairs a device name with its serial number as string sets.
 */
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
	public class DeviceId:ExperimentBase
	{
		public TAStringSet DeviceName;
		public TAStringSet DeviceSerialNumber;

	}
}
