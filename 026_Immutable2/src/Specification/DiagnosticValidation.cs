/*
 * Validates a value against a specification dictionary and returns a diagnostic result dictionary
 * rather than a bare boolean. ValidateObject reads the specification type and dispatches to one
 * handler per type. The And, Or, reference, schema, structure and parameterized collection
 * handlers call ValidateChildSpecification, which re-enters ValidateObject for each child value or
 * sub-specification. Each handler builds a transient result context holding the value,
 * specification and path key, collects child results into a transient set, and finalizes it into a
 * persistent dictionary with the pass flag and, on failure, a reason keyword. A depth counter,
 * raised before children are visited, stops runaway recursion by producing a failed result instead
 * of an exception.
 */
using clojure.lang;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static Immutable2.Specification.ValidationShared;

namespace Immutable2.Specification
{
    public static class DiagnosticValidation
    {
        /// <summary>
        /// Namespace shared by every result keyword below, so result keys cannot collide with
        /// keywords from other namespaces in the same dictionary.
        /// </summary>
        public const string Namespace = $"Immutable.Specification.{nameof(DiagnosticValidation)}";
        /// <summary>
        /// Keys of the result dictionary: the pass flag and failure reason, the specification and
        /// value checked, the nested child results, and the key or index under which the value sat
        /// in its parent.
        /// </summary>
        public static readonly Field<bool> PassedValidation = new(Keyword.Intern(Namespace, nameof(PassedValidation)));
        public static readonly Field<Keyword> ValidationFailureReason = new(Keyword.Intern(Namespace, nameof(ValidationFailureReason)));
        public static readonly Field<IImmutableDictionary> Specification = new(Keyword.Intern(Namespace, nameof(Specification)));
        public static readonly Field<IImmutableSet> ChildResultContexts = new(Keyword.Intern(Namespace, nameof(ChildResultContexts)));
        public static readonly Field<object> Value = new(Keyword.Intern(Namespace, nameof(Value)));
        public static readonly Field<object> PathKey = new(Keyword.Intern(Namespace, nameof(PathKey)));

        /// <summary>
        /// Convenience overload that pulls the registry of named specifications from
        /// Spec.Registrations before delegating.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static IImmutableDictionary Validate(
            IImmutableDictionary specification,
            object? value,
            int maxRecursionDepth) =>
                Validate(specification, value, maxRecursionDepth, Spec.Registrations.Get());

        /// <summary>
        /// Starts the recursion at depth 0 with a null path key, so the root result carries no
        /// PathKey entry.
        /// </summary>
        public static IImmutableDictionary Validate(
            IImmutableDictionary specification,
            object? value,
            int maxRecursionDepth,
            IImmutableDictionary registrations) =>
                ValidateObject(specification, value, registrations, null, 0, maxRecursionDepth);

