/*
 * Bit flags for the heartbeat mode word. Each member is one distinct bit, from 0x80 down to 0x01,
 * so a status word is tested by masking it with a member; for example, 0x42 has
 * HB_CRITICAL_ERROR_ACTIVE and HB_READY_FOR_EXPERIMENT set.
 */
#region using

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// uint16 "Status" bits transmitted in heartbeat message
    /// </summary>
    public enum MercuryHeartbeatModeStatus
    {
        HB_DIAG_MODE = 0x80,
        HB_CRITICAL_ERROR_ACTIVE = 0x40,
        HB_MAJOR_ERROR_ACTIVE = 0x20,
        HB_MINOR_ERROR_ACTIVE = 0x10,
        HB_EXPERIMENT_ACTIVE = 0x08,
        HB_CALIBRATION_MODE = 0x04,
        HB_READY_FOR_EXPERIMENT = 0x02,
        HB_IS_BOOTLOADER = 0x01
    }
}
