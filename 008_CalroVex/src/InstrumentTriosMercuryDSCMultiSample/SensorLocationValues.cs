namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    /// <summary>
    /// Values of a multi-sample file's sensor location scalar: a split-out file holds its sample
    /// location (SampleLocationEnum A=0, B=1, C=2); a combined file holds 4.
    /// </summary>
    public enum DscSensorLocation
    {
        LocationA = 0,
        LocationB = 1,
        LocationC = 2,
    }

    /// <summary>
    /// The sensor location value a new, combined multi-sample file starts with (4, as
    /// MultiSampleZoneSplitterTransformation reads it).
    /// </summary>
    public enum MultiSampleFileSensorLocationValue
    {
        CalorimeterFront = 4,
    }

    /// <summary>
    /// Sensor location of a thermal test. The value is of our own choosing (no file gives it):
    /// that of the reference (SampleLocationEnum.R).
    /// </summary>
    public enum ThermalTestSensorLocation
    {
        RC = 3,
    }
}
