/*
 * First (2) and Second (3) are distinct values, not aliases of Torque and Stress.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum TorqueIndex
    {
        Torque,
        Stress,
        First = 2,
        Second = 3,
    }
}
