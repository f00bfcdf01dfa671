/*
 * Sends a SETPASS command carrying a per-request key and the new password's length, then writes
 * the password encrypted with that key before waiting for the reply. Request must run before
 * WaitForReplies, because the key it stores is the one used for encryption.
 */
using System.Text;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    internal class SetPasswordCommsRequest : CommsRequest
    {
        const int MaxKey = 0x7ffffffe;

        public SetPasswordCommsRequest(string newPassword, CommsRequestFlags requestFlags, ArInstrumentBase instrument)
            : base("SETPASS", requestFlags, instrument)
        {
            NewPassword = newPassword;
        }

        protected SetPasswordCommsRequest() { }

        private string NewPassword {
            get;
            set;
        }

        private uint EncryptKey {
            get;
            set;
        }

        public override ActualCommsError Request()
        {
            // A new key is taken from NativeMethods.GetTickCount on each request; it must stay
            // unchanged until WaitForReplies encrypts with it.
            EncryptKey = NativeMethods.GetTickCount();

            StringBuilder request = new StringBuilder();
            request.Append("SETPASS ");
            AppendListValueForComms(EncryptKey, request);
            AppendValueForComms(NewPassword.Length, request);

            return Request(request.ToString());
        }

        /// <summary>
        /// This function will wait until reply is received from the rheomter.
        /// </summary>
        /// <param name="flags">Flags which request to wait for</param>
        /// <returns>Error code</returns>
        override protected ArCommsErrorCode WaitForReplies(CommsRequestFlags flags)
        {
            // An empty password sends only the command with a zero length and writes no encrypted
            // data.
            if ( NewPassword.Length > 0 ) {
                Comms.Write(Comms.Encrypt(NewPassword, EncryptKey), NewPassword.Length, 0);
            }

            return base.WaitForReplies(flags);
        }


    }
}
