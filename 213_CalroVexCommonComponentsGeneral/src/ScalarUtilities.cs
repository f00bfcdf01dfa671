/*
 * Declares plain option enums and a set of constant metadata key strings; none of these types
 * holds state or runs code, so they only supply shared names and values that other code passes
 * around and compares.
 */
namespace CalroVex.CommonComponents.General;

// --------------------------------------------------------------------------
public enum LogBase
{
    Base10,
    Natural
}

// --------------------------------------------------------------------------
public enum LogModifier
{
    /// <summary>
    /// None is the first member and so has value 0, which is what a default-initialized LogModifier
    /// field or array element holds; LogBase has no neutral member, so its default is Base10.
    /// </summary>
    None,
    Log10,
    Log
}

// --------------------------------------------------------------------------
public static class MetadataEntries
{
    /// <summary>
    /// The key text does not always match the constant name, for example Company is "companyname"
    /// and RheologyGeometry is "holder", so match stored keys by value, not by name.
    /// </summary>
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
    /// Unlike the other keys this value mixes case, so any case-sensitive comparison must use it
    /// exactly as written.
    /// </summary>
    public const string ThermalProcedureGUID = "procedureGUID";
    public const string ThermalProcedureSignals = "proceduresignals";
    public const string ThermalProcedureSegments = "proceduresegments";
    public const string Culture = "culture";
    public const string Ticks = "ticks";
    public const string Probe = "probe";
    public const string ThermalSamplePanNumberB = "samplepannumberb";
    public const string ThermalSamplePanNumberC = "samplepannumberc";
}
// --------------------------------------------------------------------------
public enum NormalizedModifier
{
    None,
    Normalized
}
// --------------------------------------------------------------------------
public enum RectangleUnits
{
    Pixels,
    HundredthOfAnInch
}
// --------------------------------------------------------------------------
public enum ScalarEventType
{
    /// <summary>
    /// Members carry implicit values from 0 in declaration order, so inserting one shifts the
    /// numbers of all that follow.
    /// </summary>
    ScalarChangedInBucket,
    ScalarChangedInPool,
    ScalarArrayAugmentedInBucket,
    ScalarArrayDiminishedInBucket,
    ScalarArrayAugmentedInPool,
    ScalarArrayDiminishedInPool,
    ScalarVisibilityChangedInBucket,
    ScalarVisibilityChangedInPool,
    ScalarVisibilityChanged,
    ScalarBucketAdded,
    ScalarBucketRemoved,
    ScalarBucketsSwapped,
}
// --------------------------------------------------------------------------
public enum SummaryScalarsContext
{
    /// <summary>
    /// Analysis is the only member and has value 0, so it is also the default value of this type.
    /// </summary>
    Analysis
}
// --------------------------------------------------------------------------
public enum SuperValueType
{
    Value,
    List
}
// --------------------------------------------------------------------------
public enum TextColumnSeparator
{
    Tab,
    Comma
}
// --------------------------------------------------------------------------
public enum ValueStorageType
{
    /// <summary>
    /// Implicit numbering gives Long 0, String 4, Int 7 and ULong 12; the order does not follow
    /// size, so reordering members changes any value already stored as a number.
    /// </summary>
    Long,
    Float,
    Double,
    DateTime,
    String,
    Bool,
    Guid,
    Int,
    Short,
    Byte,
    UShort,
    UInt,
    ULong
}
