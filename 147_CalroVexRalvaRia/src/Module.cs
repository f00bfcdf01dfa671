/*
 * Sets up the module when Initialize is called. It first merges the GartanorResourceDictionary
 * styles and the JalraRix converters into the application-wide resources, then pairs each view
 * type with a region name through RegisterSimpleView. StatusRegion and FormRegion are each given
 * two views.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViews.Views;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.RalvaRia.Converters;
using CalroVex.RalvaRia.Views;
using CalroVex.RalvaRia.Views.Calibrations.AutoCalibrations;
using CalroVex.RalvaRia.Views.Calibrations.CalibrationData;
using CalroVex.RalvaRia.Views.Calibrations.WeightCal;

namespace CalroVex.RalvaRia
{
    internal class Module : Common.PrismUtility.Module
    {
        /// <summary>
        /// Uses System.Windows.Application.Current, so it needs a running WPF Application, or the
        /// first line throws. The two dictionaries are merged before any view is registered.
        /// </summary>
        public override void Initialize()
        {
            // This resource dictionary contains the gartanor styles
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new GartanorResourceDictionary());

            // This resource dictionary contains the JalraRix converters
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new JalraRixConvertersDictionary());

            // register regions (aka the applications layout)
            RegisterSimpleView<JalraRixStatusView>("StatusRegion");
            // StatusRegion also gets the shared DebugStatusView, after the JalraRix status view.
            RegisterSimpleView<DebugStatusView>("StatusRegion");
            RegisterSimpleView<SignalsView>("SignalsRegion");
            RegisterSimpleView<GeneralView>("GeneralRegion");
            RegisterSimpleView<SelectionView>("SelectionRegion");
            RegisterSimpleView<JalraRixTableView>("TableRegion");
            RegisterSimpleView<JalraRixFormView>("FormRegion");
            // FormRegion likewise gets the shared DebugFormView after the JalraRix form view.
            RegisterSimpleView<DebugFormView>("FormRegion");
            RegisterSimpleView<JalraRixRunningTableView>("RunningTableRegion");

            // The registrations from here cover the calibration setup, calibration data, weight
            // calibration, service page and room temperature regions.
            RegisterSimpleView<WeightCalMainView>("WeightCalTabRegion");
            RegisterSimpleView<CommonServicePageView>("ServicePageRegion");
            RegisterSimpleView<TgaCalibrationDataTabView>("CalibrationDataTabRegion");
            RegisterSimpleView<GartanorCurieCalDataView>("CurieCalDataRegion");
            RegisterSimpleView<WeightCalDataView>("WeightCalDataRegion");
            RegisterSimpleView<AutoCalibrationTabView>("CalibrationSetupTabRegion");
            RegisterSimpleView<GartanorCurieAutoCalView>("CurieRegion");
            RegisterSimpleView<AutoWeightCalView>("AutoWeightCalRegion");
            RegisterSimpleView<SemiWeightCalView>("SemiWeightCalRegion");
            RegisterSimpleView<JalraRixServicePageView>("InstrumentSpecificServicePageRegion");
            RegisterSimpleView<RoomTempView>("RoomTempRegion");
        }
    }
}
