/*
 * Gas identifiers with fixed, non-contiguous hexadecimal values. None is 0, the enum default, and
 * the gaps between codes hold no member, so casting an unlisted number gives a value with no name.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryGasType
    {
        None = 0x0,
        Air = 0x2,
        Amonia = 0x4,
        Argon = 0x5,
        Butane = 0xB,
        CarbonDioxide = 0x11,
        CarbonMonoxide = 0x13,
        Ethane = 0x21,
        Ethylene = 0x22,
        Helium = 0x36,
        Hydrogen = 0x38,
        HydrogenChloride = 0x3A,
        Isobutane = 0x40,
        Isobutylene = 0x41,
        Krypton = 0x42,
        Methane = 0x43,
        Neon = 0x4C,
        Nitrogen = 0x4E,
        NitrousOxide = 0x52,
        Pentane = 0x56,
        Propane = 0x5D,
        Propylene = 0x5E,
        Xeon = 0x6B
    }
}
