/*
 * Decides whether a results document's active view can be saved as a report template, and saves it
 * together with the views its blocks draw on. The overridden properties give
 * ResultsDocTemplateSaveHelperBase the extension, dialog title, filter, notification codes,
 * messages and last-used folder, and its SaveDocumentTemplate does the writing. The save path
 * checks eligibility, refreshes the report view's settings and looks up each referenced view by
 * id, first among the visible views and then the hidden ones. It then appends the active view last
 * and clears the view's Modified flag when the save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Trios.Properties;
using Trios.Reports.Classes.Settings;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Utils;
using Trios.Reports.Enums;

namespace Trios.Reports.Classes.Helpers
{
    internal class ReportTemplateSaveHelper: ResultsDocTemplateSaveHelperBase
    {
        /// <summary>
        /// Extension for saved report templates, handed to the base class through FileExtension.
        /// </summary>
        public const string ReportTemplateExtension = ".tarpt";

        #region Constructors

        public ReportTemplateSaveHelper(MRUListNameOnly mruList) : base(mruList)
        {

        }

        #endregion

        #region Properties

        protected override string FileExtension => ReportTemplateExtension;

        protected override string FileSaveTitle => Resources.SaveReportTemplateTitle;

        protected override string FileSaveFilter => Resources.ReportTemplateFilter;

        protected override ushort FileSaveFailNotification => 0x3158;

        protected override string FileSaveFailMessage => Resources.NotifyReportSaveTemplateFailed;

        protected override ushort FileSaveSuccessNotification => 0x3167;

        protected override string FileSaveSuccessMessage => Resources.NotifyReportSaveTemplate;

        protected override bool DoIncludePresentationSettings => true;

        /// <summary>
        /// The last chosen folder is kept in ReportTemplateDirectory.LastDirectory rather than in
        /// this instance.
        /// </summary>
        protected override string LastSaveDirectory { get => ReportTemplateDirectory.LastDirectory; set => ReportTemplateDirectory.LastDirectory = value; }

        #endregion

        #region Methods

        /// <summary>
        /// True only for a list of exactly one entry that is a ResultsDoc and passes the
        /// single-document check; an empty list or a list of two documents gives false.
        /// </summary>
        public static bool CanSaveReportTemplate(List<IAppDoc> documents)
        {
            var result = false;

            if (documents.Count == 1 )
            {
                if (documents[0] is ResultsDoc document)
                    result = CanSaveReportTemplate(document);
            }

            return result;
        }

        /// <summary>
        /// A null document or a null active view gives false; otherwise the view must have Type 69
        /// and the document must be neither an experiment document nor a report document.
        /// </summary>
        public static bool CanSaveReportTemplate(IResultsDoc document)
        {
            var activeView = document?.ActiveView;

            if ( activeView != null
                && activeView.Type == 69
                && !document.IsExperimentDoc
                && !document.IsReportDoc)
            {
                //Only report documents can create report templates.
                return true;
            }

            return false;
        }


        public static bool CanSaveReportTemplateActive()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc;
                
            // If the active document is not an IResultsDoc, the cast yields null and the
            // single-document check returns false.
            return doc is not null && CanSaveReportTemplate(doc as IResultsDoc);
        }

        public void SaveReportTemplateActive()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (doc is not null)
            {
                // A document that is not an IResultsDoc is passed as null, which fails
                // CanSaveReportTemplate, so nothing is saved.
                SaveReportTemplate(doc as IResultsDoc);
            }
        }

        public void SaveReportTemplate(IResultsDoc document)
        {
            // Any exception from the checks, the settings update or the save is reported in an
            // error dialog with FileSaveFailNotification and the exception message, and is not
            // rethrown.
            try
            {
                if (CanSaveReportTemplate(document))
                {
                    var activeView = document.ActiveView;

                    if ( activeView != null
                    && activeView.Type == 69)
                    {


                        var viewsToSave = new List<IAppViewSettings>();

                        if (activeView is ReportViewSettings reportView)
                        {
                            // UpdateSettings runs before DataSettings is read for the block list.
                            reportView.UpdateSettings();

                            var settings = activeView.DataSettings as ReportDataSettings;

                            if (settings is not null)
                            {
                                var viewEntries = GetViewsToSave(settings);
                                // Ids that match no visible or hidden view are dropped rather than
                                // passed on as null entries.
                                viewsToSave.AddRange(viewEntries.Select((entry) => FindView(entry, document)).Where((view) => view is not null));
                            }
                        }

                        //Add the current view.
                        viewsToSave.Add(document.ActiveView);


                        // Modified is cleared only when SaveDocumentTemplate reports success; a
                        // false result leaves the view marked as changed.
                        if(SaveDocumentTemplate(document, viewsToSave))
                        {
                            if (activeView is ReportViewSettings reportViewSettings)
                                reportViewSettings.Modified = false;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                MainAppNotify.NotifyDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 
                    FileSaveFailNotification,
                    string.Format(Resources.NotifyReportSaveTemplateFailedNoFileName,
                    e.Message), e, true);
            }
        }


        /// <summary>
        /// The loop body runs at most once, because CanSaveReportTemplate(documents) passes only
        /// for a single-entry list.
        /// </summary>
        public void SaveReportTemplate(List<IAppDoc> documents)
        {
            if (CanSaveReportTemplate(documents))
            {
                foreach(var document in documents)
                {
                    if( document is ResultsDoc resultsDoc)
                    {
                        SaveReportTemplate(resultsDoc);
                    }
                }
            }
        }
        #endregion

        #region Base overrides
        /// <summary>
        /// The base-class checks are routed to the same static rules used by the public methods.
        /// </summary>
        protected override bool CanSaveTemplate(IResultsDoc document)
        {
            return CanSaveReportTemplate(document);
        }

        protected override bool CanSaveTemplate(List<IAppDoc> documents)
        {
            return CanSaveReportTemplate(documents);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Visible views are searched first, and HiddenViews only when no visible view has the id;
        /// null comes back when neither has it.
        /// </summary>
        private IAppViewSettings FindView(Guid viewId, IResultsDoc document)
        {
            IAppViewSettings view = null;

            view = FindViewSettings(viewId, document.Views);

            if (view == null)
            {
                view = FindViewSettings(viewId, document.HiddenViews);
            }

            return view;
        }

        private static IAppViewSettings FindViewSettings(Guid viewId, IEnumerable<IAppViewSettings> views)
        {
            IAppViewSettings view = null;
            // Returns the first view whose Id matches; later views with the same Id are ignored.
            foreach (var v in views)
            {
                if (v.Id == viewId)
                {
                    view = v;
                    break;
                }
            }

            return view;
        }

        /// <summary>
        /// Collects the distinct non-empty ViewId values of the report's blocks in first-seen
        /// order; for blocks with ids A, Empty, A, B the result is A, B.
        /// </summary>
        private IEnumerable<Guid> GetViewsToSave(ReportDataSettings reportDataSettings)
        {
            //We will maintain a list of the source views.
            List<Guid> viewsNeeded = new List<Guid>();


            //This is the list of blocks in the report.  Each block should be associated with a view.
            var blocks = reportDataSettings.Blocks;

            //For each block in a report.
            foreach (IBlockDefinition<ElementType> blockDefinition in blocks)
            {
                //Linked items do not come with us.
                if (blockDefinition.ViewId != Guid.Empty)
                {
                    //One entry per view.
                    if (!viewsNeeded.Contains(blockDefinition.ViewId))
                    {
                        //Put a view on the list.
                        viewsNeeded.Add(blockDefinition.ViewId);
                    }
                }

            }

            return viewsNeeded;
        }

        #endregion

    }
}
