namespace Immutable2.Specification;

using Immutable2;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Numerics;

/*
  Spec Specification Keywords
  ===========================

  Keywords
  --------

  Immutable.Specification.Spec/Spec.RegisteredSpecifications
  * The spec specifications must be registered separately from the
    specification keywords.
  * Each key is a keyword and each value is an immutable dictionary that
    defines the specification that may be registered for that keyword.
  * The specification (value) may be inline, in which case it may or may
    not reference additional specifications. If it references additional
    specifications, they must be present in the same inline specification
    to be valid.
  * The specification (value) may be a keyword, in which case it references
    some other specification for a particular keyword.  In this case,
    the following keys must be present in that specification: DotNetTypes,
    EffectiveSpecificationTypes, and EffectiveSpecificationDispositions.
    This allows the reference to be self-sufficient in determining how to
    handle a value in an invalid way.
  
  Immutable.Specification.Spec/SpecificationType
  * The value is mandatory for any specification.
  * The value must be a keyword
  
  Immutable.Specification.Spec/SpecificationDisposition
  * The value is optional for any predicate.
  * The value must be a keyword
  
  Immutable.Specification.Spec/PredicateType
  * The value is optional for any predicate.
  * The value must be a keyword.
  
  Immutable.Specification.Spec/RequiredKeywords
  * The value is optional for a predicate.
  * The value must be a set of keywords.

  Immutable.Specification.Spec/OptionalKeywords
  * The value is optional for a predicate.
  * The value must be a set of keywords.
  
  Immutable.Specification.Spec/ReferencedSpecification
  * The value is mandatory for the reference specification.
  * The value must be a keyword that has been registered.
  
  Immutable.Specification.Spec/MinimumDateTimeValue
  * The value must be a DateTime value.

  Immutable.Specification.Spec/MaximumDateTimeValue
  * The value must be a DateTime value.
  
  Immutable.Specification.Spec/MinimumSignedIntegerValue
  * The value must be a signed integer (long).
  
  Immutable.Specification.Spec/MaximumSignedIntegerValue
  * The value must be a signed integer (long).

  Immutable.Specification.Spec/MinimumUnsignedIntegerValue
  * The value must be an unsigned integer (ulong).
  
  Immutable.Specification.Spec/MaximumUnsignedIntegerValue
  * The value must be an unsigned integer (ulong).
  
  Immutable.Specification.Spec/MinimumLength
  * The value must be an unsigned integer (int).

  Immutable.Specification.Spec/MaximumLength
  * The value must be an unsigned integer (int).
  
  Immutable.Specification.Spec/RegularExpression
  * The value must be a .NET type that is a Regex.
  
  Immutable.Specification.Spec/Type
  * The value is mandatory for a .NET type predicate.
  * The value must be a .NET type.
  
  Immutable.Specification.Spec/CustomPredicate
  * The value is mandatory for a custom predicate.
  * The value must be a function that takes an object and returns a bool. 
  
  Immutable.Specification.Spec/KeySpecification
  * The value is an optional in-line specification, for a key specification
    for a dictionary predicate.
  * If there is no KeySpecification then there must be a 
    KeySpecificationKeyword which is mandatory.
  * The value must be an immutable dictionary.

  Immutable.Specification.Spec/KeySpecificationKeyword
  * The value is an, optional but mandatory if there is no 
    KeySpecification, registered specification keyword, for a key 
    specification for a dictionary predicate.
  * If there is no KeySpecificationKeyword then there must be a 
    KeySpecification which is mandatory.
  * The value must be an keyword that refers to a registered key 
    specification.

  Immutable.Specification.Spec/ElementSpecification
  * The value is an optional in-line specification, for a element 
    specification for a dictionary predicate.
  * If there is no ElementSpecification then there must be a 
    ElementSpecificationKeyword which is mandatory.
  * The value must be an immutable dictionary.
  
  Immutable.Specification.Spec/ElementSpecificationKeyword
  * The value is an optional, but mandatory if there is no 
    ElementSpecification, registered specification keyword, for a element 
    specification for a dictionary predicate.
  * If there is no KeySpecificationKeyword then there must be a 
    KeySpecification which is mandatory.
  * The value must be an keyword that refers to a  registered element 
    specification.
  
  Immutable.Specification.Spec/SubSpecifications
  * Identifies keywords and sub-specifications to allow or require for 
    schema selections.
  
  Immutable.Specification.Spec/AllowedValues
  * The value is mandatory for a set predicate.
  * The value must be a set of allowed values for the set predicate.
  
  Immutable.Specification.Spec/ConditionalSpecificationKeywords
  * The value must be a set of keywords that refer to conditional 
    specificaitons for a conditional specification.
  
  Immutable.Specification.Spec/ConditionalSpecifications
  * The value is a set of in-line specifications for a conditional 
    specification.
  * If there are not any ConditionalSpecificationKeywords, so you must 
    specify ConditionalSpecifications and vice-versa.

  Immutable.Specification.Spec/OwningAssemblyPath
  * The value is the full path of the assembly that registered the
    specification.
  
  Immutable.Specification.Spec/OwningAssemblyName
  * The value is the short assembly name (without the extension) of the
    assembly that registered the specification.
  
  Immutable.Specification.Spec/OwningAssemblyFileVersion
  * The value is the file version from the attributes in that the owning
    assembly of the registered specification.
  
  Immutable.Specification.Spec/CreateSpecification
  * The value is a function that can return the given read-only specification
    dictionary, however it does not guarantee that it will actually
    return exactly the same one each time, and it does not guarantee that
    it should not cache the one returned.
  * If this key is present, and the other values are also present,
    then the function should return back the them same (==) value that
    the other key values are set to.
  
  Immutable.Specification.Spec/Parameterized
  * The value is optional. It defaults to false if not supplied, but must be
    supplied as true in order for the specification to be parameterized.
  * A parameterized specification is one that doesn't have sufficient information
    to be determine what corresponding type(s), effective specification type(s),
    and effective specification dispositions(s) would be present using any
    more ready means available from the specification itself, and c
    onsequently, needs to be looked up by keyword each time its being used.
  * A parameterized specifcation can be used when a specification has already
    been registered using some base assumptions for a keyword, then an
    actual (meta) specification is created generically, where that specification 
    can be generated by looking up a registered specification by keyword, 
    through a series of validation steps. This parameterized specification is 
    used with each call to create that generic specification.

  Immutable.Specification.Spec/DotNetTypes
  * The value is optional, but it or the ephemeral defaulting mechanism
    must supply a value in order for the containing specification to be
    registered.
  * The value must be an immutable set of DotNet Types.
  
  Immutable.Specification.Spec/SolitaryDotNetType
  * The value is not required, and not permitted, if the DotNetTypes has more
    than one value.
  * The value must be a .NET type.
  
  Immutable.Specification.Spec/EffectiveSpecificationTypes
  * The value is optional, but it or the ephemeral defaulting mechanism
    must supply a value in order for the containing specification to be
    registered.
  * The value must be an immutable set of keywords.
  
  Immutable.Specification.Spec/SolitaryEffectiveSpecificationType
  * The value is not required, and not permitted, if the 
    EffectiveSpecificationTypes has more than one value.
  * The value must be a keyword.
  
  Immutable.Specification.Spec/EffectiveSpecificationDispositions
  * The value is optional, but it or the ephemeral defaulting mechanism
    must supply a value in order for the containing specification to be
    registered.
  * The value must be an immutable set of keywords.
  
  Immutable.Specification.Spec/SolitaryEffectiveSpecificationDisposition
  * The value is not required, and not permitted, if the 
    EffectiveSpecificationDispositions has more than one value.
  * The value must be a keyword.

  Keyword Predicates
  ------------------

  Immutable.Specification.Spec/IsAnyPredicate
  * A predicate that always succeeds and no DotNet type is identified.
  
  Immutable.Specification.Spec/IsNullPredicate
  * A predicate that always succeeds and a DotNet type is identified (null/NullType).

  Immutable.Specification.Spec/IsBooleanPredicate
  * A predicate that identifies boolean values.
  
  Immutable.Specification.Spec/IsGuidPredicate
  * A predicate that identifies Guid values.

  Immutable.Specification.Spec/IsKeywordPredicate
  * A predicate that identifies keyword values.
  
  Immutable.Specification.Spec/IsSymbolPredicate
  * A predicate that identifies symbol values.

  Immutable.Specification.Spec/IsDateTimePredicate
  * A predicate that identifies datetime values.
  
  Immutable.Specification.Spec/IsCharacterPredicate
  * A predicate that identifies Character values.
  
  Immutable.Specification.Spec/IsStringPredicate
  * A predicate that identifies String values.

  Immutable.Specification.Spec/IsBytePredicate
  * A predicate that identifies Byte values.

  Immutable.Specification.Spec/IsUInt16Predicate
  * A predicate that identifies UInt16 values.
  
  Immutable.Specification.Spec/IsUInt32Predicate
  * A predicate that identifies UInt32 values.
  
  Immutable.Specification.Spec/IsUInt64Predicate
  * A predicate that identifies UInt64 values.

  Immutable.Specification.Spec/IsSBytePredicate
  * A predicate that identifies SByte values.

  Immutable.Specification.Spec/IsInt16Predicate
  * A predicate that identifies Int16 values.
  
  Immutable.Specification.Spec/IsInt32Predicate
  * A predicate that identifies Int32 values.
  
  Immutable.Specification.Spec/IsInt64Predicate
  * A predicate that identifies Int64 values.

  Immutable.Specification.Spec/IsBigIntegerPredicate
  * A predicate that identifies BigInteger values.
  
  Immutable.Specification.Spec/IsSinglePredicate
  * A predicate that identifies Single values.
  
  Immutable.Specification.Spec/IsDoublePredicate
  * A predicate that identifies Double values.
  
  Immutable.Specification.Spec/IsIImmutableDictionaryPredicate
  * A predicate that identifies IImmutableDictionary instances.

  Immutable.Specification.Spec/IsIImmutableListPredicate
  * A predicate that identifies IImmutableList instances.
  
  Immutable.Specification.Spec/IsIImmutableSetPredicate
  * A predicate that identifies IImmutableSet instances.
  
  Immutable.Specification.Spec/IsIImmutableLinkedListPredicate
  * A predicate that identifies IImmutableLinkedList instances.
*/

/// <summary>
/// Defines spec specifications that may be used to validate and conform values.
/// </summary>
public static class Spec
{
    /// <summary>
    /// The namespace of the keyword for the pre-defined specifications in
    /// this static class.
    /// </summary>
    public const string Namespace = "Immutable.Specification.Spec";

    /// <summary>
    /// Gets a reference atom for the named registration dictionary and, if
    /// it exists, sets the out parameter to it and returns true.
    /// </summary>
    /// <param name="registrationsName">
    /// The name of the registration dictionary.
    /// </param>
    /// <param name="registrations">
    /// The reference atom for the registration dictionary with the supplied
    /// name, if it exists, null otherwise.
    /// </param>
    /// <returns>
    /// True if a reference atom exists for the supplied registration
    /// dictionary name, false otherwise.
    /// </returns>
    public static bool TryGetNamedRegistrations(
        Keyword registrationsName,
        out ReferenceAtom<IImmutableDictionary> registrations)
    {
        // This only reads the current snapshot and never creates an entry. A name that has not
        // been registered yet yields false and a null atom.
        return s_registrationDictionariessByKeyword.Get().TryGet(
            registrationsName,
            out registrations);
    }

    /// <summary>
    /// Gets the named registrations, which may or may not already exist
    /// at the time it's called. If it does not exist, it will be created
    /// once a registration is performed for that name. 
    /// </summary>
    /// <param name="registrationsName">
    /// The name of the registration dictionary.
    /// </param>
    /// <returns>
    /// A reference atom for the registration dictionary with the supplied
    /// name.
    /// </returns>
    public static ReferenceAtom<IImmutableDictionary> GetOrCreateNamedRegistrations(
        Keyword registrationsName)
    {
        // Fast path: read the current snapshot first, so a name that already exists costs no
        // allocation and no Swap.
        if (s_registrationDictionariessByKeyword.Get().TryGet(
                registrationsName,
                out ReferenceAtom<IImmutableDictionary> registrations))
        {
            return registrations;
        }

        // Slow path: the update function re-checks ContainsKey against the snapshot Swap hands it,
        // so if another caller added the same name in the meantime, that existing atom is kept.
        // The fresh atom built here is then discarded, and the one read back from the swapped
        // dictionary is returned. All callers therefore share one atom per name.
        return s_registrationDictionariessByKeyword.Swap(
            (d, key, value) => d.ContainsKey(key) ?
                d : d.Associate(key, value),
            registrationsName,
            new ReferenceAtom<IImmutableDictionary>(
                ImmutableDictionary.Empty))
            .Get<ReferenceAtom<IImmutableDictionary>>(registrationsName);
    }

    /// <summary>
    /// The global registered specifications that may be registered by a 
    /// 'spec spec'.
    /// </summary>
    public static readonly ReferenceAtom<IImmutableDictionary> Registrations = 
        new ReferenceAtom<IImmutableDictionary>(
            ImmutableDictionary.Empty);

    /// <summary>
    /// Registers a specification to be able to be used as a sub/map/key 
    /// specification for a dictionary, sub-specification in a schema 
    /// selection, or referenced by other specifications.
    /// </summary>
    /// <param name="keyword">
    /// The keyword that distinctly identifies the new registered 
    /// specification).
    /// </param>
    /// <param name="createSpecification">
    /// A method to create a new instance of the specification dictionary.
    /// If this returns a new dictionary, that doesn't exactly equal (==)
    /// every time that perfectly equivalent specifications are created, then
    /// the Find* methods for specifications will fail to find the 
    /// specification.
    /// Therefore the create specification must not return new per call
    /// instances of a specification unless the specification is parameterized.
    /// </param>
    /// <returns>
    /// The (unique) keyword that was supplied.
    /// </returns>
    [ExcludeFromCodeCoverage]
    public static Keyword Register(
        Type owner,
        Keyword keyword,
        Func<IImmutableDictionary> createSpecification)
    {
        // Writes to the global Registrations atom. Its lookups are the ones the
        // parameterless-registry overloads of GetRegisteredSpecification and
        // TryGetRegisteredSpecification read.
        return Register(owner, keyword, createSpecification, Registrations);
    }
    
