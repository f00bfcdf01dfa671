/*
 * Amplitude sweep view that backs its XAML controls with a DHROspAmplitudeSweepViewModel and
 * writes the visible settings out as text. The data constructor creates the view model before the
 * XAML controls are built. ToString reads the named controls in a fixed order and picks between a
 * two-dimensional oscillation group and a single-axis group based on Osc2DPanel's visibility, so
 * its output depends on what is on screen when it is called.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Orthogonal
{
    #region DHROrthoAmplitudeSweepView

    /// <summary>
    /// Interaction logic for DHROrthoAmplitudeSweepView.xaml
    /// </summary>
    public partial class DHROrthoAmplitudeSweepView : BaseView
    {
        public DHROrthoAmplitudeSweepView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both flags default to true and pass to the view model unchanged, so callers that leave
        /// them out turn on continuous oscillation and transient data collection.
        /// </summary>
        public DHROrthoAmplitudeSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument,
                                          bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // This is assigned before InitializeComponent, so the view model already exists when
            // the XAML controls are created.
            ViewModel = new DHROspAmplitudeSweepViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
        }

        /// <summary>
        /// Each control's trimmed text is written on its own line, so the result ends with a
        /// newline. For example, suppose Osc2DPanel is visible, FixedShearPanel is the only visible
        /// panel, and only FixedShearStrainPercent is shown in it. The output then has 11 lines:
        /// three header lines, two combo lines, the percent line, FixedShearAxial, PhaseOffset, and
        /// the three closing lines.
        /// </summary>
        public override string ToString()
        {
            StringBuilder param = new StringBuilder();

            param.AppendLine(EnvironmentalControl.ToString().Trim());
            param.AppendLine(FreqPanel.ToString().Trim());
            param.AppendLine(ShearMode.ToString().Trim());
            // WPF IsVisible is false when the element or any ancestor is hidden, or when the view
            // is not displayed, so an undisplayed view always takes the else branch.
            if (Osc2DPanel.IsVisible)
            {
                param.AppendLine(StrainSweepModeCombo.ToString().Trim());
                param.AppendLine(Osc2DStrainTypeCombo.ToString().Trim());
                // The three fixed panels are tested independently, so more than one can add lines.
                // Within a panel only the visible strain, percent or displacement box is written,
                // but the panel's last value always is.
                if (FixedShearPanel.IsVisible)
                {
                    if (FixedShearStrain.IsVisible) param.AppendLine(FixedShearStrain.ToString().Trim());
                    if (FixedShearStrainPercent.IsVisible) param.AppendLine(FixedShearStrainPercent.ToString().Trim());
                    if (FixedShearDisplacement.IsVisible)
                        param.AppendLine(FixedShearDisplacement.ToString().Trim());
                    param.AppendLine(FixedShearAxial.ToString().Trim());
                }
                if (FixedAxialPanel.IsVisible)
                {
                    if (FixedAxialStrain.IsVisible) param.AppendLine(FixedAxialStrain.ToString().Trim());
                    if (FixedAxialStrainPercent.IsVisible) param.AppendLine(FixedAxialStrainPercent.ToString().Trim());
                    if (FixedAxialDisplacement.IsVisible)
                        param.AppendLine(FixedAxialDisplacement.ToString().Trim());
                    param.AppendLine(FixedAxialShear.ToString().Trim());
                }
                if (FixedAmplPanel.IsVisible)
                {
                    if (FixedAmplStrain.IsVisible) param.AppendLine(FixedAmplStrain.ToString().Trim());
                    if (FixedAmplStrainPercent.IsVisible) param.AppendLine(FixedAmplStrainPercent.ToString().Trim());
                    if (FixedAmplDisplacement.IsVisible)
                        param.AppendLine(FixedAmplDisplacement.ToString().Trim());
                    param.AppendLine(FixedAmplRatio.ToString().Trim());
                }
                param.AppendLine(PhaseOffset.ToString().Trim());
            }
            else
            {
                param.AppendLine(AxialAmpTypeCombo.ToString().Trim());
                param.AppendLine(SteadyShearCombo.ToString().Trim());
                param.AppendLine(DelayTime.ToString().Trim());
                param.AppendLine(RotationalAxial.ToString().Trim());
            }
            // These three lines end the text in both branches.
            param.AppendLine(StrainOptions.ToString().Trim());
            param.AppendLine(DataAcq.ToString().Trim());
            param.AppendLine(StepTermination.ToString().Trim());

            return param.ToString();
        }
    }

    #endregion DHROrthoAmplitudeSweepView
}
