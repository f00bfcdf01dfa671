/*
 * Adds this module's resource dictionaries to the application and assigns every view it
 * contributes to a named region. Initialize first merges two dictionaries into the
 * application-wide resources. It then calls the inherited RegisterSimpleView once per view type,
 * passing the region name as a plain string. The views come both from the shared Mercury views and
 * from this assembly, and several regions receive more than one view.
 */
namespace CalroVex.MercurySdtViews
{
    using System.Windows;

    using CalroVex.Common.PrismUtility;
    using CalroVex.MercuryCommonViews.Views.DebugViews;
    using CalroVex.MercuryCommonViews.Views;
    using CalroVex.MercurySdtViews.Converters;
    using CalroVex.MercurySdtViews.Views;
    using CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations;
    using CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData;

    /// <summary>
    /// Module definition for Sdt Mercury instrument.
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        /// <summary>
        /// Initialize Module.
        /// </summary>
        public override void Initialize()
        {
            // The dictionaries are merged before any view is registered. Once in
            // Application.Current.Resources, their entries are reachable from any element, because
            // WPF resource lookup falls back to application resources after searching the element
            // tree. This needs a running WPF Application, since Application.Current is read
            // directly.
            Application.Current.Resources.MergedDictionaries.Add(new CalroVex.MercurySdtViews.ResourceDictionary());
            Application.Current.Resources.MergedDictionaries.Add(new SDTConverters());

            // Regions from MercuryCommonViews
            this.RegisterSimpleView<StatusView>("StatusRegion");
            // The same region name is passed for both status views, and GeneralRegion and
            // FormRegion below likewise receive two views each.
            this.RegisterSimpleView<DebugStatusView>("StatusRegion");

            this.RegisterSimpleView<SignalsView>("SignalsRegion");
            this.RegisterSimpleView<GeneralView>("GeneralRegion");
            this.RegisterSimpleView<AutoSamplerView>("GeneralRegion");
            this.RegisterSimpleView<SelectionView>("SelectionRegion");

            this.RegisterSimpleView<SdtTableView>("TableRegion");
            this.RegisterSimpleView<SdtFormView>("FormRegion");
            this.RegisterSimpleView<DebugFormView>("FormRegion");
            this.RegisterSimpleView<SdtTareView>("TareRegion");
            this.RegisterSimpleView<SdtPreWeighView>("PreweighRegion");
            this.RegisterSimpleView<SdtRunningTableView>("RunningTableRegion");

            // Regions from MercuryCommon used for this instrument
            this.RegisterSimpleView<CommonServicePageView>("ServicePageRegion");

            // Regions from Sdt only
            this.RegisterSimpleView<ServicePageView>("InstrumentSpecificServicePageRegion");

            // Region names are unchecked strings, so each must match, character for character, the
            // name the hosting layout gives its region; a mismatch is not caught at compile time.
            this.RegisterSimpleView<SdtCalibrationDataTabView>("CalibrationDataTabRegion");
            this.RegisterSimpleView<SdtWeightCalDataView>("SdtWeightCalDataRegion");
            this.RegisterSimpleView<SdtBaselineCalDataView>("SdtBaselineCalDataRegion");
            this.RegisterSimpleView<SdtTemperatureCalDataView>("SdtTemperatureCalDataRegion");
            this.RegisterSimpleView<SdtHeatFlowCalDataView>("SdtHeatFlowCalDataRegion");
            this.RegisterSimpleView<SdtKCellDataView>("SdtKCellDataRegion");
            this.RegisterSimpleView<SdtDualDeltaTCalDataView>("SdtDualDeltaTRegion");
            this.RegisterSimpleView<SdtDualWeightCalDataView>("SdtDualWeightCalRegion");
            this.RegisterSimpleView<SdtModulatedCpDataView>("SdtRevCpCalRegion");

            // Regions from Sdt - Autocals
            this.RegisterSimpleView<AutoCalibrationTabView>("CalibrationSetupTabRegion");
            this.RegisterSimpleView<BaselineAutoCalView>("BaselineRegion");
            this.RegisterSimpleView<HeatFlowAutoCalView>("HeatFlowRegion");
            this.RegisterSimpleView<CellConstantAutoCalView>("CellConstantRegion");
            this.RegisterSimpleView<TempAutoCalView>("TemperatureRegion");
            this.RegisterSimpleView<WeightAutoCalView>("WeightCalRegion");
            this.RegisterSimpleView<HeatCpAutoCalView>("HeatCpAutoCalRegion");
        }
    }
}
