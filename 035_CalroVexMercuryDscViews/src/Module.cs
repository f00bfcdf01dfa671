/*
 * Sets up the Mercury DSC views when the module initializes. It first merges two resource
 * dictionaries into the application resources. It then registers views with the base module class
 * in three kinds: navigation views under string keys, one dialog view, and simple views tied to
 * named regions. The string keys are the only link between each view and where it is shown.
 */
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViews.Converters;
using CalroVex.MercuryCommonViews.Views;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.MercuryDscViews.Views;
using CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations;
using CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData;

namespace CalroVex.MercuryDscViews
{
    /// <summary>
    /// Derives from the shared module base, whose RegisterNavigationView, RegisterDialogView and
    /// RegisterSimpleView helpers carry out the registrations below.
    /// </summary>
    internal class Module : Common.PrismUtility.Module
    {
        public override void Initialize()
        {
            // Load main Mercury DSC resources
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary());
            // Order matters here: WPF searches merged dictionaries from the last one added back to
            // the first, so a key defined in both would resolve to the DSCConverters entry.
            Application.Current.Resources.MergedDictionaries.Add(new DSCConverters());

            // The same common service page type is registered again as a simple view for
            // ServicePageRegion near the end, so it is both a navigation target and region
            // content.
            base.RegisterNavigationView<CalroVex.MercuryCommonViews.Views.CommonServicePageView>("CommonServicePageView");

            // Each auto-calibration view is registered under a key equal to its own type name.
            base.RegisterNavigationView<CellConditioningAutoCalView>("CellConditioningAutoCalView");
            base.RegisterNavigationView<BaselineConditioningAutoCalView>("BaselineConditioningAutoCalView");
            base.RegisterNavigationView<CellConstantAutoCalView>("CellConstantAutoCalView");
            base.RegisterNavigationView<TempAutoCalView>("TempAutoCalView");
            base.RegisterNavigationView<DirectHeatCpAutoCalView>("DirectHeatCpAutoCalView");
            base.RegisterNavigationView<MdscHeatCpAutoCalView>("MdscHeatCpAutoCalView");
            base.RegisterNavigationView<T1AutoCalView>("T1AutoCalView");
            base.RegisterNavigationView<MultiTzeroAutoCalView>("MultiTzeroAutoCalView");
            base.RegisterNavigationView<TzeroAutoCalView>("TzeroAutoCalView");
            base.RegisterNavigationView<StabilizationView>("StabilizationView");
            base.RegisterNavigationView<IsothermalCellConstantAutoCalView>("IsothermalCellConstantAutoCalView");

            // The dialog key ends in Dialog rather than View, so it has to be referred to by this
            // string, not by the type name.
            base.RegisterDialogView<DscX3GroupingView>("DscX3GroupingDialog");

            // StatusRegion gets two views, the common status view first and then the debug one;
            // GeneralRegion, DSCTableRegion, RunningTableViewRegion and FormRegion below likewise
            // receive more than one view each.
            base.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.StatusView>("StatusRegion");
            base.RegisterSimpleView<DebugStatusView>("StatusRegion");
            base.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.SignalsView>("SignalsRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.GeneralView>("GeneralRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.AutoSamplerView>("GeneralRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.MultiSampleAutoSamplerView>("GeneralRegion");
            base.RegisterSimpleView<DscTrayConfigView>("TrayConfigRegion");
            base.RegisterSimpleView<DscConnectedBalanceView>("DscConnectedBalanceRegion");
            base.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.SelectionView>("SelectionRegion");
            base.RegisterSimpleView<AutoCalibrationTabView>("CalibrationSetupTabRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.TableViewShell>("TableRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.RunningTableViewShell>("RunningTableRegion");
            // Each plain table view and its Multi counterpart share one region name.
            base.RegisterSimpleView<DscTableView>("DSCTableRegion");
            base.RegisterSimpleView<MultiDscTableView>("DSCTableRegion");
            base.RegisterSimpleView<DscRunningTableView>("RunningTableViewRegion");
            base.RegisterSimpleView<MultiDscRunningTableView>("RunningTableViewRegion");
            base.RegisterSimpleView<DscFormView>("FormRegion");
            base.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.DebugFormView>("FormRegion");
            base.RegisterSimpleView<DscCalibrationDataTabView>("CalibrationDataTabRegion");
            // Every calibration data view has a region name of its own, so none of these
            // registrations share a region.
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData.T1CalView>("T1CalDataRegion");
            base.RegisterSimpleView<CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData.TzeroCalView>("TzeroCalDataRegion");
            base.RegisterSimpleView<KcellView>("KcellCalDataRegion");
            base.RegisterSimpleView<IsothermalKcellView>("IsothermalKcellCalDataRegion");
            base.RegisterSimpleView<TempCalDataView>("TempCalDataRegion");
            base.RegisterSimpleView<DirectCpDataView>("DirectCpCalDataRegion");
            base.RegisterSimpleView<ModulatedCpDataView>("ModulatedHeatCpCalDataRegion");
            base.RegisterSimpleView<DscMfgPageView>("MfgPageRegion");
            base.RegisterSimpleView<CalroVex.MercuryCommonViews.Views.CommonServicePageView>("ServicePageRegion");
            // The instrument-specific service page is kept in a region separate from the common
            // service page.
            base.RegisterSimpleView<DscServicePageView>("InstrumentSpecificServicePageRegion");
        }
    }
}
