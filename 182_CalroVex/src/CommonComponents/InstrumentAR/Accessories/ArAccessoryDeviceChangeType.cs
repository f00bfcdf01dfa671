/*
 * Bit flags for device changes; DeviceAdded | DeviceRemoved gives 3, meaning both happened.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;

    [Flags]
    public enum ArAccessoryDeviceChangeType
    {
        None = 0,
        DeviceAdded = 1,
        DeviceRemoved = 2
    }
}
