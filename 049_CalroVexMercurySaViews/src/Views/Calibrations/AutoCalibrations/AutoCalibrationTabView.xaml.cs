/*
 * Code-behind for the auto-calibration tab, typed to IAutoCalibrationTabViewModel. Apart from
 * loading the XAML, its one working handler gathers the tests built by the view model's model. It
 * sets each test's status to Run, adds each one to the test service, and then logs how many it
 * sent. No save happens along this path.
 */
using System.Windows.Controls;
using System.Windows;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Collections.Generic;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySaViews.Views.Calibrations.AutoCalibrations{
    /// <summary>
    /// Interaction logic for AutoCalibrationTabView.xaml
    /// </summary>
    internal partial class AutoCalibrationTabView : View<IAutoCalibrationTabViewModel> {
        public AutoCalibrationTabView() {
            InitializeComponent();
        }

        private void TestLoadLast_OnClick( object sender, RoutedEventArgs e ){
        }

        private void TestSaveLast_OnClick( object sender, RoutedEventArgs e ){
        }

        /// <summary>
        /// The loop runs in the order GatherTests returns. An empty list adds nothing but still
        /// logs "Sent 0 Tests".
        /// </summary>
        private void SendQueueWithoutSaving( object sender, RoutedEventArgs e ){
            List<ITest> Gathered = ViewModel.Model.GatherTests();
            foreach ( ITest t in Gathered ){
                t.Status = MercuryTestStatus.Run;
                ViewModel.TestService.Add( t );
            }
            ViewModel.NotificationService.LogDebugMessage( "Sent " + Gathered.Count + " Tests to the running queue", false, null );
        }
    }
}