    /// <summary>
    /// Registers a specification to be able to be used as a sub/map/key 
    /// specification for a dictionary, sub-specification in a schema 
    /// selection, or referenced by other specifications.
    /// </summary>
    /// <param name="keyword">
    /// The keyword that distinctly identifies the new registered 
    /// specification).
    /// </param>
    /// <param name="createSpecification">
    /// A method to create a new instance of the specification dictionary.
    /// If this returns a new dictionary, that doesn't exactly equal (==)
    /// every time that perfectly equivalent specifications are created, then
    /// the Find* methods for specifications will fail to find the 
    /// specification.
    /// Therefore the create specification must not return new per call
    /// instances of a specification unless the specification is parameterized.
    /// </param>
    /// <param name="namedRegistrations">
    /// The name of the registrations to register to. It may or may not
    /// exist yet, however it must be an itentifying keyword for the named
    /// registration keyword.
    /// </param>
    /// <returns>
    /// The (unique) keyword that was supplied.
    /// </returns>
    public static Keyword Register(
        Type owner,
        Keyword keyword,
        Keyword namedRegistrations,
        Func<IImmutableDictionary> createSpecification)
    {
        // The named atom is created on demand here. Registering under a new name is therefore
        // enough to make TryGetNamedRegistrations find it afterwards.
        return Register(
            owner,
            keyword,
            createSpecification,
            GetOrCreateNamedRegistrations(namedRegistrations));
    }
    
    /// <summary>
    /// Registers a specification to be able to be used as a sub/map/key 
    /// specification for a dictionary, sub-specification in a schema 
    /// selection, or referenced by other specifications.
    /// </summary>
    /// <param name="keyword">
    /// The keyword that distinctly identifies the new registered 
    /// specification).
    /// </param>
    /// <param name="createSpecification">
    /// A method to create a new instance of the specification dictionary.
    /// If this returns a new dictionary, that doesn't exactly equal (==)
    /// every time that perfectly equivalent specifications are created, then
    /// the Find* methods for specifications will fail to find the 
    /// specification.
    /// Therefore the create specification must not return new per call
    /// instances of a specification unless the specification is parameterized.
    /// </param>
    /// <param name="registrations">
    /// A reference atom for the registration dictionary to use. The default
    /// is the global one, which is written to if this parameter is not
    /// supplied.
    /// </param>
    /// <returns>
    /// The (unique) keyword that was supplied.
    /// </returns>
    public static Keyword Register(
        Type owner,
        Keyword keyword,
        Func<IImmutableDictionary> createSpecification,
        ReferenceAtom<IImmutableDictionary> registrations)
    {
        // The owner's assembly, not the type itself, decides ownership. Two types from the same
        // assembly count as the same owner in CheckIfShouldRegisterNewSpecification.
        return Register(
            keyword,
            createSpecification,
            registrations,
            owner.Assembly);
    }
    
    /// <summary>
    /// Path, name and file version are read before the Swap, so the update function below only
    /// compares strings and builds dictionaries. These three values are both stored on the
    /// registration and stamped into the created specification.
    /// </summary>
    private static Keyword Register(
        Keyword keyword,
        Func<IImmutableDictionary> createSpecification,
        ReferenceAtom<IImmutableDictionary> registrations,
        Assembly owningAssembly)
    {
        // Get path.
        string owningAssemblyPath = owningAssembly.Location;

        // Get name.        
        string owningAssemblyName = owningAssembly.GetName().Name;
        
        // Get version.
        string owningAssemblyFileVersion = 
            FileVersionInfo.GetVersionInfo(
                owningAssembly.Location)
                .FileVersion;

        // NOTE: The FileVersion property can often include non-numeric
        // information, especially in .NET Framework assemblies and
        // pre-release builds. It is typically in the form:
        // MajorVersion.MinorVersion.BuildNumber.Revision[-PreRelease][+BuildMetadata]
        // We can use the Version.Parse as is to parse the file version,
        // but we need to be aware that it may fail if the file version
        // contains any non-numeric characters or is not in the expected
        // format.

        registrations.Swap((regs, kw, createSpec) =>
        {
            // If existing registration is present.
            if (regs.TryGet(kw, out IImmutableDictionary existingRegistration))
            {
                // Check if we should register the new specification.
                bool shouldRegister =
                    CheckIfShouldRegisterNewSpecification(
                        kw,
                        owningAssemblyPath,
                        owningAssemblyName,
                        owningAssemblyFileVersion,
                        existingRegistration);
                        
                // If we should not register the new specification then return
                // the existing registrations.
                if (!shouldRegister)
                {
                    // Returning the snapshot unchanged keeps the earlier registration, including
                    // its CreateSpecification closure and whatever that closure has already
                    // cached.
                    return regs;
                }
            }

            // Caches the specification after the first call.
            IImmutableDictionary[] cache = new IImmutableDictionary[1];
            
            // Creates the registration.
            return regs.Associate(
                kw,
                ImmutableDictionary.Create(
                    // The registration contains the path of the assembly
                    // that registered this.
                    new AssociativeEntry(Keyword.Intern(Namespace, "OwningAssemblyPath"),
                        owningAssemblyPath),

                    // The registration contains the name of the assembly
                    // that registered this.
                    new AssociativeEntry(Keyword.Intern(Namespace, "OwningAssemblyName"),
                        owningAssemblyName),

                    // The registration contains the version of the assembly
                    // that registered this.
                    new AssociativeEntry(Keyword.Intern(Namespace, "OwningAssemblyFileVersion"),
                        owningAssemblyFileVersion),

                    // Here we use a lazily evaluated function to determine the
                    // specification, which takes the owning assemblies path,
                    // name, version and specification keyword to create the
                    // specification.
                    new AssociativeEntry(Keyword.Intern(Namespace, "CreateSpecification"),
                        (Func<IImmutableDictionary>)(() => cache[0] ??= createSpec().Associate(
                            // The keyword must be inserted into the
                            // specification when it is created.
                            OwningAssemblyPath.CreateEntry(
                                owningAssemblyPath),
                            OwningAssemblyName.CreateEntry(
                                owningAssemblyName),
                            OwningAssemblyFileVersion.CreateEntry(
                                owningAssemblyFileVersion),
                            SpecificationKeyword.CreateEntry(kw))))));
        }, keyword, createSpecification);
            
        // Return the keyword for the specification.
        return keyword;
    }

    private static bool CheckIfShouldRegisterNewSpecification(
        Keyword keyword,
        string owningAssemblyPath,
        string owningAssemblyName,
        string owningAssemblyFileVersion,
        IImmutableDictionary existingRegistration)
    {
        // The existing registration is read for all three values up front, because the exception
        // messages below report them.
        string existingOwningAssemblyName =
            OwningAssemblyName.Get(existingRegistration);
        string existingOwningAssemblyFileVersion =
            OwningAssemblyFileVersion.Get(existingRegistration);
        string existingOwningAssemblyPath =
            OwningAssemblyPath.Get(existingRegistration);
            
        // Check if the assembly that owns the existing registration is the
        // same assembly (case insensitive path) that is trying to register
        // the keyword's specification again. If so, throw an error.
        if (string.Equals(
            existingOwningAssemblyPath,
            owningAssemblyPath,
            StringComparison.OrdinalIgnoreCase))
        {
            // The path comparison ignores case, so the same file loaded through differently cased
            // paths is still treated as one assembly re-registering its own keyword.
            throw new ArgumentException(
                    "Cannot register the specification for keyword " +
                    keyword.ToString() +
                    " from assembly '" +
                    owningAssemblyName +
                    "' with file version '" +
                    owningAssemblyFileVersion +
                    "' at location '" +
                    owningAssemblyPath +
                    "' because it is already registered by " +
                    "this assembly.");
        }

        // Check if the assembly that owns the existing registration has
        // the same name as the assembly that's trying to register the keyword's
        // specification.
        if (string.Equals(
            existingOwningAssemblyName,
            owningAssemblyName,
            StringComparison.Ordinal))
        {
            // Check if it has the same version as the assembly that's
            // trying to register the keyword's specification.
            if (string.Equals(
                existingOwningAssemblyFileVersion,
                owningAssemblyFileVersion,
                StringComparison.Ordinal))
            {
                // If so, don't register it again.
                return false;
            }
            
            // Check if it has a version higher than the assembly that's
            // trying to register the keyword's specification.
            Version existingVersion = Version.Parse(
                existingOwningAssemblyFileVersion);
            Version owningVersion = Version.Parse(
                owningAssemblyFileVersion);
                
            // A strictly greater existing version wins. Versions that parse equal but are spelled
            // differently fall through and replace the registration.
            if (existingVersion > owningVersion)
            {
                // If so, don't register it again.
                return false;
            }

            // The version is older, therefore register it again with the
            // new version.
            return true;
        }

        // The name of the assembly is not the same (case sensitive)
        // as the existing registration.  Throw an error.
        throw new ArgumentException(
            "Cannot register the specification for keyword " +
            keyword.ToString() +
            " from assembly '" +
            owningAssemblyName +
            "' with file version '" +
            owningAssemblyFileVersion +
            "' at location '" +
            owningAssemblyPath +
            "' because it is already registered by assembly '" +
            existingOwningAssemblyName +
            "' with file version '" +
            existingOwningAssemblyFileVersion +
            "' at location '" +
            existingOwningAssemblyPath +
            "'.");
    }

