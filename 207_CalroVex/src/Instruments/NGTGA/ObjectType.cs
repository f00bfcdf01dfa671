using CalroVex.ThermalCommon;

namespace CalroVex.Instruments.NGTGA
{
    /// <summary>
    /// Object type ids of the NG TGA results files, so the factory maps a saved id back to its
    /// class. The ids are those of ThermalCommon.ObjectTypeIds; ResultsFileThermalQS (legacy)
    /// has no id of its own and keeps the id of its base ResultsFile.
    /// </summary>
    public enum ObjectType : short
    {
        ResultsFileThermalQSLegacy = 8450,
        ResultsFileThermalQS = (short)ObjectTypeIds.ResultsFileThermalQS,
        ResultsFileTGAPunchForce = (short)ObjectTypeIds.TGAPunchForceResults,
        ResultsFileTGAMassSpec = (short)ObjectTypeIds.TGAMassSpecResults,
        ResultsFileTGAFTIR = (short)ObjectTypeIds.TGAFTIRResults,
        ResultsFileDataImport = (short)ObjectTypeIds.ResultsFileNGTGADataImport,
    }
}
