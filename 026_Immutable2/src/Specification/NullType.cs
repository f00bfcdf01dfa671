namespace Immutable2.Specification
{
	/// <summary>
	/// Stands for the type of the null value, which has no .NET type of its own: the null predicate
	/// names it as its DotNet type. Never instantiated.
	/// </summary>
	public sealed class NullType
	{
		private NullType()
		{
		}
	}
}
