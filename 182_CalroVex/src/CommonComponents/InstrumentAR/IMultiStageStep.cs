/*
 * Internal stage tracking for steps: first stage, maximum count, and whether another stage
 * follows.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    internal interface IMultiStageStep
    {
        bool IsFirstStage { get; }
        int MaxStageCount { get; }
        bool NextStageRequired { get; }
    }
}
