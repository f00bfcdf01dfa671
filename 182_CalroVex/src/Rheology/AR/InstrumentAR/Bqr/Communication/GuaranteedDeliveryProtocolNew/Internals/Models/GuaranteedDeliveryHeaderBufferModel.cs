/*
 * Couples a GuaranteedDeliveryHeader with its buffer bytes and supplies equality, hashing and a
 * string form for the pair. Equality first compares the cached hash codes, then uses the header's
 * field-wise Equals and the buffer's own Equals.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	public sealed class GuaranteedDeliveryHeaderBufferModel : IEquatable<GuaranteedDeliveryHeaderBufferModel>
	{
		public GuaranteedDeliveryHeaderBufferModel(GuaranteedDeliveryHeader header, Immutable2.IImmutableList<byte> buffer)
		{
			Header = header;
			Buffer = buffer;
		}

		public GuaranteedDeliveryHeader Header { get; private set; }
		public Immutable2.IImmutableList<byte> Buffer { get; private set; }

		#region IEquatable<GuaranteedDeliveryHeaderBufferModel>

		/// <summary>
		/// Set on the first GetHashCode call and reused afterwards.
		/// </summary>
		private int? _hashCode;

		/// <summary>
		/// Header and Buffer are dereferenced without null checks, so both must be non-null when
		/// two models are compared.
		/// </summary>
		public bool Equals(GuaranteedDeliveryHeaderBufferModel other) => other != null &&
		                                                                 GetHashCode().Equals(other.GetHashCode()) &&
		                                                                 Header.Equals(other.Header) &&
		                                                                 Buffer.Equals(other.Buffer);

		public override bool Equals(object obj) => obj is GuaranteedDeliveryHeaderBufferModel header && Equals(header);

		public override int GetHashCode() =>
			_hashCode ?? (_hashCode = HashCodeHelper.Combine(Header, Buffer)).Value;

		#endregion

		/// <summary>
		/// The buffer is rendered through ToHex with a limit argument of 100.
		/// </summary>
		public override string ToString() => "{ " +
		                                     $"{nameof(Header)}: {Header}, " +
		                                     $"{nameof(Buffer)}: {Buffer.ToHex(100)}" +
		                                     " }";
	}
}
