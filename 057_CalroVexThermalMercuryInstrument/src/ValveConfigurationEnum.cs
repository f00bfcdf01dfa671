/*
 * Valve setups numbered by order, so kValveConfigMaxConfigurations is 9, the count before it.
 * kValveConfigCloseAllValves is 8 here but 3 in ValveConfigEnum, so map between the two by name.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum ValveConfigurationEnum
    {
        kValveConfigHumidityFlow,
        kValveConfigSampleDrying,
        kValveConfigBalancePrep,
        kValveConfigOpenDryCtrl,
        kValveConfigOpenWetCtrl,
        kValveConfigDryDivertor,
        kValveConfigOpenDryVent,
        kValveConfigOpenDryAux,
        kValveConfigCloseAllValves,
        kValveConfigMaxConfigurations,
        kValveConfigUintPad
    }
}
