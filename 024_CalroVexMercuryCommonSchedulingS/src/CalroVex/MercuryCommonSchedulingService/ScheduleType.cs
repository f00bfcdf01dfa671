namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// What a scheduled item starts: a saved test sequence or a weight calibration.
    /// </summary>
    public enum ScheduleType
    {
        TestServiceSequence,
        WeightCal
    }
}
