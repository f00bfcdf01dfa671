/*
 * Hosts the OWCH procedure editor on a DHROtherOwchViewModel built from the results document,
 * scalars, limits pools and instrument, and renders the settings as text. ToString walks the
 * controls in display order. It appends each control's own text and skips sections that are not
 * visible, so the summary lists only the options in effect.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// OWCH UI interface.
    /// </summary>
    public partial class DHROtherOwch : BaseView
    {
        // =========================================================================
        public DHROtherOwch(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
                            IInstrumentAr instrument) : base()
        {
            // The view model is created before InitializeComponent so it already exists while the
            // XAML controls are constructed.
            ViewModel = new DHROtherOwchViewModel(doc, scalars, limits, instrument);
            InitializeComponent();

            return;
        }

        // =========================================================================
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Append adds no line break, here or for the two combos below, so the following text
            // joins on unless the control's own string ends with one.
            sb.Append(EnvironmentControl.ToString());

            // WPF IsVisible is false when the element or any ancestor is hidden or collapsed.
            // Calling this on a view that is not shown therefore drops every section gated this
            // way.
            if (DelayRamp.IsVisible)
            {
                sb.AppendLine(DelayRamp.ToString());
            }

            sb.Append(CtrlVarCombo.ToString());
            sb.Append(FrequencyTypeCombo.ToString());

            if (LogPanel.IsVisible)
            {
                sb.AppendLine(LogPanel.ToString());
            }

            if (LinearPanel.IsVisible)
            {
                sb.AppendLine(LinearPanel.ToString());
            }

            if (DiscretePanel.IsVisible)
            {
                sb.AppendLine(DiscretePanel.ToString());
            }

            sb.AppendLine(ChirpDuration.ToString());
            sb.AppendLine(MaintainAxialForce.ToString());
            sb.AppendLine(PhaseAlternation.ToString());

            if (ControlFrequency.IsVisible)
            {
                sb.AppendLine(ControlFrequency.ToString());
            }

            if (FFTPanel.IsVisible)
            {
                sb.AppendLine(FFTFreqTypeCombo.ToString());
            }

            if (ControlAngularFrequency.IsVisible)
            {
                sb.AppendLine(ControlAngularFrequency.ToString());
            }

            sb.AppendLine(BaselineTime.ToString());
            sb.AppendLine(TaperingParam.ToString());
            sb.AppendLine(Tfmax.ToString());
            sb.AppendLine(PhaseAngleShift.ToString());

            // Needs a selected item of type DHROtherOwchViewModel.Item; the explicit cast throws
            // on a null or other-typed selection.
            sb.AppendLine(((DHROtherOwchViewModel.Item)WaveRateCombo.SelectedItem).Name);

            sb.AppendLine(MotorModeBlock.ToString());

            sb.Append(CorrelationBaseOn.Text + ": ");

            // Writes the label, then the caption of the chosen radio button. An unset (null)
            // Position check counts as false, so Velocity is written.
            if (CorrelationBaseOn_Position.IsChecked.GetValueOrDefault())
            {
                sb.AppendLine(CorrelationBaseOn_Position.Content.ToString());
            }
            else
            {
                sb.AppendLine(CorrelationBaseOn_Velocity.Content.ToString());
            }

            // Only the equilibration value matching the chosen mode is listed: the torque setting
            // when waiting for zero torque, otherwise the speed setting.
            if (ChirpEquilibrateType_WaitTorqueZero.IsChecked.GetValueOrDefault())
            {
                sb.AppendLine(ChirpEquilibrateTorque.ToString());
            }
            else
            {
                sb.AppendLine(ChirpEquilibrateSpeed.ToString());
            }

            sb.AppendLine(ChirpEquilibrateTime.ToString());
            sb.AppendLine(StepTermination.ToString());

            return sb.ToString();
        }
    }
}