    /// <summary>
    /// Gets the keyword that identifies the specification for a constructed 
    /// specification specification.
    /// </summary>
    public static readonly Field<Keyword> SpecificationKeyword =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SpecificationKeyword"),
            () => CreateReference(IsKeywordPredicate)));
        
    /// <summary>
    /// The key that identifies the type of a specification.
    /// 
    /// This may be present in registered specitions or not based on whether
    /// the specification is applied directly to a value and whether or not
    /// it subsequently may apply configuration to the form of the specification
    /// using first or last or some other method.
    /// </summary>
    public static readonly Field<Keyword> SpecificationType =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SpecificationType"),
            () => CreateReference(IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the disposition of a specification.
    /// 
    /// This may be present in registered specitions or not based on whether
    /// the specification is applied directly to a value and whether or not
    /// it subsequently may apply configuration to the form of the specification
    /// using first or last or some other method.
    /// 
    /// This defines whether the specification should be applied to just the
    /// associated value, to the keys on the specification subjects if it is a 
    /// dictionary, or the indexes on the subjecsts if the subject is a set, 
    /// vector or linked list.
    /// </summary>
    public static readonly Field<Keyword> SpecificationDisposition =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SpecificationDisposition"),
            () => CreateReference(IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the predicate type of a predicate
    /// specification.
    /// </summary>
    public static readonly Field<Keyword> PredicateType =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "PredicateType"),
            () => CreateReference(IsKeywordPredicate)));
            
    /// <summary>
    /// The key that identifies the required keywords for a map specification.
    /// </summary>
    public static readonly Field<IImmutableSet> RequiredKeywords =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "RequiredKeywords"),
            () => CreateIsIImmutableSetPredicate(
                IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the optional keywords for a map specification.
    /// </summary>
    public static readonly Field<IImmutableSet> OptionalKeywords =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "OptionalKeywords"),
            () => CreateIsIImmutableSetPredicate(
                IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies a specification that another specification 
    /// references.
    /// </summary>
    public static readonly Field<Keyword> ReferencedSpecification =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "ReferencedSpecification"),
            () => CreateReference(IsKeywordPredicate)));
            
    /// <summary>
    /// The key that identifies the minimum date/time value for a range
    /// specification.
    /// </summary>
    public static readonly Field<DateTime> MinimumDateTimeValue =
        new Field<DateTime>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MinimumDateTimeValue"),
            () => CreateReference(IsDateTimePredicate)));

    /// <summary>
    /// The key that identifies the maximum date/time value for a range
    /// specification.
    /// </summary>
    public static readonly Field<DateTime> MaximumDateTimeValue =
        new Field<DateTime>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MaximumDateTimeValue"),
            () => CreateReference(IsDateTimePredicate)));

    /// <summary>
    /// The key that identifies the minimum signed integer value for a range
    /// specification.
    /// </summary>
    public static readonly Field<long> MinimumSignedIntegerValue =
        new Field<long>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MinimumSignedIntegerValue"),
            () => CreateReference(IsInt64Predicate)));

    /// <summary>
    /// The key that identifies the maximum signed integer value for a range
    /// specification.
    /// </summary>
    public static readonly Field<long> MaximumSignedIntegerValue =
        new Field<long>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MaximumSignedIntegerValue"),
            () => CreateReference(IsInt64Predicate)));

    /// <summary>
    /// The key that identifies the minimum unsigned integer value for a range
    /// specification.
    /// </summary>
    public static readonly Field<ulong> MinimumUnsignedIntegerValue =
        new Field<ulong>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MinimumUnsignedIntegerValue"),
            () => CreateReference(IsUInt64Predicate)));

    /// <summary>
    /// The key that identifies the maximum unsigned integer value for a range
    /// specification.
    /// </summary>
    public static readonly Field<ulong> MaximumUnsignedIntegerValue =
        new Field<ulong>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MaximumUnsignedIntegerValue"),
            () => CreateReference(IsUInt64Predicate)));

    /// <summary>
    /// The key that identifies the minimum length value for a collection
    /// specification.
    /// </summary>
    public static readonly Field<int> MinimumLength =
        new Field<int>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MinimumLength"),
            () => CreateReference(IsInt32Predicate)));

    /// <summary>
    /// The key that identifies the maximum length value for a collection
    /// specification.
    /// </summary>
    public static readonly Field<int> MaximumLength =
        new Field<int>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "MaximumLength"),
            () => CreateReference(IsInt32Predicate)));
            
    /// <summary>
    /// The key that identifies the regular expression for the whole value
    /// (it must all match) for a string specification.
    /// </summary>
    public static readonly Field<Regex> RegularExpression =
        new Field<Regex>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "RegularExpression"),
            () => CreateIsTypePredicate(typeof(Regex))));
            
    /// <summary>
    /// The key that identifies the type for a .NET type predicate.
    /// </summary>
    public static readonly Field<Type> Type =
        new Field<Type>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "Type"),
            () => CreateIsTypePredicate(typeof(Type))));
            
    /// <summary>
    /// The key that identifies a custom predicate used to validate a value
    /// against a custom function
    /// </summary>
    public static readonly Field<Func<object, bool>> CustomPredicate =
        new Field<Func<object, bool>>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "CustomPredicate"),
            () => CreateIsTypePredicate(typeof(Func<object, bool>))));
            
    /// <summary>
    /// The key that identifies the in-line specification for a key
    /// specification for dictionaries (required or optional), or the referenced
    /// specification for the key specification keyword in place of the actual
    /// in-line specification for the key specification.
    /// </summary>
    public static readonly Field<IImmutableDictionary> KeySpecification =
        new Field<IImmutableDictionary>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "KeySpecification"),
            () => CreateReference(IsIImmutableDictionaryPredicate)));

    /// <summary>
    /// The key that identifies the referenced keyword for a key
    /// specification for dictionaries (required or optional), in place of
    /// a specification for that individual reference. It is invalid to
    /// refer to a specification that also is a key sepcification keyword. If
    /// a sub-specification would be both, it must a specification that is not
    /// just the keyword or must be defined using inline specification.
    /// </summary>
    public static readonly Field<Keyword> KeySpecificationKeyword =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "KeySpecificationKeyword"),
            () => CreateReference(IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the in-line specification for a element
    /// specification for dictionaries (required or optional), or the referenced
    /// specification for the element specification keyword in place of the actual
    /// in-line specification for the element specification.
    /// </summary>
    public static readonly Field<IImmutableDictionary> ElementSpecification =
        new Field<IImmutableDictionary>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "ElementSpecification"),
            () => CreateReference(IsIImmutableDictionaryPredicate)));

    /// <summary>
    /// The key that identifies the referenced keyword for an element
    /// specification for dictionaries (required or optional), in place of
    /// a specification for that individual reference. It is invalid to
    /// refer to a specification that also is an element sepcification keyword. 
    /// If a sub-specification would be both, it must a specification that is 
    /// not just the keyword or must be defined using inline specification.
    /// </summary>
    public static readonly Field<Keyword> ElementSpecificationKeyword =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "ElementSpecificationKeyword"),
            () => CreateReference(IsKeywordPredicate)));
            
    /// <summary>
    /// The key that idenifies the subordinate specifications for a schema
    /// selection specification.
    /// </summary>
    public static readonly Field<IImmutableDictionary> SubSpecifications =
        new Field<IImmutableDictionary>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SubSpecifications"),
            () => CreateReference(IsIImmutableDictionaryPredicate)));
    
    /// <summary>
    /// The key that identifies a set of the allowed values.
    /// </summary>
    public static readonly Field<IImmutableSet> AllowedValues =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "AllowedValues"),
            () => CreateReference(IsIImmutableSetPredicate)));
            
    /// <summary>
    /// The key that identifies the keywords that refer to the conditional
    /// specifications to validate against individually.
    /// </summary>
    public static readonly Field<IImmutableSet> ConditionalSpecificationKeywords =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "ConditionalSpecificationKeywords"),
            () => CreateIsIImmutableSetPredicate(
                IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the in-line sub/conditional
    /// specifications to validate against individually.
    /// </summary>
    public static readonly Field<IImmutableSet> ConditionalSpecifications =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "ConditionalSpecifications"),
            () => CreateIsIImmutableSetPredicate(
                IsIImmutableDictionaryPredicate)));

    /// <summary>
    /// The key that identifies the path of the owning assembly.
    /// </summary>
    public static readonly Field<string> OwningAssemblyPath =
        new Field<string>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "OwningAssemblyPath"),
            () => CreateReference(IsStringPredicate)));


    /// <summary>
    /// The key that identifies the name of the owning assembly.
    /// </summary>
    public static readonly Field<string> OwningAssemblyName =
        new Field<string>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "OwningAssemblyName"),
            () => CreateReference(IsStringPredicate)));

    /// <summary>
    /// The key that identifies the file version of the owning assembly.
    /// </summary>
    public static readonly Field<string> OwningAssemblyFileVersion =
        new Field<string>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "OwningAssemblyFileVersion"),
            () => CreateReference(IsStringPredicate)));

    /// <summary>
    /// The key that identifies a function to create the complete specification
    /// for a specification.
    /// </summary>
    public static readonly Field<Func<IImmutableDictionary>> CreateSpecification =
        new Field<Func<IImmutableDictionary>>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "CreateSpecification"),
            () => CreateIsTypePredicate(typeof(Func<IImmutableDictionary>))));

    /// <summary>
    /// The key that identifies whether the specification is parameterized.
    /// </summary>
    public static readonly Field<bool> Parameterized =
        new Field<bool>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "Parameterized"),
            () => CreateReference(IsBooleanPredicate)));

    /// <summary>
    /// The key that identifies the what .NET Type(s) the predicate can
    /// apply to.
    /// </summary>
    public static readonly Field<IImmutableSet> DotNetTypes =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "DotNetTypes"),
            () => CreateIsIImmutableSetPredicate(
                CreateIsTypePredicate(typeof(Type)))));
            
    /// <summary>
    /// The key that identifies the specific .NET Type when 
    /// there only is only one possibility when a spec could be applied
    /// to otherwise.
    /// </summary>
    public static readonly Field<Type> SolitaryDotNetType =
        new Field<Type>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SolitaryDotNetType"),
            () => CreateIsTypePredicate(typeof(Type))));
        
    /// <summary>
    /// The key that identifies the specification types that the new
    /// specification specifies that are produced by the specification, 
    /// defaulting or otherwise, that was used to create the specification.
    /// 
    /// Different from the dot net type(s) because a specification can
    /// produce specifications.
    /// </summary>
    public static readonly Field<IImmutableSet> EffectiveSpecificationTypes =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "EffectiveSpecificationTypes"),
            () => CreateIsIImmutableSetPredicate(
                IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies specific specification type when there 
    /// is only one possibility.
    /// </summary>
    public static readonly Field<Keyword> SolitaryEffectiveSpecificationType =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SolitaryEffectiveSpecificationType"),
            () => CreateReference(IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies the specification dispositions that the new
    /// specification specifies that are produced by the specification, 
    /// defaulting or otherwise, that was used to create the specification.
    /// </summary>
    public static readonly Field<IImmutableSet> EffectiveSpecificationDispositions =
        new Field<IImmutableSet>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "EffectiveSpecificationDispositions"),
            () => CreateIsIImmutableSetPredicate(
                IsKeywordPredicate)));

    /// <summary>
    /// The key that identifies specific disposition type when there 
    /// is only one possibility.
    /// </summary>
    public static readonly Field<Keyword> SolitaryEffectiveSpecificationDisposition =
        new Field<Keyword>(Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "SolitaryEffectiveSpecificationDisposition"),
            () => CreateReference(IsKeywordPredicate)));

    /// <summary>
    /// The specification types used to validate a predicate.
    /// </summary>
    private static readonly IImmutableSet s_predicateSpecificationTypes =
        ImmutableSet.Create(
            SpecificationTypes.Predicate);

    /// <summary>
    /// The specification types used to validate a schema.
    /// </summary>
    private static readonly IImmutableSet s_schemeSpecificationTypes =
        ImmutableSet.Create(
            SpecificationTypes.Schema);
            
    /// <summary>
    /// The specification types used to validate a schema selection.
    /// </summary>
    private static readonly IImmutableSet s_schemeSelectionSpecificationTypes =
        ImmutableSet.Create(
            SpecificationTypes.SchemaSelection);

    /// <summary>
    /// The specification types used to validate a structure.
    /// </summary>
    private static readonly IImmutableSet s_structureSpecificationTypes =
        ImmutableSet.Create(
            SpecificationTypes.Structure);

    /// <summary>
    /// The specification dispositions used to validate a predicative
    /// specification.
    /// </summary>
    private static readonly IImmutableSet s_predicativeSpecificationDispositions =
        ImmutableSet.Create(
            SpecificationDispositions.Predicative);

    /// <summary>
    /// The specification dispositions used to validate a structural
    /// specification.
    /// </summary>
    private static readonly IImmutableSet s_structuralSpecificationDispositions =
        ImmutableSet.Create(
            SpecificationDispositions.Structural);

    /// <summary>
    /// The keyword for an any predicate that allows any type of value.
    /// </summary>
    public static readonly Keyword IsAnyPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsAnyPredicate"),
            () => CreatePredicate(
                Predicates.IsAny,
                s_AllTypes,
                null));

    /// <summary>
    /// The keyword for a null predicate.
    /// </summary>
    public static readonly Keyword IsNullPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsNullPredicate"),
            () => CreatePredicate(
                Predicates.IsNull,
                s_NullTypes,
                s_NullType));

    /// <summary>
    /// .NET type corresponding to a IImmutableDictionary implementation.
    /// </summary>
    private static readonly Type s_IImmutableDictionaryType =
        typeof(IImmutableDictionary);

    /// <summary>
    /// .NET type corresponding to a IImmutableSet implementation.
    /// </summary>
    private static readonly Type s_IImmutableSetType =
        typeof(IImmutableSet);

    /// <summary>
    /// .NET type corresponding to a IImmutableList implementation.
    /// </summary>
    private static readonly Type s_IImmutableListType =
        typeof(IImmutableList);

    /// <summary>
    /// .NET type corresponding to a IImmutableLinkedList implementation.
    /// </summary>
    private static readonly Type s_IImmutableLinkedListType =
        typeof(IImmutableLinkedList);

    /// <summary>
    /// .NET type corresponding to a bool.
    /// </summary>
    private static readonly Type s_BooleanType = typeof(bool);

    /// <summary>
    /// .NET type corresponding to a sbyte.
    /// </summary>
    private static readonly Type s_Int8Type = typeof(sbyte);

    /// <summary>
    /// .NET type corresponding to a byte.
    /// </summary>
    private static readonly Type s_UInt8Type = typeof(byte);

    /// <summary>
    /// .NET type corresponding to a short.
    /// </summary>
    private static readonly Type s_Int16Type = typeof(short);

    /// <summary>
    /// .NET type corresponding to a ushort.
    /// </summary>
    private static readonly Type s_UInt16Type = typeof(ushort);

    /// <summary>
    /// .NET type corresponding to a int.
    /// </summary>
    private static readonly Type s_Int32Type = typeof(int);

    /// <summary>
    /// .NET type corresponding to a uint.
    /// </summary>
    private static readonly Type s_UInt32Type = typeof(uint);

    /// <summary>
    /// .NET type corresponding to a long.
    /// </summary>
    private static readonly Type s_Int64Type = typeof(long);

    /// <summary>
    /// .NET type corresponding to a ulong.
    /// </summary>
    private static readonly Type s_UInt64Type = typeof(ulong);

    /// <summary>
    /// .NET type corresponding to a BigInteger.
    /// </summary>
    private static readonly Type s_BigIntegerType = typeof(BigInteger);

    /// <summary>
    /// .NET type corresponding to a DateTime.
    /// </summary>
    private static readonly Type s_DateTimeType = typeof(DateTime);

    /// <summary>
    /// .NET type corresponding to a Guid.
    /// </summary>
    private static readonly Type s_GuidType = typeof(Guid);

    /// <summary>
    /// .NET type corresponding to a float.
    /// </summary>
    private static readonly Type s_SingleType = typeof(float);

    /// <summary>
    /// .NET type corresponding to a double.
    /// </summary>
    private static readonly Type s_DoubleType = typeof(double);

    /// <summary>
    /// .NET type corresponding to a string.
    /// </summary>
    private static readonly Type s_StringType = typeof(string);

    /// <summary>
    /// .NET type corresponding to a char.
    /// </summary>
    private static readonly Type s_CharacterType = typeof(char);

    /// <summary>
    /// .NET type corresponding to a Keyword.
    /// </summary>
    private static readonly Type s_KeywordType = typeof(Keyword);

    /// <summary>
    /// .NET type corresponding to a Symbol.
    /// </summary>
    private static readonly Type s_SymbolType = typeof(Symbol);

    /// <summary>
    /// .NET type corresponding to an object.
    /// </summary>
    private static readonly Type s_ObjectType = typeof(object);

    /// <summary>
    /// .NET type corresponding to a NullType.
    /// </summary>
    private static readonly Type s_NullType = typeof(NullType);

    /// <summary>
    /// .NET type corresponding to a set that contains a IImmutableDictionary
    /// type.
    /// </summary>
    private static readonly IImmutableSet s_IImmutableDictionaryTypes =
        ImmutableSet.Create(s_IImmutableDictionaryType);
        
    /// <summary>
    /// .NET type corresponding to a set that contains a IImmutableSet type.
    /// </summary>
    private static readonly IImmutableSet s_IImmutableSetTypes =
        ImmutableSet.Create(s_IImmutableSetType);

    /// <summary>
    /// .NET type corresponding to a set that contains a IImmutableList type.
    /// </summary>
    private static readonly IImmutableSet s_IImmutableListTypes =
        ImmutableSet.Create(s_IImmutableListType);

    /// <summary>
    /// .NET type corresponding to a set that contains a IImmutableLinkedList
    /// type.
    /// </summary>
    private static readonly IImmutableSet s_IImmutableLinkedListTypes = 
        ImmutableSet.Create(s_IImmutableLinkedListType);
        
    /// <summary>
    /// .NET type corresponding  to a set that contains a bool type.
    /// </summary>
    private static readonly IImmutableSet s_BooleanTypes =
        ImmutableSet.Create(s_BooleanType);

    /// <summary>
    /// .NET type corresponding to a set that contains a sbyte type.
    /// </summary>
    private static readonly IImmutableSet s_Int8Types =
        ImmutableSet.Create(s_Int8Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a byte type.
    /// </summary>
    private static readonly IImmutableSet s_UInt8Types =
        ImmutableSet.Create(s_UInt8Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a short type.
    /// </summary>
    private static readonly IImmutableSet s_Int16Types =
        ImmutableSet.Create(s_Int16Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a ushort type.
    /// </summary>
    private static readonly IImmutableSet s_UInt16Types =
        ImmutableSet.Create(s_UInt16Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a int type.
    /// </summary>
    private static readonly IImmutableSet s_Int32Types =
        ImmutableSet.Create(s_Int32Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a uint type.
    /// </summary>
    private static readonly IImmutableSet s_UInt32Types =
        ImmutableSet.Create(s_UInt32Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a long type.
    /// </summary>
    private static readonly IImmutableSet s_Int64Types =
        ImmutableSet.Create(s_Int64Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a ulong type.
    /// </summary>
    private static readonly IImmutableSet s_UInt64Types =
        ImmutableSet.Create(s_UInt64Type);

    /// <summary>
    /// .NET type corresponding to a set that contains a BigInteger type.
    /// </summary>
    private static readonly IImmutableSet s_BigIntegerTypes =
        ImmutableSet.Create(s_BigIntegerType);

    /// <summary>
    /// .NET type corresponding to a set that contains a DateTime type.
    /// </summary>
    private static readonly IImmutableSet s_DateTimeTypes =
        ImmutableSet.Create(s_DateTimeType);

    /// <summary>
    /// .NET type corresponding to a set that contains a Guid type.
    /// </summary>
    private static readonly IImmutableSet s_GuidTypes =
        ImmutableSet.Create(s_GuidType);

    /// <summary>
    /// .NET type corresponding to a set that contains a float type.
    /// </summary>
    private static readonly IImmutableSet s_SingleTypes =
        ImmutableSet.Create(s_SingleType);

    /// <summary>
    /// .NET type corresponding to a set that contains a double type.
    /// </summary>
    private static readonly IImmutableSet s_DoubleTypes =
        ImmutableSet.Create(s_DoubleType);

    /// <summary>
    /// .NET type corresponding to a set that contains a string type.
    /// </summary>
    private static readonly IImmutableSet s_StringTypes =
        ImmutableSet.Create(s_StringType);

    /// <summary>
    /// .NET type corresponding to a set that contains a char type.
    /// </summary>
    private static readonly IImmutableSet s_CharacterTypes =
        ImmutableSet.Create(s_CharacterType);

    /// <summary>
    /// .NET type corresponding to a set that contains a Keyword type.
    /// </summary>
    private static readonly IImmutableSet s_KeywordTypes =
        ImmutableSet.Create(s_KeywordType);

    /// <summary>
    /// .NET type corresponding to a set that contains a Symbol type.
    /// </summary>
    private static readonly IImmutableSet s_SymbolTypes =
        ImmutableSet.Create(s_SymbolType);

    /// <summary>
    /// .NET type corresponding to a set that contains an object type.
    /// </summary>
    private static readonly IImmutableSet s_ObjectTypes =
        ImmutableSet.Create(s_ObjectType);

    /// <summary>
    /// .NET type corresponding to a set that contains a NullType type.
    /// </summary>
    private static readonly IImmutableSet s_NullTypes =
        ImmutableSet.Create(s_NullType);
    
    /// <summary>
    /// .NET types corresponding to all types.
    /// </summary>
    private static readonly IImmutableSet s_AllTypes =
        ImmutableSet.Create(
            new object[]
            {
                typeof(NullType),
                typeof(object)
            });

    /// <summary>
    /// Each built-in predicate registers a lambda rather than a built dictionary. CreatePredicate
    /// therefore runs only when the specification is first looked up, after the type fields it
    /// reads have been initialised. The set passed is the DotNetTypes entry, and the single type is
    /// the SolitaryDotNetType entry for the same type.
    /// </summary>
    public static readonly Keyword IsBooleanPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsBooleanPredicate"),
            () => CreatePredicate(
                Predicates.IsBoolean,
                s_BooleanTypes,
                s_BooleanType));

    /// <summary>
    /// Same pattern as IsBooleanPredicate: a one-type set plus the same type as the solitary type.
    /// </summary>
    public static readonly Keyword IsGuidPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsGuidPredicate"),
            () => CreatePredicate(
                Predicates.IsGuid,
                s_GuidTypes,
                s_GuidType));
            
    /// <summary>
    /// Most key fields in this class reference this predicate through CreateReference, so they all
    /// resolve to the Keyword type.
    /// </summary>
    public static readonly Keyword IsKeywordPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsKeywordPredicate"),
            () => CreatePredicate(
                Predicates.IsKeyword,
                s_KeywordTypes,
                s_KeywordType));
    
    /// <summary>
    /// One-type predicate for Symbol values.
    /// </summary>
    public static readonly Keyword IsSymbolPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsSymbolPredicate"),
            () => CreatePredicate(
                Predicates.IsSymbol,
                s_SymbolTypes,
                s_SymbolType));
                
    /// <summary>
    /// Unparameterised form. The ranged form is CreateIsDateTimePredicate(min, max).
    /// </summary>
    public static readonly Keyword IsDateTimePredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsDateTimePredicate"),
            () => CreatePredicate(
                Predicates.IsDateTime,
                s_DateTimeTypes,
                s_DateTimeType));

    /// <summary>
    /// One-type predicate for char values.
    /// </summary>
    public static readonly Keyword IsCharacterPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsCharacterPredicate"),
            () => CreatePredicate(
                Predicates.IsCharacter,
                s_CharacterTypes,
                s_CharacterType));

    /// <summary>
    /// Unparameterised form. The length and regex forms are built by CreateIsStringPredicate
    /// overloads.
    /// </summary>
    public static readonly Keyword IsStringPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsStringPredicate"),
            () => CreatePredicate(
                Predicates.IsString,
                s_StringTypes,
                s_StringType));

    /// <summary>
    /// The type fields are named by bit width, so byte uses s_UInt8Types.
    /// </summary>
    public static readonly Keyword IsBytePredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsBytePredicate"),
            () => CreatePredicate(
                Predicates.IsByte,
                s_UInt8Types,
                s_UInt8Type));

    /// <summary>
    /// One-type predicate for ushort values.
    /// </summary>
    public static readonly Keyword IsUInt16Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsUInt16Predicate"),
            () => CreatePredicate(
                Predicates.IsUInt16,
                s_UInt16Types,
                s_UInt16Type));

    /// <summary>
    /// One-type predicate for uint values.
    /// </summary>
    public static readonly Keyword IsUInt32Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsUInt32Predicate"),
            () => CreatePredicate(
                Predicates.IsUInt32,
                s_UInt32Types,
                s_UInt32Type));

    /// <summary>
    /// Also used by the unsigned range key fields, MinimumUnsignedIntegerValue and
    /// MaximumUnsignedIntegerValue.
    /// </summary>
    public static readonly Keyword IsUInt64Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsUInt64Predicate"),
            () => CreatePredicate(
                Predicates.IsUInt64,
                s_UInt64Types,
                s_UInt64Type));

    /// <summary>
    /// sbyte uses the s_Int8 type fields.
    /// </summary>
    public static readonly Keyword IsSBytePredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsSBytePredicate"),
            () => CreatePredicate(
                Predicates.IsSByte,
                s_Int8Types,
                s_Int8Type));

    /// <summary>
    /// One-type predicate for short values.
    /// </summary>
    public static readonly Keyword IsInt16Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsInt16Predicate"),
            () => CreatePredicate(
                Predicates.IsInt16,
                s_Int16Types,
                s_Int16Type));

    /// <summary>
    /// Also used by MinimumLength and MaximumLength, so lengths are checked as int.
    /// </summary>
    public static readonly Keyword IsInt32Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsInt32Predicate"),
            () => CreatePredicate(
                Predicates.IsInt32,
                s_Int32Types,
                s_Int32Type));

    /// <summary>
    /// Also used by the signed range key fields, MinimumSignedIntegerValue and
    /// MaximumSignedIntegerValue.
    /// </summary>
    public static readonly Keyword IsInt64Predicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsInt64Predicate"),
            () => CreatePredicate(
                Predicates.IsInt64,
                s_Int64Types,
                s_Int64Type));

    /// <summary>
    /// One-type predicate for BigInteger values.
    /// </summary>
    public static readonly Keyword IsBigIntegerPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsBigIntegerPredicate"),
            () => CreatePredicate(
                Predicates.IsBigInteger,
                s_BigIntegerTypes,
                s_BigIntegerType));

    /// <summary>
    /// One-type predicate for float values.
    /// </summary>
    public static readonly Keyword IsSinglePredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsSinglePredicate"),
            () => CreatePredicate(
                Predicates.IsSingle,
                s_SingleTypes,
                s_SingleType));

    /// <summary>
    /// One-type predicate for double values.
    /// </summary>
    public static readonly Keyword IsDoublePredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsDoublePredicate"),
            () => CreatePredicate(
                Predicates.IsDouble,
                s_DoubleTypes,
                s_DoubleType));

    /// <summary>
    /// Referenced by KeySpecification, ElementSpecification and SubSpecifications.
    /// GetSpecificationFromPredicate also treats this predicate type as a dictionary whose keys and
    /// elements can be walked.
    /// </summary>
    public static readonly Keyword IsIImmutableDictionaryPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsIImmutableDictionaryPredicate"),
            () => CreatePredicate(
                Predicates.IsIImmutableDictionary,
                s_IImmutableDictionaryTypes,
                s_IImmutableDictionaryType));

    /// <summary>
    /// The path walk treats this predicate type as indexable by position.
    /// </summary>
    public static readonly Keyword IsIImmutableListPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsIImmutableListPredicate"),
            () => CreatePredicate(
                Predicates.IsIImmutableList,
                s_IImmutableListTypes,
                s_IImmutableListType));

    /// <summary>
    /// The path walk validates a set step against both the index specification and the key
    /// specification.
    /// </summary>
    public static readonly Keyword IsIImmutableSetPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsIImmutableSetPredicate"),
            () => CreatePredicate(
                Predicates.IsIImmutableSet,
                s_IImmutableSetTypes,
                s_IImmutableSetType));

    /// <summary>
    /// The path walk treats this predicate type like a list.
    /// </summary>
    public static readonly Keyword IsIImmutableLinkedListPredicate =
        Register(
            typeof(Spec),
            Keyword.Intern(Namespace, "IsIImmutableLinkedListPredicate"),
            () => CreatePredicate(
                Predicates.IsIImmutableLinkedList,
                s_IImmutableLinkedListTypes,
                s_IImmutableLinkedListType));

    
    /// <summary>
    /// Creates a structure specification from a set of required keywords.
    /// </summary>
    /// 
    /// <remarks>
    /// Structure specifications are always structural, they always require
    /// and identify the same effective specification disposition and types,
    /// and the IImmutableDictionary .NET type.  Any further restrictions
    /// on must be configured through a conditional specification on a
    /// keyword defined in a broader scope, such as the top level or higher in
    /// value specification dictionary hierarchy.
    /// </remarks>
    /// <param name="requiredKeywords">
    /// The keywords that must be present in the value for it to be valid.
    /// </param>
    /// <param name="optionalKeywords">
    /// The keywords that may or may not be present in the value for it to 
    /// be valid.
    /// </param>
    /// <returns>
    /// The specification that when evaluated with a value will do the following:
    /// 1. It will check if it is an IImmutableDictionary .NET type instance
    ///    and if not, it will immediately return invalid.
    /// 2. If it is an IImmutableDictionary .NET type instance it will check if
    ///    it contains all of the keywords identified as being required.
    ///    If not it will return with a diagnostic that specifies which
    ///    required keywords are missing.
    /// 3. If it is a valid IImmutableDictionary it will once again evaluate
    ///    the specification on it with a timeout to check for infinte
    ///    recursion.
    /// </returns>
    public static IImmutableDictionary CreateStructure(
        IEnumerable<object> requiredKeywords,
        IEnumerable<object> optionalKeywords)
    {
        // CreateEntryWhen drops the required or optional entry when its set is empty, so an absent
        // key means "none". Duplicate keywords collapse in the set. Each solitary entry mirrors
        // its one-element set, so readers can take either form. A non-keyword element throws
        // ArgumentException naming the offending parameter.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                SpecificationTypes.Structure),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural),

            RequiredKeywords.CreateEntryWhen(
                ImmutableSet.Create(
                    requiredKeywords.Select(
                        obj => ConvertObjectToKeyword(
                            obj,
                            nameof(requiredKeywords)))),
                @set => @set.Count > 0),

            OptionalKeywords.CreateEntryWhen(
                ImmutableSet.Create(
                    optionalKeywords.Select(
                        obj => ConvertObjectToKeyword(
                            obj,
                            nameof(optionalKeywords)))),
                @set => @set.Count > 0),
                
            DotNetTypes.CreateEntry(
                s_IImmutableDictionaryTypes),
                
            SolitaryDotNetType.CreateEntry(
                s_IImmutableDictionaryType),

            EffectiveSpecificationTypes.CreateEntry(
                s_structureSpecificationTypes),
                
            SolitaryEffectiveSpecificationType.CreateEntry(
                SpecificationTypes.Structure),

            EffectiveSpecificationDispositions.CreateEntry(
                s_structuralSpecificationDispositions),
                
            SolitaryEffectiveSpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural));
    }

    /// <summary>
    /// Creates a structure specification from a set of required keywords.
    /// </summary>
    /// 
    /// <remarks>
    /// Structure specifications are always structural, they always require
    /// and identify the same effective specification disposition and types,
    /// and the IImmutableDictionary .NET type.  Any further restrictions
    /// on must be configured through a conditional specification on a
    /// keyword defined in a broader scope, such as the top level or higher in
    /// value specification dictionary hierarchy.
    /// </remarks>
    /// <param name="requiredKeywords">
    /// The keywords that must be present in the value for it to be valid.
    /// </param>
    /// <returns>
    /// The specification that when evaluated with a value will do the following:
    /// 1. It will check if it is an IImmutableDictionary .NET type instance
    ///    and if not, it will immediately return invalid.
    /// 2. If it is an IImmutableDictionary .NET type instance it will check if
    ///    it contains all of the keywords identified as being required.
    ///    If not it will return with a diagnostic that specifies which
    ///    required keywords are missing.
    /// 3. If it is a valid IImmutableDictionary it will once again evaluate
    ///    the specification on it with a timeout to check for infinte
    ///    recursion.
    /// </returns>
    public static IImmutableDictionary CreateStructure(
        IEnumerable<object> requiredKeywords)
    {
        // Same as the two-argument form with no optional keywords, so no OptionalKeywords entry is
        // written.
        return CreateStructure(
            requiredKeywords,
            Array.Empty<object>());
    }

    /// <summary>
    /// Creates a structure specification from a set of required keywords.
    /// </summary>
    /// 
    /// <remarks>
    /// Structure specifications are always structural, they always require
    /// and identify the same effective specification disposition and types,
    /// and the IImmutableDictionary .NET type.  Any further restrictions
    /// on must be configured through a conditional specification on a
    /// keyword defined in a broader scope, such as the top level or higher in
    /// value specification dictionary hierarchy.
    /// </remarks>
    /// <param name="requiredKeywords">
    /// The keywords that must be present in the value for it to be valid.
    /// </param>
    /// <returns>
    /// The specification that when evaluated with a value will do the following:
    /// 1. It will check if it is an IImmutableDictionary .NET type instance
    ///    and if not, it will immediately return invalid.
    /// 2. If it is an IImmutableDictionary .NET type instance it will check if
    ///    it contains all of the keywords identified as being required.
    ///    If not it will return with a diagnostic that specifies which
    ///    required keywords are missing.
    /// 3. If it is a valid IImmutableDictionary it will once again evaluate
    ///    the specification on it with a timeout to check for infinte
    ///    recursion.
    /// </returns>
    public static IImmutableDictionary CreateStructure(
        params object[] requiredKeywords)
    {
        // The params form. Passing no arguments yields a structure with no RequiredKeywords entry
        // at all.
        return CreateStructure(
            requiredKeywords,
            Array.Empty<object>());
    }

    /// <summary>
    /// Creates a schema: a structure specification that references conditional 
    /// specifications in subsequent validation checks if the primary structure 
    /// validation is valid.
    /// </summary>
    /// <param name="referencedKeywords">
    /// The optional keywords that reference specifications, that when satisfied, 
    /// will result in the value being valid. The specifications will be checked
    /// and must identify all required keywords and validate against all keywords 
    /// for the ones you want validated with the value.
    /// Keywords not identified in any of the referenced specifications will 
    /// not be checked against the value, and are allowed anyhow.
    /// </param>
    /// <returns>
    /// The schema specification that when evaluated with a value will 
    /// do the following:
    /// 1. It will check if it is an IImmutableDictionary .NET type instance
    ///    and if not, it will immediately return invalid.
    /// 2. If it is an IImmutableDictionary .NET type instance it will check if
    ///    it contains none of the keywords identified as being required, as 
    ///    in a wildcard - always present - specification.
    /// 3. If it is a valid IImmutableDictionary it will then check all of the 
    ///    keywords that exist on the IImmutableDictionary against the schema 
    ///    specification evaluated as a wildcard schema selection.
    ///    If any keyword is invalid it will report invalid for that keyword
    ///    but it will continue to evaluate the rest of the keywords and
    ///    it will return with an aggregated diagnostic that specifies which
    ///    keywords were invalid.
    ///    On valid it will update the dictionary of keywords to pass to the
    ///    next step with a potentially new value of the keyword, if it was 
    ///    replaced during specific schema selection specification.
    /// 4. If it is a valid IImmutableDictionary where all keywords are valid,
    ///    it will check to make sure that all required keywords are present
    ///    in the dictionary of keywords, as it may contain keywords that 
    ///    were filtered during the schema selection specification
    ///    evaluation (i.e. not specified and not validated). If they are not
    ///    present it will return with a diagnostic that specifies which
    ///    required keywords are missing.
    /// 5. If it is a valid IImmutableDictionary where all required keywords 
    ///    are present, it will check all configured keywords in the 
    ///    conditional requirements specifications. This consumes
    ///    the adjusted/reified dictionary from the effect of the schema
    ///    selection specification evaluation (mostly filtering keywords,
    ///    but also """defaulting""" some keywords, based on the successful
    ///    contents of conditional requirements specifications), and thus
    ///    as soon as a keyword fails a conditional requirements specification,
    ///    it will immediately be treated as invalid, and return an
    ///    aggregated diagnostic that specifies which
    ///    keywords were invalid.
    ///    On valid it will produce the final adjusted/reified IImmutableDictionary
    ///    as the final adjusted/reified value in the diagnostic.  It must
    ///    always be the case that an IImmutableDictionary is produced, even if
    ///    it is the same as the input value (i.e. no adjustment was made.) 
    ///    This allows the conform operation on the schema specifcation to
    ///    be clean/simple because the implementation of that method will always
    ///    expect to use the final value supplied in  any diagnostic that is
    ///    produced return true.
    ///    
    ///    This uses the same algorithm as keywords specified in an inline
    ///    structure specification - (See create structure), an
    ///    in-line sub/conditional specification, or a referenced
    ///    sub/conditional specification (all represented through a keyword  
    ///    reference).
    /// </returns>
    public static IImmutableDictionary CreateSchema(
        IEnumerable<object> referencedKeywords)
    {
        // Unlike CreateStructure, the OptionalKeywords entry is always written here, even when the
        // set is empty. The referenced keywords are recorded as optional, never as required.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                SpecificationTypes.Schema),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural),

            OptionalKeywords.CreateEntry(
                ImmutableSet.Create(
                    referencedKeywords.Select(
                        obj => ConvertObjectToKeyword(
                obj,
                            nameof(referencedKeywords))))),
                            
            DotNetTypes.CreateEntry(
                s_IImmutableDictionaryTypes),
                
            SolitaryDotNetType.CreateEntry(
                s_IImmutableDictionaryType),
                
            EffectiveSpecificationTypes.CreateEntry(
                s_schemeSpecificationTypes),
                
            SolitaryEffectiveSpecificationType.CreateEntry(
                SpecificationTypes.Schema),
                
            EffectiveSpecificationDispositions.CreateEntry(
                s_structuralSpecificationDispositions),
                
            SolitaryEffectiveSpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural));
    }
    
    /// <summary>
    /// Creates a schema: a structure specification that references conditional 
    /// specifications in subsequent validation checks if the primary structure 
    /// validation is valid.
    /// </summary>
    /// <param name="referencedKeywords">
    /// The optional keywords that reference specifications, that when satisfied, 
    /// will result in the value being valid. The specifications will be checked
    /// and must identify all required keywords and validate against all keywords 
    /// for the ones you want validated with the value.
    /// Keywords not identified in any of the referenced specifications will 
    /// not be checked against the value, and are allowed anyhow.
    /// </param>
    /// <returns>
    /// The schema specification that when evaluated with a value will 
    /// do the following:
    /// 1. It will check if it is an IImmutableDictionary .NET type instance
    ///    and if not, it will immediately return invalid.
    /// 2. If it is an IImmutableDictionary .NET type instance it will check if
    ///    it contains none of the keywords identified as being required, as 
    ///    in a wildcard - always present - specification.
    /// 3. If it is a valid IImmutableDictionary it will then check all of the 
    ///    keywords that exist on the IImmutableDictionary against the schema 
    ///    specification evaluated as a wildcard schema selection.
    ///    If any keyword is invalid it will report invalid for that keyword
    ///    but it will continue to evaluate the rest of the keywords and
    ///    it will return with an aggregated diagnostic that specifies which
    ///    keywords were invalid.
    ///    On valid it will update the dictionary of keywords to pass to the
    ///    next step with a potentially new value of the keyword, if it was 
    ///    replaced during specific schema selection specification.
    /// 4. If it is a valid IImmutableDictionary where all keywords are valid,
    ///    it will check to make sure that all required keywords are present
    ///    in the dictionary of keywords, as it may contain keywords that 
    ///    were filtered during the schema selection specification
    ///    evaluation (i.e. not specified and not validated). If they are not
    ///    present it will return with a diagnostic that specifies which
    ///    required keywords are missing.
    /// 5. If it is a valid IImmutableDictionary where all required keywords 
    ///    are present, it will check all configured keywords in the 
    ///    conditional requirements specifications. This consumes
    ///    the adjusted/reified dictionary from the effect of the schema
    ///    selection specification evaluation (mostly filtering keywords,
    ///    but also """defaulting""" some keywords, based on the successful
    ///    contents of conditional requirements specifications), and thus
    ///    as soon as a keyword fails a conditional requirements specification,
    ///    it will immediately be treated as invalid, and return an
    ///    aggregated diagnostic that specifies which
    ///    keywords were invalid.
    ///    On valid it will produce the final adjusted/reified IImmutableDictionary
    ///    as the final adjusted/reified value in the diagnostic.  It must
    ///    always be the case that an IImmutableDictionary is produced, even if
    ///    it is the same as the input value (i.e. no adjustment was made.) 
    ///    This allows the conform operation on the schema specifcation to
    ///    be clean/simple because the implementation of that method will always
    ///    expect to use the final value supplied in  any diagnostic that is
    ///    produced return true.
    ///    
    ///    This uses the same algorithm as keywords specified in an inline
    ///    structure specification - (See create structure), an
    ///    in-line sub/conditional specification, or a referenced
    ///    sub/conditional specification (all represented through a keyword  
    ///    reference).
    /// </returns>
    public static IImmutableDictionary CreateSchema(
        params object[] referencedKeywords)
    {
        // The cast selects the IEnumerable overload. Without it, the call would bind back to this
        // params overload and recurse.
        return CreateSchema(
            (IEnumerable<object>)referencedKeywords);
    }

    /// <summary>
    /// Creates a schema selection.
    /// </summary>
    public static IImmutableDictionary CreateSchemaSelection(
        Keyword schemaKeyword,
        IEnumerable<object> requiredKeywords,
        IEnumerable<AssociativeEntry> subSpecifications)
    {
        // Sub-specification entries are re-keyed by ConvertToSubSpecification, so an IField key is
        // stored as its keyword. Empty required sets and empty sub-specification dictionaries are
        // omitted.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                SpecificationTypes.SchemaSelection),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural),

            ReferencedSpecification.CreateEntry(
                schemaKeyword),

            RequiredKeywords.CreateEntryWhen(
                ImmutableSet.Create(
                    requiredKeywords.Select(
                        obj => ConvertObjectToKeyword(
                            obj,
                            nameof(requiredKeywords)))),
                @set => @set.Count > 0),

            SubSpecifications.CreateEntryWhen(
                ImmutableDictionary.Create(
                    subSpecifications.Select(
                        ae => ConvertToSubSpecification(
                            ae,
                            nameof(subSpecifications)))),
                dict => dict.Count > 0),
                
            DotNetTypes.CreateEntry(
                s_IImmutableDictionaryTypes),
                
            SolitaryDotNetType.CreateEntry(
                s_IImmutableDictionaryType),

            EffectiveSpecificationTypes.CreateEntry(
                s_schemeSelectionSpecificationTypes),
                
            SolitaryEffectiveSpecificationType.CreateEntry(
                SpecificationTypes.SchemaSelection),

            EffectiveSpecificationDispositions.CreateEntry(
                s_structuralSpecificationDispositions),
                
            SolitaryEffectiveSpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural));
    }
    
    /// <summary>
    /// Creates a schema selection.
    /// </summary>
    public static IImmutableDictionary CreateSchemaSelection(
        Keyword schemaKeyword,
        IEnumerable<object> requiredKeywordsAndSubSpecifications)
    {
        // Convert the flattened sequence of object instances over to sets of
        // required keywords and sub-specifications.
        // This also provides validation that the required keywords may
        // only be keywords and the sub-specifications must be associative 
        // entries whoe key s a keyword. 
        var (requiredKeywords, subSpecifications) =
            requiredKeywordsAndSubSpecifications.Aggregate(
                (
                    requiredKeywords: ImmutableSet.Empty.CreateTransientCollection(),
                    subSpecifications: ImmutableDictionary.Empty.CreateTransientCollection()
                ),
                (t, obj) =>
                {
                    // The keyword test runs first, so an IField whose KeyInstance is a keyword is
                    // taken as a required keyword. Only an AssociativeEntry is treated as a
                    // sub-specification.
                    if (TryConvertObjectToKeyword(
                        obj,
                        out Keyword kw))
                    {
                        // Transient collections are threaded through Aggregate and made persistent
                        // once afterwards.
                        return (
                            t.requiredKeywords.Add(kw),
                            t.subSpecifications
                        );
                    }
                    else if (obj is AssociativeEntry ae)
                    {
                        // A later entry with the same keyword replaces an earlier one through
                        // Associate.
                        if (TryVerifyIsValidSubSpecification(
                            ae,
                            out Keyword subKeyword,
                            out object? subSpecification))
                        {
                            return (
                                t.requiredKeywords,
                                t.subSpecifications.Associate(
                                    subKeyword,
                                    subSpecification)
                            );
                        }

                        // Reached when the entry has a non-keyword key or a value that is not a
                        // dictionary. The message reports both runtime types, with "<null>" for
                        // null.
                        throw new ArgumentException(
                            "The " + typeof(AssociativeEntry).FullName + " " +
                            "Key is of type " +
                            (ae.Key?.GetType().FullName ??
                            "<null>") +
                            ". " +
                            "It must be a " +
                                typeof(Keyword).FullName + " " +
                            "or an " +
                                typeof(IField).FullName + " " +
                            "whose KeyInstance is a " +
                                typeof(Keyword).FullName + ". " +
                            "The Value is of type " +
                            (ae.Value?.GetType().FullName ?? "<null>") +
                            ". " +
                            "It must be an " +
                                typeof(IImmutableDictionary).FullName + ".",
                            nameof(requiredKeywordsAndSubSpecifications));
                    }

                    // Any other element, including null, ends the whole call with an exception.
                    throw new ArgumentException(
                        "The value is of type " +
                        (obj?.GetType().FullName ?? "<null>") +
                        ". " +
                        "It must be a " +
                            typeof(Keyword).FullName + " " +
                        "or an " +
                            typeof(IField).FullName + " " +
                        "whose KeyInstance is a " +
                            typeof(Keyword).FullName + " " +
                        "or an " +
                            typeof(AssociativeEntry).FullName,
                        nameof(requiredKeywordsAndSubSpecifications));
                });

        // Same shape as the three-argument overload, built from the split collections. Empty parts
        // are omitted.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                SpecificationTypes.SchemaSelection),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural),

            ReferencedSpecification.CreateEntry(
                schemaKeyword),

            RequiredKeywords.CreateEntryWhen(
                requiredKeywords.CreatePersistentCollection(),
                @set => @set.Count > 0),

            SubSpecifications.CreateEntryWhen(
                subSpecifications.CreatePersistentCollection(),
                dict => dict.Count > 0),
                
            DotNetTypes.CreateEntry(
                s_IImmutableDictionaryTypes),
                
            SolitaryDotNetType.CreateEntry(
                s_IImmutableDictionaryType),

            EffectiveSpecificationTypes.CreateEntry(
                s_schemeSelectionSpecificationTypes),
                
            SolitaryEffectiveSpecificationType.CreateEntry(
                SpecificationTypes.SchemaSelection),

            EffectiveSpecificationDispositions.CreateEntry(
                s_structuralSpecificationDispositions),
                
            SolitaryEffectiveSpecificationDisposition.CreateEntry(
                SpecificationDispositions.Structural));
    }
    
    /// <summary>
    /// Creates a schema selection.
    /// </summary>
    public static IImmutableDictionary CreateSchemaSelection(
        Keyword schemaKeyword,
        params object[] requiredKeywordsAndSubSpecifications)
    {
        // The cast selects the IEnumerable overload rather than recursing into this params
        // overload.
        return CreateSchemaSelection(
            schemaKeyword,
            (IEnumerable<object>)requiredKeywordsAndSubSpecifications);
    }

    public static IImmutableDictionary CreateSchemaSelection<T>(
        Field<T> schemaField,
        params object[] requiredKeywordsAndSubSpecifications)
    {
        // The field's KeyInstance must be a keyword, otherwise ConvertObjectToKeyword throws and
        // reports "schemaField".
        return CreateSchemaSelection(
            ConvertObjectToKeyword(
                schemaField.KeyInstance,
                nameof(schemaField)),
            (IEnumerable<object>)requiredKeywordsAndSubSpecifications);
    }

        
    /// <summary>
    /// Creates an instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </summary>
    /// <param name="referencedSpecification">
    /// The keyword of the specification referenced.
    /// </param>
    /// <returns>
    /// A new instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </returns>
    public static IImmutableDictionary CreateReference(
        object referencedSpecification)
    {
        // Accepts a keyword or an IField with a keyword key. Anything else throws before any
        // lookup happens.
        return CreateReference(
            ConvertObjectToKeyword(
                referencedSpecification,
                nameof(referencedSpecification)));
    }

    /// <summary>
    /// Creates an instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </summary>
    /// <param name="field">
    /// The field that has the specification keyword as the key.
    /// </param>
    /// <returns>
    /// A new instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </returns>
    public static IImmutableDictionary CreateReference<T>(
        Field<T> field)
    {
        // Only the field's key is used. The field's value type T plays no part.
        return CreateReference(
            ConvertObjectToKeyword(
                field.KeyInstance,
                nameof(field)));
    }
                
    /// <summary>
    /// Creates an instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </summary>
    /// <param name="keyword">
    /// The keyword of the specification referenced.
    /// </param>
    /// <returns>
    /// A new instance of a reference object with a new specification
    /// that references an actual specification that has been registered.
    /// </returns>
    public static IImmutableDictionary CreateReference(
        Keyword keyword)
    {
        if (keyword == null)
        {
            // The check is explicit here, because a null keyword would otherwise only fail later
            // as a "cannot find" lookup.
            throw new ArgumentNullException(nameof(keyword));
        }
        
        // The keyword must already be registered in the global registry, otherwise this throws
        // ArgumentException. The lookup also runs and caches the referenced specification's
        // creator.
        IImmutableDictionary referencedSpec =
            GetRegisteredSpecification(keyword);

        // This just checks that there is a specification type present.
        SpecificationType.Get(referencedSpec);
        
        // The effective types and dispositions are copied so the reference is self-sufficient, as
        // the key description above requires. Resolving a value does not need a second lookup.
        IImmutableSet effectiveSpecificationTypes =
            EffectiveSpecificationTypes.Get(referencedSpec);
            
        IImmutableSet effectiveSpecificationDispositions =
            EffectiveSpecificationDispositions.Get(referencedSpec);
            
        // The reference's own type and disposition are always SpecificationReference and
        // Referential. The effective entries carry the referenced specification's values, and the
        // solitary entries are written only when the copied sets hold exactly one element.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                SpecificationTypes.SpecificationReference),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Referential),

            ReferencedSpecification.CreateEntry(
                keyword),

            DotNetTypes.CreateEntryFrom(
                referencedSpec),
                
            SolitaryDotNetType.CreateEntryFromWhenFound(
                referencedSpec),
                
            EffectiveSpecificationTypes.CreateEntry(
                effectiveSpecificationTypes),

            SolitaryEffectiveSpecificationType.CreateEntryWhen(
                GetSolitaryValueIfAvailable(
                    effectiveSpecificationTypes,
                    (Keyword)null),
                v => v != null),
                
            EffectiveSpecificationDispositions.CreateEntry(
                effectiveSpecificationDispositions),

            SolitaryEffectiveSpecificationDisposition.CreateEntryWhen(
                GetSolitaryValueIfAvailable(
                    effectiveSpecificationDispositions,
                    (Keyword)null),
                v => v != null));
    }

    
    /// <summary>
    /// Creates a predicate.
    /// </summary>
    public static IImmutableDictionary CreatePredicate(
        Keyword predicateKeyword,
        IImmutableSet dotNetTypes,
        Type solitaryDotNetType)
    {
        // Predicate dictionaries are built transient and persisted once. The same internal builder
        // lets the ranged overloads add entries before persisting.
        return CreatePredicateInternal(
            predicateKeyword,
            dotNetTypes,
            solitaryDotNetType).CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsBooleanPredicate()
    {
        // Returns a new dictionary on each call. Unlike the registered IsBooleanPredicate, it is
        // not one shared instance.
        return CreatePredicate(
                Predicates.IsBoolean,
                s_BooleanTypes,
                s_BooleanType);
    }
            
    public static IImmutableDictionary CreateIsGuidPredicate()
    {
        // Unregistered, newly built Guid predicate.
        return CreatePredicate(
                Predicates.IsGuid,
                s_GuidTypes,
                s_GuidType);
    }
            
    public static IImmutableDictionary CreateIsKeywordPredicate()
    {
        // Unregistered, newly built keyword predicate.
        return CreatePredicate(
                Predicates.IsKeyword,
                s_KeywordTypes,
                s_KeywordType);
    }

    public static IImmutableDictionary CreateIsSymbolPredicate()
    {
        // Unregistered, newly built symbol predicate.
        return CreatePredicate(
                Predicates.IsSymbol,
                s_SymbolTypes,
                s_SymbolType);
    }

    public static IImmutableDictionary CreateIsDateTimePredicate()
    {
        // Unregistered, newly built DateTime predicate without bounds.
        return CreatePredicate(
                Predicates.IsDateTime,
                s_DateTimeTypes,
                s_DateTimeType);
    }

    public static IImmutableDictionary CreateIsDateTimePredicate(
        DateTime minimumValue,
        DateTime maximumValue)
    {
        // Marked Parameterized because the bounds differ per call and cannot come from a
        // registered instance. Min and max are stored as given, with no check that min <= max.
        return CreatePredicateInternal(
                Predicates.IsDateTime,
                s_DateTimeTypes,
                s_DateTimeType)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumDateTimeValue.CreateEntry(minimumValue),
                MaximumDateTimeValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsCharacterPredicate()
    {
        // Unregistered, newly built char predicate.
        return CreatePredicate(
                Predicates.IsCharacter,
                s_CharacterTypes,
                s_CharacterType);
    }

    public static IImmutableDictionary CreateIsStringPredicate()
    {
        // Unregistered, newly built string predicate without length limits.
        return CreatePredicate(
                Predicates.IsString,
                s_StringTypes,
                s_StringType);
    }
            
    public static IImmutableDictionary CreateIsStringPredicate(
        int minimumLength,
        int maximumLength)
    {
        // The lengths go into the shared int MinimumLength and MaximumLength keys.
        return CreatePredicateInternal(
                Predicates.IsString,
                s_StringTypes,
                s_StringType)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumLength.CreateEntry(minimumLength),
                MaximumLength.CreateEntry(maximumLength))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsStringPredicate(
        int minimumLength,
        int maximumLength,
        Regex regularExpression)
    {
        // Adds the RegularExpression entry to the length-bounded string predicate.
        return CreatePredicateInternal(
                Predicates.IsString,
                s_StringTypes,
                s_StringType)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumLength.CreateEntry(minimumLength),
                MaximumLength.CreateEntry(maximumLength),
                RegularExpression.CreateEntry(regularExpression))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsBytePredicate()
    {
        // Unregistered, newly built byte predicate.
        return CreatePredicate(
                Predicates.IsByte,
                s_UInt8Types,
                s_UInt8Type);
    }
            
    public static IImmutableDictionary CreateIsBytePredicate(
        byte minimumValue,
        byte maximumValue)
    {
        // The byte bounds widen to ulong, because every unsigned type shares the ulong range keys.
        // Example: (3, 200) is stored as 3UL and 200UL.
        return CreatePredicateInternal(
                Predicates.IsByte,
                s_UInt8Types,
                s_UInt8Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumUnsignedIntegerValue.CreateEntry(minimumValue),
                MaximumUnsignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsUInt16Predicate()
    {
        // Unregistered, newly built ushort predicate.
        return CreatePredicate(
                Predicates.IsUInt16,
                s_UInt16Types,
                s_UInt16Type);
    }
            
    public static IImmutableDictionary CreateIsUInt16Predicate(
        ushort minimumValue,
        ushort maximumValue)
    {
        // The ushort bounds widen to ulong range entries.
        return CreatePredicateInternal(
                Predicates.IsUInt16,
                s_UInt16Types,
                s_UInt16Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumUnsignedIntegerValue.CreateEntry(minimumValue),
                MaximumUnsignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsUInt32Predicate()
    {
        // Unregistered, newly built uint predicate.
        return CreatePredicate(
                Predicates.IsUInt32,
                s_UInt32Types,
                s_UInt32Type);
    }
            
    public static IImmutableDictionary CreateIsUInt32Predicate(
        uint minimumValue,
        uint maximumValue)
    {
        // The uint bounds widen to ulong range entries.
        return CreatePredicateInternal(
                Predicates.IsUInt32,
                s_UInt32Types,
                s_UInt32Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumUnsignedIntegerValue.CreateEntry(minimumValue),
                MaximumUnsignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsUInt64Predicate()
    {
        // Unregistered, newly built ulong predicate.
        return CreatePredicate(
                Predicates.IsUInt64,
                s_UInt64Types,
                s_UInt64Type);
    }
            
    public static IImmutableDictionary CreateIsUInt64Predicate(
        ulong minimumValue,
        ulong maximumValue)
    {
        // The ulong bounds are stored as they are. The unsigned range keys need no conversion for
        // this type.
        return CreatePredicateInternal(
                Predicates.IsUInt64,
                s_UInt64Types,
                s_UInt64Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumUnsignedIntegerValue.CreateEntry(minimumValue),
                MaximumUnsignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsSBytePredicate()
    {
        // Unregistered, newly built sbyte predicate.
        return CreatePredicate(
                Predicates.IsSByte,
                s_Int8Types,
                s_Int8Type);
    }
            
    public static IImmutableDictionary CreateIsSBytePredicate(
        sbyte minimumValue,
        sbyte maximumValue)
    {
        // Every signed type shares the long range keys. Example: (-5, 10) is stored as -5L and
        // 10L.
        return CreatePredicateInternal(
                Predicates.IsSByte,
                s_Int8Types,
                s_Int8Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumSignedIntegerValue.CreateEntry(minimumValue),
                MaximumSignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsInt16Predicate()
    {
        // Unregistered, newly built short predicate.
        return CreatePredicate(
                Predicates.IsInt16,
                s_Int16Types,
                s_Int16Type);
    }
            
    public static IImmutableDictionary CreateIsInt16Predicate(
        short minimumValue,
        short maximumValue)
    {
        // The short bounds widen to long range entries.
        return CreatePredicateInternal(
                Predicates.IsInt16,
                s_Int16Types,
                s_Int16Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumSignedIntegerValue.CreateEntry(minimumValue),
                MaximumSignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsInt32Predicate()
    {
        // Unregistered, newly built int predicate.
        return CreatePredicate(
                Predicates.IsInt32,
                s_Int32Types,
                s_Int32Type);
    }
            
    public static IImmutableDictionary CreateIsInt32Predicate(
        int minimumValue,
        int maximumValue)
    {
        // The int bounds widen to long range entries. These are value bounds and are not the
        // MinimumLength keys.
        return CreatePredicateInternal(
                Predicates.IsInt32,
                s_Int32Types,
                s_Int32Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumSignedIntegerValue.CreateEntry(minimumValue),
                MaximumSignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsInt64Predicate()
    {
        // Unregistered, newly built long predicate.
        return CreatePredicate(
                Predicates.IsInt64,
                s_Int64Types,
                s_Int64Type);
    }
            
    public static IImmutableDictionary CreateIsInt64Predicate(
        long minimumValue,
        long maximumValue)
    {
        // The long bounds are stored as they are. The signed range keys need no conversion for
        // this type.
        return CreatePredicateInternal(
                Predicates.IsInt64,
                s_Int64Types,
                s_Int64Type)
            .Associate(
                Parameterized.CreateEntry(true),
                MinimumSignedIntegerValue.CreateEntry(minimumValue),
                MaximumSignedIntegerValue.CreateEntry(maximumValue))
            .CreatePersistentCollection();
    }
            
    public static IImmutableDictionary CreateIsBigIntegerPredicate()
    {
        // Unregistered, newly built BigInteger predicate. There is no ranged overload for this
        // type.
        return CreatePredicate(
                Predicates.IsBigInteger,
                s_BigIntegerTypes,
                s_BigIntegerType);
    }
                            
    public static IImmutableDictionary CreateIsSinglePredicate()
    {
        // Unregistered, newly built float predicate.
        return CreatePredicate(
                Predicates.IsSingle,
                s_SingleTypes,
                s_SingleType);
    }

    public static IImmutableDictionary CreateIsDoublePredicate()
    {
        // Unregistered, newly built double predicate.
        return CreatePredicate(
                Predicates.IsDouble,
                s_DoubleTypes,
                s_DoubleType);
    }

    public static IImmutableDictionary CreateIsIImmutableDictionaryPredicate()
    {
        // Unregistered, newly built dictionary predicate without key or element specifications.
        return CreatePredicate(
                Predicates.IsIImmutableDictionary,
                s_IImmutableDictionaryTypes,
                s_IImmutableDictionaryType);
    }

    public static IImmutableDictionary CreateIsIImmutableDictionaryPredicate(
        object keySpecification,
        object valueSpecification)
    {
        // Each argument becomes either a keyword entry (a Keyword or keyword-keyed IField) or an
        // inline entry (a dictionary). TryGetKeywordOrInlineSpecification later prefers the
        // keyword entry when both kinds are present.
        return CreatePredicateInternal(
                Predicates.IsIImmutableDictionary,
                s_IImmutableDictionaryTypes,
                s_IImmutableDictionaryType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    keySpecification,
                    KeySpecificationKeyword,
                    KeySpecification,
                    nameof(keySpecification)),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)))
            .CreatePersistentCollection();
    }
        
    public static IImmutableDictionary CreateIsIImmutableDictionaryPredicate(
        object keySpecification,
        object valueSpecification,
        int minLength,
        int maxLength)
    {
        // Same as the two-specification form, plus count bounds in the length keys.
        return CreatePredicateInternal(
                Predicates.IsIImmutableDictionary,
                s_IImmutableDictionaryTypes,
                s_IImmutableDictionaryType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    keySpecification,
                    KeySpecificationKeyword,
                    KeySpecification,
                    nameof(keySpecification)),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)),
                MinimumLength.CreateEntry(minLength),
                MaximumLength.CreateEntry(maxLength))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsIImmutableListPredicate()
    {
        // Unregistered, newly built list predicate without an element specification.
        return CreatePredicate(
                Predicates.IsIImmutableList,
                s_IImmutableListTypes,
                s_IImmutableListType);
    }

    public static IImmutableDictionary CreateIsIImmutableListPredicate(
        object valueSpecification)
    {
        // A list has no key specification. Path steps into it are checked against the caller's
        // allowed-index specification instead.
        return CreatePredicateInternal(
                Predicates.IsIImmutableList,
                s_IImmutableListTypes,
                s_IImmutableListType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)))
            .CreatePersistentCollection();
    }

    
    public static IImmutableDictionary CreateIsIImmutableListPredicate(
        object valueSpecification,
        int minLength,
        int maxLength)
    {
        // The element specification plus length bounds on the list.
        return CreatePredicateInternal(
                Predicates.IsIImmutableList,
                s_IImmutableListTypes,
                s_IImmutableListType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)),
                MinimumLength.CreateEntry(minLength),
                MaximumLength.CreateEntry(maxLength))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsIImmutableSetPredicate()
    {
        // Unregistered, newly built set predicate without a key specification.
        return CreatePredicate(
                Predicates.IsIImmutableSet,
                s_IImmutableSetTypes,
                s_IImmutableSetType);
    }

    public static IImmutableDictionary CreateIsIImmutableSetPredicate(
        object keySpecification)
    {
        // Set members are described through the key fields, not the element fields. The path walk
        // reads KeySpecification for sets.
        return CreatePredicateInternal(
                Predicates.IsIImmutableSet,
                s_IImmutableSetTypes,
                s_IImmutableSetType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    keySpecification,
                    KeySpecificationKeyword,
                    KeySpecification,
                    nameof(keySpecification)))
            .CreatePersistentCollection();
    }
    
    public static IImmutableDictionary CreateIsIImmutableSetPredicate(
        object keySpecification,
        int minLength,
        int maxLength)
    {
        // The member specification plus length bounds on the set.
        return CreatePredicateInternal(
                Predicates.IsIImmutableSet,
                s_IImmutableSetTypes,
                s_IImmutableSetType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    keySpecification,
                    KeySpecificationKeyword,
                    KeySpecification,
                    nameof(keySpecification)),
                MinimumLength.CreateEntry(minLength),
                MaximumLength.CreateEntry(maxLength))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsIImmutableLinkedListPredicate()
    {
        // Unregistered, newly built linked-list predicate without an element specification.
        return CreatePredicate(
                Predicates.IsIImmutableLinkedList,
                s_IImmutableLinkedListTypes,
                s_IImmutableLinkedListType);
    }
    
    public static IImmutableDictionary CreateIsIImmutableLinkedListPredicate(
        object valueSpecification)
    {
        // Stored with element fields, the same as the list form.
        return CreatePredicateInternal(
                Predicates.IsIImmutableLinkedList,
                s_IImmutableLinkedListTypes,
                s_IImmutableLinkedListType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsIImmutableLinkedListPredicate(
        object valueSpecification,
        int minLength,
        int maxLength)
    {
        // The element specification plus length bounds on the linked list.
        return CreatePredicateInternal(
                Predicates.IsIImmutableLinkedList,
                s_IImmutableLinkedListTypes,
                s_IImmutableLinkedListType)
            .Associate(
                Parameterized.CreateEntry(true),
                CreateAssociativeEntryForSpecification(
                    valueSpecification,
                    ElementSpecificationKeyword,
                    ElementSpecification,
                    nameof(valueSpecification)),
                MinimumLength.CreateEntry(minLength),
                MaximumLength.CreateEntry(maxLength))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateIsInSetPredicate(
        IImmutableSet set)
    {
        // The accepted .NET types are derived from the values themselves, and null values are
        // skipped. Example: {1, 2} gives {Int32} with solitary type Int32. {1, "a", null} gives
        // {Int32, String} with no solitary type.
        var types = set.Aggregate(
            ImmutableSet.Empty.CreateTransientCollection(),
            (s, v) => v == null ?
                s :
                s.Add(v.GetType()))
            .CreatePersistentCollection();
            
        return CreatePredicateInternal(
                Predicates.IsInSet,
                types,
                GetSolitaryValueIfAvailable(types, (Type)null))
            .Associate(
                AllowedValues.CreateEntry(set))
            .CreatePersistentCollection();        
    }
    
    public static IImmutableDictionary CreateIsTypePredicate(
        Type type)
    {
        IImmutableSet types = ImmutableSet.Create(type);
        // The type appears three times: in DotNetTypes, as SolitaryDotNetType, and under the Type
        // key that the predicate evaluates.
        return CreatePredicateInternal(
                Predicates.IsType,
                types,
                type)
            .Associate(
                Spec.Type.CreateEntry(type))
            .CreatePersistentCollection();
    }
    
    public static IImmutableDictionary CreateCustomPredicate(
        Func<object, bool> customPredicate,
        IImmutableSet dotNetTypes)
    {
        // The solitary type is written only when the caller's set has exactly one type. An empty
        // set leaves it out.
        return CreatePredicateInternal(
                Predicates.Custom,
                dotNetTypes,
                GetSolitaryValueIfAvailable(dotNetTypes, (Type)null))
            .Associate(
                CustomPredicate.CreateEntry(customPredicate))
            .CreatePersistentCollection();
    }

    public static IImmutableDictionary CreateAnd(
        IEnumerable<object> specifications)
    {
        // And and Or differ only in the specification type keyword. Their merging logic is shared.
        return CreateConditional(
            SpecificationTypes.And,
            specifications);
    }
    
    public static IImmutableDictionary CreateAnd(
        params object[] specifications)
    {
        // The params form of CreateAnd.
        return CreateConditional(
            SpecificationTypes.And,
            specifications);
    }
    
    public static IImmutableDictionary CreateOr(
        IEnumerable<object> specifications)
    {
        // The OR form of the shared conditional builder.
        return CreateConditional(
            SpecificationTypes.Or,
            specifications);
    }
    
    public static IImmutableDictionary CreateOr(
        params object[] specifications)
    {
        // The params form of CreateOr.
        return CreateConditional(
            SpecificationTypes.Or,
            specifications);
    }


    [ExcludeFromCodeCoverage]
    public static IImmutableDictionary GetRegisteredSpecification(
        Keyword specificationKeyword)
    {
        // Reads the global registry snapshot. Specifications registered under a name are not
        // visible here.
        return GetRegisteredSpecification(
            Registrations.Get(),
            specificationKeyword);
    }

    [ExcludeFromCodeCoverage]
    public static IImmutableDictionary GetRegisteredSpecification<T>(
        Field<T> fieldWithSpecificationForKey)
    {
        // Reads the global registry snapshot, keyed by the field's key.
        return GetRegisteredSpecification(
            Registrations.Get(),
            fieldWithSpecificationForKey);
    }
/// <summary>
/// Attempts to get a specification that has been registered.
/// </summary>
    public static IImmutableDictionary GetRegisteredSpecification<T>(
        IImmutableDictionary registeredSpecifications,
        Field<T> fieldWithSpecificationForKey)
    {
        // This cast throws InvalidCastException when the field's KeyInstance is not a Keyword.
        return GetRegisteredSpecification(
            registeredSpecifications,
            (Keyword) fieldWithSpecificationForKey.KeyInstance);
    }

    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static IImmutableDictionary GetRegisteredSpecification(
        IImmutableDictionary registeredSpecifications,
        Keyword specificationKeyword)
    {
        // A missing keyword throws instead of returning null.
        if (TryGetRegisteredSpecification(
            registeredSpecifications,
            specificationKeyword,
            out IImmutableDictionary registeredSpecification))
        {
            return registeredSpecification;
        }
        
        // The message names only the keyword, because the registry here is an unnamed snapshot.
        throw new ArgumentException(
            "Cannot find registered specification with keyword " +
            specificationKeyword.ToString());
    }

    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static IImmutableDictionary GetRegisteredSpecification(
        Keyword registrationsName,
        Keyword specificationKeyword)
    {
        // Fails both when the name has no registrations and when the keyword is absent from them.
        if (TryGetRegisteredSpecification(
            registrationsName,
            specificationKeyword,
            out IImmutableDictionary registeredSpecification))
        {
            return registeredSpecification;
        }
        
        throw new ArgumentException(
            "Cannot find registered specification with keyword " +
            specificationKeyword.ToString() +
            " in registrations dictionary named " +
            registrationsName.ToString());
    }

    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static IImmutableDictionary GetRegisteredSpecification<T>(
        Keyword registrationsName,
        Field<T> fieldWithSpecificationForKey)
    {
        // The cast requires the field's key to be a Keyword.
        return GetRegisteredSpecification(
            registrationsName,
            (Keyword) fieldWithSpecificationForKey.KeyInstance);
    }


    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static bool TryGetRegisteredSpecification(
        IImmutableDictionary registeredSpecifications,
        Keyword specificationKeyword,
        out IImmutableDictionary registeredSpecification)
    {
        // Attempt to get the specification registration.
        if (registeredSpecifications.TryGet(
            specificationKeyword,
            out IImmutableDictionary specificationRegistration))
        {
            // Get the CreateSpecification function.
            Func<IImmutableDictionary> createSpecification =
                CreateSpecification.Get(
                    specificationRegistration);
            
            // Get the specification evaluating the CreateSpecification
            // function.
            registeredSpecification = createSpecification();
            // The stored creator memoises its first result, so repeated lookups of the same
            // keyword return the same instance and == comparisons hold.
            return true;
        }
        
        // The out value is null whenever the result is false.
        registeredSpecification = null;
        return false;
    }
    
    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static bool TryGetRegisteredSpecification<T>(
        IImmutableDictionary registeredSpecifications,
        Field<T> fieldWithSpecificationForKey,
        out IImmutableDictionary registeredSpecification)
    {
        // The cast requires the field's key to be a Keyword.
        return TryGetRegisteredSpecification(
            registeredSpecifications,
            (Keyword) fieldWithSpecificationForKey.KeyInstance,
            out registeredSpecification);
    }

    public static bool TryGetRegisteredSpecification(
        Keyword registrationsName,
        Keyword specificationKeyword,
        out IImmutableDictionary registeredSpecification)
    {
        // A name that was never registered returns false. Unlike GetOrCreateNamedRegistrations,
        // this does not create the name.
        if (TryGetNamedRegistrations(
            registrationsName,
            out ReferenceAtom<IImmutableDictionary> registrations))
        {
            return TryGetRegisteredSpecification(
                registrations.Get(),
                specificationKeyword,
                out registeredSpecification);
        }

        registeredSpecification = null;
        return false;
    }
    
    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    public static bool TryGetRegisteredSpecification<T>(
        Keyword registrationsName,
        Field<T> fieldWithSpecificationForKey,
        out IImmutableDictionary registeredSpecification)
    {
        // Named-registry lookup keyed by the field's key.
        return TryGetRegisteredSpecification(
            registrationsName,
            (Keyword) fieldWithSpecificationForKey.KeyInstance,
            out registeredSpecification);
    }


    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static bool TryGetRegisteredSpecification(
        Keyword specificationKeyword,
        out IImmutableDictionary registeredSpecification)
    {
        // Looks up in the global registry.
        return TryGetRegisteredSpecification(
            Registrations.Get(),
            specificationKeyword,
            out registeredSpecification);
    }
    
    /// <summary>
    /// Attempts to get a specification that has been registered.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static bool TryGetRegisteredSpecification<T>(
        Field<T> fieldWithSpecificationForKey,
        out IImmutableDictionary registeredSpecification)
    {
        // Looks up in the global registry, keyed by the field's key.
        return TryGetRegisteredSpecification<T>(
            Registrations.Get(),
            fieldWithSpecificationForKey,
            out registeredSpecification);
    }
    
    /// <summary>
    /// Gets a list of specifications for the supplied path.
    /// </summary>
    public static bool TryGetSpecificationsFromPath(
        IImmutableList path,
        IImmutableDictionary allowedIndexesSpecification,
        IImmutableDictionary registeredSpecifications,
        int maxRecursionDepth,
        out IImmutableList specificationPerKey)
    {
        // Folds the path key by key. The state carries the specifications found so far, plus the
        // previous specification and its disposition, which decide how the next key is
        // interpreted. The first key starts with a null disposition, so it must be a registered
        // keyword.
        var result =
            path.Reduce(
                (
                    list: ImmutableList.Empty.CreateTransientCollection(),
                    previousSpec: (IImmutableDictionary)null,
                    previousSpecDisposition: (Keyword)null
                ),
                (l, key) =>
                    GetSpecificationForPathKey(
                        registeredSpecifications,
                        key,
                        allowedIndexesSpecification,
                        l.list,
                        l.previousSpec,
                        l.previousSpecDisposition,
                        maxRecursionDepth));

        // The first item of the reduce result reports failure. The trailing state parts are not
        // needed once the list is built.
        var (isFailed, (list, _, _)) = result;

        if (isFailed)
        {
            specificationPerKey = null;
            // On failure no partial list is returned.
            return false;
        }

        // On success the list holds one specification per path key, in path order.
        specificationPerKey = list.CreatePersistentCollection();
        return true;
    }
    
    /// <summary>
    /// Gets a list of specifications for the supplied path.
    /// </summary>
    public static bool TryGetSpecificationsFromPath(
        IImmutableList path,
        IImmutableDictionary allowedIndexesSpecification,
        int maxRecursionDepth,
        out IImmutableList specificationPerKey)
    {
        // Uses the global registry.
        return TryGetSpecificationsFromPath(
            path,
            allowedIndexesSpecification,
            Registrations.Get(),
            maxRecursionDepth,
            out specificationPerKey);
    }

    private static (
        bool isFailed,
        (
            ITransientList list,
            IImmutableDictionary previousSpec,
            Keyword previousSpecDisposition
        )
    ) GetSpecificationForPathKey(
        IImmutableDictionary registeredSpecifications,
        object key,
        IImmutableDictionary allowedIndexesSpecification,
        ITransientList list,
        IImmutableDictionary previousSpec,
        Keyword previousSpecDisposition,
        int maxRecursionDepth)
    {
        // A predicative previous step means the preceding key resolved to a collection predicate.
        // The current key is then an index, member or dictionary key of that collection.
        if (previousSpecDisposition == SpecificationDispositions.Predicative)
        {
            return GetSpecificationFromPredicate(
                previousSpec,
                registeredSpecifications,
                allowedIndexesSpecification,
                key,
                list,
                maxRecursionDepth);
        }
                
        // Only the first key, or a key under a structural specification, is looked up as a
        // registered keyword. Keys that are not keywords, or are unregistered, fail here.
        if (previousSpecDisposition == null ||
            previousSpecDisposition == SpecificationDispositions.Structural)
        {
            if (TryConvertObjectToKeyword(
                key,
                out Keyword keywordKey) &&
                TryGetRegisteredSpecification(
                    registeredSpecifications,
                    keywordKey,
                    out IImmutableDictionary spec))
            {
                return TryUnwrapSpecificationWithSolitaryDisposition(
                    registeredSpecifications,
                    list,
                    spec);
            }
        }

        // Any other disposition, including Referential (as written by And and Or), ends the walk
        // as failed.
        return (
            isFailed: true,
            (
                list: null,
                previousSpec: null,
                previousSpecDisposition: null
            )
        );
    }

    private static (
            bool,
            (
                ITransientList list,
                IImmutableDictionary previousSpec,
                Keyword previousSpecDisposition
            )
        )
        TryUnwrapSpecificationWithSolitaryDisposition(
            IImmutableDictionary registeredSpecifications,
            ITransientList list,
            IImmutableDictionary thisSpec)
    {
        // References are followed to the specification they point at, so the list records the
        // concrete specification and not the reference wrapper.
        IImmutableDictionary revisedSpec =
            UnwrapReferenceSpecificationIfNecessary(
                thisSpec,
                registeredSpecifications);
            
        // The next step needs exactly one effective disposition. Specifications with several
        // dispositions, or none, fail the walk.
        if (SolitaryEffectiveSpecificationDisposition.TryGet(
            revisedSpec,
            out Keyword thisDisposition))
        {
            return (
                isFailed: false,
                (
                    list: list.Add(revisedSpec),
                    previousSpec: revisedSpec,
                    previousSpecDisposition: thisDisposition
                )
            );
        }

        return (
            isFailed: true,
            (
                list: null,
                previousSpec: null,
                previousSpecDisposition: null
            )
        );
    }

    private static IImmutableDictionary UnwrapReferenceSpecificationIfNecessary(
        IImmutableDictionary specification,
        IImmutableDictionary registeredSpecifications)
    {
        // Follows reference chains of any length. A missing target makes
        // GetRegisteredSpecification throw, rather than returning a failed result.
        while (SpecificationType.Get(specification) ==
            SpecificationTypes.SpecificationReference)
        {
            specification = GetRegisteredSpecification(
                registeredSpecifications,
                ReferencedSpecification.Get(specification));
        }
        
        return specification;
    }

    private static (
        bool isFailed,
        (
            ITransientList list,
            IImmutableDictionary previousSpec,
            Keyword previousSpecDisposition
        )
    ) GetSpecificationFromPredicate(
            IImmutableDictionary previousSpec,
            IImmutableDictionary registeredSpecifications,
            IImmutableDictionary allowedIndexesSpecification,
            object key,
            ITransientList list,
            int maxRecursionDepth)
    {
        // Only the four collection predicate types can be stepped into. Any other predicate fails
        // the walk.
        Keyword predicateType =
            PredicateType.Get(previousSpec);
            
        if (predicateType == Predicates.IsIImmutableDictionary)
        {
            // For a dictionary, the key must validate against the key specification, and the next
            // specification comes from the element specification.
            if (TryGetKeywordOrInlineSpecification(
                previousSpec,
                registeredSpecifications,
                KeySpecificationKeyword,
                KeySpecification,
                out IImmutableDictionary specification))
            {
                // Validation is bounded by maxRecursionDepth. A key that fails validation drops to
                // the failed result below.
                if (Validation.Validate(
                    specification,
                    key,
                    maxRecursionDepth))
                {
                    return
                        GetSpecificationFromElementSpecification(
                            previousSpec,
                            registeredSpecifications,
                            list);
                }
            }
        }
        else if (predicateType == Predicates.IsIImmutableList ||
            predicateType == Predicates.IsIImmutableLinkedList)
        {
            // Lists and linked lists have no key specification, so the index is checked only
            // against the caller's allowed-index specification.
            if (Validation.Validate(
                allowedIndexesSpecification,
                key,
                maxRecursionDepth))
            {
                return
                    GetSpecificationFromElementSpecification(
                        previousSpec,
                        registeredSpecifications,
                        list);
            }
        }
        else if (predicateType == Predicates.IsIImmutableSet)
        {
            // A set step must pass both the allowed-index check and have a resolvable key
            // specification. Set members are described by the key specification, which becomes the
            // next step.
            if (Validation.Validate(
                allowedIndexesSpecification,
                key,
                maxRecursionDepth) &&
                TryGetKeywordOrInlineSpecification(
                    previousSpec,
                    registeredSpecifications,
                    KeySpecificationKeyword,
                    KeySpecification,
                    out IImmutableDictionary keyOrInlineSpecification))
            {
                return
                    TryUnwrapSpecificationWithSolitaryDisposition(
                        registeredSpecifications,
                        list,
                        keyOrInlineSpecification);
            }
        }
        
        return (
            isFailed: true,
            (
                list: null,
                previousSpec: null,
                previousSpecDisposition: null
            )
        );
    }
    
    private static (
        bool isFailed,
        (
            ITransientList list,
            IImmutableDictionary previousSpec,
            Keyword previousSpecDisposition
        )
    ) GetSpecificationFromElementSpecification(
        IImmutableDictionary previousSpec,
        IImmutableDictionary registeredSpecifications,
        ITransientList list)
    {
        // Used by the dictionary and list branches. A registered keyword that cannot be found
        // makes the step fail.
        if (TryGetKeywordOrInlineSpecification(
            previousSpec,
            registeredSpecifications,
            ElementSpecificationKeyword,
            ElementSpecification,
            out IImmutableDictionary keyOrInlineSpecification))
        {
            return
                TryUnwrapSpecificationWithSolitaryDisposition(
                    registeredSpecifications,
                    list,
                    keyOrInlineSpecification);
        }
        return (
            isFailed: true,
            (
                list: null,
                previousSpec: null,
                previousSpecDisposition: null
            )
        );
    }
    /// <summary>
    /// The keyword field is checked first. If it is present but unregistered, the result is false,
    /// with no fall back to an inline specification. If neither field is present, the result is the
    /// registered IsAnyPredicate, so an unconstrained collection still lets the walk continue.
    /// </summary>
    private static bool TryGetKeywordOrInlineSpecification(
        IImmutableDictionary specification,
        IImmutableDictionary registeredSpecifications,
        Field<Keyword> keywordField,
        Field<IImmutableDictionary> specificationField,
        out IImmutableDictionary keywordOrInlineSpecification)
    {
        if (keywordField.TryGet(
            specification,
            out Keyword keyword))
        {
            if (TryGetRegisteredSpecification(
                registeredSpecifications,
                keyword,
                out keywordOrInlineSpecification))
            {
                return true;
            }
            
            return false;
        }
        
        if (specificationField.TryGet(
            specification,
            out keywordOrInlineSpecification))
        {
            return true;
        }
        
        keywordOrInlineSpecification =
            GetRegisteredSpecification(
                registeredSpecifications,
                IsAnyPredicate);

        return true;
    }
    
    private static IImmutableDictionary CreateConditional(
        Keyword specificationType,
        IEnumerable<object> specifications)
    {
        // Inputs are split into keywords and inline dictionaries. The keyword test runs first, so
        // an IField with a keyword key counts as a keyword. Duplicates collapse in each set, and
        // anything else throws.
        var (keywordsSet, specificationsSet) =
            specifications.Aggregate(
                (
                    keywordsSet: ImmutableSet.Empty.CreateTransientCollection(),
                    specificationsSet: ImmutableSet.Empty.CreateTransientCollection()
                ),
                (t, obj) =>
                {
                    if (TryConvertObjectToKeyword(
                        obj,
                        out Keyword kw))
                    {
                        return (
                            t.keywordsSet.Add(kw),
                            t.specificationsSet
                        );
                    }
                    else if (obj is IImmutableDictionary spec)
                    {
                        return (
                            t.keywordsSet,
                            t.specificationsSet.Add(spec)
                        );
                    }
                    else
                    {
                        throw new ArgumentException(
                            "The value is of type " +
                            (obj?.GetType().FullName ?? "<null>") +
                            ". " +
                            "It must be a " +
                                typeof(Keyword).FullName + " " +
                            "or an " +
                                typeof(IField).FullName + " " +
                            "whose KeyInstance is a " +
                                typeof(Keyword).FullName + " " +
                            "or an " +
                                typeof(IImmutableDictionary).FullName,
                            nameof(specifications));
                    }
                });

        IImmutableSet keywordsSet2 = keywordsSet.CreatePersistentCollection();
        IImmutableSet specificationsSet2 = specificationsSet.
            CreatePersistentCollection();
            
        // Every referenced keyword must be registered in the global registry, otherwise
        // GetRegisteredSpecification throws. Each member's type, effective-type and disposition
        // entries are gathered so the conditional can describe what it may accept.
        var (typesSetTransient, effectiveSpecificationTypesTransient,
            effectiveSpecificationDispositionsTransient) =
            keywordsSet2.Cast<Keyword>()
                .Select(kw => GetRegisteredSpecification(kw))
                .Concat(specificationsSet2.Cast<IImmutableDictionary>())
                .Aggregate(
                (
                    typesSet: ImmutableSet.Empty.CreateTransientCollection(),
                    effectiveSpecificationTypesSet: ImmutableSet.Empty.CreateTransientCollection(),
                    effectiveSpecificationDispositionsSet: ImmutableSet.Empty.CreateTransientCollection()
                ),
                (sets, spec) =>
                (
                    sets.typesSet.Add(
                        DotNetTypes.Get(
                            spec)),
                    sets.effectiveSpecificationTypesSet.Add(
                        EffectiveSpecificationTypes.Get(
                            spec)),
                    sets.effectiveSpecificationDispositionsSet.Add(
                        EffectiveSpecificationDispositions.Get(
                            spec))
                ));
                
        IImmutableSet typesSet = typesSetTransient.CreatePersistentCollection();
        IImmutableSet effectiveSpecificationTypesSet =
            effectiveSpecificationTypesTransient.CreatePersistentCollection();
        IImmutableSet effectiveSpecificationDispositionsSet =
            effectiveSpecificationDispositionsTransient.
            CreatePersistentCollection();
            
        // Conditionals are Referential. Each of their two sources (keywords and inline
        // specifications) is written only when non-empty.
        return ImmutableDictionary.Create(
            SpecificationType.CreateEntry(
                specificationType),

            SpecificationDisposition.CreateEntry(
                SpecificationDispositions.Referential),

            ConditionalSpecificationKeywords.CreateEntryWhen(
                keywordsSet2,
                @set => @set.Count > 0),

            ConditionalSpecifications.CreateEntryWhen(
                specificationsSet2,
                @set => @set.Count > 0),
                
            DotNetTypes.CreateEntry(
                typesSet),
                
            SolitaryDotNetType.CreateEntryWhen(
                GetSolitaryValueIfAvailable(
                    typesSet,
                    (Type)null),
                v => v != null),

            EffectiveSpecificationTypes.CreateEntry(
                effectiveSpecificationTypesSet),
                
            SolitaryEffectiveSpecificationType.CreateEntryWhen(
                GetSolitaryValueIfAvailable(
                    effectiveSpecificationTypesSet,
                    (Keyword)null),
                v => v != null),

            EffectiveSpecificationDispositions.CreateEntry(
                effectiveSpecificationDispositionsSet),
                
            SolitaryEffectiveSpecificationDisposition.CreateEntryWhen(
                GetSolitaryValueIfAvailable(
                    effectiveSpecificationDispositionsSet,
                    (Keyword)null),
                v => v != null));
    }

    /// <summary>
    /// Keywords, including keyword-keyed IField values, go to the keyword field, and dictionaries
    /// go to the inline field. Any other input returns false with a default entry.
    /// </summary>
    private static bool TryCreateAssociativeEntryForSpecification(
        object value,
        Field<Keyword> keywordField,
        Field<IImmutableDictionary> specField,
        out AssociativeEntry associativeEntry)
    {
        if (TryConvertObjectToKeyword(
            value,
            out Keyword keyword))
        {
            associativeEntry = keywordField.CreateEntry(
                keyword);

            return true;
        }
        else if (value is IImmutableDictionary specification)
        {
            associativeEntry = specField.CreateEntry(
                specification);
            return true;
        }

        associativeEntry = default;
        return false;
    }

    private static AssociativeEntry CreateAssociativeEntryForSpecification(
        object value,
        Field<Keyword> keywordField,
        Field<IImmutableDictionary> specField,
        string parameterNameForException)
    {
        if (TryCreateAssociativeEntryForSpecification(
            value,
            keywordField,
            specField,
            out AssociativeEntry associativeEntry))
        {
            return associativeEntry;
        }

        // Null is reported as "<null>" so the message never dereferences the value.
        string valueTypeName = value == null ? "<null>" :
            value.GetType().FullName;
        
        throw new ArgumentException(
            "The specified value is a " +
            valueTypeName + ". " +
            "It must be a " +
                typeof(Keyword).FullName + " " +
            "or an " +
                typeof(IField).FullName + " " +
            "whose KeyInstance is a " +
                typeof(Keyword).FullName,
            parameterNameForException);
    }

    private static AssociativeEntry ConvertToSubSpecification(
        AssociativeEntry associativeEntry,
        string parameterNameForException)
    {
        // The key is normalised to a keyword, so an IField key and its keyword produce the same
        // sub-specification entry.
        if (TryVerifyIsValidSubSpecification(
            associativeEntry,
            out Keyword keyword,
            out object? subSpecification))
        {
            return new AssociativeEntry(
                keyword,
                subSpecification);
        }
        
        throw new ArgumentException(
            "The key is of type " +
            (associativeEntry.Key?.GetType().FullName ?? 
                "<null>") +
            ". " +
            "It must be a " +
                typeof(Keyword).FullName + " " +
            "or an " +
                typeof(IField).FullName + " " +
            "whose KeyInstance is a " +
                typeof(Keyword).FullName + ". " +
            "The value is of type " +
                (associativeEntry.Value?.GetType().FullName ?? 
                    "<null>") +
                ". " +
            "It must be an " +
                typeof(IImmutableDictionary).FullName + ".",
            parameterNameForException);
    }

    /// <summary>
    /// Both conditions are required: a keyword-convertible key and a dictionary value. On false,
    /// the sub-specification output is null.
    /// </summary>
    private static bool TryVerifyIsValidSubSpecification(
        AssociativeEntry associativeEntry,
        out Keyword fieldKeyword,
        out object? subSpec)
    {
        object key = associativeEntry.Key;
        object value = associativeEntry.Value;

        if (TryConvertObjectToKeyword(
            key,
            out fieldKeyword) &&
            value is IImmutableDictionary)
        {
            subSpec = value;
            return true;
        }

        subSpec = null;
        return false;
    }

    /// <summary>
    /// The shared throwing form of the conversion. The parameter name is passed in so the exception
    /// points at the caller's argument.
    /// </summary>
    private static Keyword ConvertObjectToKeyword(
        object obj,
        string parameterNameForException)
    {
        if (TryConvertObjectToKeyword(
            obj,
            out Keyword keyword))
        {
            return keyword;
        }

        throw new ArgumentException(
            "The value is of type " +
            (obj?.GetType().FullName ?? "<null>") +
            ". " +
            "It must be a " +
                typeof(Keyword).FullName + " " +
            "or an " +
                typeof(IField).FullName + " " +
            "whose KeyInstance is a " +
                typeof(Keyword).FullName,
            parameterNameForException);
    }

    /// <summary>
    /// Accepts a Keyword, or an IField whose KeyInstance is a Keyword. Null and every other value
    /// return false with a null keyword.
    /// </summary>
    private static bool TryConvertObjectToKeyword(
        object obj,
        out Keyword keyword)
    {
        if (obj is Keyword kw)
        {
            keyword = kw;
            return true;
        }
        if (obj is IField field &&
            field.KeyInstance is Keyword fieldKw)
        {
            keyword = fieldKw;
            return true;
        }

        keyword = null;
        return false;
    }

    /// <summary>
    /// The result is left transient so the ranged and typed overloads can Associate extra entries
    /// before persisting it once. A null solitary type is omitted instead of being stored.
    /// </summary>
    private static ITransientDictionary CreatePredicateInternal(
        Keyword predicateKeyword,
        IImmutableSet dotNetTypes,
        Type solitaryDotNetType)
    {
        return ImmutableDictionary.Empty.CreateTransientCollection()
            .Associate(
                SpecificationType.CreateEntry(
                    SpecificationTypes.Predicate),

                SpecificationDisposition.CreateEntry(
                    SpecificationDispositions.Predicative),
            
                PredicateType.CreateEntry(
                    predicateKeyword),
                    
                DotNetTypes.CreateEntry(
                    dotNetTypes),
                    
                SolitaryDotNetType.CreateEntryWhen(
                    solitaryDotNetType,
                    v => v != null),
                    
                EffectiveSpecificationTypes.CreateEntry(
                    s_predicateSpecificationTypes),
                    
                SolitaryEffectiveSpecificationType.CreateEntry(
                    SpecificationTypes.Predicate),
                    
                EffectiveSpecificationDispositions.CreateEntry(
                    s_predicativeSpecificationDispositions),
                    
                SolitaryEffectiveSpecificationDisposition.CreateEntry(
                    SpecificationDispositions.Predicative));
    }
        
    /// <summary>
    /// The solitary value exists only for a one-element set. Empty or larger sets yield default(T),
    /// which is null for the Type and Keyword callers. Example: {Int32} gives Int32, and {Int32,
    /// String} gives null.
    /// </summary>
    private static T GetSolitaryValueIfAvailable<T>(
        IImmutableSet dotNetTypes,
        T defaultValue)
    {
        if (dotNetTypes.Count != 1)
        {
            return default;
        }
        
        return dotNetTypes.Cast<T>().First();
    }

    /// <summary>
    /// The dictionary of registered specification as a reference atom to 
    /// dictionaries.
    /// </summary>
    private static readonly ReferenceAtom<IImmutableDictionary>
        s_registrationDictionariessByKeyword =
            new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);
}
