/*
 * Three signal sources, valued 0, 1 and 2 in declaration order.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData
{
    public enum StressStrainSignalType
    {
        Extensometer,
        Displacement,
        Crosshead
    }
}
