/*
 * Watches the sample, geometry and procedure parameter monitors that the results document's
 * Results object can supply. It re-raises each of their property changes as this monitor's
 * PropertyChanged, with the group name prefixed. The base class is given the fixed experiment view
 * id rather than view settings, so only these parameter monitors drive notifications. Connect runs
 * in the constructor, and Dispose unsubscribes from and disposes whichever monitors were obtained.
 */
using CalroVex.Utils;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.Services;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Reports.Classes.Monitors
{
    internal class ExperimentViewMonitor : ReportViewMonitor
    {
        /// <summary>
        /// Uses the Guid-based base constructor, so View and PhysicalView stay unset and no
        /// view-settings or title events are hooked.
        /// </summary>
        public ExperimentViewMonitor(IResultsDoc resultsDoc, IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder)
            : base(ResultsDocReportService.ExperimentViewId, reportService, elementBuilder)
        {
            ResultsDoc = resultsDoc;
            
            // Must run after ResultsDoc is assigned, because Connect reads ResultsDoc.Results.
            Connect();
        }

        /// <summary>
        /// Only the parameter monitors need releasing here; this monitor was built from a view id,
        /// so it has no view-settings subscription to undo.
        /// </summary>
        public override void Dispose()
        {
            Disconnect();
        }

        private IParametersChange SampleMonitor { get; set; }

        private IParametersChange GeometryMonitor { get; set; }

        private IParametersChange ProcedureMonitor { get; set; }

        private IResultsDoc ResultsDoc { get; set; }

        private void Connect()
        {
            // connect sample parameter monitor
            IExperimentSampleParameters sample = this.ResultsDoc.Results as IExperimentSampleParameters;
            // The "as" cast gives null when Results is null or lacks the interface, so each of the
            // three groups is optional and handled independently.
            if (sample != null)
            {
                // Kept in a property so that Disconnect can later unsubscribe from and dispose
                // this same monitor.
                SampleMonitor = sample.GetSampleMonitor();
                if (SampleMonitor != null)
                {
                    SampleMonitor.PropertyChanged += SamplePropertyChanged;
                }
            }

            // connect geometry parameter monitor
            IExperimentGeometryParameters geometry = this.ResultsDoc.Results as IExperimentGeometryParameters;
            if (geometry != null)
            {
                GeometryMonitor = geometry.GetGeometryMonitor();
                if (GeometryMonitor != null)
                {
                    GeometryMonitor.PropertyChanged += GeometryPropertyChanged;
                }
            }

            // connect procedure parameter monitor
            IExperimentProcedureParameters procedure = this.ResultsDoc.Results as IExperimentProcedureParameters;
            if (procedure != null)
            {
                ProcedureMonitor = procedure.GetProcedureMonitor();
                if (ProcedureMonitor != null)
                {
                    ProcedureMonitor.PropertyChanged += ProcedurePropertyChanged;
                }
            }
        }

        private void Disconnect()
        {
            // disconnect sample parameter monitor
            if (SampleMonitor != null)
            {
                // The handler is removed before disposing, so the monitor no longer holds a
                // reference back to this object.
                SampleMonitor.PropertyChanged -= SamplePropertyChanged;
                SampleMonitor.Dispose();
            }

            // disconnect geometry parameter monitor
            if (GeometryMonitor != null)
            {
                GeometryMonitor.PropertyChanged -= GeometryPropertyChanged;
                GeometryMonitor.Dispose();
            }

            // disconnect procedure parameter monitor
            if (ProcedureMonitor != null)
            {
                ProcedureMonitor.PropertyChanged -= ProcedurePropertyChanged;
                ProcedureMonitor.Dispose();
            }
        }

        private void SamplePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // For example, a sample property named "X" is re-raised as "Sample:X", which keeps it
            // apart from a geometry or procedure property with the same name.
            RaisePropertyChanged("Sample:" + e.PropertyName);
        }

        private void GeometryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same scheme as the sample group; "X" becomes "Geometry:X".
            RaisePropertyChanged("Geometry:" + e.PropertyName);
        }

        private void ProcedurePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same scheme as the sample group; "X" becomes "Procedure:X".
            RaisePropertyChanged("Procedure:" + e.PropertyName);
        }
    }
}
