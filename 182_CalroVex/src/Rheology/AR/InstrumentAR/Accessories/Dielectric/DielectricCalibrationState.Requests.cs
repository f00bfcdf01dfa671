namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    /// <summary>
    /// This enumeration is used to provide the values relating to the type of Hioki error returned for a serial port command.
    /// </summary>
    public enum HiokiSerialPortCommunicationError
    {
        /// <summary>
        /// NoError is value 0, so a default-initialized result reads as success.
        /// </summary>
        NoError,
        WaitForResponseTimeout,
        InvalidOperation,
    }
}
