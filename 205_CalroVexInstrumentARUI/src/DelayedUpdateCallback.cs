namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Called by <see cref="DelayedUpdateHandler"/> each time it has redrawn its graph.
    /// </summary>
    internal delegate void DelayedUpdateCallback();
}
