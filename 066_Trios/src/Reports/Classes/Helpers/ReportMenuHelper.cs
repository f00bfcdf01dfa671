/*
 * Sets the enabled and visible state of report-related menu commands and runs those commands
 * against either the selected documents or the active results document. TweakMenuItem and
 * HandleCmd each switch on the command string and return whether they recognised it. The
 * enablement checks combine the Results context, the document's state, guardian access levels and
 * per-user settings. Commands either add a report tab to an existing results document, optionally
 * filling it with items for existing views, or ask the results manager for a separate report
 * document and attach the source documents to it. For an overlay, the source documents are the
 * overlay plus its foreign documents. Template commands prompt for a file whose extension chooses
 * report template, report document or Word/PDF handling, and every template helper created here
 * shares the one MRU list instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Guardian.Utilities;
using CalroVex.Common.PdfPrinting;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Utils;
using Trios.BatchProcessing;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.Properties;
using Trios.Reports.Classes.Settings;

namespace Trios.Reports.Classes.Helpers
{
    /// <summary>
    /// To help with tweaking and execution the various report menu items.
    /// </summary>
    public class ReportMenuHelper
    {
        /// <summary>
        /// Checked against AccessLevel.Full or AccessLevel.Partial before report commands are
        /// enabled or run. It is built once from the guardian given to the constructor.
        /// </summary>
        private readonly ReportAccess _reportAccess;
        private readonly AnalysisAccess _analysisAccess;

        // Persists Report and Analysis Template selections into the application settings as an MRU list.
        private readonly MRUListNameOnly _templatesMruList = new MRUListNameOnly("ReportTemplates",
                                                                                 "MRU",
                                                                                 4);

        /// <summary>
        /// Checks made through _reportAccess use the guardian supplied here, while other checks in
        /// this class read the application's guardian or current user directly.
        /// </summary>
        public ReportMenuHelper(IGuardian guardian)
        {
            _reportAccess = new ReportAccess(guardian);
            _analysisAccess = new AnalysisAccess(guardian);
        }

        /// <summary>
        /// Tweaks the report menu items.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="resultsManager"></param>
        /// <returns></returns>
        public bool TweakMenuItem(MenuItemWrapper mi, ResultsManager resultsManager)
        {
            // Returns true when the command belongs to this helper, after Enabled and sometimes
            // Visible have been set. Returns false and leaves the menu item untouched for any
            // other command, so another handler can process it.
            bool bHandled;

            switch (mi.MenuCmd)
            {
                case "FileSaveAs":
                    {
                        ResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
                        // Enabled only when the active document is a ResultsDoc that is not a
                        // report document and either is not an experiment document or currently
                        // shows a ReportViewSettings view. With no active ResultsDoc the item is
                        // disabled.
                        mi.Enabled = (resultsDoc != null && !resultsDoc.IsReportDoc && (!(resultsDoc == null || resultsDoc.IsExperimentDoc) || (resultsDoc != null && resultsDoc.ActiveView is ReportViewSettings)));
                        bHandled = true;
                    }
                    break;
                case "SaveReportTemplate":
                    // Saving a report template from the selection needs full report access, while
                    // generating from a template further down only needs partial access.
                    mi.Enabled = _reportAccess.IsAuthorized(AccessLevel.Full) &&
                                 ReportTemplateSaveHelper.CanSaveReportTemplate(resultsManager.GetSelectedDocuments());
                    bHandled = true;
                    break;
                case "SaveReportTemplateActive":
                    mi.Enabled = _reportAccess.IsAuthorized(AccessLevel.Full) &&
                                 ReportTemplateSaveHelper.CanSaveReportTemplateActive();
                    bHandled = true;
                    break;
                case "SaveAnalysisTemplateActive":
                    mi.Enabled = AnalysisTemplateSaveHelper.CanSaveAnalysisTemplateActive();
                    bHandled = true;
                    break;
                case "GenerateNewReport":
                    // Visible follows the Results context, while Enabled also requires full report
                    // access and that the selected documents can take a report.
                    mi.Enabled = IsResultsContext &&
                                 _reportAccess.IsAuthorized(AccessLevel.Full) &&
                                 ReportTemplateLoadHelper.CanAddReport(resultsManager.GetSelectedDocuments());
                    mi.Visible = IsResultsContext;
                    bHandled = true;
                    break;
                case "GenerateNewReportFromTemplate":
                    mi.Enabled = IsResultsContext &&
                                 _reportAccess.IsAuthorized(AccessLevel.Partial) &&
                                 ReportTemplateLoadHelper.CanAddReport(resultsManager.GetSelectedDocuments());
                    mi.Visible = IsResultsContext;
                    bHandled = true;
                    break;
                case "GenerateNewReportActive":
                    TweakGenerateNewReportActive(mi);
                    bHandled = true;
                    break;
                case "GenerateNewReportFromTemplateActive":
                    TweakGenerateNewReportFromTemplateActive(mi);
                    bHandled = true;
                    break;
                case "FileNewReport":
                    // This command ignores the selection. It only needs the Results context, the
                    // document manager allowing a new file, and the user's generate-reports
                    // setting.
                    mi.Enabled = IsResultsContext && EuphylliaAppWrap.Instance.DocumentsManager.CanFileNew && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSetting);
                    mi.Visible = IsResultsContext;
                    bHandled = true;
                    break;
                case "NewReportTab":
                    TweakNewReportTab(mi, resultsManager);
                    bHandled = true;
                    break;
                case "NewReportTabFromCurrentView":
                    TweakNewReportTabFromCurrentView(mi, resultsManager);
                    bHandled = true;
                    break;
                case "NewReportTabFromCurrentViewActive":
                    TweakNewReportTabFromCurrentViewActive(mi);
                    bHandled = true;
                    break;
                case "NewReportTabFromAllGraphViewsActive":
                    TweakNewReportTabFromAllGraphViewsActive(mi);
                    bHandled = true;
                    break;
                case "ApplyBatchProcessingActive":
                    TweakApplyBatchProcessingActive(mi);
                    bHandled = true;
                    break;
                default:
                    bHandled = false;
                    break;
            }

            // Every recognised command is forced visible here. The Visible values assigned inside
            // the switch, for example from IsResultsContext or TweakNewReportTab, are replaced,
            // and only their Enabled values take effect.
            if (bHandled)
            {
                mi.Visible = true;
            }

            return bHandled;
        }

        /// <summary>
        /// If the current context is Results
        /// </summary>
        private static bool IsResultsContext
        {
            get
            {
                // Compares the application's current context name with "Results"; the
                // selection-based commands use this to limit themselves to that context.
                IDocViewApp app = MainApp.App as IDocViewApp;
                return app.CurrentContext == "Results";
            }
        }

        private static void TweakGenerateNewReportActive(MenuItemWrapper mi)
        {
            // Reads the active document rather than the selection. A non-ResultsDoc or no document
            // disables the item.
            ResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

            if (resultsDoc != null)
            {
                mi.Enabled = ReportTemplateLoadHelper.CanAddReport(new List<IAppDoc> { resultsDoc })
                             && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSetting);
            }
            else
            {
                mi.Enabled = false;
            }
        }

        private static void TweakGenerateNewReportFromTemplateActive(MenuItemWrapper mi)
        {
            // Same shape as the plain active variant, but checked against the
            // generate-from-template user setting instead of the generate-reports one.
            ResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            if (resultsDoc != null)
            {
                mi.Enabled = ReportTemplateLoadHelper.CanAddReport(new List<IAppDoc> { resultsDoc })
                             && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportFromTemplateSetting);
            }
            else
            {
                mi.Enabled = false;
            }
        }

        private static void TweakApplyBatchProcessingActive(MenuItemWrapper mi)
        {
            // Batch processing needs the analysis template check to pass for the active document
            // and partial analysis access through the application's guardian.
            ResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            if (resultsDoc != null)
            {
                mi.Enabled = AnalysisTemplateLoadHelper.CanApplyAnalysisTemplate(new List<IAppDoc> { resultsDoc })
                             && AnalysisAccess.IsAuthorized(AccessLevel.Partial, EuphylliaAppWrap.Instance.Guardian);
            }
            else
            {
                mi.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the report menu commands.
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="resultsManager"></param>
        /// <returns></returns>
        public bool HandleCmd(MenuItemWrapper mi, ResultsManager resultsManager)
        {
            // Starts true so each case only has to run its action; only the default case reports
            // the command as unhandled.
            bool bHandled = true;

            switch (mi.MenuCmd)
            {
                case "SaveReportTemplate":
                    // Each save or load command builds a fresh helper, but all of them receive the
                    // same _templatesMruList instance.
                    new ReportTemplateSaveHelper(_templatesMruList).SaveReportTemplate(resultsManager.GetSelectedDocuments());
                    break;
                case "SaveReportTemplateActive":
                    new ReportTemplateSaveHelper(_templatesMruList).SaveReportTemplateActive();
                    break;
                case "SaveAnalysisTemplateActive":
                    new AnalysisTemplateSaveHelper(_templatesMruList).SaveAnalysisTemplateActive();
                    break;
                case "GenerateNewReport":
                    GenerateNewReport(resultsManager);
                    break;
                case "GenerateNewReportActive":
                    GenerateNewReportActive(resultsManager);
                    break;
                case "FileNewReport":
                    // An empty document list creates a report document with no results documents
                    // attached to its report view.
                    GenerateNewReport(new List<IResultsDoc>(), resultsManager);
                    break;
                case "GenerateNewReportFromTemplate":
                    GenerateNewReportFromTemplate(resultsManager);
                    break;
                case "GenerateNewReportFromTemplateActive":
                    GenerateNewReportFromTemplateActive(resultsManager);
                    break;
                case "NewReportTab":
                    AddNewReportTab(resultsManager);
                    break;
                case "NewReportTabFromCurrentView":
                    AddNewReportFromCurrentView(resultsManager);
                    break;
                case "NewReportTabFromAllGraphViewsActive":
                    AddNewReportFromAllGraphViews(resultsManager);
                    break;
                case "NewReportTabFromCurrentViewActive":
                    AddNewReportFromCurrentViewActive(resultsManager);
                    break;
                case "ApplyAnalysisTemplateActive":
                    ApplyAnalysisTemplateActive(resultsManager);
                    break;
                case "ApplyBatchProcessingActive":
                    ApplyBatchProcessingActive(resultsManager);
                    break;
                default:
                    bHandled = false;
                    break;
            }

            return bHandled;
        }

        /// <summary>
        /// Create a new report using the given documents, if it is possible to create one.
        /// </summary>
        /// <param name="documents"></param>
        /// <returns></returns>
        public static ReportViewSettings GenerateNewReport(List<IResultsDoc> documents)
        {
            // Uses the application's own results manager. Returns null when the report document or
            // its first report view could not be obtained.
            return GenerateNewReport(documents, EuphylliaAppWrap.Instance.ResultsManager);
        }

        private static void TweakNewReportTab(MenuItemWrapper mi, ResultsManager resultsManager)
        {
            bool bVisible = false;
            bool bEnabled = false;

            // Null unless exactly one document is selected in the Results context, in which case
            // the item stays hidden and disabled.
            IResultsDoc resultsDoc = GetCurrentResultsDoc(resultsManager);
            if (resultsDoc != null)
            {
                // Visible only if the document accepts new report views. Enabled also requires
                // that it is not running and that the user may generate reports.
                bVisible = resultsDoc.AllowedNewViewTypes().Contains((int)AppViewType.Report);
                bEnabled = bVisible
                           && !resultsDoc.IsRunning
                           && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSetting);
            }

            mi.Enabled = bEnabled;
            mi.Visible = bVisible;
        }

        private void TweakNewReportTabFromCurrentView(MenuItemWrapper mi, ResultsManager resultsManager)
        {
            // Selection-based variant; the shared overload does all checks once it has a document
            // or null.
            IResultsDoc resultsDoc = GetCurrentResultsDoc(resultsManager);
            TweakNewReportTabFromCurrentView(mi, resultsDoc);
        }

        private void TweakNewReportTabFromCurrentViewActive(MenuItemWrapper mi)
        {
            // Skips the selection and Results-context checks and passes the active ResultsDoc, or
            // null, to the shared overload.
            ResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            TweakNewReportTabFromCurrentView(mi, resultsDoc);
        }

        private void TweakNewReportTabFromAllGraphViewsActive(MenuItemWrapper mi)
        {
            bool bEnabled = false;

            // Enabled only when the active ResultsDoc has at least one graph view, is not running,
            // and the user has the analyze-data setting. Visible is not set here.
            if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc)
            {
                if (resultsDoc.GetViewsOfType((int)AppViewType.Graph).Count > 0)
                {
                    bEnabled = !resultsDoc.IsRunning
                               && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                }
            }

            mi.Enabled = bEnabled;
        }

        private void TweakNewReportTabFromCurrentView(MenuItemWrapper mi, IResultsDoc resultsDoc)
        {
            bool bVisible = false;
            bool bEnabled = false;

            if (resultsDoc != null)
            {
                // Only views of these types can be added to a report
                bool isReportView = resultsDoc.ActiveView != null && (new List<AppViewType> { AppViewType.Graph, AppViewType.IntegralStepAscii, AppViewType.Multi, AppViewType.Picture, AppViewType.Report, AppViewType.Section, AppViewType.Sheet }).Contains((AppViewType)resultsDoc.ActiveView.Type);

                // Visibility needs a document that accepts report views and is not itself a report
                // document. Its active view must also implement IAppViewSettingsState and not be
                // temporary; any other active view leaves the item hidden.
                if (resultsDoc.AllowedNewViewTypes().Contains((int)AppViewType.Report) && !resultsDoc.IsReportDoc)
                {
                    if (resultsDoc.ActiveView is IAppViewSettingsState viewState)
                    {
                        bVisible = !viewState.IsTemporary;
                    }
                }

                // Enabled also requires the active view's type to be in the list above. For
                // example, an active Sheet view qualifies, while a view type outside the list
                // leaves the item visible but disabled.
                bEnabled = bVisible
                           && !resultsDoc.IsRunning && isReportView
                           && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSetting);
            }

            mi.Enabled = bEnabled;
            mi.Visible = bVisible;
        }

        private void AddNewReportTab(ResultsManager resultsManager)
        {
            try
            {
                // A null or running document is skipped silently. Only exceptions from creating
                // the tab or from logging reach the error dialog.
                IResultsDoc resultsDoc = GetCurrentResultsDoc(resultsManager);
                if (resultsDoc != null && !resultsDoc.IsRunning)
                {
                    AddNewReportTab(resultsDoc);
                    // Logging comes after the tab exists, so a failure inside AddNewReportTab
                    // leaves no log record or information notification.
                    LogNewReport(resultsDoc);
                }
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12635,
                                           Resources.NotifyReportNewTabFailed,
                                           e);
            }

            return;
        }

        private void AddNewReportFromCurrentView(ResultsManager resultsManager)
        {
            IResultsDoc resultsDoc = GetCurrentResultsDoc(resultsManager);
            AddNewReportFromCurrentView(resultsDoc, resultsManager);
        }

        private void AddNewReportFromAllGraphViews(ResultsManager resultsManager)
        {
            // Does nothing of its own when the active document is not a ResultsDoc; the menu state
            // came from TweakNewReportTabFromAllGraphViewsActive.
            if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc)
            {
                AddNewReportFromAllGraphViews(resultsDoc, resultsManager);
            }
        }

        private void AddNewReportFromCurrentViewActive(ResultsManager resultsManager)
        {
            bool allowGenerateReports = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSetting);
            // The active variant re-checks the user's generate-reports setting and returns quietly
            // when it is off.
            if (!allowGenerateReports) return;
            if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc)
            {
                AddNewReportFromCurrentView(resultsDoc, resultsManager);
            }
        }

        private void AddNewReportFromCurrentView(IResultsDoc resultsDoc, ResultsManager resultsManager)
        {
            try
            {
                if (resultsDoc != null && !resultsDoc.IsRunning)
                {
                    // Overlay documents get a separate report document covering the overlay and
                    // its foreign documents. Other documents get a new report tab inside
                    // themselves.
                    if (resultsDoc.IsOverlayDoc)
                    {
                        AddNewReportFromCurrentViewOverlay(resultsManager, resultsDoc);
                    }
                    else
                    {
                        AddNewReportTabFromCurrentView(resultsDoc);
                    }
                }
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12636,
                                           Resources.NotifyReportNewTabFromViewFailed,
                                           e);
            }

            return;
        }

        private void AddNewReportFromAllGraphViews(IResultsDoc resultsDoc, ResultsManager resultsManager)
        {
            try
            {
                if (resultsDoc != null && !resultsDoc.IsRunning)
                {
                    if (resultsDoc.IsOverlayDoc)
                    {
                        // For overlays this takes the same path as the current-view command, so
                        // only the overlay's active view is added to the new report document.
                        AddNewReportFromCurrentViewOverlay(resultsManager, resultsDoc);
                    }
                    else
                    {
                        AddNewReportTabFromAllGraphViews(resultsDoc);
                    }
                }
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12636,
                                           Resources.NotifyReportNewTabFromViewFailed,
                                           e);
            }
        }

        private static void AddNewReportFromCurrentViewOverlay(ResultsManager resultsManager, IResultsDoc resultsDoc)
        {
            // The source document comes first in the list, followed by whatever foreign documents
            // the overlay returns.
            List<IResultsDoc> documents = GetOverlayFilesList(resultsDoc);
            GenerateNewReport(documents, resultsManager, out IResultsDoc reportDoc);
            if (reportDoc != null)
            {
                // reportDoc is null when the results manager did not return an IResultsDoc. The
                // view added is the overlay's active view, read from resultsDoc and not from the
                // new report.
                AddItemForViewToReport(reportDoc, resultsDoc.ActiveView);
            }
        }

        private void AddNewReportTabFromCurrentView(IResultsDoc resultsDoc)
        {
            // Captured before AddNewReportTab, which makes the new report view active. Reading
            // ActiveView afterwards would return the report tab itself.
            IAppViewSettings graphViewSettings = resultsDoc.ActiveView;
            AddNewReportTab(resultsDoc);
            AddItemForViewToReport(resultsDoc, graphViewSettings);
        }

        /// <summary>
        /// Graph views are collected before the tab is added, so the list holds only graph views
        /// and never the new report view. All of them go into the one new tab, followed by a single
        /// log record.
        /// </summary>
        private void AddNewReportTabFromAllGraphViews(IResultsDoc resultsDoc)
        {
            // store all the graph views
            List<IAppViewSettings> allGraphViewSettings = resultsDoc.GetViewsOfType((int)AppViewType.Graph);

            // Add a new report tab
            AddNewReportTab(resultsDoc);

            // Add all graph view display items
            AddItemForViewToReport(resultsDoc, allGraphViewSettings);
        }

        private static void AddItemForViewToReport(IResultsDoc resultsDoc, IAppViewSettings viewForItem)
        {
            // Relies on the document's active view being the report tab just added. If the active
            // view's physical view is not an IReportTab, nothing is added, logged or announced.
            if (resultsDoc.ActiveView.PhysicalView is IReportTab reportTabPhysicalView)
            {
                reportTabPhysicalView.AddItemForView(viewForItem);

                // The source view's title fills the resource message, or an empty string when that
                // view has no physical view.
                string msg = string.Format(Resources.NotifyReportNewTabFromView, viewForItem.PhysicalView != null ? viewForItem.PhysicalView.Title : string.Empty);
                resultsDoc.AddResultsLogRecord(ResultsLogItemType.Report, 12182, msg, string.Empty);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                             12640,
                                             msg);
            }
        }

        private static void AddItemForViewToReport(IResultsDoc resultsDoc, List<IAppViewSettings> viewsForItems)
        {
            if (resultsDoc.ActiveView.PhysicalView is IReportTab reportTabPhysicalView)
            {
                // Each view becomes its own item in the same report tab, in the order
                // GetViewsOfType returned them. An empty list still writes the log record and
                // notification.
                foreach (IAppViewSettings graphViewSettings in viewsForItems)
                {
                    reportTabPhysicalView.AddItemForView(graphViewSettings);
                }

                const string msg = "Added new view for all graph views";
                resultsDoc.AddResultsLogRecord(ResultsLogItemType.Report, 12182, msg, string.Empty);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                             12640,
                                             msg);
            }
        }

        private static IResultsDoc GetCurrentResultsDoc(ResultsManager resultsManager)
        {
            // The null result covers zero or several selected documents, a selected document that
            // is not an IResultsDoc, and any context other than Results.
            IResultsDoc resultsDoc = null;

            List<IAppDoc> documents = resultsManager.GetSelectedDocuments();

            if (documents.Count == 1 && IsResultsContext)
            {
                resultsDoc = documents[0] as IResultsDoc;
            }

            return resultsDoc;
        }

        private void GenerateNewReport(ResultsManager resultsManager)
        {
            // Stays -1 until the selection is read. GetNewReportErrorMessage treats every value
            // other than 1 as the multi-document case.
            int initialDocumentCount = -1;
            bool isOverlayDocument = false;
            try
            {
                List<IAppDoc> documents = resultsManager.GetSelectedDocuments();
                // Counts every selected document, including ones that are not IResultsDoc, while
                // the branches below use only the filtered list. For example, two selected
                // documents of which one is a results document take the single-document path, but
                // a failure reports the two-document message.
                initialDocumentCount = documents.Count;

                List<IResultsDoc> ioResultsDocuments = documents.OfType<IResultsDoc>().ToList();
                // A selection with no results documents creates nothing and shows no message.
                if (ioResultsDocuments.Count == 1)
                {
                    isOverlayDocument = GenerateNewReport(resultsManager, ioResultsDocuments[0]);
                }
                else if (ioResultsDocuments.Count > 1)
                {
                    // Several results documents go together into one new report document rather
                    // than one report each.
                    GenerateNewReport(ioResultsDocuments, resultsManager);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                                 12645,
                                                 Resources.NotifyReportNewDocFromFiles);
                }
            }
            catch (Exception e)
            {
                string message = GetNewReportErrorMessage(initialDocumentCount, isOverlayDocument);
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12633,
                                           message, e);
            }
        }

        private void GenerateNewReportActive(ResultsManager resultsManager)
        {
            bool isOverlayDocument = false;
            try
            {
                if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc)
                {
                    isOverlayDocument = GenerateNewReport(resultsManager, resultsDoc);
                }
            }
            catch (Exception e)
            {
                // The active variant always formats the single-document wording, choosing the
                // overlay text only if the flag was set.
                string message = GetNewReportErrorMessage(1, isOverlayDocument);
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12633,
                                           message, e);
            }
        }

        private bool GenerateNewReport(ResultsManager resultsManager, IResultsDoc document)
        {
            // Returns whether the document was an overlay, so callers can pick the overlay wording
            // for their error messages.
            bool isOverlayDocument = false;
            if (document.IsOverlayDoc)
            {
                isOverlayDocument = true;
                GenerateNewReportForOverlay(document, resultsManager);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                             12644,
                                             Resources.NotifyReportNewDocFromOverlay);
            }
            else
            {
                GenerateNewReportNonOverlay(document, resultsManager);
            }

            return isOverlayDocument;
        }

        private static string GetNewReportErrorMessage(int documentCount, bool isOverlayDocument)
        {
            string msg;
            // Exactly one document picks the single or overlay message. Any other count, including
            // 0 or -1, formats the multi-document message with that count.
            if (documentCount == 1)
            {
                msg = !isOverlayDocument ? Resources.NotifyReportGenerateNewSingleFailed : Resources.NotifyReportGenerateNewOverlayFailed;
            }
            else
            {
                msg = string.Format(Resources.NotifyReportGenerateNewMultiFailed, documentCount);
            }

            return msg;
        }

        private void GenerateNewReportNonOverlay(IResultsDoc document, ResultsManager resultsManager)
        {
            // Experiment documents and running documents are skipped without a message or log
            // record.
            if (document != null
                && !document.IsExperimentDoc
                && !document.IsRunning)
            {
                AddNewReportTab(document);
                LogNewReport(document);
            }
        }

        private static void LogNewReport(IResultsDoc document)
        {
            // Writes the new tab into the document's results log first, then raises a non-dialog
            // notification with the same resource text.
            document.AddResultsLogRecord(ResultsLogItemType.Report,
                                         12180,
                                         Resources.NotifyReportNewTab,
                                         string.Empty);

            MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                         12643,
                                         Resources.NotifyReportNewTab);
        }

        private void GenerateNewReportForOverlay(IResultsDoc document, ResultsManager resultsManager)
        {
            List<IResultsDoc> documents = GetOverlayFilesList(document);
            // Both the report document and the view settings produced by the call are discarded
            // here.
            GenerateNewReport(documents, resultsManager, out IResultsDoc _);
        }

        private static List<IResultsDoc> GetOverlayFilesList(IResultsDoc document)
        {
            List<IResultsDoc> documents = new List<IResultsDoc> { document };
            if (document is IResultsDocOverlay overlayDoc)
            {
                documents.AddRange(overlayDoc.GetForeignResultsDocs());
            }

            return documents;
        }

        private static ReportViewSettings GenerateNewReport(List<IResultsDoc> documents, ResultsManager resultsManager)
        {
            // Overload for callers that need only the view settings and not the new report
            // document.
            return GenerateNewReport(documents, resultsManager, out IResultsDoc _);
        }

        /// <summary>
        /// Create a new report and return the associated ReportViewSettings. Returns null if we did not successfully create a new report.
        /// </summary>
        /// <param name="documents"></param>
        /// <param name="resultsManager"></param>
        /// <param name="reportDoc"></param>
        /// <returns></returns>
        private static ReportViewSettings GenerateNewReport(List<IResultsDoc> documents, ResultsManager resultsManager, out IResultsDoc reportDoc)
        {
            // If Create returns something other than an IResultsDoc, reportDoc is null and the
            // method returns null.
            reportDoc = resultsManager.Create(ResultsDocType.Report, ResultsDocCreationType.ExportReport) as IResultsDoc;
            if (reportDoc != null)
            {
                // Only the first report view of the new document receives the source documents.
                ReportViewSettings viewSettings = FindFirstReportView(reportDoc);

                if (viewSettings != null)
                {
                    viewSettings.AddResultsDocuments(documents);
                    // Set after the documents are attached, so the freshly created report ends up
                    // not marked dirty.
                    reportDoc.Dirty = false;

                    return viewSettings;
                }
            }

            // Reached when creation failed or the new document has no usable report view; in the
            // latter case reportDoc is still set for the caller.
            return null;
        }

        /// <summary>
        /// We just created a new report, should never be more than 1 own on ReportViewSettings, but handle the multiple instance scenario as well.
        /// </summary>
        /// <param name="reportDoc"></param>
        /// <returns></returns>
        private static ReportViewSettings FindFirstReportView(IResultsDoc reportDoc)
        {
            if (reportDoc != null)
            {
                // Only index 0 is used. If that first report view is not a ReportViewSettings, the
                // cast gives null even when a later view would qualify.
                List<IAppViewSettings> docSettings = reportDoc.GetViewsOfType((int)AppViewType.Report);

                if (docSettings != null && docSettings.Count > 0)
                {
                    ReportViewSettings viewSettings = docSettings[0] as ReportViewSettings;

                    return viewSettings;
                }
            }

            return null;
        }

        private void GenerateNewReportFromTemplate(ResultsManager resultsManager)
        {
            // These live in the caller because the overload below writes isOverlayDocument and
            // templateFileName through ref. That lets the catch block build its message from
            // whatever was set before a failure.
            int initialDocumentCount = -1;
            var isOverlayDocument = false;
            var templateFileName = string.Empty;
            try
            {
                List<IAppDoc> documents = resultsManager.GetSelectedDocuments();
                initialDocumentCount = GenerateNewReportFromTemplate(resultsManager, ref isOverlayDocument, ref templateFileName, documents);
            }
            catch (Exception e)
            {
                string message = GetNewReportFromTemplateErrorMessage(initialDocumentCount, isOverlayDocument, templateFileName);
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12634,
                                           message, e);
            }
        }

        private void GenerateNewReportFromTemplateActive(ResultsManager resultsManager)
        {
            int initialDocumentCount = -1;
            var isOverlayDocument = false;
            var templateFileName = string.Empty;
            try
            {
                if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc)
                {
                    // Wraps the active document in a one-item list, so it shares the selection
                    // path, including the overlay check and the template prompt.
                    List<IAppDoc> documents = new List<IAppDoc> { resultsDoc };
                    initialDocumentCount = GenerateNewReportFromTemplate(resultsManager, ref isOverlayDocument, ref templateFileName, documents);
                }
            }
            catch (Exception e)
            {
                string message = GetNewReportFromTemplateErrorMessage(initialDocumentCount, isOverlayDocument, templateFileName);
                MainAppNotify.NotifyDialog(NotificationLevel.Error,
                                           12634,
                                           message, e);
            }
        }

        private int GenerateNewReportFromTemplate(ResultsManager resultsManager, ref bool isOverlayDocument, ref string templateFileName, List<IAppDoc> documents)
        {
            int initialDocumentCount;
            // Non-results documents are dropped before counting. With none left, no dialog is
            // shown and 0 is returned.
            List<IResultsDoc> ioResultsDocuments = documents.OfType<IResultsDoc>().ToList();
            initialDocumentCount = ioResultsDocuments.Count;
            if (ioResultsDocuments.Count > 0)
            {
                // The dialog runs once even when several documents are selected; the chosen file
                // and its type apply to all of them.
                templateFileName = PromptFileNameForOpen(out ReportTemplateType templateType);

                // An empty name covers both a cancelled dialog and a file chosen without an
                // extension; either way nothing is generated.
                if (!string.IsNullOrEmpty(templateFileName))
                {
                    if (ioResultsDocuments.Count == 1)
                    {
                        IResultsDoc doc = ioResultsDocuments[0];

                        if (doc.IsOverlayDoc)
                        {
                            isOverlayDocument = true;
                            GenerateNewReportForOverlayFromTemplate(doc, resultsManager, templateFileName, templateType);
                        }
                        else
                        {
                            GenerateNewReportFromTemplate(doc, resultsManager, templateFileName, templateType);
                        }
                    }
                    else // Multiple files selected
                    {
                        // Multiple documents go into one new report document, not one per
                        // document, and the overlay check is not applied to them.
                        GenerateNewReportFromTemplate(ioResultsDocuments, resultsManager, templateFileName, templateType);
                    }
                }
            }

            return initialDocumentCount;
        }

        private static string GetNewReportFromTemplateErrorMessage(int documentCount, bool isOverlayDocument, string templateFileName)
        {
            string msg;
            // Both branches insert the template file name; the multi-document message also
            // receives the count as its second argument.
            if (documentCount == 1)
            {
                msg = !isOverlayDocument ? string.Format(Resources.NotifyReportGenerateNewSingleFromTemplateFailed, templateFileName) : string.Format(Resources.NotifyReportGenerateNewOverlayFromTemplateFailed, templateFileName);
            }
            else
            {
                msg = string.Format(Resources.NotifyReportGenerateNewMultiFromTemplateFailed, templateFileName, documentCount);
            }

            return msg;
        }

        public void GenerateNewReportFromTemplate(IResultsDoc document, ResultsManager resultsManager, string templateFileName, ReportTemplateType templateType)
        {
            // When reached through the menu commands, this exception is caught by their handlers
            // and shown in the template error dialog.
            if (!_reportAccess.IsAuthorized(AccessLevel.Partial))
                throw new Exception(Resources.GuardianInsufficientPrivilege);

            // Experiment and running documents are skipped silently once the access check has
            // passed.
            if (document != null
                && !document.IsExperimentDoc
                && !document.IsRunning)
            {
                GenerateNewReportFromTemplateNonOverlay(document, templateFileName, templateType);
            }
        }

        private void GenerateNewReportFromTemplateNonOverlay(IResultsDoc document, string templateFileName, ReportTemplateType templateType)
        {
            // A .tarpt template goes to the load helper for the source document itself, with no
            // view settings. .tdoc and Word or PDF files instead go into a new report tab on that
            // document.
            if (templateType == ReportTemplateType.ReportTemplate)
            {
                new ReportTemplateLoadHelper(_templatesMruList).GenerateNewReportFromTemplate(document, templateFileName, null);
            }
            else
            {
                AddNewReportTab(document);

                string msg = string.Format(Resources.NotifyReportNewTabFromTemplate, templateFileName);
                document.AddResultsLogRecord(ResultsLogItemType.Report, 12181, msg, string.Empty);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                             12646,
                                             msg);

                // AddNewReportTab made the new report view active, so the import lands in that
                // tab. If its physical view is not an IReportTab, the tab is left empty after the
                // log record.
                if (document.ActiveView.PhysicalView is IReportTab reportTab)
                {
                    if (templateType == ReportTemplateType.ReportDocument)
                    {
                        reportTab.Import(templateFileName, false);
                    }
                    else
                    {
                        reportTab.LoadTextTemplate(templateFileName);
                    }
                }
            }
        }

        public void GenerateNewReportForOverlayFromTemplate(IResultsDoc document, ResultsManager resultsManager, string templateFileName, ReportTemplateType templateType)
        {
            if (!_reportAccess.IsAuthorized(AccessLevel.Partial))
                throw new Exception(Resources.GuardianInsufficientPrivilege);

            // The overlay and its foreign documents are all attached to the new report document
            // before the template is applied to it.
            List<IResultsDoc> documents = GetOverlayFilesList(document);
            GenerateNewReportFromTemplate(documents, resultsManager, templateFileName, templateType);
        }

        private void GenerateNewReportFromTemplate(List<IResultsDoc> documents, ResultsManager resultsManager, string templateFileName, ReportTemplateType templateType)
        {
            // Generate a new report using the document files.
            ReportViewSettings viewSettings = GenerateNewReport(documents, resultsManager, out IResultsDoc reportDoc);

            // Nothing is applied when the report could not be created or its view has no
            // IReportTab physical view.
            if (viewSettings != null)
            {
                if (viewSettings.PhysicalView is IReportTab reportTab)
                {
                    // Import the configuration of the selected report template file
                    if (templateType == ReportTemplateType.ReportTemplate)
                    {
                        // The loader receives the new report document and its view settings,
                        // unlike the single-document path, which passes the source document and
                        // null.
                        new ReportTemplateLoadHelper(_templatesMruList).GenerateNewReportFromTemplate(reportDoc, templateFileName, viewSettings);
                    }
                    else if (templateType == ReportTemplateType.ReportDocument)
                    {
                        reportTab.Import(templateFileName, false);
                    }
                    else if (templateType == ReportTemplateType.WordOrPdf)
                    {
                        reportTab.LoadTextTemplate(templateFileName);
                    }
                }
            }
        }

        /// <summary>
        /// The dirty flag is saved and restored around the view changes, so adding a tab leaves the
        /// document's modified state as it was. The view is added before its title is chosen, which
        /// is why GetNextReportNumber is told to skip it. It is made active before the window is
        /// shown, and callers adding items rely on that.
        /// </summary>
        private void AddNewReportTab(IResultsDoc document)
        {
            // Save dirty flag
            bool dirty = document.Dirty;

            // Create new report view
            IAppViewSettings newViewSettings = document.CreateViewSettings(AppViewType.Report);

            // Add view to document.
            document.AddView(newViewSettings);

            // Make the title of the new report for document unique
            MakeTabTitleUnique(document, newViewSettings);

            // Make this new view active
            document.ActiveView = newViewSettings;

            // Restore dirty flag
            document.Dirty = dirty;

            // Show the document window
            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(document);
        }

        /// <summary>
        /// Given a new report, ensure it has a unique name.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="settings"></param>
        public static void MakeTabTitleUnique(IResultsDoc document, IAppViewSettings settings)
        {
            // Without a physical view no number is assigned and the title stays as created.
            if (settings.PhysicalView != null)
            {
                // The new settings are already in document.Views, so they are passed as the view
                // to skip.
                int reportNum = GetNextReportNumber(document, settings);
                if (settings is ReportViewSettings reportViewSettings)
                {
                    // Only ReportViewSettings store the number, so later calls can find it as the
                    // highest number in use.
                    reportViewSettings.ReportNumber = reportNum;
                }

                settings.PhysicalView.Title = ReportTab.MakeReportTitle(reportNum);
            }
        }

        /// <summary>
        /// Figure out the next summary report number
        /// </summary>
        /// <param name="document"></param>
        /// <param name="settingsToIgnore"></param>
        /// <returns></returns>
        public static int GetNextReportNumber(IResultsDoc document, IAppViewSettings settingsToIgnore)
        {
            // Takes the larger of the highest stored ReportNumber and the count of other report
            // views, then adds one. Other report views numbered 1 and 4 give max 4 and count 2, so
            // 5 is returned. Three views with no stored number give 0, raised to 3, so 4. No other
            // report views give 1.
            var maxNum = 0;
            var numReports = 0;
            foreach (IAppViewSettings viewSettings in document.Views)
            {
                if (viewSettings.Type == (int)AppViewType.Report && viewSettings != settingsToIgnore)
                {
                    ++numReports;
                    if (viewSettings is ReportViewSettings reportViewSettings)
                    {
                        if (reportViewSettings.ReportNumber > maxNum)
                        {
                            maxNum = reportViewSettings.ReportNumber;
                        }
                    }
                }
            }

            // Raising to the count keeps the result above the number of existing reports when some
            // views carry no number or only low numbers.
            if (maxNum < numReports)
            {
                maxNum = numReports;
            }

            return maxNum + 1;
        }

        /// <summary>
        /// Select a report template, report document, Word or PDF file to load as our template.
        /// </summary>
        /// <returns></returns>
        protected string PromptFileNameForOpen(out ReportTemplateType templateType)
        {
            // Stays ReportTemplate when the dialog is cancelled; callers check the returned file
            // name before using the type.
            templateType = ReportTemplateType.ReportTemplate;
            string filename = string.Empty;
            // Falls back to the shared settings directory when no report template folder has been
            // remembered yet.
            var directory = ReportTemplateDirectory.LastDirectory;
            if (string.IsNullOrEmpty(directory))
            {
                directory = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
            }

            // Wrap an OpenFileDialog in a DialogWrapper composite
            using (DialogWrapper<OpenFileDialog> reportODW = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog
                   {
                       DefaultExt = ".tadoctempl",
                       Filter = MakeFilterString(),
                       InitialDirectory = directory,
                       Title = Resources.LoadReportTemplateTitle,
                   }))
            {
                // Show the dialog and return the selected file name
                (DialogResult reportResult, string reportFilename) = reportODW.ShowDialog(getShowDialogResult: (res, dlg) => dlg.FileName,
                                                                                            // Default result supplied by the registered provider when the dialog is not shown
                                                                                          getNoShowDialogResult: () => ModalDialogDefaultResultProviderLocatorSingleton
                                                                                                            .Instance.Get()
                                                                                                            .Get<ITriosModalDialogDefaultResultProvider>()
                                                                                                            .Reports_Classes_Helpers_ReportMenuHelper_PromptLoadReportTemplateFile(directory));

                // Any result other than OK returns the empty file name, which callers treat as no
                // selection.
                if (reportResult == DialogResult.OK)
                {
                    filename = reportFilename;
                    // A file without an extension is rejected by returning an empty name, even
                    // though the dialog returned OK.
                    if (Path.HasExtension(filename))
                    {
                        // Update the template type reading the file extension
                        string fileExtension = Path.GetExtension(filename).ToLowerInvariant();
                        // The comparison ignores case, so an upper-case ".TARPT" counts as a
                        // report template.
                        switch (fileExtension)
                        {
                            case ".tarpt":
                                templateType = ReportTemplateType.ReportTemplate;
                                break;
                            case ".tdoc":
                                templateType = ReportTemplateType.ReportDocument;
                                break;
                            // Any other extension, such as a Word or PDF file, is later loaded as
                            // a text template.
                            default:
                                templateType = ReportTemplateType.WordOrPdf;
                                break;
                        }

                        if (!string.IsNullOrEmpty(filename))
                        {
                            directory = Path.GetDirectoryName(filename);
                            // Only report-template picks update the remembered folder; choosing a
                            // .tdoc, Word or PDF file leaves it unchanged.
                            if (templateType == ReportTemplateType.ReportTemplate)
                            {
                                ReportTemplateDirectory.LastDirectory = directory;
                            }
                        }
                    }
                    else
                    {
                        filename = string.Empty;
                    }
                }
            }

            return filename;
        }

        protected string MakeFilterString()
        {
            // Joins the four filter resources with the "|" separator that OpenFileDialog uses
            // between filter parts. The report template filter comes first, so it is the one
            // selected by default.
            StringBuilder sb = new StringBuilder();
            sb.Append(Resources.ReportTemplateFilter + "|");
            sb.Append(Resources.NativeFileDialogFilter + "|");
            sb.Append(Resources.WordFilesOpenSearchString + "|");
            sb.Append(Resources.PDFFileOpenSearchString);
            return sb.ToString();
        }

        private void ApplyAnalysisTemplateActive(ResultsManager resultsManager)
        {
            // Does nothing unless the active document is an IResultsDoc.
            if (EuphylliaAppWrap.Instance.ActiveDoc is IResultsDoc resultsDoc)
            {
                var templateFileName = string.Empty;
                // Analysis templates keep their own remembered folder, separate from report
                // templates, but use the same settings-directory fallback.
                var directory = AnalysisTemplateDirectory.LastDirectory;
                if (string.IsNullOrEmpty(directory))
                {
                    directory = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
                }

                // Wrap an OpenFileDialog in a DialogWrapper composite
                using (DialogWrapper<OpenFileDialog> analysisODW = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog
                       {
                           DefaultExt = ".taant",
                           Filter = Resources.AnalysisTemplateFilter,
                           InitialDirectory = directory,
                           Title = Resources.LoadAnalysisTemplateTitle,
                       }))
                {
                    // Show the dialog and return the selected file name
                    (DialogResult analysisResult, string analysisFilename) = analysisODW.ShowDialog(getShowDialogResult: (res, dlg) => dlg.FileName,
                                                                                                     // Default result supplied by the registered provider when the dialog is not shown
                                                                                                     getNoShowDialogResult: () => ModalDialogDefaultResultProviderLocatorSingleton
                                                                                                                              .Instance.Get()
                                                                                                                              .Get<ITriosModalDialogDefaultResultProvider>()
                                                                                                                              .Reports_Classes_Helpers_ReportMenuHelper_PromptLoadAnalysisTemplateFile(directory));
                    if (analysisResult == DialogResult.OK)
                    {
                        templateFileName = analysisFilename;
                        // A chosen file updates the remembered analysis folder. An empty name
                        // stays empty, so the load below is skipped.
                        if (!string.IsNullOrEmpty(templateFileName))
                        {
                            directory = Path.GetDirectoryName(templateFileName);
                            AnalysisTemplateDirectory.LastDirectory = directory;
                        }
                        else
                        {
                            templateFileName = string.Empty;
                        }
                    }

                    if (!string.IsNullOrEmpty(templateFileName))
                    {
                        // The template is applied to the active document itself, with no view
                        // settings.
                        new AnalysisTemplateLoadHelper(_templatesMruList).GenerateNewReportFromTemplate(resultsDoc, templateFileName, null);
                    }
                }
            }
        }

        private void ApplyBatchProcessingActive(ResultsManager resultsManager)
        {
            if (EuphylliaAppWrap.Instance.ActiveDoc is IResultsDoc resultsDoc)
            {
                // Get available directories for browsing
                var analysisTemplateDirectory = string.Empty;
                var reportTemplateDirectory = string.Empty;
                var controlChartDirectory = string.Empty;

                // Determine available report directory
                reportTemplateDirectory = ReportTemplateDirectory.LastDirectory;
                if (string.IsNullOrEmpty(reportTemplateDirectory))
                {
                    reportTemplateDirectory = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
                }

                // Determine available analysis template directory
                analysisTemplateDirectory = AnalysisTemplateDirectory.LastDirectory;
                if (string.IsNullOrEmpty(analysisTemplateDirectory))
                {
                    analysisTemplateDirectory = ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments();
                }

                // Determine available control chart directory
                controlChartDirectory = (string)EuphylliaAppWrap.Instance.Settings.GetPreferenceValue("SavePath");

                // Launches batch processing view to apply batch influences on analysis and reporting.
                BatchApplyView view = new BatchApplyView(analysisTemplateDirectory, reportTemplateDirectory, controlChartDirectory);
                view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // ShowDialog blocks until the window closes, so the ViewModel read below holds the
                // user's final choices.
                view.ShowDialog();

                // Proceeds by applying batching info.
                if (view.ViewModel.SaveChanges)
                {
                    var templates = view.ViewModel.Templates;
                    // All six scalars are written whenever the user saves, including the paths of
                    // options that are switched off. They go into the document's main scalar
                    // bucket before ApplyBatching is called with the document.
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.ApplyAnalysisTemplate].SetValue(templates.ApplyAnalysisTemplate);
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.ApplyReportTemplate].SetValue(templates.ApplyReportTemplate);
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.SendResultsToControlChart].SetValue(templates.SendResultsToControlChart);
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.AnalysisTemplatePath].SetValue(templates.AnalysisTemplatePath);
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.ReportTemplatePath].SetValue(templates.ReportTemplatePath);
                    resultsDoc.Results.ScalarPool.MainBucket[ScalarIds.ControlChartPath].SetValue(templates.ControlChartPath);

                    // Updates template settings to be shown the next time this command is launched
                    if (templates.ApplyAnalysisTemplate)
                    {
                        AnalysisTemplateDirectory.LastFile = templates.AnalysisTemplatePath;
                    }

                    if (templates.ApplyReportTemplate)
                    {
                        ReportTemplateDirectory.LastFile = templates.ReportTemplatePath;
                    }

                    if (templates.SendResultsToControlChart)
                    {
                        // The preference stores the folder of the chosen control chart file, not
                        // the file path itself.
                        EuphylliaAppWrap.Instance.Settings.SetPreferenceValue("SavePath", Path.GetDirectoryName(templates.ControlChartPath));
                    }

                    // Runs only after the scalars and settings above have been updated, and only
                    // when the user saved changes in the batch view.
                    InstrumentEOTBatching.ApplyBatching(resultsDoc, false);
                }
            }
        }
    }
}
