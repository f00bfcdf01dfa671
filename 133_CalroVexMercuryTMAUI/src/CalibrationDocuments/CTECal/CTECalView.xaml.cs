/*
 * WPF control for the CTE calibration display, built around a view model made from the document.
 * The constructor creates the view model before InitializeComponent, so it already exists when the
 * markup loads, and CteCalTab then reads its Title and PrintString.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using CalroVex.Mercury.TMAUI.CalibrationDocuments.CTECal;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.CTECal
{
    /// <summary>
    /// Interaction logic for CteCalView.xaml
    /// </summary>
    public partial class CteCalView : UserControl
    {
        #region Private Members

        private CTECalViewModel _viewModel;
        #endregion Private Members

        #region Constructor

        public CteCalView(IAppDoc doc)
        {           
			ViewModel = new CTECalViewModel(doc);
            InitializeComponent();
        }

        #endregion Constructor


        #region Public Properties

        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion Property Changed

        public CTECalViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }

        }

        #endregion Public Properties
    }
}
