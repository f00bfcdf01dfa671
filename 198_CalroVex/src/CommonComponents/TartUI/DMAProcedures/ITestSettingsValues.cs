/*
 * Exposes read-only settings: three modes held as ints, and whether amplitude is being controlled.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    internal interface ITestSettingsValues
    {
        int AutoRangeMode { get; }
        int OscillationCorrelationMode { get; }
        int SamplingRateType { get; }
        bool ControllingAmplitude { get; }
    }
}
