/*
 * Assigns fixed short identifiers to results, geometry, scalars and report document and settings
 * types, in two numeric blocks.
 */
namespace Trios
{
    /// <summary>
    /// The underlying type is short, so any new value must lie between -32768 and 32767; C# accepts
    /// two members with the same value, so keeping values distinct is up to whoever edits this
    /// list.
    /// </summary>
    public enum AppObjectIds : short
    {
        ResultsDoc = 9472,
        DocViewList = 9473,
        ResultsDocList = 9474,
        ResultsGroup = 9475,
        GeometryDoc = 9477,
        AppDocBase = 9478,
        GeometryViewSettings = 9479,
        ResultsDocHeader = 9480,

        ScalarsViewSettings = 9217,
        ScalarsDataSettings = 9218,
        ScalarsPresentationSettings = 9219,
        ResultsDocViewsWrapper = 9220,
        ResultsLogViewSettings = 9221,

        ReportViewSettings = 9224,
        ReportViewPresentationSettings = 9225,
        ReportViewDataSettings = 9226,
        ReportViewDataProcedureSettings = 9227,
        ReportViewsAndTypes = 9228,
        ReportBlockDefinition = 9229,
        ReportBlockGraphDefinition = 9230,
        ReportBlockTableDefinition = 9231,
        ReportBlockFieldDefinition = 9232,
        ReportBlockDefinitions = 9233,
        ReportBlockTableListDefinition = 9234,
        ReportBlockImageDefinition = 9235,
        ReportNamedBlockDefinition = 9236,
        ReportIdentifiedBlockDefinition = 9237,
        ResultsManagerGlobalSettings = 9238,
    }
}
