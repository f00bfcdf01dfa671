/*
 * WPF view for the Tzero calibration results that creates its view model from the document and
 * raises PropertyChanged whenever the ViewModel property is replaced.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero
{
    /// <summary>
    /// TZero Calibration View
    /// </summary>
    public partial class TzeroCalView : UserControl, INotifyPropertyChanged
    {
        /// <summary>Backing variable to Property ViewModel</summary>
        TzeroCalViewModel _viewModel;

        /// <summary>
        /// DocModel
        /// </summary>
        public TzeroCalViewModel ViewModel
        {
            get { return _viewModel; }
            // Every assignment raises the notification, even when the same instance is set again.
            set { _viewModel = value; OnPropertyChanged("ViewModel"); }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="doc"></param>
        public TzeroCalView(IAppDoc doc)
        {
            // Assigned before InitializeComponent so the view model exists when the XAML loads;
            // nothing is subscribed to PropertyChanged at this point.
            ViewModel = new TzeroCalViewModel(doc);
            InitializeComponent();
        }

        #region PropertyChanged event handler

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy means the handler list checked for null is the one invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
