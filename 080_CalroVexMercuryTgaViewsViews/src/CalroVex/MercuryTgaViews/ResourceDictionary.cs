/*
 * Supplies the code behind a WPF resource dictionary and a module that loads it. The dictionary's
 * click handler freezes or unfreezes a DataGrid column from a button placed in that column's
 * header template. To do this it climbs from the button to the header, then to the column, and
 * reads the owning grid through reflection. The module's Initialize merges this dictionary and a
 * converters dictionary into the application's resources, then pairs each view type with a named
 * region.
 */
#pragma warning disable 1591

using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalroVex.MercuryTgaViews {
    
    
    /// <summary>
    /// ResourceDictionary
    /// </summary>
    public partial class ResourceDictionary : global::System.Windows.ResourceDictionary {
        
        /// <summary>
        /// InitializeComponent loads the dictionary's XAML content, which includes the header
        /// template whose button raises ButtonBase_OnClick.
        /// </summary>
        public ResourceDictionary() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Click event of a column header button: toggles whether
        /// the header's column is frozen, moving it to the end of the frozen band
        /// </summary>
        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Fetch our host column from which we will get our datagrid owner
            Button host = sender as Button;
            // Every step of the climb uses "as" and returns quietly on null, so a button outside
            // the expected header layout does nothing.
            if (host == null) return;

            // Parent is the logical parent, so the button must sit directly inside a Grid.
            var header = host.Parent as Grid;
            if (header == null) return;

            // TemplatedParent is the DataGridColumnHeader whose template created that Grid.
            var header2 = header.TemplatedParent as DataGridColumnHeader;
            if (header2 == null) return;

            DataGridColumn column = header2.Column;
            if (column == null) return;

            // Get our datagrid owner
            System.Reflection.PropertyInfo dataGridOwnerProperty = column.GetType().GetProperty("DataGridOwner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (dataGridOwnerProperty == null) return;

            var dataGridOwner = dataGridOwnerProperty.GetValue(column, null) as DataGrid;
            if (dataGridOwner == null) return;

            // Example for a frozen column with FrozenColumnCount 3: the count drops to 2, so
            // display indices 0 and 1 stay frozen, and the column moves to index 2, the first
            // unfrozen slot. The band shrinks before the move, so the column lands outside it.
            if (column.IsFrozen)
            {
                // Remove the freeze and send this column to the end of the frozen band
                dataGridOwner.FrozenColumnCount--;
                column.DisplayIndex = dataGridOwner.FrozenColumnCount;
            }
            else
            {
                // Stick this column at the end of the frozen band
                column.DisplayIndex = dataGridOwner.FrozenColumnCount;
                // Example for an unfrozen column at display index 5 with FrozenColumnCount 3: it
                // moves to index 3, and the count then rises to 4, which takes it into the band.
                // Moving first and counting second keeps the band contiguous.
                dataGridOwner.FrozenColumnCount++;
            }
        }
    }
}

namespace CalroVex.MercuryTgaViews {
    
    
    /// <summary>
    /// Module
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module {
        
        /// <summary>
        /// Needs Application.Current to be set. The dictionaries are merged before any view is
        /// registered, so views created later can find their styles and converters in
        /// application-wide resources.
        /// </summary>
        public override void Initialize() {
            global::System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary());
            global::System.Windows.Application.Current.Resources.MergedDictionaries.Add(new global::CalroVex.MercuryTgaViews.Converters.TgaConvertersDictionary());
            
            // Each call pairs one view type with a region name given as a plain string, so the
            // name must match the region's name exactly. StatusRegion, GeneralRegion and
            // FormRegion each receive two views.
            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.StatusView>("StatusRegion");
            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.DebugViews.DebugStatusView>("StatusRegion");

            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.SignalsView>("SignalsRegion");

            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.GeneralView>("GeneralRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.AutoSamplerView>("GeneralRegion");

            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.SelectionView>("SelectionRegion");

            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaTableView>("TableRegion");
           
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaFormView>("FormRegion");
            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.DebugFormView>("FormRegion");

            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaRunningTableView>("RunningTableRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal.WeightCalMainView>("WeightCalTabRegion");
            this.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.CommonServicePageView>("ServicePageRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaServicePageView>("InstrumentSpecificServicePageRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData.TgaCalibrationDataTabView>("CalibrationDataTabRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData.CurieCalDataView>("CurieCalDataRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData.WeightCalDataView>("WeightCalDataRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaTareView>("TareRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations.AutoCalibrationTabView>("CalibrationSetupTabRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.TgaPreWeighView>("PreweighRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations.CurieAutoCalView>("CurieRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal.AutoWeightCalView>("AutoWeightCalRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal.SemiWeightCalView>("SemiWeightCalRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations.DtaAutoCalView>("DtaCalTabRegion");
            this.RegisterSimpleView<CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData.DtaCalDataView>("DtaCalDataRegion");
        }
    }
}
