/*
 * Compression modes; PercentTarget is an alias of NormalForce (3), and GapSet is fixed at 12, so
 * 11 is unused after LubrigatePlates (10).
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum SampleCompressionMode
    {
        None,
        Exponential,
        Linear,
        NormalForce,
        NormalStress,
        Compress,
        Contacting,
        Decompress,
        Float,
        Force,
        LubrigatePlates,
        PercentTarget = NormalForce,
        GapSet = 12
    }
}
