/*
 * Export detail levels. The later aliases share values: expTypeAllInfo is 5, SelectedSettings 2,
 * IndividualFileText 6 and ViewOnly 0.
 */
namespace CalroVex.CommonComponents.General
{
    public enum FileExportDetails
    {
        None,
        Headings,
        HeadingsAndNotes,
        SampleGeometrySpec,
        Minimum,
        FormatActiveUserScalars,
        Default,
        Basic,
        Low,
        Off,
        expTypeAllInfo = FormatActiveUserScalars,
        SelectedSettings = HeadingsAndNotes,
        IndividualFileText = Default,
        ViewOnly = None
    }
}
