/*
 * Builds a plain-text listing of the settings shown on an axial procedure view. The parameterless
 * constructor only loads the XAML, while the four-argument one first creates a
 * DHROtherAxialViewModel and then loads the XAML. ToString reads the named controls in display
 * order. It includes a control's text only when its panel is visible or its radio button is the
 * chosen one, so the output changes with the view's current layout.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherAxial.xaml
    /// </summary>
    public partial class DHROtherAxial : BaseView
    {
        #region Construction
        /// <summary>
        /// Constructor is public to allow the XAML to use it
        /// Constructs a new DHROtherAxial user control
        /// </summary>
        public DHROtherAxial()
        {
            // Only loads the XAML; no view model is created here.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructs the view with a new view model.
        /// </summary>
        /// <param name="doc">currently displayed results doc</param>
        /// <param name="scalars">a collection of all the returned scalars</param>
        /// <param name="limits">a collection of the defined limits</param>
        /// <param name="instrument">instance of the current instrument</param>
        public DHROtherAxial(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, so it exists by the time the
            // XAML controls are created.
            this.ViewModel = new DHROtherAxialViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        #endregion

        #region Public Overrride
        /// <summary>
        /// Returns a string representation of all the controls on the view.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.EnvironmentalBlock.ToString());
            sb.AppendLine();
            // The time/distance combo and the linear rate add no line break. When several of these
            // are visible, their text runs together on one line until ProcedureTotalTime2 ends it.
            if (TimeDistanceSCombo.IsVisible)
            {
                sb.Append(TimeDistanceSCombo.ToString());
            }
            if (TimeLinearRate.IsVisible)
            {
                sb.Append(TimeLinearRate.ToString());
            }
            if (ProcedureTotalTime2Panel.IsVisible)
            {
                sb.Append(ProcedureTotalTime2.ToString());
                sb.AppendLine();
            }

            sb.Append(Link_ProcedureMotorDirection_D.ToString());
            sb.Append(" ");
            // Exactly one direction is written. Tension is written when its radio is checked, and
            // compression otherwise. IsChecked.Value throws if the value is null.
            if (TensionRadio.IsChecked.Value)
            {
                sb.Append(TensionRadio.ToString());
                sb.AppendLine();
            }
            else
            {
                sb.Append(CompressionRadio.ToString());
                sb.AppendLine();
            }
            // No line break follows the controlled-variable combo, so its text runs straight into
            // the gap-change block or the torque/velocity combo.
            sb.Append(ControlledVarSCombo.ToString());

            // The gap-change values are listed only while their panel is visible. The down limit
            // uses AppendLine(string), which puts it on its own line.
            if (GapChangePanel.IsVisible)
            {
                sb.Append(ProcedureMaxGapChng.ToString());
                sb.AppendLine();
                sb.AppendLine(ARProcedureGapChangeLimitDown.ToString());
                sb.Append(ProcedureAutoTensionSensitivity.ToString());
                sb.AppendLine();
            }

            sb.Append(TorqueVelocitySCombo.ToString());

            sb.Append(this.SamplingLabel.ToString());
            sb.Append(" ");
            // Linear sampling is written when its radio is checked; any other state falls through
            // to fast sampling, in the same way as the tension/compression choice.
            if (LinearSamplingRadio.IsChecked.Value)
            {
                sb.Append(LinearSamplingRadio.ToString());
                sb.AppendLine();
            }
            else
            {
                sb.Append(FastSamplingRadio.ToString());
                sb.AppendLine();
            }

            // The sample-time and point-change entries are read only inside a visible time panel.
            // Each is also checked on its own, because either can be hidden within that panel.
            if (TimePanel.IsVisible)
            {
                sb.Append(BetweenSample.ToString());
                sb.AppendLine();
                if (SampleTimeChk.IsVisible)
                {
                    sb.Append(SampleTimeChk.ToString());
                    sb.AppendLine();
                }
                if (NumPointChange.IsVisible)
                {
                    sb.Append(NumPointChange.ToString());
                    sb.AppendLine();
                }
            }

            // The data acquisition text and the optional step termination block are appended with
            // no separators, so the string ends with whichever of them was written last.
            sb.Append(this.DataAcqExp.ToString());
            if (StepTerminationBlock.IsVisible)
            {
                sb.Append(StepTerminationBlock.ToString());
            }
            return sb.ToString();
        }
        #endregion

    }
}
