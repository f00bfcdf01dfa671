namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The unit of a length in the XML data export.
    /// </summary>
    [System.SerializableAttribute()]
    public enum unitLength
    {
        nm,
        um,
        mm,
        cm,
    }
}
