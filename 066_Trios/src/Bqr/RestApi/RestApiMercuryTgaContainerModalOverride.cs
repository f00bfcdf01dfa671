/*
 * Answers the Mercury TGA container modal-dialog provider, sending its send-history prompt to
 * RestApiDialogSession through Tier1Ok.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.InstrumentTriosMercuryTGA;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercuryTgaContainerModalOverride : IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider
    {
        private readonly RestApiDialogSession _session;

        /// <summary>
        /// A null fallback still throws ArgumentNullException, but the argument is not stored
        /// because every member uses the session.
        /// </summary>
        public RestApiMercuryTgaContainerModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            if (fallback == null) throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// Shares the THERMAL_SEND_HISTORY_PROMPT code with the other thermal container overrides.
        /// </summary>
        public DialogResult InstrumentTriosMercuryTGA_TriosMercuryTgaInstrument_PromptSendHistory()
            => _session.Tier1Ok(
                "THERMAL_SEND_HISTORY_PROMPT",
                "Send history to instrument was auto-dismissed during a REST control command.");
    }
}
