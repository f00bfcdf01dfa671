using System;
using System.Net;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>Defines the interface for a firmware manager factory.
    /// </summary>
    public interface IFirmwareManagerFactory: IDisposable
    {
        /// <summary>Builds version 1 of the firmware manager.
        /// </summary>
        /// <param name="manifestFilePath">The path to the manifest file.</param>
        /// <param name="firmwareFolderPath">The path to the firmware folder.</param>
        /// <param name="serverIPAddress">The IP address of the server.</param>
        /// <param name="serverPortNumber">The port number of the server.</param>
        /// <param name="validateServerCertificate">Whether to validate the server certificate.</param>
        IFirmwareManager BuildVersion1(string manifestFilePath, string firmwareFolderPath, IPAddress serverIPAddress, ushort serverPortNumber, bool validateServerCertificate);
        /// <summary>Builds version 1 of the firmware manager.
        /// </summary>
        /// <param name="superTartDB">The super tart db.</param>
        /// <param name="manifestFilePath">The path to the manifest file.</param>
        /// <param name="firmwareFolderPath">The path to the firmware folder.</param>
        /// <param name="serverIPAddress">The IP address of the server.</param>
        /// <param name="serverPortNumber">The port number of the server.</param>
        /// <param name="validateServerCertificate">Whether to validate the server certificate.</param>
        IFirmwareManager BuildVersion1(ISuperTartDB superTartDB, string manifestFilePath, string firmwareFolderPath, IPAddress serverIPAddress, ushort serverPortNumber, bool validateServerCertificate);
    }
}
