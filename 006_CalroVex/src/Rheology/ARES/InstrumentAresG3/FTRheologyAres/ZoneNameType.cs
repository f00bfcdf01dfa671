/*
 * Zone name kinds: none, time, temperature ramp or step, frequency, strain or displacement.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal enum ZoneNameType
    {
        None = 0,
        Time = 1,
        TempRamp = 2,
        TempStep = 3,
        Freq = 4,
        Strain = 5,
        Displacement = 6,
    }
}
