/*
 * Defines the seven specification-type keywords that Validation.ValidateObject branches on, each
 * interned under the shared Namespace string. SpecificationReference is resolved through the
 * registrations before dispatch, and a specification whose type is none of these makes validation
 * throw ArgumentException.
 */
using System;

namespace Immutable2.Specification
{
	public static class SpecificationTypes
	{
		public const string Namespace = "Immutable.Specification.SpecificationTypes";
		public static readonly Keyword Structure = Keyword.Intern(Namespace, "Structure");
		public static readonly Keyword Schema = Keyword.Intern(Namespace, "Schema");
		public static readonly Keyword SchemaSelection = Keyword.Intern(Namespace, "SchemaSelection");
		public static readonly Keyword SpecificationReference = Keyword.Intern(Namespace, "SpecificationReference");
		public static readonly Keyword Predicate = Keyword.Intern(Namespace, "Predicate");
		public static readonly Keyword And = Keyword.Intern(Namespace, "And");
		public static readonly Keyword Or = Keyword.Intern(Namespace, "Or");
	}
}
