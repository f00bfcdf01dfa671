/*
 * Keys for a column header: DisplayName and ValueType are string fields, while Unit is a bare
 * Keyword with no value type.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class DataSetColumnHeader
{
    public const string Namespace = "DataSetColumnHeader";

    public static readonly IField<string> DisplayName = new Field<string>(Keyword.Intern(Namespace, "DisplayName"));


    public static readonly Keyword Unit = Keyword.Intern(Namespace, "Unit");


    /// <summary>
    /// Typed string, not Keyword, even though the ValueType class declares its entries as Keywords.
    /// </summary>
    public static readonly IField<string> ValueType = new Field<string>(Keyword.Intern(Namespace, "ValueType"));
}
}
