namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// The x and y columns of a two-column matrix.
    /// </summary>
    public enum Dimension
    {
        X = 0,
        Y = 1
    }
}
