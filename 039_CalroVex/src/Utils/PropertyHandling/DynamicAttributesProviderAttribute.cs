using System;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Names the method of the property's object, of the DynamicAttributesProvider signature,
    /// that sets the property's dynamic attributes (browsable, read-only) from the object's state.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class DynamicAttributesProviderAttribute : Attribute
    {
        public DynamicAttributesProviderAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }
}
