/*
 * Holds the date and time special report keywords; because the class is sealed and its constructor
 * is private, it cannot be instantiated, so only its static fields are used.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Special report type.
    /// </summary>
    public sealed class SpecialReportType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.SpecialReportType";

        private SpecialReportType()
        {
        }

        public static readonly Keyword SpecialDateField = Keyword.Intern(Namespace, "SpecialDateField");
        public static readonly Keyword SpecialTimeField = Keyword.Intern(Namespace, "SpecialTimeField");
    }
}
