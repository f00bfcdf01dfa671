/*
 * Bundles a view's settings, a Guid, a report view monitor and the results document into one
 * object; the constructor fills all four, and each stays settable afterwards.
 */
using System;
using Trios.Reports.Interfaces;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Reports.Classes.ViewSupport
{
    internal class ViewInformation
    {
        public ViewInformation(IAppViewSettings view, Guid viewId, IReportViewMonitor viewMonitor, IResultsDoc resultsDoc)
        {
            View = view;
            ViewId = viewId;
            ViewMonitor = viewMonitor;
            ResultsDoc = resultsDoc;
        }

        public IAppViewSettings View { get; set; }
        public Guid ViewId { get; set; }
        public IReportViewMonitor ViewMonitor { get; set; }
        public IResultsDoc ResultsDoc { get; set; }
    }
}
