/*
 * A WPF window for setting up batch processing, backed by a BatchProcessingViewModel that it
 * creates and owns. The constructor loads the default template paths as both defaults and current
 * selections, then loads the initial data files. The window closes itself when the view model
 * raises a property change named after its OK or Cancel command. It passes list selections to the
 * view model, and on closing it unsubscribes and disposes the view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using CalroVex.VelroLio.Controls.BatchProcessing;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Common.PrismUtility;

namespace Trios.BatchProcessing
{
    /// <summary>
    /// Interaction logic for BatchProcessingView.xaml
    /// </summary>
    public partial class BatchProcessingView : Window
    {
        /// <summary>
        /// Created with the window and disposed in OnClosing, so the view model does not outlive
        /// the window.
        /// </summary>
        public BatchProcessingViewModel ViewModel { get; } = new BatchProcessingViewModel();

        /// <summary>
        /// Constructor
        /// </summary>
        public BatchProcessingView(
            string defaultAnalysisTemplatePath,
            string defaultReportTemplatePath,
            string defaultControlChartPath,
            IReadOnlyCollection<string> initialPaths)
        {
            InitializeComponent();
            ViewModel.Templates.DefaultAnalysisPath = defaultAnalysisTemplatePath;
            ViewModel.Templates.DefaultReportPath = defaultReportTemplatePath;
            ViewModel.Templates.DefaultControlPath = defaultControlChartPath;

            // Current selections start equal to the defaults.
            ViewModel.Templates.AnalysisTemplatePath = defaultAnalysisTemplatePath;
            ViewModel.Templates.ReportTemplatePath = defaultReportTemplatePath;
            ViewModel.Templates.ControlChartPath = defaultControlChartPath;

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Replaces the whole collection through the setter, which moves the CollectionChanged
            // subscription to it; entries copied in here raise no CollectionChanged, so they are
            // not deduplicated at this point.
            ViewModel.DataFiles = new ObservableCollection<string>(initialPaths);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // OnOkButton and OnCancelButton raise these names solely as a close signal;
            // SaveChanges tells which one ended the dialog.
            if (e.PropertyName == nameof(BatchProcessingViewModel.CancelButton) ||
                e.PropertyName == nameof(BatchProcessingViewModel.OkButton))
            {
                this.Close();
            }
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> list = new List<string>();
            // SelectedItems is untyped, so each item is cast to string while being copied into a
            // new list; the new list reference makes the SelectedPaths setter always raise its
            // change.
            foreach (string model in FilesListView.SelectedItems)
            {
                list.Add(model);
            }
            ViewModel.SelectedPaths = list;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.Dispose();
        }

        /// <summary>
        /// Does something only when the OK command is disabled; an enabled command handles the
        /// click itself.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ViewModel.OkButton.CanExecute(null))
            {
                // the report path validates incorrectly unless
                // the dataContext of the batchApplyControl is cleared and set again
                var d = BatchApplyControl.DataContext;
                BatchApplyControl.DataContext = null;
                BatchApplyControl.DataContext = d;
                // After the data context is rebound, OK's CanExecute is asked again so the button
                // can become enabled.
                StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ViewModel.OkButton, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            }
        }
    }
}
