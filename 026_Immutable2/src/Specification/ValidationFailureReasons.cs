/*
 * Defines seven keywords naming kinds of validation failure, each obtained from Keyword.Intern
 * with the shared Namespace string and its own name. The Boolean validation in Validation returns
 * no reason, so none of these values is produced by that code.
 */
namespace Immutable2.Specification
{
	public static class ValidationFailureReasons
	{
		/// <summary>
		/// This string is passed as the first argument to every Keyword.Intern call in this class.
		/// </summary>
		public const string Namespace = "Immutable.Specification.ValidationFailureReasons";
		public static readonly Keyword FailedPredicateTest = Keyword.Intern(Namespace, "FailedPredicateTest");
		public static readonly Keyword MissingRequiredField = Keyword.Intern(Namespace, "MissingRequiredField");
		public static readonly Keyword HasIncorrectType = Keyword.Intern(Namespace, "HasIncorrectType");
		public static readonly Keyword HasInvalidElementCount = Keyword.Intern(Namespace, "HasInvalidElementCount");
		public static readonly Keyword ChildSpecificationValidationFailed = Keyword.Intern(Namespace, "ChildSpecificationValidationFailed");
		public static readonly Keyword AllChildSpecificationValidationsFailed = Keyword.Intern(Namespace, "AllChildSpecificationValidationsFailed");
		public static readonly Keyword ExceededMaximumRecursionDepth = Keyword.Intern(Namespace, "ExceededMaximumRecursionDepth");
	}
}
