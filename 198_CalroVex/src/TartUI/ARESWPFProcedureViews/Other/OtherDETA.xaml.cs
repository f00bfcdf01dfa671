/*
 * A WPF view for a DETA procedure, also usable for a DMA variant. It picks its view model when it
 * is built and can write out its current on-screen settings as text. Each instrument-specific
 * constructor chooses a DMA or a non-DMA view model from the same results document, scalars,
 * limits and instrument, then builds the XAML. ToString reads the live controls and the view
 * model's validatable and boolean properties. It outputs the chosen temperature mode first, then
 * the blocks of whichever panels are currently visible, and ends with the step block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherDETA.xaml
    /// </summary>
    public partial class OtherDETA : BaseView
    {
        #region Constructor
        /// <summary>
        /// Builds the XAML only. No view model is assigned here and IsDMA keeps its default of
        /// false.
        /// </summary>
        public OtherDETA()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The isDMA flag alone decides which view model type is created; both types receive the
        /// same four arguments.
        /// </summary>
        public OtherDETA(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool isDMA = false)
        {
            // IsDMA is set first because the branch below reads the property rather than the
            // parameter, and the property has no setter afterwards.
            IsDMA = isDMA;
            if (IsDMA)
            {
                ViewModel = new AresOtherDETADMAViewModel(doc, scalars, limits, instrument);
            }
            else
            {
                ViewModel = new AresOtherDETAViewModel(doc, scalars, limits, instrument);
            }
            // InitializeComponent runs only after ViewModel is assigned, so the XAML elements are
            // created once the view model already exists.
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OtherDETA(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool isDMA = false)
        {
            // Same selection as the constructor above, differing only in the instrument interface
            // type passed to the view models.
            IsDMA = isDMA;
            if (IsDMA)
            {
                ViewModel = new AresOtherDETADMAViewModel(doc, scalars, limits, instrument);
            }
            else
            {
                ViewModel = new AresOtherDETAViewModel(doc, scalars, limits, instrument);
            }
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        /// True when the view is used for a DMA procedure
        /// </summary>
        public bool IsDMA { get; }

        #endregion
        /// <summary>
        /// Builds the text by appending controls in a fixed order, most of them through their own
        /// ToString, and by skipping panels that are not visible at call time. The output therefore
        /// depends on the current visibility state of the layout, not only on the stored values.
        /// </summary>
        public override string ToString()
        {
            // The single space appended next leads the output, ahead of any mode text.
            StringBuilder builder = new StringBuilder();
            //// Filler for a header
            builder.Append(" ");

            //// DETA
            //// Type
            if (SingleRadio.IsChecked.Value)
            {
                // Each mode branch uses its own numbered set of temperature, inherit,
                // equilibration and wait controls. The Single branch uses the "2" set.
                builder.Append(SingleRadio);
                builder.AppendLine();

                //// Single Temperature
                builder.Append(ProcedureTemperature2.Text);
                builder.Append(" ");
                // The label text is always written, but the value and units only when the field is
                // enabled. An enabled field yields "<label> <value> <units> <inherit>", and a
                // disabled one yields "<label> <inherit>".
                if (ProcedureTemperature2.IsEnabled == true)
                {
                    builder.Append(ProcedureTemperature2.Scalar.Value);
                    builder.Append(" ");
                    builder.Append(ProcedureTemperature2.Units);
                    builder.Append(" ");
                }
                builder.Append(InheritChk2);
                builder.AppendLine();

                // The equilibration time and the wait-for-temperature option share one line,
                // separated by a space.
                builder.Append(ProcedureEquilibrationTime2);
                builder.Append(" ");
                builder.Append(WaitForTempChk2);
                builder.AppendLine();
            }
            else if (IsothermalRadio.IsChecked.Value)
            {
                // The Isothermal branch uses the controls without a number suffix and is the only
                // branch that adds a total time line.
                builder.Append(IsothermalRadio);
                builder.AppendLine();
                builder.Append(ProcedureTemperature.Text);
                builder.Append(" ");
                if (ProcedureTemperature.IsEnabled == true)
                {
                    builder.Append(ProcedureTemperature.Scalar.Value);
                    builder.Append(" ");
                    builder.Append(ProcedureTemperature.Units);
                    builder.Append(" ");
                }
                builder.Append(InheritChk);
                builder.AppendLine();

                builder.Append(ProcedureEquilibrationTime);
                builder.Append(" ");
                builder.Append(WaitForTempChk);
                builder.AppendLine();

                builder.Append(ProcedureTotalTime);
                builder.AppendLine();
            }
            else if (RampRadio.IsChecked.Value)
            {
                // The Ramp branch uses the "3" set of controls.
                builder.Append(RampRadio);
                builder.AppendLine();

                builder.Append(ProcedureTemperature3.Text);
                builder.Append(" ");
                if (ProcedureTemperature3.IsEnabled == true)
                {
                    builder.Append(ProcedureTemperature3.Scalar.Value);
                    builder.Append(" ");
                    builder.Append(ProcedureTemperature3.Units);
                    builder.Append(" ");
                }
                builder.Append(InheritChk3);
                builder.AppendLine();

                builder.Append(ProcedureEquilibrationTime3);
                builder.Append(" ");
                builder.Append(WaitForTempChk3);
                builder.AppendLine();

                // Ramp mode adds three more lines: ramp rate, end temperature and equilibration
                // time at the end.
                builder.Append(ProcedureTemperatureRampRate);
                builder.AppendLine();
                builder.Append(ProcedureEndTemperature);
                builder.AppendLine();
                builder.Append(ProcedureEquilibrationTimeAtEnd);
                builder.AppendLine();
            }
            else
            {
                // Step is reached whenever none of the Single, Isothermal or Ramp radios is
                // checked, so it acts as the fallback mode. It uses the "4" set of controls plus
                // step count and end temperature.
                builder.Append(StepRadio);
                builder.AppendLine();

                builder.Append(ProcedureTemperature4.Text);
                builder.Append(" ");
                if (ProcedureTemperature4.IsEnabled == true)
                {
                    builder.Append(ProcedureTemperature4.Scalar.Value);
                    builder.Append(" ");
                    builder.Append(ProcedureTemperature4.Units);
                    builder.Append(" ");
                }
                builder.Append(InheritChk4);
                builder.AppendLine();

                builder.Append(ProcedureEquilibrationTime4);
                builder.Append(" ");
                builder.Append(WaitForTempChk4);
                builder.AppendLine();

                builder.Append(ProcedureTemperatureSteps);
                builder.AppendLine();
                builder.Append(ProcedureEndTemperature2);
                builder.AppendLine();
            }

            //// Data Ac Panel
            //// Sampling Panel
            if (Sampling.IsVisible)
            {
                // The sampling rate type is written only when both the Sampling panel and the link
                // control itself are visible.
                if (Link_ProcedureSamplingRateType_E.IsVisible == true)
                {
                    builder.Append(Link_ProcedureSamplingRateType_E);
                }
            }
            //// DMA Panel
            if (DMAParameters.IsVisible)
            {
                // These two DMA links are appended back to back with no separator or line break
                // between them.
                builder.Append(Link_ArProcedureOscillationControlledVariable_E);
                builder.Append(Link_ProcedureFrequencyType_E);
            }
            //// Voltage
            builder.Append(ProcedureDETAVoltage);
            // The voltage and the frequency type each get their own line, whatever panels are
            // visible.
            builder.AppendLine();

            //// Frequency Type
            builder.Append(FreqCombo);
            builder.AppendLine();

            //// Log Panel
            if (LogPanel.IsVisible)
            {
                builder.Append(DielectricFreqRange);
                builder.AppendLine();

                builder.Append(ProcedureFrequencyPointsPerDecade);
                builder.AppendLine();
            }

            //// Linear Panel
            if (LinearPanel.IsVisible)
            {
                builder.Append(DielectricFreqRange2);
                builder.AppendLine();

                builder.Append(Link_ProcedureFrequencyLinearPointCountType_E);
            }

            //// Discrete panel
            if (DiscretePanel.IsVisible)
            {
                builder.Append(DiscreteGrid);
                builder.AppendLine();
            }

            //// Detausers Option
            builder.Append(ProcedureDETAAvgMode);
            // Averaging mode and circuit mode are written on one line, and the circuit choice
            // follows them.
            builder.Append(" ");
            builder.Append(Link_ProcedureDETAAvgMode_L);
            builder.Append(Link_ProcedureDETACircuitMode_D);
            builder.Append(" ");
            // Series is written when its radio is checked. In every other case Parallel is
            // written.
            if (seriesRadio.IsChecked.Value)
            {
                builder.Append(seriesRadio);
                builder.AppendLine();
            }
            else
            {
                builder.Append(ParallelRadio);
                builder.AppendLine();
            }

            //// DMA Option Panel
            if (DMAOptions.IsVisible)
            {
                //// Strain advanced panel
                if (StrainAdvanced.IsVisible)
                {
                    // The strain block needs both a visible StrainAdvanced panel and a
                    // controlled-variable value above 1. For example, a value of 2 writes strain,
                    // and a value of 1 does not.
                    if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1)
                    {
                        builder.Append(StrainBlock);
                    }
                }
                //// Stress advanced panel
                if (StressAdvanced.IsVisible)
                {
                    // The stress block needs both a visible StressAdvanced panel and a
                    // controlled-variable value below 2. So for any one value, at most one of the
                    // strain and stress blocks is written.
                    if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 2)
                    {
                        builder.Append(StressBlock);
                    }
                }
                //// Data Acq title block
                builder.Append(TimeBlock);
                //// Wave Form Block
                builder.Append(WaveBlock);
                //// Save Image
                builder.Append(SaveImage);
                //// Harmonic block
                if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 5)
                {
                    // The harmonic block is written only for controlled-variable values up to 4.
                    builder.Append(HarmonicBlock);
                }
                //// CTS Block
                if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                {
                    // The controlled-flow block needs the linear geometry mode flag to be false
                    // and the ControlledFlow element to be visible.
                    if (ControlledFlow.IsVisible)
                    {
                        builder.Append(ControlledBlock);
                    }
                }
            }
            //// Step Termination
            builder.Append(StepBlock);

            // The step block is appended above regardless of mode or panel visibility, so every
            // result ends with it.
            return builder.ToString();
        }
    }
}
