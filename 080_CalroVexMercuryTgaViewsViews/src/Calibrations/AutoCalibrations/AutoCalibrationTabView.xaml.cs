/*
 * Code-behind for the auto-calibration tab. Its queue handler asks the view model's model to
 * gather the tests. It marks each test as waiting, adds it to the test service, and logs how many
 * were sent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.AutoCalibrations
{
	/// <summary>
	/// The view (code-behind) for the auto-cal tab
	/// </summary>
	internal partial class AutoCalibrationTabView
	{
        /// <summary>
		/// Ctor
		/// </summary>
		public AutoCalibrationTabView()
		{
			InitializeComponent();
		}

        private void TestLoadLast_OnClick(object sender, RoutedEventArgs e) { }
        private void TestSaveLast_OnClick(object sender, RoutedEventArgs e) { }

        private void SendQueueWithoutSaving(object sender, RoutedEventArgs e)
        {
            List<ITest> tests = ViewModel.Model.GatherTests();
            foreach (ITest test in tests)
            {
                // Each test is set to waiting before it is added, so it enters the running queue
                // in that status.
                test.Status = MercuryTestStatus.MERCURYTS_WAITING;
                ViewModel.TestService.Add(test);
            }
            // The count comes from the gathered list, so it is logged even when the list is empty
            // (zero).
            ViewModel.NotificationService.LogDebugMessage($"Sent {tests.Count} Tests to the running queue");
        }

	}

}
