/*
 * Answers the Mercury SDT container modal-dialog provider, whose single send-history prompt is
 * resolved through RestApiDialogSession with Tier1Ok.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.InstrumentTriosMercurySDT;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercurySdtContainerModalOverride : IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider
    {
        private readonly RestApiDialogSession _session;

        /// <summary>
        /// The fallback must be non-null but is not kept, since no member forwards to it.
        /// </summary>
        public RestApiMercurySdtContainerModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            if (fallback == null) throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// Uses the same code and message as the other thermal send-history overrides, so the
        /// session treats them as one case.
        /// </summary>
        public DialogResult InstrumentTriosMercurySDT_TriosMercurySdtInstrument_PromptSendHistory()
            => _session.Tier1Ok(
                "THERMAL_SEND_HISTORY_PROMPT",
                "Send history to instrument was auto-dismissed during a REST control command.");
    }
}
