namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Segment ids that mark a results zone for an event. The value is of our own choosing (no file
    /// gives it), the next one after the segment ids in use (0x0003xxxx).
    /// </summary>
    public enum MercuryEventType : uint
    {
        /// <summary>
        /// The zone whose calibration result the result validations use.
        /// </summary>
        ResultCal = 0x00030084,
    }
}
