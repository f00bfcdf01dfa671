using Immutable2;
namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>ColumnReference</code>
/// <br/>Description: A reference to a data column.
/// </summary>
    public static class ColumnReference
    {
        /// <summary>
        /// Namespace name: <code>ColumnReference</code>
        /// </summary>
        public const string Namespace = "ColumnReference";

        /// <summary>
        /// Field name: <code>Name</code>
        /// </summary>
        /// <remarks>The column name</remarks>
        public static readonly IField<string> Name = new Field<string>(Keyword.Intern("ColumnReference", "Name"));

        /// <summary>
        /// Field name: <code>Unit</code>
        /// </summary>
        /// <remarks>The column unit</remarks>
        public static readonly IField<string> Unit = new Field<string>(Keyword.Intern("ColumnReference", "Unit"));

        /// <summary>
        /// Field name: <code>ScaleType</code>
        /// </summary>
        /// <remarks>Whether the column uses a linear or logarithmic axis</remarks>
        public static readonly IField<string> ScaleType = new Field<string>(Keyword.Intern("ColumnReference", "ScaleType"));
        }}
