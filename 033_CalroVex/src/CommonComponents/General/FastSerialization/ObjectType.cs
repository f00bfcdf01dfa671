namespace CalroVex.CommonComponents.General.FastSerialization;

/// <summary>
/// Object type ids of the application's view settings, as each settings class writes them to
/// streams. UniversalMethodViewSettings has no settings class in the tree: its value is of our own
/// choosing.
/// </summary>
public enum ObjectType : short
{
    GraphViewSettings = 8744,
    SpreadsheetViewSettings = 0x2303,
    ExperimentViewSettings = 0x2400,
    ScalarViewSettings = 0x2401,
    ResultsLogViewSettings = 9221,
    DynamicSpirometryViewSettings = 0x2406,
    LegacyExperimentDetailsViewSettings = 9223,
    ReportViewSettings = 9224,
    UniversalMethodViewSettings = 9239,
}
