namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// X is 0 and the Y axes follow in declaration order. Reordering changes their numeric values.
    /// </summary>
    public enum GraphAxisId { X, YLeft, YRight, Y2Left, Y2Right };
}
