/*
 * WPF control for the magnet temperature calibration. It builds its MagnetCalViewModel from the
 * document before loading the XAML, and notifies listeners whenever the ViewModel property is
 * replaced.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.MagnetCal
{
    /// <summary>
    /// Interaction logic for MagnetCalView.xaml
    /// </summary>
    public partial class MagnetCalView : UserControl, INotifyPropertyChanged
    {
        private MagnetCalViewModel _viewModel;

        public MagnetCalViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }
        public  MagnetCalView(IAppDoc doc)
        {
            // Assigned before InitializeComponent so that bindings find the view model when the
            // XAML loads.
            ViewModel = new MagnetCalViewModel(doc);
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
