/*
 * Names the blending input state: closed (0), gas 3, gas 4, or both gas 3 and gas 4.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum BlendingGasInput
    {
        Closed = 0,
        Gas3,
        Gas4,
        Gas3AndGas4
    }
}
