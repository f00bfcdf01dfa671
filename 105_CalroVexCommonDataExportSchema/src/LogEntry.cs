/*
 * Keys for a log entry under the "LogEntry" namespace: Type and Description are strings and
 * CreatedOn is a DateTime.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class LogEntry
{
    public const string Namespace = "LogEntry";

    public static readonly IField<string> Type = new Field<string>(Keyword.Intern(Namespace, "Type"));


    /// <summary>
    /// A bare Keyword, unlike the other three members, so it declares no value type.
    /// </summary>
    public static readonly Keyword CreatedBy = Keyword.Intern(Namespace, "CreatedBy");


    public static readonly IField<DateTime> CreatedOn = new Field<DateTime>(Keyword.Intern(Namespace, "CreatedOn"));


    public static readonly IField<string> Description = new Field<string>(Keyword.Intern(Namespace, "Description"));
}
}
