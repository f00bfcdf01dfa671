namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// The kind of experiment an exported data set holds.
    /// </summary>
    [System.SerializableAttribute()]
    public enum TA_DatasetExperimentalDataDataType
    {
        DifferentialScanningCalorimetry,
        DynamicMechanicalAnalysis,
        RotationalViscosimetry,
        ThermalGravimetricAnalysis,
        tAdynamicAnalysis,
        tAviscosity,
    }
}
