using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.VelroLio.Controls.BatchProcessing;
using static CalroVex.Utils.MainApp;

namespace Trios.BatchProcessing
{
    /// <summary>
    /// View model of the batch apply window: the analysis template, report template and control
    /// chart selections to apply to the active document, starting from the given default folders.
    /// OK sets SaveChanges and Cancel clears it; each raises a change of its own command name so
    /// the window closes.
    /// </summary>
    public class BatchApplyViewModel : INotifyPropertyChanged, System.IDisposable
    {
        private IAnalysisAndReportingSelectionsUILocal _templates;
        private bool _saveChanges;

        public BatchApplyViewModel(string defaultAnalysisTemplatePath, string defaultReportTemplatePath, string defaultControlChartPath)
        {
            OkButton = new StrongDelegateCommand<object>(OnOkButton, CanOkButton);
            CancelButton = new StrongDelegateCommand<object>(OnCancelButton);

            var templates = new GuardianAnalysisAndReportingSelections(App.Guardian);
            templates.DefaultAnalysisPath = defaultAnalysisTemplatePath;
            templates.DefaultReportPath = defaultReportTemplatePath;
            templates.DefaultControlPath = defaultControlChartPath;
            Templates = templates;
        }

        public ICommand OkButton { get; set; }

        public ICommand CancelButton { get; set; }

        public bool SaveChanges
        {
            get { return _saveChanges; }
            set
            {
                _saveChanges = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The selections the window edits.
        /// </summary>
        public IAnalysisAndReportingSelectionsUILocal Templates
        {
            get { return _templates; }
            set
            {
                if (_templates != null)
                {
                    ((AnalysisAndReportingSelections)_templates).PropertyChanged -= Templates_PropertyChanged;
                }
                _templates = value;
                if (_templates != null)
                {
                    ((AnalysisAndReportingSelections)_templates).PropertyChanged += Templates_PropertyChanged;
                }
                RaisePropertyChanged();
            }
        }

        private void Templates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(OkButton, Dispatcher.CurrentDispatcher);
        }

        private void OnOkButton(object obj)
        {
            SaveChanges = true;
            RaisePropertyChanged(nameof(OkButton));
        }

        private void OnCancelButton(object obj)
        {
            SaveChanges = false;
            RaisePropertyChanged(nameof(CancelButton));
        }

        /// <summary>
        /// OK needs something to apply and every selected path to be valid.
        /// </summary>
        private bool CanOkButton(object arg)
        {
            if (!Templates.ApplyAnalysisTemplate && !Templates.ApplyReportTemplate && !Templates.SendResultsToControlChart)
            {
                return false;
            }
            return !((AnalysisAndReportingSelections)Templates).AnyErrors;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            ((AnalysisAndReportingSelections)Templates).Dispose();
        }
    }
}
