/*
 * Checks whether a value satisfies a specification dictionary by recursive descent, returning only
 * true or false with no failure reason. Validate starts at depth 0. ValidateObject first follows
 * SpecificationReference chains through the registrations and then dispatches on the specification
 * type to the And/Or combinators, the leaf predicates, or the dictionary-shaped Schema,
 * SchemaSelection and Structure checks. Every branch that looks inside a child increments depth
 * and calls back into ValidateObject, so nesting deeper than maxRecursionDepth yields false rather
 * than an exception. Registrations map keywords to entries whose specifications are looked up for
 * referenced or per-key checks, and ValidationShared supplies the type and range tests.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Immutable2.Specification
{
	public static class Validation
	{
		#region Static Methods
		/// <summary>
		/// Uses the registration table from Spec.Registrations.Get() at call time; the
		/// four-argument overload lets a caller pass an explicit table instead.
		/// </summary>
		[ExcludeFromCodeCoverage]
		public static Boolean Validate(IImmutableDictionary specification, Object? value, Int32 maxRecursionDepth)
		{
			return Validate(specification, value, maxRecursionDepth, Spec.Registrations.Get());
		}

		/// <summary>
		/// Depth starts at 0 and the limit is inclusive. With maxRecursionDepth 0, a bare predicate
		/// is still evaluated, but an And with any child increments depth to 1 and that child
		/// fails. A negative limit makes every call return false.
		/// </summary>
		public static Boolean Validate(IImmutableDictionary specification, Object? value, Int32 maxRecursionDepth, IImmutableDictionary registrations)
		{
			return ValidateObject(specification, value, registrations, 0, maxRecursionDepth);
		}

		/// <summary>
		/// Shared entry point for every level of the recursion, so each nested check re-tests the
		/// depth limit before doing any work.
		/// </summary>
		private static Boolean ValidateObject(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			// Look for exceeding our maximum recursion depth.
			if (depth > maxRecursionDepth)
			{
				return false;
			}

			// The type is read once here and re-read after each reference hop, so dispatch always
			// sees the type of the resolved specification.
			Keyword specificationType = Spec.SpecificationType.Get(specification);

			// Reference hops do not consume depth, so a chain of any length is followed until it
			// reaches a specification whose type is not SpecificationReference.
			while (specificationType == SpecificationTypes.SpecificationReference)
			{
				specification = GetRegisteredSpecificationByKeyword(registrations, Spec.ReferencedSpecification.Get(specification));
				specificationType = Spec.SpecificationType.Get(specification);
			}

			if (specificationType == SpecificationTypes.And)
			{
				// This is treated as if it were a sequence of conditional specifications.
				return ValidateAnd(specification, value, registrations, depth, maxRecursionDepth);
			}
			else if (specificationType == SpecificationTypes.Or)
			{
				return ValidateOr(specification, value, registrations, depth, maxRecursionDepth);
			}
			else if (specificationType == SpecificationTypes.Predicate)
			{
				return ValidatePredicate(specification, value, registrations, depth, maxRecursionDepth);
			}
			else if (specificationType == SpecificationTypes.Schema)
			{
				// The schema check takes no specification: which checks apply is decided entirely
				// by the value's own keys and their registrations.
				return ValidateSchema(value, registrations, depth, maxRecursionDepth);
			}
			else if (specificationType == SpecificationTypes.SchemaSelection)
			{
				return ValidateSchemaSelection(specification, value, registrations, depth, maxRecursionDepth);
			}
			else if (specificationType == SpecificationTypes.Structure)
			{
				return ValidateStructure(specification, value, registrations, depth, maxRecursionDepth);
			}
			else
			{
				// Reached only when the resolved type is none of the six handled keywords, so
				// adding a new specification type requires a branch here.
				throw new ArgumentException($"Unknown specification type encountered {specificationType}");
			}
		}

		/// <summary>
		/// Keyword-referenced conditions are checked before inline ones, and the first failure
		/// returns false without evaluating the rest. With neither list present both loops are
		/// skipped, so an empty And accepts any value.
		/// </summary>
		private static Boolean ValidateAnd(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			// As this specification's type (And) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
			depth++;

			// A missing key defaults to the empty set, which counts as no conditions. Each entry
			// is cast to Keyword in GetRegisteredSpecificationByKeyword.
			foreach (Object keyword in Spec.ConditionalSpecificationKeywords.Get(specification, ImmutableSet.Empty))
			{
				// For "And" every specification must be valid.
				if (!ValidateObject(GetRegisteredSpecificationByKeyword(registrations, keyword), value, registrations, depth, maxRecursionDepth))
				{
					return false;
				}
			}

			// The LINQ Cast throws InvalidCastException for an entry that is not an
			// IImmutableDictionary, when that entry is reached during enumeration.
			foreach (IImmutableDictionary conditionalSpecification in Spec.ConditionalSpecifications.Get(specification, ImmutableSet.Empty).Cast<IImmutableDictionary>())
			{
				// For "And" every specification must be valid.
				if (!ValidateObject(conditionalSpecification, value, registrations, depth, maxRecursionDepth))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns true on the first condition that passes, trying registered keywords before
		/// inline specifications. Depth is shared by all alternatives, so each alternative starts
		/// from the same increased depth.
		/// </summary>
		private static Boolean ValidateOr(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			// As this specification's type (Or) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
			depth++;

			// Kept in a variable because its count is needed again for the empty-Or test after
			// both loops.
			IImmutableSet conditionalSpecificationKeywords = Spec.ConditionalSpecificationKeywords.Get(specification, ImmutableSet.Empty);

			foreach (Object keyword in conditionalSpecificationKeywords)
			{
				// For "Or" at least one specification only must be valid.
				if (ValidateObject(GetRegisteredSpecificationByKeyword(registrations, keyword), value, registrations, depth, maxRecursionDepth))
				{
					return true;
				}
			}

			IImmutableSet conditionalSpecifications = Spec.ConditionalSpecifications.Get(specification, ImmutableSet.Empty);

			foreach (IImmutableDictionary conditionalSpecification in conditionalSpecifications.Cast<IImmutableDictionary>())
			{
				// For "Or" at least one specification only must be valid.
				if (ValidateObject(conditionalSpecification, value, registrations, depth, maxRecursionDepth))
				{
					return true;
				}
			}

			// Support the "Empty or " case.
			if (conditionalSpecificationKeywords.Count == 0 && conditionalSpecifications.Count == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Predicates do not increment depth themselves; only the parameterized collection branches
		/// recurse, and those helpers do their own increment. The Parameterized flag defaults to
		/// false, so without it each predicate checks only the runtime type. For Boolean, Guid,
		/// Keyword, Symbol, Character, BigInteger, Single and Double there is no parameterized
		/// branch, so the flag is ignored.
		/// </summary>
		private static Boolean ValidatePredicate(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			Keyword predicateType = Spec.PredicateType.Get(specification);

			if (predicateType == Predicates.IsBoolean) // True or false?
			{
				return ValidationShared.ValidateBoolean(value);
			}
			else if (predicateType == Predicates.IsGuid)
			{
				return ValidationShared.ValidateGuid(value);
			}
			else if (predicateType == Predicates.IsKeyword)
			{
				return ValidationShared.ValidateKeyword(value);
			}
			else if (predicateType == Predicates.IsSymbol)
			{
				return ValidationShared.ValidateSymbol(value);
			}
			else if (predicateType == Predicates.IsDateTime) // Date/Time?
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateDateTimeParameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateDateTime(value);
				}
			}
			else if (predicateType == Predicates.IsCharacter)
			{
				return ValidationShared.ValidateIsCharacter(value);
			}
			else if (predicateType == Predicates.IsString) // String predicates.
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsStringParameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsString(value);
				}
			}
			else if (predicateType == Predicates.IsByte) // Number predicates.
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsByteParameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsByte(value);
				}
			}
			else if (predicateType == Predicates.IsUInt16)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsUInt16Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsUInt16(value);
				}
			}
			else if (predicateType == Predicates.IsUInt32)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsUInt32Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsUInt32(value);
				}
			}
			else if (predicateType == Predicates.IsUInt64)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsUInt64Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsUInt64(value);
				}
			}
			else if (predicateType == Predicates.IsSByte)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsSByteParameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsSByte(value);
				}
			}
			else if (predicateType == Predicates.IsInt16)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsInt16Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsInt16(value);
				}
			}
			else if (predicateType == Predicates.IsInt32)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsInt32Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsInt32(value);
				}
			}
			else if (predicateType == Predicates.IsInt64)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidationShared.ValidateIsInt64Parameterized(specification, value);
				}
				else
				{
					return ValidationShared.ValidateIsInt64(value);
				}
			}
			else if (predicateType == Predicates.IsBigInteger)
			{
				return ValidationShared.ValidateIsBigInteger(value);
			}
			else if (predicateType == Predicates.IsSingle)
			{
				return ValidationShared.ValidateIsSingle(value);
			}
			else if (predicateType == Predicates.IsDouble)
			{
				return ValidationShared.ValidateIsDouble(value);
			}
			else if (predicateType == Predicates.IsIImmutableDictionary) // Collection Predicates.
			{
				// Parameterized collection predicates stay in this class rather than
				// ValidationShared because they need registrations and depth to validate their
				// elements recursively.
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidateIsIImmutableDictionaryParameterized(specification, value, registrations, depth, maxRecursionDepth);
				}
				else
				{
					return ValidationShared.ValidateIsIImmutableDictionary(value);
				}
			}
			else if (predicateType == Predicates.IsIImmutableList)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidateIsIImmutableListParameterized(specification, value, registrations, depth, maxRecursionDepth);
				}
				else
				{
					return ValidationShared.ValidateIsIImmutableList(value);
				}
			}
			else if (predicateType == Predicates.IsIImmutableSet)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidateIsIImmutableSet(specification, value, registrations, depth, maxRecursionDepth);
				}
				else
				{
					return ValidationShared.ValidateIsIImmutableSet(value);
				}
			}
			else if (predicateType == Predicates.IsIImmutableLinkedList)
			{
				if (Spec.Parameterized.Get(specification, false))
				{
					return ValidateIsIImmutableLinkedList(specification, value, registrations, depth, maxRecursionDepth);
				}
				else
				{
					return ValidationShared.ValidateIsIImmutableLinkedList(value);
				}
			}
			// Every earlier branch returns, so control reaches this separate if-chain only when
			// the predicate type matched none of them.
			if (predicateType == Predicates.IsInSet) // Generic predicates.
			{
				return ValidationShared.ValidateIsInSet(specification, value);
			}
			else if (predicateType == Predicates.IsAny)
			{
				// Accepts every value, including null.
				return true;
			}
			else if (predicateType == Predicates.IsNull)
			{
				return ValidationShared.ValidateIsNull(value);
			}
			else if (predicateType == Predicates.IsType)
			{
				return ValidationShared.ValidateIsType(specification, value);
			}
			else if (predicateType == Predicates.Custom)
			{
				return ValidationShared.ValidateCustom(specification, value);
			}
			else
			{
				// Any predicate keyword without a branch above ends here.
				throw new ArgumentException($"Unknown predicate type encountered {predicateType}");
			}
		}

		/// <summary>
		/// Accepts an IImmutableDictionary or a container that wraps one. The entry count is tested
		/// against inclusive bounds defaulting to 0 and Int32.MaxValue; for example, with minimum 1
		/// and maximum 3, a four-entry dictionary returns false without any entry being examined.
		/// </summary>
		private static Boolean ValidateIsIImmutableDictionaryParameterized(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableDictionary(value, out IImmutableDictionary? immutableDictionary))
			{
				Int32 length = immutableDictionary.Count;

				if (Spec.MinimumLength.Get(specification, 0) <= length && Spec.MaximumLength.Get(specification, Int32.MaxValue) >= length)
				{
					// The key and element specifications are resolved only after the count passes,
					// so an out-of-range value returns false even when neither specification is
					// present. An in-range value, including an empty one, throws from
					// GetSpecificationFromKeywordOrInlineSpec when one is missing.
					IImmutableDictionary keySpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.KeySpecificationKeyword, Spec.KeySpecification);
					IImmutableDictionary elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);

					// As this specification's type (IImmutableDictionary) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
					depth++;
					// Each entry's key is checked before its value, and the first failure ends the
					// loop.
					foreach (AssociativeEntry element in immutableDictionary)
					{
						if (!ValidateObject(keySpecification, element.Key, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
						if (!ValidateObject(elementSpecification, element.Value, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same count-bounds-then-elements scheme as the dictionary case, with a single element
		/// specification applied to every list item in order.
		/// </summary>
		private static Boolean ValidateIsIImmutableListParameterized(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableList(value, out IImmutableList? immutableList))
			{
				Int32 length = immutableList.Count;

				if (Spec.MinimumLength.Get(specification, 0) <= length && Spec.MaximumLength.Get(specification, Int32.MaxValue) >= length)
				{
					IImmutableDictionary elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);

					// As this specification's type (IImmutableList) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
					depth++;

					foreach (Object element in immutableList)
					{
						if (!ValidateObject(elementSpecification, element, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Set members are validated against the key specification (KeySpecificationKeyword or
		/// KeySpecification), not the element specification. The count bounds use the same defaults
		/// as the other collection checks.
		/// </summary>
		private static Boolean ValidateIsIImmutableSet(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableSet(value, out IImmutableSet? immutableSet))
			{
				Int32 length = immutableSet.Count;

				if (Spec.MinimumLength.Get(specification, 0) <= length && Spec.MaximumLength.Get(specification, Int32.MaxValue) >= length)
				{
					IImmutableDictionary keySpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.KeySpecificationKeyword, Spec.KeySpecification);

					// As this specification's type (IImmutableSet) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
					depth++;
					foreach (Object element in immutableSet)
					{
						if (!ValidateObject(keySpecification, element, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlike the other collection checks there is no container unwrapping, so only a value
		/// that is itself an IImmutableLinkedList can pass.
		/// </summary>
		private static Boolean ValidateIsIImmutableLinkedList(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (value is IImmutableLinkedList immutableLinkedList)
			{
				Int32 length = immutableLinkedList.Count;

				if (Spec.MinimumLength.Get(specification, 0) <= length && Spec.MaximumLength.Get(specification, Int32.MaxValue) >= length)
				{
					IImmutableDictionary elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);

					// As this specification's type (IImmutableLinkedList) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
					depth++;

					foreach (Object element in immutableLinkedList)
					{
						if (!ValidateObject(elementSpecification, element, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The value must be a dictionary or dictionary container. Each key that has a registration
		/// has its value validated against that registration's specification; keys without one are
		/// accepted unchecked, and nothing is required, so an empty dictionary passes.
		/// </summary>
		private static Boolean ValidateSchema(Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableDictionary(value, out IImmutableDictionary? immutableDictionary))
			{
				// As this specification's type (Schema) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
				depth++;

				foreach (AssociativeEntry element in immutableDictionary)
				{
					// The lookup runs per entry, so each registered key invokes its registration's
					// CreateSpecification factory each time it is met.
					if (TryGetRegisteredSpecificationByKeyword(registrations, element.Key, out IImmutableDictionary? elementSpecification))
					{
						if (!ValidateObject(elementSpecification!, element.Value, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// A key's own sub-specification takes priority over a registration for the same key, and
		/// keys found in neither are accepted unchecked. Required keywords are counted only after
		/// every entry has passed. For example, with required {a, b} and value keys {a, c}, the
		/// count reaches 1, which is not 2, so the method returns false.
		/// </summary>
		private static Boolean ValidateSchemaSelection(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableDictionary(value, out IImmutableDictionary? immutableDictionary))
			{
				IImmutableSet requiredKeywords = Spec.RequiredKeywords.Get(specification, ImmutableSet.Empty);
				// Sub-specifications default to an empty dictionary, which makes this behave like
				// a Structure check.
				IImmutableDictionary subSpecifications = Spec.SubSpecifications.Get(specification, ImmutableDictionary.Empty);
				Int32 requiredKeywordsFound = 0;

				// As this specification's type (SchemaSelection) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
				depth++;
				foreach (AssociativeEntry element in immutableDictionary)
				{
					Object key = element.Key;

					if (subSpecifications.TryGet(key, out IImmutableDictionary? subSpecification))
					{
						// The key & subspecification are both found and the element must match.
						if (!ValidateObject(subSpecification!, element.Value, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}
					else if (TryGetRegisteredSpecificationByKeyword(registrations, key, out IImmutableDictionary? elementSpecification))
					{
						// The key is found but a matching subspecification is not, but the element must match the registered specification if it is found.
						if (!ValidateObject(elementSpecification!, element.Value, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					// Counting happens whether or not the key had a specification, and dictionary
					// keys are distinct, so each required keyword is counted at most once.
					if (requiredKeywords.ContainsKey(key))
					{
						requiredKeywordsFound++;
					}
				}

				if (requiredKeywordsFound != requiredKeywords.Count)
				{
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Like SchemaSelection but without per-key sub-specifications. The specification
		/// contributes only its required keywords, and the registration of each key supplies the
		/// check for its value.
		/// </summary>
		private static Boolean ValidateStructure(IImmutableDictionary specification, Object? value, IImmutableDictionary registrations, Int32 depth, Int32 maxRecursionDepth)
		{
			if (ValidationShared.TryGetValueAsIImmutableDictionary(value, out IImmutableDictionary? immutableDictionary))
			{
				IImmutableSet requiredKeywords = Spec.RequiredKeywords.Get(specification, ImmutableSet.Empty);
				Int32 requiredKeywordsFound = 0;

				// As this specification's type (Structure) is processed we consider this to be a new _depth_ in the parse, but not a new _specification_.
				depth++;
				foreach (AssociativeEntry element in immutableDictionary)
				{
					Object key = element.Key;

					if (TryGetRegisteredSpecificationByKeyword(registrations, key, out IImmutableDictionary? elementSpecification))
					{
						if (!ValidateObject(elementSpecification!, element.Value, registrations, depth, maxRecursionDepth))
						{
							return false;
						}
					}

					if (requiredKeywords.ContainsKey(key))
					{
						requiredKeywordsFound++;
					}
				}

				// Required keywords are counted only for keys present in the value, so the totals
				// match only when every required keyword appears.
				if (requiredKeywordsFound != requiredKeywords.Count)
				{
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException for a non-Keyword argument. Resolution is
		/// delegated to Spec.GetRegisteredSpecification, which serves references, And/Or keyword
		/// lists and collection keyword specifications.
		/// </summary>
		private static IImmutableDictionary GetRegisteredSpecificationByKeyword(IImmutableDictionary registrations, Object? keyword)
		{
			return Spec.GetRegisteredSpecification(registrations, (Keyword)keyword!);
		}

		/// <summary>
		/// Looks up the raw registration entry by any key object, with no cast, and builds the
		/// specification by invoking that entry's CreateSpecification factory. When the key is not
		/// registered it returns false and sets the out value to null.
		/// </summary>
		private static Boolean TryGetRegisteredSpecificationByKeyword(IImmutableDictionary registrations, Object? keyword, out IImmutableDictionary? specification)
		{
			if (registrations.TryGet(keyword, out IImmutableDictionary? registration))
			{
				specification = Spec.CreateSpecification.Get(registration!)();
				return true;
			}

			specification = null;
			return false;
		}

		/// <summary>
		/// The keyword field takes precedence when both the keyword and the inline field are
		/// present. The exception message names both key instances so the missing pair can be
		/// identified.
		/// </summary>
		private static IImmutableDictionary GetSpecificationFromKeywordOrInlineSpec(IImmutableDictionary specification, IImmutableDictionary registrations, Field<Keyword> specificationKeyword, Field<IImmutableDictionary> inlinedSpecification)
		{
			if (specificationKeyword.TryGet(specification, out Keyword keyword))
			{
				return GetRegisteredSpecificationByKeyword(registrations, keyword);
			}
			else if (inlinedSpecification.TryGet(specification, out IImmutableDictionary isp))
			{
				return isp;
			}

			throw new ArgumentException($"The provided specification does not have a {specificationKeyword.KeyInstance} key, nor a {inlinedSpecification.KeyInstance} key.");
		}
		#endregion
	}
}
