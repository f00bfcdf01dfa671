/*
 * Kinds of report template source, with None meaning no template.
 */
namespace Trios.Reports.Classes.Helpers
{
    public enum ReportTemplateType
    {
        None,
        ReportTemplate,
        ReportDocument,
        WordOrPdf
    }
}
