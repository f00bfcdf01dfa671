/*
 * Seven bare Keyword values under the "ValueType" namespace, naming value kinds from Number to
 * Base64EncodedBytes.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class ValueType
{
    public const string Namespace = "ValueType";

    public static readonly Keyword Number = Keyword.Intern(Namespace, "Number");


    public static readonly Keyword Integer = Keyword.Intern(Namespace, "Integer");


    public static readonly Keyword Boolean = Keyword.Intern(Namespace, "Boolean");


    /// <summary>
    /// Inside this class, the simple name DateTime resolves to this field and not to
    /// System.DateTime; this file does not import System.
    /// </summary>
    public static readonly Keyword DateTime = Keyword.Intern(Namespace, "DateTime");


    public static readonly Keyword Uuid = Keyword.Intern(Namespace, "Uuid");


    public static readonly Keyword Text = Keyword.Intern(Namespace, "Text");


    public static readonly Keyword Base64EncodedBytes = Keyword.Intern(Namespace, "Base64EncodedBytes");


}
}
