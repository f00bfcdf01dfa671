/*
 * Numbers pressure gas types 0 to 13. NumGasTypes sits at 9, one past the nine gases 0 to 8, so a
 * loop bounded by it stops at CarbonDioxide and skips entries 10 to 13.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public enum DscPressureGasTypesEnum : int
    {
        Nitrogen = 0,

        Helium = 1,

        Argon = 2,

        Air = 3,

        Oxygen = 4,

        None = 5,

        Hydrogen = 6,

        CarbonMonoxide = 7,

        CarbonDioxide = 8,

        NumGasTypes = 9,
        H2_LEL = 10,
        HydrogenSource = 11,
        Static_Air = 12,
        Vacuum = 13,
    }
}
