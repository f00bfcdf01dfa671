namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// When a gap step prompts the user (values of our own choosing).
    /// </summary>
    public enum PromptControlTime
    {
        NoPromptAtSubStep = 0,
        PromptAtSubStepAfterAcq = 1,
    }
}
