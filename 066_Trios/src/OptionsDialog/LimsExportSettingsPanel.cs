/*
 * Shows the stored LIMS export folder and automatic-export flag and saves the user's edits to the
 * application preferences. The constructor builds the controls, then InitializeControls loads the
 * stored values, fills the controls and records those values as the originals. On save, the
 * current values are written first, each one that differs from its original is reported as an
 * information notification, and the originals are then reset to what was saved. The browse button
 * fills the folder text box from a folder dialog.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.UIComponents;
using CalroVex.Utils;

namespace Trios.OptionsDialog
{
  public partial class LimsExportSettingsPanel : Panel, IOptionsPanel
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public LimsExportSettingsPanel()
    {
      InitializeComponent();

      // InitializeComponent must run first, because InitializeControls writes into the text box
      // and check box it creates.
      InitializeControls();
    }

    /// <summary>
    /// Returns the panel name, used to decide whether load and save actions should
    /// be executed
    /// </summary>
    public string PanelName
    {
      get
      {
        return "LimsSettingsPanel";
      }
    }

    /// <summary>
    /// Validates the panel date before saving
    /// </summary>
    public bool Validate()
    {
      return true;
    }

    /// <summary>
    /// Values as loaded or last saved, compared on save so that only settings the user changed are logged.
    /// </summary>
    private string _originalFolderPath;
    private bool _originalAutomaticExport;

    /// <summary>
    /// Saves the panel data changes
    /// </summary>
    public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
    {
      var folderPath = textBoxFolderPath.Text;
      var automaticExport = checkBoxAutomaticExport.Checked;
      // The values are written on every save, even when neither differs from its original.
      Trios.LimsExport.LimsExportSettings.Save(EuphylliaAppWrap.Instance.Prefs, folderPath, automaticExport);

      // Plain string equality, so a change in letter case alone is reported as a change.
      if (folderPath != _originalFolderPath)
      {
        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 12902,
          string.Format(Properties.Resources.SettingChangedFromTo, Properties.Resources.LimsExportSettingsFolderPath, _originalFolderPath, folderPath));
      }

      if (automaticExport != _originalAutomaticExport)
      {
        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 12902,
          string.Format(Properties.Resources.SettingChangedFromTo, Properties.Resources.LimsExportSettingsAutomaticExport, _originalAutomaticExport, automaticExport));
      }

      // After this, a second save with no further edits reports nothing.
      RegisterOriginalSettings(folderPath, automaticExport);
      
      return true;
    }

    /// <summary>
    /// Initializes controls from the stored LIMS export settings
    /// </summary>
    public void InitializeControls()
    {
      var settings = Trios.LimsExport.LimsExportSettings.Load(EuphylliaAppWrap.Instance.Prefs);
      var folderPath = settings.folderPath;
      var automaticExport = settings.automaticExport;

      RegisterOriginalSettings(folderPath, automaticExport);

      textBoxFolderPath.Text = folderPath;
      checkBoxAutomaticExport.Checked = automaticExport;
    }

    private void RegisterOriginalSettings(string folderPath, bool automaticExport)
    {
      _originalFolderPath = folderPath;
      _originalAutomaticExport = automaticExport;
    }

    private void buttonBrowseFolder_Click(object sender, EventArgs e)
    {
      TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();

      string path = textBoxFolderPath.Text;
      // The dialog only starts in the typed path if that directory exists; otherwise it opens in
      // its own default location.
      if (System.IO.Directory.Exists(path))
      {
        folderBrowserDialog.InitialDirectory = path;
      }

      // Hands the dialog a provider that returns a preset result and directory from the registered
      // default-result provider, given the starting directory.
      Func<(DialogResult, string)> panelDefaultResultsProvider = () =>
        CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_LimsExportSettingsPanel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
      DialogResult folderBrowserResult = folderBrowserDialog.ShowDialogTAFolderBrowser(panelDefaultResultsProvider);
      // On any result other than OK, the text box keeps its current path.
      if (folderBrowserResult == DialogResult.OK)
      {
        textBoxFolderPath.Text = folderBrowserDialog.SelectedDirectory;
      }
    }
  }
}
