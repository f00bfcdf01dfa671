#region using

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// uint16 "Status" bits transmitted in heartbeat message
    /// </summary>
    public enum MercuryHeartbeatActiveMsgStatus
    {
        /// <summary>
        /// These bits are read from ActiveMsgStatus.
        /// </summary>
        HB_USER_MSG_ACTIVE = 0x80,
        HB_DBG_MSG_ACTIVE = 0x40
    }
}
