/*
 * Turns a RequestCenter request whose Command is this class's name into a call to a callback with
 * a mailbox id and payload. The sender must put both values in an InfoEx dictionary under
 * MAILBOX_ID_KEY and PAYLOAD_KEY.
 */
using System;
using System.Collections.Generic;
using Immutable2;
using RequestCenter;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes
{
    public sealed class IncomingRheoGuideMailboxHandler : IRequestHandler
    {
        #region Constants

        public const string MAILBOX_ID_KEY = "MailboxId";
        public const string PAYLOAD_KEY = "Payload";

        #endregion

        #region Instance Fields

        /// <summary>
        /// Action is contravariant, so a callback that takes IImmutableList&lt;byte&gt; can be
        /// stored as one that takes the concrete ImmutableList&lt;byte&gt;.
        /// </summary>
        private readonly Action<int, ImmutableList<byte>> _callback;

        #endregion

        #region Instance Constructors

        public IncomingRheoGuideMailboxHandler(Action<int, IImmutableList<byte>> callback)
        {
            _callback = callback;
        }

        #endregion
        #region Interface Implementations
        // Interface: IRequestHandler

        public bool HandleRequest(IRequest request)
        {
            // Any other command returns false before InfoEx is read.
            if(request.Command != nameof(IncomingRheoGuideMailboxHandler))
            {
                return false;
            }

            // A missing key throws KeyNotFoundException, and a value of the wrong type throws
            // InvalidCastException.
            int mailboxId = (int)((Dictionary<string, object?>)request.InfoEx!)[MAILBOX_ID_KEY];
            ImmutableList<byte> payload = (ImmutableList<byte>)((Dictionary<string, object?>)request.InfoEx!)[PAYLOAD_KEY];

            _callback.Invoke(mailboxId, payload);
            return true;
        }

        #endregion
    }
}
