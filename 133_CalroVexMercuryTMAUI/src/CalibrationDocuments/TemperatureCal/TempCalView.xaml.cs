/*
 * WPF control for the temperature calibration display. The constructor makes the view model from
 * the document before InitializeComponent. TempCalTab reads its Title and PrintString, and while
 * disposing calls Dispose here, which passes the call on to the view model.
 */
using System.Windows.Controls;
using System.Windows;

using System.ComponentModel;

using CalroVex.Mercury.TMAUI.CalibrationDocuments.TemperatureCalCal;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.TemperatureCal
{
    /// <summary>
    /// Interaction logic for TempCalView.xaml
    /// </summary>
    public partial class TempCalView : UserControl
    {
        #region Private Members

        private TempCalViewModel _viewModel;

        #endregion Private Members

        #region Constructor

        public TempCalView(IAppDoc doc)
        {
            ViewModel = new TempCalViewModel(doc);
          
            InitializeComponent();
        }

        #endregion Constructor

        #region Public Properties

        #region Property Changed
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy means an unsubscribe between the null check and the call cannot
            // invoke null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion Property Changed

        public TempCalViewModel ViewModel
        {
            get{return _viewModel; }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }

        }

        #endregion Public Properties


        /// <summary>
        /// Relies on ViewModel being set, which the constructor does. It is reached from
        /// TempCalTab.SpecialDispose before the host's child is cleared.
        /// </summary>
        public void Dispose()
        {
            ViewModel.Dispose();
        }


    }
}
