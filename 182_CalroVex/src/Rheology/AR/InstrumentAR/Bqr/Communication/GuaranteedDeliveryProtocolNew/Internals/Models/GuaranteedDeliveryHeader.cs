/*
 * Describes a guaranteed delivery header as eight fields that only the constructor sets, with
 * field-by-field equality and a string form that shows each value in decimal and hex.
 * SIZE_IN_BYTES totals the widths of those fields. The header is compared by value, so two
 * separately built headers with identical fields are equal, and the models that pair it with a
 * buffer rely on this.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models
{
	public sealed class GuaranteedDeliveryHeader : IEquatable<GuaranteedDeliveryHeader>
	{
		/// <summary>
		/// This is the sum of the field widths in constructor order: version 1, message type 1,
		/// block count 4, block index 4, buffer size 4, status 1, buffer checksum 4 and header
		/// checksum 4, giving 23.
		/// </summary>
		public static int SIZE_IN_BYTES = 1 + 1 + 4 + 4 + 4 + 1 + 4 + 4; // 23

		public GuaranteedDeliveryHeader(byte protocolVersion, byte messageType, int blockCount, int blockIndex,
			int bufferSize, byte statusCode, int bufferChecksum, int headerChecksum)
		{
			ProtocolVersion = protocolVersion;
			MessageType = messageType;
			BlockCount = blockCount;
			BlockIndex = blockIndex;
			BufferSize = bufferSize;
			StatusCode = statusCode;
			BufferChecksum = bufferChecksum;
			HeaderChecksum = headerChecksum;
		}

		public byte ProtocolVersion { get; private set; }
		public byte MessageType { get; private set; }
		public int BlockCount { get; private set; }
		public int BlockIndex { get; private set; }
		public int BufferSize { get; private set; }
		public byte StatusCode { get; private set; }
		public int BufferChecksum { get; private set; }
		public int HeaderChecksum { get; private set; }

		#region IEquatable<GuaranteedDeliveryHeader>

		/// <summary>
		/// Cached on the first GetHashCode call; the properties have private setters assigned only
		/// in the constructor, so the cached value does not go stale.
		/// </summary>
		private int? _hashCode;

		/// <summary>
		/// Differing hash codes end the check early, but equal hashes still need all eight fields
		/// to match, because different headers can produce the same hash.
		/// </summary>
		public bool Equals(GuaranteedDeliveryHeader other) => other != null &&
		                                                      GetHashCode().Equals(other.GetHashCode()) &&
		                                                      ProtocolVersion.Equals(other.ProtocolVersion) &&
		                                                      MessageType.Equals(other.MessageType) &&
		                                                      BlockCount.Equals(other.BlockCount) &&
		                                                      BlockIndex.Equals(other.BlockIndex) &&
		                                                      BufferSize.Equals(other.BufferSize) &&
		                                                      StatusCode.Equals(other.StatusCode) &&
		                                                      BufferChecksum.Equals(other.BufferChecksum) &&
		                                                      HeaderChecksum.Equals(other.HeaderChecksum);

		/// <summary>
		/// Any object that is not a GuaranteedDeliveryHeader, including null, compares unequal.
		/// </summary>
		public override bool Equals(object obj) => obj is GuaranteedDeliveryHeader header && Equals(header);

		public override int GetHashCode() => _hashCode ?? (_hashCode = HashCodeHelper.Combine(ProtocolVersion,
			                                     MessageType, BlockCount, BlockIndex, BufferSize, StatusCode,
			                                     BufferChecksum, HeaderChecksum)).Value;

		#endregion

		/// <summary>
		/// Prints each field in decimal, followed by its ToHex form in parentheses.
		/// </summary>
		public override string ToString() => "{ " +
		                                     $"{nameof(ProtocolVersion)}: {ProtocolVersion} ({ProtocolVersion.ToHex()}), " +
		                                     $"{nameof(MessageType)}: {MessageType} ({MessageType.ToHex()}), " +
		                                     $"{nameof(BlockCount)}: {BlockCount} ({BlockCount.ToHex()}), " +
		                                     $"{nameof(BlockIndex)}: {BlockIndex} ({BlockIndex.ToHex()}), " +
		                                     $"{nameof(BufferSize)}: {BufferSize} ({BufferSize.ToHex()}), " +
		                                     $"{nameof(StatusCode)}: {StatusCode} ({StatusCode.ToHex()}), " +
		                                     $"{nameof(BufferChecksum)}: {BufferChecksum} ({BufferChecksum.ToHex()}), " +
		                                     $"{nameof(HeaderChecksum)}: {HeaderChecksum} ({HeaderChecksum.ToHex()})" +
		                                     " }";
	}
}
