namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System.Collections.ObjectModel;

    using CalroVex.InstrumentARComms;

    /// <summary>
    /// Accessory found as a USB device.
    /// </summary>
    internal interface IArUsbAccessory : IArAccessoryInternal
    {
        UsbDeviceInformation Device { get; }

        /// <summary>
        /// Gets the connection error that marks the device as unavailable.
        /// </summary>
        /// <value>
        /// The connection error information
        /// </value>
        ActualCommsError ConnectionError { get; }

        /// <summary>
        /// Returns flags, so one call can report both an added and a removed device.
        /// </summary>
        ArAccessoryDeviceChangeType OnDevicesChanged(
        ReadOnlyCollection<UsbDeviceInformation> addedDevices,
        ReadOnlyCollection<UsbDeviceInformation> removedDevices);
    }
}
