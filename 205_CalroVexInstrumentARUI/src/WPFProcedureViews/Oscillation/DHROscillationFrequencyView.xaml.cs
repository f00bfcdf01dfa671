/*
 * Code-behind for the frequency oscillation step view. The full constructor builds a
 * DHROscillationFrequencyViewModel, passing through the continuous-oscillation and transient-data
 * flags, and assigns it as the view model. ToString builds a plain-text report of the step by
 * reading both visible controls and view-model property values, so the chosen frequency panel and
 * data acquisition fields match the current settings. The unlimited-mode sections and the
 * express-mode acquisition block are checked independently, so either or both can appear.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentARUI.ViewModels;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for DHROscillationFrequencyView.xaml
    /// </summary>
    public partial class DHROscillationFrequencyView : BaseView
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor creates only the XAML controls, with no view model assigned
        /// here.
        /// </summary>
        public DHROscillationFrequencyView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both optional flags default to true and are passed unchanged to the view model, which is
        /// assigned before the XAML controls are created.
        /// </summary>
        public DHROscillationFrequencyView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument,
            bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // Instantiate the specific viewmodel for the step and initialize the DataContext property of the current view object
            base.ViewModel = new DHROscillationFrequencyViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            this.InitializeComponent();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The purpose of this method is to provide a textual output that best describes the content being shown
        /// on the visible view for user reporting purpose.
        /// </summary>
        public override string ToString()
        {
            // Create a string builder.
            var sb = new StringBuilder();

            // The environment block always opens the report on its own line; the
            // controlled-variable combos that follow are included only while shown.
            sb.Append(EnviromentBlock.ToString());
            sb.AppendLine();

            if (this.RotationalControlledVariable.IsVisible)
            {
                sb.Append(RotationalCtrlVarCombo.ToString());
            }


            if (this.AxialControlledVariable.IsVisible)
            {
                sb.Append(AxialCtrlVarCombo.ToString());
            }

            sb.Append(FrequencyTypeCombo.ToString());

            // ProcedureFrequencyTypeSelect picks one panel: 0 adds LogPanel, 1 LinearPanel, 2
            // DiscretePanel; any other value adds none.
            if (base.ViewModel.ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 0)
            {
                sb.Append(LogPanel.ToString());
            }
            else if (base.ViewModel.ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 1)
            {
                sb.Append(LinearPanel.ToString());
            }
            else if (base.ViewModel.ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
            {
                sb.Append(DiscretePanel.ToString());
            }


            // The advanced strain, advanced stress, data acquisition, flow and termination
            // sections are reported only inside unlimited mode, and only when each is visible.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (StrainAdvanced.IsVisible)
                {
                    sb.Append(StrainAdvancedControl.ToString());
                }

                if (StressAdvanced.IsVisible)
                {
                    sb.Append(StressAdvancedControl.ToString());
                }

                if (DataAcqExpanderPanel.IsVisible)
                {
                    // With ProcedureLinearGeometryMode set, the controlled-variable value splits
                    // the output: values above 1 take the strain-type branch and values below 2
                    // take the AcqMode branch, so exactly one runs for any integer. When the mode
                    // is off, the Linear-prefixed controls are reported instead.
                    if (base.ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                    {
                        if (base.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariableWithStrainRate"].ValueAsInt > 1)
                        {
                            // Strain type 2 reports the strain acquisition fields;
                            // ProcedureOscAcqMode 1 adds the gap and force checkbox and rate, and
                            // any other mode gives the waveform. For example, controlled variable
                            // 3, strain type 2, mode 0 and a connected camera yield
                            // StrainDataAcqMode, StrainDataAcqTime, StrainWaveForm, StrainCamera
                            // and DataAcqHarmonic, since 3 is below 5.
                            if (base.ViewModel.ValidatableProperties["ARProcedureControlledStrainType"].ValueAsInt == 2)
                            {
                                sb.Append(StrainDataAcqMode.ToString());
                                sb.Append(StrainDataAcqTime.ToString());

                                if (base.ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                                {
                                    sb.Append(this.CollectGapNForceChkBox.ToString());
                                    sb.AppendLine();
                                    sb.Append(StrainDataAcqRate.ToString());
                                }
                                else
                                {
                                    sb.Append(StrainWaveForm.ToString());
                                }
                                // Camera fields depend on CameraConnected, read by casting the
                                // view model to BaseDHRProcedureViewModel.
                                if ((base.ViewModel as BaseDHRProcedureViewModel).CameraConnected)
                                {
                                    sb.Append(StrainCamera.ToString());
                                    sb.AppendLine();
                                }
                                // The harmonic field is skipped for controlled-variable values of
                                // 5 and above.
                                if (base.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariableWithStrainRate"].ValueAsInt < 5)
                                {
                                    sb.Append(DataAcqHarmonic.ToString());
                                }
                            }
                            else
                            {
                                // Other strain types report the time and wave blocks and always
                                // include DataAcqHarmonic.
                                sb.Append(TimeBlock.ToString());
                                sb.Append(WaveBlock.ToString());
                                if ((base.ViewModel as BaseDHRProcedureViewModel).CameraConnected)
                                {
                                    sb.Append(SaveImage.ToString());
                                    sb.AppendLine();
                                }
                                sb.Append(DataAcqHarmonic.ToString());
                            }
                        }

                        if (base.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariableWithStrainRate"].ValueAsInt < 2)
                        {
                            sb.Append(AcqMode.ToString());
                            sb.Append(AcqTime.ToString());

                            // Here only modes 1 and 0 add fields: mode 1 adds the force and gap
                            // checkbox plus the rate, mode 0 adds the stress waveform, and other
                            // modes add neither.
                            if (base.ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                            {
                                sb.Append(this.ForceandGapChk.ToString());
                                sb.AppendLine();
                                sb.Append(RateBlock.ToString());
                            }
                            else if (base.ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
                            {
                                sb.Append(WaveFormStress.ToString());
                            }
                            if ((base.ViewModel as BaseDHRProcedureViewModel).CameraConnected)
                            {
                                sb.Append(SaveImage1.ToString());
                                sb.AppendLine();
                            }
                            // DataAcq2Harmonic is appended only when the acquisition mode is 0.
                            if (base.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariableWithStrainRate"].ValueAsInt < 5)
                            {
                                if (base.ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
                                {
                                    sb.Append(DataAcq2Harmonic.ToString());
                                }

                            }
                        }
                    }

                    else
                    {
                        sb.Append(LinearDataAcqMode.ToString());
                        sb.Append(LinearDataAcqTime.ToString());

                        // Mode 1 reports the linear rate; every other mode reports the linear
                        // waveform.
                        if (base.ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                        {
                            sb.Append(LinearDataAcqRate.ToString());

                        }
                        else
                        {
                            sb.Append(LinearWaveForm.ToString());
                        }
                        if ((base.ViewModel as BaseDHRProcedureViewModel).CameraConnected)
                        {
                            sb.Append(LinearCamera.ToString());
                        }
                    }
                }

                // Flow control is reported only when it is visible and ArProcedureIsContinuous is
                // false.
                if (this.ControlledFlow.IsVisible)
                {
                    if (!base.ViewModel.BooleanProperties["ArProcedureIsContinuous"].Value)
                    {
                        sb.Append(this.FlowControl.ToString());
                    }
                }

                if (this.StepTerminationExpanderPanel.IsVisible)
                {
                    sb.Append(this.TerminationControl.ToString());
                }
            }
            // The express-mode block is checked outside the unlimited-mode section, so its
            // acquisition field is appended last.
            if (this.ExpressModeOptions.IsVisible)
            {
                sb.Append(this.DataAcqExpress.ToString());
            }

            return sb.ToString();
        }




        #endregion
    }
}
