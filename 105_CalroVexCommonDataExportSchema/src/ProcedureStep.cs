/*
 * Keys for a procedure step under the "ProcedureStep" namespace: Name as a string and Id as a
 * Guid.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class ProcedureStep
{
    public const string Namespace = "ProcedureStep";

    public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));


    public static readonly IField<Guid> Id = new Field<Guid>(Keyword.Intern(Namespace, "Id"));
}
}
