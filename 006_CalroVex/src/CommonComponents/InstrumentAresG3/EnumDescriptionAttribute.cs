using System;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Names the resource string that describes an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }

    /// <summary>
    /// Which forms of an enum's names the UI shows.
    /// </summary>
    public enum UINamingConvention
    {
        LongFormOnly
    }

    /// <summary>
    /// Marks an enum with the naming convention its UI names follow.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class UINamingConventionAttribute : Attribute
    {
        public UINamingConventionAttribute(UINamingConvention convention)
        {
            Convention = convention;
        }

        public UINamingConvention Convention { get; }
    }
}
