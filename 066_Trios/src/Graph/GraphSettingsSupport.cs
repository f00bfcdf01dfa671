/*
 * Loads and saves a graph tab's settings as binary files, keeping presentation settings apart from
 * data procedure (axis variable) settings. Static methods do the file work with
 * FastBinaryFormatter and build default settings, first from the user's saved file and then from a
 * default file in the startup folder. Instance methods add file dialogs, menu commands,
 * notifications and updates to the owning GraphTab. Every modal dialog sits between
 * GraphTab.OnModalFormShown and OnModalFormClosed, the latter in a finally block. Two static MRU
 * lists, shared by all instances, feed the menu handling.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Trios.Dialogs;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.DocTabs;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Trios.Graph
{
    /// <summary>
    /// The only instance state is ViewSettings and the GraphTab reference; Dispose clears GraphTab,
    /// so instance methods that reach the tab cannot work after disposal.
    /// </summary>
    internal class GraphSettingsSupport : IDisposable
    {
        /// <summary>
        /// viewSettings may be null; GetDataProcedureSettings then creates default view settings on
        /// first use, and until that happens PresentationSettings and DataSettings return null.
        /// </summary>
        public GraphSettingsSupport(GraphViewSettings viewSettings, GraphTab graphTab)
        {
            CheckParameter.ForNull(graphTab, null);
            ViewSettings = viewSettings;
            GraphTab = graphTab;
        }

        public GraphViewSettings ViewSettings { get; private set; }
        /// <summary>
        /// This and PresentationSettings return null when ViewSettings is null or when the stored
        /// object is not of the graph-specific type, because of the as cast.
        /// </summary>
        public GraphDataSettings DataSettings
        {
            get { return ViewSettings != null ? ViewSettings.DataSettings as GraphDataSettings : null; }
        }
        public GraphPresentationSettings PresentationSettings
        {
            get { return ViewSettings != null ? ViewSettings.PresentationSettings as GraphPresentationSettings : null; }
        }
        /// <summary>
        /// Unlike DataSettings, this reads ViewSettings without a null test, so it is only usable
        /// once ViewSettings has been set.
        /// </summary>
        public GraphDataSettings GraphDataSettings { get { return ViewSettings.DataSettings as GraphDataSettings; } }
        
        private GraphTab GraphTab { get; set; }
        
        /// <summary>
        /// Deserializes into a settings object the caller already owns. A missing file gives false,
        /// an empty message and number 0. When FastDeserialize reports failure, the result is
        /// false, the formatted loader log and number 0. A recognised file or stream exception
        /// gives false with that exception's message and number. Any other exception is rethrown.
        /// </summary>
        internal static bool LoadPresentationSettings(GraphPresentationSettings settings, string filename, bool addToMru,
            out string message, out ushort notificationNumber)
        {
            CheckParameter.ForNull(settings, null);
            CheckParameter.ForNullOrEmpty(filename, null);

            notificationNumber = 0;
            message = string.Empty;

            if (File.Exists(filename))
            {
                try
                {
                    // FileShare.Read lets other readers open the file during deserialization but
                    // keeps writers out.
                    using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var formatter = new FastBinaryFormatter();
                        var log = new FastSerializationLog();
                        if (formatter.FastDeserialize(stream, settings, log))
                        {
                            if (addToMru)
                            {
                                // Reached only on a successful read when the caller asked for it;
                                // CreateDefaultPresentationSettings and
                                // ResetPresentationToDefaults pass false, so default files are not
                                // added to the MRU list by them.
                                PresentationTemplatesMruList.Add(filename);
                            }
                        }
                        else
                        {
                            message = string.Format(Properties.Resources.FailLoadPresentationSettings, filename, log);
                            return false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    //If there is a problem loading we should not crash, but instead just ignore it, logging the problem.
                    var wie = ExceptionHelper.IsKnownFileOrStreamException(exception, filename,
                        Properties.Resources.FailLoadGraphPresentationSettings, 11917);
                    // ExceptionHelper returns a wrapped exception only for errors it recognises;
                    // its message and number go back to the caller instead of an exception.
                    if (wie != null)
                    {
                        message = wie.Message;
                        notificationNumber = wie.NotificationNumber;
                        return false;
                    }

                    // Unrecognised exceptions propagate; the instance overload of
                    // LoadPresentationSettings catches them and shows a numbered load-failure
                    // notification.
                    throw;
                }

                // True is returned only when FastDeserialize succeeded; a format failure returns
                // false with the loader's message, and the file is not added to the MRU list.
                return true;
            }
            else
            {
                // A missing file is not reported here: message stays empty and the number stays 0,
                // which the instance overload turns into the missing-file warning.
                return false;
            }
        }
        /// <summary>
        /// Writes the whole presentation settings object to filename; FileShare.None keeps other
        /// processes from opening the file during the write. The third argument passes an
        /// AppViewSave built from a default AppViewSettingsSave value.
        /// </summary>
        private static void SavePresentationSettings(GraphPresentationSettings settings, string filename)
        {
            CheckParameter.ForNull(settings, null);
            CheckParameter.ForNullOrEmpty(filename, null);
            try
            {
                // Create truncates an existing file, so no trailing bytes of an older, longer file
                // remain.
                using (Stream stream = new FileStream(filename,
                    FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    var formatter = new FastBinaryFormatter();
                    formatter.FastSerialize(stream, settings, new AppViewSettingsBase.AppViewSave(default(AppViewSettingsSave)));
                }
            }
            catch (Exception exception)
            {
                // Recognised file or stream errors are rethrown as the wrapped exception so
                // callers see its message and number; anything else is rethrown unchanged with its
                // original stack.
                var wie = ExceptionHelper.IsKnownFileOrStreamException(exception, filename,
                    Properties.Resources.FailSaveGraphPresentationSettings, 11928);
                if (wie != null)
                {
                    throw wie;
                }
                throw;
            }
        }

        /// <summary>
        /// Reads from the zone's standard settings file as named by
        /// GraphTab.GetDataProcedureSettingsFileName.
        /// </summary>
        internal static bool LoadDataProcedureSettings(IResultsZone resultsZone, GraphDataProcedureSettings settings)
        {
            return LoadDataProcedureSettings(resultsZone, settings, GraphTab.GetDataProcedureSettingsFileName(resultsZone));
        }
        /// <summary>
        /// Returns false without touching settings when the zone cannot store data procedure
        /// settings or the file does not exist; otherwise returns FastDeserialize's result. Nothing
        /// is caught here, so open or read errors reach the caller, and
        /// CreateDefaultDataProcedureSettings calls this without a catch.
        /// </summary>
        internal static bool LoadDataProcedureSettings(IResultsZone resultsZone, 
            GraphDataProcedureSettings settings, string fileName)
        {
            CheckParameter.ForNull(settings, null);
            CheckParameter.ForNull(resultsZone, null);
            CheckParameter.ForNullOrEmpty(fileName, null);

            if (!GraphTab.CanStoreDataProcedureSettingsForZone(resultsZone)) return false;

            if (File.Exists(fileName))
            {
                bool retVal;
                // FileShare.None gives this read exclusive access, unlike the presentation loader,
                // which allows other readers.
                using (Stream stream = new FileStream(fileName,
                    FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    var formatter = new FastBinaryFormatter();
                    retVal = formatter.FastDeserialize(stream, settings);
                    // This runs whatever FastDeserialize returned, mapping the variables held by
                    // the settings onto those of the zone's matrix before the stream closes.
                    settings.ReplaceVariablesWithEquivalents(resultsZone.Matrix.GetVariables());
                }
                return retVal;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// The list is static, so a file added from any graph tab appears in every tab's variable
        /// template menu.
        /// </summary>
        internal static void AddToVariableTemplatesMruList(string fileName)
        {
            CheckParameter.ForNullOrEmpty(fileName, null);
            VariableTemplatesMruList.Add(fileName);
        }
        /// <summary>
        /// Loads the zone's saved file first; when that returns false, the matrix's default graph
        /// variables are taken, and if no axis then holds any variable, the first matrix variables
        /// are spread over the axes. Returns null for a null zone.
        /// </summary>
        internal static GraphDataProcedureSettings CreateDefaultDataProcedureSettings(IResultsZone resultsZone)
        {
            if (resultsZone == null)
            {
                return null;
            }
            var settings = new GraphDataProcedureSettings();
            if (LoadDataProcedureSettings(resultsZone, settings) == false)
            {
                settings.AxisSettings = resultsZone.Matrix.GetDefaultGraphVariables();
                
                // Check to see if there are any variables, if there are none there, set some default ones.
                GraphAxisDefaultsCollection graphAxisDefaultCollection = settings.AxisSettings;
                bool found = false;

                // Scans every axis; one axis with at least one variable is enough to keep the
                // matrix defaults as they are.
                for (int axisIndex = 0; axisIndex < graphAxisDefaultCollection.Count; axisIndex++)
                {
                    if (graphAxisDefaultCollection[axisIndex].Variables.Count > 0)
                    {
                        found = true;
                    }
                }

                // Didn't find any variables, default them to the first matrix variables
                if (!found)
                {
                    int variableCount = resultsZone.Matrix.VariableCount;
                    // With 1 variable nothing is added and the axes stay empty; with 2, variable 0
                    // goes on the bottom axis and variable 1 on the right axis; with 3 or more,
                    // variable 2 also goes on the second right axis and later variables are left
                    // off.
                    if (variableCount > 1)
                    {
                        graphAxisDefaultCollection.AddVariable(GraphAxisIndex.BottomAxis, resultsZone.Matrix.GetVariable(0));
                        graphAxisDefaultCollection.AddVariable(GraphAxisIndex.RightAxis, resultsZone.Matrix.GetVariable(1));
                        if (variableCount > 2)
                        {
                            graphAxisDefaultCollection.AddVariable(GraphAxisIndex.SecondRightAxis, resultsZone.Matrix.GetVariable(2));
                        }
                    }
                }
            }
            return settings;
        }
        /// <summary>
        /// Tries the user's presentation file from GraphTab.GetPresentationSettingsFileName, then
        /// the file chosen by GetDefaultPresentationFilename. Failures are notified without a
        /// dialog and only when a notification number was set, so a missing file is silent.
        /// </summary>
        internal static GraphPresentationSettings CreateDefaultPresentationSettings()
        {
            var retVal = new GraphPresentationSettings();
            string message;
            ushort notificationNumber;

            if (LoadPresentationSettings(retVal, GraphTab.GetPresentationSettingsFileName(), false, out message, out notificationNumber) == false)
            {
                if (notificationNumber > 0)
                {
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, notificationNumber, message);
                }

                // Try and load the default version
                if (LoadPresentationSettings(retVal, GetDefaultPresentationFilename(), false, out message, out notificationNumber) == false)
                {
                    if (notificationNumber > 0)
                    {
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, notificationNumber, message);
                    }
                }
            }
            // Set whatever the loads returned, so even when both fail the object with its
            // constructor values is handed back marked as default.
            retVal.IsDefault = true;
            return retVal;
        }
        
        /// <summary>
        /// Creates the view settings from GraphTab when none exist, then fills in axis settings
        /// when they are missing or HasDataProcedureSettings is false. With a null zone nothing is
        /// filled in, and the result is null if the stored data procedure settings are not a
        /// GraphDataProcedureSettings.
        /// </summary>
        public GraphDataProcedureSettings GetDataProcedureSettings(IResultsZone results)
        {
            if (ViewSettings == null)
            {
                ViewSettings = GraphTab.CreateDefaultViewSettings(results);
            }
            if (!ViewSettings.HasDataProcedureSettings || ViewSettings.AxisSettings == null)
            {
                if (results != null)
                {
                    // results is non-null here, so CreateDefaultDataProcedureSettings returns an
                    // object and reading AxisSettings from it cannot hit null.
                    ViewSettings.AxisSettings = CreateDefaultDataProcedureSettings(results).AxisSettings;
                }
            }
            return ViewSettings.DataProcedureSettings as GraphDataProcedureSettings;
        }
        /// <summary>
        /// Asks which parts to load and whether to use factory defaults; file loads use the
        /// standard file names, while factory defaults go through GraphTab's reset methods. Nothing
        /// happens unless the dialog returns OK.
        /// </summary>
        public void OpenSettingsFile(bool allowDataProcedureSettings, IResultsZone results)
        {
            CheckParameter.ForNull(GraphTab, null);
            using (var dialog = new LoadSettingsPromptForm())
            {
                dialog.AllowDataProcedureSettings = allowDataProcedureSettings;
                dialog.Text = Properties.Resources.GraphPanelLoadSettingsTitle;
                GraphTab.OnModalFormShown();
                DialogResult result;
                try
                {
                    // The result is stored before the finally runs, so OnModalFormClosed is called
                    // even when ShowDialog throws, and the choice is acted on only after the tab
                    // has been told the dialog closed.
                    result = dialog.ShowDialog(GraphTab);
                }
                finally
                {
                    GraphTab.OnModalFormClosed();
                }
                    
                if (result == DialogResult.OK)
                {
                    if (dialog.UseFactoryDefaults == false)
                    {
                        if (dialog.DoLoadPresentation) LoadPresentationSettings();
                        if (dialog.DoLoadVariables) LoadDataProcedureSettings(results);
                    }
                    else
                    {
                        if (dialog.DoLoadPresentation) GraphTab.ResetPresentationToDefaults();
                        if (dialog.DoLoadVariables) GraphTab.ResetAxisVariablesToDefaults();
                    }
                }
            }
        }
        /// <summary>
        /// Unlike OpenSettingsFile, the saves run inside the try, so OnModalFormClosed is called
        /// only after both writes finish or one throws.
        /// </summary>
        public void SaveSettingsFile(bool allowDataProcedureSettings, IResultsZone results)
        {
            CheckParameter.ForNull(GraphTab, null);
            using (var dialog = new SaveSettingsPromptForm())
            {
                dialog.AllowDataProcedureSettings = allowDataProcedureSettings;
                dialog.Text = Properties.Resources.GraphPanelSaveSettingsTitle;
                GraphTab.OnModalFormShown();
                try
                {
                    if (dialog.ShowDialog(GraphTab) == DialogResult.OK)
                    {
                        // Runs before either write, so whatever GraphTab updates in the view
                        // settings is in place when the files are written.
                        GraphTab.UpdateSettings(GraphPartsToStore.ViewSettings);

                        if (dialog.DoSavePresentation) SavePresentationSettings();
                        if (dialog.DoSaveVariables) SaveDataProcedureSettings(results);
                    }
                }
                finally
                {
                    GraphTab.OnModalFormClosed();
                }
            }
        }
        /// <summary>
        /// Loads the standard presentation file without adding it to the MRU list; errors are
        /// reported by the instance overload.
        /// </summary>
        public void LoadPresentationSettings()
        {
            string pathWithFileName = GraphTab.GetPresentationSettingsFileName();
            LoadPresentationSettings(pathWithFileName, false);
        }
        /// <summary>
        /// Writes the current PresentationSettings to the standard file. pathWithFileName stays
        /// empty in the generic message if GetPresentationSettingsFileName itself throws.
        /// </summary>
        public void SavePresentationSettings()
        {
            var pathWithFileName = string.Empty;
            try
            {
                pathWithFileName = GraphTab.GetPresentationSettingsFileName();
                SavePresentationSettings(PresentationSettings, pathWithFileName);
            }
            catch (TriosFileException wie)
            {
                // File exception so don't want to send the logs etc unless anyone wants that for files.
                MainAppNotify.NotifyDialog(
                    NotificationLevel.Error, wie.NotificationNumber, wie.Message, wie, false, false);
            }
            catch (Exception exception)
            {
                // Any failure other than TriosFileException gets a fixed notification number and
                // the path, with the exception attached.
                var message = string.Format(Properties.Resources.NotifyGraphSavePresentationSettingsFailed, 
                    pathWithFileName, exception.Message);
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, 11912, message, exception, false, false);
            }
        }
        /// <summary>
        /// Loads the zone's standard variables file without adding it to the MRU list.
        /// </summary>
        public void LoadDataProcedureSettings(IResultsZone results)
        {
            LoadDataProcedureSettings(GraphTab.GetDataProcedureSettingsFileName(results), false, results);
        }
        /// <summary>
        /// Offers the menu item to the variable template MRU first and the presentation template
        /// MRU second; the first list that claims it sets its state. Variable entries are enabled
        /// only when the main zone can store data procedure settings, presentation entries always.
        /// Returns false when neither list claims the item.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool retVal = VariableTemplatesMruList.TweakMenuItem(mi, "GraphVariablesTemplateMRU");
            if (retVal)
            {
                mi.Enabled = GraphTab.CanStoreDataProcedureSettingsForMainZone();
            }
            else
            {
                retVal = PresentationTemplatesMruList.TweakMenuItem(mi, "GraphPresentationTemplateMRU");
                if (retVal)
                {
                    mi.Enabled = true;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Matches the two fixed presentation commands by name, then looks the item up as a
        /// variable template MRU entry, then as a presentation template MRU entry. Returns true
        /// when any of these matched, even if the load that follows fails.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi, IResultsZone results)
        {
            bool retVal = false;
            switch (mi.MenuCmd)
            {
                case "GraphLoadPresentation":
                    PresentationLoad();
                    retVal = true;
                    break;
                case "GraphSaveAsPresentation":
                    PresentationSaveAs();
                    retVal = true;
                    break;
            }
            if (!retVal)
            {
                MRUEntryFilename retVar = VariableTemplatesMruList.GetMRUEntryForMenuItem(mi, "GraphVariablesTemplateMRU");
                if (retVar != null)
                {
                    // addToMru is true here; a variable entry that fails to load stays in its
                    // list, unlike a failing presentation entry below.
                    LoadDataProcedureSettings(retVar.FileName, true, results);
                    retVal = true;
                }
                else
                {
                    retVar = PresentationTemplatesMruList.GetMRUEntryForMenuItem(mi, "GraphPresentationTemplateMRU");
                    if (retVar != null)
                    {
                        if (!LoadPresentationSettings(retVar.FileName, true))
                        {
                            // A presentation entry whose file cannot be loaded is dropped from the
                            // MRU list, so a missing or unreadable file leaves the menu after one
                            // failed click.
                            PresentationTemplatesMruList.Remove(retVar.FileName);
                        }
                        retVal = true;
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Writes to the zone's standard variables file only when GraphTab.CheckManualScales
        /// returns true. Exceptions from the check or the write become a numbered notification with
        /// the file name; the guards above the try are not caught here.
        /// </summary>
        public void SaveDataProcedureSettings(IResultsZone results)
        {
            // GetDataProcedureSettings may create ViewSettings and default axis settings as a side
            // effect before anything is written.
            GraphDataProcedureSettings dataProcedureSettings = GetDataProcedureSettings(results);
            CheckParameter.ForNull(dataProcedureSettings, null);
            string settingsFile = GraphTab.GetDataProcedureSettingsFileName(results);
            CheckParameter.ForNullOrEmpty(settingsFile, null);
            try
            {
                if (GraphTab.CheckManualScales(dataProcedureSettings))
                {
                    SaveDataProcedureSettings(results, dataProcedureSettings, settingsFile);
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.NotifyGraphSaveDataProcedureSettingsFailed, settingsFile, ex.Message);
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, 11914, message, null, false, false, null);
            }
        }
        /// <summary>
        /// Works like the overload above but takes an explicit file name, as VariablesSaveAs does.
        /// </summary>
        public void SaveDataProcedureSettings(string fileName, IResultsZone results)
        {
            GraphDataProcedureSettings dataProcedureSettings = GetDataProcedureSettings(results);
            CheckParameter.ForNullOrEmpty(fileName, null);
            CheckParameter.ForNull(dataProcedureSettings, null);
            try
            {
                if (GraphTab.CheckManualScales(dataProcedureSettings))
                {
                    SaveDataProcedureSettings(results, dataProcedureSettings, fileName);
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.NotifyGraphSaveDataProcedureSettingsFailed, fileName, ex.Message);
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, 11914, message, null, false, false, null);
            }
        }
        /// <summary>
        /// Has no CheckManualScales step and no catch; SaveAxisSettings adds the scale check before
        /// calling it.
        /// </summary>
        public void SaveDataProcedureSettings(IResultsZone resultsZone, GraphDataProcedureSettings settings)
        {
            string fileName = GraphTab.GetDataProcedureSettingsFileName(resultsZone);
            SaveDataProcedureSettings(resultsZone, settings, fileName);
        }
        /// <summary>
        /// Returns silently when ResultsTabBase says the zone cannot store data procedure settings.
        /// filename is not checked here; FileMode.Create replaces an existing file, and
        /// FastSerialize gets null as its third argument.
        /// </summary>
        public void SaveDataProcedureSettings(IResultsZone resultsZone, GraphDataProcedureSettings settings, 
            string filename)
        {
            CheckParameter.ForNull(settings, null);
            CheckParameter.ForNull(resultsZone, null);

            if (!ResultsTabBase.CanStoreDataProcedureSettings(resultsZone)) return;

            using (Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var formatter = new FastBinaryFormatter();
                formatter.FastSerialize(stream, settings, null);
            }
        }
        /// <summary>
        /// Reloads the default presentation file into the current PresentationSettings and applies
        /// it to the graph. Returns false only when that load fails; with no presentation settings
        /// or no graph it returns true without changing the graph. Load errors are not reported
        /// here.
        /// </summary>
        public bool ResetPresentationToDefaults()
        {
            GraphPresentationSettings presentationSettings = PresentationSettings;
            if (presentationSettings != null)
            {
                string filename = GetDefaultPresentationFilename();
                string message;
                ushort notificationNumber;
                if (!LoadPresentationSettings(presentationSettings, filename, false, out message, out notificationNumber))
                {
                    return false;
                }
                if (GraphTab.Graph != null)
                {
                    IGraphLock l = null;
                    try
                    {
                        // The lock suspends graph auto scaling while settings are applied; when
                        // LockGraph returns null the graph is left as is but true is still
                        // returned, and UnlockGraph gets whatever lock was obtained, null
                        // included.
                        l = GraphTab.LockGraph(GraphSuspendRedraw.SuspendGraphAutoScaling);
                        if (l != null)
                        {
                            presentationSettings.DeserializeSettingsIntoGraph(GraphTab.Graph, null);
                        }
                    }
                    finally
                    {
                        GraphTab.UnlockGraph(l);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Refreshes the view settings from the tab, asks for a target file in the Graph documents
        /// folder, writes the presentation settings there and adds the file to the MRU list. Errors
        /// go to the caller; nothing is notified here, unlike SavePresentationSettings().
        /// </summary>
        public void PresentationSaveAs()
        {
            try
            {
                GraphTab.UpdateSettings(GraphPartsToStore.ViewSettings);
                var dataRoot = GetDocumentsDirectory();
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.InitialDirectory = dataRoot;
                    dialog.Filter = Properties.Resources.GraphPresentationFilter;
                    dialog.FilterIndex = 0;
                    dialog.RestoreDirectory = true;
                    using (var modalDialogReg = DialogWrapper.CreateFromCommonDialog(dialog))
                    {
                        GraphTab.OnModalFormShown();
                        try
                        {
                            // The wrapper gets a selector that reads the chosen FileName and a
                            // factory that asks the registered
                            // ITriosModalDialogDefaultResultProvider for a result, and returns the
                            // dialog result with the file name as a tuple.
                            var (dialogResult, filenamePath) = modalDialogReg.ShowDialog(
                                (res, dlg) => dlg.FileName,
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Graph_GraphSettingsSupport_PromptSavePresentationFile(dataRoot));

                            if (dialogResult == DialogResult.OK)
                            {
                                // Calls the static save directly, so file errors propagate instead
                                // of being shown as notifications.
                                SavePresentationSettings(PresentationSettings, filenamePath);
                                PresentationTemplatesMruList.Add(filenamePath);
                            }
                        }
                        finally
                        {
                            GraphTab.OnModalFormClosed();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Lets the user pick a presentation file from the Graph documents folder and applies it to
        /// the graph; errors are reported by the instance LoadPresentationSettings.
        /// </summary>
        public void PresentationLoad()
        {
            var dataRoot = GetDocumentsDirectory();
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = dataRoot;
                dialog.Filter = Properties.Resources.GraphPresentationFilter;
                dialog.FilterIndex = 0;
                dialog.RestoreDirectory = true;
                using (var modalDialogReg = DialogWrapper.CreateFromCommonDialog(dialog))
                {

                    GraphTab.OnModalFormShown();
                    try
                    {
                        var (dialogResult, filenamePath) = modalDialogReg.ShowDialog(
                            (res, dlg) => dlg.FileName,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Graph_GraphSettingsSupport_PromptLoadPresentationFile(dataRoot));

                        if (dialogResult == DialogResult.OK)
                        {
                            // addToMru is true, so a successful load adds the file to the MRU list
                            // inside the static loader as well as in the call below.
                            LoadPresentationSettings(filenamePath, true);
                            PresentationTemplatesMruList.Add(filenamePath);
                        }
                    }
                    finally
                    {
                        GraphTab.OnModalFormClosed();
                    }
                }
            }
        }

        /// <summary>
        /// Wraps just the given axis collection in a new GraphDataProcedureSettings and saves it to
        /// the zone's standard file when GraphTab.CheckManualScales returns true. Exceptions are
        /// not caught here.
        /// </summary>
        public void SaveAxisSettings(GraphAxisDefaultsCollection axisSettings, IResultsZone results)
        {
            var gds = new GraphDataProcedureSettings
            {
                AxisSettings = axisSettings
            };

            if (GraphTab.CheckManualScales(gds))
            {
                SaveDataProcedureSettings(results, gds);
            }
        }
        public void VariablesLoad(IResultsZone results)
        {
            // Returns before showing any dialog when the zone cannot store data procedure
            // settings.
            if (!ResultsTabBase.CanStoreDataProcedureSettings(results)) return;

            var dataRoot = GetDocumentsDirectory();

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = dataRoot;
                dialog.Filter = Properties.Resources.GraphVariablesFilter;
                dialog.FilterIndex = 0;
                dialog.RestoreDirectory = true;

                using (var modalDialogReg = DialogWrapper.CreateFromCommonDialog(dialog))
                {
                    GraphTab.OnModalFormShown();
                    try
                    {
                        var (dialogResult, filenamePath) = modalDialogReg.ShowDialog(
                            (res, dlg) => dlg.FileName,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Graph_GraphSettingsSupport_PromptLoadVariablesFile(dataRoot));

                        if (dialogResult == DialogResult.OK)
                        {
                            LoadDataProcedureSettings(filenamePath, true, results);
                            // LoadDataProcedureSettings(string, bool, IResultsZone) reports its
                            // own failures and passes addToMru on to
                            // GraphTab.OnDataProcedureSettingsLoaded; this Add runs whatever the
                            // load returned.
                            AddToVariableTemplatesMruList(filenamePath);
                        }
                    }
                    finally
                    {
                        GraphTab.OnModalFormClosed();
                    }
                }
            }
        }
        /// <summary>
        /// CheckManualScales must return true first; then the Graph documents folder is created if
        /// needed and used as the start folder. path is set only after the user confirms, so an
        /// error before that shows an empty path in the message.
        /// </summary>
        public void VariablesSaveAs(IResultsZone results)
        {
            var path = string.Empty;
            // Turn off the manual limits
            try
            {
                if (GraphTab.CheckManualScales(GetDataProcedureSettings(results)))
                {
                    var initialDirectory = App.Prefs.GetDocumentsPath("Graph");
                    if (!Directory.Exists(initialDirectory))
                    {
                        Directory.CreateDirectory(initialDirectory);
                    }
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        dialog.InitialDirectory = initialDirectory;
                        dialog.Filter = Properties.Resources.GraphVariablesFilter;
                        dialog.FilterIndex = 0;
                        dialog.RestoreDirectory = true;
                        using (var modalDialogReg = DialogWrapper.CreateFromCommonDialog(dialog))
                        {
                            GraphTab.OnModalFormShown();
                            try
                            {
                                var (dialogResult, filenamePath) = modalDialogReg.ShowDialog(
                                    (res, dlg) => dlg.FileName,
                                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Graph_GraphSettingsSupport_PromptSaveVariablesFile(initialDirectory));

                                if (dialogResult == DialogResult.OK)
                                {
                                    path = filenamePath;
                                    // This overload has its own catch and notification, so a write
                                    // error inside it does not reach the catch below.
                                    SaveDataProcedureSettings(path, results);
                                    AddToVariableTemplatesMruList(path);
                                }
                            }
                            finally
                            {
                                GraphTab.OnModalFormClosed();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.NotifyGraphSaveDataProcedureSettingsFailed, path, ex.Message);
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, 11914, message, null, false, false, null);
            }
        }

        /// <summary>
        /// Used as the start folder by the presentation dialogs and the variables load; the folder
        /// is created when missing, so the dialog opens on an existing path.
        /// </summary>
        public string GetDocumentsDirectory()
        {
            var dataRoot = App.Prefs.GetDocumentsPath("Graph");
            if (!Directory.Exists(dataRoot))
            {
                Directory.CreateDirectory(dataRoot);
            }
            return dataRoot;
        }

        /// <summary>
        /// Builds the name from the user's GraphDefault setting in the Graph section:
        /// GraphDefaultStyle.RA gives GraphPresentationRA.trsg, and any unmatched value falls
        /// through to GraphPresentationTrios.trsg. The file is looked up in the application's
        /// startup folder, not the user's documents.
        /// </summary>
        private static string GetDefaultPresentationFilename()
        {
            // Have settings on global object that will be used to determine which graph default file to load up

            var retVal = new StringBuilder("GraphPresentation");
            var graphDefaultFileNameFlavor = (GraphDefaultStyle)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("Graph", "GraphDefault", 0);
            switch (graphDefaultFileNameFlavor)
            {
                case GraphDefaultStyle.Orchestrator:
                    retVal.Append("Orchestrator");
                    break;
                case GraphDefaultStyle.RA:
                    retVal.Append("RA");
                    break;
                case GraphDefaultStyle.UA:
                    retVal.Append("UA");
                    break;
                default: //winding up with default being Trios
                    retVal.Append("Trios");
                    break;
            }
            retVal.Append(".trsg");

            return Path.Combine(System.Windows.Forms.Application.StartupPath, retVal.ToString());
        }
        /// <summary>
        /// Loads into the current PresentationSettings and, on success, applies it to the graph
        /// under an auto-scaling lock and calls GraphTab.AfterSettingsReset. Returns true only when
        /// the load succeeded and the lock was obtained; failures inside the try are reported to
        /// the user here and not thrown on.
        /// </summary>
        internal bool LoadPresentationSettings(string filename, bool addToMru)
        {
            CheckParameter.ForNull(PresentationSettings, null);
            bool retVal = false;
            try
            {
                string message;
                ushort notificationNumber;
                // A false result covers a missing file, an unreadable one and a format failure.
                // Known I/O errors are notified with their number, a format failure shows the
                // loader's message, and a missing file shows the missing-file warning.
                if (!LoadPresentationSettings(PresentationSettings, filename, addToMru, out message, out notificationNumber))
                {
                    if (notificationNumber > 0)
                        EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, notificationNumber, message, null, false, false, null);
                    else
                        TAMessageBox.Show(GraphTab, Properties.Resources.GraphPanelLoadPresentationSettings,
                            string.IsNullOrEmpty(message) ? string.Format(Properties.Resources.GraphPanelFileMissingError, filename) : message,
                            MessageBoxIcon.Warning);
                }
                else // Was successful
                {
                    IGraphLock l = null;
                    try
                    {
                        l = GraphTab.LockGraph(GraphSuspendRedraw.SuspendGraphAutoScaling);
                        if (l != null)
                        {
                            PresentationSettings.DeserializeSettingsIntoGraph(GraphTab.Graph, null);
                            GraphTab.AfterSettingsReset();
                            retVal = true;
                        }
                    }
                    finally
                    {
                        GraphTab.UnlockGraph(l);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by the static loader, and any from applying the settings,
                // end here as a numbered notification with the file name.
                var message = string.Format(Properties.Resources.NotifyGraphLoadPresentationSettingsFailed, filename, ex.Message);
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, 11911, message, null, false, false, null);
            }
            return retVal;
        }
        /// <summary>
        /// Guards run before the try, so a null zone or GraphTab is not turned into a notification.
        /// GetDataProcedureSettings is called twice; the first call may create default view
        /// settings, and the object returned by the second is the one loaded into.
        /// </summary>
        internal void LoadDataProcedureSettings(string filename, bool addToMru, IResultsZone results)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNull(GetDataProcedureSettings(results), null);
            CheckParameter.ForNull(GraphTab, null);
            try
            {
                if (!LoadDataProcedureSettings(results, GetDataProcedureSettings(results), filename))
                {
                    string msg = string.Format(Properties.Resources.GraphPanelFailedToOpenVariablesFile, filename);
                    TAMessageBox.Show(GraphTab, Properties.Resources.GraphPanelLoadPresentationSettings, msg,
                        MessageBoxIcon.Error);
                }
                else
                {
                    // On success GraphTab receives the file name and whether to add it to the MRU
                    // list; a false load shows an error box instead.
                    GraphTab.OnDataProcedureSettingsLoaded(filename, addToMru);
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.NotifyGraphLoadDataProcedureSettingsFileFailed, filename, ex.Message);
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, 11913, message, null, false, false, null);
            }
        }
        /// <summary>
        /// Dispose only drops the GraphTab reference; ViewSettings and the static MRU lists are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                GraphTab = null;
            }
        }

        /// <summary>
        /// Static, so shared by every instance in the process; TweakMenuItem and HandleCmd address
        /// its entries with the key GraphVariablesTemplateMRU.
        /// </summary>
        private static readonly MRUListNameOnly VariableTemplatesMruList =
            new MRUListNameOnly("GraphVariableTemplates", "MRU", 4);

        /// <summary>
        /// Shared the same way and addressed with the key GraphPresentationTemplateMRU; file-dialog
        /// loads, MRU loads and Save As add to it, and a failed MRU load removes the entry.
        /// </summary>
        private static readonly MRUListNameOnly PresentationTemplatesMruList =
            new MRUListNameOnly("GraphPresentationTemplates", "MRU", 4);
    }
}
