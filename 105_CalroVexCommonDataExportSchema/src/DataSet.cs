/*
 * Keys for a data set's parts, each a bare Keyword from Keyword.Intern under the "DataSet"
 * namespace; none declares a value type, unlike the IField members elsewhere.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class DataSet
{
    public const string Namespace = "DataSet";

    public static readonly Keyword Classification = Keyword.Intern(Namespace, "Classification");


    public static readonly Keyword ResultsSteps = Keyword.Intern(Namespace, "ResultsSteps");


    public static readonly Keyword ColumnHeaders = Keyword.Intern(Namespace, "ColumnHeaders");


    public static readonly Keyword Rows = Keyword.Intern(Namespace, "Rows");
}
}
