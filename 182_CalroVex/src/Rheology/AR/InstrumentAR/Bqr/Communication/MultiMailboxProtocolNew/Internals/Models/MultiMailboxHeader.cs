/*
 * Immutable value holding the seven fields of a fixed 14-byte multi-mailbox header, with value
 * equality and a readable dump for logs. MultiMailboxHeaderFactory builds, parses and writes it,
 * and MultiMailboxValidator checks its fields against recomputed checksums and caller limits.
 * Properties are set only in the constructor, so the hash code can be computed once and cached.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models
{
    public sealed class MultiMailboxHeader : IEquatable<MultiMailboxHeader>
    {
        /// <summary>
        /// This is the sum of the field widths in the layout written by
        /// MultiMailboxHeaderFactory.Serialize: 1+1+1+2+1+4+4 = 14.
        /// </summary>
        public static readonly int SIZE_IN_BYTES = 14;

        /// <summary>
        /// GetHashCode fills this on first use. It stays valid for the object's lifetime because no
        /// field changes after construction.
        /// </summary>
        private int? _hashCode;

        public MultiMailboxHeader(byte protocolVersion, byte messageType, byte mailboxCount, short bufferSize, byte statusCode, int bufferChecksum, int headerChecksum)
        {
            ProtocolVersion = protocolVersion;
            MessageType = messageType;
            MailboxCount = mailboxCount;
            BufferSize = bufferSize;
            StatusCode = statusCode;
            BufferChecksum = bufferChecksum;
            HeaderChecksum = headerChecksum;
        }

        public byte ProtocolVersion { get; private set; }

        public byte MessageType { get; private set; }

        public byte MailboxCount { get; private set; }

        public short BufferSize { get; private set; }

        public byte StatusCode { get; private set; }

        public int BufferChecksum { get; private set; }

        public int HeaderChecksum { get; private set; }

        public bool Equals(MultiMailboxHeader other)
        {
            // Comparing cached hash codes first rejects most unequal headers cheaply. The
            // field-by-field checks that follow rule out hash collisions.
            return (other != null) &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   ProtocolVersion.Equals(other.ProtocolVersion) &&
                   MessageType.Equals(other.MessageType) &&
                   MailboxCount.Equals(other.MailboxCount) &&
                   BufferSize.Equals(other.BufferSize) &&
                   StatusCode.Equals(other.StatusCode) &&
                   BufferChecksum.Equals(other.BufferChecksum) &&
                   HeaderChecksum.Equals(other.HeaderChecksum);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MultiMailboxHeader);
        }

        public override int GetHashCode()
        {
            // The ?? with assignment combines all seven fields on the first call and returns the
            // stored value on every later call.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(ProtocolVersion, MessageType, MailboxCount, BufferSize,
                                                                    StatusCode, BufferChecksum, HeaderChecksum)).Value;
        }

        public override string ToString()
        {
            // Each field is shown in decimal and again through ToHex, which is useful when
            // matching a log line against raw wire bytes.
            return "{ "
                + $"{nameof(ProtocolVersion)}: {ProtocolVersion} ({ProtocolVersion.ToHex()}), "
                + $"{nameof(MessageType)}: {MessageType} ({MessageType.ToHex()}), "
                + $"{nameof(MailboxCount)}: {MailboxCount} ({MailboxCount.ToHex()}), "
                + $"{nameof(BufferSize)}: {BufferSize} ({BufferSize.ToHex()}), "
                + $"{nameof(StatusCode)}: {StatusCode} ({StatusCode.ToHex()}), "
                + $"{nameof(BufferChecksum)}: {BufferChecksum} ({BufferChecksum.ToHex()}), "
                + $"{nameof(HeaderChecksum)}: {HeaderChecksum} ({HeaderChecksum.ToHex()})" 
                + " }";
        }
    }
}
