/*
 * Valve numbers by order, from DryFlowCtrlValve 0 to PumpValve 5.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SolenoidValveNumberEnum
    {
        DryFlowCtrlValve,
        WetFlowCtrlValve,
        DryDivertorValve,
        DryVentValve,
        DryAuxSupplyValve,
        PumpValve
    }
}
