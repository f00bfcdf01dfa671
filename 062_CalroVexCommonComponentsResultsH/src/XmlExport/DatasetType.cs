namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The kind of an exported data set (IUPAC_Dataset.Type).
    /// </summary>
    [System.SerializableAttribute()]
    public enum DatasetType
    {
    }
}
