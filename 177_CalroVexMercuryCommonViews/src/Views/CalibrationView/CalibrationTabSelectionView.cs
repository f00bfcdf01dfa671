/*
 * Turns a left-button click on one of the view's named stack panels into a calibration tab choice.
 * The handler reads the clicked panel's Name, picks the matching SelectedCalibrationTab value and
 * writes it to ViewModel.Model.SelectedCalTab. Clicks on any other element type, or on a panel
 * with an unlisted name, change nothing.
 */
using System.Windows;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryCommonViews.Views.CalibrationView
{
	/// <summary>
	/// Interaction logic for CalibrationTabSelectionView.xaml
	/// </summary>
	internal partial class CalibrationTabSelectionView : View<ICalibrationTabSelectionViewModel>
    {
        #region "Constructor"

        /// <summary>
        /// Constructor
        /// </summary>
        public CalibrationTabSelectionView()
		{
			// Builds the elements declared in the companion XAML, including the named panels whose
			// Name values the click handler compares against.
			InitializeComponent();
        }

        #endregion "Constructor"

        #region "Event handler methods"

        /// <summary>
        /// Covers all Mouse Left Button Down events
        /// </summary>
        /// <param name="sender">The UI object that has the focus.</param>
        /// <param name="e">Holds the mouse state.</param>
        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a StackPanel sender is handled; any other sender type makes this cast yield
            // null, so the click returns early without touching the selected tab.
            var panel = sender as System.Windows.Controls.StackPanel;
            if (panel == null)
            {
                return;
            }

            // Set the selected tab
            switch (panel.Name)
            {
                // Names are compared as exact, case-sensitive strings, so renaming a panel in XAML
                // without changing its case here leaves its clicks with no effect. For example, a
                // click on "CalSetupPanel" selects Unit.
                case "CalSetupPanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Unit;
                    break;
                case "DtaPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.DTA;
                    break;
                // The panel name does not echo the value here: a click on "CalDataPanel" selects
                // Finish.
                case "CalDataPanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Finish;
                    break;
                case "WeightPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Weight;
                    break;
                case "ServicePagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Services;
                    break;
                case "MfgPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Mfg;
                    break;
                case "ForcePagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Force;
                    break;
                case "ProbePagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Probe;
                    break;
                case "PhasePagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Phase;
                    break;
                case "CompliancePagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Compliance;
                    break;
                case "CTEPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.CTE;
                    break;
                case "HumidityPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.Humidity;
                    break;
                // "MTMACTEPagePanel" selects MTMA and not CTE, even though its name contains
                // "CTE"; only "CTEPagePanel" selects CTE.
                case "MTMACTEPagePanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.MTMA;
                    break;
                case "RoomTempCalPanel":
                    ViewModel.Model.SelectedCalTab = MercuryCommonCalibrationService.SelectedCalibrationTab.RoomTemp;
                    break;

                // An unlisted panel name ends up here and leaves SelectedCalTab at its previous
                // value.
                default:
                    // Do nothing
                    break;
            }
        }
        #endregion "Event handler methods"
    }
}
