/*
 * Hosts the WPF experiment page of a Mercury TGA results file. The constructor merges three shared
 * resource dictionaries into the application resources, once per application, then creates the
 * view model and only then loads the XAML, so resource lookups and bindings resolve. Setting
 * ViewModel raises PropertyChanged. On a visibility change the view re-applies its DataContext and
 * expands both expanders.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Mercury.GeneralUI.ResultFiles;
using CalroVex.MercuryCommonViews;
using CalroVex.Utils;

#endregion

namespace CalroVex.Mercury.TGAUI.ResultsFile
{
    /// <summary>
    /// Experiment page of a Mercury TGA results file. The view exposes its view model
    /// through the <see cref="ViewModel"/> property for binding.
    /// </summary>
    public partial class MercuryTGAResultsExperimentView : UserControl, INotifyPropertyChanged
    {
       
        #region Fields

        private ExperimentBaseViewModel _viewModel;
        

        #endregion

        #region Properties

        public ExperimentBaseViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
                OnPropertyChanged(nameof(ViewModel));
            }
        }

        #endregion

        #region Ctor


        /// <summary>
        /// Experiment results view
        /// </summary>
        /// <param name="doc"></param>
        public MercuryTGAResultsExperimentView(IAppDoc doc)
        {
           
            // Register the shared resource dictionaries with the application once.

            if (System.Windows.Application.Current.Resources.MergedDictionaries.FirstOrDefault(dict => dict is MercuryTgaViews.Converters.TgaConvertersDictionary) is null)
            {
                // The TGA converters dictionary is checked as the marker, and all three
                // dictionaries are added together, so its presence means the other two are present
                // too.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews.MercuryCommonViews());
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews.SegmentUI.SegmentUIDictionary());
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(new MercuryTgaViews.Converters.TgaConvertersDictionary());
            }

            // Assigned before InitializeComponent, so bindings created while the XAML loads
            // already find the view model.
            ViewModel = new MercuryTgaResultsExperimentViewModel(doc);
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Note: Had to add this to this code to insure the Experiment Template Binding succeeded at Start
            object context = DataContext;
            // Clearing DataContext and then restoring the same object makes WPF re-evaluate every
            // binding; assigning the same value directly would trigger nothing.
            DataContext = null;
            DataContext = context;

            if (!Expander1.IsExpanded || !Expander2.IsExpanded)
            {
                // Posted to the dispatcher so the expansion runs after the current visibility
                // change has been processed, not during it.
                Dispatcher.BeginInvoke(new Action(() =>
                {                   
                    Expander1.IsExpanded = true;
                    Expander2.IsExpanded = true;
                }));
            }

        }

        #endregion

        #region INotifyPropertyChanged implementation

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

       #endregion
    }
}
