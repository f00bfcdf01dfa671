/*
 * Lazily creates one options panel, chosen by matching the PanelType string, and caches it in
 * theForm. The cache holds until DialogClosed or ResetCachedOptionPanel disposes the panel and
 * clears it. PanelType must be set before OptionForm is first read, because a later change has no
 * effect while a panel is cached. The static SettingToString table maps Guardian setting ids to
 * display text and is passed to both the GuardianPanel and its group settings form.
 */
namespace Trios.OptionsDialog
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.Common.GuardianUI;
    using CalroVex.Common.PublicInterfaces.Guardian;
    using CalroVex.Utils;

    using Trios.Analysis;
    using Trios.Properties;
    
    /// <summary>
    /// Builds the option sub form (panel) given that name in a call
    /// from the TriosOptions subform dialog.
    /// </summary>
    public class GenericOptionsSubForm : IOptionSubForm
    {
        #region Fields

        /// <summary>
        /// Holds the panel built on first access. It is reset to null on dispose, so the next
        /// OptionForm read builds a new one.
        /// </summary>
        private Panel theForm = null;

        #endregion Fields

        #region Static Fields
		
		/// <summary>
        /// Dictionary of setting id to user friendly setting name 
        /// </summary>
        public static Dictionary<Guid, string> SettingToString = new Dictionary<Guid, string>
        {
            { SettingConstants.IsActiveSettingGuid, Resources.EnforceAuthorizedWindowsUsers },
            { SettingConstants.CanUserEnableDisableGuardianGuid, Resources.AbilitytoEnableDisableSettings },
            { SettingConstants.CanUserModifyUsersSettingsGuid, Resources.AbilitytoAddChangeUserSignatureLevels },
            { SettingConstants.UpdateFirmwareSettingGuid, Resources.UpdateFirmware },
            { SettingConstants.CalibrateInstrumentSettingGuid, Resources.CalibrateInstrument },
            { SettingConstants.InstrumentOptionsAvailableSettingGuid, Resources.AccessInstrumentOptions },
            { SettingConstants.SetDefaultPathInOptionsSettingGuid, Resources.SetDefaultFileSavePath },
            { SettingConstants.SetFilePathInExperimentFormSettingGuid, Resources.SetExperimentFilePath },
            { SettingConstants.SetTemplateInExperimentFormSettingGuid, Resources.GuardianOption_SetExperimentTemplate },
            { SettingConstants.Modify_SaveProceduresSettingGuid, Resources.ModifySaveProcedures },
            { SettingConstants.CopyProcedureFromDataFileSettingGuid, Resources.CopyProcedureFromDataFile },
            { SettingConstants.ExecuteExperimentsSettingGuid, Resources.StartExperiments },
            { SettingConstants.ModifyRunningMethodSettingGuid, Resources.ModifyRunningMethod },
            { SettingConstants.AnalyzeDataSettingGuid, Resources.AnalyzeData },
            { SettingConstants.ApplyAnalysisTemplateSettingGuid, Resources.ApplyAnalysisTemplate },
            { SettingConstants.SpreadsheetOperationsSettingGuid, Resources.SpreadsheetOperations },
            { SettingConstants.EditGraphAnnotationsSettingGuid, Resources.EditGraphAnnotations },
            { SettingConstants.GenerateReportsSettingGuid, Resources.GenerateReports },
            { SettingConstants.GenerateReportFromTemplateSettingGuid, Resources.GenerateNewReportFromTemplate },
            { SettingConstants.CanCreateGeometriesSettingGuid, Resources.CreateGeometry },
            { SettingConstants.ResultsLogEnabledSettingGuid, Resources.ResultsLogTitle },
            { SettingConstants.ForcePasswordOnConnectGuid, Resources.ForceUserPasswordOnStartup },
            { SettingConstants.EnforceFileVersioningGuid, Resources.EnforceFileVersioning },
            { SettingConstants.FileVersioningExtenstionStringSettingGuid, Resources.VersionExtension },
            { SettingConstants.ForceCommentOnResultLogEntryGuid, Resources.ForceUserCommentOnAllResultLogEntries },
            { SettingConstants.FileSaveAsSettingGuid, Resources.AllowFileSaveAs },
            { SettingConstants.FileModifyExperimentParamsSettingGuid, Resources.ModifyDataFileExperimentParameters },
            { SettingConstants.AutoFillOperatorNameSettingGuid, Resources.AutoFillOperatorName },
            { SettingConstants.ExecuteGuidedMethodsSettingGuid, Resources.GuardianOption_ExecuteGuidedMethods },
            { SettingConstants.AccessMethodViewSettingGuid, Resources.AccessMethodView },
            { SettingConstants.ModifyRheoguideSettingGuid, Resources.AccessRheoGuideWorkflowSettings },
        };
    
		#endregion

        #region IOptionSubForm members

        /// <summary>
        /// Gets or sets the name of the panel we should instantiate
        /// </summary>
        public string ComboListString { get; set; }

        /// <summary>
        /// Gets or sets the picture name to display in the header
        /// </summary>
        public Image PictureHeader { get; set; }

        /// <summary>
        /// Gets or sets the label to display on the panel at the top
        /// </summary>
        public string LabelHeader { get; set; }

        /// <summary>
        /// Gets or sets the type of panel to instantiate.
        /// </summary>
        public string PanelType { get; set; }

        /// <summary>
        /// Gets the instantiated option panel for the current panel type.
        /// </summary>
        /// <returns>The form to display</returns>
        public Panel OptionForm
        {
            get
            {
                // Builds only when nothing is cached. A getter call that matched no type leaves
                // theForm null, so the match is tried again on each later read.
                if (this.theForm == null)
                {
                    // Type.ToString() gives the namespace-qualified name, so PanelType must hold
                    // it in full, e.g. "Trios.OptionsDialog.GraphSettingsPanel". The Guardian
                    // branch instead compares against the Guardian object's own ToString() result.
                    // A null or unmatched PanelType creates nothing.
                    if (PanelType == typeof(PropertiesInitialSettingsPanel).ToString())
                        theForm = new PropertiesInitialSettingsPanel();
                    else if (PanelType == typeof(PropertiesSettingsPanel).ToString())
                        theForm = new PropertiesSettingsPanel();
                    else if (PanelType == typeof(FileVersionsPanel).ToString())
                        theForm = new FileVersionsPanel();
                    else if (PanelType == typeof(PropertiesResourcesPanel).ToString())
                        theForm = new PropertiesResourcesPanel();
                    else if (PanelType == typeof(KeyPanel).ToString())
                        theForm = new KeyPanel();
                    else if (PanelType == typeof(GraphSettingsPanel).ToString())
                        theForm = new GraphSettingsPanel();
                    else if(PanelType  == typeof(Trios.OptionsPanels.AnalysisOptionsPanel).ToString())
						theForm = new Trios.OptionsPanels.AnalysisOptionsPanel();
                    else if (PanelType == EuphylliaAppWrap.Instance.Guardian.ToString())
                        theForm = new GuardianPanel(EuphylliaAppWrap.Instance.Guardian, SettingToString, "TAGSET", new TriosGuardianGroupSettingsForm(EuphylliaAppWrap.Instance.Guardian, CalroVex.Common.GuardianUI.Properties.Resources.UserLevelConfiguration, SettingToString), (IGuardianImportSupport)CalroVex.Utils.MainApp.App);
                    else if (PanelType == typeof(LanguagePanel).ToString())
                        theForm = new LanguagePanel();
                    else if (PanelType == typeof(JsonExportSettingsPanel).ToString())
                        theForm = new JsonExportSettingsPanel();
                    else if (PanelType == typeof(LimsExportSettingsPanel).ToString())
                        theForm = new LimsExportSettingsPanel();
                    else if (PanelType == typeof(PowderOptionsPanel).ToString())
                        theForm = new PowderOptionsPanel();
                    else if (PanelType == typeof(BqrSharedFolderPanel).ToString())
                        theForm = new BqrSharedFolderPanel();
                    else if (PanelType == typeof(ConnectedBalanceSettingsPanel).ToString())
                        theForm = new ConnectedBalanceSettingsPanel();
                    else if (PanelType == typeof(RestApiSettingsPanel).ToString())
	                    theForm = new RestApiSettingsPanel();
                }
                // Is null when PanelType matched none of the branches.
                return this.theForm;
            }
        }

        /// <summary>
        /// Lets this form know the dialog was closed so you can clean up and dispose of the form
        /// if necessary and protect against clients going off the rails e.g. External connection crash.
        /// </summary>
        public void DialogClosed()
        {
            // Disposing and then clearing the field means a later OptionForm read builds a fresh
            // panel instead of returning a disposed one.
            if (this.theForm != null)
            {
                this.theForm.Dispose();
                this.theForm = null;
            }
        }
		
		/// <summary>
        /// UnInitializes the shared cached option form, current instance was cached, but guarantee setting initialized
        /// </summary>
        public void ResetCachedOptionPanel()
        {
            // Has the same effect as DialogClosed. The next OptionForm read reruns the panel's
            // constructor; for GraphSettingsPanel, that reloads the stored setting through
            // InitializeControls.
            if(theForm != null)
            {
                theForm.Dispose();
                theForm = null;
            }
        }
		
		#endregion
    }
}
