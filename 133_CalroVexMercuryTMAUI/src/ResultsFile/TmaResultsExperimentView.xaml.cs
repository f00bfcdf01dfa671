/*
 * Code-behind for a WPF user control that shows one results experiment. The constructor makes sure
 * three shared resource dictionaries are merged into the application resources, builds a
 * TmaResultsExperimentViewModel over the document, and exposes it through ViewModel with change
 * notification. Dispose passes disposal on to that view model.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.TmaViews.Converters;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.ResultsFile
{
	public partial class TmaResultsExperimentView : UserControl, INotifyPropertyChanged
	{
		IExperimentBaseViewModel _viewModel;

		public IExperimentBaseViewModel ViewModel
		{
			get { return _viewModel; }
			set
			{
				_viewModel = value;
				OnPropertyChanged("ViewModel");
			}
		}

		public TmaResultsExperimentView(IAppDoc doc, bool isQSeries = false)
		{
			// Each dictionary is added only if no instance of its type is already merged, so
			// opening many views does not stack duplicate copies. This runs before
			// InitializeComponent so the resources are present when the XAML loads, and it needs
			// Application.Current to exist.
			if (Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is TMAConverters) == null)
			{
				Application.Current.Resources.MergedDictionaries.Add(new TMAConverters());
			}
			if (Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is CalroVex.MercuryCommonViews.MercuryCommonViews) == null)
			{
				Application.Current.Resources.MergedDictionaries.Add(new CalroVex.MercuryCommonViews.MercuryCommonViews());
			}
			if (Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is CalroVex.MercuryCommonViews.SegmentUI.SegmentUIDictionary) == null)
			{
				Application.Current.Resources.MergedDictionaries.Add(new CalroVex.MercuryCommonViews.SegmentUI.SegmentUIDictionary());
			}

			// Assigned before InitializeComponent so the view model already exists when the XAML
			// and its bindings are loaded.
			ViewModel = new TmaResultsExperimentViewModel(doc);

			InitializeComponent();
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var pc = PropertyChanged;
			if (pc != null)
				pc(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion //INotifyPropertyChanged Members

		public void Dispose()
		{
			// Relies on ViewModel being non-null, which holds unless a caller has replaced it with
			// null after construction.
			ViewModel.Dispose();
		}
	}
}
