/*
 * Lists five int-backed FEP operating states, numbered 0 (Off) to 4 (Equilibrate).
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    public enum FEPOperatingStateEnum : int
    {
        Off = 0,
        Standby = 1,
        Ramp = 2,
        Isothermal = 3,
        Equilibrate = 4,
    };
}
