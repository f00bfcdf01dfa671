namespace CalroVex.Instruments.AR
{
    /// <summary>
    /// Object type ids of the result files this family's ResultsFileFactory creates: CreepFile is
    /// the id ResultsFileAr is written under (CalroVex.CommonComponents.InstrumentAR.ObjectTypeIds),
    /// the import file takes an unused value after 0x2A3E.
    /// </summary>
    public enum ResultsFileObjectIds : short
    {
        CreepFile = 0x2A00,
        RheologyRawDataImportFile = 0x2A40
    }
}
