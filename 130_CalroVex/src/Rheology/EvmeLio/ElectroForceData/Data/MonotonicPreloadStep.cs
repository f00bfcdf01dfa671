/*
 * Holds an optional preload step: a target value and a rate on a control channel, with the
 * inherited integer enable flag.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MonotonicPreloadStep : ToggleableMonotonicStep
{
    public MonotonicPreloadStep(int enabled, int controlChannel, double value, double rate) : base(enabled)
    {
        ControlChannel = controlChannel;
        Value = value;
        Rate = rate;
    }

    public int ControlChannel { get; }
    public double Value { get; }
    public double Rate { get; }

    /// <summary>
    /// Same mapping as the other steps: 1 gives Disp, 2 gives Load, anything else Undefined.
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
