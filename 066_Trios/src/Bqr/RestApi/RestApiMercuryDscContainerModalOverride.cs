/*
 * Answers the Mercury DSC container modal-dialog provider entirely through RestApiDialogSession.
 * The send-history prompt uses Tier1Ok, and each lid-temperature or lid-open warning uses
 * Tier2YesNo with its own code.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.InstrumentTriosMercuryDSC;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercuryDscContainerModalOverride : IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider
    {
        private readonly RestApiDialogSession _session;

        /// <summary>
        /// The fallback is checked for null but never stored, because every member here is resolved
        /// by the session.
        /// </summary>
        public RestApiMercuryDscContainerModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            if (fallback == null) throw new ArgumentNullException(nameof(fallback));
        }

        /// <summary>
        /// Shares the THERMAL_SEND_HISTORY_PROMPT code and message with the SDT, TGA, TMA and
        /// RuboTGA send-history members.
        /// </summary>
        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptSendHistory()
            => _session.Tier1Ok(
                "THERMAL_SEND_HISTORY_PROMPT",
                "Send history to instrument was auto-dismissed during a REST control command.");

        /// <summary>
        /// Each lid condition has its own code, so the session can answer the below-ambient,
        /// above-400 °C and open-while-running warnings separately.
        /// </summary>
        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidBelowAmbient()
            => _session.Tier2YesNo(
                "DSC_LID_BELOW_AMBIENT",
                "The DSC lid temperature is below ambient; continuing may affect results.");

        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidAbove400C()
            => _session.Tier2YesNo(
                "DSC_LID_ABOVE_400C",
                "The DSC lid temperature is at or above 400 °C; continuing requires confirmation.");

        public DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidOpenWhileRunning()
            => _session.Tier2YesNo(
                "DSC_LID_OPEN_WHILE_RUNNING",
                "The DSC lid is open while the instrument is running; continuing requires confirmation.");
    }
}
