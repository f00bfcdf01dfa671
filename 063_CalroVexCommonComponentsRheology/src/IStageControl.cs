using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Controls the instrument stage: motion commands, gap and force settings, and error bits.
    /// </summary>
    public interface IStageControl : IInstrControlBase
    {
        /// <summary>
        /// Sends a command to the stage
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns>True for command sent successfully</returns>
        bool DoCmd (StageCommand cmd);

        /// <summary>
        /// Similar to DoCmd but has overloaded version to allow gap stop to be disabled
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="noGapStop"></param>
        /// <returns></returns>
        bool DoCmd (StageCommand cmd, bool noGapStop);

        /// <summary>
        /// The stage command currently in effect for the gap.
        /// </summary>
        StageCommand GapState { get; }
        double CurrentGap { get; }
        double CurrentForce { get; }
        double CommandForceSet { get; set; }
        double GapForceCmd { get; set; }
        double ForceWindowSet { get; set; }
        double CommandGap { get; set; }
        double DistMaxUp { get; set; }
        double DistMaxDn { get; set; }
        GapForceDirType GapForceDirection { get; set; }
        /// <summary>
        /// Bits match the StageErrorBits values.
        /// </summary>
        uint StageError { get; }
        void SetError (StageErrorBits e);
        AutoTensionModeType AutoTensionMode { get; set; }
        void SetClosure();

        /// <summary>
        /// Sets the closure using the given geometry.
        /// </summary>
        void SetInstrumentClosure(IGeometry g);

        /// <summary>
        /// Check whether the stage type has a TrimGap concept to it. This is useful for capability checks where we are ensuring
        /// newly added concepts exist in "both" concrete implementations. This property can inform if we should be checking for such a
        /// newly added concept.
        /// </summary>
        bool HasTrimGap { get; }

        /// <summary>
        /// Queries the stage for the trim gap offset.
        ///
        /// Note: Trim gap concept only exist in the DHR stage.
        /// </summary>
        double TrimGapOffset { get; }

        /// <summary>
        /// Check whether the stage type has a CurrentGap concept to it. This is useful for capability checks where we are ensuring
        /// newly added concepts exist in "both" concrete implementations. This property can inform if we should be checking for such a
        /// newly added concept.
        /// </summary>
        bool HasGap { get; }
    }
}
