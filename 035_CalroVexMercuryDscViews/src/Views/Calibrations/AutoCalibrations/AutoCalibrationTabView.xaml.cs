/*
 * Drives an auto-calibration screen. Its checkboxes show and hide matching tabs in DscTabControl,
 * and its labels move focus to those tabs. The constructor registers the view with RequestCenter
 * so other code can send it a "SupportedCalibrations" request. HandleRequest then checks which
 * checkboxes are on screen and appends their calibration names to a list carried inside the
 * request. The manufacturing stabilization entry also depends on the user level read from the
 * resolved IApplicationService. The load and save buttons hand the last-used test list off to the
 * view model's model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;
using RequestCenter;
using Unity;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for AutoCalibrationTabView.xaml
    /// </summary>
    internal partial class AutoCalibrationTabView : View<IAutoCalibrationTabViewModel>, IRequestHandler
    {
        /// <summary>
        /// Used to determine the user level of the application.
        /// </summary>
        private IApplicationService _applicationService;

        /// <summary>
        /// InitializeComponent runs first so the named checkboxes and tabs exist before
        /// registration lets HandleRequest be called. The application service is resolved once
        /// here, from the Unity container behind the global service locator, and kept for the
        /// user-level check.
        /// </summary>
        public AutoCalibrationTabView()
        {
            InitializeComponent();

            var container = CommonServiceLocator.ServiceLocator.Current.GetInstance<IUnityContainer>();
            _applicationService = container.Resolve<IApplicationService>();

            // From here on, RequestCenter's manager passes requests to HandleRequest, which must
            // filter them by facility itself.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        /// <summary>
        /// Answers only requests whose Facility is "AutoCalibrationTabView" and whose Command is
        /// "SupportedCalibrations", and returns false at once for any other facility. The answer
        /// goes into the caller's objects rather than the return value: InfoEx must be a
        /// Dictionary&lt;string, object&gt; whose "SupportedCalibrations" value is a
        /// List&lt;string&gt;, and entries are appended to that list in place.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            // String Equals is an ordinal, case-sensitive match, so "autocalibrationtabview" is
            // not accepted.
            if (!request.Facility.Equals("AutoCalibrationTabView"))
            {
                return false;
            }

            var handled = false;

            if (request.Command == "SupportedCalibrations")
            {
                // Without this key nothing is added and the caller's data is left untouched. An
                // InfoEx of any other type makes the cast throw InvalidCastException.
                if (((Dictionary<string, object>)request.InfoEx).ContainsKey("SupportedCalibrations"))
                {
                    // A calibration is offered only if its checkbox is set Visible and is also
                    // actually shown. IsVisible is false when a parent is hidden or the view is
                    // not in a visual tree, so a checkbox inside a hidden container is skipped.
                    // Each match appends two strings, a display text then a short name, e.g. "Cell
                    // Constant" then "KCell", so the list grows by two per calibration.
                    if (CellConstantCheckBox.Visibility == Visibility.Visible && CellConstantCheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>) request.InfoEx)["SupportedCalibrations"]).Add("Cell Constant");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("KCell");
                    }

                    if (DirectHeadCpCheckBox.Visibility == Visibility.Visible && DirectHeadCpCheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Direct Heat Capacity");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("DirectCp");
                    }

                    if (ReversingHeatCpCheckBox.Visibility == Visibility.Visible && ReversingHeatCpCheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Reversing Heat Capacity");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("RevCp");
                    }

                    // T1 and Temperature use the same text for both entries, so each one adds the
                    // same string twice.
                    if (T1CheckBox.Visibility == Visibility.Visible && T1CheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("T1");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("T1");
                    }
                    
                    if (TemperatureCheckBox.Visibility == Visibility.Visible && TemperatureCheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Temperature");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Temperature");
                    }

                    if (TzeroCheckBox.Visibility == Visibility.Visible && TzeroCheckBox.IsVisible)
                    {
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("T Zero");
                        ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Tzero");
                    }

                    // The "Which" key must be present whenever "SupportedCalibrations" is, or the
                    // indexer throws KeyNotFoundException. Equals compares the stored object with
                    // the string "0", so a boxed integer 0 does not match.
                    if (((Dictionary<string, object>)request.InfoEx)["Which"].Equals("0"))
                    {
                        if (MfgStabilizationCheckBox.Visibility == Visibility.Visible && MfgStabilizationCheckBox.IsVisible)
                        {
                            // Manufacturing stabilization is added only for the ServiceEngineer
                            // and TADesign user levels, and only on the "Which" = "0" path, in
                            // addition to its checkbox being on screen.
                            if (_applicationService.UserLevel == ApplicationUserLevel.ServiceEngineer ||
                                _applicationService.UserLevel == ApplicationUserLevel.TADesign)
                            {
                                ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("Manufacturing Stabilization");
                                ((List<string>)((Dictionary<string, object>)request.InfoEx)["SupportedCalibrations"]).Add("MfgStabilization");
                            }
                        }
                    }
                }
            }

            return handled;
        }

        /// <summary>
        /// Shared click handler for the labels. The label's x:Name picks the tab, so renaming a
        /// label in XAML stops its case from matching without any error. The sender must be a Label
        /// or the cast throws. A tab is focused only when it is visible, so clicking the label of
        /// an unchecked calibration does nothing. TzeroLabel and T1Label both lead to TzeroTab.
        /// </summary>
        private void UIElement_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var label = (Label)sender;

            switch (label.Name)
            {
                case "CellConditionLabel":
                    if (CellConditioningTab.IsVisible)
                    {
                        CellConditioningTab.Focus();
                    }
                    break;

                case "BaselineLabel":
                    if (BaselineConditioningTab.IsVisible)
                    {
                        BaselineConditioningTab.Focus();
                    }
                    break;

                case "TzeroLabel":
                case "T1Label":
                    if (TzeroTab.IsVisible)
                    {
                        TzeroTab.Focus();
                    }
                    break;

                case "CellConstLabel":
                    if (CellConstantTab.IsVisible)
                    {
                        CellConstantTab.Focus();
                    }
                    break;

                case "TemperatureLabel":
                    if (TemperatureTab.IsVisible)
                    {
                        TemperatureTab.Focus();
                    }
                    break;

                case "DirectCpLabel":
                    if (DirectHeatCpTab.IsVisible)
                    {
                        DirectHeatCpTab.Focus();
                    }
                    break;

                case "RevCpLabel":
                    if (MdscHeatCpTab.IsVisible)
                    {
                        MdscHeatCpTab.Focus();
                    }
                    break;

                case "MfgStabilizationLabel":
                    if (MfgStabilizationTab.IsVisible)
                    {
                        MfgStabilizationTab.Focus();
                    }
                    break;

                case "IsothermalCellConstLabel":
                    if (IsothermalCellConstantTab.IsVisible)
                    {
                        IsothermalCellConstantTab.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared Checked handler. The checkbox name selects a tab, which is made Visible, selected
        /// and focused, so a newly checked calibration comes to the front. IsChecked is a bool?,
        /// and "is true" skips both false and the indeterminate null state. T1CheckBox and
        /// TzeroCheckBox share TzeroTab, and senders that are not checkboxes are ignored.
        /// </summary>
        private void CheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox is null)
            {
                return;
            }

            if (checkBox.IsChecked is true)
            {
                switch (checkBox.Name)
                {
                    case "CellConditioningCheckBox":
                        CellConditioningTab.Visibility = Visibility.Visible;
                        CellConditioningTab.IsSelected = true;
                        CellConditioningTab.Focus();
                        break;

                    case "BaselineConditioningCheckBox":
                        BaselineConditioningTab.Visibility = Visibility.Visible;
                        BaselineConditioningTab.IsSelected = true;
                        BaselineConditioningTab.Focus();
                        break;

                    case "TzeroCheckBox":
                    case "T1CheckBox":
                        TzeroTab.Visibility = Visibility.Visible;
                        TzeroTab.IsSelected = true;
                        TzeroTab.Focus();
                        break;

                    case "CellConstantCheckBox":
                        CellConstantTab.Visibility = Visibility.Visible;
                        CellConstantTab.IsSelected = true;
                        CellConstantTab.Focus();
                        break;

                    case "TemperatureCheckBox":
                        TemperatureTab.Visibility = Visibility.Visible;
                        TemperatureTab.IsSelected = true;
                        TemperatureTab.Focus();
                        break;

                    case "DirectHeadCpCheckBox":
                        DirectHeatCpTab.Visibility = Visibility.Visible;
                        DirectHeatCpTab.IsSelected = true;
                        DirectHeatCpTab.Focus();
                        break;

                    case "ReversingHeatCpCheckBox":
                        MdscHeatCpTab.Visibility = Visibility.Visible;
                        MdscHeatCpTab.IsSelected = true;
                        MdscHeatCpTab.Focus();
                        break;

                    case "MfgStabilizationCheckBox":
                        MfgStabilizationTab.Visibility = Visibility.Visible;
                        MfgStabilizationTab.IsSelected = true;
                        MfgStabilizationTab.Focus();
                        break;

                    case "IsothermalCellConstantCheckBox":
                        IsothermalCellConstantTab.Visibility = Visibility.Visible;
                        IsothermalCellConstantTab.IsSelected = true;
                        IsothermalCellConstantTab.Focus();
                        break;
                }
            }
        }

        /// <summary>
        /// Shared Unchecked handler. It hides the tab for the cleared checkbox, then moves focus to
        /// the last tab that is still Visible. Hidden keeps the tab's layout space, unlike
        /// Collapsed.
        /// </summary>
        private void CheckBox_OnUnChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox is null)
            {
                return;
            }

            if (checkBox.IsChecked == false)
            {
                switch (checkBox.Name)
                {
                    case "CellConditioningCheckBox":
                        CellConditioningTab.Visibility = Visibility.Hidden;
                        break;

                    case "BaselineConditioningCheckBox":
                        BaselineConditioningTab.Visibility = Visibility.Hidden;
                        break;

                    case "TzeroCheckBox":
                    case "T1CheckBox":
                        TzeroTab.Visibility = Visibility.Hidden;
                        break;

                    case "CellConstantCheckBox":
                        CellConstantTab.Visibility = Visibility.Hidden;
                        break;

                    case "TemperatureCheckBox":
                        TemperatureTab.Visibility = Visibility.Hidden;
                        break;

                    case "DirectHeadCpCheckBox":
                        DirectHeatCpTab.Visibility = Visibility.Hidden;
                        break;

                    case "ReversingHeatCpCheckBox":
                        MdscHeatCpTab.Visibility = Visibility.Hidden;
                        break;

                    case "MfgStabilizationCheckBox":
                        MfgStabilizationTab.Visibility = Visibility.Hidden;
                        break;

                    case "IsothermalCellConstantCheckBox":
                        IsothermalCellConstantTab.Visibility = Visibility.Hidden;
                        break;
                }

                // Scans the tabs and keeps the index of the last Visible one: with tabs 0, 2 and 5
                // visible, lastTab ends at 5. The foreach casts each item, so every item in
                // DscTabControl must be a TabItem. If no tab is visible, lastTab stays -1 and the
                // focus step is skipped, so Items[-1] is never read.
                var tabVisible = false;
                var lastTab = -1;

                foreach (TabItem t in DscTabControl.Items)
                {
                    if (t.Visibility == Visibility.Visible)
                    {
                        tabVisible = true;
                        lastTab = DscTabControl.Items.IndexOf(t);
                    }
                }

                if (tabVisible)
                {
                    (DscTabControl.Items[lastTab] as TabItem)?.Focus();
                }
            }
        }

        /// <summary>
        /// Both buttons pass straight to the model behind the view model, and the view keeps no
        /// state of its own for the last-used tests.
        /// </summary>
        private void TestLoadLast_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.LoadLastUsedTests();
        }

        private void TestSaveLast_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.SaveTestsToLastUsedFile();
        }
        
        private void SendQueueWithoutSaving(object sender, RoutedEventArgs e)
        {
            return;
        }
    }
}
