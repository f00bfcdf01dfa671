/*
 * Answers the TMA container modal-dialog provider by resolving its send-history prompt through
 * RestApiDialogSession with Tier1Ok.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.InstrumentTriosTma;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercuryTmaContainerModalOverride : IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider
    {
        private readonly RestApiDialogSession _session;

        /// <summary>
        /// The fallback is validated for null and then dropped, since the only member is answered
        /// by the session.
        /// </summary>
        public RestApiMercuryTmaContainerModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            if (fallback == null) throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// Sends the same code and message as the DSC, SDT, TGA and RuboTGA send-history members.
        /// </summary>
        public DialogResult InstrumentTriosTma_TriosTmaInstrument_PromptSendHistory()
            => _session.Tier1Ok(
                "THERMAL_SEND_HISTORY_PROMPT",
                "Send history to instrument was auto-dismissed during a REST control command.");
    }
}
