/*
 * Adds one read-only encoder flag to the base options' bucket and pool accessors.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArExperimentAllStepsOptions : IArBaseOptions
    {
        bool ARExperimentZeroEncoderOnStart { get; }
    }
}
