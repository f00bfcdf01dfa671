/*
 * Tick-count holders: one with ticks alone, one with ticks paired with an array of cycle counts.
 */
namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class TimeStampCycleCounts
{
    public long Ticks { get; set; }

    public uint[] Cycles { get; set; }
}

public class TimeStamp
{
    public long Ticks { get; set; }
}
