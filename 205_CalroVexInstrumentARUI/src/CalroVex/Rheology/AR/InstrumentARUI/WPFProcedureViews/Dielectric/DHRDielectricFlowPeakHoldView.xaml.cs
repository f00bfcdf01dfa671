/*
 * Builds the text summary of the settings shown on this view's controls, and can create its view
 * model from a results document, a scalar bucket, limit pools and an instrument. ToString writes
 * one line per settings block in a fixed order: temperature, timing, procedure, frequency,
 * averaging, circuit mode, motor, measurement, data acquisition and step termination. Where the
 * form offers alternatives, a combo box index or a radio button decides which block is written.
 * Because only the visible choice is included, the text follows whatever the controls show at the
 * moment it is called.
 */
namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Dielectric
{
    using System.Text;
    using System.Windows.Controls.Primitives;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CommonComponents.InstrumentAR;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for DHRDielectricFlowPeakHoldView.xaml
    /// </summary>
    public partial class DHRDielectricFlowPeakHoldView : BaseView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRDielectricFlowPeakHoldView"/> class.
        /// </summary>
        public DHRDielectricFlowPeakHoldView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRDielectricFlowPeakHoldView"/> class.
        /// </summary>
        /// <param name="doc">Reference to results handler</param>
        /// <param name="scalars">Reference to scalars bucket</param>
        /// <param name="limits">Reference to limits pool</param>
        /// <param name="instrument">Reference to connected instrument</param>
        public DHRDielectricFlowPeakHoldView(IResultsDoc doc, ScalarBucket scalars, System.Collections.Generic.List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is built from the four service references before the XAML controls
            // are created; the parameterless constructor sets no view model here.
            ViewModel = new BaseDHRDielectricFlowViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #endregion

        #region ToString Override

        /// <summary>
        /// Method responsible for managing ToString override
        /// </summary>
        /// <returns>overridden string</returns>
        public override string ToString()
        {
            // Each AppendLine call adds one block's own ToString text plus a line break, so the
            // result has one line per block in the order below.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(TemperatureBlock.ToString());
            stringBuilder.AppendLine(InheritBlock.ToString());
            stringBuilder.AppendLine(SoakTimeBlock.ToString());
            stringBuilder.AppendLine(WaitBlock.ToString());
            stringBuilder.AppendLine(TotalTime.ToString());

            stringBuilder.AppendLine(ProcedureCombo.ToString());
            stringBuilder.AppendLine(SecondsPerSample.ToString());
            stringBuilder.AppendLine(ProcedureDETAVoltage.ToString());

            stringBuilder.AppendLine(FreqCombo.ToString());
            // Only the frequency control matching the selection is written: index 0 gives
            // DielectricFreqRange and 1 gives DielectricFreqRange2. Any other index, including -1
            // when nothing is selected, falls through to DiscreteGrid.
            switch (FreqCombo.SelectedIndex)
            {
                case 0:
                    stringBuilder.AppendLine(DielectricFreqRange.ToString());
                    break;
                case 1:
                    stringBuilder.AppendLine(DielectricFreqRange2.ToString());
                    break;
                default:
                    stringBuilder.AppendLine(DiscreteGrid.ToString());
                    break;
            }

            // Signal Averaging Block
            stringBuilder.AppendLine(DetaAverageModeOptions.ToString());

            // IsChecked is a nullable bool, and reading Value needs it to be true or false. Only
            // one circuit mode is written: Series when it is checked, otherwise Parallel, whatever
            // Parallel's own state.
            if (SeriesRadio.IsChecked.Value)
            {
                // The line is the link label's text, a colon, a space, then the radio button's
                // text.
                stringBuilder.AppendLine(string.Format("{0}: {1}", Link_ProcedureDETACircuitMode_D, SeriesRadio));
            }
            else
            {
                stringBuilder.AppendLine(string.Format("{0}: {1}", Link_ProcedureDETACircuitMode_D, ParallelRadio));
            }

            // Motor block
            stringBuilder.AppendLine(MotorBlock.ToString());

            // Measurement block
            stringBuilder.AppendLine(TorqueVelocityBlock.ToString());

            // Data acquisition block
            stringBuilder.AppendLine(SaveImage.ToString());

            // Step Termination
            stringBuilder.AppendLine(StepTerminationBlock.ToString());
            // The result ends with a line break because the last block is also added with
            // AppendLine.
            return stringBuilder.ToString();
        }
        #endregion
    }
}
