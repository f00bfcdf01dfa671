/*
 * Two negative codes for special date and time fields.
 */
namespace CalroVex.Common.ReportViews.Enums
{
    enum SpecialReportTypes
    {
        SpecialDateField = -1,
        SpecialTimeField = -2,
    }
}
