/*
 * Names the two kinetics ramp kinds: isothermal is 0 and ramp is 1.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum DSCKineticsRampType
    {
        IsoThermal = 0,
        Ramp = 1
    }
}
