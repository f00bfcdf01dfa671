/*
 * WPF view of an SDT run's experiment details. Construction merges three shared resource
 * dictionaries into the application once, then creates the view model from the document, then
 * loads the XAML, so both already exist when the markup is parsed. ViewModel raises
 * PropertyChanged so that bindings to it update.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonViews;
using CalroVex.MercurySdtViews.Converters;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.ResultsFile
{
    /// <summary>
    /// Interaction logic for MercurySDTResultsExperimentView.xaml
    /// </summary>
    public partial class MercurySDTResultsExperimentView : UserControl, INotifyPropertyChanged
    {
        private MercurySdtResultsExperimentViewModel _viewModel;
        public MercurySdtResultsExperimentViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }

        public MercurySDTResultsExperimentView(IAppDoc doc)
        {
            // The SDTConverters dictionary serves as the marker for all three dictionaries, so
            // later views of the same application do not add them again.
            if (Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is SDTConverters) == null)
            {
                Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews.MercuryCommonViews());
                Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews.SegmentUI.SegmentUIDictionary());
                Application.Current.Resources.MergedDictionaries.Add(new SDTConverters());
            }
            ViewModel = new MercurySdtResultsExperimentViewModel(doc);
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // force trigger which resets impossible enabled states
            var old = DataContext;
            // Setting DataContext to null and back makes every binding re-evaluate against the
            // same object.
            DataContext = null;
            DataContext = old;

            if (!Expander1.IsExpanded || !Expander2.IsExpanded)
            {
                // If either expander is collapsed, both are expanded through BeginInvoke, so the
                // change runs on the dispatcher after this visibility event has finished.
                Dispatcher.BeginInvoke((Action)(() => { Expander1.IsExpanded = Expander2.IsExpanded = true; }));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
