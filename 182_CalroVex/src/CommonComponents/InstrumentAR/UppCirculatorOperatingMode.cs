/*
 * Three circulator modes 0 to 2; the last four names are aliases, for example Peltier equals
 * AirCooled (0).
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum UppCirculatorOperatingMode
    {
        AirCooled,
        ManuallyControlled,
        RheometerControlled,
        Controller = RheometerControlled,
        Peltier = AirCooled,
        Ambient = ManuallyControlled,
        SetPoint = RheometerControlled,
    }
}
