/*
 * Shows which pump limit switch is hit; 0 means none.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    public enum InterfacialPumpLimitSwitchStatus
    {
        NoLimitHit = 0,
        InfuseLimitHit = 1,
        WithdrawLimitHit = 2
    }
}
