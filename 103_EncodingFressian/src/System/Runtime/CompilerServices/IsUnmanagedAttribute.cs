#pragma warning disable IDE0130
namespace System.Runtime.CompilerServices
#pragma warning restore IDE0130
{
	/// <summary>Indicates that a type is unmanaged.</summary>
	internal sealed class IsUnmanagedAttribute : Attribute
	{
	}
}
