#region using

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// uint16 "Status" bits transmitted in heartbeat message
    /// </summary>
    public enum MercuryHeartbeatBootStatus
    {
        /// <summary>
        /// This bit is read from BootStatus.
        /// </summary>
        HB_BOOTUP = 0x80
    }
}
