/*
 * Builds the text summary of this sweep view's settings, and can create its view model from a
 * results document, a scalar bucket, limit pools and an instrument. ToString walks the blocks in a
 * fixed order. Combo box indexes choose between sweep modes and frequency modes, and check boxes
 * switch optional groups on or off. Visibility decides whether the motor and waveform settings are
 * included. So the same settings can give different text depending on the current selections and
 * layout, and only the active alternative of each choice is written.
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
    /// Interaction logic for DHRDielectricFlowSweepView.xaml
    /// </summary>
    public partial class DHRDielectricFlowSweepView : BaseView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRDielectricFlowSweepView"/> class.
        /// </summary>
        public DHRDielectricFlowSweepView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRDielectricFlowSweepView"/> class.
        /// </summary>
        /// <param name="doc">Reference to results handler</param>
        /// <param name="scalars">Reference to scalars bucket</param>
        /// <param name="limits">Reference to limits pool</param>
        /// <param name="instrument">Reference to connected instrument</param>
        public DHRDielectricFlowSweepView(IResultsDoc doc, ScalarBucket scalars, System.Collections.Generic.List<ILimitsPool> limits, IInstrumentAr instrument)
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
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(TemperatureBlock.ToString());
            stringBuilder.AppendLine(InheritBlock.ToString());
            stringBuilder.AppendLine(SoakTimeBlock.ToString());
            stringBuilder.AppendLine(WaitBlock.ToString());

            stringBuilder.AppendLine(SweepCombo.ToString());
            // Sweep mode 0 writes the log settings and 1 writes the linear settings. Any other
            // index, including -1, is treated as discrete.
            switch (SweepCombo.SelectedIndex)
            {
                case 0:
                    stringBuilder.AppendLine(LogCombo.ToString());
                    break;
                case 1:
                    stringBuilder.AppendLine(LinearCombo.ToString());
                    break;
                default:
                    // In discrete mode the grid still comes from LogCombo's index. For example,
                    // index 2 writes DiscreteVariableGrid2, while index 3, any higher value or -1
                    // writes DiscreteVariableGrid3.
                    switch (LogCombo.SelectedIndex)
                    {
                        case 0:
                            stringBuilder.AppendLine(DiscreteVariableGrid0.ToString());
                            break;
                        case 1:
                            stringBuilder.AppendLine(DiscreteVariableGrid1.ToString());
                            break;
                        case 2:
                            stringBuilder.AppendLine(DiscreteVariableGrid2.ToString());
                            break;
                        default:
                            stringBuilder.AppendLine(DiscreteVariableGrid3.ToString());
                            break;
                    }
                    break;
            }

            // Steady State Sensing Block
            if (SteadyStateChk.IsChecked.Value)
            {
                // With steady-state sensing on, its four settings are written in this order, and
                // DelayBefore is left out.
                stringBuilder.AppendLine(MaxPoint.ToString());
                stringBuilder.AppendLine(Measurement.ToString());
                stringBuilder.AppendLine(PercentTolerance.ToString());
                stringBuilder.AppendLine(ConsecutiveWithinTolerance.ToString());
            }
            else
            {
                // With steady-state sensing off, the fixed delay takes the place of the four
                // sensing settings.
                stringBuilder.AppendLine(DelayBefore.ToString());
            }
            // The measurement time is written in both steady-state cases.
            stringBuilder.AppendLine(MeasurementTime.ToString());

            // The scale factor appears only when its check box is ticked; otherwise no line is
            // added for it.
            if (ScaleChk.IsChecked.Value)
            {
                stringBuilder.AppendLine(ScaleFactor.ToString());
            }

            stringBuilder.AppendLine(ProcedureDETAVoltage.ToString());

            // Unlike the frequency range, FreqCombo's own text is not written. Index 0 picks
            // DielectricFreqRange, 1 picks DielectricFreqRange2, and any other index picks
            // DiscreteGrid.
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

            // Only one circuit mode is written: Series when checked, otherwise Parallel. IsChecked
            // must hold true or false for Value to be read.
            if (SeriesRadio.IsChecked.Value)
            {
                stringBuilder.AppendLine(string.Format("{0}: {1}", Link_ProcedureDETACircuitMode_D, SeriesRadio));
            }
            else
            {
                stringBuilder.AppendLine(string.Format("{0}: {1}", Link_ProcedureDETACircuitMode_D, ParallelRadio));
            }

            // Motor block
            if (RateAdvanced.IsVisible)
            {
                // IsVisible is false when RateAdvanced or any of its parents is hidden or not
                // shown, so the motor block depends on the current layout state.
                stringBuilder.AppendLine(MotorBlock.ToString());
            }
            // The rotation averaging check box is written whether or not the motor block was.
            stringBuilder.AppendLine(RotationAveragingChk.ToString());

            if (SaveWaveform.IsVisible)
            {
                // Like the motor block, the waveform setting is written only while its control is
                // actually shown.
                stringBuilder.AppendLine(SaveWaveform.ToString());
            }

            // Data acquisition block
            stringBuilder.AppendLine(SaveImage.ToString());

            // Step Termination
            stringBuilder.AppendLine(StepTerminationBlock.ToString());
            // Returns the assembled text, which ends with the line break added after the step
            // termination block.
            return stringBuilder.ToString();
        }
        #endregion
    }
}
