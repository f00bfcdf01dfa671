/*
 * Holds a single string key, Name, under the "Operator" namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class Operator
{
    public const string Namespace = "Operator";

    public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));
}
}
