/*
 * A code-behind view that serves the amplitude oscillation procedure screen. One constructor
 * creates the view model from the results document, scalars, limits and instrument. The other only
 * builds the XAML. ToString walks the named controls in a fixed order and builds a plain-text
 * summary. It writes only the sections and controls that are visible, and for some parts it uses
 * view model property values to choose which acquisition controls to include.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for DHROscillationAmplitudeView.xaml
    /// This interface is utilized for Amplitude Sweep and Surface Strain
    /// Amplitude Sweep has its operation mode as only Continuous and Surface Strain has Non Continuous opeation mode
    /// </summary>
    public partial class DHROscillationAmplitudeView : BaseView
    {
        /// <summary>
        /// Builds the XAML controls without setting ViewModel, so anything bound to the view model
        /// has no source until a ViewModel is assigned elsewhere.
        /// </summary>
        public DHROscillationAmplitudeView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// All six arguments pass unchanged to DHROscillationAmplitudeViewModel. Both flags default
        /// to true, so callers that omit them get continuous oscillation and transient data
        /// collection switched on.
        /// </summary>
        public DHROscillationAmplitudeView(IResultsDoc doc,
                                    ScalarBucket scalars,
                                    List<ILimitsPool> limits,
                                    IInstrumentAr instrument,
                                    bool supportContinuousOsc = true,
                                    bool supportTransientDataCollection = true)
        {
            //ViewModel needs to be set before InitializeComponent!
            ViewModel = new DHROscillationAmplitudeViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            this.InitializeComponent();
        }

        /// <summary>
        /// The summary follows screen visibility, so the same settings produce different text
        /// depending on what the view shows. Each control is passed to
        /// StringBuilder.Append(object), which writes that control's own ToString output.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The environmental section and its trailing newline are written unconditionally, so
            // the summary always starts with them.
            sb.Append(EnvironmentalControl.ToString());
            sb.Append("\n");
            // Combo boxes are appended with no separator of their own, while most grouped controls
            // below are followed by a newline.
            if (FrequencyTypeCombo.IsVisible)
            {
                sb.Append(FrequencyTypeCombo);
            }

            // The ramp type is written regardless of its visibility, unlike the frequency type
            // just above.
            sb.Append(RampTypeCombo);

            /// Rotational Swept
            if (Rotational.IsVisible)
            {
                //Log Ctrl Swept
                if (LogOscCtrlVarCombo.IsVisible)
                {
                    sb.Append(LogOscCtrlVarCombo);
                }
                if (PointsPerDecadeControl.IsVisible)
                {
                    sb.Append(PointsPerDecadeControl);
                    sb.Append("\n");
                }
                //Linear Swept
                if (LinearOscCtrlVarCombo.IsVisible)
                {
                    sb.Append(LinearOscCtrlVarCombo);
                }
                if (LinearPointCountTypeControl.IsVisible)
                {
                    sb.Append(LinearPointCountTypeControl);
                }
                //Discrete
                if (DiscreteOscCtrlVarTorque.IsVisible && DiscreteOscCtrlVarTorque.IsChecked == true)
                {
                    sb.Append(DiscreteOscCtrlVarTorque);
                    sb.Append("\n");
                }
                if (DiscreteOscCtrlVarStress.IsVisible && DiscreteOscCtrlVarStress.IsChecked == true)
                {
                    sb.Append(DiscreteOscCtrlVarStress);
                    sb.Append("\n");
                }
                if (DiscreteOscCtrlVarDisp.IsVisible && DiscreteOscCtrlVarDisp.IsChecked == true)
                {
                    sb.Append(DiscreteOscCtrlVarDisp);
                    sb.Append("\n");
                }
                if (DiscreteOscCtrlVarStrain.IsVisible && DiscreteOscCtrlVarStrain.IsChecked== true)
                {
                    sb.Append(DiscreteOscCtrlVarStrain);
                    sb.Append("\n");
                }
                if (DiscreteOscCtrlVarStrainPercent.IsVisible && DiscreteOscCtrlVarStrainPercent.IsChecked == true)
                {
                    sb.Append(DiscreteOscCtrlVarStrainPercent);
                    sb.Append("\n");
                }

                // The rotational grid editor closes the rotational block when it is visible.
                if (gridEdit.IsVisible)
                {
                    sb.Append(gridEdit);
                    sb.Append("\n");
                }
            }

            /// For Axial Swept
            if (Axial.IsVisible)
            {
                //Log Ctrl Swept
                if (LogOscAxialCtrlVarCombo.IsVisible)
                {
                    sb.Append(LogOscAxialCtrlVarCombo);
                }
                if (AxialPointsPerDecadeControl.IsVisible)
                {
                    sb.Append(AxialPointsPerDecadeControl);
                    sb.Append("\n");
                }
                //Linear Swept
                if (AxialLinearOscCtrlVarCombo.IsVisible)
                {
                    sb.Append(AxialLinearOscCtrlVarCombo);
                }
                if (AxialLinearPointCountTypeControl.IsVisible)
                {
                    sb.Append(AxialLinearPointCountTypeControl);
                }
                //Discrete
                if (DiscreteOscCtrlVarAxialDisp.IsChecked.Value && DiscreteOscCtrlVarAxialDisp.IsVisible)
                {
                    sb.Append(DiscreteOscCtrlVarAxialDisp);
                    sb.Append("\n");
                }
                if (DiscreteOscCtrlVarAxialStrain.IsChecked.Value && DiscreteOscCtrlVarAxialStrain.IsVisible)
                {
                    sb.Append(DiscreteOscCtrlVarAxialStrain);
                    sb.Append("\n");
                }

                if (DiscreteOscCtrlVarAxialStainPercent.IsChecked.Value && DiscreteOscCtrlVarAxialStainPercent.IsVisible)
                {
                    sb.Append(DiscreteOscCtrlVarAxialStainPercent);
                    sb.Append("\n");
                }
                if (AxialGridEdit.IsVisible)
                {
                    sb.Append(AxialGridEdit);
                    sb.Append("\n");
                }
            }

            // The advanced strain and stress panels are each appended only when visible, with no
            // separator after them.
            if (StrainAdvanced.IsVisible)
            {
                sb.Append(StrainAdvanced);
            }

            if (StressAdvanced.IsVisible)
            {
                sb.Append(StressAdvanced);
            }

            if (DataAcqStrain.IsVisible)
            {
                // When ARProcedureControlledStrainType has the value 2, the controls named for
                // continuous mode are written. Any other value falls through to the non-continuous
                // set in the else branch.
                if (ViewModel.ValidatableProperties["ARProcedureControlledStrainType"].ValueAsInt == 2)
                {
                    sb.Append(StrainContinuousDataAcqMode);
                    sb.Append(StrainContinuousDataAcqTime);
                    // For example, with ProcedureOscAcqMode 1 the text gets force-gap collection,
                    // a line break, the data rate, save image and a line break, and no harmonic.
                    // With 0 it gets the waveform, save image, a line break and the harmonic. With
                    // any other value it takes the waveform branch but skips the harmonic.
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // Transient
                    {
                        sb.Append(StrainCollectForceGap);
                        sb.AppendLine();
                        sb.Append(StrainDataAcqRate);
                    }
                    else
                    {
                        sb.Append(StrainWaveForm);
                    }

                    sb.Append(StrainSaveImage);
                    sb.AppendLine();
                    if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // Continuous
                    {
                        sb.Append(StrainContinuousHarmonic);
                    }
                }
                else
                {
                    // In the non-continuous layout, the acquisition mode is not written and the
                    // harmonic control is always appended.
                    sb.Append(StrainNonContinuousDataAcqTime);
                    sb.Append(StrainNonContinuousWaveForm);
                    sb.Append(StrainNonContinuousSaveImage);
                    sb.Append(StrainContinuousHarmonic);
                }
            }

            // The stress acquisition block does not check the strain-type property. It picks
            // between transient and waveform output with the same ProcedureOscAcqMode values as
            // the continuous strain path, but writes no line break after save image.
            if (DataAcqStress.IsVisible)
            {
                sb.Append(StressContinuousDataAcqMode);
                sb.Append(StressContinuousDataAcqTime);
                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // Transient
                {
                    sb.Append(StressCollectForceGap);
                    sb.AppendLine();
                    sb.Append(StressDataAcqRate);
                }
                else
                {
                    sb.Append(StressWaveForm);
                }

                sb.Append(StressSaveImage);
                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0) // Continuous
                {
                    sb.Append(StrainContinuousHarmonic);
                }
            }

            if (CtrlFlow.IsVisible)
            {
                sb.Append(CtrlFlow);
            }

            // The linear options write acquisition mode and time, then the data rate for mode 1 or
            // the waveform for any other value, then save image. This block never adds a harmonic
            // or a line break.
            if (LinearOptions.IsVisible)
            {
                sb.Append(LinearOscDataAcqMode);
                sb.Append(LinearOscDataAcqTime);
                if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1) // Transient
                {
                    sb.Append(LinearDataAcqRate);
                }
                else
                {
                    sb.Append(LinearWaveForm);
                }

                sb.Append(LinearSaveImage);
            }

            // Step termination and express data acquisition each end with a newline when shown.
            if (StepTermination.IsVisible)
            {
                sb.Append(StepTermination);
                sb.Append("\n");
            }

            if (DataAcqExpress.IsVisible)
            {
                sb.Append(DataAcqExpress);
                sb.Append("\n");
            }

            // Even when no optional section is visible, the result still holds the environmental
            // text, a newline and the ramp type.
            return sb.ToString();
        }
    }
}
