using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;

namespace Trios.OptionsDialog
{
  public partial class JsonExportSettingsPanel : Panel, IOptionsPanel
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public JsonExportSettingsPanel()
    {
      InitializeComponent();

      InitializeControls();

      schemaUrl.Text = "https://schemas.example/schemas/TRIOSJSONExportSchema";
    }

    /// <summary>
    /// Returns the panel name, used to decide whether load and save actions should
    /// be executed
    /// </summary>
    public string PanelName
    {
      get
      {
        return "JsonExportSettingsPanel";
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
    /// Saves the panel data changes
    /// </summary>
    public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
    {
      // Direct cast, so this throws if Settings is another type. The flags are set on this live
      // object before it is persisted below.
      var settings = (Trios.DocumentManagers.ResultsManagerSettings)EuphylliaAppWrap.Instance.ResultsManager.Settings;

      settings.DoSaveFileAsJsonAtEndOfRun = checkBoxSaveFileAsJsonAtEndOfRun.Checked;
      settings.DoSaveFileAsJsonAfterManualSave = checkBoxSaveFileAsJsonAfterManualSave.Checked;
      settings.DoCompressJsonExportAsGzip = checkBoxCompressJsonExportAsGzip.Checked;

      IApplicationPropertiesEdit xmlSettings = EuphylliaAppWrap.Instance.ResultsManager.Settings as IApplicationPropertiesEdit;

      if (xmlSettings != null)
      {
        // Runs after the assignments so the clone carries the new flag values. If Settings does
        // not implement IApplicationPropertiesEdit, this step is skipped.
        xmlSettings.ApplySettings(xmlSettings.Clone(), SaveProperties.Save);
      }

      return true;
    }

    /// <summary>
    /// Initializes controls from the results manager settings
    /// </summary>
    public void InitializeControls()
    {
      var settings = (Trios.DocumentManagers.ResultsManagerSettings)EuphylliaAppWrap.Instance.ResultsManager.Settings;
      
      checkBoxSaveFileAsJsonAtEndOfRun.Checked = settings.DoSaveFileAsJsonAtEndOfRun;
      checkBoxSaveFileAsJsonAfterManualSave.Checked = settings.DoSaveFileAsJsonAfterManualSave;
      checkBoxCompressJsonExportAsGzip.Checked = settings.DoCompressJsonExportAsGzip;
    }

    private void SchemaUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Opens the link through the shell. The using block disposes the returned Process, and a
      // null return is also allowed.
      using (Process.Start("https://schemas.example/schemas/TRIOSJSONExportSchema")) { }
    }
  }
}
