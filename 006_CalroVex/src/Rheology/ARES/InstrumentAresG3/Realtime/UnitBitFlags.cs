/*
 * Unit choice flags; each member is a single bit, so e.g. Force | Temp is 2 + 8 = 10, and Default
 * is zero.
 */
using System;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.Realtime
{
    [Flags]
    internal enum UnitBitFlags
    {
        Default = 0,
        CgsSI = 1,
        Force = 2,
        ForceAlt = 4,
        Temp = 8,
        TempAlt = 16,
        Gap = 32,
        Torque = 64,
        TorqueAlt = 128,
    }
}
