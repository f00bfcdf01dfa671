/*
 * When the sample-info view loses focus, it calls NotifyCurrent on the view model's test service.
 */
using System.Windows;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.RalvaRia.Controls
{
    /// <summary>
    /// Interaction logic for JalraRixSampleInfo.xaml
    /// </summary>
    internal partial class JalraRixSampleInfo : View<ITest>
    {
        public JalraRixSampleInfo()
        {
            InitializeComponent();
        }

        #region LostFocus
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Both null checks let focus loss happen before a view model or service is assigned
            // without throwing.
            if (ViewModel == null)
                return;

            if (ViewModel.TestService == null)
                return;

            ViewModel.TestService.NotifyCurrent();
        }
        #endregion
    }
}
