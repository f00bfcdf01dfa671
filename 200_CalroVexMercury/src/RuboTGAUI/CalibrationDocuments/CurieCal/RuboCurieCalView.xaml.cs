/*
 * Builds pressure-dependent columns at run time for two grids from the view model's pressure list.
 * The summary grid gets one read-only TextBlock column per pressure. The inputs grid gets one
 * editable TextBox column per pressure, inserted after its first two columns. Every column binds
 * to the view model's dictionary entry for its pressure, so the two grids show the same value.
 * Disposing the view disposes its view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    public partial class RuboCurieCalView : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Constructors
        public RuboCurieCalView(Utils.IAppDoc doc)
        {
            // The view model is created first because both loops read ViewModel.Pressures. At this
            // point nothing has subscribed to PropertyChanged, so the null check in
            // OnPropertyChanged skips raising the event.
            ViewModel = new RuboCurieCalViewModel(doc);
            InitializeComponent();

            foreach (Single pressure in ViewModel.Pressures)
            {
                DataGridTemplateColumn headercol = new DataGridTemplateColumn();
                // The header uses pressure.ToString() and the binding indexer uses the invariant
                // form of the same pressure, so each column finds its own dictionary entry; a
                // pressure of 1.5 becomes "1.5 bar" and the index [1.5].
                headercol.Header = pressure.ToString() + " bar";

                // A FrameworkElementFactory describes the template's visual tree in code, so each
                // cell gets its own TextBlock built from it.
                FrameworkElementFactory tblock = new FrameworkElementFactory(typeof(TextBlock));
                
                var binding = new Binding("PressureSettingToMeasuredCurie[" + pressure.ToString(CultureInfo.InvariantCulture) + "].CurieMeasurement.Float");
                binding.Mode = BindingMode.TwoWay;
                binding.ValidatesOnExceptions = true;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                tblock.SetValue(TextBlock.TextProperty, binding);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = tblock;
                headercol.CellTemplate = cellTemplate;

                // Add appends, so the summary columns follow any existing columns in the order of
                // Pressures.
                CalSummaryDataGrid.Columns.Add(headercol); 

            }


            // Starting at 2 keeps the first two columns in front and places the pressure columns
            // in list order. For example, pressures 1 and 2 land at indices 2 and 3, and any
            // column that was at index 2 shifts right. Insert needs the grid to hold at least two
            // columns already.
            int nextIdx = 2;
            foreach (Single pressure in ViewModel.Pressures)
            {
                DataGridTemplateColumn headercol = new DataGridTemplateColumn();
                headercol.Header = pressure.ToString() + " bar";

                FrameworkElementFactory tbox = new FrameworkElementFactory(typeof(TextBox));

                // Each keystroke pushes the text to Float. If the conversion or the setter throws,
                // ValidatesOnExceptions turns the exception into a validation error on the cell
                // instead of letting it propagate.
                var binding = new Binding("PressureSettingToMeasuredCurie[" + pressure.ToString(CultureInfo.InvariantCulture) + "].CurieMeasurement.Float");
                binding.Mode = BindingMode.TwoWay;
                binding.ValidatesOnExceptions = true;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                tbox.SetValue(TextBox.TextProperty, binding);
                // Stretching fills the cell, while the content alignment centres the text inside
                // the box.
                tbox.SetValue(TextBox.VerticalContentAlignmentProperty, System.Windows.VerticalAlignment.Center);
                tbox.SetValue(TextBox.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Stretch);
                tbox.SetValue(TextBox.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Center);
                tbox.SetValue(TextBox.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Stretch);
                DataTemplate cellTemplate = new DataTemplate();
                cellTemplate.VisualTree = tbox;
                headercol.CellTemplate = cellTemplate;

                CalInputsDataGrid.Columns.Insert(nextIdx, headercol);
                nextIdx++;
            }
        }

        #endregion Constructors

        #region Properties
        public RuboCurieCalViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                OnPropertyChanged("ViewModel");
            }
        }
        #endregion Properties

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged

        #region IDispos
        /// <summary>
        /// The tab's SpecialDispose calls this, and it passes disposal on to the view model.
        /// </summary>
        public void Dispose()
        {
            ViewModel.Dispose();
        }
        #endregion IDispos
        

        #region Private Data Members
        private RuboCurieCalViewModel _viewModel;
        #endregion Private Data Members
    }
}
