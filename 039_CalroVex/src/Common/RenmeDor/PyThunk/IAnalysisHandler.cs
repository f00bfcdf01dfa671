namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// A script-side analysis or transformation helper handed out by the PyThunk interface
    /// factory; callers use it through the interface of the helper they asked for.
    /// </summary>
    public interface IAnalysisHandler
    {
    }
}
