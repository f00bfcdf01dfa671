namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// The handler for analysis documents handed out by the PyThunk interface factory; callers
    /// use it through the document factory interface it implements.
    /// </summary>
    public interface IAnalysisDocBaseHandler
    {
    }
}
