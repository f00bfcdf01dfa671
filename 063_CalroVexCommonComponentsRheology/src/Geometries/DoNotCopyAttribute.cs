using System;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Marks a geometry property whose value is not carried over when a geometry is copied; the
    /// copy keeps its own default for it instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DoNotCopyAttribute : Attribute
    {
    }
}
