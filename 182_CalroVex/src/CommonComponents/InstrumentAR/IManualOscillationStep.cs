using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Interface defining methods for manual control of oscillation </summary>
    public interface IManualOscillationStep : IProcedureStep, IHasScalars
    {
        bool PerformingPoint { get; }

        /// <summary>
        /// Check PerformingPoint before calling DoPoint again.
        /// </summary>
        void DoPoint();
        void EndStep();
    }
}
