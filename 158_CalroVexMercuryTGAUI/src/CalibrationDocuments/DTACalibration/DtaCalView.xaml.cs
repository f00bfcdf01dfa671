/*
 * WPF control for the DTA calibration analysis. It creates its DtaCalViewModel from the document
 * before loading its XAML, and raises PropertyChanged whenever ViewModel is replaced so that
 * bindings to it refresh.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    /// <summary>
    /// Interaction logic for DtaCalView.xaml
    /// </summary>
    public partial class DtaCalView : UserControl, INotifyPropertyChanged
    {
        private DtaCalViewModel _viewModel;

        public DtaCalViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }
        public  DtaCalView(IAppDoc doc)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML bindings load.
            ViewModel = new DtaCalViewModel(doc);
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
