/*
 * Forwards changes in the results' scalar pool, seen through a ScalarPoolMonitor, as this
 * monitor's PropertyChanged, with property names passed on unchanged. The base class receives the
 * fixed parameters view id, so no view-settings events are involved. Connect runs in the
 * constructor, and Dispose unsubscribes from and disposes the pool monitor.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.Services;

namespace Trios.Reports.Classes.Monitors
{
    internal class ParametersViewMonitor : ReportViewMonitor
    {
        public ParametersViewMonitor(IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder, IResultsDoc resultsDoc)
            : base(ResultsDocReportService.ParametersViewId, reportService, elementBuilder)
        {
            ResultsDoc = resultsDoc;

            Connect();
        }

        public override void Dispose()
        {
            Disconnect();
        }

        private IParametersChange ParametersMonitor { get; set; }

        private IResultsDoc ResultsDoc { get; set; }

        private void Connect()
        {
            // connect parameters monitor
            if (this.ResultsDoc.Results != null)
            {
                // Created only when Results is non-null; otherwise nothing is watched and
                // Disconnect finds no monitor.
                ParametersMonitor = new ScalarPoolMonitor(this.ResultsDoc.Results.ScalarPool);
                if (ParametersMonitor != null)
                {
                    ParametersMonitor.PropertyChanged += ParameterPropertyChanged;
                }
            }
        }

        private void Disconnect()
        {
            if (ParametersMonitor != null)
            {
                ParametersMonitor.PropertyChanged -= ParameterPropertyChanged;
                ParametersMonitor.Dispose();
            }
        }

        private void ParameterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unlike the experiment monitor, no group prefix is added; the pool's property name is
            // used as is.
            RaisePropertyChanged(e.PropertyName);
        }
    }
}
