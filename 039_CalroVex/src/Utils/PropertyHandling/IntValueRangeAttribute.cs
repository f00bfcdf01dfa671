using System;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// The smallest and largest value an int property accepts in the property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class IntValueRangeAttribute : Attribute
    {
        public IntValueRangeAttribute(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; private set; }

        public int Max { get; private set; }
    }
}
