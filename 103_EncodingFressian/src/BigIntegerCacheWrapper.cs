/*
 * Wraps a BigInteger so equality and hashing follow the wrapped number; an object of any other
 * type is never equal to it.
 */
using System.Numerics;

namespace Fressian;

public sealed class BigIntegerCacheWrapper
{
    private readonly BigInteger m_value;

    public BigIntegerCacheWrapper(BigInteger value)
    {
        this.m_value = value;
    }

    public override int GetHashCode() => this.m_value.GetHashCode();

    public override bool Equals(object? obj) => obj is BigIntegerCacheWrapper bigIntegerCacheWrapper && this.m_value == bigIntegerCacheWrapper.m_value;
}
