namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Interface to create a firmware Transport transport.
    /// </summary>
    public interface IFirmwareTransportFactory
    {
        /// <summary>
        /// Create an <see cref="IFirmwareTransport"/>.
        /// </summary>
        /// <returns>A new <see cref="IFirmwareTransport"/>.</returns>
        IFirmwareTransport Create();
    }
}
