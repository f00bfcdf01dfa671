namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The deformation a DMA or rotational rheometer geometry applies, in the XML data export.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum RheoML_DatasetEquipmentDMA_RVMDeformationType
    {
        shear,
        torsion,
        tensionUniaxial,
        compressionUniaxial,
        bendingSingle,
        bendingDual,
        bendingSwitchable,
        Shear,
        Tension,
        Compression,
        ThreePointBend,
        SingleCantilever,
        DualCantilever,
    }
}
