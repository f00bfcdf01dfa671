/*
 * Zero-gap handler variant that adds a settable PreparingGeometry flag.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface ISubmersionClampsZeroGapHandler : IZeroGapHandler
    {
        bool PreparingGeometry { get; set; }
    }
}
