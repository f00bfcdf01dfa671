/*
 * Exports results documents to XML files and manages the navigation bar's panes, the tool strips
 * attached to each context, the script list and a per-context record of the last selected
 * document. An XML export gathers its data inside a document transaction on the calling thread,
 * then serializes and writes the file on a background task, which reports success or failure
 * through a notification, the results log and a message box. A navigation pane is matched to a
 * context by its Key and a tool strip by its string Tag, so one context string ties a pane, its
 * owner-drawn content and its tool strip together. Setters that change the UI re-invoke themselves
 * on the UI thread when called from another thread. The menu consumer callbacks here take no
 * action and return false or null.
 */
using ActiproSoftware.UIStudio.NavigationBar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.UI;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.PyThunkHelpers;

namespace Trios.DocumentManagers {
    /// <summary>
    /// Manages the results documents.
    /// </summary>
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, RequestCenter.IRequestHandler {

        #region Public methods


        /// <summary>
        /// Export all zones with XML
        /// </summary>
        /// <param name="document">The doc to export XML; can be old or new</param>
        public void ExportAllZonesToXml(ResultsDoc document, bool useIUPACSchema, bool useOriginalDirectory, string directory, bool includeHidden)
        {
            // A null document produces no export, message or notification at all.
            if (document != null)
            {
                List<int> stepIndices = new List<int>();

                // The step count is read while a transaction on the document is held, and that
                // transaction is released before ExportFileToXml opens its own one.
                using (Transaction trans = Transaction.On(document))
                {
                    // Every step index from 0 to Count-1 is collected; a document with 3 results
                    // yields [0, 1, 2], and one with no results yields an empty list that is still
                    // passed on.
                    for (int i = 0; i < document.Results.Count; i++)
                    {
                        stepIndices.Add(i);
                    }

                }

                ExportFileToXml(useIUPACSchema, useOriginalDirectory, directory, document,
                                XmlExportVariableType.SelectedAll, stepIndices, includeHidden);
            }
        }

        /// <summary>
        /// Export results file with XML
        /// </summary>
        /// <param name="document">The doc to export XML; can be old or new</param>
        public void ExportFileToXml(bool useIUPACSchema, bool useOriginalDirectory,
                                    string directory, ResultsDoc document,
                                    XmlExportVariableType whatToInclude,
                                    List<int> stepIndices, bool includeHidden = false)
        {
            // Export is allowed by default; only an IUPAC request against an instrument
            // implementing IInstrumentXmlExport can turn it off, so an instrument without that
            // interface is treated as supporting the schema.
            bool exportAvailable = true;
            if (useIUPACSchema)
            {
                // The document is dereferenced with no null check, so callers must pass a non-null
                // document; ExportAllZonesToXml guards this before calling.
                IInstrumentXmlExport instrumentExportSupport = document.Instrument as IInstrumentXmlExport;

                if (instrumentExportSupport != null)
                {
                    exportAvailable = instrumentExportSupport.SupportsIUPACSchema;
                }
            }

            if (exportAvailable)
            {
                string destinationFileName;
                string styleSheetName;
                string explain;
                // These locals are declared outside the transaction block so the background task
                // below can capture them after the transaction has ended.
                object dataset = null;

                using (Transaction documentTransaction = Transaction.On(document))
                {
                    // The file name and the export object are both computed under the transaction;
                    // the file itself is written later, outside it, on a worker thread.
                    destinationFileName = MakeUniqueFileName(useOriginalDirectory, directory, document, "xml");
                    // A null result means the document produced no export data; explain then holds
                    // a format string that the else branch fills with the document's file name as
                    // {0}.
                    dataset = document.GetXmlExportObject(useIUPACSchema, whatToInclude, stepIndices, includeHidden, out styleSheetName, out explain);
                }

                if (dataset != null)
                {
                    // The task is not awaited, so this method returns before the file exists, and
                    // any outcome is reported only from inside the task.
                    Task.Run(new Action(
                        () =>
                        {
                            try
                            {
                                CreateDirectory(destinationFileName);
                                // The serializer is built from the runtime type because
                                // GetXmlExportObject returns object and the concrete type depends
                                // on the document and schema choice.
                                XmlSerializer xmlSerializer = new XmlSerializer(dataset.GetType());

                                // Open the file here, instead of the XmlSerializer, so we can control the
                                // encoding: UTF8 keeps the file at half the size of the UTF16 default.
                                StreamWriter sw = new StreamWriter(destinationFileName, false, System.Text.Encoding.UTF8);
                                using (XmlTextWriter xtw = new XmlTextWriter(sw))
                                {
                                    // The XML declaration is written by hand so that it states
                                    // utf-8, matching the encoding given to the StreamWriter
                                    // above.
                                    xtw.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

                                    // The stylesheet instruction is written only when a name was
                                    // returned, and it has to come before Serialize so it precedes
                                    // the root element.
                                    if (!string.IsNullOrEmpty(styleSheetName))
                                    {
                                        xtw.WriteProcessingInstruction("xml-stylesheet", string.Format("type=\"text/xsl\" href=\"{0}\"", styleSheetName));
                                    }

                                    xmlSerializer.Serialize(xtw, dataset);
                                }
                                sw.Close();

                                // success: send notification and also write to Results Log
                                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Diagnostic, 10111,
                                                  string.Format(Trios.Properties.Resources.NotifyExportToXmlFileSucceeded, destinationFileName), null, false);
                                // The results log record is added only on this success path, after
                                // the notification; the failure paths below log through
                                // notifications alone.
                                document.AddResultsLogRecord(ResultsLogItemType.Configuration, 12191,
                                                             string.Format(Trios.Properties.Resources.ResultsLogExportToXml,
                                                                           destinationFileName), "");
                            }
                            catch (IOException ioexception)
                            {
                                // The three catch blocks are identical: they cover I/O errors,
                                // denied access, and InvalidOperationException, which
                                // XmlSerializer throws when the type cannot be serialized or
                                // serialization fails; other exception types are not caught inside
                                // the task.
                                TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.FailedToSaveExportedFile,
                                                  ioexception.Message, MessageBoxIcon.Error);

                                //send notification to Log
                                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error,
                                                  10112,
                                                  string.Format(Trios.Properties.Resources.NotifyExportToXmlFileFailed, destinationFileName, ioexception), ioexception, false);
                            }
                            catch (UnauthorizedAccessException ioexception)
                            {
                                TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.FailedToSaveExportedFile,
                                                  ioexception.Message, MessageBoxIcon.Error);

                                //send notification to Log
                                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error,
                                                  10112,
                                                  string.Format(Trios.Properties.Resources.NotifyExportToXmlFileFailed, destinationFileName, ioexception), ioexception, false);
                            }
                            catch (InvalidOperationException ioexception)
                            {
                                TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.FailedToSaveExportedFile,
                                                    ioexception.Message, MessageBoxIcon.Error);

                                //send notification to Log
                                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error,
                                                  10112,
                                                  string.Format(Trios.Properties.Resources.NotifyExportToXmlFileFailed, destinationFileName, ioexception), ioexception, false);
                            }
                        }));
                }
                else
                {
                    // The failure text comes from the document itself through explain, and it is
                    // both shown and sent as an error notification with the same code as a write
                    // failure.
                    string message = string.Format(explain, document.FileName);
                    TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.XmlFileExportTitle,
                                      message, MessageBoxIcon.Error);

                    //send notification to Log
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 10112,
                                      message, null, false);
                }
            }
            else
            {
                // An unsupported IUPAC request only shows a warning; unlike the other failure
                // paths, it sends no notification.
                string message = string.Format(Trios.Properties.Resources.XmlExportIUPACSchemaNotSupported, document.FileName);
                TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.XmlFileExportTitle,
                                  message, MessageBoxIcon.Warning);
            }

        }



        /// <summary>
        /// Menu selected item changed.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool SelectedItemChanged(MenuItemWrapper mi)

        {
            // Do nothing
            return false;
        }

        /// <summary>
        /// Menu item value edited.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool ValueEdited(MenuItemWrapper mi)
        {
            // Do nothing
            return false;
        }

        /// <summary>
        /// Menu item before drop down.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool BeforeDropDown(MenuItemWrapper mi)
        {
            //just continue
            return false;
        }

        /// <summary>
        /// Menu item color picked.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            // Do nothing
            return false;
        }

        /// <summary>
        /// Menu item start live preview.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public Divelements.SandRibbon.LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            // Returning null means no live preview operation is started for any menu item.
            Divelements.SandRibbon.LivePreviewOperation lpo = null;
            // Do nothing
            return lpo;
        }

        /// <summary>
        /// True only when at least one item is selected, the selection is of zones, and every
        /// selected zone reports CanDelete; a single zone that cannot be deleted blocks the whole
        /// deletion.
        /// </summary>
        private bool CanDeleteStep
        {
            get
            {
                bool ok = _selectedItemsData.Count > 0 && _zonesSelected;
                if (ok)
                {
                    foreach (SelectedItem si in _selectedItemsData)
                    {
                        if (!si.Zone.CanDelete)
                        {
                            ok = false;
                        }
                    }
                }
                return ok;
            }
        }


        private void DeleteStep()
        {
            ResultsDoc resultsDoc = null;
            List<IResultsZone> rz = new List<IResultsZone>();
            // DeleteStep re-checks CanDeleteStep itself, so calling it with an invalid selection
            // changes nothing in the document.
            if (CanDeleteStep)
            {
                foreach (SelectedItem si in _selectedItemsData)
                {
                    if (si.Zone.CanDelete)
                    {
                        rz.Add(si.Zone);
                        // resultsDoc ends up as the document of the last deletable item, and every
                        // collected zone is removed from that one document.
                        resultsDoc = si.Document;
                    }
                }
                // Each removal is logged first, while the zone's Name can still be read from the
                // list, and the zone is then removed by its Id.
                for (int i = 0; i < rz.Count; i++)
                {
                    resultsDoc.AddResultsLogRecord(ResultsLogItemType.Change, 12038, Trios.Properties.Resources.ResultsLogDeleteStep, rz[i].Name);
                    resultsDoc.Results.RemoveZone(rz[i].Id);
                }
            }
            // Refresh runs whether or not anything was deleted; when CanDeleteStep is false,
            // resultsDoc is still null here.
            Refresh(resultsDoc);
        }

        /// <summary>
        /// Removes a specified navigation pane.
        /// </summary>
        /// <param name="context"></param>
        private void RemoveNavigationPane(string context)
        {
            // The pane is removed from both the pane collection and the control tree before it is
            // disposed.
            NavigationPane np = GetNavigationPane(context);
            if (np != null)
            {
                navigationBar.Panes.Remove(np);
                navigationBar.Controls.Remove(np);
                np.Dispose();
            }
        }


        /// <summary>
        /// Linear search comparing Key with ordinal string equality; the first match wins, and null
        /// is returned when no pane has that key.
        /// </summary>
        private NavigationPane GetNavigationPane(string context)
        {
            NavigationPane navigationPane = null;
            foreach (NavigationPane np in navigationBar.Panes)
            {
                if (np.Key == context)
                {
                    navigationPane = np;
                    break;
                }
            }
            return navigationPane;
        }

        /// <summary>
        /// Removes a specified navigation toolStrip.
        /// </summary>
        /// <param name="context"></param>
        private void RemoveNavigationToolStrip(string context)
        {
            // Only the first tool strip tagged with this context is removed and disposed; a
            // missing one is ignored.
            ToolStrip ts = GetNavigationToolStrip(context);
            if (ts != null)
            {
                toolStripContainer1.TopToolStripPanel.Controls.Remove(ts);
                ts.Dispose();
            }
        }

        /// <summary>
        /// Adds a specified navigation toolstrip.
        /// </summary>
        /// <param name="toolStrip"></param>
        private void AddNavigationToolStrip(ToolStrip toolStrip)
        {
            // A null tool strip is silently ignored.
            if (toolStrip != null)
            {
                toolStripContainer1.TopToolStripPanel.Controls.Add(toolStrip);
            }
        }



        private ToolStrip GetNavigationToolStrip(string context)
        {
            ToolStrip ts = null;
            // The foreach casts every control in the top panel to ToolStrip, so that panel must
            // hold only tool strips; a strip whose Tag is not a string never matches.
            foreach (ToolStrip t in toolStripContainer1.TopToolStripPanel.Controls)
            {
                if ((t.Tag as string) == context)
                {
                    ts = t;
                    break;
                }
            }
            return ts;
        }


        /// <summary>
        /// A pane counts as empty when it is null or has no child controls.
        /// </summary>
        private bool IsNavigationPaneEmpty(Control selectedPane)
        {
            return selectedPane == null || selectedPane.Controls.Count < 1;
        }

       



        /// <summary>
        /// Fills a pane with owner-drawn content from InstrumentNavigation and replaces the tool
        /// strip for the pane's context; with no selected pane or no InstrumentNavigation, nothing
        /// happens.
        /// </summary>
        private void AddOwnerDrawnNavigationPaneAndToolStrip(NavigationPane selectedPane)
        {
            bool disposePane = false;
            object toolStrip = null;

            if ((selectedPane != null) && (InstrumentNavigation != null))

            {
                // When the call sets disposePane to true, the returned control is not added to the
                // pane.
                Control ownerDrawnPane = InstrumentNavigation.GetOwnerDrawnPane(selectedPane, selectedPane.Key, out disposePane, out toolStrip) as Control;
                if (ownerDrawnPane != null)
                {
                    if (disposePane == false)
                    {
                        ownerDrawnPane.Dock = DockStyle.Fill;
                        // The control is docked and attached while hidden, and shown only after it
                        // has been parented.
                        ownerDrawnPane.Visible = false;
                        selectedPane.Controls.Add(ownerDrawnPane);
                        ownerDrawnPane.Visible = true;
                    }
                }
                // The old tool strip for this key is removed even when no owner-drawn pane or new
                // tool strip came back.
                RemoveNavigationToolStrip(selectedPane.Key);
                // The new strip is tagged with the pane Key so GetNavigationToolStrip can find it;
                // a returned object that is not a ToolStrip leaves the context without a strip.
                if (toolStrip is ToolStrip)
                {
                    (toolStrip as ToolStrip).Tag = selectedPane.Key;
                    AddNavigationToolStrip(toolStrip as ToolStrip);
                }
            }
        }
        /// <summary>
        /// Paired with ShowNavigationToolStrip so that only one context's tool strip is visible at
        /// a time.
        /// </summary>
        private void HideAllNavigationToolStrips()
        {
            foreach (ToolStrip ts in toolStripContainer1.TopToolStripPanel.Controls)
            {
                ts.Visible = false;
            }
        }



        /// <summary>
        /// Must be balanced by ResumeNavigationToolStripLayout, whose ResumeLayout(true) runs the
        /// pending layout at once.
        /// </summary>
        private void SuspendNavigationToolStripLayout()
        {
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
        }


        private void ResumeNavigationToolStripLayout()
        {
            toolStripContainer1.TopToolStripPanel.ResumeLayout(true);
        }


        private void ShowNavigationToolStrip(string context)
        {
            // Selecting the Script context also switches the ribbon, even when that context has no
            // tool strip.
            if (context == "Script")
                TriosAppHelper.Instance().SetAutoPilotRibbon();

            ToolStrip ts = GetNavigationToolStrip(context);
            if (ts != null)
            {
                ts.Visible = true;
            }
        }

        #endregion


        #region Public properties


        /// <summary>
        /// Get/set the current context.
        /// </summary>
        public string CurrentContext
        {
            get
            {
                NavigationPane np = navigationBar.SelectedPane;

                // Reading needs no UI marshalling and yields null when no pane is selected.
                return ((np != null) ? np.Key : null);
            }
            set
            {
                // The set must be done on the UI thread, but the get can be done on co-threads.
                if (MainApp.App.InvokeRequiredForUI)
                {
                    MainApp.App.InvokeForUI(new Action(() => CurrentContext = value));
                }
                else
                {
                    NavigationPane np = GetNavigationPane(value);
                    // An unknown context leaves the current selection unchanged.
                    if (np != null)
                    {
                        navigationBar.SelectedPane = np;
                    }
                }
            }
        }

        /// <summary>
        /// The guardian instance.  Null if we are not using Guardian.
        /// </summary>
        public CalroVex.Common.PublicInterfaces.Guardian.IGuardian guardian { get; }

        #endregion

        #region Internal methods

        /// <summary>
        /// Get the last selected document in the 
        /// specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        internal IAppDoc GetLastSelectedDocument(string context)
        {
            IAppDoc result = null;
            // A missing context and an entry cleared by RemoveDocumentFromLastSelectedList both
            // give null.
            if (_lastSelectedDocument.ContainsKey(context))
            {
                result = _lastSelectedDocument[context];
            }
            return result;
        }


        private void SetLastSelectedDocument(string context, IAppDoc document)
        {
            // While _dontRegisterLastSelectedDoc is set, selections are not recorded; otherwise
            // each context keeps only its newest document.
            if (!_dontRegisterLastSelectedDoc)
            {
                _lastSelectedDocument[context] = document;
            }
        }

        #endregion



        /// <summary>
        /// Set the navigation pane title.
        /// </summary>
        /// <param name="context">
        /// The context where the title is set.
        /// </param>
        /// <param name="title">
        /// The actual title.
        /// </param>
        public void SetContextTitle(string context, string title)
        {
            InvokeSetContextTitle(context, title);
        }


        /// <summary>
        /// Removes a specified document from the last selected list
        /// </summary>
        /// <param name="document"></param>
        private void RemoveDocumentFromLastSelectedList(IAppDoc document)
        {
            // The keys are copied to an array first because changing values while enumerating the
            // dictionary's Keys would invalidate the enumerator.
            string[] keys = _lastSelectedDocument.Keys.ToArray();
            foreach (string key in keys)
            {
                if (_lastSelectedDocument[key] == document)
                {
                    // The entry is set to null rather than removed, so the context key stays in
                    // the dictionary.
                    _lastSelectedDocument[key] = null;
                }
            }
        }

        /// <summary>
        /// Invokable UI code for setting navigation pane title.
        /// </summary>
        /// <param name="context">
        /// The context where the title is set.
        /// </param>
        /// <param name="title">
        /// The actual title.
        /// </param>
        private void InvokeSetContextTitle(string context, string title)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                // Same re-entry pattern as the CurrentContext setter, using the delegate type to
                // call this method again on the UI thread.
                DSetNavigationPaneTitle ut = new DSetNavigationPaneTitle(InvokeSetContextTitle);
                MainApp.App.InvokeForUI(ut, new object[] { context, title });
            }
            else
            {
                NavigationPane np = GetNavigationPane(context);
                if (np != null)
                {
                    np.Text = title;
                }
            }
        }

        /// <summary>
        ///     Takes in a Trios Result File and runs the specified delegate on the file
        ///     return true if a IResultsFile in the list passes the delegate's check
        /// </summary>
        /// <param name="checkIfIsResultsFileOfInterest"></param>
        /// <returns></returns>
        public bool ContainsResults(Func<IResultsFile, bool> checkIfIsResultsFileOfInterest)
        {
            // Documents whose Results is null are skipped, Any stops at the first match, and with
            // no documents the result is false.
            return _modelData.GetDocuments().Select(x => x.Results).Any(x => x != null && checkIfIsResultsFileOfInterest(x));
        }

        public void AddScriptDocument(ScriptDocument scriptDocument)
        {
            listBoxScripts.Items.Add(scriptDocument);
            // The flag is true only while the newest item is being selected, so that selection
            // change can be told apart from one made by the user.
            _ignoreDocChange = true;
            listBoxScripts.SelectedIndex = listBoxScripts.Items.Count - 1;
            _ignoreDocChange = false;
        }

        private void OnScriptsSelectionChanged(object sender, EventArgs e)
        {
            // A window is shown only when changes are not being ignored, the list is not empty and
            // the selected item is a ScriptDocument.
            if (!IgnoreDocChange && (listBoxScripts.Items.Count > 0) && (listBoxScripts.SelectedItem != null))
                if (listBoxScripts.SelectedItem is ScriptDocument)
                    EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(listBoxScripts.SelectedItem as ScriptDocument);

        }

        private void ScriptEventHost_RunStateChanged(TANotificationCenter.INotification note)
        {
            // All layout work is marshalled to the UI thread, and the status view is created once,
            // hidden, on the first notification.
            EuphylliaAppWrap.Instance.InvokeForUI(new Action(() =>
            {
                if (scriptStatusView == null)
                {
                    scriptStatusView = new CalroVex.CommonComponents.TriosScripting.DebugUI.ScriptStatusView();
                    scriptStatusView.Visible = false;
                    scriptStatusView.Dock = DockStyle.None;
                    scriptStatusView.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    this.toolStripContainer1.ContentPanel.Controls.Add(scriptStatusView);
                }
                // On start, the bar is undocked and shortened by 140 px to make room for a 120 px
                // status view placed 1 px below it; with a 600 px tall container the bar becomes
                // 460 px and the view starts 461 px below the bar's top.
                if (note.name == "SH_ABOUTTOSTART")
                {
                    this.navigationBar.Dock = DockStyle.None;
                    this.navigationBar.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                    this.navigationBar.Size = new Size(toolStripContainer1.Width, toolStripContainer1.Height - 140);
                    scriptStatusView.Size = new Size(toolStripContainer1.Width, 120);
                    scriptStatusView.Location = new Point(navigationBar.Location.X, navigationBar.Location.Y + navigationBar.Size.Height + 1);
                    scriptStatusView.Visible = true;
                }
                else if (note.name == "SH_ABOUTTOTERMINATE")
                {
                    // On termination, the view is hidden and the bar gets back the full container
                    // height and Fill docking.
                    this.scriptStatusView.Visible = false;
                    navigationBar.Size = new Size(navigationBar.Size.Width, toolStripContainer1.Height);
                    navigationBar.Dock = DockStyle.Fill;
                }
            }));
        }


        /// <summary>
        /// FileCopyExperiment
        /// </summary>
        /// <param name="docToCopy"></param>
        /// <returns></returns>
        public bool FileCopyExperiment(ResultsDoc docToCopy)
        {
            // Every early exit returns true, as does success, so the return value does not tell
            // whether a copy was made.
            if (docToCopy == null) return true;
            if (!EuphylliaAppWrap.Instance.CheckActiveGeometry()) return true;
            ResultsDoc doc = (docToCopy as ResultsDoc).CloneAsNewExperimentOverrideCheck();
            // The clone is made before this check, so a refused clone is simply dropped.
            if (!Documents.AllowOnlyOneNotRunExperiment(doc)) return true;

            if ((MainApp.App as IHasInstrument).Instrument.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.TaRheoMax1D)
            {
                // Express procedures send mode "e" and all others "u", as the command string
                // ToggleProcedureMode|e or ToggleProcedureMode|u.
                string runMode = docToCopy.Procedure != null && docToCopy.Procedure.IsExpress ? "e" : "u";
                EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper(ToggleProcedureMode + '|' + runMode));
            }

            // The copy gets a fresh default sample, and only the source sample's user scalars are
            // carried over into it.
            doc.Results.CreateDefaultSample();
            doc.Results.Sample.UserScalars.CopyFrom(docToCopy.Results.Sample.UserScalars);
            // SourceGeometry is cleared before the active geometry is connected, and the document
            // is completed only after that connection.
            doc.SourceGeometry = null;
            EuphylliaAppWrap.Instance.ConnectActiveGeometry(doc);
            EuphylliaAppWrap.Instance.CompleteNewResultsDocumentCreate(doc);

            return true;
        }

        /// <summary>
        /// Gets the not run experiment.
        /// </summary>
        /// <returns></returns>
        IAppDoc IDocumentManager.GetNotRunExperiment()
        {
            // The explicit interface member forwards to the class's own GetNotRunExperiment.
            return GetNotRunExperiment();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer component container is disposed only on an explicit dispose, before the
            // base class runs its own disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
