namespace AsphaltAdd
{
    /// <summary>
    /// Stage of an asphalt test run. The run moves forward one stage at a time from Startup to
    /// Cleanup; the stage after Cleanup is Finish, which returns the app to the main activity.
    /// </summary>
    public enum AsphaltRunStage
    {
        Startup = 0,
        Select,
        Define,
        Load,
        Running,
        Cleanup,
        Finish,
        Conditioning,
        Finishing,

        /// <summary>
        /// Other spellings of the running and cleanup stages used by callers.
        /// </summary>
        RunTest = Running,
        CleanUp = Cleanup
    }
}
