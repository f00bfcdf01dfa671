/*
 * Declares the multi-mailbox header factory: it builds a header response from separate fields and
 * converts headers to and from immutable byte lists.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public partial interface IMultiMailboxHeaderFactory
    {
        int HeaderSize { get; }

        MultiMailboxHeaderResponse Create(
           MultiMailboxMessageTypes messageType,
           IImmutableList<byte> buffer, 
           int headerSize, 
           int mailboxSize, 
           MultiMailboxStatusCodes statusCode
        );

        MultiMailboxHeaderResponse Deserialize(IImmutableList<byte> buffer);

        /// <summary>
        /// Serialize is the reverse of Deserialize, turning a header back into bytes.
        /// </summary>
        MultiMailboxBufferResponse Serialize(MultiMailboxHeader header);
    }
}
