#pragma warning disable IDE0130
namespace Microsoft.CodeAnalysis
#pragma warning restore IDE0130
{
	/// <summary>
	/// Indicates that the specified symbol was brought into the compilation from an embedded reference (such as /link:).
	///
	/// This is used to differentiate between
	/// facade references (used for compilation alone, effectively ref-only) vs.
	/// embedded references (compilation + embed semantics, e.g. /link: reference) vs.
	/// runtime assembly references (regular reference, but not embedded).
	/// </summary>
	internal sealed class EmbeddedAttribute : System.Attribute
	{
	}
}
