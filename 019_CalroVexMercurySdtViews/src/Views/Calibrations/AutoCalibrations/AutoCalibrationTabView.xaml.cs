/*
 * Hosts the automatic calibration tabs: each checkbox shows or collapses its matching tab, each
 * label moves focus to its tab, and a button asks the view model's model to load the last used
 * tests. The constructor registers the view with the shared request manager, which later calls
 * HandleRequest; that method answers a "SupportedCalibrations" request by appending the names of
 * the visible checkboxes. The checked and unchecked handlers share state through the tabs'
 * visibility and the baseline checkbox's enabled flag, which the weight calibration case turns off
 * and back on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;
using RequestCenter;


namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for AutoCalibrationTabView.xaml
    /// </summary>
    internal partial class AutoCalibrationTabView : View<ISdtAutoCalibrationTabViewModel>, IRequestHandler
    {
        public AutoCalibrationTabView()
        {
            InitializeComponent();
            // Registration comes after InitializeComponent because HandleRequest reads the named
            // checkboxes, which are null until the XAML has loaded.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        /// <summary>
        /// Ignores any request whose Facility is not this view's name. For a
        /// "SupportedCalibrations" command whose InfoEx holds a string list under that key, it
        /// appends one name per visible checkbox in a fixed order; with only the heat flow and
        /// temperature checkboxes visible, the list gains "HeatFlow" then "Temperature" after
        /// whatever the caller already put there.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (!request.Facility.Equals("AutoCalibrationTabView"))
                return false;

            bool handled = false;

            if (request.Command == "SupportedCalibrations" &&
                request.InfoEx.ContainsKey("SupportedCalibrations"))
            {
                // IsVisible is true only when the checkbox and all its ancestors are visible and
                // rendered, so a checkbox hidden by its layout, or a view not yet shown, adds
                // nothing.
                if (BaselineCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Baseline");
                }

                if (HeatFlowCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("HeatFlow");
                }

                if (CellConstantCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("CellConstant");
                }

                if (TemperatureCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Temperature");
                }

                if (WeightCalCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("WeightCal");
                }

                if (ReversingHeatCpCheckBox.IsVisible)
                {
                    (request.InfoEx["SupportedCalibrations"] as List<string>).Add("ReversingHeatCp");
                }
            }

            return handled;
        }

        /// <summary>
        /// Maps each label's Name to its tab and focuses the tab only when it is visible, so
        /// clicking the label of a collapsed calibration does nothing; "RevCpLabel" maps to the
        /// heat capacity tab.
        /// </summary>
        private void UIElement_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label label = sender as Label;

            switch (label.Name)
            {
                case "HeatFlowLabel":
                    if (HeatFlowTab.IsVisible)
                    {
                        HeatFlowTab.Focus();
                    }

                    break;
                case "BaselineLabel":
                    if (BaselineTab.IsVisible)
                    {
                        BaselineTab.Focus();
                    }

                    break;

                case "CellConstantLabel":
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
                case "WeightCalLabel":
                    if (WeightCalTab.IsVisible)
                    {
                        WeightCalTab.Focus();
                    }

                    break;

                case "RevCpLabel":
                    if (HeatCapacityTab.IsVisible)
                    {
                        HeatCapacityTab.Focus();
                    }

                    break;

            }
        }

        /// <summary>
        /// Acts only when IsChecked is exactly true, so an indeterminate null state is ignored. The
        /// tab is made visible before it is selected and focused, because a collapsed element
        /// cannot take focus.
        /// </summary>
        private void CheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;

            if (checkbox == null)
            {
                return;
            }

            if (checkbox.IsChecked == true)
            {
                switch (checkbox.Name)
                {
                    case "BaselineCheckBox":
                        BaselineTab.Visibility = Visibility.Visible;
                        BaselineTab.IsSelected = true;
                        BaselineTab.Focus();
                        break;

                    case "HeatFlowCheckBox":
                        HeatFlowTab.Visibility = Visibility.Visible;
                        HeatFlowTab.IsSelected = true;
                        HeatFlowTab.Focus();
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

                    case "WeightCalCheckBox":
                        WeightCalTab.Visibility = Visibility.Visible;
                        WeightCalTab.IsSelected = true;

                        //weight cal no longer requires baseline
                        BaselineTab.Visibility = Visibility.Collapsed;
                        ((CalroVex.MercurySDTCalibrationService.ISdtCalibrationService)ViewModel.Model).BaselineChecked = false;
                        // Disabling the baseline checkbox keeps baseline from being picked again
                        // while weight calibration is checked; the unchecked handler enables it
                        // again.
                        BaselineCheckBox.IsEnabled = false;

                        WeightCalTab.Focus();
                        break;

                    case "ReversingHeatCpCheckBox":
                        HeatCapacityTab.Visibility = Visibility.Visible;
                        HeatCapacityTab.IsSelected = true;
                        HeatCapacityTab.Focus();
                        break;
                }
            }
        }

        private void CheckBox_OnUnChecked(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;

            if (checkbox == null)
            {
                return;
            }

            // Mirrors the checked handler when IsChecked is exactly false: collapses the matching
            // tab, then moves focus to a tab that is still visible.
            if (checkbox.IsChecked == false)
            {
                switch (checkbox.Name)
                {
                    case "BaselineCheckBox":
                        BaselineTab.Visibility = Visibility.Collapsed;
                        break;

                    case "HeatFlowCheckBox":
                        HeatFlowTab.Visibility = Visibility.Collapsed;
                        break;

                    case "CellConstantCheckBox":
                        CellConstantTab.Visibility = Visibility.Collapsed;
                        break;

                    case "TemperatureCheckBox":
                        TemperatureTab.Visibility = Visibility.Collapsed;
                        break;

                    case "WeightCalCheckBox":
                        WeightCalTab.Visibility = Visibility.Collapsed;
                        // Only the checkbox is re-enabled here; this handler does not show the
                        // baseline tab again.
                        BaselineCheckBox.IsEnabled = true;
                        break;

                    case "ReversingHeatCpCheckBox":
                        HeatCapacityTab.Visibility = Visibility.Collapsed;
                        break;
                }

                //figure out if there are any visible tab items
                bool isVisibleItem = false;
                // The loop overwrites the index at each visible item, so it ends on the last
                // visible tab: with tabs at positions 0 and 3 visible, the index is 3. Each item
                // is cast to TabItem, so the control must hold only TabItem children.
                int visibleItemIndex = -1;
                foreach (var item in SdtTabControl.Items)
                {
                    if (((TabItem)item).Visibility == Visibility.Visible)
                    {
                        isVisibleItem = true;
                        visibleItemIndex = SdtTabControl.Items.IndexOf(item);
                    }
                }

                //if there are set/show the tab
                if (isVisibleItem)
                {                   
                    // When no tab is visible the index stays -1 and this step is skipped, leaving
                    // focus where it was.
                    if (SdtTabControl.Items[visibleItemIndex] is TabItem item)
                    {
                        item.Focus();
                    }
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Hands the work to the model behind the view model; this view reads no result from
            // the call.
            ViewModel.Model.LoadLastUsedTests();
        }
    }
}
