namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The moduli a DMA or rotational rheometer geometry reports, in the XML data export.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum RheoML_DatasetEquipmentDMA_RVMDMAModulusType
    {
        storage,
        storageAndLoss,
    }
}
