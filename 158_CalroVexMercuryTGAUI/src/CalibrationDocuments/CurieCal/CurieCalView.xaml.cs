/*
 * WPF user control for Curie calibration results that owns its view model and raises a change
 * notice when that model is replaced, so bindings on ViewModel refresh.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    /// <summary>
    /// Interaction logic for CurieCalView.xaml
    /// </summary>
    public partial class CurieCalView : UserControl, INotifyPropertyChanged
    {
        private CurieCalViewModel _viewModel;

        public CurieCalViewModel ViewModel
        {
            get => this._viewModel;
            // Raises the change notice on every assignment, even when the same instance is set
            // again.
            set
            {
                this._viewModel = value;
                this.OnPropertyChanged(nameof (ViewModel));
            }
        }

        public CurieCalView(IAppDoc doc)
        {
            this.ViewModel = new CurieCalViewModel(doc);
            this.InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local, so a subscriber removed on another thread between the
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
