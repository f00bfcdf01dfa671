/*
 * Code-behind for the fast-ramp oscillation step view. The full constructor builds a
 * DHROscillationFastRampViewModel from the results document, scalars, limits and instrument, and
 * assigns it as the view model. ToString walks the view's named controls to build a plain-text
 * report of the step. It follows either the isothermal or the ramp layout, then adds only the
 * optional sections whose controls are visible.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentARUI.ViewModels;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for DHROscillationFastSamplingView.xaml
    /// </summary>
    public partial class DHROscillationFastRampView : BaseView
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor only creates the XAML controls; no view model is assigned
        /// here.
        /// </summary>
        public DHROscillationFastRampView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The view model is assigned before InitializeComponent, so it already exists when the
        /// XAML-defined controls are created.
        /// </summary>
        public DHROscillationFastRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument,
            bool supportContinuousOsc = true)
        {
            // Instantiate the specific viewmodel for the step and initialize the DataContext property of the current view object
            base.ViewModel = new DHROscillationFastRampViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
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

            // A checked isothermal radio selects the single-temperature layout; any other state
            // falls to the ramp layout below. Each group of fields ends with a line break, while
            // fields sharing a row are joined by a space.
            if (IsothermalRadio.IsChecked.Value)
            {
                sb.Append(IsothermalRadio.ToString());
                sb.AppendLine();
                // Procedure temperature is reported only while its control is enabled; the
                // inherit-temperature checkbox is always reported in this layout.
                if (ProcTemperature.IsEnabled)
                {
                    sb.Append(ProcTemperature.ToString());
                    sb.Append(" ");
                }

                sb.Append(InheritTempChk.ToString());
                sb.AppendLine();
                sb.Append(EquilibrationTime.ToString());
                sb.Append(" ");
                sb.Append(WaitForTempChk.ToString());
                sb.AppendLine();
                sb.Append(TotalTime.ToString());
                sb.AppendLine();
            }
            else
            {
                // The ramp layout reports ProcTemp1 with its inherit link and the equilibration
                // and wait pair, then ramp rate, end temperature, end equilibration time and
                // estimated time, each on its own line.
                sb.Append(RampRadio.ToString());
                sb.AppendLine();
                sb.Append(ProcTemp1.ToString());
                sb.Append(" ");
                sb.Append(Link_ARProcedureInheritTemperature_L.ToString());
                sb.AppendLine();
                sb.Append(EquilibrationTime1.ToString());
                sb.Append(" ");
                sb.Append(WaitForTempChk1.ToString());
                sb.AppendLine();
                sb.Append(RampRate.ToString());
                sb.AppendLine();
                sb.Append(EndTemp.ToString());
                sb.AppendLine();
                sb.Append(EquilibrationTimeAtEnd.ToString());
                sb.AppendLine();
                sb.Append(EstimatedTime.ToString());
                sb.AppendLine();
            }

            // In WPF, IsVisible is false when the element or any ancestor is hidden, so these
            // checks report only sections actually displayed; the combos add no line break of
            // their own.
            if (this.RotationalControlledVariable.IsVisible)
            {
                sb.Append(RotationalSuperCombo.ToString());
            }

            if (this.AxialControlledVariable.IsVisible)
            {
                sb.Append(AxialSuperCombo.ToString());
            }

            // The frequency combo is always reported; the torque and stress pair needs both the
            // advanced strain section and its expander to be visible.
            sb.Append(FrequencySuperCombo.ToString());
            if (this.StrainAdvanced.IsVisible)
            {
                if (StrainExpander.IsVisible)
                {
                    sb.Append(TorqueStressSuperCombo.ToString());
                    sb.Append(LowerTorque.ToString());
                    sb.AppendLine();
                }
            }

            if (this.DataAcqExpander.IsVisible)
            {
                sb.Append(SamplingCycles.ToString());
                sb.AppendLine();
            }
            
            return sb.ToString();
        }

        #endregion
    }
}
