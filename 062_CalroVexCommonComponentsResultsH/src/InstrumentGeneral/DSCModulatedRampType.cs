/*
 * Codes the modulated DSC ramp kinds as explicit integers.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum DSCModulatedRampType
    {
        Conventional = 0,
        HeatOnly = 1,
        QuasiIsothermal = 2,
        RevHeatCapacityData = 6,
        Custom = 100,
        MDSCModulatedCoolIso = 101,
        MDSCModulatedExoOnCool = 102,
        MDSCModulatedIsothermal = 103,
        MDSCModulatedRamp = 104,
        MDSCModulatedTempIso = 105,
        MDSCModulatedTempRamp = 106,
        MDSCTempModIsothermal = 107,
        MDSCTempModRamp = 108,
        /// <summary>
        /// ExpCool has no initializer, so it takes 109 after MDSCTempModRamp = 108. The next three
        /// take 110, 111 and 112.
        /// </summary>
        ExpCool,
        ExpHeat,
        MTMDSCExp,
        MTMDSCTemperature
    }
}
