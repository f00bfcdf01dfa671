/*
 * A WPF user control that creates its view model from the application document and then loads its
 * XAML content. It raises PropertyChanged whenever the ViewModel reference is replaced, so
 * bindings to it can refresh.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.ResultsFile.QSeries
{
    /// <summary>
    /// Interaction logic for QTmaResultsExperimentView.xaml
    /// </summary>
    public partial class QTmaResultsExperimentView : UserControl, INotifyPropertyChanged
    {
        private QTmaResultsExperimentViewModel _viewModel;
        public QTmaResultsExperimentViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }


        public QTmaResultsExperimentView(IAppDoc doc)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML content is created.
            ViewModel = new QTmaResultsExperimentViewModel(doc);
            InitializeComponent();
        }

        // Create the OnPropertyChanged method to raise the event
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
