/*
 * Options-dialog panel that loads results-manager settings into WinForms controls and writes them
 * back. The constructor builds the controls, then InitializeControls reads the results manager's
 * Settings object, the current user's permissions and the instrument's guide-settings tier to
 * fill, enable and show them. SaveDataChanges, reached through IOptionsPanel, copies the control
 * values back onto that same settings object and applies them through IApplicationPropertiesEdit.
 * It also raises notifications when the save path or file-name template differ from the values
 * captured at load. Event handlers keep the path box, template, run-number and export-size
 * controls consistent while the panel is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils;

using CWindowsFileEditPath = CalroVex.Utils.CWindowsFileEditPath;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// This is the TRIOS page of the options dialog
    /// </summary>
    public class PropertiesInitialSettingsPanel : Panel, IOptionsPanel
    {
        /// <summary>
        /// Save path as read by InitializeControls; SaveDataChanges compares the saved path with it
        /// to decide whether to send a change notification.
        /// </summary>
        private string originalFilePath;
        /// <summary>
        /// File-name template as read by InitializeControls, compared the same way as
        /// originalFilePath when saving.
        /// </summary>
        private string originalTokens;

        #region UserActions

        /// <summary>
        /// InitializeControls reads and writes the designer fields, so InitializeComponent must run
        /// first; reversing the calls would leave every control null.
        /// </summary>
        public PropertiesInitialSettingsPanel()
        {          
            InitializeComponent();
            InitializeControls();
        }

        /// <summary>
        /// Initialize the controls
        /// </summary>
        public void InitializeControls()
        {          
            this.AutoScroll = true;                                  //Make scrollable

            // This settings object is read throughout this method, and SaveDataChanges later
            // writes onto the same object.
            Trios.DocumentManagers.ResultsManagerSettings resultsManagerSettings = EuphylliaAppWrap.Instance.ResultsManager.Settings as Trios.DocumentManagers.ResultsManagerSettings;

            //add group by items 
            comboBoxGroupBy.Items.AddRange(Enum.GetNames(resultsManagerSettings.GroupBy.GetType()));                    //Add names of GroupBy enum
            // On a DropDownList combo, setting Text selects the item with that exact text, and the
            // items are the enum's own names. SaveDataChanges casts SelectedIndex straight back to
            // GroupBy, so that round trip holds only while the enum values run 0, 1, 2… in name
            // order.
            comboBoxGroupBy.Text = resultsManagerSettings.GroupBy.ToString();                                            //Select current setting

            // One OnFileOpenOption wrapper per enum value, in GetValues order. SaveDataChanges
            // relies on that order because it casts the selected index back to OnFileOpen.
            Array onFileOpenOptions = Enum.GetValues(typeof(CalroVex.Utils.OnFileOpen));              //Create list of OnOpenOptions
            foreach (CalroVex.Utils.OnFileOpen curItem in onFileOpenOptions)
            {
                comboBoxFileOpenAction.Items.Add(new CalroVex.Utils.OnFileOpenOption(curItem));       //Add to combobox
            }
            Trios.DocumentManagers.ResultsManagerSettings resultsManagerSettings1 = EuphylliaAppWrap.Instance.ResultsManager.Settings as Trios.DocumentManagers.ResultsManagerSettings;
            // Finds the wrapper whose EnumValue equals the stored choice; for example, a stored
            // value matching the third item selects index 2. If nothing matches, the combo is left
            // with no selection.
            if (resultsManagerSettings1 != null) {
                for (int count = 0; count < comboBoxFileOpenAction.Items.Count; count++) {
                    if (((CalroVex.Utils.OnFileOpenOption)comboBoxFileOpenAction.Items[count]).EnumValue == resultsManagerSettings1.OnFileOpen) {
                        comboBoxFileOpenAction.SelectedIndex = count;          //Set to saved state
                        break;
                    }
                }
            } 
            else {
                comboBoxFileOpenAction.SelectedIndex = 0;                              //Initial state - keep existing data in memory 
            }

            //save path info
            textBoxDefaultPath.Text = resultsManagerSettings.SavePath;                      
            // Captured so a change of path can be reported after saving.
            originalFilePath = resultsManagerSettings.SavePath;

            // The folder-browser handler reads this Tag to find the box it fills, and it writes
            // back only when the Tag is a RichTextBox.
            buttonPathDialog.Tag = textBoxDefaultPath; //Tie it to a textbox
            buttonPathDialog.Click += new System.EventHandler(buttonPathDialog_Click);

            textBoxDefaultTemplate.Text = resultsManagerSettings.SaveFileNameTemplate;
            // Captured so a change of template can be reported after saving.
            originalTokens = resultsManagerSettings.SaveFileNameTemplate;

            buttonTokens.Click += new System.EventHandler(this.buttonTokens_Click);

            //Run number
            textBoxRunNumber.Text = resultsManagerSettings.RunNumber.ToString(CultureInfo.CurrentCulture);

            companyNameForXML.Text = resultsManagerSettings.CompanyNameForXMLExport;

            //update - locked out at user level by default, but support is in for support to be able to unlock it 
            if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.InstrumentOptionsAvailableSetting))
                companyNameForXML.Enabled = false;

            // Permission that lets the user edit the default path and template; the tier check
            // below can still turn it off.
            bool setDefaultSavePath = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetDefaultPathInOptionsSetting);
			
			// RheoGuide provider tier - default save path cannot be set
            CalroVex.Utils.IRheoGuideGeneralSettingsProvider provider = EuphylliaAppWrap.Instance.Instrument as CalroVex.Utils.IRheoGuideGeneralSettingsProvider;
            // The Provider tier overrides the permission, so these inputs are locked even for
            // users who hold it.
            if (provider != null && provider.RheoGuideTier == CalroVex.Utils.RheoGuideTier.Provider)
            {
                setDefaultSavePath = false;
            }
            
            // Only enabling changes here; the locked boxes still hold the loaded values, which
            // SaveDataChanges writes back unchanged.
            if (!setDefaultSavePath)
            {
                textBoxDefaultPath.Enabled = false;
                buttonPathDialog.Enabled = false;
                btnPathDefault.Enabled = false;
                textBoxDefaultTemplate.Enabled = false;
                buttonTokens.Enabled = false;
            }

            #region View Settings
            checkBoxLoadViewSettings.Checked = resultsManagerSettings.LoadViewSettingsOnOpen;            //Load settings on open
            #endregion View Settings

            #region Notifications

            checkBoxNotificationTOXML.Checked = resultsManagerSettings.SaveNotificationsToXML;

            #endregion Notifications

            #region Results Exporting

            checkBoxAddGraphVariablesToSpreadsheet.Checked = resultsManagerSettings.GraphVariablesToSpreadsheet;

            // The checkbox is ticked only for Delete. Any other stored value shows unticked and is
            // saved back as Keep.
            checkRemovePreviousGraphs.Checked = (resultsManagerSettings.RemovePreviousGraphsDuringRun == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousGraphsDuringRun.Delete ? true : false);   //Default to false
            // This is a direct enum-to-index mapping onto the designer items, one for each value
            // in value order.
            comboBoxGraphViewsDurungRun.SelectedIndex = (int)resultsManagerSettings.GraphViewsDuringRun;                                                                                            //Initial state - Ovewrite
            
            checkRemovePreviousSpreadsheets.Checked = (resultsManagerSettings.RemovePreviousSpreadsheetsDuringRun == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousSpreadsheetsDuringRun.Delete ? true : false);    //Default to false


            checkBoxPromptBeforeSave.Checked = resultsManagerSettings.DoPromptBeforeSave;                   //Default to false
            checkBoxCloseResultsFile.Checked = resultsManagerSettings.DoCloseFileAtEndOfRun;                //Default to false
            checkBoxIncludePresentationSettings.Checked = resultsManagerSettings.IncludePresentationSettingsInTemplate; //Default to false


            #endregion Results Exporting

            #region Miscellaneous

            // Shown only when IsWindow7OrGreater is true. When hidden, the box keeps its designer
            // state, and SaveDataChanges still stores that state in AskToAddTRIOSDirectories.
            checkBoxTriosAsk.Visible = CalroVex.Utils.iJeffHelper.IsWindow7OrGreater;
            if (checkBoxTriosAsk.Visible) checkBoxTriosAsk.Checked = resultsManagerSettings.AskToAddTRIOSDirectories;
            checkBoxExportSize.Checked = resultsManagerSettings.IsWYSIWIGDisabled;
            textBoxExportWidth.Text = resultsManagerSettings.ExportImageWidth.ToString(CultureInfo.CurrentCulture);
            textBoxExportHeight.Text = resultsManagerSettings.ExportImageHeight.ToString(CultureInfo.CurrentCulture);
            // Width and height are editable only while the size override is ticked. Setting
            // Checked above raises CheckedChanged only if the value changes, so this line also
            // covers the unchanged case. OnWysiwygCheckChanged keeps them in step afterwards.
            textBoxExportHeight.Enabled = textBoxExportWidth.Enabled = checkBoxExportSize.Checked;

            checkBoxGraphPrintMatchAspectRatio.Checked = resultsManagerSettings.GraphPrintMatchAspectRatio;

            #endregion Miscellaneous

            #region RheoGuide
            // Same provider look-up as above; here it drives visibility rather than enabling.
            CalroVex.Utils.IRheoGuideGeneralSettingsProvider rheoGuideProvider = EuphylliaAppWrap.Instance.Instrument as CalroVex.Utils.IRheoGuideGeneralSettingsProvider;
            if (rheoGuideProvider != null)
            {
                checkBoxEnableRheoGuide.Checked = rheoGuideProvider.RheoGuideEnabled;
                // The enable box is shown only for the Consumer tier, matching SaveDataChanges,
                // which writes RheoGuideEnabled back only for that tier.
                checkBoxEnableRheoGuide.Visible = rheoGuideProvider.RheoGuideTier == CalroVex.Utils.RheoGuideTier.Consumer;
                // The Provider tier hides the whole path and template rows, on top of the
                // disabling done earlier.
                bool showPathInputs = (rheoGuideProvider.RheoGuideTier != CalroVex.Utils.RheoGuideTier.Provider);
                label7.Visible = btnPathDefault.Visible = textBoxDefaultPath.Visible = buttonPathDialog.Visible = textBoxDefaultTemplate.Visible = buttonTokens.Visible = showPathInputs;
            }
            else
            {
                checkBoxEnableRheoGuide.Visible = false;
                // Without a provider, the path and template rows are always shown, and their
                // enabled state rests on the permission alone.
                label7.Visible = btnPathDefault.Visible = textBoxDefaultPath.Visible = buttonPathDialog.Visible = textBoxDefaultTemplate.Visible = buttonTokens.Visible = true;
            }
            #endregion RheoGuide
            
            #region Graph Settings
            // GraphOptions reads the default legend size from the application Prefs, and
            // SaveDataChanges writes it back through a fresh GraphOptions.
            var graphOptions = new CalroVex.CommonComponents.Graph.GraphOptions { Preferences = EuphylliaAppWrap.Instance.Prefs };
            // Minimum and Maximum are set before Value because NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside its range. The stored default must
            // therefore lie in 1–200.
            numericUpDownMaxLegendEntriesForNewGraphs.Minimum = 1;
            numericUpDownMaxLegendEntriesForNewGraphs.Maximum = 200;
            numericUpDownMaxLegendEntriesForNewGraphs.Value = graphOptions.DefaultMaxLegendEntriesForNewGraphs;
            #endregion
        }

        /// <summary>
        /// Token dialog button event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonTokens_Click(object sender, EventArgs e)
        {
            // The token dialog edits textBoxDefaultTemplate in place and uses this panel as its
            // owner.
            Trios.DocTabs.ExperimentTabHelper.ShowTokenDialog(textBoxDefaultTemplate, EuphylliaAppWrap.Instance.Instrument, this);
        }
		#endregion UserActions

		#region IOptionsPanel Members

		/// <summary>
		/// Gets the name of the panel
		/// </summary>
		public string PanelName
		{
			// Returns the public static panelName field, which holds "TRIOSProperties" unless
			// something reassigns it.
			get
			{
				return panelName;
			}
		}

        /// <summary>
        /// Target of btnPathDefault_Click; the folder is not created here, and
        /// textBoxDefaultPath_Validating offers to create it if missing.
        /// </summary>
        public string DefaultPath
        {
            get
            {
                // Example: with CommonApplicationData at C:\ProgramData this gives
                // C:\ProgramData\CalroVex\TRIOS\Data.
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Data";
            }
        }

        /// <summary>
        /// Stub fuction for validating the panel
        /// </summary>
        /// <returns>True if the panel is valid.</returns>
        public bool Validate()
		{
			// Always reports success; per-field checks run instead in the controls' Validating
			// handlers for the run number and default path.
			return true;
		}

		/// <summary>
		/// Save the data changes from the page
		/// </summary>
		/// <returns></returns>
		public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
		{
            #region RheoGuide

            // Runs before the other fields are saved, and only for the Consumer tier.
            CalroVex.Utils.IRheoGuideGeneralSettingsProvider rheoGuideProvider = EuphylliaAppWrap.Instance.Instrument as CalroVex.Utils.IRheoGuideGeneralSettingsProvider;
            if (rheoGuideProvider != null && rheoGuideProvider.RheoGuideTier == CalroVex.Utils.RheoGuideTier.Consumer)
            {
                bool previous = rheoGuideProvider.RheoGuideEnabled;
                bool current = checkBoxEnableRheoGuide.Checked;
                // The warning appears only when the box differs from the stored flag. The final
                // lambda supplies the default answer taken from the registered
                // ITriosModalDialogDefaultResultProvider.
                if (previous != current)
                {
                    CalroVex.Utils.TAMessageBox.Show(
                        this,
                        "TRIOS",
                        (current ? Properties.Resources.Save_InitialTriosSettings_EnableRheoGuide : Properties.Resources.Save_InitialTriosSettings_DisableRheoGuide),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_InitialSettingsPanel_PromptRheoGuideEnabledSaveDataChanges()
                    );
                }
                // Written whatever the warning outcome, since the message box offers only OK.
                rheoGuideProvider.RheoGuideEnabled = checkBoxEnableRheoGuide.Checked;
            }

            #endregion


            Trios.DocumentManagers.ResultsManager resultsManager = EuphylliaAppWrap.Instance.ResultsManager;

            // Every assignment below mutates this object before ApplySettings is called at the end
            // of the method.
            Trios.DocumentManagers.ResultsManagerSettings resultsManagerSettings = resultsManager.Settings as Trios.DocumentManagers.ResultsManagerSettings;

            //Directory
            resultsManagerSettings.GroupBy = (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GroupBy)comboBoxGroupBy.SelectedIndex;                 //Store groupby setting (enum)

            //Spreadsheet open
            resultsManagerSettings.OnFileOpen = (CalroVex.Utils.OnFileOpen)comboBoxFileOpenAction.SelectedIndex;                  //Store selectedindex (enum) from combobox


            //Save path
            resultsManagerSettings.SavePath = textBoxDefaultPath.Text;                                    				//Save default path
            // Saved even when the checkbox is hidden on older Windows versions.
            resultsManagerSettings.AskToAddTRIOSDirectories = checkBoxTriosAsk.Checked;      				//Save whether to ask
            resultsManagerSettings.SaveFileNameTemplate = textBoxDefaultTemplate.Text;                    				//Save default tokens
            resultsManagerSettings.CompanyNameForXMLExport = companyNameForXML.Text;                                    //Save company name

            int runNumber;                                                                                              //RunNumber
            // Blank or unparsable text leaves runNumber at 0, so 0 is stored. Non-blank text that
            // is not a non-negative Int32 is rejected by textBoxRunNumber_Validating when focus
            // leaves the box.
            Int32.TryParse(textBoxRunNumber.Text, out runNumber);
            resultsManagerSettings.RunNumber = runNumber;

            #region View Settings

            resultsManagerSettings.LoadViewSettingsOnOpen = checkBoxLoadViewSettings.Checked;                  //Store whether settings are saved/loaded on file open and close

            #endregion View Settings

            #region Notifications

            resultsManagerSettings.SaveNotificationsToXML = checkBoxNotificationTOXML.Checked;

            #endregion Notifications

            #region Results Exporting

            resultsManagerSettings.GraphVariablesToSpreadsheet = checkBoxAddGraphVariablesToSpreadsheet.Checked;                                                                                              //Add graph variables to the spreadsheet

            // Inverse of the load mapping: ticked gives Delete, unticked gives Keep.
            resultsManagerSettings.RemovePreviousGraphsDuringRun = (checkRemovePreviousGraphs.Checked == true ? CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousGraphsDuringRun.Delete : CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousGraphsDuringRun.Keep);                //Whether to remove previous graphs automatically
            // Index-to-enum cast; the six designer items must stay in the GraphViewsDuringRun
            // value order.
            resultsManagerSettings.GraphViewsDuringRun = (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GraphViewsDuringRun)comboBoxGraphViewsDurungRun.SelectedIndex;            //How graph views are handled during a run
            resultsManagerSettings.RemovePreviousSpreadsheetsDuringRun = (checkRemovePreviousSpreadsheets.Checked == true ? CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousSpreadsheetsDuringRun.Delete : CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RemovePreviousSpreadsheetsDuringRun.Keep);           //Whether to remove previous spreadsheets automatically

            resultsManagerSettings.DoPromptBeforeSave = checkBoxPromptBeforeSave.Checked;                    //Whether to prompt to save modified files
            resultsManagerSettings.DoCloseFileAtEndOfRun = checkBoxCloseResultsFile.Checked;                 //Whether to close file at end of run
            resultsManagerSettings.IncludePresentationSettingsInTemplate = checkBoxIncludePresentationSettings.Checked;  //Whether presentation settings should be included as a datasource

            #endregion Results Exporting

            #region Miscellaneous

            // When the override is unticked, the stored width and height are left as they were.
            resultsManagerSettings.IsWYSIWIGDisabled = checkBoxExportSize.Checked;
            if (checkBoxExportSize.Checked) {
                // Fallbacks used per field when the text does not parse. For example, a width of
                // "1200" and a height of "abc" store 1200 × 768.
                int height = 768;               //Default values for now
                int width = 1024;               //Default values for now

                int heightTemp;                   //Temp variables
                int widthTemp;
                if (Int32.TryParse(textBoxExportWidth.Text, out widthTemp))
                {
                    width = widthTemp;
                }
                if (Int32.TryParse(textBoxExportHeight.Text, out heightTemp))
                {
                    height = heightTemp;
                }
                resultsManagerSettings.ExportImageWidth = width;          //Set the image width and height as long as conversion was successful
                resultsManagerSettings.ExportImageHeight = height;      //Set the image width and height as long as conversion was successful
            }

            resultsManagerSettings.GraphPrintMatchAspectRatio = checkBoxGraphPrintMatchAspectRatio.Checked;

            #endregion Miscellaneous
            
            #region Graph Settings
            var graphOptions = new CalroVex.CommonComponents.Graph.GraphOptions { Preferences = EuphylliaAppWrap.Instance.Prefs };
            // Written straight into Prefs through GraphOptions, separately from the ApplySettings
            // call below. The control's 1–200 range keeps the cast in bounds.
            graphOptions.DefaultMaxLegendEntriesForNewGraphs = (int)numericUpDownMaxLegendEntriesForNewGraphs.Value;
            #endregion


            //Save settings (cast to ApplicationPropertiesEdit since settings type is a interface)
            CalroVex.Utils.IApplicationPropertiesEdit settings = EuphylliaAppWrap.Instance.ResultsManager.Settings as CalroVex.Utils.IApplicationPropertiesEdit;
            // If Settings is not IApplicationPropertiesEdit, the edits stay on the object, but
            // nothing is applied and no change notifications are sent.
            if (settings != null) {
                settings.ApplySettings(settings.Clone(), CalroVex.Utils.SaveProperties.All);     //Clone to trigger modified

                // Notify min maintenance of any property changes worth reporting
                if(originalFilePath != resultsManagerSettings.SavePath )
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Parameter, 12902, string.Format(Properties.Resources.SettingChangedFromTo, Properties.Resources.DefaultPath, originalFilePath, resultsManagerSettings.SavePath), null, false );

                // Each setting is compared and reported on its own, so changing both path and
                // template sends two notifications.
                if(originalTokens != resultsManagerSettings.SaveFileNameTemplate )
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Parameter, 12902, string.Format(Properties.Resources.SettingChangedFromTo, Properties.Resources.FileNameTemplate, originalTokens, resultsManagerSettings.SaveFileNameTemplate), null, false);
            }

            // Always returns true, whatever happened above.
            return true;
		}
		#endregion IOptionsPanel Members

		/// <summary>
		/// Fills the text box held in the button's Tag with the folder the user picks.
		/// </summary>
		void buttonPathDialog_Click(object sender, EventArgs e)
		{
			// A new browser is created on each click, so no state carries over between clicks.
			CalroVex.UIComponents.TAFolderBrowser folderBrowserDialog = new CalroVex.UIComponents.TAFolderBrowser();
			// Modal Dialog Sentinel
			Func<System.ValueTuple<DialogResult, string>> resultProvider = () => 
            { 
                // Default result for the modal dialog sentinel, derived from the browser's
                // InitialDirectory.
                return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_InitialSettingsPanel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            };
			DialogResult result = folderBrowserDialog.ShowDialogTAFolderBrowser(resultProvider);			
			// Any result other than OK leaves the text box untouched.
			if (result != DialogResult.OK) return;

			//Put directory back into path in control
			if (sender is Control && (sender as Control).Tag is RichTextBox)
			{
				((sender as Control).Tag as RichTextBox).Text = folderBrowserDialog.SelectedDirectory;
			}
		}

		/// <summary>
		/// CheckedChanged handler that keeps the width and height boxes editable only while the
		/// override is ticked.
		/// </summary>
		private void OnWysiwygCheckChanged(object sender, EventArgs e) {
			textBoxExportHeight.Enabled = textBoxExportWidth.Enabled = checkBoxExportSize.Checked;
		}

		/// <summary>
		/// Settings default path
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnPathDefault_Click(object sender, EventArgs e)
		{
			// Overwrites whatever was typed; the folder may not exist until the path box's
			// validation offers to create it.
			textBoxDefaultPath.Text = DefaultPath;
		}

		/// <summary>
		/// Validate run number -  For GARVANEX12168 - Run Number
		/// </summary>
		private void textBoxRunNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Blank text passes validation, and SaveDataChanges then stores 0.
			if(!string.IsNullOrWhiteSpace(textBoxRunNumber.Text) )
			{
				int val;
				// Validate
				if(!Int32.TryParse(textBoxRunNumber.Text, out val))
				{
					// Setting e.Cancel keeps focus in the box while the error icon shows the
					// rejected text.
					errorProvider1.SetError(textBoxRunNumber, string.Format(Properties.Resources.RunNumberIsInvalid, textBoxRunNumber.Text)); 
					e.Cancel = true;					
				}
				else if(val < 0)
				{
					// Catches text that parses but is negative; for example, "-5" gives val −5 and
					// is rejected.
					errorProvider1.SetError(textBoxRunNumber, string.Format(Properties.Resources.RunNumberIsInvalid,val));  
					e.Cancel = true;					
				}			
			}
		}

		private void textBoxRunNumber_Validated(object sender, EventArgs e)
		{			
			// Validated fires only after a Validating pass that was not cancelled, so it clears
			// any earlier error.
			errorProvider1.SetError(textBoxRunNumber, null);			
		}

		/// <summary>
		/// Validate default path - GARVANEX 12212
		/// </summary>
		private void textBoxDefaultPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This handler never sets e.Cancel, so focus always moves on; a missing folder only
			// triggers a Yes/No prompt.
			if (!string.IsNullOrWhiteSpace(textBoxDefaultPath.Text))
			{
				if (!System.IO.Directory.Exists(textBoxDefaultPath.Text))
				{
					if (CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, "TRIOS",
						Properties.Resources.DefaultDirectoryDoesNotExist,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_InitialSettingsPanel_PromptDefaultDirectoryDoesNotExist()) == DialogResult.Yes)
					{
						try
						{
							// Runs only after a Yes answer; No leaves the path as typed, even
							// though the folder does not exist.
							System.IO.Directory.CreateDirectory(textBoxDefaultPath.Text);
						}
						catch (Exception ex)
						{
							// A creation failure is reported as an error notification without a
							// dialog, and the path text is kept.
							CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, /*10103*/ 10103, "Directory could not created", ex, false);
							// error
						}
					}					
				}
			}
		}

		#region Component Designer generated code
		private System.Windows.Forms.ComboBox comboBoxGroupBy;
		private System.Windows.Forms.ComboBox comboBoxFileOpenAction;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Path box; TemplateBox is set false for it in InitializeComponent, and its Validating
		/// event is wired there too.
		/// </summary>
		private CalroVex.Utils.CWindowsFileEditPath textBoxDefaultPath;
		/// <summary>
		/// Template box; TemplateBox is set true for it in InitializeComponent, and it is edited
		/// through the token dialog.
		/// </summary>
		private CalroVex.Utils.CWindowsFileEditPath textBoxDefaultTemplate;		
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxRunNumber;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button buttonTokens;
		private System.Windows.Forms.Button buttonPathDialog;
		private System.Windows.Forms.CheckBox checkBoxLoadViewSettings;	
		private System.Windows.Forms.CheckBox checkBoxAddGraphVariablesToSpreadsheet;
		/// <summary>
		/// Holds six designer items from resources, whose index is cast to and from
		/// GraphViewsDuringRun.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxGraphViewsDurungRun;
		private System.Windows.Forms.CheckBox checkRemovePreviousGraphs;
		private System.Windows.Forms.CheckBox checkRemovePreviousSpreadsheets;
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxNotificationTOXML;
		private System.Windows.Forms.CheckBox checkBoxPromptBeforeSave;
		private System.Windows.Forms.CheckBox checkBoxCloseResultsFile;
		private System.Windows.Forms.CheckBox checkBoxIncludePresentationSettings;
		private CalroVex.Utils.CWindowsFileEditPath companyNameForXML;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox checkBoxTriosAsk;
		private System.Windows.Forms.CheckBox checkBoxExportSize;
		private System.Windows.Forms.TextBox textBoxExportWidth;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxExportHeight;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnPathDefault;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Created with the components container, so Dispose releases it; used only for run-number
		/// errors.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components such as errorProvider1 are disposed only on an explicit Dispose, not from
			// a finalizer.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesInitialSettingsPanel));
			this.comboBoxGroupBy = new System.Windows.Forms.ComboBox();
			this.comboBoxFileOpenAction = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxDefaultPath = new CalroVex.Utils.CWindowsFileEditPath();
			this.textBoxDefaultTemplate = new CalroVex.Utils.CWindowsFileEditPath();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxRunNumber = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.buttonTokens = new System.Windows.Forms.Button();
			this.buttonPathDialog = new System.Windows.Forms.Button();
			this.checkBoxLoadViewSettings = new System.Windows.Forms.CheckBox();
			this.checkBoxAddGraphVariablesToSpreadsheet = new System.Windows.Forms.CheckBox();
			this.comboBoxGraphViewsDurungRun = new System.Windows.Forms.ComboBox();
			this.checkRemovePreviousGraphs = new System.Windows.Forms.CheckBox();
			this.checkRemovePreviousSpreadsheets = new System.Windows.Forms.CheckBox();
			this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxNotificationTOXML = new System.Windows.Forms.CheckBox();
			this.checkBoxPromptBeforeSave = new System.Windows.Forms.CheckBox();
			this.checkBoxCloseResultsFile = new System.Windows.Forms.CheckBox();
			this.checkBoxIncludePresentationSettings = new System.Windows.Forms.CheckBox();
			this.companyNameForXML = new CalroVex.Utils.CWindowsFileEditPath();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBoxTriosAsk = new System.Windows.Forms.CheckBox();
			this.checkBoxExportSize = new System.Windows.Forms.CheckBox();
			this.textBoxExportWidth = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxExportHeight = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnPathDefault = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.checkBoxGraphPrintMatchAspectRatio = new System.Windows.Forms.CheckBox();
			this.checkBoxEnableRheoGuide = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanelLegendMaxEntries = new System.Windows.Forms.TableLayoutPanel();
			this.labelMaxLegendEntriesForNewGraphs = new System.Windows.Forms.Label();
			this.numericUpDownMaxLegendEntriesForNewGraphs = new System.Windows.Forms.NumericUpDown();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxLegendEntriesForNewGraphs)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanelLegendMaxEntries.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxGroupBy
			// 
			resources.ApplyResources(this.comboBoxGroupBy, "comboBoxGroupBy");
			this.comboBoxGroupBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGroupBy.FormattingEnabled = true;
			this.comboBoxGroupBy.Name = "comboBoxGroupBy";
			// 
			// comboBoxFileOpenAction
			// 
			this.comboBoxFileOpenAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFileOpenAction.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxFileOpenAction, "comboBoxFileOpenAction");
			this.comboBoxFileOpenAction.Name = "comboBoxFileOpenAction";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.tableLayoutPanel1.SetColumnSpan(this.label4, 2);
			this.label4.Name = "label4";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// textBoxDefaultPath
			// 
			resources.ApplyResources(this.textBoxDefaultPath, "textBoxDefaultPath");
			this.textBoxDefaultPath.Name = "textBoxDefaultPath";
			this.textBoxDefaultPath.TemplateBox = false;
			this.textBoxDefaultPath.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDefaultPath_Validating);
			// 
			// textBoxDefaultTemplate
			// 
			resources.ApplyResources(this.textBoxDefaultTemplate, "textBoxDefaultTemplate");
			this.textBoxDefaultTemplate.Name = "textBoxDefaultTemplate";
			this.textBoxDefaultTemplate.TemplateBox = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.tableLayoutPanel1.SetColumnSpan(this.label8, 2);
			this.label8.Name = "label8";
			// 
			// textBoxRunNumber
			// 
			resources.ApplyResources(this.textBoxRunNumber, "textBoxRunNumber");
			this.textBoxRunNumber.Name = "textBoxRunNumber";
			this.textBoxRunNumber.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxRunNumber_Validating);
			this.textBoxRunNumber.Validated += new System.EventHandler(this.textBoxRunNumber_Validated);
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.tableLayoutPanel1.SetColumnSpan(this.label9, 2);
			this.label9.Name = "label9";
			// 
			// buttonTokens
			// 
			resources.ApplyResources(this.buttonTokens, "buttonTokens");
			this.buttonTokens.Name = "buttonTokens";
			this.buttonTokens.UseVisualStyleBackColor = true;
			// 
			// buttonPathDialog
			// 
			resources.ApplyResources(this.buttonPathDialog, "buttonPathDialog");
			this.buttonPathDialog.Name = "buttonPathDialog";
			this.buttonPathDialog.Tag = "";
			this.buttonPathDialog.UseVisualStyleBackColor = true;
			// 
			// checkBoxLoadViewSettings
			// 
			resources.ApplyResources(this.checkBoxLoadViewSettings, "checkBoxLoadViewSettings");
			this.checkBoxLoadViewSettings.Name = "checkBoxLoadViewSettings";
			this.checkBoxLoadViewSettings.UseVisualStyleBackColor = true;
			// 
			// checkBoxAddGraphVariablesToSpreadsheet
			// 
			resources.ApplyResources(this.checkBoxAddGraphVariablesToSpreadsheet, "checkBoxAddGraphVariablesToSpreadsheet");
			this.checkBoxAddGraphVariablesToSpreadsheet.Name = "checkBoxAddGraphVariablesToSpreadsheet";
			this.checkBoxAddGraphVariablesToSpreadsheet.UseVisualStyleBackColor = true;
			// 
			// comboBoxGraphViewsDurungRun
			// 
			this.comboBoxGraphViewsDurungRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxGraphViewsDurungRun.FormattingEnabled = true;
			this.comboBoxGraphViewsDurungRun.Items.AddRange(new object[] {
			resources.GetString("comboBoxGraphViewsDurungRun.Items"),
			resources.GetString("comboBoxGraphViewsDurungRun.Items1"),
			resources.GetString("comboBoxGraphViewsDurungRun.Items2"),
			resources.GetString("comboBoxGraphViewsDurungRun.Items3"),
			resources.GetString("comboBoxGraphViewsDurungRun.Items4"),
			resources.GetString("comboBoxGraphViewsDurungRun.Items5")});
			resources.ApplyResources(this.comboBoxGraphViewsDurungRun, "comboBoxGraphViewsDurungRun");
			this.comboBoxGraphViewsDurungRun.Name = "comboBoxGraphViewsDurungRun";
			// 
			// checkRemovePreviousGraphs
			// 
			resources.ApplyResources(this.checkRemovePreviousGraphs, "checkRemovePreviousGraphs");
			this.checkRemovePreviousGraphs.Name = "checkRemovePreviousGraphs";
			this.checkRemovePreviousGraphs.UseVisualStyleBackColor = true;
			// 
			// checkRemovePreviousSpreadsheets
			// 
			resources.ApplyResources(this.checkRemovePreviousSpreadsheets, "checkRemovePreviousSpreadsheets");
			this.checkRemovePreviousSpreadsheets.Name = "checkRemovePreviousSpreadsheets";
			this.checkRemovePreviousSpreadsheets.UseVisualStyleBackColor = true;
			// 
			// optionsBorderBox2
			// 
			resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
			this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
			this.optionsBorderBox2.Name = "optionsBorderBox2";
			this.optionsBorderBox2.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
			this.label1.Name = "label1";
			// 
			// checkBoxNotificationTOXML
			// 
			resources.ApplyResources(this.checkBoxNotificationTOXML, "checkBoxNotificationTOXML");
			this.checkBoxNotificationTOXML.Name = "checkBoxNotificationTOXML";
			this.checkBoxNotificationTOXML.UseVisualStyleBackColor = true;
			// 
			// checkBoxPromptBeforeSave
			// 
			resources.ApplyResources(this.checkBoxPromptBeforeSave, "checkBoxPromptBeforeSave");
			this.checkBoxPromptBeforeSave.Name = "checkBoxPromptBeforeSave";
			this.checkBoxPromptBeforeSave.UseVisualStyleBackColor = true;
			// 
			// checkBoxCloseResultsFile
			// 
			resources.ApplyResources(this.checkBoxCloseResultsFile, "checkBoxCloseResultsFile");
			this.checkBoxCloseResultsFile.Name = "checkBoxCloseResultsFile";
			this.checkBoxCloseResultsFile.UseVisualStyleBackColor = true;
			// 
			// checkBoxIncludePresentationSettings
			// 
			resources.ApplyResources(this.checkBoxIncludePresentationSettings, "checkBoxIncludePresentationSettings");
			this.checkBoxIncludePresentationSettings.Name = "checkBoxIncludePresentationSettings";
			this.checkBoxIncludePresentationSettings.UseVisualStyleBackColor = true;
			// 
			// companyNameForXML
			// 
			resources.ApplyResources(this.companyNameForXML, "companyNameForXML");
			this.companyNameForXML.Name = "companyNameForXML";
			this.companyNameForXML.TemplateBox = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.tableLayoutPanel1.SetColumnSpan(this.label3, 2);
			this.label3.Name = "label3";
			// 
			// checkBoxTriosAsk
			// 
			resources.ApplyResources(this.checkBoxTriosAsk, "checkBoxTriosAsk");
			this.checkBoxTriosAsk.Name = "checkBoxTriosAsk";
			this.checkBoxTriosAsk.UseVisualStyleBackColor = true;
			// 
			// checkBoxExportSize
			// 
			resources.ApplyResources(this.checkBoxExportSize, "checkBoxExportSize");
			this.checkBoxExportSize.Name = "checkBoxExportSize";
			this.checkBoxExportSize.UseVisualStyleBackColor = true;
			this.checkBoxExportSize.CheckedChanged += new System.EventHandler(this.OnWysiwygCheckChanged);
			// 
			// textBoxExportWidth
			// 
			resources.ApplyResources(this.textBoxExportWidth, "textBoxExportWidth");
			this.textBoxExportWidth.Name = "textBoxExportWidth";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBoxExportHeight
			// 
			resources.ApplyResources(this.textBoxExportHeight, "textBoxExportHeight");
			this.textBoxExportHeight.Name = "textBoxExportHeight";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// btnPathDefault
			// 
			resources.ApplyResources(this.btnPathDefault, "btnPathDefault");
			this.btnPathDefault.Name = "btnPathDefault";
			this.btnPathDefault.UseVisualStyleBackColor = true;
			this.btnPathDefault.Click += new System.EventHandler(this.btnPathDefault_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnPathDefault, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.companyNameForXML, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxGraphViewsDurungRun, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxFileOpenAction, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.textBoxDefaultPath, 2, 3);
			this.tableLayoutPanel1.Controls.Add(this.buttonPathDialog, 3, 3);
			this.tableLayoutPanel1.Controls.Add(this.label8, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.textBoxDefaultTemplate, 2, 4);
			this.tableLayoutPanel1.Controls.Add(this.buttonTokens, 3, 4);
			this.tableLayoutPanel1.Controls.Add(this.label9, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.textBoxRunNumber, 2, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.checkBoxLoadViewSettings);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxNotificationTOXML);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxAddGraphVariablesToSpreadsheet);
			this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel2);
			this.flowLayoutPanel1.Controls.Add(this.checkRemovePreviousSpreadsheets);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxCloseResultsFile);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxPromptBeforeSave);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxIncludePresentationSettings);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxTriosAsk);
			this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel3);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxGraphPrintMatchAspectRatio);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxEnableRheoGuide);
			this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanelLegendMaxEntries);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.checkRemovePreviousGraphs, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.label2, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxGroupBy, 2, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.checkBoxExportSize, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.textBoxExportWidth, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.label5, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.label6, 4, 0);
			this.tableLayoutPanel3.Controls.Add(this.textBoxExportHeight, 3, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// checkBoxGraphPrintMatchAspectRatio
			// 
			resources.ApplyResources(this.checkBoxGraphPrintMatchAspectRatio, "checkBoxGraphPrintMatchAspectRatio");
			this.checkBoxGraphPrintMatchAspectRatio.Name = "checkBoxGraphPrintMatchAspectRatio";
			this.checkBoxGraphPrintMatchAspectRatio.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanelLegendMaxEntries
			// 
			this.tableLayoutPanelLegendMaxEntries.AutoSize = true;
			this.tableLayoutPanelLegendMaxEntries.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelLegendMaxEntries.ColumnCount = 2;
			this.tableLayoutPanelLegendMaxEntries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelLegendMaxEntries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelLegendMaxEntries.Controls.Add(this.labelMaxLegendEntriesForNewGraphs, 0, 0);
			this.tableLayoutPanelLegendMaxEntries.Controls.Add(this.numericUpDownMaxLegendEntriesForNewGraphs, 1, 0);
			this.tableLayoutPanelLegendMaxEntries.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelLegendMaxEntries.Name = "tableLayoutPanelLegendMaxEntries";
			this.tableLayoutPanelLegendMaxEntries.RowCount = 1;
			this.tableLayoutPanelLegendMaxEntries.RowStyles.Add(new System.Windows.Forms.RowStyle());
			// 
			// labelMaxLegendEntriesForNewGraphs
			// 
			resources.ApplyResources(this.labelMaxLegendEntriesForNewGraphs, "labelMaxLegendEntriesForNewGraphs");
			this.labelMaxLegendEntriesForNewGraphs.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
			this.labelMaxLegendEntriesForNewGraphs.Name = "labelMaxLegendEntriesForNewGraphs";
			// 
			// numericUpDownMaxLegendEntriesForNewGraphs
			// 
			this.numericUpDownMaxLegendEntriesForNewGraphs.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numericUpDownMaxLegendEntriesForNewGraphs.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.numericUpDownMaxLegendEntriesForNewGraphs.Name = "numericUpDownMaxLegendEntriesForNewGraphs";
			this.numericUpDownMaxLegendEntriesForNewGraphs.Size = new System.Drawing.Size(80, 20);
			// 
			// checkBoxEnableRheoGuide
			// 
			resources.ApplyResources(this.checkBoxEnableRheoGuide, "checkBoxEnableRheoGuide");
			this.checkBoxEnableRheoGuide.Name = "checkBoxEnableRheoGuide";
			this.checkBoxEnableRheoGuide.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.optionsBorderBox2, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel1, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel1, 0, 1);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// PropertiesInitialSettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel4);
			this.Name = "PropertiesInitialSettingsPanel";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanelLegendMaxEntries.ResumeLayout(false);
			this.tableLayoutPanelLegendMaxEntries.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxLegendEntriesForNewGraphs)).EndInit();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion //Component Designer generated code

		/// <summary>
		/// Localizable(false) keeps resource tooling from treating this identifier as translatable
		/// text.
		/// </summary>
		[Localizable(false)]
		public static string panelName = "TRIOSProperties";
        /// <summary>
        /// Layout and late-added controls are declared outside the designer region, but
        /// InitializeComponent creates and places them.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private CheckBox checkBoxGraphPrintMatchAspectRatio;
        private CheckBox checkBoxEnableRheoGuide;
        private TableLayoutPanel tableLayoutPanelLegendMaxEntries;
        private Label labelMaxLegendEntriesForNewGraphs;
        /// <summary>
        /// Its 1–200 range is set in InitializeControls rather than in InitializeComponent.
        /// </summary>
        private NumericUpDown numericUpDownMaxLegendEntriesForNewGraphs;
        private TableLayoutPanel tableLayoutPanel4;

    }
}
