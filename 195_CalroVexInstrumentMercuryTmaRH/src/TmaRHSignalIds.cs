namespace CalroVex.InstrumentMercuryTmaRH
{
    /// <summary>
    /// TMA RH real-time signal ids, by name. Values are of our own choosing (numbered in order);
    /// IdLastTMARHSignal marks the end of the list.
    /// </summary>
    public enum TmaRHSignalIds
    {
        IdTimingTimePointDataTime = 1,
        IdSampleTemp,
        IdSampleTempUnfiltered,
        IdForceUnfiltered,
        IdTMADimension,
        IdSampleMass,
        IdControlstress,
        IdControlStrain,
        IdTMARHControlHumidity,
        MERCURY_GENERAL_RHHUMIDITY,
        STATUS,
        IdLastTMARHSignal,
    }
}
