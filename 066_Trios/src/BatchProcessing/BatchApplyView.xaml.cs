/*
 * Hosts the batch apply window around a view model built from three default paths. The window
 * closes itself when the view model raises a change named CancelButton or OkButton.
 */
using System.ComponentModel;
using System.Windows;
using CalroVex.VelroLio.Controls.BatchProcessing;

namespace Trios.BatchProcessing
{
	/// <summary>
	/// Interaction logic for BatchApplyView.xaml
	/// </summary>
	public partial class BatchApplyView : Window
	{
		public BatchApplyView(string defaultAnalysisTemplatePath,
			string defaultReportTemplatePath, string defaultControlChartPath)
		{
			ViewModel = new BatchApplyViewModel(defaultAnalysisTemplatePath, defaultReportTemplatePath,
				defaultControlChartPath);
			InitializeComponent();
			ViewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ((e.PropertyName == "CancelButton") ||
				(e.PropertyName == "OkButton"))
			{
				Close();
			}
		}

		public BatchApplyViewModel ViewModel { get; private set; }

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			// Unhooking here means the view model, which callers can still reach through
			// ViewModel, no longer holds a reference back to this window.
			ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}
	}
}
