namespace CalroVex.Instruments.AR
{
    /// <summary>
    /// Object type ids of the result files this family's ResultsFileFactory creates. They follow
    /// the AR object type ids (CalroVex.CommonComponents.InstrumentAR.ObjectTypeIds), taking the
    /// next unused values after 0x2A3E.
    /// </summary>
    public enum ResultsFileObjectIds : short
    {
        CreepFile = 0x2A3F,
        RheologyRawDataImportFile = 0x2A40
    }
}
