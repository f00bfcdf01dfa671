using Immutable2;
using System;

namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>ResultsStepReference</code>
/// <br/>Description: A reference to a results step.
/// </summary>
    public static class ResultsStepReference
    {
        /// <summary>
        /// Namespace name: <code>ResultsStepReference</code>
        /// </summary>
        public const string Namespace = "ResultsStepReference";

        /// <summary>
        /// Field name: <code>Id</code>
        /// </summary>
        public static readonly IField<Guid> Id = new Field<Guid>(Keyword.Intern("ResultsStepReference", "Id"));

        /// <summary>
        /// Field name: <code>Name</code>
        /// </summary>
        public static readonly IField<string> Name = new Field<string>(Keyword.Intern("ResultsStepReference", "Name"));
        }}
