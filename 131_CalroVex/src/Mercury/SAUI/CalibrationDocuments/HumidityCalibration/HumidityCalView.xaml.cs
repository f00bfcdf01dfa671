/*
 * Hosts the humidity calibration user control: the constructor builds a HumidityCalViewModel from
 * the given document before loading the markup, ViewModel changes raise PropertyChanged, and
 * Dispose passes disposal on to that view model.
 */
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
	/// <summary>
	/// Interaction logic for HumidityCalView.xaml
	/// </summary>
	public partial class HumidityCalView : UserControl
	{
		HumidityCalViewModel _viewModel;
		public HumidityCalViewModel ViewModel
		{
			get { return _viewModel; }
			set { _viewModel = value; OnPropertyChanged("ViewModel"); }
		}

		/// <summary>
		/// The view model is assigned before InitializeComponent, so it already exists when the
		/// markup is loaded.
		/// </summary>
		public HumidityCalView(IAppDoc doc)
		{
			ViewModel = new HumidityCalViewModel(doc);
			InitializeComponent();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public void Dispose()
		{
			ViewModel.Dispose();
		}
	}
}
