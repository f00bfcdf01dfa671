/*
 * Merges XAML resource dictionaries into the application-wide resources, then registers view types
 * under navigation, dialog and region names through helpers inherited from the base Module.
 * Initialize reads and changes Application.Current.Resources, so a WPF Application must already
 * exist when it runs. All dictionaries are merged before any view is registered.
 */
using Prism.Modularity;
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViews.Dictionaries;
using CalroVex.MercuryCommonViews.SegmentUI;
using CalroVex.MercuryCommonViews.Views;
using CalroVex.MercuryCommonViews.Views.CalibrationView;
using CalroVex.MercuryCommonViews.Views.DebugViews;
using CalroVex.MercuryCommonViews.Views.GDM;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls.GenericPropertyView;

namespace CalroVex.MercuryCommonViews
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        #region Overrides

        /// <summary>
        /// Dictionary merging comes first, so resources are in the application scope before the
        /// view registrations that follow.
        /// </summary>
        public override void Initialize()
        {
            //Add XAML dictionaries
            bool hasTAResourcesXaml = false;
            // Only the top-level merged dictionaries are scanned, so a TASharedDictionary nested
            // inside another merged dictionary is not found here. The "is" test also matches any
            // subclass of TASharedDictionary.
            foreach (ResourceDictionary resource in Application.Current.Resources.MergedDictionaries)
            {
                if (resource is TASharedDictionary)
                {
                    hasTAResourcesXaml = true;
                    break;
                }
            }
            // The shared dictionary is added at most once per check, so a TASharedDictionary
            // merged earlier is left as it is.
            if (!hasTAResourcesXaml)
            {
                Application.Current.Resources.MergedDictionaries.Add(new TASharedDictionary());
            }
            // These six are appended without any check, so each call to Initialize adds another
            // copy. For a duplicate key, WPF resolves to the dictionary merged last, so this order
            // decides which definition wins.
            Application.Current.Resources.MergedDictionaries.Add(new MercuryCommonViews());
            Application.Current.Resources.MergedDictionaries.Add(new CustomDataGridDictionary());
            Application.Current.Resources.MergedDictionaries.Add(new CalibrationData());
            Application.Current.Resources.MergedDictionaries.Add(new TemplateDictionary());
            Application.Current.Resources.MergedDictionaries.Add(new SegmentUIDictionary());
            Application.Current.Resources.MergedDictionaries.Add(new PropertyTypeCellDictionary());

            // Regions/views
            RegisterNavigationView<EmptyView>("EmptyView");
            // The string argument is the name each dialog view is registered under, and other code
            // refers to it by that string.
            RegisterDialogView<SignalSelectionView>("SignalSelectionDialog");
            RegisterDialogView<TokensView>("TokenSelectionDialog");
            RegisterDialogView<FirmwareUpgradeView>("FirmwareUpgradeDialog");
            RegisterDialogView<ScheduleAddView>("ScheduleAddDialog");
            RegisterDialogView<SequenceResetView>("SequenceResetDialog");
            RegisterDialogView<CalSetAddView>("CalSetAddDialog");
            RegisterDialogView<RunningMethodSegmentSelectionView>("RunningMethodSegmentSelectionDialog");
            // Some region names, such as "AbortedRegion", "ScheduledRegion", "DesignRegion" and
            // "GdmRegion", receive two view types. Some types, such as DetailView, CustomView and
            // MethodView, are registered under more than one region.
            RegisterSimpleView<RunningMethodView>("GeneralRegion");
            RegisterSimpleView<AbortedView>("AbortedRegion");
            RegisterSimpleView<DetailView>("AbortedRegion");
            RegisterSimpleView<DetailView>("DetailRegion");
            RegisterSimpleView<ScheduledView>("ScheduledRegion");
            RegisterSimpleView<DebugScheduledView>("ScheduledRegion");
            RegisterSimpleView<DesignView>("DesignRegion");
            RegisterSimpleView<DebugDesignView>("DesignRegion");
            RegisterSimpleView<NotificationView>("NotificationRegion");
            RegisterSimpleView<CustomView>("CustomRegion");
            RegisterSimpleView<CustomView>("CustomRegion2");
            RegisterSimpleView<RunningMethodCustomView>("RunningMethodCustomRegion");
            RegisterSimpleView<MethodView>("MethodRegion");
            RegisterSimpleView<MethodView>("MethodRegion2");
            RegisterSimpleView<MethodViewBuoyancy>("BuoyancyMethodRegion");
            RegisterSimpleView<DesignTableViewFileManagerToolbarView>("FileManagerToolbarRegion2");
            RegisterSimpleView<FileManagerToolbarView>("FileManagerToolbarRegion1");
            RegisterSimpleView<FileManagerToolbarView>("FileManagerToolbarRegion");
            RegisterSimpleView<CalibrationTabSelectionView>("CalibrationRegion");
            RegisterSimpleView<ServiceTabView>("ServiceTabRegion");
            RegisterSimpleView<MfgTabView>("MfgTabRegion");
            RegisterSimpleView<SchedulingTabView>("ScheduleRegion");
            RegisterSimpleView<BlendingGdmView>("GdmRegion");
            RegisterSimpleView<BalanceGdmView>("GdmRegion");
        }
        #endregion
    }
}
