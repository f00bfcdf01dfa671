/*
 * Adapts a Procedure for a settings UI that picks analysis, report and control chart templates.
 * The view model stores no template state: the Apply and path properties read and write the
 * procedure. It re-raises the procedure's change notifications under the same names, so bindings
 * on the view model refresh when the procedure changes. Whether each option is editable comes from
 * one permission check on the guardian's current user. The Valid properties check that a chosen
 * template file exists and has the right extension. Dispose detaches from the procedure.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.IO;
using CalroVex.BatchProcessing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Implements two selection interfaces whose members are the properties below, plus change
    /// notification and disposal.
    /// </summary>
    public class ProcedureBatchingViewModel: IAnalysisAndReportingSelectionsUI, IAnalysisAndReportingSelections, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Dispose sets this to null, so any procedure-backed member used after Dispose throws
        /// NullReferenceException.
        /// </summary>
        Procedure _procedure;
        IGuardian _guardian;
        string _defaultAnalysisPath;
        string _defaultReportPath;
        string _defaultControlPath;

        public ProcedureBatchingViewModel(Procedure procedure, IGuardian guardian)
        {
            _procedure = procedure;
            _guardian = guardian;

            // The procedure keeps a reference to this handler, and so to this view model, until
            // Dispose removes it.
            _procedure.PropertyChanged += new PropertyChangedEventHandler(_procedure_PropertyChanged);

            //init the Default Paths
            DefaultAnalysisPath = _procedure.DefaultAnalysisPath;
            DefaultReportPath = _procedure.DefaultReportPath;
            DefaultControlPath = _procedure.DefaultControlPath;
        }

        private void _procedure_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these six names are forwarded, and each matches a pass-through property below.
            // Other procedure changes, such as the default paths, are not relayed.
            if (e.PropertyName == "AnalysisTemplatePath" || e.PropertyName == "ReportTemplatePath" 
                || e.PropertyName == "ControlChartPath" || e.PropertyName == "ApplyAnalysisTemplate" 
                || e.PropertyName == "ApplyReportTemplate" || e.PropertyName == "SendResultsToControlChart")
            {
                // The sender is replaced with this view model, but the procedure's property name
                // is kept.
                RaisePropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// The chained constructor first copies the procedure's defaults, which these assignments
        /// then overwrite. Each setter raises PropertyChanged, but nothing can be subscribed yet
        /// during construction.
        /// </summary>
        public ProcedureBatchingViewModel(Procedure procedure, IGuardian guardian, string defaultAnalysisPath, string defaultReportPath, string defaultControlPath) : this(procedure, guardian)
        {
            DefaultAnalysisPath = defaultAnalysisPath;
            DefaultReportPath = defaultReportPath;
            DefaultControlPath = defaultControlPath;
        }

        #region Default Paths
        public string DefaultAnalysisPath 
        { get { return _defaultAnalysisPath; } set { _defaultAnalysisPath = value; RaisePropertyChanged(); } }

        public string DefaultReportPath
        { get { return _defaultReportPath; } set { _defaultReportPath = value; RaisePropertyChanged(); } }

        public string DefaultControlPath
        { get { return _defaultControlPath; } set { _defaultControlPath = value; RaisePropertyChanged(); } }

        #endregion
        #region Settings
        /// <summary>
        /// All three Enable properties return the same Modify_SaveProceduresSetting check, and it
        /// is evaluated on every read.
        /// </summary>
        public bool EnableAnalysisTemplate 
        { get { return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting); }
          // The value is discarded, so a two-way binding cannot change the permission.
          set { return; }
        }
        public bool EnableReportTemplate 
        { get { return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting); }
          set { return; }
        }
        public bool EnableControlChart 
        { get { return _guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting); }
          set { return; }
        }
        #endregion
        #region Procedure Options

        //push the data to/from the procedure
        public bool ApplyAnalysisTemplate 
        { get { return _procedure.ApplyAnalysisTemplate; } 
          // No event is raised here. Listeners are notified only if the procedure raises
          // ApplyAnalysisTemplate, which is then relayed by _procedure_PropertyChanged.
          set { _procedure.ApplyAnalysisTemplate = value; } }

        public bool ApplyReportTemplate 
        { get { return _procedure.ApplyReportTemplate; } 
          set { _procedure.ApplyReportTemplate = value; } }

        public bool SendResultsToControlChart 
        { get { return _procedure.SendResultsToControlChart; } 
          set { _procedure.SendResultsToControlChart = value; } }

        public string AnalysisTemplatePath 
        { get { return _procedure.AnalysisTemplatePath; } 
          set { _procedure.AnalysisTemplatePath = value; } }

        public string ReportTemplatePath
        { get { return _procedure.ReportTemplatePath; } 
          set { _procedure.ReportTemplatePath = value; } }

        public string ControlChartPath
        { get { return _procedure.ControlChartPath; } 
          set { _procedure.ControlChartPath = value; } }
        #endregion
        #region Template Path Validation
        //   These always return true if not enabled.

        private const string reportExt = ".tarpt";
        /// <summary>
        /// Each extension includes the leading dot because Path.GetExtension returns it, for
        /// example ".tri" from "x.tri".
        /// </summary>
        private const string analysisExt = ".taant";
        private const string controlChartExt = ".tri";

        /// <summary>
        /// Returns true when the template is not applied. File.Exists returns false for a null or
        /// empty path, so GetExtension is never reached for those. For "C:\t\a.taant" the extension
        /// is ".taant", which passes. ".TAANT" also passes because the comparison ignores case.
        /// </summary>
        public bool AnalysisTemplatePathValid
        {
            get
            {
                if (ApplyAnalysisTemplate)
                    return File.Exists(AnalysisTemplatePath) && string.Equals(Path.GetExtension(AnalysisTemplatePath), analysisExt, StringComparison.OrdinalIgnoreCase);
                else
                    return true;
            }
        }
        
        /// <summary>
        /// Returns true when the report template is not applied. Otherwise, for "r.tarpt" the
        /// result is true only if that file exists.
        /// </summary>
        public bool ReportTemplatePathValid
        {
            get
            {
                if (ApplyReportTemplate)
                    return File.Exists(ReportTemplatePath) && string.Equals(Path.GetExtension(ReportTemplatePath), reportExt, StringComparison.OrdinalIgnoreCase);
                else
                    return true;
            }
        }
        
        /// <summary>
        /// Returns true when results are not sent to a control chart. A path like "c.tri.bak" fails
        /// because its extension is ".bak".
        /// </summary>
        public bool ControlChartPathValid
        {
            get
            {
                if (SendResultsToControlChart)
                    return File.Exists(ControlChartPath) && string.Equals(Path.GetExtension(ControlChartPath), controlChartExt, StringComparison.OrdinalIgnoreCase);
                else
                    return true;
            }
        }

        #endregion

        #region Property Changed Support

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so a setter can call this without
        /// arguments.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Detaches the handler before clearing the field, because the handler cannot be removed
        /// once the reference is gone.
        /// </summary>
        public void Dispose()
        {
            _procedure.PropertyChanged -= _procedure_PropertyChanged;

            _procedure = null;
        }
        #endregion

    }
}
