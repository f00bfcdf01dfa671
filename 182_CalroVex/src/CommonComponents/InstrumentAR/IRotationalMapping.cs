using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Describes the interface to the class which performs a rotational mapping.
    /// </summary>
    public interface IRotationalMapping
    {
        /// <summary>
        /// This runs on the caller's thread, so the caller waits through all iterationCount
        /// iterations.
        /// </summary>
        void PerformOnThisThread(BearingMappingType mappingType, int iterationCount);
    }
}
