using System.Collections.Generic;
using System.Windows.Forms;
using RequestCenter;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Rheology.AR.InstrumentARUI;

namespace CalroVex.InstrumentARUI.Options
{
  /// <summary>
  /// Helper class to save and load instrument settings
  /// </summary>
  internal class ARSettingsHelper
  {
    private const string SettingsSubDirectory = "Settings";

    private const string settingsFilter = "Instrument settings files (*.xml)|*.xml";

    private static string settingsDirectory(IInstrument instrument)
    {
      // Settings are kept per user and per instrument type in a Settings subfolder.
      string dir = App.Prefs.GetApplicationDataPath(ApplicationDataScope.User,
        instrument.InstrumentTypeName, ARSettingsHelper.SettingsSubDirectory);

      // The folder is created on demand so the file dialogs can open in it.
      if(!System.IO.Directory.Exists(dir))
      {
        System.IO.Directory.CreateDirectory(dir);
      }

      return dir;
    }

    /// <summary>
    /// Initiate operation to save settings 
    /// </summary>
    /// <param name="instrument">The instrument data</param>
    /// <param name="fileName">The file that the user selected to save to if user cancelled if will be empty</param>
    /// <returns>True if user selects a file to save, false if cancelled.  </returns>
    public static bool QuerySave(IInstrument instrument, out string fileName)
    {
      var saveFile = new SaveFileDialog();
      saveFile.Filter = settingsFilter;
      saveFile.Title = "Save Instrument Settings";
      saveFile.InitialDirectory = settingsDirectory(instrument);
      DialogResult result;
      string fn;
      using (DialogWrapper<SaveFileDialog> dialogSentinel = DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(saveFile))
      {
        // Set before showing the dialog so the out parameter is empty on every path that returns
        // false.
        fileName = string.Empty;
        (result, fn) = dialogSentinel.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_Options_ARSettingsHelper_PromptSaveFileName());
        if(result == DialogResult.OK)
        {
          fileName = fn;
          return true;
        }

        return false;
      }
    }
    
    /// <summary>
    /// Save the current instrument settings to a file
    /// </summary>
    /// <param name="fileName">The file to save the settings in</param>
    public static void SaveSettingsFile(string fileName)
    {
      // Saving is sent as a request to the ExperimentOptions facility; this class writes no file
      // itself and returns no result.
      RequestCenter.RequestCenter.Manager.HandleRequest(new Request
      {
        Facility = "ExperimentOptions",
        Command = "SAVE_EXPERIMENT_OPTIONS",
        Info = new Dictionary<string, string>
        {
          { "FILEPATH", fileName },
        }
      });
    }

    /// <summary>
    /// Initiate operation to load settings 
    /// </summary>
    /// <param name="instrument">The instrument data</param>
    /// <param name="fileName">The file that the user selected to load from, if user cancelled it will be empty</param>
    /// <returns>True if user selects a file to load, false if cancelled.  </returns>  
    public static bool QueryLoad(IInstrument instrument, out string fileName)
    {
      var openFile = new OpenFileDialog();
      openFile.Filter = settingsFilter;
      openFile.Title = "Load Instrument Settings";
      openFile.InitialDirectory = settingsDirectory(instrument);
      DialogResult result;
      string fn;
      using (DialogWrapper<OpenFileDialog> dialogSentinel = DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(openFile))
      {
        fileName = string.Empty;
        (result, fn) = dialogSentinel.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_Options_ARSettingsHelper_PromptOpenFileName());
        if(result == DialogResult.OK)
        {
          fileName = fn;
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Load instrument settings from a file
    /// </summary>
    /// <param name="fileName">The file to load the settings from</param>
    public static void LoadSettingsFile(string fileName)
    {
      // PERSIST is true, so the loaded settings are asked to be kept and not applied only for this
      // session.
      RequestCenter.RequestCenter.Manager.HandleRequest(new Request
      {
        Facility = "ExperimentOptions",
        Command = "LOAD_EXPERIMENT_OPTIONS",
        Info = new Dictionary<string, string>
        {
          { "FILEPATH", fileName },
          { "PERSIST", "true" },
        }
      });
    }

  }
}
