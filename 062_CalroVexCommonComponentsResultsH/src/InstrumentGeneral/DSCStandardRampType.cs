/*
 * Codes the standard DSC ramp kinds as integers, with 0 to 10 running without gaps.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum DSCStandardRampType
    {
        Ramp = 0,
        HeatCoolHeat = 1,
        Cyclic = 2,
        Isothermal = 3,
        OxidationInductionTime = 4,
        ZeroBaseline = 5,
        TZeroData = 6,
        HeatCapacityData = 7,
        RevHeatCapacityData = 8,
        TemperatureData = 9,
        CellConstantData = 10,
        Custom = 100,
        /// <summary>
        /// IsothermalAnnotate takes 101 implicitly from Custom = 100, and the following three
        /// become 102, 103 and 104. Inserting a member here renumbers them.
        /// </summary>
        IsothermalAnnotate,
        OnlyTemperature,
        StdCoolingRep,
        StdHeatingRep
    }
}
