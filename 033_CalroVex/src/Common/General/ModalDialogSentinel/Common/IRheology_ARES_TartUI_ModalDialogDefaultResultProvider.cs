/*
 * Supplies a Windows Forms DialogResult for each of a fixed set of named prompts, with one method
 * per prompt. Most methods take no argument and return only a DialogResult. Two take a calibration
 * file name and return a tuple of the result and a file path, and one parameterless method returns
 * the same tuple. Method names join the component, the class and the prompt with underscores.
 */
using System.Windows.Forms;

namespace CalroVex.Common.General.ModalDialogSentinel.Common
{
    public interface IRheology_ARES_TartUI_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Every method in this interface lacks a body, so an implementer must return a value for
        /// each prompt listed. Adding a prompt here forces every implementer to change.
        /// </summary>
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalImpairments();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalDSP();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorMap();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalPhase();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalPhaseRSA();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalFilter();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalFilterOSP();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalOSPNormalPosition();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalADGain();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoMagTempCal();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptMagTempMessageHangWeight();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoRSADeflectionCal();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorTq();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoUndoCalMode();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoAresXdCompliance();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoRSACompliance();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoAresBathFriction();
        (DialogResult result, string filepath) CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForLoadAresCalFile(string calFile);
        (DialogResult result, string filepath) CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForSaveAresCalFile(string calFile);
        (DialogResult result, string filepath) TartUI_ARESWPFProcedureViews_Conditioning_ConditioningStressControl_PromptGetFilePathForExecuteLoadCommand();
        /// <summary>
        /// Unlike the three tuple-returning methods just above, which also hand back a file path,
        /// these return only the DialogResult.
        /// </summary>
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBox();
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBoxSave();
        DialogResult CommonComponents_TartUI_Forms_CreepPreTestForm_PromptDoCreepPretest();
        /// <summary>
        /// The AresCalFactory prompts are not contiguous: this one sits between two Forms prompts.
        /// </summary>
        DialogResult CommonComponents_TartUI_AresCalFactory_PromptDoTempOffset();
        DialogResult CommonComponents_TartUI_Forms_ZoneDefAppendForm_PromptDoForm();

        /// <summary>
        /// This group names forms, panels and helpers rather than AresCalFactory. Three of its
        /// methods share the XducerCalPanel commit-warning prompt family.
        /// </summary>
        DialogResult CommonComponents_TartUI_TartEmbeddedUpdateForm_OnFormClosingPrompt();
        DialogResult CommonComponents_TartUI_ControlPanels_DMAPanelMain_PromptNitrogenRecommended();
        DialogResult CommonComponents_TartUI_Forms_PromptClearMagTempForm();
        DialogResult CommonComponents_TartUI_Panels_CommutationCalPanel_PromptNewCommutationAngle();
        DialogResult CommonComponents_TartUI_Panels_DMAXducerCalPanel_TransducerCalibrationCommitWarningPrompt();
        DialogResult CommonComponents_TartUI_TempOffsetHelper_WarnTempSwitchPrompt();
        DialogResult CommonComponents_TartUI_Panels_RSAXducerCalPanel_TransducerCalibrationCommitWarningPrompt();
        DialogResult CommonComponents_TartUI_Panels_XducerCalPanel_TransducerCalibrationCommitWarningPrompt();
        DialogResult CommonComponents_TartUI_Panels_XducerCalPanel_TransducerCalibrationCommitWarningForTorquePrompt();
    }
}
