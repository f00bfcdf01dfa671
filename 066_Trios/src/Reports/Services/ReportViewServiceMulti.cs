using System;
using Trios.Reports.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Reports.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport;

namespace Trios.Reports.Services
{
    /// <summary>
    /// Report view service that also searches the shared document report service when the base
    /// lookups cannot find a view or results document.
    /// </summary>
    internal class ReportViewServiceMulti : ReportViewService
    {
        #region Properties

        private IReportDocReportService ReportService{get;set;}

        #endregion // Properties

        #region Ctor

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="resultsDocService"></param>
        /// <param name="reportViewId"></param>
        /// <param name="report"></param>
        public ReportViewServiceMulti(IReportDocReportService resultsDocService, Guid reportViewId, IReport2<ElementType> report) : base(resultsDocService, reportViewId, report)
        {
            // Kept separately because the overrides below need the IReportDocReportService
            // members, which the base does not expose.
            ReportService = resultsDocService;
        }

        #endregion // Ctor

        #region Overrides

        /// <summary>
        /// See ReportView_Base
        /// </summary>
        /// <param name="resultsDocId"></param>
        /// <returns></returns>
        protected override IResultsDoc FindResultsDoc(Guid resultsDocId)
        {
            // Lookups are delegated entirely to the service, so this view sees every results
            // document the service knows about.
            return ReportService.FindResultsDoc(resultsDocId);
        }

        /// <summary>
        /// See ReportView_Base
        /// </summary>
        /// <returns></returns>
        protected override IResultsDoc GetResultsDocForLoad()
        {
            return ReportService.GetResultsDocForLoad();
        }

        /// <summary>
        /// See ReportView_Base
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="resultsDoc"></param>
        /// <returns></returns>
        protected override IAppViewSettings FindView(Guid guid, out IResultsDoc resultsDoc)
        {
            // Get the view...
            var view = base.FindView(guid, out resultsDoc);

            // If the view was not found...
            if (view == null)
            {
                // Try and find it in the service...
                view = ReportService.FindView(guid, out resultsDoc);
            }

            // The base result is returned; when the base finds nothing, the view and resultsDoc
            // come from the service lookup.
            return view;
        }

        #endregion // Overrides
    }
}
