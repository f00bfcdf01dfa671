/*
 * Drives the start button and weight field of the semi-automatic weight calibration from the view
 * model's state. The view subscribes to PropertyChanged on Loaded and unsubscribes on Unloaded.
 * Each change is queued onto the button's dispatcher, where only State changes are mapped to the
 * button's enabled state, caption and weight field.
 */
using System.Windows;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;
using CalroVex.Common.PrismUtility;

namespace CalroVex.RalvaRia.Views.Calibrations.WeightCal
{
    using System.Windows.Forms;
    using MethodInvoker = System.Windows.Forms.MethodInvoker;

    /// <summary>
    /// Interaction logic for SemiWeightCalView.xaml
    /// </summary>
    internal partial class SemiWeightCalView : View<ISemiWeightCalViewModel>
    {
        public SemiWeightCalView()
        {
            InitializeComponent();
            // Unsubscribing on Unloaded keeps a view that is off screen from reacting to changes.
            // The null check covers unloading before a view model is set.
            Unloaded += (s, args) => { if (ViewModel != null) ViewModel.PropertyChanged -= ViewModel_PropertyChanged; };
        }

        #region Loaded
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // This subscription is added on every Loaded and removed on Unloaded, so a repeated load
            // delivers each change only once.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Until a State change arrives, the button is enabled only while the furnace is open.
            StartButton.IsEnabled = ViewModel.IsFurnaceOpen;
        }
        #endregion

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The control updates are queued with BeginInvoke on the button's dispatcher, not run
            // on the thread that raised the event.
            StartButton.Dispatcher.BeginInvoke(new MethodInvoker(
                () =>
                {
                    // Only a property named "State" triggers an update. The state is read when the
                    // queued action runs, not when the event was raised.
                    if (e.PropertyName != "State")
                        return;

                    switch (ViewModel.WeightCalibrationState)
                    {
                        // The weight field is disabled here and re-enabled only at Idle.
                        case WeightCalibrationState.Started:
                            StartButton.IsEnabled = false;
                            StartButton.Content = "Taring";
                            WeightText.IsEnabled = false;
                            break;

                        case WeightCalibrationState.WaitingForWeights:
                            StartButton.IsEnabled = true;
                            StartButton.Content = "Continue";
                            break;

                        case WeightCalibrationState.Measurement:
                            StartButton.IsEnabled = false;
                            StartButton.Content = "Measuring";
                            break;

                        // Done shows "Start" but leaves the button and weight field disabled until
                        // the state returns to Idle.
                        case WeightCalibrationState.Done:
                            StartButton.IsEnabled = false;
                            StartButton.Content = "Start";
                            break;

                        case WeightCalibrationState.Idle:
                            StartButton.IsEnabled = true;
                            StartButton.Content = "Start";
                            WeightText.IsEnabled = true;
                            break;

                        // Any other state leaves the controls unchanged.
                        default:
                            break;
                    }
                }), null);

         }

    }
}
