/*
 * Defines combinable calibration mode bits and a signed calibration status, where negative values
 * mark None and Error.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
    [Flags]
    public enum CalMode
    {
        TORQUE_FRT = 1,
        TORQUE_SPRING = 2,
        NORMAL_FRT = 4,
        NORMAL_SPRING = 8
    }

    public enum CalStatus
    {
        None = -2,
        Error = -1,
        Idle = 0,
        Run,
        Done
    }
}
