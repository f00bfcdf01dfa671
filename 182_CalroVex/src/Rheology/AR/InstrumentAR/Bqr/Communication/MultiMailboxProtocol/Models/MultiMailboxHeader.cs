/*
 * Abstract base for the fixed five-field header that comes before multi-mailbox payloads; message
 * headers and response headers both derive from it. The fields are stored read-only, the wire size
 * is defined once, and equality compares values using a cached hash.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public abstract class MultiMailboxHeader : IEquatable<MultiMailboxHeader> 
    {
        /// <summary>
        /// Filled on the first GetHashCode call. It stays correct because every property has a
        /// private setter that is assigned only in the constructor.
        /// </summary>
        private int? _hashCode;

        public MultiMailboxHeader(byte protocolVersion, byte mailboxCount, int checksum, short totalByteCount, byte statusCode)
        {
            ProtocolVersion = protocolVersion;
            MailboxCount = mailboxCount;
            Checksum = checksum;
            TotalByteCount = totalByteCount;
            StatusCode = statusCode;
        }

        /// <summary>
        /// Sum of the field sizes: 1 byte version + 1 byte mailbox count + 4 byte checksum + 2 byte
        /// total byte count + 1 byte status = 9.
        /// </summary>
        public static int SizeInBytes 
        {
            get
            {
                return 9;
            }
        }

        public byte ProtocolVersion { get; private set; }

        public byte MailboxCount { get; private set; }

        public int Checksum { get; private set; }

        public short TotalByteCount { get; private set; }

        public byte StatusCode { get; private set; }

        /// <summary>
        /// The runtime type is not compared, so a message header and a response header holding the
        /// same five values are equal. The hash check runs first as a cheap early exit.
        /// </summary>
        public bool Equals(MultiMailboxHeader other)
        {
            return other != null && GetHashCode().Equals(other.GetHashCode())
                && ProtocolVersion.Equals(other.ProtocolVersion)
                && MailboxCount.Equals(other.MailboxCount)
                && Checksum.Equals(other.Checksum)
                && TotalByteCount.Equals(other.TotalByteCount)
                && StatusCode.Equals(other.StatusCode);
        }

        public override bool Equals(object obj)
        {
            var typedObj = obj as MultiMailboxHeader;

            if (typedObj == null)
            {
                return false;
            }

            return Equals(typedObj);
        }

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(ProtocolVersion, MailboxCount, Checksum, TotalByteCount, StatusCode);

            return _hashCode.Value;
        }
    }
}
