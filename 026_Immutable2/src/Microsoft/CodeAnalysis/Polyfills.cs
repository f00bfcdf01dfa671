/*
 * Declares two empty internal marker attributes under the namespaces and names the C# compiler
 * looks up, so the compiler can find them in this assembly.
 */
namespace Microsoft.CodeAnalysis
{

    using System;

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }

}

namespace System.Runtime.CompilerServices
{

    using System;

    /// <summary>
    /// The compiler applies IsUnmanagedAttribute to mark unmanaged generic constraints.
    /// ExcludeFromCodeCoverage keeps both memberless types out of coverage figures.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class IsUnmanagedAttribute : Attribute {}

}
