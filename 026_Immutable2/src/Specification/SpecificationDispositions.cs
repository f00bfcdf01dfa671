/*
 * Defines three keywords, Referential, Structural and Predicative, each obtained from
 * Keyword.Intern under the shared Namespace string.
 */
namespace Immutable2.Specification
{
	public static class SpecificationDispositions
	{
		public const string Namespace = "Immutable.Specification.SpecificationDispositions";
		public static readonly Keyword Referential = Keyword.Intern(Namespace, "Referential");
		public static readonly Keyword Structural = Keyword.Intern(Namespace, "Structural");
		public static readonly Keyword Predicative = Keyword.Intern(Namespace, "Predicative");
	}
}
