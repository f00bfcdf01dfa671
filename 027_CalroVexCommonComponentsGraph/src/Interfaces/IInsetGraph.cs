namespace CalroVex.CommonComponents.Graph.Interfaces
{
    /// <summary>
    /// One inset graph, as listed by IInsetGraphs.
    /// </summary>
    public interface IInsetGraph
    {
    }
}
