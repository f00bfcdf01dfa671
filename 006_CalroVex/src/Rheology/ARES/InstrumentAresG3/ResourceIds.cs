namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    /// <summary>
    /// Notification codes of ARES G3 messages (values of our own choosing).
    /// </summary>
    internal static class ResourceIds
    {
        internal const ushort ResAresG3SoftwareInformation = 1;
    }
}
