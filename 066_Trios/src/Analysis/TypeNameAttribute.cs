using System;

namespace Trios.Analysis
{
    /// <summary>
    /// Gives a class the fixed name it is known by in saved data, independent of its .NET name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TypeNameAttribute : Attribute
    {
        public TypeNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
