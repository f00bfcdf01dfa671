/*
 * Exposes a procedure's batch analysis, report and control chart options to a bound UI. Most
 * properties pass straight through to the wrapped IProcedure, and the procedure's change events
 * for six property names are raised again from this object so bindings refresh. The three Enable
 * properties ask the guardian's current user for the same setting on every read. The default paths
 * are kept locally and raise change notifications when set. Dispose unhooks the procedure event
 * and clears the reference, after which the procedure-backed properties can no longer be read.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using System.Runtime.CompilerServices;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ProcedureBatchingViewModel: IAnalysisAndReportingSelectionsUILocal, INotifyPropertyChanged, IDisposable
    {
        private IProcedure _procedure;
        private IGuardian _guardian;
        string _defaultAnalysisPath;
        string _defaultReportPath;
        string _defaultControlPath;

        public ProcedureBatchingViewModel(IProcedure procedure, IGuardian guardian)
        {
            _procedure = procedure;
            _guardian = guardian;

            // The procedure keeps this object reachable through this handler until Dispose removes
            // it.
            _procedure.PropertyChanged += _procedure_PropertyChanged;

            // The defaults start as the procedure's own values and are set through the properties,
            // so each raises PropertyChanged.
            this.DefaultAnalysisPath = _procedure.DefaultAnalysisPath;
            this.DefaultReportPath = _procedure.DefaultReportPath;
            this.DefaultControlPath = _procedure.DefaultControlPath;
        }

        private void _procedure_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these names are forwarded, and each matches a property of this class, so a
            // binding to, say, ApplyReportTemplate refreshes when the procedure changes it.
            if (e.PropertyName == "AnalysisTemplatePath" ||
                e.PropertyName == "ReportTemplatePath" ||
                e.PropertyName == "ControlChartPath" ||
                e.PropertyName == "ApplyAnalysisTemplate" ||
                e.PropertyName == "ApplyReportTemplate" ||
                e.PropertyName == "SendResultsToControlChart")
            {
                this.RaisePropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// The chained constructor first copies the procedure's defaults, then these arguments
        /// overwrite them, so each default path property raises PropertyChanged twice during
        /// construction.
        /// </summary>
        public ProcedureBatchingViewModel(IProcedure procedure, IGuardian guardian, string defaultAnalysisPath, string defaultReportPath, string defaultControlPath)
            : this(procedure, guardian)
        {
            this.DefaultAnalysisPath = defaultAnalysisPath;
            this.DefaultReportPath = defaultReportPath;
            this.DefaultControlPath = defaultControlPath;
        }

        public string DefaultAnalysisPath
        {
            get => _defaultAnalysisPath;
            set
            {
                _defaultAnalysisPath = value;
                this.RaisePropertyChanged();
            }
        }

        public string DefaultReportPath
        {
            get => _defaultReportPath;
            set
            {
                _defaultReportPath = value;
                this.RaisePropertyChanged();
            }
        }

        public string DefaultControlPath
        {
            get => _defaultControlPath;
            set
            {
                _defaultControlPath = value;
                this.RaisePropertyChanged();
            }
        }


        // to determine whether or not the analysis template path and checkbox should be enabled or disabled
        public bool EnableAnalysisTemplate
        {
            // Evaluated on every read, so a change of current user or rights shows on the next
            // binding refresh.
            get { return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting); }
            // Values written by a binding are discarded; the getter alone decides the result.
            set {}
        }

        // to determine whether or not the report template path and checkbox should be enabled or disabled
        public bool EnableReportTemplate
        {
            get{ return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting);}
            set{}
        }

        // to determine whether or not the control chart path and checkbox should be enabled or disabled
        public bool EnableControlChart
        {
            get { return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting);}
            set {}
        }

        /// <summary>
        /// Writes go to the procedure, and any notification comes back through
        /// _procedure_PropertyChanged rather than from this setter.
        /// </summary>
        public bool ApplyAnalysisTemplate 
        { 
            get { return _procedure.ApplyAnalysisTemplate; } 
            set {
                _procedure.ApplyAnalysisTemplate = value;
            } 
        }

        public bool ApplyReportTemplate 
        { 
            get { return _procedure.ApplyReportTemplate; } 
            set {
                _procedure.ApplyReportTemplate = value;
            } 
        }

        public bool SendResultsToControlChart 
        {
            get { return _procedure.SendResultsToControlChart; } 
            set {
                _procedure.SendResultsToControlChart = value;
            } 
        }

        public string AnalysisTemplatePath 
        {
            get { return _procedure.AnalysisTemplatePath; }
            set {
                _procedure.AnalysisTemplatePath = value;
            }
        }

        public string ReportTemplatePath 
        {
            get { return _procedure.ReportTemplatePath; }
            set {
                _procedure.ReportTemplatePath = value; 
            }
        }

        public string ControlChartPath 
        {
            get { return _procedure.ControlChartPath; }
            set {
                _procedure.ControlChartPath = value;
            }
        }

        /// <summary>
        /// Read-only; validity is decided by the procedure.
        /// </summary>
        public bool AnalysisTemplatePathValid => _procedure.AnalysisTemplatePathValid;

        public bool ReportTemplatePathValid => _procedure.ReportTemplatePathValid;

        public bool ControlChartPathValid => _procedure.ControlChartPathValid;

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the DefaultReportPath setter
        /// raises "DefaultReportPath".
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Reading the event into a local first means a subscriber detaching between the null
            // check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged implementation

        public void Dispose()
        {
            // Unsubscribing before clearing the field matters, since afterwards there is no
            // reference left to unsubscribe from.
            _procedure.PropertyChanged -= _procedure_PropertyChanged;
            _procedure = null;
        }
    }
}
