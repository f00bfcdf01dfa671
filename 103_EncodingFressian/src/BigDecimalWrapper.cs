/*
 * Pairs a BigInteger with an int scale; two wrappers are equal only when both parts match, so (10,
 * 1) and (1, 0) differ.
 */
using System;
using System.Numerics;

namespace Fressian;

public sealed class BigDecimalWrapper : IEquatable<BigDecimalWrapper>
{
    public readonly BigInteger Value;

    public readonly int Scale;

    public BigDecimalWrapper(BigInteger value, int scale)
    {
        this.Value = value;
        this.Scale = scale;
    }

    /// <summary>
    /// ORing the two hashes keeps equal pairs hashing alike, as Equals requires.
    /// </summary>
    public override int GetHashCode() => this.Value.GetHashCode() | this.Scale.GetHashCode();

    public override bool Equals(object? obj) => this.Equals(obj as BigDecimalWrapper);

    public bool Equals(BigDecimalWrapper? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        return this.Value == other.Value && this.Scale == other.Scale;
    }
}
