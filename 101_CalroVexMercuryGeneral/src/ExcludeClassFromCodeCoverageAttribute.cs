using System;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Marks a class that code coverage leaves out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExcludeClassFromCodeCoverageAttribute : Attribute
    {
    }
}
