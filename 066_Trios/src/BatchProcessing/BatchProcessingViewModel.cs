/*
 * Holds the choices for one batch run: the list of data files, the analysis, report and
 * control-chart template selections, and the completion options. Add, remove and remove-all
 * commands edit the file list, and every change to the list removes duplicates and re-checks OK.
 * OK is enabled only when there is at least one file and at least one action, and each chosen
 * template path is valid. OK and Cancel set SaveChanges and raise a change named after the
 * command, which the window uses to close. OK also copies the file list into DataFilePaths.
 * Dispose passes disposal on to the Templates object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls.BatchProcessing;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.BatchProcessing;
using ICommand = System.Windows.Input.ICommand;

namespace Trios.BatchProcessing
{
    /// <summary>
    /// BatchProcessingViewModel
    /// </summary>
    public class BatchProcessingViewModel : IBatchProcessingViewModel, IBatchProcessingSelectionsLocal, ISupportOkCancel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Must be an AnalysisAndReportingSelections for the setter's casts and a
        /// GuardianAnalysisAndReportingSelections for Dispose, or those casts throw
        /// InvalidCastException.
        /// </summary>
        private IAnalysisAndReportingSelectionsUILocal _templates;


        private bool _saveFilesOnCompletion;
        private bool _exportFilesToLIMSOnCompletion;
        private bool _exportFilesToJsonOnCompletion;
        private bool _closeFilesOnCompletion;
        private bool _closeAllViewsBeforeApplying;
        private bool _leaveControlChartOpen;
                
        /// <summary>
        /// Replaced as a whole by the view each time the list selection changes.
        /// </summary>
        private List<string> _selectedPaths = new List<string>();
        private bool _saveChanges = false;

        /// <summary>
        /// This initial collection is subscribed in the constructor; later collections are
        /// subscribed by the DataFiles setter.
        /// </summary>
        private ObservableCollection<string> _dataFiles = new ObservableCollection<string>();
        /// <summary>
        /// Copy of DataFiles taken when OK runs, for use after the dialog closes.
        /// </summary>
        private List<string> _dataFilePaths = new List<string>();
        #region commands
        /// <summary>
        /// Constructor
        /// </summary>
        public BatchProcessingViewModel()
        {
            AddDataFile = new StrongDelegateCommand<object>(OnAddDataFile, CanAddDataFile);
            RemoveDataFile = new StrongDelegateCommand<object>(OnRemoveDataFile, CanRemoveDataFile);
            RemoveAllDataFiles = new StrongDelegateCommand<object>(OnRemoveAllDataFiles, CanRemoveAllDataFiles);
            OkButton = new StrongDelegateCommand<object>(OnOkButton, CanOkButton);
            CancelButton = new StrongDelegateCommand<object>(OnCancelButton);
            // The field initializer skips the DataFiles setter, so the first collection is hooked
            // up here.
            _dataFiles.CollectionChanged += _dataFiles_CollectionChanged;

            SaveChanges = false;

            // Assigned through the setter so its PropertyChanged is forwarded to the OK
            // re-evaluation.
            Templates = new GuardianAnalysisAndReportingSelections(MainApp.App.Guardian);

        }

        /// <summary>
        /// AddDataFile ICommand
        /// </summary>
        public ICommand AddDataFile { get; set; }

        /// <summary>
        /// RemoveDataFile ICommand
        /// </summary>
        public ICommand RemoveDataFile { get; set; }

        /// <summary>
        /// RemoveAllDataFiles ICommand
        /// </summary>
        public ICommand RemoveAllDataFiles { get; set; }

        /// <summary>
        /// OkButton ICommand
        /// </summary>
        public ICommand OkButton { get; set; }

        /// <summary>
        /// CancelButton ICommand
        /// </summary>
        public ICommand CancelButton { get; set; }
        #endregion
        /// <summary>
        /// SelectedPaths Property
        /// </summary>
        public List<string> SelectedPaths
        {
            get { return _selectedPaths; }
            set
            {
                // Compares references only; a new list with the same paths still raises the change
                // and re-checks the commands.
                if (_selectedPaths == value) return;
                _selectedPaths = value;
                RaisePropertyChanged();
                ReEvalCanExecute();
            }
        }

        /// <summary>
        /// SaveChanges Property
        /// </summary>
        public bool SaveChanges
        {
            get { return _saveChanges; }
            set
            {
                // Has no equality check, so every assignment raises PropertyChanged, including the
                // false set in the constructor.
                _saveChanges = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Templates (IAnalysisAndReportingSelections) Property.
        /// This property is a view model on top of a view model.
        /// The inner view model is IAnalysisAndReportingSelections
        /// </summary>
        public IAnalysisAndReportingSelectionsUILocal Templates
        {
            get { return _templates; }
            set
            {
                // Unsubscribes the old selections first so they stop re-checking OK once replaced.
                if (_templates != null)
                {
                    ((AnalysisAndReportingSelections)_templates).PropertyChanged -= BatchProcessingViewModel_PropertyChanged;
                }
                _templates = value;
                if (value != null)
                {
                    ((AnalysisAndReportingSelections)_templates).PropertyChanged += BatchProcessingViewModel_PropertyChanged;
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Any template change (a path or a flag) can change whether OK is allowed.
        /// </summary>
        private void BatchProcessingViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ReEvaluateCanExecuteOkButton();
        }

        /// <summary>
        /// DataFiles Property
        /// </summary>
        public ObservableCollection<string> DataFiles
        {
            get { return _dataFiles; }
            set
            {
                // Unhooks the old collection and hooks the new one, so only the current collection
                // triggers deduplication.
                if (_dataFiles == value) return;
                if(_dataFiles != null)
                {
                    _dataFiles.CollectionChanged -= _dataFiles_CollectionChanged;
                }
                _dataFiles = value;
                if(_dataFiles != null)
                {
                    _dataFiles.CollectionChanged += _dataFiles_CollectionChanged;
                }
                RaisePropertyChanged();
            }
        }

        private void _dataFiles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Rebuilds the collection without duplicates whenever some entry is longer than one
            // character. For example, adding "a.tri" twice gives ["a.tri","a.tri"], which becomes
            // ["a.tri"]. The new collection raises no CollectionChanged, so this does not recurse.
            bool hasMoreThan1Char = DataFiles.Any(x => x.Count() > 1);
            if (hasMoreThan1Char)
            {
                DataFiles = new ObservableCollection<string>(DataFiles.Distinct());
            }
            // Runs for every change, including removals and Clear, so OK tracks an empty list.
            ReEvaluateCanExecuteOkButton();
        }

        /// <summary>
        /// DataFilePaths Property
        /// </summary>
        public List<string> DataFilePaths
        {
            get { return _dataFilePaths; }
            set
            {
                if (_dataFilePaths == value) return;
                _dataFilePaths = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// SaveFilesOnCompletion Property
        /// </summary>
        public bool SaveFilesOnCompletion
        {
            get { return _saveFilesOnCompletion; }
            set
            {
                if (_saveFilesOnCompletion == value) return;
                _saveFilesOnCompletion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ExportFilesToLIMSOnCompletion Property
        /// </summary>
        public bool ExportFilesToLIMSOnCompletion
        {
            get { return _exportFilesToLIMSOnCompletion; }
            set
            {
                if (_exportFilesToLIMSOnCompletion == value) return;
                _exportFilesToLIMSOnCompletion = value;
                RaisePropertyChanged();
                // The two export options count as actions in CanOkButton, so toggling them
                // re-checks OK; the save and close options do not.
                ReEvaluateCanExecuteOkButton();
            }
        }

        /// <summary>
        /// ExportFilesToJsonOnCompletion Property
        /// </summary>
        public bool ExportFilesToJsonOnCompletion
        {
            get { return _exportFilesToJsonOnCompletion; }
            set
            {
                if (_exportFilesToJsonOnCompletion == value) return;
                _exportFilesToJsonOnCompletion = value;
                RaisePropertyChanged();
                ReEvaluateCanExecuteOkButton();
            }
        }

        /// <summary>
        /// CloseFilesOnCompletion Property
        /// </summary>
        public bool CloseFilesOnCompletion
        {
            get { return _closeFilesOnCompletion; }
            set
            {
                if (_closeFilesOnCompletion == value) return;
                _closeFilesOnCompletion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CloseAllViewsBeforeApplying Property
        /// </summary>
        public bool CloseAllViewsBeforeApplying
        {
            get { return _closeAllViewsBeforeApplying; }
            set
            {
                if (_closeAllViewsBeforeApplying == value) return;
                _closeAllViewsBeforeApplying = value;
                RaisePropertyChanged();
            }
        }


        #region command delegates
        private void OnOkButton(object obj)
        {
            // SaveChanges and DataFilePaths are set before the close signal below, so they are
            // ready when the window reacts to it.
            SaveChanges = true;
            DataFilePaths = new List<string>(DataFiles);
            RaisePropertyChanged(nameof(OkButton));
        }

        private void OnCancelButton(object obj)
        {
            SaveChanges = false;
            RaisePropertyChanged(nameof(CancelButton));
        }

        private void OnRemoveDataFile(object obj)
        {
            // Loops over a copy because each Remove can replace DataFiles and can change the
            // selection while the loop runs; Clear then empties whichever list is current without
            // raising a change.
            var l = new List<string>(SelectedPaths);
            foreach (var item in l)
            {
                DataFiles.Remove(item);
            }
            SelectedPaths.Clear();
            // Re-checks the three file commands; OK is already re-checked by the CollectionChanged
            // handler.
            ReEvalCanExecute();
        }
        private void OnRemoveAllDataFiles(object obj)
        {

            DataFiles.Clear();
            ReEvalCanExecute();
        }

        private void OnAddDataFile(object obj)
        {
            // The filter lists results (*.tri) files first, then all files, with multiple
            // selection allowed and starting in InitialDataDir.
            using (var dialog = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                var (res, enteredFileNames) = dialog.ShowDialog(dlg =>
                {
                    dlg.Filter = Properties.Resources.ResultsDocFilter + " (*.tri)|*.tri";
                    dlg.Filter += "|" + Properties.Resources.UADocFilter + " (*.*)|*.*";
                    dlg.Multiselect = true;
                    dlg.InitialDirectory = InitialDataDir;
                }, (res, dlg) => dlg.FileNames,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_BatchProcessing_BatchProcessingViewModel_GetDataFiles(InitialDataDir));

                if (res == DialogResult.OK)
                {
                    // A file that is loaded and still running is left out and reported with an
                    // error notification; the other files are still added.
                    foreach (string file in enteredFileNames)
                    {
                        //make sure the results file (tri) is not running, otherwise notify the user to stop the run and try again
                        if (IsFilenameRunning(file) == false)
                            DataFiles.Add(file);
                        else
                            MainAppNotify.NotifyDialog(NotificationLevel.Error, 15007, string.Format(Properties.Resources.BatchExcludeRunning, file));
                    }
                }
            }
            ReEvalCanExecute();
        }

        #region can execute
        private bool CanAddDataFile(object arg)
        {
            return true;
        }

        /// <summary>
        /// Example: two files with only ApplyReportTemplate set gives the result of the report path
        /// check; two files with no action and no export option gives false.
        /// </summary>
        private bool CanOkButton(object arg)
        {
            if(DataFiles.Count == 0)
            {
                return false;
            }
            if(!Templates.ApplyAnalysisTemplate &&
                !Templates.ApplyReportTemplate &&
                !Templates.SendResultsToControlChart &&
                !ExportFilesToLIMSOnCompletion &&
                !ExportFilesToJsonOnCompletion)
            {
                return false;
            }
            return ValidateTemplatePaths();
        }

        /// <summary>
        /// Checks only the paths of actions that are turned on, so an invalid report path is
        /// ignored while ApplyReportTemplate is false.
        /// </summary>
        private bool ValidateTemplatePaths()
        {
            if (Templates.ApplyAnalysisTemplate)
            {
                if (!AnalysisAndReportingSelectionsHelper.IsAnalysisTemplatePathValid(Templates.AnalysisTemplatePath))
                {
                    return false;
                }
            }

            if(Templates.ApplyReportTemplate)
            {
                if(!AnalysisAndReportingSelectionsHelper.IsReportTemplatePathValid(Templates.ReportTemplatePath))
                {
                    return false;
                }
            }

            if(Templates.SendResultsToControlChart)
            {
                if(!AnalysisAndReportingSelectionsHelper.IsControlChartPathValid(Templates.ControlChartPath))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CanRemoveDataFile(object arg)
        {
            return SelectedPaths.Count > 0;
        }

        private bool CanRemoveAllDataFiles(object arg)
        {
            return DataFiles.Count > 0;
        }
        #endregion

        /// <summary>
        /// Does not include OK, which callers re-check separately through
        /// ReEvaluateCanExecuteOkButton.
        /// </summary>
        private void ReEvalCanExecute()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AddDataFile, Dispatcher.CurrentDispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RemoveDataFile, Dispatcher.CurrentDispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RemoveAllDataFiles, Dispatcher.CurrentDispatcher);

        }

        /// <summary>
        /// Reads the user's "ResultsDocuments" directory preference each time, with the personal
        /// documents folder as the fallback value.
        /// </summary>
        private string InitialDataDir
        {
            get
            {
                string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // now use user prefs
                documentPath = (string)MainApp.App.Prefs.GetUserSetting("ResultsDocuments",
                    PreferencesText.Directory, documentPath);

                return documentPath;
            }
        }
        #endregion


        #region ISupportOkCancel

        /// <summary>
        /// LeaveControlChartOpen Property
        /// </summary>
        public bool LeaveControlChartOpen
        {
            get { return _leaveControlChartOpen; }
            set
            {
                if (_leaveControlChartOpen == value) return;
                _leaveControlChartOpen = value;
                RaisePropertyChanged();
            }
        }
        #endregion


        #region bool IsFilenameRunning(fileName)
        /// <summary>
        /// Returns false for a null or empty name, for a file not loaded as a data document, or for
        /// a null document; otherwise it returns the document's IsRunning flag.
        /// </summary>
        public bool IsFilenameRunning(string fileName)
        {
            bool isRunning = false;
            if (!String.IsNullOrEmpty(fileName))
            {
                //Get the current document
                IAppDoc doc = null;
                if (EuphylliaAppWrap.Instance.DocumentsManager.IsDocumentLoaded(DocumentType.Data, fileName, out doc))
                {
                    if (doc != null)
                        isRunning = ((IAppDocEx)doc).IsRunning;
                }
            }
            return isRunning;
        }
        #endregion


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberNameAttribute]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// Asks the OK command to query CanOkButton again on the current dispatcher.
        /// </summary>
        private void ReEvaluateCanExecuteOkButton()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(OkButton, Dispatcher.CurrentDispatcher);
        }

        //clean up the template view model
        public void Dispose()
        {
            ((GuardianAnalysisAndReportingSelections)Templates).Dispose();
        }
    }
}
