/*
 * Holds the main monotonic test step: a control channel and rate, plus optional end conditions on
 * displacement and load, each a monitor flag paired with its end value.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MonotonicTestStep
{
    /// <summary>
    /// Shorthand for a step with both monitors off and both end values set to 0.
    /// </summary>
    public MonotonicTestStep(int controlChannel, double rate) : this(controlChannel, rate, false, false, 0, 0)
    {
    }

    public MonotonicTestStep(int controlChannel, double rate, bool dispConditionMonitor, bool loadConditionMonitor,
        double dispEndValue, double loadEndValue)
    {
        ControlChannel = controlChannel;
        Rate = rate;
        DispConditionMonitor = dispConditionMonitor;
        LoadConditionMonitor = loadConditionMonitor;
        DispEndValue = dispEndValue;
        LoadEndValue = loadEndValue;
    }

    public int ControlChannel { get; }
    public double Rate { get; }
    public bool DispConditionMonitor { get; }
    public bool LoadConditionMonitor { get; }
    public double DispEndValue { get; }
    public double LoadEndValue { get; }

    /// <summary>
    /// 1 maps to Disp, 2 to Load, and any other channel code to Undefined.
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
