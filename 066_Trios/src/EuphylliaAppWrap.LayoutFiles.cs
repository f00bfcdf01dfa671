/*
 * Lets the user load, save or reset the docking tool-window layout. Load and save both open a
 * common file dialog in the instrument-specific user settings folder, through a wrapper that also
 * gets a callback asking ITriosModalDialogDefaultResultProvider for a default answer. On OK the
 * chosen file's folder is stored under LayoutDirectoryKey. Loading passes the file to LoadLayout,
 * and saving writes it through DockManager. Reset asks Yes/No first, then deletes the user layout
 * file and loads the installed one.
 */
namespace Trios
{
   using System;
   using System.IO;
   using System.Windows.Forms;

   using CalroVex.Utils;
   using CalroVex.CommonComponents;
   using CalroVex.CommonComponents.Variables;
   using CalroVex.Common.PublicInterfaces;
   using CalroVex.CommonComponents.ApplicationSupport;
   using CalroVex.CommonComponents.ResultsHandler;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.CommonComponents.TriosScripting;
   using CalroVex.Common.PublicInterfaces.Utils.Interfaces;


   using CalroVex.RibbonSupport;
   using CalroVex.Common.RenmeDor;
   using CalroVex.Common.RenmeDor.PyThunk;
   using CalroVex.Common.PublicInterfaces.RestApi;

   public partial class EuphylliaAppWrap
   {
      #region Layout manipulation

      /// <summary>
      /// Show a dialog and prompt user to load a layout file.
      /// </summary>
      private void LoadLayoutFile()
      {
         String initialDirectory = Instance.UserSettingsInstrumentSpecificDirectory;

         // The folder is created if absent so the dialog starts in a location that exists.
         if (!Directory.Exists(initialDirectory))
         {
            Directory.CreateDirectory(initialDirectory);
         }

         // Create an open file dialog
         OpenFileDialog openFileDialog = new OpenFileDialog();
         openFileDialog.InitialDirectory = initialDirectory;
         openFileDialog.Filter = global::Trios.Properties.Resources.LayoutSaveFilter;
         // True makes the dialog restore the process's current directory when it closes; the save
         // dialog sets false.
         openFileDialog.RestoreDirectory = true;
         openFileDialog.Multiselect = false;
         using (var dlg = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(openFileDialog))
         {
            // The first lambda takes the chosen path from the dialog. The second asks the default
            // result provider for a (result, path) pair, given the starting folder.
            var (dialogResult, fileName) = dlg.ShowDialog(
               (res, fileDialog) => fileDialog.FileName,
               () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().EuphylliaAppWrap_PromptLoadLayoutFile(initialDirectory));
            // Show the dialog and get result.
            if (dialogResult == DialogResult.OK) // Test result.
            {
               // The folder, not the file, is remembered, and it is stored before LoadLayout runs,
               // so it is kept even if loading throws.
               this._prefs.SetUserSetting(LayoutDirectoryKey, Path.GetDirectoryName(fileName));
               LoadLayout(fileName);
            }
         }
      }

      /// <summary>
      /// Show a dialog and prompt user to save the current layout.
      /// </summary>
      private void SaveLayoutFile()
      {
         String initialDirectory = Instance.UserSettingsInstrumentSpecificDirectory;

         // make sure dir exists
         Directory.CreateDirectory(initialDirectory);

         // Create a save file dialog
         SaveFileDialog saveFileDialog = new SaveFileDialog();
         saveFileDialog.Filter = global::Trios.Properties.Resources.LayoutSaveFilter;
         // Pre-fills the name box with the default layout file name from resources.
         saveFileDialog.FileName = global::Trios.Properties.Resources.LayoutSaveFilterDefaultName;
         saveFileDialog.InitialDirectory = initialDirectory;
         saveFileDialog.RestoreDirectory = false;
         using (var dlg = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(saveFileDialog))
         {
            var (dialogResult, fileName) = dlg.ShowDialog(
               (res, fileDialog) => fileDialog.FileName,
               () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().EuphylliaAppWrap_PromptSaveLayoutFile(initialDirectory));
            // Show the dialog and get result.
            if (dialogResult == DialogResult.OK             // Test result.
               && DockManager != null)                         // and test null for safety:
            {
               // Stored before writing, so the folder is remembered even when the write fails
               // below.
               this._prefs.SetUserSetting(LayoutDirectoryKey, Path.GetDirectoryName(fileName));
               // Any failure while writing the layout file is reported to the user in a message box.
               try
               {
                  // write layout file
                  DockManager.SaveToolWindowLayoutToFile(fileName);
               }
               catch (Exception ex)
               {
                  // Only the message is shown. The exception is not rethrown, so the method
                  // returns normally after the box.
                  TAMessageBox.Show(MainForm, global::Trios.Properties.Resources.Error_Title, ex.Message, MessageBoxIcon.Error);
               }
            }
         }
      }


      /// <summary>
      /// Resets all layout to factory default.
      /// </summary>
      private void ResetLayout()
      {
         // The callback supplies the answer that the default result provider chooses for this
         // prompt.
         DialogResult result = CalroVex.Utils.TAMessageBox.Show(MainForm, global::Trios.Properties.Resources.ClearLayoutTitle, global::Trios.Properties.Resources.ClearLayoutText, MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_EuphylliaAppWrap_PromptClearLayout());

         if (result == DialogResult.Yes)
         {
            // The per-user layout file is removed so it no longer holds the old arrangement, and
            // the installed layout is then applied to the current session.
            if (File.Exists(UserlayoutFile))
               File.Delete(UserlayoutFile);

            LoadLayout(InstalledlayoutFile);
         }
      }

      #endregion
   }
}
