/*
 * Pump flow direction; Flow is 0, so it is the default value.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    public enum PumpFlowDirection
    {
        Flow = 0,
        Reverse = 1
    }
}
