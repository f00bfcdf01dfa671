namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SampleModeEnum
    {
        /// <summary>
        /// SingleSample is 0 and is the default value.
        /// </summary>
        SingleSample,
        DualSample
    }

}
