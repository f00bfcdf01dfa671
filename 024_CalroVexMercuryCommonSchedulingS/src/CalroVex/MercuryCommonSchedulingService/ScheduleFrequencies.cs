namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// How often a scheduled item repeats.
    /// </summary>
    public enum ScheduleFrequencies
    {
        Once,
        Daily,
        Weekly,
        Monthly
    }
}
