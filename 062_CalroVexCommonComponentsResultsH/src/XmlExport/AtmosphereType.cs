namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The purge gas of a thermal experiment in the XML data export.
    /// </summary>
    [System.SerializableAttribute()]
    public enum AtmosphereType
    {
        Air,
        Ar,
        He,
        N2,
        O2,
    }
}
