using System.Windows;

namespace CalroVex.InstrumentARUI.Panels
{
    using CalroVex.CommonComponents.InstrumentAR;

    /// <summary>
    /// Interaction logic for OscillationManualControl.xaml
    /// </summary>
    public partial class OscillationManualControl
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationManualControl" /> class.
        /// </summary>
        public OscillationManualControl()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets the current step.
        /// </summary>
        internal IManualOscillationStep CurrentStep { get; set; }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Handles the Click event of the buttonEndStep control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonEndStepClick(object sender, RoutedEventArgs e)
        {
            // CurrentStep is null once Disconnect has run, or when the panel's step was not a
            // manual oscillation step, so a click then does nothing.
            if (this.CurrentStep != null)
            {
                this.CurrentStep.EndStep();
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonPerformPoint control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="RoutedEventArgs"/> instance containing the event data.
        /// </param>
        private void ButtonPerformPointClick(object sender, RoutedEventArgs e)
        {
            // Same null rule as End step; the panel's PerformingPoint property reads the step's
            // state while a point is being performed.
            if (this.CurrentStep != null)
            {
                this.CurrentStep.DoPoint();
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            // Drops the reference so later clicks no longer drive a step the owning panel has let
            // go of.
            this.CurrentStep = null;
        }
        #endregion
    }
}
