/*
 * Represents a keyword with an optional namespace, printed as ':name' or ':namespace/name'.
 * Equality, hashing and ordering use that printed full name. A process-wide cache maps namespace
 * to name to a shared Keyword instance. Intern fills it through a ReferenceAtom swap, while
 * IsInterned and GetInternedOrCreate only read it. TryParse runs the EDN token decoder over a
 * string and accepts the result only when the first token is a keyword.
 */
using System;
using System.Collections.Generic;
using Immutable2.Encoding.EDN;
using ValueEnumerable;

namespace Immutable2;

// Keyword cache strategy :
// - keyword instance equality isn't reference, it is structural
// - the interned keyword cache is only filled by the Intern API
public sealed class Keyword : IEquatable<Keyword>, IComparable<Keyword>, IComparable
{
    private readonly String _namespace;
    private readonly String _name;
    private readonly String _fullName;

    /// <summary>
    /// Two levels: namespace name to an inner immutable dictionary of name to Keyword. The outer
    /// dictionary is replaced whole on each intern, so a snapshot from Get never changes under its
    /// reader.
    /// </summary>
    private static readonly ReferenceAtom<IImmutableDictionary> s_internedKeywordDictionariesByNamespace =
        new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);

    private static readonly Func<IImmutableDictionary, String, String, IImmutableDictionary> s_swapInternedKeyword = AddKeywordIfNotFound;

    public static Keyword Intern(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedKeywordDictionariesByNamespace.Get();

        if (namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.TryGet(name, out Keyword existingKeyword))
        {
            return existingKeyword;
        }

        // Slow path: AddKeywordIfNotFound keeps an entry another thread may have added since the
        // read above, so concurrent callers for one pair end up sharing one instance. Swap returns
        // the dictionary it stored, which holds the entry, so the lookups below find it.
        namespacesByName = s_internedKeywordDictionariesByNamespace.Swap(s_swapInternedKeyword, namespaceName, name);

        return namespacesByName.Get<IImmutableDictionary>(namespaceName).Get<Keyword>(name);
    }

    public static Boolean IsInterned(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedKeywordDictionariesByNamespace.Get();

        return namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.ContainsKey(name);
    }

    public static Boolean IsInterned(Keyword keyword)
    {
        IImmutableDictionary namespacesByName = s_internedKeywordDictionariesByNamespace.Get();

        return namespacesByName.TryGet(keyword.Namespace, out IImmutableDictionary @namespace)
            && @namespace.ContainsKey(keyword.Name);
    }

    // used for sinks where we want the keyword instances they return to be GC'ed when no longer referenced
    public static Keyword GetInternedOrCreate(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedKeywordDictionariesByNamespace.Get();

        // Nothing is added to the cache. For a pair that is not interned, each call returns a
        // fresh instance that still equals the others structurally.
        return namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.TryGet(name, out Keyword existingKeyword)
                ? existingKeyword
                : new Keyword(namespaceName, name);
    }

    public static Boolean TryParse(String value, out Keyword result)
    {
        var decoder = new EDNTokenDecoder<ValueAsyncEnumerator<ReadOnlyMemory<Char>>>(ImmutableDictionary.Empty);

        decoder.AssignSource(new ValueAsyncEnumerator<ReadOnlyMemory<Char>>(value.AsMemory()));

        return TryDecodeValue(decoder, out result);
    }

    public Keyword(String namespaceName, String name)
    {
        _namespace = namespaceName;
        _name = name;
        // Example: ('user', 'id') gives ':user/id', and a null namespace gives ':id'.
        _fullName = _namespace is null
            ? ($":{name}")
            : ($":{namespaceName}/{name}");
    }

    public Keyword(String name) : this(default(String), name)
    {
    }

    public String Namespace => _namespace;

    public String Name => _name;

    public override String ToString() => _fullName;

    public override Boolean Equals(Object obj) => Equals(obj as Keyword);

    public Boolean Equals(Keyword other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        return String.Equals(_fullName, other._fullName, StringComparison.Ordinal);
    }

    public override Int32 GetHashCode() => _fullName.GetHashCode();

    public static Boolean operator ==(Keyword left, Keyword right) => EqualityComparer<Keyword>.Default.Equals(left, right);
    public static Boolean operator !=(Keyword left, Keyword right) => !EqualityComparer<Keyword>.Default.Equals(left, right);

    /// <summary>
    /// Swap may call this more than once, so it only builds new dictionaries. It returns its input
    /// unchanged when the name is already present, so a retry never replaces an instance already
    /// handed out.
    /// </summary>
    public static IImmutableDictionary AddKeywordIfNotFound(IImmutableDictionary currentKeywordsByNamespace, String namespaceName, String name)
    {
        if (currentKeywordsByNamespace.TryGet(namespaceName, out IImmutableDictionary current))
        {
            return current.ContainsKey(name)
                ? currentKeywordsByNamespace
                : currentKeywordsByNamespace.Associate(
                    namespaceName,
                    current.Associate(name, new Keyword(namespaceName, name)));
        }

        return currentKeywordsByNamespace.Associate(
            namespaceName,
            ImmutableDictionary.Create(name, new Keyword(namespaceName, name)));
    }

    /// <summary>
    /// Ordinal, matching the ordinal Equals. A null argument throws when other._fullName is read,
    /// and CompareTo(Object) throws on a non-Keyword.
    /// </summary>
    public Int32 CompareTo(Keyword other) => String.CompareOrdinal(_fullName, other._fullName);
    public Int32 CompareTo(Object other) => CompareTo((Keyword)other);

    private static Boolean TryDecodeValue(EDNTokenDecoder<ValueAsyncEnumerator<ReadOnlyMemory<Char>>> decoder, out Keyword result)
    {
        (Boolean parsedToken, TokenType tokenType) = decoder.TryDecodeNextTokenAsync().GetAwaiter().GetResult();

        // The decoder is awaited synchronously, and only this first token is examined; text after
        // it is not inspected.
        if (parsedToken && tokenType == TokenType.Keyword)
        {
            result = decoder.GetKeyword();

            return true;
        }

        result = default(Keyword);

        return false;
    }
}
