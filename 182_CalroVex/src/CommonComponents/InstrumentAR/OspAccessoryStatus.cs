/*
 * Connection states 0 to 2; NotConfigured and None are aliases of NotConnected, and PartialConnect
 * is an alias of PartiallyConnected.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum OspAccessoryStatus
    {
        NotConnected = 0,
        PartiallyConnected = 1,
        Connected = 2,
        NotConfigured = NotConnected,
        PartialConnect = PartiallyConnected,
        None = NotConnected,
    }
}
