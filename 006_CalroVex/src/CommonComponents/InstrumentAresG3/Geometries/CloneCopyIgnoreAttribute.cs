using System;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Marks a property that a member-by-member copy of a geometry leaves out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class CloneCopyIgnoreAttribute : Attribute
    {
    }
}
