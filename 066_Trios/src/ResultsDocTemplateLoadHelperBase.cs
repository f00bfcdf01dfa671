using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.TriosUI;
using CalroVex.Utils;
using Trios.Graph;
using Trios.Graph.DataTableGenerator;
using Trios.Properties;
using Trios.Spreadsheet;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios
{
    /// <summary>
    /// Contains base implementation for a helper class that loads a document template.
    /// The derived class must implement methods as per the specific instrumen type.
    /// </summary>
    internal abstract class ResultsDocTemplateLoadHelperBase
    {
        #region Nested Types
        protected class ZoneIdPair
        {
            #region Properties
            public Guid OldZoneId { get; set; }
            public Guid NewZoneId { get; set; }
            #endregion Properties

            #region Overrides
            public override String ToString()
            {
                return "OldZoneId=" + OldZoneId.ToString() + ", NewZoneId=" + NewZoneId.ToString();
            }
            #endregion Overrides
        } // End of Nested Class ZoneIdPair.
        #endregion Nested Types

        #region Data Members
        private readonly MRUListNameOnly _templatesMruList = null;
        #endregion Data Members

        #region Abstract Properties
        /// <summary>
        /// Get the file extension to be used for saving the template.
        /// </summary>
        protected abstract String FileExtension { get; }
        /// <summary>
        /// Gets title for dialogs.
        /// </summary>
        protected abstract String FileLoadTitle { get; }
        /// <summary>
        /// Get file filter for prompting the template file name to load.
        /// </summary>
        protected abstract String FileLoadFilter { get; }
        /// <summary>
        /// Determines if all data tables in the template are removed, or only those with type == OfsResultsViewType.DataTable.
        /// </summary>
        protected abstract bool RemoveAllDataTableViews { get; }
        /// <summary>
        /// Gets or sets the last load directory where the template was loaded from.
        /// </summary>
        protected abstract string LastLoadDirectory { get; set; }
        #endregion Abstract Properties

        #region Abstract Methods
        /// <summary>
        /// Determines if the wrapper can be loaded into the document.
        /// </summary>
        /// <param name="document">Receives the results document.</param>
        /// <returns>true if able to load, false otherwise.</returns>
        protected abstract bool CanLoadTemplate(IResultsDoc document);
        /// <summary>
        /// Determines if the wrapper can be loaded into the given documents
        /// </summary>
        /// <param name="documents">Receives the selected documents.</param>
        /// <returns>true if able to load, false otherwise.</returns>
        protected abstract bool CanLoadTemplate(List<IAppDoc> documents);

        /// <summary>
        /// Called by derived classes to fix the analysis settings for a view.
        /// </summary>
        /// <param name="settings">Receives the view for the document.</param>
        protected abstract void FixAnalysisSettings(IAppViewSettings settings);
        #endregion Abstract Methods

        #region Constructor
        protected ResultsDocTemplateLoadHelperBase(MRUListNameOnly mruList)
        {
            _templatesMruList = mruList;
        }
        #endregion Constructor

        #region Main Public Interface
        /// <summary>
        /// Loads a document template.
        /// </summary>
        /// <param name="resultsDoc">Receives the active results document.</param>
        /// <param name="templateFilename">Receives the name of the template file to load.</param>
        public void LoadDocumentTemplate(IResultsDoc resultsDoc, string templateFilename)
        {
            String errorMessage = String.Empty;
            if (File.Exists(templateFilename) && resultsDoc != null)
            {
                // load the document template
                bool loaded;
                // The cast assumes every IResultsDoc implements IHasInstrument, and throws if one
                // doesn't.
                var newViews = LoadDocumentTemplate(((IHasInstrument)resultsDoc).Instrument, templateFilename, out loaded, ref errorMessage);
                if (loaded)
                {
                    // Failures inside apply are also notified by ApplyDocumentTemplate itself, so
                    // the user can see two messages.
                    loaded = ApplyDocumentTemplate(newViews, resultsDoc);
                    if (loaded)
                    {
                        // push the new template  file to the top of the MRU list
                        if (_templatesMruList != null)
                        {
                            _templatesMruList.Add(templateFilename);
                        }

                        var notification = string.Format(Resources.NotifyReportNewTabFromTemplate, templateFilename);
                        resultsDoc.AddResultsLogRecord(ResultsLog.ResultsLogItemType.Event, (ushort)StringId.ResultsLogTemplateLoad, notification, String.Empty);
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort)StringId.ApplicationReady, notification, null, false);
                    }
                    else
                    {
                        TAMessageBox.Show(MainApp.App.MainForm, FileLoadTitle, string.Format(Resources.FailedToApplyDocumentTemplate, templateFilename), MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    TAMessageBox.Show(MainApp.App.MainForm, FileLoadTitle, string.Format(Resources.FailedToLoadDocumentTemplate, templateFilename, errorMessage), MessageBoxIcon.Warning);
                }
            }
            else
            {
                TAMessageBox.Show(MainApp.App.MainForm, FileLoadTitle, string.Format(Resources.DocumentTemplateFileNotFound, templateFilename, errorMessage), MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Loads a document template into the active document.
        /// </summary>
        public void LoadDocumentTemplateActive()
        {
            var activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (activeDoc != null)
            {
                LoadDocumentTemplate(new List<IAppDoc> { activeDoc });
            }
        }

        /// <summary>
        /// Loads a document template.
        /// </summary>
        /// <param name="documents">Receives the selected documents.</param>
        public void LoadDocumentTemplate(List<IAppDoc> documents)
        {
            if (CanLoadTemplate(documents))
            {
                var templateFilename = PromptFileNameForOpen();
                if (!string.IsNullOrEmpty(templateFilename))
                {
                    try
                    {
                        LoadDocumentTemplate(documents, templateFilename);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine("Failed load document template " + e);
                        EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Warning, (ushort)StringId.ErrorErrorByIdMessageByKey, String.Format(Resources.NotifyFailedLoadDocumentTemplate, Path.GetFileNameWithoutExtension(templateFilename), e));
                    }
                }
            }
        }

        /// <summary>
        /// Loads a MRU document template.
        /// </summary>
        /// <param name="entry">Receives the selected entry.</param>
        /// <param name="documents">Receives the selected documents.</param>
        public void LoadDocumentTemplateMru(MRUEntryFilename entry, List<IAppDoc> documents)
        {
            // An empty MRU entry is ignored and no message is shown.
            if (!String.IsNullOrEmpty(entry.FileName))
            {
                LoadDocumentTemplate(documents, entry.FileName);
            }
        }

        /// <summary>
        /// Loads a MRU document template into he active document.
        /// </summary>
        /// <param name="entry">Receives the selected entry.</param>
        public void LoadDocumentTemplateActiveMru(MRUEntryFilename entry)
        {
            if (!String.IsNullOrEmpty(entry.FileName))
            {
                var activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;
                if (activeDoc != null)
                {
                    LoadDocumentTemplate(new List<IAppDoc> { activeDoc }, entry.FileName);
                }
            }
        }

        /// <summary>
        /// Prompts for the filename to be loaded.
        /// </summary>
        /// <returns>Returns the selected filename, or an empty string if the dialog is cancelled.</returns>
        protected string PromptFileNameForOpen()
        {
            var initialDirectory = string.IsNullOrEmpty(LastLoadDirectory) ? GetSettingsDirectoryAllInstruments() : LastLoadDirectory;

            var dialog = new OpenFileDialog
            {
                DefaultExt = ".tadoctempl",
                Filter = FileLoadFilter + "|" + Resources.AllFilesFilter,
                InitialDirectory = initialDirectory,
                Title = FileLoadTitle
            };

            using (var modalDialog = DialogWrapper.CreateFromCommonDialog(dialog))
            {
                var (dialogResult, selectedFilename) = modalDialog.ShowDialog(
                    (res, dlg) => dlg.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ResultsDocTemplateLoadHelperBase_PromptLoadFile(initialDirectory));

                 // The folder is remembered only when the dialog is confirmed, but
                 // selectedFilename is returned whatever the result was. A non-empty name from a
                 // cancelled dialog would still be loaded.
                 if (dialogResult == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(selectedFilename))
                    {
                        var directory = Path.GetDirectoryName(selectedFilename);
                        LastLoadDirectory = directory;
                    }
                } 

                return selectedFilename;
            }
        }
        #endregion Main Public Interface

        #region Public Methods

        /// <summary>
        /// Loads the document template.
        /// </summary>
        /// <param name="documents">Receives the list of documents.</param>
        /// <param name="templateFilename">Receives the name of the template file to load.</param>
        protected void LoadDocumentTemplate(List<IAppDoc> documents, string templateFilename)
        {
            String errorMessage = String.Empty;
            // An empty document list is reported as "file not found", the same as a missing file.
            if (File.Exists(templateFilename) && documents.Count > 0)
            {
                IInstrument instrument = null;
                // get the instrument for the first document for a template with only graphs and does not need to know the instrument.
                var resultsDoc = documents[0] as IResultsDoc;
                if (resultsDoc != null && ((IHasInstrument)resultsDoc).Instrument != null)
                {
                    instrument = ((IHasInstrument)resultsDoc).Instrument;
                }
                bool loaded;
                var newViews = LoadDocumentTemplate(instrument, templateFilename, out loaded, ref errorMessage);
                if (loaded)
                {
                    var wrapperUsed = false;
                    foreach (IAppDoc appDoc in documents)
                    {
                        // Only concrete ResultsDoc instances are processed, and other documents in
                        // the list are skipped silently. The same loaded wrapper is applied to
                        // every document.
                        var document = appDoc as ResultsDoc;
                        if (document != null)
                        {
                            // check if this document can be loaded into.
                            if (CanLoadTemplate(document))
                            {
                                // each document gets its own copy of the template's models and definitions
                                if (wrapperUsed)
                                {
                                    newViews = LoadDocumentTemplate(instrument, templateFilename, out loaded, ref errorMessage);
                                }
                                wrapperUsed = true;
                                if (loaded && ApplyDocumentTemplate(newViews, document))
                                {
                                    // push the new template  file to the top of the MRU list
                                    _templatesMruList.Add(templateFilename);
                                    var notification = string.Format(Resources.NotifyReportNewTabFromTemplate, templateFilename);
                                    document.AddResultsLogRecord(ResultsLog.ResultsLogItemType.Event, (ushort)StringId.ResultsLogTemplateLoad, notification, String.Empty);
                                }
                            }
                        }
                    }
                }
                else
                {
                    TAMessageBox.Show(MainApp.App.MainForm, FileLoadTitle, string.Format(Resources.FailedToLoadDocumentTemplate, templateFilename, errorMessage), MessageBoxIcon.Warning);
                }
            }
            else
            {
                TAMessageBox.Show(MainApp.App.MainForm, FileLoadTitle, string.Format(Resources.DocumentTemplateFileNotFound, templateFilename, errorMessage), MessageBoxIcon.Warning);
            }
        }
        #endregion Public Methods

        #region LoadTemplate Main Algorithm

        /// <summary>
        /// Applies the views and spreadsheet settings from a template to a document.
        /// </summary>
        /// <param name="wrapper">Receives the ResultsDocViewsWrapper class for the template.</param>
        /// <param name="document">Receives the document.</param>
        /// <returns>Returns true if success.</returns>
        internal bool ApplyDocumentTemplate(ResultsDocViewsWrapper wrapper, IResultsDoc document)
        {
            bool success = false;

            try
            {
                // determine the zones in the active document.
                // must add data tables first so new zones added by calculated tables are included in the list of zones
                var documentZones = GetZonesInDocument(document);

                // add the data tables - this will add new zones
                var addedZones = AddDataTables(wrapper, documentZones, document);

                // load the analysis models
                List<Guid> originalModelIds = null;
                List<Guid> newModelIds = null;
                // The model ids are replaced with fresh GUIDs here. The two lists are
                // index-aligned, so originalModelIds[i] maps to newModelIds[i], and
                // FixAnalysesInViews relies on that.
                LoadAnalysisModels(wrapper, document, documentZones, addedZones, out originalModelIds, out newModelIds);

                // replace the design zone ids with document zone ids in the views
                List<int> viewsToRemove = null;
                List<IAppViewSettings> views = ReplaceZoneIdsInViewSettings(wrapper, documentZones, addedZones, out viewsToRemove);
                var viewsByTemplateIndex = new List<IAppViewSettings>(views);
                foreach (var removedIndex in viewsToRemove)
                {
                    viewsByTemplateIndex[removedIndex] = null;
                }

                // remove the views that are not used and update the active view index as required
                var activeViewIndex = UpdateViewList(wrapper, viewsToRemove, views);

                //fix the analysis settings to use the new analyses.
                FixAnalysesInViews(views, originalModelIds, newModelIds);

                // load the views
                LoadViews(document, views, originalModelIds, newModelIds);

                // apply the analyses to the views
                ApplyAnalyses(wrapper, document, viewsByTemplateIndex);

                // activate the view after the analyses have been loaded to ensure the correct analyses ranges are displayed
                CompleteLoadViews(document, activeViewIndex, views);

                success = true;
            }
            catch (Exception exception)
            {
                // Any failure in the steps above is reported here and turns into a false return.
                // Steps already applied, such as added data tables and models, are not undone.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)10417, Resources.ApplyDocumentTemplateFailed, exception);
            }

            return success;
        }

        /// <summary>
        /// The template's model objects are changed in place and added to the document, so each
        /// wrapper should be applied to only one document. Overlay and report documents never get
        /// models. Models with an associated auto-analysis are skipped, so they get no id mapping,
        /// and views that reference them lose those references in FixAnalysesInViews.
        /// </summary>
        private void LoadAnalysisModels(ResultsDocViewsWrapper wrapper, IResultsDoc document, List<Guid> documentZones, List<ZoneIdPair> addedZones, out List<Guid> originalModelIds, out List<Guid> newModelIds)
        {
            originalModelIds = new List<Guid>();
            newModelIds = new List<Guid>();
            if (document.IsOverlayDoc == false && document.IsReportDoc == false)
            {
                var resultsAnalysisDoc = document as IResultsAnalysisDoc;
                if (resultsAnalysisDoc != null && wrapper.AnalysisModels != null)
                {
                    foreach (var analysisModel in wrapper.AnalysisModels.AnalysisModels)
                    {
                        if(!analysisModel.HasAssociatedAutoAnalysis)
                        {
                            originalModelIds.Add(analysisModel.Id);
                            var newId = Guid.NewGuid();
                            analysisModel.Id = newId;
                            newModelIds.Add(newId);
                            // If the input zone can't be matched this becomes Guid.Empty, and the
                            // model is still added.
                            var zoneId = GetDocumentZoneId(analysisModel.InputZoneId, wrapper, documentZones, addedZones);
                            analysisModel.InputZoneId = zoneId;
                            resultsAnalysisDoc.AnalysisModels.Add(analysisModel);
                       }
                    }
                }
            }
        }
        /// <summary>
        /// Activate a view in the document.
        /// </summary>
        /// <param name="document">Receives the document.</param>
        /// <param name="activeViewIndex">Receives the active view index.</param>
        /// <param name="views">Receives the views.</param>
        protected virtual void ActivateView(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
        {
            if (activeViewIndex >= 0 && activeViewIndex < views.Count)
            {
                document.ActiveView = views[activeViewIndex];
            }
        }
        /// <summary>
        /// Called in the LoadDocumentTemplate method after the ResultsDoc class inherited methods are called.
        /// </summary>
        /// <param name="document">Receives the document.</param>
        /// <param name="activeViewIndex">Receives the active view index.</param>
        /// <param name="views">Receives the views.</param>
        protected virtual void CompleteLoadViews(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
        {
            ActivateView(document, activeViewIndex, views);
        }

        /// <summary>
        /// Gets the list of zone Ids in the active document.
        /// </summary>
        /// <param name="document">Receives the document</param>
        /// <returns>Returns the list of zone Ids in the document.</returns>
        protected static List<Guid> GetZonesInDocument(IResultsDoc document)
        {
            var zones = new List<Guid>();
            if (document.Results != null)
            {
                for (var i = 0; i < document.Results.Count; ++i)
                {
                    var zone = document.Results[i];
                    zones.Add(zone.Id);
                }
            }

            return zones;
        }

        #region LoadViews


        /// <summary>
        /// Load or replace the given views in the document. Derived class can alter how this is done.
        /// </summary>
        /// <param name="document">Receives the results document.</param>
        /// <param name="views">Receives the new views.</param>
        /// <param name="originalModelIds"></param>
        /// <param name="newModelIds"></param>
        protected void LoadViews(IResultsDoc document, IEnumerable<IAppViewSettings> views, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            var spreadsheetDoc = document as IResultsDocSpreadsheet;
            if (spreadsheetDoc != null)
            {
                // This flag stops graph variables from being copied into the spreadsheet while
                // views are being replaced. It is reset afterwards, but not if LoadOrReplaceViews
                // throws. Documents that aren't IResultsDocSpreadsheet get no views loaded at all.
                spreadsheetDoc.PreventAddingGraphVariablesToSpreadsheet = true;

                LoadOrReplaceViews(document, views, originalModelIds, newModelIds);

                spreadsheetDoc.PreventAddingGraphVariablesToSpreadsheet = false;
            }
        }
        /// <summary>
        /// Load or replace the given views in the document. A Derived class can alter how this is done.
        /// </summary>
        /// <param name="document">Receives the results document.</param>
        /// <param name="views">Receives the new views.</param>
        /// <param name="originalModelIds"></param>
        /// <param name="newModelIds"></param>
        protected virtual void LoadOrReplaceViews(IResultsDoc document, IEnumerable<IAppViewSettings> views, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            ReplaceViewsInDocument(document, views);
        }

        /// <summary>
        /// Replaces the Views in the document.
        /// </summary>
        /// <param name="document">Receives the document.</param>
        /// <param name="views">Receives the new view definitions</param>
        protected void ReplaceViewsInDocument(IResultsDoc document, IEnumerable<IAppViewSettings> views)
        {
            // remove all existing views
            document.RemoveAllViews();

            // add the views to the document.
            foreach (var view in views)
            {
                // Empty-type views are skipped, so the document's view indexes can differ from the
                // list's indexes.
                if (view.Type != (int)OfsResultsViewType.Empty)
                {
                    document.AddView(view);
                }
            }
        }
        #endregion LoadViews

        #region AddDataTables

        /// <summary>
        /// Adds the data tables defined in the wrapper to the document.
        /// </summary>
        /// <param name="wrapper">Receives the wrapper class containing the data table definitions.</param>
        /// <param name="documentZones">Receives the list of zone ids in the active document.</param>
        /// <param name="document">Receives the document to load the views into.</param>
        /// <returns>Returns a list of all the new zone Ids after adding the datatables because other spreadsheets may reference new zone Ids</returns>
        protected List<ZoneIdPair> AddDataTables(ResultsDocViewsWrapper wrapper, List<Guid> documentZones, IResultsDoc document)
        {
            
            var addedZones = new List<ZoneIdPair>();
            if (!document.IsOverlayDoc && !document.IsReportDoc)
            {
                 foreach (var definition in wrapper.DataTableDefinitions)
                {
                    FixDataTableDefinition(definition, wrapper);
                    AddDataTable(definition, wrapper, documentZones, addedZones, document);
                }
            }
            return addedZones;
        }


        /// <summary>
        /// Adds the data tables defined in the wrapper to the document.
        /// </summary>
        /// <param name="definition">Receives the data table definition.</param>
        /// <param name="wrapper">Receives the wrapper class containing the data table definitions.</param>
        /// <param name="documentZones">Receives the list of zone ids in the active document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for each zone that has been added.</param>
        /// <param name="document">Receives the document to add the data tables to.</param>
        protected void AddDataTable(DataTableDefinition definition, ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, IResultsDoc document)
        {
            // remember the number of views before generating the data table.
            var viewCount = document.Views.Count;

            // before generating the data table, convert the values from file storage units to display units
            ConvertValuesToDisplayUnits(definition);

            // generate the DataTable
            var generator = new DataTableHelper(document, ((IResultsFileEx)document.Results).IsThermalResultsFile);

            // make the list of source zones
            var sourceZones = MakeZoneList(definition.Parameters.SourceZones, wrapper, documentZones, addedZones, document);

            // execute the generator
            var newZoneIds = generator.Execute(definition.Parameters, sourceZones);

            // add the new zone Ids to the addedZones list.
            for (var i = 0; i < newZoneIds.Count && i < definition.GeneratedZones.Count; ++i)
            {
                // Generated zones are paired with the template's recorded zones by position, so
                // the i-th new zone replaces the i-th template zone. If the generator returns
                // fewer or more zones than were recorded, only the shorter count is paired. Any
                // template zone left without a pair later resolves through the document zone list
                // or to Guid.Empty.
                addedZones.Add(new ZoneIdPair { OldZoneId = definition.GeneratedZones[i], NewZoneId = newZoneIds[i] });
            }

            // remove any new views that were created to see data table
            for (var i = document.Views.Count - 1; i >= viewCount; --i)
            {
                // When RemoveAllDataTableViews is false, only DataTable-type views are removed,
                // and any other generated views stay in the document.
                if (RemoveAllDataTableViews || document.Views[i].Type == (int)OfsResultsViewType.DataTable)
                {
                    document.RemoveView(document.Views[i]);
                }
            }
        }

        /// <summary>
        /// Fix the data table definition by resetting the settings that contain the axis ScaleType and LogBase.
        /// The graph settings contain user changeable values for <see cref="IAxisValues.ScaleType"/> and <see cref="IAxisValues.LogBase"/>.
        /// The data table definition instead has <see cref="AxisVariableAndScale.ScaleType"/> and <see cref="AxisVariableAndScale.LogBase"/> which are not changed in the UI.
        /// </summary>
        /// <param name="definition">Receives the data table definition that was saved in the template.</param>
        /// <param name="wrapper">Receives the document wrapper.</param>
        protected void FixDataTableDefinition(DataTableDefinition definition, ResultsDocViewsWrapper wrapper)
        {
            // define the default axis properties
            if (definition.GraphViewIndex >= 0)
            {
                // get the graph view settings.
                var graphViewSettings = GetGraphViewSettings(definition.GraphViewIndex, wrapper);
                if (graphViewSettings != null)
                {
                    var dataProcedureSettings = graphViewSettings.DataProcedureSettings as GraphDataProcedureSettings;

                    CheckParameter.ForAsFailure(dataProcedureSettings, "The settings do not contains GraphDataProcedureSettings");
                    if (dataProcedureSettings != null)
                    {
                        // X information
                        // from the actual axis settings (there is only 1 X Axis).
                        definition.Parameters.XInformation.ScaleType = dataProcedureSettings.AxisSettings[0].ScaleType;
                        definition.Parameters.XInformation.LogBase = dataProcedureSettings.AxisSettings[0].LogBase;

                        // Y variables information
                        foreach (AxisVariableAndScale yInformation in definition.Parameters.YInformation)
                        {
                            // Y variables that aren't currently displayed are not found, and they
                            // keep the scale values saved in the definition.
                            var yVariable = FindYVariableSettings(yInformation.VariableId, dataProcedureSettings);
                            if (yVariable != null)
                            {
                                // update the variable values
                                yInformation.ScaleType = yVariable.ScaleType;
                                yInformation.LogBase = yVariable.LogBase;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find the settings for the Y axis variable.
        /// </summary>
        /// <param name="variableId">Receives the variable id.</param>
        /// <param name="dataProcedureSettings">Receives the dataProcedureSettings.</param>
        /// <returns>Returns IAxisValue with the settings or null if not found.</returns>
        private IAxisValues FindYVariableSettings(Guid variableId, GraphDataProcedureSettings dataProcedureSettings)
        {
            IAxisValues settings = null;
            List<IAxisValues> yValueSettings;
            var yVariableList = dataProcedureSettings.GetDisplayedYVariables(out yValueSettings);
            for (var j = 0; j < yVariableList.Count; ++j)
            {
                // The two lists returned by GetDisplayedYVariables are parallel, so the index of a
                // variable id selects its axis settings.
                if (yVariableList[j] == variableId)
                {
                    settings = yValueSettings[j];
                    break;
                }
            }

            return settings;
        }

        /// <summary>
        /// Converts the values in the definition from storage units to display units.
        /// </summary>
        /// <param name="definition">Receives the data table definition.</param>
        protected static void ConvertValuesToDisplayUnits(DataTableDefinition definition)
        {
            var xVariable = GetVariable(definition.Parameters.XInformation.VariableId);
            if (xVariable != null)
            {
                // The x information has no values that require conversion.
            }
        }

        /// <summary>
        /// Get the value as a variable.
        /// </summary>
        /// <param name="variableId">Receives the variable id.</param>
        /// <returns>Returns the variable.</returns>
        protected static IVariableDisplay GetVariable(Guid variableId)
        {
            return VariablesManager.Instance.FindVariable(variableId);
        }

        /// <summary>
        /// Get the <see cref="GraphViewSettings"/> for the specified graph view.
        /// </summary>
        /// <param name="graphViewIndex">Receives the graph view index.</param>
        /// <param name="wrapper">Receives the document wrapper.</param>
        /// <returns>Returns the <see cref="GraphViewSettings"/> for the index, or null if not found.</returns>
        protected static GraphViewSettings GetGraphViewSettings(int graphViewIndex, ResultsDocViewsWrapper wrapper)
        {
            GraphViewSettings graphViewSettings = null;
            var graphViewIndex0 = 0;
            foreach (var view in wrapper.Views)
            {
                // Only DataTable-type views are counted, so GraphViewIndex is an ordinal among
                // those views and not a position in wrapper.Views. For example, with views [Graph,
                // DataTable, Spreadsheet, DataTable], index 1 selects the fourth view.
                if (view.Type == (int)OfsResultsViewType.DataTable)
                {
                    if (graphViewIndex0 == graphViewIndex)
                    {
                        // This is null if the matching view is not a GraphViewSettings, and the
                        // caller then skips the fix.
                        graphViewSettings = view as GraphViewSettings;
                        break;
                    }
                    ++graphViewIndex0;
                }
            }
            return graphViewSettings;
        }

        /// <summary>
        /// Make the list of ZoneAndFile to be passed to DataTableHelper.
        /// </summary>
        /// <param name="sourceZones">Receives the source zones in the wrapper.</param>
        /// <param name="wrapper">Receives the ResultsDocWrapper made from the template file.</param>
        /// <param name="documentZones">Receives the list of zones in the active document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <param name="resultsDoc">Receives the results document being processed.</param>
        /// <returns>Returns a list of <see cref="ZoneAndFile"/>.</returns>
        protected static IList<ZoneAndFile> MakeZoneList(IEnumerable<Guid> sourceZones, ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, IResultsDoc resultsDoc)
        {
            var generatorZones = new List<ZoneAndFile>();
            foreach (var sourceZone in sourceZones)
            {
                var docZoneId = GetDocumentZoneId(sourceZone, wrapper, documentZones, addedZones);
                var resultsZone = resultsDoc.GetZone(docZoneId);
                // Source zones that can't be resolved in the document are dropped silently, so the
                // generator may receive fewer zones than the definition lists.
                if (resultsZone != null)
                {
                    generatorZones.Add(new ZoneAndFile { Zone = resultsZone, OriginalResultsMatrix = resultsZone.Matrix, ResultsFile = resultsZone.File});
                }
            }

            return generatorZones;
        }
        #endregion AddDataTables

        #region ReplaceZoneIdsInViewSettings

        /// <summary>
        /// Gets the list of views with the zone ids changed to the document zone ids.
        /// </summary>
        /// <param name="wrapper">Receives the template wrapper.</param>
        /// <param name="documentZones">Receives the zone Ids from the results document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <param name="viewsToRemove">OUT: Returns the list of view indexes to remove.</param>
        /// <returns>Returns the view settings with the zone settings updated or removed where required.</returns>
        protected List<IAppViewSettings> ReplaceZoneIdsInViewSettings(ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, out List<int> viewsToRemove)
        {
            viewsToRemove = new List<int>();

            // get cloned views from the wrapper
            var views = wrapper.GetClonedViews();

            for (var viewNumber = 0; viewNumber < views.Count; ++viewNumber)
            {
                var viewSetting = views[viewNumber];

                // replace the zone Ids 
                ReplaceZoneIdsInViewSettings(wrapper, documentZones, addedZones, viewsToRemove, viewNumber, viewSetting);
            }
            return views;
        }

        /// <summary>
        /// Replaces zone IDs in the view's DataSettings (Spreadsheet or Graph), or
        /// marks the view to be removed if none of the DataSettings zone IDs are found in the documentZones list.
        /// </summary>
        /// <param name="wrapper">Receives the document wrapper.</param>
        /// <param name="documentZones">Receives the document zone list.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <param name="viewsToRemove">Receives the list of view indexes to remove.</param>
        /// <param name="settingsIndex">Receives the index of the settings.</param>
        /// <param name="settings">Receives the view settings.</param>
        protected virtual void ReplaceZoneIdsInViewSettings(ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, List<int> viewsToRemove, Int32 settingsIndex, IAppViewSettings settings)
        {
            if (settings.HasDataSettings)
            {
                
                var spreadsheetDataSettings = settings.DataSettings as SpreadsheetDataSettings;
                if (spreadsheetDataSettings != null)
                {
                    FixSpreadsheetSettings(wrapper, spreadsheetDataSettings, documentZones, addedZones, viewsToRemove, settingsIndex, settings);
                }
                else
                {
                    var graphSettings = settings.DataSettings as GraphDataSettings;
                    if (graphSettings != null)
                    {
                        FixGraphSettings(wrapper, graphSettings, documentZones, addedZones, viewsToRemove, settingsIndex, settings);
                    }
                }
            }
        }
        #endregion ReplaceZoneIdsInViewSettings

        #region  Analysis and AnalysisView


        /// <summary>
        /// Apply the analysis IDs in each AnalysisViewSettings.
        /// </summary>
        /// <param name="wrapper">Receives the wrapper holding the view and Analysis data from the definition file. </param>
        /// <param name="document">Receives the document from the active graph.</param>
        /// <param name="views">Receives the view settings for each view.</param>
        protected static void ApplyAnalyses(ResultsDocViewsWrapper wrapper, IResultsDoc document, List<IAppViewSettings> views)
        {
            var modelIdsList = wrapper.ViewLibraryModelIds;
            for (int i = 0; i < modelIdsList.Count; i++)
            {
                var modelIdList = modelIdsList[i];
                if (modelIdList.Count > 0 && views[i] != null)
                {
                    // Views are activated in turn for every entry with model ids. This indexes
                    // views by the wrapper's original positions, and removed views are null.
                    document.ActiveView = views[i];
                    foreach (var id in modelIdList)
                    {

                    }

                }
            }
        }

        /// <summary>
        /// Replaces the original analysis model ids in the graph views with the new model ids.
        /// </summary>
        /// <param name="views">Receives the views for the document.</param>
        protected static void FixAnalysesInViews(List<IAppViewSettings> views, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            foreach (var view in views)
            {
                var graphView = view as GraphViewSettings;
                if (graphView != null && graphView.HasAnalysisViewSettings)
                {
                    // suppress the analysis model checks because when adding the first model, it checks the other models
                    // which are not yet added and reconcil those analyses - removing them.
                    // Tell IAnalysisSettings to Suppress Reconsile view
                    graphView.AnalysisViewSettings.SuppressReconsileViewAnalyses = true;
                    var analyses = new List<Guid>(graphView.AnalysisViewSettings.Analyses);
                    //reset the analysis ids
                    graphView.AnalysisViewSettings.Analyses.Clear();
                    for (var i = 0; i < analyses.Count; ++i)
                    {
                        // Analyses whose ids have no mapping are dropped from the view.
                        var j = originalModelIds.IndexOf(analyses[i]);
                        if (j >= 0)
                        {
                            graphView.AnalysisViewSettings.AddAnalysis(newModelIds[j]);
                        }
                    }
                }
            }
        }
        #endregion Analysis and AnalysisView

        #region Spreadsheet and Graph

        /// <summary>
        /// Update the views list to remove the settings requiring removal.
        /// </summary>
        /// <param name="wrapper">Receives the Document Wrapper.</param>
        /// <param name="viewsToRemove">Receives the list of view indexes to remove.</param>
        /// <param name="views">Receives the list of view settings.</param>
        /// <returns>Returns the index of the active view.</returns>
        protected static int UpdateViewList(ResultsDocViewsWrapper wrapper, List<int> viewsToRemove, List<IAppViewSettings> views)
        {
            // remove the views that are not used and update the active view index as required
            var activeViewIndex = wrapper.ActiveView;
            if (viewsToRemove.Count > 0)
            {
                // The active view object is captured before removal so its new index can be found
                // afterwards. If the active view itself is removed, the old index is returned
                // unchanged, and ActivateView ignores it if it is out of range.
                var activeView = activeViewIndex != -1 && activeViewIndex < views.Count ? views[wrapper.ActiveView] : null;
                // until tabbed views are available, remove any graph views referencing missing zones.
                for (var i = viewsToRemove.Count - 1; i >= 0; --i)
                {
                    views.RemoveAt(viewsToRemove[i]);
                }

                if (activeView != null)
                {
                    activeViewIndex = views.IndexOf(activeView);
                }
            }
            return activeViewIndex;
        }

        /// <summary>
        /// Fix the settings for the graph settings.
        /// </summary>
        /// <param name="wrapper">Receives the Document Wrapper.</param>
        /// <param name="graphSettings">Receives the graph settings.</param>
        /// <param name="documentZones">Receives the list of zones in the document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <param name="viewsToRemove">Receives the list of view indexes to remove.</param>
        /// <param name="settingsIndex">Receives the index of the settings.</param>
        /// <param name="settings">Receives the view settings.</param>
        protected void FixGraphSettings(ResultsDocViewsWrapper wrapper, GraphDataSettings graphSettings, List<Guid> documentZones, List<ZoneIdPair> addedZones, List<int> viewsToRemove, Int32 settingsIndex, IAppViewSettings settings)
        {
            var zoneIds = GetZoneIdsForGraph(wrapper, graphSettings, documentZones, addedZones);
            // A graph with no resolvable zones is marked for removal, but its analysis and
            // presentation settings are still adjusted below.
            if (zoneIds.Count == 0)
            {
                viewsToRemove.Add(settingsIndex);
            }
            else
            {
                // The zones are replaced as a set, so template zones that don't resolve simply
                // disappear from the graph.
                graphSettings.RemoveAllZones();
                graphSettings.AddZones(zoneIds);
            }

            // fix the analysis settings.
            FixAnalysisSettings(settings);

            // reset the presentation settings if required.
            ResetPresentationSettingsIfRequired(settings);
        }

        /// <summary>
        /// Return the document zone Ids corresponding to the zones from the template.
        /// </summary>
        /// <param name="wrapper">Receives the Document Wrapper.</param>
        /// <param name="graphSettings">Receives the graph settings.</param>
        /// <param name="documentZones">Receives the list of zones in the document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <returns>Returns a list of document zone Ids corresponding to the zone ids from the template.</returns>
        protected static List<Guid> GetZoneIdsForGraph(ResultsDocViewsWrapper wrapper, GraphDataSettings graphSettings, List<Guid> documentZones, List<ZoneIdPair> addedZones)
        {
            var zoneIds = new List<Guid>();
            for (var i = 0; i < graphSettings.ZoneCount; ++i)
            {
                // find the actual zone Id
                var zoneId = GetDocumentZoneId(graphSettings.GetZone(i), wrapper, documentZones, addedZones);
                if (zoneId != Guid.Empty)
                {
                    zoneIds.Add(zoneId);
                }
            }
            return zoneIds;
        }
        /// <summary>
        /// Gets the document zone ID corresponding to the template zone ID.
        /// </summary>
        /// <param name="templateZoneId">Receives the template zone ID.</param>
        /// <param name="wrapper">Receives the Document Wrapper.</param>
        /// <param name="documentZones">Receives the zone IDs from the document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <returns>Returns the document zone ID corresponding to the template zone ID, or Guid.Empty if not found.</returns>
        protected static Guid GetDocumentZoneId(Guid templateZoneId, ResultsDocViewsWrapper wrapper, List<Guid> documentZones, IEnumerable<ZoneIdPair> addedZones)
        {
            var zoneId = Guid.Empty;
            // Zones added by data tables take priority over positional matching. The first pair
            // whose OldZoneId matches wins, and later duplicates are ignored.
            foreach (var addedZone in addedZones.Where(addedZone => templateZoneId == addedZone.OldZoneId))
            {
                zoneId = addedZone.NewZoneId;
                break;
            }

            if (zoneId == Guid.Empty)
            {
                // The fallback is positional: the template zone's index in wrapper.ZoneIds picks
                // the document zone at the same index. For example, template zones [A, B, C]
                // against document zones [X, Y] map B to Y, while C maps to Guid.Empty because
                // index 2 is past the end.
                var i = wrapper.ZoneIds.IndexOf(templateZoneId);
                if (i >= 0)
                {
                    if (i < documentZones.Count)
                    {
                        zoneId = documentZones[i];
                    }
                }
            }
            // Guid.Empty means no match, and callers use it to drop zones or mark views for
            // removal.
            return zoneId;
        }

        /// <summary>
        /// Fix the settings for the spreadsheet settings.
        /// </summary>
        /// <param name="wrapper">Receives the Document Wrapper.</param>
        /// <param name="spreadsheetSettings">Receives the spreadsheet settings.</param>
        /// <param name="documentZones">Receives the list of zones in the document.</param>
        /// <param name="addedZones">Receives the list of zone Id pairs for zones that have been added for data tables or graphs.</param>
        /// <param name="viewsToRemove">Receives the list of view indexes to remove.</param>
        /// <param name="settingsIndex">Receives the index of the settings.</param>
        /// <param name="settings">Receives the view settings.</param>
        protected static void FixSpreadsheetSettings(ResultsDocViewsWrapper wrapper, SpreadsheetDataSettings spreadsheetSettings, List<Guid> documentZones, List<ZoneIdPair> addedZones, List<int> viewsToRemove, Int32 settingsIndex, IAppViewSettings settings)
        {
            var zoneId = GetDocumentZoneId(spreadsheetSettings.ZoneId, wrapper, documentZones, addedZones);
            // The zone id is overwritten even when it resolves to Guid.Empty. Views with a
            // negative settingsIndex are never queued for removal.
            spreadsheetSettings.ZoneId = zoneId;
            if(zoneId == Guid.Empty)
            {
                if(settingsIndex >= 0)
                {
                    viewsToRemove.Add(settingsIndex);
                }
            }
            if (settings != null)
            {
            
                // even if the view does not have data settings, reset the presentation settings so the columns fill the spreadsheet
                ResetPresentationSettingsIfRequired(settings);
            }
        }
        #endregion Spreadsheet and Graph

        #region ResetPresentationSettingsIfRequired

        /// <summary>
        /// Reset the presentation settings if required due to backwards compatibility.
        /// </summary>
        /// <param name="settings">Receives the view that may require required.</param>
        protected static void ResetPresentationSettingsIfRequired(IAppViewSettings settings)
        {
            // Templates saved without presentation settings get the defaults, so spreadsheet
            // columns fill the view.
            if (!settings.HasPresentationSettings)
            {
                settings.SetPresentationSettingsToDefault();
            }
        }

        #endregion ResetPresentationSettingsIfRequired

        #region Static Internal Methods

        internal static ResultsDocViewsWrapper LoadDocumentTemplate(IInstrument instrument, string templateFilename, out bool loaded, ref string errorMessage)
        {
            // Load the template file
            var wrapper = new ResultsDocViewsWrapper();
            if (instrument != null)
            {
                wrapper.InstrumentViewFactory = instrument.AppViewFactory;
            }
            // A missing or locked file throws here and is not caught in this method.
            using (var fileStream = new FileStream(templateFilename, FileMode.Open, FileAccess.Read))
            {
                using (var binaryReader = new BinaryReader(fileStream))
                {
                    var log = new FastSerializationLog();
                    // A failed read still returns the wrapper, and callers must check loaded. Only
                    // the first logged error is reported.
                    loaded = wrapper.Read(binaryReader, log, null);

                    // get the deserialization error log.
                    if (!loaded && log.HasErrors)
                    {
                        errorMessage = log[0].EnglishText;
                    }
                    
                }
            }
            return wrapper;
        }
        #endregion Static Internal Methods



        #endregion LoadTemplate Main Algorithm

        #region Helpers


        /// <summary>
        /// Gets the settings directory, creating it if it does not exist.
        /// </summary>
        /// <returns>Returns the settings directory.</returns>
        public static String GetSettingsDirectoryAllInstruments()
        {
            var path = EuphylliaAppWrap.Instance.UserSettingsAllInstrumentsDirectory;
            // The folder is created when needed so the open dialog always has an existing starting
            // directory.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        #endregion Helpers
    }
}
