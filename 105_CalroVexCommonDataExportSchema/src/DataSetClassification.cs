/*
 * Declares the two string fields that describe a data set, each keyed by the shared DataSet
 * namespace plus its own name.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class DataSetClassification
    {
        public const string Namespace = "DataSet";
        public static readonly Field<string> Id = new Field<string>(Keyword.Intern(Namespace, "Id"));
        public static readonly Field<string> Description = new Field<string>(Keyword.Intern(Namespace, "Description"));
    }
}
