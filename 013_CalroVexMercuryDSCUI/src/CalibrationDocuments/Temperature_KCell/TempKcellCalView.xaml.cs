/*
 * WPF view for the temperature/KCell calibration results: it builds its view model from the
 * document, reports ViewModel changes through INotifyPropertyChanged, and disposes the view model
 * in Dispose. A Freezable proxy type is also declared so that XAML resources can carry a bound
 * Data object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// Temperature-Kcell Calibration View
    /// </summary>
    public partial class TempKcellCalView : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>Backing variable to Property ViewModel</summary>
        TempKcellCalViewModel _viewModel;

        /// <summary>
        /// DocModel
        /// </summary>
        public TempKcellCalViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; OnPropertyChanged("ViewModel"); }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="doc"></param>
        public TempKcellCalView(IAppDoc doc)
        {
            // The view model is created before the XAML is loaded, so it is already set when
            // InitializeComponent runs; the change notification raised here has no subscribers
            // yet.
            ViewModel = new TempKcellCalViewModel(doc);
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
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private void GroupBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GroupBox g = (GroupBox)sender;
            // MinWidth only ever grows: widths of 300 then 250 leave MinWidth at 300, so the group
            // box does not shrink back.
            g.MinWidth = Math.Max(g.MinWidth, g.ActualWidth);

        }

        public void Dispose()
        {
            // A second call finds ViewModel null and skips the dispose step; clearing the property
            // also raises PropertyChanged.
            if (ViewModel != null)
                ViewModel.Dispose();
            ViewModel = null;
        }
    }

    #region Value converters

    /// <summary>
    /// Freezable binding proxy exposing a data object
    /// </summary>
    public class DscBindingProxyTempCalAnalysis : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new DscBindingProxyTempCalAnalysis();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(DscBindingProxyTempCalAnalysis), new UIPropertyMetadata(null));
    }

    #endregion
}
