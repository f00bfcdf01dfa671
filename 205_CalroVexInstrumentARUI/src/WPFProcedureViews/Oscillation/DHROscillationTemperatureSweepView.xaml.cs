/*
 * Builds a view for an oscillation temperature sweep procedure and turns what it shows into plain
 * text for printing. The second constructor creates a BaseDHROscillationViewModel from the results
 * document, scalars, limits pools and instrument, and the markup's controls are built after it.
 * ToString walks the panels in screen order and appends the text of each visible block. Which data
 * acquisition blocks it includes depends on the geometry mode, the controlled variable, the strain
 * type, the acquisition mode, the frequency ramp type and whether a camera is connected.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{ 
    using ViewModels;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Interaction logic for DHROscillationTemperatureSweepView.xaml
    /// </summary>
    public partial class DHROscillationTemperatureSweepView
    {
        #region Creation

        /// <summary>
        /// Initialized a new instance of <see cref="DHROscillationTemperatureSweepView"/> class.
        /// </summary>
        public DHROscillationTemperatureSweepView()
        {
            // No view model is created here, so ViewModel stays at whatever the base or markup
            // supplies.
            InitializeComponent();
        }

        /// <summary>
        /// Initialized a new instance of <see cref="DHROscillationTemperatureSweepView"/> class.
        /// </summary>
        ///<param name="doc">IResultsDoc param</param>
        ///<param name="scalars">ScalarBucket param</param>
        ///<param name="limits">List of interface limits param</param>
        ///<param name="instrument">IInstrumentAr param</param>
        ///<param name="supportContinuousOsc">supportContinuousOsc param</param>
        ///<param name="supportTransientDataCollection">supportTransientDataCollection param</param>
        public DHROscillationTemperatureSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
                                        IInstrumentAr instrument, bool supportContinuousOsc = true,
                                        bool supportTransientDataCollection = true)
        {
            // The view model is assigned before InitializeComponent, so it is already in place
            // when the markup's elements are created.
            ViewModel = new BaseDHROscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc,
                                                        supportTransientDataCollection);
            InitializeComponent();
        }

        #endregion

        #region Print Support

        /// <summary>
        /// Helper to get a string that can be used for printing
        /// </summary>
        /// <returns>A string the holds all of the UI data displayed in this view</returns>
        public override string ToString()
        {
            // Each block's own ToString supplies its text, and line breaks are added only where
            // AppendLine is called, so blocks without one run straight into the next.
            StringBuilder sb = new StringBuilder();

            // The environment block is always printed first, whatever else is visible.
            sb.Append(EnvironmentBlock.ToString()); // Environment

            // Rotational
            if (RotationalControlledVariable.IsVisible)
            {
                // The rotational selection is printed only when both the controlled variable area
                // and its combo are visible.
                if (RotationalSCombo.IsVisible)
                    sb.Append(RotationalSCombo.ToString());
            }
            // Axial
            if (AxialControlledVariable.IsVisible)
                sb.Append(AxialSCombo.ToString());

            // Single
            if (SinglePanel.IsVisible)
            {
                // In single mode, a frequency type of 0 prints the frequency block and 1 prints
                // the angular block. Any other value prints neither.
                sb.Append(Single.ToString());
                sb.AppendLine();
                // The value is read again from the view model for each comparison rather than kept
                // in a local variable.
                if (ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt == 0)
                {
                    // frequency
                    sb.Append(ProcFreq.ToString());
                    sb.AppendLine();
                }
                else if (ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt == 1)
                {
                    // angular
                    sb.Append(AngularFreq.ToString());
                    sb.AppendLine();
                }
            }
            // Only one sweep type is printed, because the chain checks log, then linear, then
            // discrete and stops at the first visible panel.
            if (LogPanel.IsVisible)
            {
                sb.Append(Log.ToString());
                sb.AppendLine();
                sb.Append(LogPanel.ToString());
            }            
            else if (LinearPanel.IsVisible)
            {
                sb.Append(Linear.ToString());
                sb.AppendLine();
                sb.Append(LinearPanel.ToString());
            }
            else if (DiscretePanel.IsVisible)
            {
                sb.Append(Discrete.ToString());
                sb.AppendLine();
                sb.Append(DiscretePanel.ToString());
            }
            

            
            // The data acquisition section below is printed only while the unlimited mode options
            // are visible. Inside it, geometry mode picks linear or rotational blocks and the
            // controlled variable picks strain or stress.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (StrainAdvanced.IsVisible)
                    sb.Append(StrainAdv.ToString());

                if (StressAdvanced.IsVisible)
                    sb.Append(StressAdv.ToString());

                // Data Acquisition
                if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                {
                    // Values above 1 take the strain branch. Every other value, such as 0 or 1,
                    // falls to the stress branch, because its test of below 2 then always holds.
                    if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1) //strain
                    {
                        // A strain type of 2 uses the continuous layout. Any other strain type
                        // uses the block set numbered 1.
                        if (ViewModel.ValidatableProperties["ARProcedureControlledStrainType"].ValueAsInt == 2) // continuous
                        {
                            // As an example, with acquisition mode 1, ramp type 0 and no camera,
                            // this branch prints mode, time, force and gap check, a line break,
                            // then rate.
                            sb.Append(ModeBlock.ToString());
                            sb.Append(TimeBlock.ToString());
                            // Acquisition mode 1 adds the force and gap check and the rate blocks,
                            // and mode 0 adds the waveform and harmonic blocks, so each mode
                            // prints its own set.
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // full mode
                            {

                                sb.Append(ForceAndGapCheck.ToString());
                                sb.AppendLine();
                                sb.Append(RateBlock.ToString());
                            }
                            // Any ramp type above 0 adds the split data block. Ramp type 0 leaves
                            // it out.
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0) // multigroup
                            {
                                sb.Append(SplitDataBlock.ToString());
                            }
                            // The waveform and harmonic blocks are tested separately, so that the
                            // image block falls between them in the printed order.
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                            {
                                sb.Append(WaveFormBlock.ToString());
                            }
                            // The as-cast gives null if the view model is not a
                            // BaseDHRProcedureViewModel, and reading CameraConnected would then
                            // throw. The view must hold that type for this to work.
                            if (((ViewModel as BaseDHRProcedureViewModel)).CameraConnected) // imaging
                            {
                                sb.Append(SaveImage.ToString());
                                sb.AppendLine();
                            }
                            // Unlike the non-continuous and stress branches, this harmonic block
                            // does not also require ramp type 0.
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                            {
                                sb.Append(HarmonicBlock.ToString());
                            }
                        }
                        else // non continuous strain
                        {
                            // The non-continuous layout prints its own time block and has no mode,
                            // force and gap or rate blocks.
                            sb.Append(TimeBlock1.ToString());
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0) // multigroup
                            {
                                sb.Append(SplitBlock1.ToString());
                            }
                            // The wave block here is printed whatever the acquisition mode is.
                            sb.Append(WaveBlock1.ToString());
                            if (((ViewModel as BaseDHRProcedureViewModel)).CameraConnected) // imaging
                            {
                                sb.Append(SaveImage1.ToString());
                                sb.AppendLine();
                            }
                            // Harmonics are printed only for a single ramp, ramp type 0, in wave
                            // mode 0.
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0) // single
                            {
                                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                                {
                                    sb.Append(HarmonicBlock1.ToString());
                                }
                            }
                        }
                    }
                    else if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 2) // stress
                    {
                        // The stress layout mirrors the continuous strain layout with the block
                        // set numbered 2. It adds a line break after the split data block.
                        sb.Append(ModeBlock2.ToString());
                        sb.Append(TimeBlock2.ToString());
                        // With mode 1 and ramp type 2, this prints mode, time, force and gap
                        // check, a line break, rate, the split data block and another line break.
                        if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // full mode
                        {
                            sb.Append(ForceAndGapChk1.ToString());
                            sb.AppendLine();
                            sb.Append(RateBlock1.ToString());
                        }
                        if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0) // multigroup
                        {
                            sb.Append(SplitDataBlock1.ToString());
                            sb.AppendLine();
                        }
                        if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                        {
                            sb.Append(WaveFormBlock2.ToString());
                        }
                        if (((ViewModel as BaseDHRProcedureViewModel)).CameraConnected) // imaging
                        {
                            sb.Append(SaveImageBlock2.ToString());
                            sb.AppendLine();
                        }
                        // As in the non-continuous strain branch, harmonics here need both a
                        // single ramp and wave mode.
                        if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0) // single
                        {
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                            {
                                sb.Append(HarmonicBlock2.ToString());
                            }
                        }
                    }
                }
                else // linear geometry
                {
                    // The linear geometry layout uses the block set numbered 3. It has no force
                    // and gap check and no harmonic block.
                    sb.Append(ModeBlock3.ToString());
                    sb.Append(TimeBlock3.ToString());
                    // In full mode 1, only the rate block is added here.
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // full mode
                    {
                        sb.Append(RateBlock3.ToString());
                    }
                    if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0) // multigroup
                    {
                        sb.Append(SplitDataBlock3.ToString());
                    }
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // wave
                    {
                        sb.Append(WaveFormBlock3.ToString());
                    }
                    // No line break follows this image block, unlike the image blocks in the other
                    // branches.
                    if (((ViewModel as BaseDHRProcedureViewModel)).CameraConnected) // imaging
                    {
                        sb.Append(SaveImage3.ToString());
                    }
                }
            }

            // Controlled Flow
            if (ControlledFlow.IsVisible)
            {
                // Controlled flow is printed only when the procedure is not continuous, even if
                // its area is visible.
                if (!ViewModel.BooleanProperties["ArProcedureIsContinuous"].Value)
                    sb.Append(ControlFlow.ToString());
            }

            // Step Termination
            if (StepTerminationExpanderPanel.IsVisible)
                sb.Append(StepTermination.ToString());
            // Express Mode
            else if (ExpressModeOptions.IsVisible)
            {
                // Express mode is reached only when the step termination panel is hidden, so at
                // most one of the two is printed.
                if ((ExpressMode.IsVisible))
                {
                    sb.Append(ExpressMode.ToString());
                }
            }

            // If nothing besides the environment block is visible, the result is just the
            // environment text.
            return sb.ToString();
        }

        #endregion
    }
}
