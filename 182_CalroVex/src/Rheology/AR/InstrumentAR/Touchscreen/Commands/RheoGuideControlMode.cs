/*
 * Control modes are numbered from 1, so default(RheoGuideControlMode) has no name.
 */
using Immutable2;
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    public enum RheoGuideControlMode
    {
        Trios = 1,
        RheoGuide = 2
    }
}
