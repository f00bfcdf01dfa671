using System;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Marks the list property that collects the arguments not bound to a named option;
  /// <see cref="ConcreteType"/> is the list type created to hold them.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class ValueListAttribute : Attribute
  {
    public ValueListAttribute(Type concreteType)
    {
      ConcreteType = concreteType;
    }

    public Type ConcreteType { get; private set; }
  }
}
