/*
 * Represents a symbol with an optional namespace, printed as 'name' or 'namespace/name' with no
 * prefix. Equality and hashing use that full name ordinally, while ordering uses String.CompareTo.
 * Intern adds to a process-wide namespace-to-name cache held in a ReferenceAtom, so one pair
 * yields one shared instance. GetInternedOrCreate and IsInterned only read that cache, and
 * TryParse asks the EDN decoder for a single symbol token.
 */
using System;
using System.Collections.Generic;
using Immutable2.Encoding.EDN;
using ValueEnumerable;

namespace Immutable2;

// Symbol cache strategy : (see `Keyword.cs` for more details)
// - symbol instance equality isn't reference, it is structural
// - the interned symbol cache is only filled by the Intern API
public sealed class Symbol : IEquatable<Symbol>, IComparable<Symbol>, IComparable
{
    private readonly String _namespace;
    private readonly String _name;
    private readonly String _fullName;

    /// <summary>
    /// Namespace name maps to an inner dictionary of name to Symbol. Both levels are immutable and
    /// the outer one is replaced whole on each intern.
    /// </summary>
    private static readonly ReferenceAtom<IImmutableDictionary> s_internedSymbolDictionariesByNamespace =
        new ReferenceAtom<IImmutableDictionary>(ImmutableDictionary.Empty);

    private static readonly Func<IImmutableDictionary, String, String, IImmutableDictionary> s_swapInternedSymbol = AddSymbolIfNotFound;


    public static Symbol Intern(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedSymbolDictionariesByNamespace.Get();

        // Fast path reads the current snapshot without writing, and a hit returns the shared
        // instance.
        if (namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.TryGet(name, out Symbol existingSymbol))
        {
            return existingSymbol;
        }

        // On a miss the swap adds the pair unless a racing caller already did, then the lookup
        // runs on the dictionary the swap stored, which is sure to contain it.
        namespacesByName = s_internedSymbolDictionariesByNamespace.Swap(s_swapInternedSymbol, namespaceName, name);

        return namespacesByName.Get<IImmutableDictionary>(namespaceName).Get<Symbol>(name);
    }

    public static Boolean IsInterned(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedSymbolDictionariesByNamespace.Get();

        return namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.ContainsKey(name);
    }

    /// <summary>
    /// True for any symbol whose namespace and name are cached, even a different instance made with
    /// new or GetInternedOrCreate, since only the pair is looked up.
    /// </summary>
    public static Boolean IsInterned(Symbol symbol)
    {
        IImmutableDictionary namespacesByName = s_internedSymbolDictionariesByNamespace.Get();

        return namespacesByName.TryGet(symbol.Namespace, out IImmutableDictionary @namespace)
            && @namespace.ContainsKey(symbol.Name);
    }

    // used for sinks where we want the symbol instances they return to be GC'ed when no longer referenced
    public static Symbol GetInternedOrCreate(String namespaceName, String name)
    {
        IImmutableDictionary namespacesByName = s_internedSymbolDictionariesByNamespace.Get();

        // Reads the cache but never writes it, so symbols for pairs that are not interned are not
        // kept alive by the cache.
        return namespacesByName.TryGet(namespaceName, out IImmutableDictionary @namespace)
            && @namespace.TryGet(name, out Symbol existingSymbol)
                ? existingSymbol
                : new Symbol(namespaceName, name);
    }

    public static Boolean TryParse(String value, out Symbol result)
    {
        var decoder = new EDNTokenDecoder<ValueAsyncEnumerator<ReadOnlyMemory<Char>>>(ImmutableDictionary.Empty);

        decoder.AssignSource(new ValueAsyncEnumerator<ReadOnlyMemory<Char>>(value.AsMemory()));

        return TryDecodeValue(decoder, out result);
    }

    public Symbol(String namespaceName, String name)
    {
        _namespace = namespaceName;
        _name = name;
        // Example: ('app', 'run') gives 'app/run' and a null namespace gives 'run'. An empty
        // namespace is not null, so ('', 'run') gives '/run'.
        _fullName = _namespace is null
            ? name
            : $"{namespaceName}/{name}";
    }

    public Symbol(String name) : this(default(String), name)
    {
    }

    public String Namespace => _namespace;

    public String Name => _name;

    public override String ToString() => _fullName;

    public override Boolean Equals(Object obj) => Equals(obj as Symbol);

    public Boolean Equals(Symbol other)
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

    public static Boolean operator ==(Symbol left, Symbol right) => EqualityComparer<Symbol>.Default.Equals(left, right);
    public static Boolean operator !=(Symbol left, Symbol right) => !EqualityComparer<Symbol>.Default.Equals(left, right);

    /// <summary>
    /// Returns the dictionary it was given when the name exists, so a swap retry or a lost race
    /// never swaps out an instance already returned to callers.
    /// </summary>
    public static IImmutableDictionary AddSymbolIfNotFound(IImmutableDictionary currentSymbolsByNamespace, String namespaceName, String name)
    {
        if (currentSymbolsByNamespace.TryGet(namespaceName, out IImmutableDictionary current))
        {
            return current.ContainsKey(name)
                ? currentSymbolsByNamespace
                : currentSymbolsByNamespace.Associate(
                    namespaceName,
                    current.Associate(name, new Symbol(namespaceName, name)));
        }

        return currentSymbolsByNamespace.Associate(
            namespaceName,
            ImmutableDictionary.Create(name, new Symbol(namespaceName, name)));
    }

    /// <summary>
    /// Unlike Equals, this uses String.CompareTo, a culture-sensitive comparison under the current
    /// culture. A null argument throws when its _fullName is read.
    /// </summary>
    public Int32 CompareTo(Symbol other) => _fullName.CompareTo(other._fullName);
    public Int32 CompareTo(Object other) => CompareTo((Symbol)other);

    private static Boolean TryDecodeValue(EDNTokenDecoder<ValueAsyncEnumerator<ReadOnlyMemory<Char>>> decoder, out Symbol result)
    {
        (Boolean parsedToken, TokenType tokenType) = decoder.TryDecodeNextTokenAsync().GetAwaiter().GetResult();

        // Succeeds only when the first decoded token is a Symbol token. Text after that token is
        // not inspected.
        if (parsedToken && tokenType == TokenType.Symbol)
        {
            result = decoder.GetSymbol();

            return true;
        }

        result = default(Symbol);

        return false;
    }
}
