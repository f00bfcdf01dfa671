using System;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// The position of a property within its property-grid category, lowest first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }
}
