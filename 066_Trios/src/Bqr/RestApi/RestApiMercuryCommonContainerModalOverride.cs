/*
 * Answers the Mercury common-container modal-dialog provider. The invalid post-test template path
 * warning and the post-shutdown verification go through RestApiDialogSession with fixed codes. The
 * default-directory prompt forwards to the host-registered fallback.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Mercury.General;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiMercuryCommonContainerModalOverride : IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Policy object for the two routed prompts.
        /// </summary>
        private readonly RestApiDialogSession _session;
        /// <summary>
        /// Host provider, used only for the default-directory lookup.
        /// </summary>
        private readonly IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider _fallback;

        /// <summary>
        /// A null for either argument throws ArgumentNullException.
        /// </summary>
        public RestApiMercuryCommonContainerModalOverride(
            RestApiDialogSession session,
            IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _fallback = fallback ?? throw new ArgumentNullException(nameof(fallback));
        }

        public DialogResult Mercury_General_Instrument_PostTestTemplateFilePathsAreInvalidContinueExperiment()
            => _session.Tier2YesNo(
                "POST_TEST_TEMPLATE_PATHS_INVALID",
                "Post-test template file paths are invalid for the current batching configuration.");

        /// <summary>
        /// Uses Tier3No rather than the Tier2YesNo used for the template-path warning above.
        /// </summary>
        public DialogResult Mercury_General_Instrument_PostShutdownVerification()
            => _session.Tier3No(
                "INSTRUMENT_SHUTDOWN_CONFIRMATION",
                "Instrument shutdown requires interactive confirmation and cannot be completed from the REST API.");

        /// <summary>
        /// The initial directory is passed unchanged, and the host's (result, directory) tuple is
        /// returned as is.
        /// </summary>
        public (DialogResult, string) Mercury_General_Instrument_GetDefaultDirectory(string initialDirectory)
            => _fallback.Mercury_General_Instrument_GetDefaultDirectory(initialDirectory);
    }
}
