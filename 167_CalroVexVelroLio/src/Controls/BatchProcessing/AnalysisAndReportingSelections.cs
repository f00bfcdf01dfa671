/*
 * Holds the batch options for three outputs: an analysis template, a report template and a control
 * chart. Each output has an apply flag, a chosen path, a default browse folder and an enable flag.
 * Bound UI works with these through INotifyPropertyChanged. Changing an apply flag or a path
 * raises its own name and also the matching *PathValid name, because validity is computed from
 * both. Each validity property treats an unapplied option as valid and otherwise checks the path,
 * and AnyErrors combines the three. BatchApplyControl writes file-dialog results into the path
 * properties and reads the default paths to pick the dialog's starting folder.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

#endregion

namespace CalroVex.VelroLio.Controls.BatchProcessing
{
    /// <summary>A container for batch processing items</summary>
    public class AnalysisAndReportingSelections : IAnalysisAndReportingSelectionsUILocal, IAnalysisAndReportingSelectionsLocal, INotifyPropertyChanged, IDisposable
    {
        #region "IBatchProcessContainer" Members

        /// <summary>
        /// Apply flags start false, so every validity property returns true until an option is
        /// switched on.
        /// </summary>
        private bool _applyAnalysisTemplate;
        private bool _applyReportTemplate;
        private bool _sendResultsToControlChart;
        /// <summary>
        /// Paths start as empty strings rather than null. BatchApplyControl's browse handler
        /// assigns the chosen file name here.
        /// </summary>
        private string _analysisTemplatePath = "";
        private string _reportTemplatePath = "";
        private string _controlChartPath = "";
        /// <summary>
        /// BatchApplyControl uses a non-empty default as the file dialog's InitialDirectory. An
        /// empty value leaves the dialog's own starting folder.
        /// </summary>
        private string _defaultAnalysisPath = "";
        private string _defaultReportPath = "";
        private string _defaultControlPath = "";
        /// <summary>
        /// Enable flags start true and are virtual, so GuardianAnalysisAndReportingSelections can
        /// replace them with per-user settings.
        /// </summary>
        private bool _enableAnalysisTemplate = true;
        private bool _enableReportTemplate = true;
        private bool _enableControlChart = true;

        public bool ApplyAnalysisTemplate
        {
            get => _applyAnalysisTemplate;
            set
            {
                // The equality guard skips notifications for unchanged values. The second
                // notification is needed because AnalysisTemplatePathValid reads this flag, so
                // bound error displays would go stale without it.
                if(_applyAnalysisTemplate != value)
                {
                    _applyAnalysisTemplate = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("AnalysisTemplatePathValid");
                }
            }
        }

        public bool ApplyReportTemplate
        {
            get => _applyReportTemplate;
            set
            {
                if(_applyReportTemplate != value)
                {
                    _applyReportTemplate = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("ReportTemplatePathValid");
                }
            }
        }

        public bool SendResultsToControlChart
        {
            get => _sendResultsToControlChart;
            set
            {
                if(_sendResultsToControlChart != value)
                {
                    _sendResultsToControlChart = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("ControlChartPathValid");
                }
            }
        }

        public string AnalysisTemplatePath
        {
            get => _analysisTemplatePath;
            set
            {
                // A new path changes the validity result, so AnalysisTemplatePathValid is raised
                // as well as the path itself.
                if(_analysisTemplatePath != value)
                {
                    _analysisTemplatePath = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("AnalysisTemplatePathValid");
                }
            }
        }

        public string ReportTemplatePath
        {
            get => _reportTemplatePath;
            set
            {
                if(_reportTemplatePath != value)
                {
                    _reportTemplatePath = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("ReportTemplatePathValid");
                }
            }
        }

        public string ControlChartPath
        {
            get => _controlChartPath;
            set
            {
                if(_controlChartPath != value)
                {
                    _controlChartPath = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged("ControlChartPathValid");
                }
            }
        }

        public string DefaultAnalysisPath
        {
            get => _defaultAnalysisPath;
            // Unlike the apply flags and paths, there is no equality guard here: assigning the
            // same value still raises PropertyChanged.
            set
            {
                _defaultAnalysisPath = value;
                RaisePropertyChanged();
            }
        }

        public string DefaultReportPath
        {
            get => _defaultReportPath;
            set
            {
                _defaultReportPath = value;
                RaisePropertyChanged();
            }
        }

        public string DefaultControlPath
        {
            get => _defaultControlPath;
            set
            {
                _defaultControlPath = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The base setter stores the value and notifies. Overrides may ignore the assignment
        /// entirely.
        /// </summary>
        public virtual bool EnableAnalysisTemplate
        {
            get => _enableAnalysisTemplate;
            set
            {
                _enableAnalysisTemplate = value;
                RaisePropertyChanged();
            }
        }

        public virtual bool EnableReportTemplate
        {
            get => _enableReportTemplate;
            set
            {
                _enableReportTemplate = value;
                RaisePropertyChanged();
            }
        }

        public virtual bool EnableControlChart
        {
            get => _enableControlChart;
            set
            {
                _enableControlChart = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Computed on each read. Example: with only ApplyReportTemplate on and a report path the
        /// helper rejects, ReportTemplatePathValid is false while the other two return true, so
        /// AnyErrors is true.
        /// </summary>
        public bool AnyErrors => (!AnalysisTemplatePathValid || !ReportTemplatePathValid || !ControlChartPathValid);

        public bool AnalysisTemplatePathValid
        {
            get
            {
                // An option that is not applied never counts as an error, whatever its path holds,
                // including an empty one.
                if(!ApplyAnalysisTemplate)
                {
                    return true;
                }

                return AnalysisAndReportingSelectionsHelper.IsAnalysisTemplatePathValid(AnalysisTemplatePath);
            }
        }

        public bool ReportTemplatePathValid
        {
            get
            {
                if(!ApplyReportTemplate)
                {
                    return true;
                }

                return AnalysisAndReportingSelectionsHelper.IsReportTemplatePathValid(ReportTemplatePath);
            }
        }

        public bool ControlChartPathValid
        {
            get
            {
                if(SendResultsToControlChart)
                {
                    // A document that is already loaded is judged by its type through the data
                    // helper. A path that is not loaded goes to the helper's file-path check
                    // instead.
                    if(dataHelper.IsDocumentLoaded(ControlChartPath))
                    {
                        var doc = dataHelper.LoadDocument(ControlChartPath);
                        var docType = dataHelper.GetDocType(doc);
                        // Only an open document of type Analysis is accepted as a control
                        // chart target.
                        return docType == Utils.ResultsDocType.Analysis;
                    }
                    else
                    {
                        return AnalysisAndReportingSelectionsHelper.IsControlChartPathValid(ControlChartPath);
                    }

                }

                return true;
            }
        }

        /// <summary>
        /// Resolved from MainApp.App on every access. The cast throws InvalidCastException if the
        /// application object does not implement IHasPyThunkInterfaceFactory.
        /// </summary>
        private static IDataHelper dataHelper => ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.DataHelper;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the setter's own property name. Dependent names such as
        /// AnalysisTemplatePathValid are passed explicitly.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Virtual so that subclasses can detach event handlers.
        /// GuardianAnalysisAndReportingSelections overrides it to unsubscribe from setting changes.
        /// </summary>
        public virtual void Dispose()
        {
            // no-op
        }
    }
}
