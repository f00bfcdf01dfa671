namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Notification ids the ARES-G3 posts for its own events (client range, after the point count
    /// notification 29285).
    /// </summary>
    public enum EventIds : ushort
    {
        InstrumentStepTermination = 29286,
        InstrumentQueuedNextAfterStepTermination = 29287
    }
}
