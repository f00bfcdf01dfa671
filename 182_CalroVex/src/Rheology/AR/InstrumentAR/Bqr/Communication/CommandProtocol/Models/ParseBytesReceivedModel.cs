/*
 * Pairs a CommandProtocolHeader with the parameter bytes that follow it and gives the pair
 * value-style equality and a readable string. Equals rejects on differing cached hash codes before
 * it compares Header and ParameterBytes, treating two nulls as a match.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public class ParseBytesReceivedModel : IEquatable<ParseBytesReceivedModel>
	{
		public ParseBytesReceivedModel(CommandProtocolHeader header, Immutable2.IImmutableList<byte> parameterBytes)
		{
			Header = header;
			ParameterBytes = parameterBytes;
		}

		/// <summary>
		/// CommandProtocolHeader does not override Equals, so Header matches in Equals only when
		/// both models hold the same header instance or both hold null.
		/// </summary>
		public CommandProtocolHeader Header { get; private set; }
		public Immutable2.IImmutableList<byte> ParameterBytes { get; private set; }

		#region IEquatable<ParseBytesReceivedModel>

		/// <summary>
		/// Computed once on the first GetHashCode call and kept, since both properties are set only
		/// in the constructor.
		/// </summary>
		private int? _hashCode;

		public bool Equals(ParseBytesReceivedModel other) => !(other is null) &&
		                                                     GetHashCode().Equals(other.GetHashCode()) &&
		                                                     (Header == null && other.Header == null || Header?.Equals(other.Header) == true) &&
		                                                     (ParameterBytes == null && other.ParameterBytes == null || ParameterBytes?.Equals(other.ParameterBytes) == true);

		public override bool Equals(object obj) => obj is ParseBytesReceivedModel other && Equals(other);

		public override int GetHashCode() => _hashCode ?? (_hashCode = HashCodeHelper.Combine(Header, ParameterBytes)).Value;

		/// <summary>
		/// null == null is true, and a null left side against a non-null right side is false.
		/// </summary>
		public static bool operator ==(ParseBytesReceivedModel leftSide, ParseBytesReceivedModel rightSide) =>
			leftSide is null ? rightSide is null : leftSide.Equals(rightSide);

		public static bool operator !=(ParseBytesReceivedModel leftSide, ParseBytesReceivedModel rightSide) =>
			!(leftSide == rightSide);

		#endregion

		public override string ToString() => "{ " +
		                                     $"{nameof(Header)}: {Header}, " +
		                                     $"{nameof(ParameterBytes)}: {ParameterBytes.ToHex(100)},  " +
		                                     "}";
	}
}
