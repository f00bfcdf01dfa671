/*
 * Declares the fields that identify one results step: a string name and two Guid identifiers. The
 * second identifier refers to a source procedure step, and all keys are built under this class's
 * Namespace.
 */
using System;

using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class ResultsStep
  {
    public const string Namespace = "ResultsStep";

    public static readonly IField<string> Name =
      new Field<string>(Keyword.Intern(Namespace, "Name"));

    public static readonly IField<Guid> Id =
      new Field<Guid>(Keyword.Intern(Namespace, "Id"));

    public static readonly IField<Guid> SourceProcedureStepId =
      new Field<Guid>(Keyword.Intern(Namespace, "SourceProcedureStepId"));
  }
}
