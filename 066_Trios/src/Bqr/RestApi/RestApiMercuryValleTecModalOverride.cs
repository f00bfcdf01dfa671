/*
 * Answers the RuboTga ValleTec container modal-dialog provider, sending the send-history prompt to
 * RestApiDialogSession through Tier1Ok.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.InstrumentTriosRuboTGA;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercuryValleTecModalOverride : IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider
    {
        private readonly RestApiDialogSession _session;

        /// <summary>
        /// Requires a non-null fallback without storing it, because no member forwards to the host.
        /// </summary>
        public RestApiMercuryValleTecModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            if (fallback == null) throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// Uses the shared thermal send-history code, so the session gives the same answer as for
        /// the other thermal instruments.
        /// </summary>
        public DialogResult InstrumentTriosRuboTGA_TriosRuboTGAInstrument_PromptSendHistory()
            => _session.Tier1Ok(
                "THERMAL_SEND_HISTORY_PROMPT",
                "Send history to instrument was auto-dismissed during a REST control command.");
    }
}
