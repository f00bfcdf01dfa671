/*
 * Registers the SA Mercury instrument's views with the module base class when the module is
 * initialized. Initialize first merges two resource dictionaries into the application-wide
 * resources, then pairs each view type with a named region through RegisterSimpleView. The
 * resources go into Application.Current.Resources, where every view of the application can look
 * them up, and they are added before any view is registered.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViews.Views;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.MercurySaViews.Converters;
using CalroVex.MercurySaViews.Views;
using CalroVex.MercurySaViews.Views.Calibrations.AutoCalibrations;
using CalroVex.MercurySaViews.Views.Calibrations.CalibrationData;
using CalroVex.MercurySaViews.Views.Calibrations.WeightCal;

namespace CalroVex.MercurySaViews
{
    /// <summary>
    ///    Module for the SA Mercury instruments
    ///    This class is used to initalize the View for the MercurySA
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        /// <summary>
        /// Initializes the Common system.
        /// </summary>
        public override void Initialize()
        {
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new System.Windows.ResourceDictionary());
            // SaConvertersDictionary is merged at application level rather than into a single
            // view, so any of the views registered below can reference its entries by key.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new SaConvertersDictionary());
            // common views
            RegisterSimpleView<StatusView>("StatusRegion");
            // StatusRegion receives a second view here; StatusRegion, FormRegion and GeneralRegion
            // are each named by more than one registration in this list.
            RegisterSimpleView<DebugStatusView>("StatusRegion");
            RegisterSimpleView<SignalsView>("SignalsRegion");
            RegisterSimpleView<GeneralView>("GeneralRegion");
            RegisterSimpleView<SelectionView>("SelectionRegion");
            RegisterSimpleView<SaFormView>("FormRegion");
            // The debug form shares FormRegion with SaFormView, registered just above.
            RegisterSimpleView<DebugFormView>("FormRegion");
            RegisterSimpleView<SaRunningTableView>("RunningTableRegion");
            RegisterSimpleView<SaTableView>("TableRegion");
            RegisterSimpleView<CommonServicePageView>("ServicePageRegion");
            RegisterSimpleView<SaServicePageView>("InstrumentSpecificServicePageRegion");

            RegisterSimpleView<SaTareView>("TareRegion");
            // GeneralRegion is also the target of GeneralView, registered above.
            RegisterSimpleView<AutoSamplerView>("GeneralRegion");

            // Each calibration view gets a region name of its own, with one view per region.
            RegisterSimpleView<SaCalibrationDataTabView>("CalibrationDataTabRegion");
            RegisterSimpleView<AutoCalibrationTabView>("CalibrationSetupTabRegion");
            RegisterSimpleView<AutoWeightCalView>("AutoWeightCalRegion");
            RegisterSimpleView<SemiWeightCalView>("SemiWeightCalRegion");
            RegisterSimpleView<WeightCalMainView>("WeightCalTabRegion");
            RegisterSimpleView<SaPreWeighView>("PreweighRegion");

            RegisterSimpleView<WeightCalDataView>("WeightCalDataRegion");
            RegisterSimpleView<HumidityAutoCalView>("HumidityRegion");
            RegisterSimpleView<SABlendingGdmView>("SAGdmRegion");
        }
    }
}
