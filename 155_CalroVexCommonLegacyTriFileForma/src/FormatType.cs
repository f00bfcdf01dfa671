/*
 * Defines three format kind keywords, each built by Keyword.Intern from the shared Namespace
 * string and a name equal to its field name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class FormatType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.FormatType";
        public static readonly Keyword Number = Keyword.Intern(Namespace, "Number");
        public static readonly Keyword SwitchText = Keyword.Intern(Namespace, "SwitchText");
        public static readonly Keyword VariableList = Keyword.Intern(Namespace, "VariableList");
    }
}
