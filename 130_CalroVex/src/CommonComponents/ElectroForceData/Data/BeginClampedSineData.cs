/*
 * Immutable pair of a clamp-begin elapse count and a frequency, both set once by the constructor.
 */
namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class BeginClampedSineData
{
    public BeginClampedSineData(long clampBeginElapseCount, float freq)
    {
        ClampBeginElapseCount = clampBeginElapseCount;
        Freq = freq;
    }

    public long ClampBeginElapseCount { get; }

    public float Freq { get; }
}
