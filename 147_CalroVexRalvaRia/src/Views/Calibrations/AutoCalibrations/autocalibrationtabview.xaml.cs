/*
 * Pushes the tests gathered by the view model's model into its test service, then logs how many
 * were sent. The view is typed to the auto-calibration tab view model, which supplies the model,
 * the test service and the notification service used here.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.RalvaRia.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    ///     Interaction logic for AutoCalibrationTabView.xaml
    /// </summary>
    internal partial class AutoCalibrationTabView : View<IRuboAutoCalibrationTabViewModel>
    {
        #region Constructors

        public AutoCalibrationTabView()
        {
            this.InitializeComponent();
        }
        private void TestLoadLast_OnClick(object sender, RoutedEventArgs e)
        {
        }
        private void TestSaveLast_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void SendQueueWithoutSaving(object sender, RoutedEventArgs e)
        {
            List<ITest> tests = ViewModel.Model.GatherTests();
            foreach (ITest test in tests)
            {
                // Status is set before Add, so each test is already marked ready to run when it
                // reaches the service; an empty list adds nothing and still logs "Sent 0 Tests".
                test.Status = MercuryTestStatus.ReadyToRun;
                ViewModel.TestService.Add(test);
            }
            ViewModel.NotificationService.LogDebugMessage("Sent " + tests.Count + " Tests to the running queue", false);
        }
        #endregion
    }
}
