/*
 * Internal parameter attribute holding a boolean: nullable analysis treats the marked out argument
 * as possibly null when the method returns that value.
 */
#pragma warning disable IDE0130 // Namespace does not match folder structure; required for Nullable backports

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class MaybeNullWhenAttribute : Attribute
    {
        public MaybeNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;
        public bool ReturnValue { get; }
    }
}
