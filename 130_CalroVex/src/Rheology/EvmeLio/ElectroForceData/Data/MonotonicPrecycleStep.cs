/*
 * Holds an optional precycle step: the control channel, two levels, a frequency and a cycle count,
 * with the integer enable flag inherited from ToggleableMonotonicStep.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MonotonicPrecycleStep : ToggleableMonotonicStep
{
    public MonotonicPrecycleStep(int enabled, int controlChannel, double level1, double level2, double frequency,
        int cycles) : base(enabled)
    {
        ControlChannel = controlChannel;
        Level1 = level1;
        Level2 = level2;
        Frequency = frequency;
        Cycles = cycles;
    }

    public int ControlChannel { get; }
    public double Level1 { get; }
    public double Level2 { get; }
    public double Frequency { get; }
    public int Cycles { get; }

    /// <summary>
    /// Maps the stored channel code: 1 gives Disp, 2 gives Load, and any other value, 0 included,
    /// gives Undefined rather than throwing.
    /// </summary>
    public ControlChannelType ControlChannelType
    {
        get
        {
            return ControlChannel switch
            {
                1 => ControlChannelType.Disp,
                2 => ControlChannelType.Load,
                _ => ControlChannelType.Undefined
            };
        }
    }
}
