/*
 * Sets up the module's views: Initialize first merges two resource dictionaries into the
 * application-wide resources, then registers a signal selection dialog and a long list of views,
 * each against a named region. Two regions get two views each: StatusRegion takes StatusView and
 * DebugStatusView, and FormRegion takes TmaFormView and DebugTmaFormView. The rest of the list
 * covers service pages, calibration setup tabs with their data views, and table shells.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViews;
using CalroVex.MercuryCommonViews.Views;
using CalroVex.TmaViews.Views;
using SignalSelectionView = CalroVex.TmaViews.Views.SignalSelectionView;
using CalroVex.TmaViews.Views.Calibrations.AutoCalibrations;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.TmaViews.Views.Calibrations.CalibrationData;


namespace CalroVex.TmaViews
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize()
        {
            // Dictionaries added to Application.Current.Resources are reachable from any window's
            // resource lookup, so these converters and templates are available to every view
            // registered below.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new Converters.TMAConverters());
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new TMATemplateDictionary());

            RegisterDialogView<SignalSelectionView>("SignalSelectionDialog");

            RegisterSimpleView<StatusView>("StatusRegion");
            // StatusRegion is registered a second time here, so it ends up with both StatusView
            // and DebugStatusView.
            RegisterSimpleView<DebugStatusView>("StatusRegion");
            RegisterSimpleView<SignalsView>("SignalsRegion");
            RegisterSimpleView<GeneralView>("GeneralRegion");
            RegisterSimpleView<SelectionView>("SelectionRegion");

            RegisterSimpleView<TmaFormView>("FormRegion");
            // As with StatusRegion, FormRegion is given a second, debug view alongside
            // TmaFormView.
            RegisterSimpleView<DebugTmaFormView>("FormRegion");

            RegisterSimpleView<CommonServicePageView>("ServicePageRegion");
            // Shared service page content and the TMA-specific part go to two separate regions.
            RegisterSimpleView<TmaServicePageView>("InstrumentSpecificServicePageRegion");


            // Calibration setup: the tab container first, then one view per calibration tab
            // region.
            RegisterSimpleView<AutoCalibrationTabView>("CalibrationSetupTabRegion");
            RegisterSimpleView<TempAutoCalView>("TemperatureRegion");
            RegisterSimpleView<CTEAutoCalView>("CTECalTabRegion");
            RegisterSimpleView<MTMACTEAutoCalView>("MTMACTECalTabRegion");
            RegisterSimpleView<ForceCalView>("ForceCalTabRegion");
            RegisterSimpleView<ProbeCalView>("ProbeCalTabRegion");
            RegisterSimpleView<PhaseCalView>("PhaseCalTabRegion");
            RegisterSimpleView<ComplianceCalView>("ComplianceCalTabRegion");

            // Calibration data: the tab container, followed by the per-type data views.
            RegisterSimpleView<TmaCalibrationDataTabView>("CalibrationDataTabRegion");
            RegisterSimpleView<TempAutoCalDataView>("TempAutoCalDataViewRegion");
            RegisterSimpleView<CTEAutoCalDataView>("CTEAutoCalDataViewRegion");
            RegisterSimpleView<MTMACTEAutoCalDataView>("MTMACTEAutoCalDataViewRegion");

            // Table views
            RegisterSimpleView<TmaTableView>("TableViewRegion");//for Table
            RegisterSimpleView<TmaRunningTableView>("RunningTableViewRegion");
            RegisterSimpleView<TableViewShell>("TableRegion");
            RegisterSimpleView<RunningTableViewShell>("RunningTableRegion");

            //TMA Calibration Data Views and Regions
            RegisterSimpleView<ForceCalDataView>("ForceCalDataViewRegion");
            RegisterSimpleView<ProbeCalDataView>("ProbeCalDataViewRegion");

            RegisterSimpleView<PhaseCalDataView>("PhaseCalDataViewRegion");

            RegisterSimpleView<OscillatoryCalDataView>("OscillatoryCalDataViewRegion");
        }
    }

}
