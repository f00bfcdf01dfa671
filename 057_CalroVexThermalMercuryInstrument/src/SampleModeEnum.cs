/*
 * Sampling modes. SingleSample is 0 and DualSample is 1 by order, each with several aliases, and
 * the other modes are numbered 2 to 12.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SampleModeEnum
    {
        SingleSample,
        DualSample,
        Normal = 2,
        Dual = DualSample,
        SINGLE = SingleSample,
        SampleASampleBSampling = 3,
        dualSample = DualSample,
        Multi = 4,
        Single = SingleSample,
        SampleA = 5,
        SampleB = 6,
        TGA = 7,
        Auto = 8,
        Reference = 9,
        SAMPLE_MODE_B = 10,
        SingleComponent = 11,
        singleSample = SingleSample,
        SampleModeDSC = 12,
    }

}
