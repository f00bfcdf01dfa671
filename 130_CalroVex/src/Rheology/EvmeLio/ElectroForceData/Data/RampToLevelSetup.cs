/*
 * Holds a ramp-to-level block's target level, rate and channel number; its constructor takes level
 * before rate, the reverse of RampSetup.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class RampToLevelSetup
{
    public RampToLevelSetup(double level, double rate, int blockChannel)
    {
        Level = level;
        Rate = rate;
        BlockChannel = blockChannel;
    }

    public double Level { get; }
    public double Rate { get; }
    public int BlockChannel { get; }
}
