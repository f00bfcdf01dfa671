namespace AsphaltAdd
{
    /// <summary>
    /// The run activity's handler; the status panels show its current stage.
    /// </summary>
    public interface IAsphaltRun
    {
        AsphaltRunStage RunStage { get; }
    }
}
