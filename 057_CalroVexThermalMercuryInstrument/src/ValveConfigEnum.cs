/*
 * Valve setups by order, 0 to 3; ValveConfigMaxConfigurations, which is 4, equals their count.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ValveConfigEnum
    {
        ValveConfigHumidityFlow,
        ValveConfigSampleDrying,
        ValveConfigBalancePrep,
        ValveConfigCloseAllValves,
        ValveConfigMaxConfigurations
    }
}