        /// <summary>
        /// Central dispatcher that every recursive step passes through, which is why the depth
        /// limit is enforced here rather than in each handler.
        /// </summary>
        private static IImmutableDictionary ValidateObject(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            // With maxRecursionDepth 2, the root runs at depth 0, its children at 1 and
            // grandchildren at 2, while a great-grandchild at depth 3 gets a failed result. A
            // limit of 0 therefore fails every child of the root.
            if (depth > maxRecursionDepth)
            {
                // Returns a finished result instead of throwing, so a self-referencing
                // specification still yields a diagnosable tree; no children are visited at this
                // level.
                return FinalizeResultContext(
                    CreateInitialResultContext(specification, value, pathKey),
                    false, ValidationFailureReasons.ExceededMaximumRecursionDepth);
            }

            // Keywords are compared by reference below, which works because Clojure interns
            // keywords, so equal keywords share one instance.
            var keyword = Spec.SpecificationType.Get(specification);

            return
                keyword == SpecificationTypes.And ? ValidateAnd(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.Or ? ValidateOr(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.Predicate ? ValidatePredicate(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.Schema ? ValidateSchema(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.SchemaSelection ? ValidateSchemaSelection(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.SpecificationReference ? ValidateSpecificationReference(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                keyword == SpecificationTypes.Structure ? ValidateStructure(specification, value, registrations, pathKey, depth, maxRecursionDepth) :
                throw new ArgumentException($"Unknown specification type encountered {keyword}");
        }

        /// <summary>
        /// Passes only when every child passes; an And with no children passes.
        /// </summary>
        private static IImmutableDictionary ValidateAnd(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            // The children of this node are validated one level deeper than the node itself.
            depth++;
            var resultContext = CreateInitialResultContext(specification, value, pathKey);
            var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
            var conditionalSpecificationKeywords = Spec.ConditionalSpecificationKeywords.Get(specification, ImmutableSet.Empty);
            var passed = true;

            // Named children are resolved through the registry and built fresh before validation;
            // every child runs even after a failure so that each one's diagnostic result is
            // recorded.
            foreach (var keyword in conditionalSpecificationKeywords)
            {
                (var thisPassed, childResultContexts) = ValidateChildSpecification(
                    GetRegisteredSpecificationByKeyword(registrations, keyword),
                    value, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                // Once false, the flag stays false; a later passing child cannot reset it.
                if (passed && !thisPassed) passed = false;
            }

            // Inline child specifications are validated after the named ones, against the same
            // value and path key.
            var conditionalSpecifications = Spec.ConditionalSpecifications.Get(specification, ImmutableSet.Empty).Cast<IImmutableDictionary>();

            foreach (var childSpecification in conditionalSpecifications)
            {
                (var thisPassed, childResultContexts) = ValidateChildSpecification(
                    childSpecification, value, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                if (passed && !thisPassed) passed = false;
            }

            return FinalizeResultContext(resultContext, childResultContexts, passed, ValidationFailureReasons.ChildSpecificationValidationFailed);
        }

        /// <summary>
        /// Passes when at least one child passes; there is no short-circuit, so failing
        /// alternatives still appear among the child results.
        /// </summary>
        private static IImmutableDictionary ValidateOr(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            depth++;
            var resultContext = CreateInitialResultContext(specification, value, pathKey);
            var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
            var conditionalSpecificationKeywords = Spec.ConditionalSpecificationKeywords.Get(specification, ImmutableSet.Empty);

            // Starts false and flips true on the first passing child, staying true afterwards.
            var passed = false;

            foreach (var keyword in conditionalSpecificationKeywords)
            {
                (var thisPassed, childResultContexts) = ValidateChildSpecification(
                    GetRegisteredSpecificationByKeyword(registrations, keyword),
                    value, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                if (!passed && thisPassed) passed = true;
            }

            var conditionalSpecifications = Spec.ConditionalSpecifications.Get(specification, ImmutableSet.Empty);

            foreach (var childSpecification in conditionalSpecifications.Cast<IImmutableDictionary>())
            {
                (var thisPassed, childResultContexts) = ValidateChildSpecification(
                    childSpecification, value, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                if (!passed && thisPassed) passed = true;
            }

            // True only when both child collections are empty, so an Or with no alternatives
            // passes; with one or more alternatives, all of which fail, the reason is
            // AllChildSpecificationValidationsFailed.
            var foundSpecOptions = conditionalSpecificationKeywords.Count == 0 && conditionalSpecifications.Count == 0;
            return FinalizeResultContext(resultContext, childResultContexts, passed || foundSpecOptions, ValidationFailureReasons.AllChildSpecificationValidationsFailed);
        }

        /// <summary>
        /// Applies a single predicate keyword to the value; scalar predicates are leaves with no
        /// children, while the parameterized collection predicates recurse into elements.
        /// </summary>
        private static IImmutableDictionary ValidatePredicate(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            var resultContext = CreateInitialResultContext(specification, value, pathKey);
            // The Parameterized flag defaults to false, so a predicate without it uses the plain
            // type check and ignores any bounds or element specifications.
            var predicateKeyword = Spec.PredicateType.Get(specification);

            bool passed;
            // Stays null unless a collection helper supplies its own reason; null falls back to
            // FailedPredicateTest at the end.
            Keyword? validationFailureReason = default;

            if (predicateKeyword == Predicates.IsBoolean) passed = ValidateBoolean(value);
            else if (predicateKeyword == Predicates.IsGuid) passed = ValidateGuid(value);
            else if (predicateKeyword == Predicates.IsKeyword) passed = ValidateKeyword(value);
            else if (predicateKeyword == Predicates.IsSymbol) passed = ValidateSymbol(value);
            else if (predicateKeyword == Predicates.IsDateTime) passed = Spec.Parameterized.Get(specification, false) ? ValidateDateTimeParameterized(specification, value) : ValidateDateTime(value);
            else if (predicateKeyword == Predicates.IsCharacter) passed = ValidateIsCharacter(value);
            else if (predicateKeyword == Predicates.IsString) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsStringParameterized(specification, value) : ValidateIsString(value);
            else if (predicateKeyword == Predicates.IsByte) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsByteParameterized(specification, value) : ValidateIsByte(value);
            else if (predicateKeyword == Predicates.IsUInt16) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsUInt16Parameterized(specification, value) : ValidateIsUInt16(value);
            else if (predicateKeyword == Predicates.IsUInt32) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsUInt32Parameterized(specification, value) : ValidateIsUInt32(value);
            else if (predicateKeyword == Predicates.IsUInt64) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsUInt64Parameterized(specification, value) : ValidateIsUInt64(value);
            else if (predicateKeyword == Predicates.IsSByte) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsSByteParameterized(specification, value) : ValidateIsSByte(value);
            else if (predicateKeyword == Predicates.IsInt16) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsInt16Parameterized(specification, value) : ValidateIsInt16(value);
            else if (predicateKeyword == Predicates.IsInt32) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsInt32Parameterized(specification, value) : ValidateIsInt32(value);
            else if (predicateKeyword == Predicates.IsInt64) passed = Spec.Parameterized.Get(specification, false) ? ValidateIsInt64Parameterized(specification, value) : ValidateIsInt64(value);
            else if (predicateKeyword == Predicates.IsBigInteger) passed = ValidateIsBigInteger(value);
            else if (predicateKeyword == Predicates.IsSingle) passed = ValidateIsSingle(value);
            else if (predicateKeyword == Predicates.IsDouble) passed = ValidateIsDouble(value);
            else if (predicateKeyword == Predicates.IsIImmutableDictionary)
            {
                // The helper receives the result context and returns it, possibly with child
                // results attached, so it must replace the local context rather than being
                // discarded.
                if (Spec.Parameterized.Get(specification, false))
                    (resultContext, passed, validationFailureReason) = ValidateIsIImmutableDictionaryParameterized(resultContext, specification, value, registrations, depth, maxRecursionDepth);
                else
                    passed = ValidateIsIImmutableDictionary(value);
            }
            else if (predicateKeyword == Predicates.IsIImmutableList)
            {
                if (Spec.Parameterized.Get(specification, false))
                    (resultContext, passed, validationFailureReason) = ValidateIsIImmutableListParameterized(resultContext, specification, value, registrations, depth, maxRecursionDepth);
                else
                    passed = ValidateIsIImmutableList(value);
            }
            else if (predicateKeyword == Predicates.IsIImmutableSet)
            {
                if (Spec.Parameterized.Get(specification, false))
                    (resultContext, passed, validationFailureReason) = ValidateIsIImmutableSetParameterized(resultContext, specification, value, registrations, depth, maxRecursionDepth);
                else
                    passed = ValidateIsIImmutableSet(value);
            }
            else if (predicateKeyword == Predicates.IsIImmutableLinkedList)
            {
                if (Spec.Parameterized.Get(specification, false))
                    (resultContext, passed, validationFailureReason) = ValidateIsIImmutableLinkedListParameterized(resultContext, specification, value, registrations, depth, maxRecursionDepth);
                else
                    passed = ValidateIsIImmutableLinkedList(value);
            }
            else if (predicateKeyword == Predicates.IsInSet) passed = ValidateIsInSet(specification, value);
            else if (predicateKeyword == Predicates.IsAny) passed = true;
            else if (predicateKeyword == Predicates.IsNull) passed = ValidateIsNull(value);
            else if (predicateKeyword == Predicates.IsType) passed = ValidateIsType(specification, value);
            else if (predicateKeyword == Predicates.Custom) passed = ValidateCustom(specification, value);
            else throw new ArgumentException($"Unknown predicate type encountered {predicateKeyword}");

            // The reason is always supplied, but it is recorded only when passed is false.
            return FinalizeResultContext(resultContext, passed, validationFailureReason ?? ValidationFailureReasons.FailedPredicateTest);
        }

        /// <summary>
        /// Checks type, then element count, then every key and value. Each failure stage reports
        /// its own reason: HasIncorrectType, then HasInvalidElementCount.
        /// </summary>
        private static (ITransientDictionary, bool, Keyword) ValidateIsIImmutableDictionaryParameterized(ITransientDictionary resultContext, IImmutableDictionary specification, object? value, IImmutableDictionary registrations, int depth, int maxRecursionDepth)
        {
            if (TryGetValueAsIImmutableDictionary(value, out var immutableDictionary))
            {
                var count = immutableDictionary.Count;
                // Bounds are inclusive and default to 0 and int.MaxValue. With minimum 1 and
                // maximum 3, counts of 1, 2 and 3 pass, while an empty dictionary fails with
                // HasInvalidElementCount before any element is examined.
                if (Spec.MinimumLength.Get(specification, 0) <= count &&
                    Spec.MaximumLength.Get(specification, int.MaxValue) >= count)
                {
                    // Both specifications are resolved before the loop, so a specification lacking
                    // both its keyword and inline forms throws even for an empty dictionary.
                    var keySpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.KeySpecificationKeyword, Spec.KeySpecification);
                    var elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);
                    // The depth is only raised for the elements; the dictionary's own result stays
                    // at the caller's depth.
                    depth++;
                    var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                    var passed = true;

                    foreach (var element in immutableDictionary)
                    {
                        // The key serves both as the value checked by the key specification and as
                        // the path key for both child results, so a key result and a value result
                        // differ by specification and value.
                        var pathKey = element.Key;
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                                keySpecification, pathKey, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;

                        (thisPassed, childResultContexts) = ValidateChildSpecification(
                            elementSpecification, element.Value, registrations, pathKey, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    // Child results are attached only when there are any; the reason returned here
                    // is used only when passed is false.
                    return (
                        resultContext.Associate(ChildResultContexts.CreateEntryWhen(childResultContexts.CreatePersistentCollection(), c => c.Count > 0)),
                        passed,
                        ValidationFailureReasons.ChildSpecificationValidationFailed);
                }
                else
                {
                    // The count failure returns the context unchanged, so no child results appear.
                    return (resultContext, false, ValidationFailureReasons.HasInvalidElementCount);
                }
            }
            else
            {
                return (resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Same stages as the dictionary variant, but only an element specification applies, and
        /// each element's path key is its zero-based position.
        /// </summary>
        private static (ITransientDictionary, bool, Keyword) ValidateIsIImmutableListParameterized(ITransientDictionary resultContext, IImmutableDictionary specification, object? value, IImmutableDictionary registrations, int depth, int maxRecursionDepth)
        {
            if (TryGetValueAsIImmutableList(value, out var immutableList))
            {
                var count = immutableList.Count;
                if (Spec.MinimumLength.Get(specification, 0) <= count &&
                    Spec.MaximumLength.Get(specification, int.MaxValue) >= count)
                {
                    var elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);
                    depth++;
                    var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                    var passed = true;

                    // Pairs each element with its index, so in a list of three the child path keys
                    // are 0, 1 and 2.
                    foreach (var (element, index) in immutableList.Select((element, index) => (element, index)))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            elementSpecification, element, registrations, index, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    return (
                        resultContext.Associate(ChildResultContexts.CreateEntryWhen(childResultContexts.CreatePersistentCollection(), c => c.Count > 0)),
                        passed,
                        ValidationFailureReasons.ChildSpecificationValidationFailed);
                }
                else
                {
                    return (resultContext, false, ValidationFailureReasons.HasInvalidElementCount);
                }
            }
            else
            {
                return (resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Set members have no separate value, so each member is checked against the key
        /// specification and also serves as its own path key.
        /// </summary>
        private static (ITransientDictionary, bool, Keyword) ValidateIsIImmutableSetParameterized(ITransientDictionary resultContext, IImmutableDictionary specification, object? value, IImmutableDictionary registrations, int depth, int maxRecursionDepth)
        {
            if (TryGetValueAsIImmutableSet(value, out var immutableSet))
            {
                var count = immutableSet.Count;
                if (Spec.MinimumLength.Get(specification, 0) <= count &&
                    Spec.MaximumLength.Get(specification, int.MaxValue) >= count)
                {
                    var keySpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.KeySpecificationKeyword, Spec.KeySpecification);
                    depth++;
                    var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                    var passed = true;

                    foreach (var element in immutableSet)
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            keySpecification, element, registrations, element, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    return (
                        resultContext.Associate(ChildResultContexts.CreateEntryWhen(childResultContexts.CreatePersistentCollection(), c => c.Count > 0)),
                        passed,
                        ValidationFailureReasons.ChildSpecificationValidationFailed);
                }
                else
                {
                    return (resultContext, false, ValidationFailureReasons.HasInvalidElementCount);
                }
            }
            else
            {
                return (resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Unlike the other collection checks, the type is tested with a direct type pattern rather
        /// than a TryGetValueAs helper, so only values already of that interface type pass.
        /// </summary>
        private static (ITransientDictionary, bool, Keyword) ValidateIsIImmutableLinkedListParameterized(ITransientDictionary resultContext, IImmutableDictionary specification, object? value, IImmutableDictionary registrations, int depth, int maxRecursionDepth)
        {
            if (value is IImmutableLinkedList immutableLinkedList)
            {
                var count = immutableLinkedList.Count;
                if (Spec.MinimumLength.Get(specification, 0) <= count &&
                    Spec.MaximumLength.Get(specification, int.MaxValue) >= count)
                {
                    var elementSpecification = GetSpecificationFromKeywordOrInlineSpec(specification, registrations, Spec.ElementSpecificationKeyword, Spec.ElementSpecification);
                    depth++;
                    var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                    var passed = true;

                    // Positions are counted in enumeration order, as in the list variant.
                    foreach (var (element, index) in immutableLinkedList.Select((element, index) => (element, index)))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            elementSpecification, element, registrations, index, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    return (
                        resultContext.Associate(ChildResultContexts.CreateEntryWhen(childResultContexts.CreatePersistentCollection(), c => c.Count > 0)),
                        passed,
                        ValidationFailureReasons.ChildSpecificationValidationFailed);
                }
                else
                {
                    return (resultContext, false, ValidationFailureReasons.HasInvalidElementCount);
                }
            }
            else
            {
                return (resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Validates each entry of a dictionary whose key has a registered specification; keys
        /// without a registration are ignored, and there is no required-key check, so an empty
        /// dictionary passes.
        /// </summary>
        private static IImmutableDictionary ValidateSchema(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            var resultContext = CreateInitialResultContext(specification, value, pathKey);

            if (TryGetValueAsIImmutableDictionary(value, out var immutableDictionary))
            {
                depth++;
                var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                var passed = true;

                foreach (var element in immutableDictionary)
                {
                    // Each key doubles as the registry lookup and as the child's path key.
                    var keyword = element.Key;
                    if (TryGetRegisteredSpecificationByKeyword(registrations, keyword, out var keywordSpecification))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            keywordSpecification, element.Value, registrations, keyword, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }
                }

                return FinalizeResultContext(resultContext, childResultContexts, passed, ValidationFailureReasons.ChildSpecificationValidationFailed);
            }
            else
            {
                // Non-dictionary values fail without child results.
                return FinalizeResultContext(resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Like a structure, but per-key sub-specifications embedded in this specification take
        /// priority over the registry, and keys found in neither are skipped.
        /// </summary>
        private static IImmutableDictionary ValidateSchemaSelection(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            var resultContext = CreateInitialResultContext(specification, value, pathKey);

            if (TryGetValueAsIImmutableDictionary(value, out var immutableDictionary))
            {
                // Both default to empty, so a specification without them accepts any dictionary
                // whose registered keys validate.
                var requiredKeywords = Spec.RequiredKeywords.Get(specification, ImmutableSet.Empty);
                var subSpecifications = Spec.SubSpecifications.Get(specification, ImmutableDictionary.Empty);
                var knownRequiredKeywordsFound = 0;

                depth++;
                var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                var passed = true;

                foreach (var element in immutableDictionary)
                {
                    var keyword = element.Key;
                    // A key present in both places is validated once, against the embedded
                    // sub-specification only.
                    if (subSpecifications.TryGet(keyword, out IImmutableDictionary? keywordSpecification))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            keywordSpecification, element.Value, registrations, keyword, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }
                    else if (TryGetRegisteredSpecificationByKeyword(registrations, keyword, out var additionalKeywordSpecification))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            additionalKeywordSpecification, element.Value, registrations, keyword, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    // Counted whether or not the key had any specification, so a required key is
                    // satisfied by presence alone. Dictionary keys are unique, so each one counts
                    // at most once.
                    if (requiredKeywords.ContainsKey(keyword)) knownRequiredKeywordsFound++;
                }

                // With required keys a and b and a value holding a and c, the count is 1, not 2,
                // so the result fails with MissingRequiredField. This reason takes precedence over
                // child failures, and the child results are still kept.
                if (knownRequiredKeywordsFound != requiredKeywords.Count)
                {
                    return FinalizeResultContext(resultContext, childResultContexts, false, ValidationFailureReasons.MissingRequiredField);
                }

                return FinalizeResultContext(resultContext, childResultContexts, passed, ValidationFailureReasons.ChildSpecificationValidationFailed);
            }
            else
            {
                return FinalizeResultContext(resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Follows a named reference by building the registered specification and validating the
        /// same value under the same path key.
        /// </summary>
        private static IImmutableDictionary ValidateSpecificationReference(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            var resultContext = CreateInitialResultContext(specification, value, pathKey);

            // Depth is passed as one more than this node, so chains of references count toward the
            // recursion limit; the single child result goes into a fresh set.
            var (passed, childResultContexts) = ValidateChildSpecification(
                GetRegisteredSpecificationByKeyword(registrations, Spec.ReferencedSpecification.Get(specification)),
                value, registrations, pathKey, depth + 1, maxRecursionDepth, ImmutableSet.Empty.CreateTransientCollection());

            return FinalizeResultContext(resultContext, childResultContexts, passed, ValidationFailureReasons.ChildSpecificationValidationFailed);
        }

        /// <summary>
        /// Validates dictionary entries against registered specifications for their keys, then
        /// checks that every required key is present; unregistered keys are allowed and skipped.
        /// </summary>
        private static IImmutableDictionary ValidateStructure(
            IImmutableDictionary specification,
            object? value,
            IImmutableDictionary registrations,
            object? pathKey,
            int depth,
            int maxRecursionDepth)
        {
            var resultContext = CreateInitialResultContext(specification, value, pathKey);

            if (TryGetValueAsIImmutableDictionary(value, out var immutableDictionary))
            {
                var requiredKeywords = Spec.RequiredKeywords.Get(specification, ImmutableSet.Empty);
                var knownRequiredKeywordsFound = 0;
                depth++;
                var childResultContexts = ImmutableSet.Empty.CreateTransientCollection();
                var passed = true;

                foreach (var element in immutableDictionary)
                {
                    var keyword = element.Key;
                    if (TryGetRegisteredSpecificationByKeyword(registrations, keyword, out var keywordSpecification))
                    {
                        (var thisPassed, childResultContexts) = ValidateChildSpecification(
                            keywordSpecification, element.Value, registrations, keyword, depth, maxRecursionDepth, childResultContexts);

                        if (passed && !thisPassed) passed = false;
                    }

                    // Presence is counted independently of validation, so a required key whose
                    // value fails still counts as found.
                    if (requiredKeywords.ContainsKey(keyword)) knownRequiredKeywordsFound++;
                }

                // The missing-key check runs after all entries are validated, so every child
                // result is reported alongside the MissingRequiredField reason.
                if (knownRequiredKeywordsFound != requiredKeywords.Count)
                {
                    return FinalizeResultContext(resultContext, childResultContexts, false, ValidationFailureReasons.MissingRequiredField);
                }

                return FinalizeResultContext(resultContext, childResultContexts, passed, ValidationFailureReasons.ChildSpecificationValidationFailed);
            }
            else
            {
                return FinalizeResultContext(resultContext, false, ValidationFailureReasons.HasIncorrectType);
            }
        }

        /// <summary>
        /// Each registration stores a factory under CreateSpecification, and it is invoked on every
        /// lookup, so the specification is built when needed rather than stored ready-made.
        /// </summary>
        private static IImmutableDictionary GetRegisteredSpecificationByKeyword(IImmutableDictionary registrations, object? keyword) =>
            Spec.CreateSpecification.Get(registrations.Get<IImmutableDictionary>(keyword)).Invoke();

        /// <summary>
        /// Lookup for keys that may not be registered: on a miss it returns false with a null out
        /// value, which callers never read.
        /// </summary>
        private static bool TryGetRegisteredSpecificationByKeyword(IImmutableDictionary registrations, object? keyword, out IImmutableDictionary specification)
        {
            if (registrations.TryGet(keyword, out IImmutableDictionary registration))
            {
                specification = Spec.CreateSpecification.Get(registration).Invoke();
                return true;
            }
            else
            {
                specification = null!;
                return false;
            }
        }

        /// <summary>
        /// A keyword reference wins when both forms are present; if neither key exists, the
        /// ArgumentException names both expected keys.
        /// </summary>
        private static IImmutableDictionary GetSpecificationFromKeywordOrInlineSpec(IImmutableDictionary specification, IImmutableDictionary registrations, Field<Keyword> specificationKeyword, Field<IImmutableDictionary> inlinedSpecification)
        {
            if (specificationKeyword.TryGet(specification, out Keyword keyword))
            {
                return GetRegisteredSpecificationByKeyword(registrations, keyword);
            }
            else if (inlinedSpecification.TryGet(specification, out IImmutableDictionary inlineSpec))
            {
                return inlineSpec;
            }
            else
            {
                throw new ArgumentException($"The provided specification does not have a {specificationKeyword.KeyInstance} key, nor a {inlinedSpecification.KeyInstance} key.");
            }
        }

        /// <summary>
        /// The path key entry is added only when non-null, which omits it at the root. The context
        /// stays transient so the handlers can add child results and the pass flag before it is
        /// made persistent.
        /// </summary>
        private static ITransientDictionary CreateInitialResultContext(IImmutableDictionary specification, object? value, object? pathKey) =>
            ImmutableDictionary.Create(
                PathKey.CreateEntryWhen(pathKey, v => v != null),
                Value.CreateEntry(value),
                Specification.CreateEntry(specification))
                    .CreateTransientCollection();

        /// <summary>
        /// Re-enters the dispatcher, so the depth limit and type dispatch apply to every child.
        /// Returns the child's pass flag together with the set after adding the child's full
        /// result.
        /// </summary>
        private static (bool, ITransientSet) ValidateChildSpecification(IImmutableDictionary specification, object? value, IImmutableDictionary registrations, object? pathKey, int depth, int maxRecursionDepth, ITransientSet childResultContexts)
        {
            var childResultContext = ValidateObject(specification, value, registrations, pathKey, depth, maxRecursionDepth);
            return (PassedValidation.Get(childResultContext), childResultContexts.Add(childResultContext));
        }

        /// <summary>
        /// Attaches the child results only when there are any, always records the pass flag, and
        /// records the reason only on failure, then freezes the context into a persistent
        /// dictionary.
        /// </summary>
        private static IImmutableDictionary FinalizeResultContext(ITransientDictionary resultContext, ITransientSet childResultContexts, bool passed, Keyword validationFailureReason) =>
            resultContext.Associate(
                ChildResultContexts.CreateEntryWhen(childResultContexts.CreatePersistentCollection(), c => c.Count > 0),
                PassedValidation.CreateEntry(passed),
                ValidationFailureReason.CreateEntryWhen(validationFailureReason, _ => !passed))
                    .CreatePersistentCollection();

        /// <summary>
        /// Overload for leaf results and type mismatches that never collect child results, so no
        /// ChildResultContexts entry is added.
        /// </summary>
        private static IImmutableDictionary FinalizeResultContext(ITransientDictionary resultContext, bool passed, Keyword validationFailureReason) =>
            resultContext.Associate(
                PassedValidation.CreateEntry(passed),
                ValidationFailureReason.CreateEntryWhen(validationFailureReason, _ => !passed))
                    .CreatePersistentCollection();
    }
}
