/*
 * Builds a plain-text summary of an oscillation time procedure from a XAML view backed by a
 * BaseDHROscillationViewModel. The parameterized constructor creates the view model from the
 * results document, scalars, limits and instrument, and passes on the two support flags. ToString
 * then walks the named XAML blocks in a fixed order and appends each block's own ToString text. A
 * block is included when it is visible, or when view model properties select it. Those properties
 * are integer indexes (frequency type, controlled variable, strain type, ramp type, acquisition
 * mode) and the boolean linear geometry and continuous flags.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using Divelements.SandRibbon;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for DHROscillationTimeView.xaml
    /// </summary>
    public partial class DHROscillationTimeView : BaseView
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DHROscillationTimeView()
        {
            // No view model is created here, so ViewModel keeps whatever the base class gives it.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with Parameters
        /// </summary>
        public DHROscillationTimeView(IResultsDoc doc,
                                         ScalarBucket scalars,
                                         List<ILimitsPool> limits,
                                         IInstrumentAr instrument,
                                         bool supportContinuousOsc = true,
                                         bool supportTransientDataCollection = true)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML elements are built.
            base.ViewModel = new BaseDHROscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
        }

        /// <summary>
        /// Summary of the oscillation time procedure.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The order of the appends below is the order of the lines in the returned summary.
            var sb = new StringBuilder();
            sb.Append(EnvironmentalBlock.ToString());
            sb.AppendLine();

            sb.Append(OscTimePanel.ToString());

            // The rotational and axial combos add text only while their controlled variable rows
            // are visible, so either, both or neither may appear.
            if (RotationalControlledVariable.IsVisible)
            {
                sb.Append(RotationalSCombo.ToString());
            }

            if (AxialControlledVariable.IsVisible)
            {
                sb.Append(AxialSCombo.ToString());
            }

            sb.Append(LogLinearDiscretePanel.ToString());

            // Inside the single panel, frequency type 0 appends ProcFreq and 1 appends
            // AngularFreq. Any other index adds neither control's text.
            if (SinglePanel.IsVisible)
            {
                // Based on index in frequency type combo
                if (ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt == 0)
                {
                    sb.Append(ProcFreq.ToString());
                    sb.AppendLine();
                }
                else if (ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt == 1)
                {
                    sb.Append(AngularFreq.ToString());
                    sb.AppendLine();
                }
            }

            // Only the first visible panel, in the order log, linear, discrete, is appended. If
            // log and linear were both visible, only the log text would appear.
            if (LogPanel.IsVisible)
            {
                sb.Append(LogPanel.ToString());
            }
            else if (LinearPanel.IsVisible)
            {
                sb.Append(LinearPanel.ToString());
            }
            else if (DiscretePanel.IsVisible)
            {
                sb.Append(DiscretePanel.ToString());
            }

            // Everything up to the express mode check is written only while the unlimited mode
            // options are visible.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (StrainAdvanced.IsVisible)
                {
                    sb.Append(StrainAdv.ToString());
                }

                if (StressAdvanced.IsVisible)
                {
                    sb.Append(StressAdv.ToString());
                }

                // For non-linear geometry, the two controlled variable checks below cannot both
                // pass. A value of 2 or more takes the first branch, and a value of 0 or 1 takes
                // the second.
                if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                {
                    // For a controlled variable of 2 or more, strain type 2 uses the unsuffixed
                    // blocks and strain types 0 and 1 use the blocks ending in 1. A strain type
                    // above 2 appends nothing from this group.
                    if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1)
                    {
                        if (ViewModel.ValidatableProperties["ArProcedureControlledStrainType"].ValueAsInt == 2)
                        {
                            // The mode block is written only when the frequency ramp type is 0.
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0)
                            {
                                sb.Append(ModeBlock.ToString());
                            }
                            sb.Append(TimeBlock.ToString());
                            // The split data block needs both a nonzero ramp type and acquisition
                            // mode 0. For example, ramp type 1 with mode 1 skips it.
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0)//frequency ramp type
                            {
                                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)//procedureoscacqmode
                                {
                                    sb.Append(SplitDataBlock.ToString());
                                }
                            }
                            // Acquisition mode 1 appends the two checkboxes and the rate block,
                            // and mode 0 appends the wave block instead. Any other mode appends
                            // neither.
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)//procedureoscacqmode
                            {
                                sb.AppendLine(ForceAndGapChk.ToString());
                                sb.AppendLine(AllDataChk.ToString());
                                sb.Append(RateBlock.ToString());
                            }
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
                            {
                                sb.Append(WaveBlock.ToString());
                            }
                            sb.Append(SaveImage.ToString());
                            // In this set the harmonic block is written only for ramp type 0.
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0)//frequency ramp type
                            {
                                if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                                {
                                    sb.Append(HarmonicBlock.ToString());
                                }
                            }
                        }
                        else if (ViewModel.ValidatableProperties["ArProcedureControlledStrainType"].ValueAsInt < 2)
                        {
                            // The strain type 0 and 1 set has no mode block. It appends the wave,
                            // save image and harmonic blocks whatever the acquisition mode is.
                            sb.Append(TimeBlock1.ToString());
                            if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0)//frequency ramp type
                            {
                                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)//procedureoscacqmode
                                {
                                    sb.Append(SplitDataBlock1.ToString());
                                }
                            }
                            sb.Append(WaveBlock2.ToString());
                            sb.Append(SaveImage1.ToString());

                            sb.Append(HarmonicBlock1.ToString());
                        }//not continuous
                    }
                    // Controlled variable 0 or 1 lands here. For example, 1 fails the earlier
                    // greater-than-1 test and passes this one.
                    if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 2)
                    {
                        if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0)//frequency ramp type
                        {
                            sb.Append(ModeBlock2.ToString());
                        }
                        sb.Append(TimeBlock2.ToString());
                        if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0)//frequency ramp type
                        {
                            if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)//procedureoscacqmode
                            {
                                sb.Append(SplitFreqBlock.ToString());
                            }
                        }
                        if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)//procedureoscacqmode
                        {
                            // AppendLine puts each checkbox's text on its own line. The blank
                            // line added after the second checkbox sets the rate block apart.
                            sb.AppendLine(ForceAndGapChk1.ToString());
                            sb.AppendLine(AllDataChk1.ToString());
                            sb.AppendLine();
                            sb.Append(RateBlock1.ToString());
                        }
                        if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
                        {
                            sb.Append(WaveFormBlock2.ToString());
                        }
                        sb.Append(SaveImage2.ToString());
                        // Unlike the strain type 2 set, the harmonic block here does not depend on
                        // the ramp type.
                        if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                        {
                            sb.Append(HarmonicBlock2.ToString());
                        }
                    }
                }

                else if (ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                {
                    // In linear geometry mode no harmonic block is written. The mode block still
                    // depends on ramp type 0.
                    if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0)//frequency ramp type
                    {
                        sb.Append(ModeBlock3.ToString());
                    }
                    sb.Append(TimeBlock3.ToString());
                    if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt > 0)//frequency ramp type
                    {
                        if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)//procedureoscacqmode
                        {
                            sb.Append(SplitLinear.ToString());
                        }
                    }
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)//procedureoscacqmode
                    {
                        // Only the all-data checkbox is listed here, with no force-and-gap
                        // checkbox. A blank line follows it before the rate block.
                        sb.AppendLine(AllDataChk3.ToString());
                        sb.AppendLine();
                        sb.Append(RateBlock3.ToString());
                    }
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
                    {
                        sb.Append(WaveBlock3.ToString());
                    }
                    sb.Append(SaveImage3.ToString());
                }

                // Controlled flow text appears only when its row is visible and the procedure is
                // not continuous.
                if (ControlledFlow.IsVisible)
                {
                    if (!ViewModel.BooleanProperties["ArProcedureIsContinuous"].Value)
                    {
                        sb.Append(ControlFlow.ToString());
                    }
                }

                // Termination settings are added last within the unlimited mode section, and only
                // when their expander panel is visible.
                if (StepTerminationExpanderPanel.IsVisible)
                {
                    sb.Append(Termination.ToString());
                }
            }

            // This check is outside the unlimited mode section, so express mode text is added
            // whenever its options are visible, whether or not the unlimited options are.
            if (ExpressModeOptions.IsVisible)
            {
                sb.Append(ExpressMode.ToString());
            }
            // The result always holds at least the environmental block text followed by a line
            // break.
            return sb.ToString();
        }
    }
}
