using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell
{
	/// <summary>
	/// Interaction logic for MultiTempKcellCalView.xaml
	/// </summary>
	public partial class MultiTempKcellCalView : UserControl, INotifyPropertyChanged {
		MultiTempKcellCalViewModel _viewModel;
		public MultiTempKcellCalViewModel ViewModel {
			get { return this._viewModel; }
			set {
				this._viewModel = value;
				this.OnPropertyChanged("ViewModel");
			}
		}

		/// <summary>
		/// ViewModel is set before InitializeComponent so bindings in the XAML see it on first
		/// load.
		/// </summary>
		public MultiTempKcellCalView(IAppDoc doc) {
            ViewModel = new MultiTempKcellCalViewModel(doc);
			InitializeComponent();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName) {
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance.
			PropertyChangedEventHandler eventHandler = (PropertyChangedEventHandler)this.PropertyChanged;
			if (eventHandler != null)
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		//NOTE: This facilitates proper spacing for the headings
		//      This will NOT support changing the size (the dialog does not change size once it is loaded)
		private void GroupBox_SizeChanged(object sender, SizeChangedEventArgs e) {
			GroupBox gb = (GroupBox)sender;
			// MinWidth only ever grows, so the group box keeps the widest width it has reached and
			// never shrinks back.
			gb.MinWidth = Math.Max(gb.MinWidth, gb.ActualWidth);
        }

    }
}
