/*
 * Beam support position: moving, up or down; Moving is 0, the enum default.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryBeamSupportPositionState
    {
        Moving,
        Up,
        Down
    }
}
