/*
 * Supplies the template-loading base with everything specific to results-document templates. It
 * takes its file extension from the save helper's constant, so the files it opens are the ones
 * that helper writes. The dialog title and filter come from resources. A static property remembers
 * the last load directory across instances. Static checks allow loading only into documents that
 * are not overlays, not running, not experiments and not reports, and the menu code also calls
 * these checks to enable items.
 */
namespace Trios
{
    internal class ResultsDocTemplateLoadHelper : ResultsDocTemplateLoadHelperBase
    {
        protected override string FileExtension
        {
            get { return ResultsDocTemplateSaveHelper.ResultsDocTemplateExtension; }
        }

        protected override string FileLoadTitle
        {
            get { return Trios.Properties.Resources.LoadDocTemplateTitle; }
        }

        protected override string FileLoadFilter
        {
            get { return Trios.Properties.Resources.ResultsDocTemplateFilter; }
        }

        protected override bool RemoveAllDataTableViews
        {
            get { return false; }
        }

        /// <summary>
        /// Static, so the directory survives the short-lived helper instances that the menu code
        /// creates for each command. It is kept apart from the save helper's remembered directory.
        /// </summary>
        private static string LastTemplateLoadDirectory { get; set; }

        protected override string LastLoadDirectory
        {
            get 
            {
                return LastTemplateLoadDirectory;
            }

            set
            {
                LastTemplateLoadDirectory = value;
            }
        }

        public ResultsDocTemplateLoadHelper(CalroVex.Utils.MRUListNameOnly mruList) : base(mruList)
        {
        }

        // ---------------------------------------------------- State queries
        public static bool CanLoadDocumentTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents)
        {
            bool canLoad = false;
            // An empty list yields false without looking at any document.
            if (documents.Count > 0)
            {
                bool result = false;
                foreach (CalroVex.Utils.IAppDoc doc in documents)
                {
                    if (doc is ResultsDoc)
                    {
                        // The results are OR-ed together, so one passing ResultsDoc makes the
                        // whole list loadable. For example, [overlay doc, plain results doc] gives
                        // true. Entries that are not ResultsDoc are ignored, so a list holding
                        // only other document types gives false.
                        result |= CanLoadTemplateForDocument(doc as ResultsDoc);
                    }
                }
                canLoad = result;
            }
            return (canLoad);
        }

        public static bool CanLoadDocumentTemplateActive()
        {
            CalroVex.Utils.IAppDoc document = EuphylliaAppWrap.Instance.ActiveDoc;
            // The active document is wrapped in a one-element list so the list rule applies
            // unchanged. If there is no active document the result is false.
            return ((document != null) && (CanLoadDocumentTemplate(new System.Collections.Generic.List<CalroVex.Utils.IAppDoc>
                                                                                                                  {
                                                                                                                      document
                                                                                                                  })));
        }

        public static bool CanLoadTemplateForDocument(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            // Unlike the save rule, this also refuses a document whose method is running.
            return (
                       // cannot add views to overlay documents
                       // or running methods
                       (!document.IsOverlayDoc)
                       && (!document.IsRunning)
                       // cannot add views to experiment documents
                       && (!document.IsExperimentDoc)
                       // cannot add views to report documents
                       && (!document.IsReportDoc)
                   );
        }

        protected override bool CanLoadTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            return (CanLoadTemplateForDocument(document));
        }

        protected override bool CanLoadTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents)
        {
            return (CanLoadDocumentTemplate(documents));
        }

        protected override void FixAnalysisSettings(CalroVex.Utils.IAppViewSettings settings)
        {
            // Only graph views that have analysis settings are changed; their analysis entries are
            // emptied. Other view types pass through untouched.
            Trios.Graph.GraphViewSettings graphViewSettings = settings as Trios.Graph.GraphViewSettings;
            if (graphViewSettings != null && 
                graphViewSettings.HasAnalysisViewSettings)
                    graphViewSettings.AnalysisViewSettings.Clear();
        }
    }
}
