/*
 * Enum member names parsed into element types by field adapters.
 */
namespace CalroVex.Common.ReportViews.Classes.Adapters
{
    static class Constants
    {
        public const string SpecialTimeField = "SpecialTimeField";
        public const string SpecialDateField = "SpecialDateField";
    }
}
