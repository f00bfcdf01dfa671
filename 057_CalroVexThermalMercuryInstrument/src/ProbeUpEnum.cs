/*
 * Probe raise choice by order: DontRaise 0, Raise 1, RaiseTemp 2.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ProbeUpEnum
    {
        DontRaise,
        Raise,
        RaiseTemp
    }
}
