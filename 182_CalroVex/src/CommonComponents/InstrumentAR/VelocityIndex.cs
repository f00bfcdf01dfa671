/*
 * Two indices with aliases: ShearRate and Second equal Rate (1), while AngularVelocity and First
 * equal Velocity (0).
 */
#pragma warning disable 1591

namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum VelocityIndex
    {
        Velocity,
        Rate,
        ShearRate = Rate,
        AngularVelocity = Velocity,
        First = Velocity,
        Second = Rate,
    }
}
