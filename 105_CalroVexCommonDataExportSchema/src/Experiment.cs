/*
 * Keys for an experiment's parts under the "Experiment" namespace. All of them except StartTime
 * are bare Keywords, which declare no value type.
 */
using System;
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
public static class Experiment
{
    public const string Namespace = "Experiment";

    public static readonly Keyword Schema = Keyword.Intern(Namespace, "Schema");


    public static readonly Keyword Operators = Keyword.Intern(Namespace, "Operators");


    public static readonly Keyword Sample = Keyword.Intern(Namespace, "Sample");


    public static readonly Keyword Procedure = Keyword.Intern(Namespace, "Procedure");


    public static readonly Keyword Results = Keyword.Intern(Namespace, "Results");


    /// <summary>
    /// The only typed field in this class; its DateTime type is why this file imports System.
    /// </summary>
    public static readonly IField<DateTime> StartTime = new Field<DateTime>(Keyword.Intern(Namespace, "StartTime"));


    public static readonly Keyword Analyses = Keyword.Intern(Namespace, "Analyses");


    public static readonly Keyword Log = Keyword.Intern(Namespace, "Log");
}
}
