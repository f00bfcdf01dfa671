/*
 * Shared string constants used as metadata keys. Being const, each value is copied into any
 * assembly that uses it at compile time. A changed value therefore takes effect there only after
 * that assembly is rebuilt.
 */
namespace CalroVex.CommonComponents.General;

public static class MetadataEntries
{
    public const string RunDate = "rundate";
    public const string Sample = "samplename";
    public const string Project = "project";
    public const string Operator = "operator";
    public const string Comments = "comments";
    public const string InstrumentType = "instrumenttype";
    public const string InstrumentSerialNumber = "instrumentserialnumber";
    public const string InstrumentName = "instrumentname";
    public const string ProcedureName = "procedurename";
    public const string Company = "companyname";
    /// <summary>
    /// The value does not follow the field name here: RheologyGeometry's key is holder. Likewise,
    /// Sample is samplename and Company is companyname.
    /// </summary>
    public const string RheologyGeometry = "holder";
    public const string ThermalInstrumentMode = "instrumentmode";
    public const string ThermalTestType = "testtype";
    public const string ThermalPanType = "pantype";
    public const string ThermalSamplePanNumber = "samplepannumber";
    public const string ThermalSampleSize = "samplesize";
    public const string ThermalSamplePanMass = "samplepanmass";
    public const string ThermalReferencePanNumber = "referencepannumber";
    public const string ThermalReferenceSize = "referencesize";
    public const string ThermalReferencePanMass = "referencepanmass";
    /// <summary>
    /// This is the only value with capital letters, so a case-sensitive lookup of procedureguid
    /// would not find it.
    /// </summary>
    public const string ThermalProcedureGUID = "procedureGUID";
    public const string ThermalProcedureSignals = "proceduresignals";
    public const string ThermalProcedureSegments = "proceduresegments";
    public const string Culture = "culture";
    public const string Ticks = "ticks";
    public const string Probe = "probe";
    public const string ThermalSamplePanNumberB = "samplepannumberb";
    public const string ThermalSamplePanNumberC = "samplepannumberc";
    public const string AnalysisPassFail = "analysispassfail";
    public const string RheoGuideMethodName = "methodname";
}
