namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Sa Nudge Resolution Enum
    /// </summary>
    public enum NudgeResolutionEnum : int
    {
        /// <summary>
        /// Coarse is 0, so a zero value means the coarse step.
        /// </summary>
        NudgeResolutionTypeCoarse = 0,        
        NudgeResolutionTypeMedium = 1,
        NudgeResolutionTypeFine = 2
    };
}
