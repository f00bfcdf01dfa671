/*
 * Codes geometry calculation types. The hex literals 0x0000 to 0x0004 are just 0 to 4, and the
 * decimal values continue from 5 to 14 with no gap.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GeometryCalcType
    {
        Shear = 0x0000,
        Linear = 0x0001,
        MeanLinear = 0x0002,
        HarmonicLinear = 0x0003,
        Constant = 0x0004,
        T_ARM_NOMINAL = 5,
        CalcTypeRSA = 6,
        CalculatedForBuiltInProbes = 7,
        OSP = 8,
        CLASSIC = 9,
        EnterDirectly = 10,
        Parallel = 11,
        Rotational = 12,
        RsaDma = 13,
        SINUSOIDAL = 14,
    }
}
