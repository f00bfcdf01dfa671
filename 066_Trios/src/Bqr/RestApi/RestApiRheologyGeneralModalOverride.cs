/*
 * Answers the RheologyGeneral modal-dialog provider. FT transform warnings and gap checks go
 * through RestApiDialogSession with fixed codes, while geometry deletion and default-geometry
 * selection forward to the host-registered fallback. The FT-to-transient member returns a tuple,
 * and only its dialog-result half comes from the session.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Wizard;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;

namespace Trios.Bqr.RestApi
{
    internal sealed class RestApiRheologyGeneralModalOverride : IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Policy object for the FT and gap prompts.
        /// </summary>
        private readonly RestApiDialogSession _session;
        /// <summary>
        /// Host provider for the geometry-manager members.
        /// </summary>
        private readonly IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider _fallback;

        /// <summary>
        /// A null for either argument throws ArgumentNullException, leaving both fields non-null
        /// for every member.
        /// </summary>
        public RestApiRheologyGeneralModalOverride(
            RestApiDialogSession session,
            IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider fallback)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _fallback = fallback ?? throw new ArgumentNullException(nameof(fallback));
        }

        public DialogResult CommonComponents_RheologyGeneral_FTRheology_FTToOscillationTransformation_PromptFTRheologyWarnings()
            => _session.Tier2YesNo(
                "FT_OSCILLATION_TRANSFORM_WARNINGS",
                "FT-to-oscillation transform reported warnings that require confirmation.");

        /// <summary>
        /// The result comes from Tier3Cancel, and the transformation data is always null, so
        /// callers get no transform data regardless of the session's answer.
        /// </summary>
        public (DialogResult, FTToTransientTransformationData) CommonComponents_RheologyGeneral_FTRheology_FTToTransientTransformation_CreateNoShowDialogDataForTransform()
        {
            var result = _session.Tier3Cancel(
                "FT_TRANSIENT_TRANSFORM_REVIEW_REQUIRED",
                "FT-to-transient transform requires interactive review and cannot run from the REST API.");

            return (result, null);
        }

        /// <summary>
        /// An unreferenced gap uses Tier3No, while the other two gap prompts below use Tier2YesNo.
        /// </summary>
        public DialogResult CommonComponents_RheologyGeneral_GapChecker_PromptGapUnreferencedExperiment()
            => _session.Tier3No(
                "GAP_UNREFERENCED_EXPERIMENT",
                "The gap is unreferenced and the experiment cannot determine a geometry gap.");

        /// <summary>
        /// Geometry deletion stays with the host provider.
        /// </summary>
        public DialogResult CommonComponents_RheologyGeneral_GeometrySupport_GeometryManager_PromptDeleteGeometry()
            => _fallback.CommonComponents_RheologyGeneral_GeometrySupport_GeometryManager_PromptDeleteGeometry();

        /// <summary>
        /// The factory, serial number and wizard control are passed to the fallback unchanged, and
        /// its (result, geometry doc) tuple is returned as is.
        /// </summary>
        public (DialogResult, IGeometryDoc) CommonComponents_RheologyGeneral_GeometrySupport_GetDefaultGeomtryDocToUse(
            IGeometryFactory geometryFactory,
            long serialNumber,
            WizardControl wizardControl)
            => _fallback.CommonComponents_RheologyGeneral_GeometrySupport_GetDefaultGeomtryDocToUse(
                geometryFactory,
                serialNumber,
                wizardControl);

        /// <summary>
        /// The gap-mismatch and head-move prompts each carry their own code, so the session can
        /// answer them separately.
        /// </summary>
        public DialogResult RheologyGeneral_GapChecker_PromptSetToGeometryGap()
            => _session.Tier2YesNo(
                "GAP_MATCH_GEOMETRY_CONFIRM",
                "The experiment gap does not match the geometry gap and requires confirmation to adjust.");

        public DialogResult RheologyGeneral_GapChecker_PromptExperimentCannotMoveHeadUp()
            => _session.Tier2YesNo(
                "GAP_HEAD_MOVE_BLOCKED",
                "The head cannot be moved up automatically for the current gap and experiment settings.");
    }
}
