namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The unit of an angle in the XML data export; degrees is the zero value.
    /// </summary>
    [System.SerializableAttribute()]
    public enum unitAngle
    {
        deg,
        rad,
    }
}
