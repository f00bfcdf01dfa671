/*
 * Code-behind for a multi-step temperature ramp oscillation view whose ToString turns the current
 * settings into text. The constructor wraps the document, procedure and limits in a
 * BaseDMAProcedureViewModel before the XAML is loaded. ToString walks the controls in screen
 * order: first the control and frequency blocks and step 1, then steps 2 to 6 only when their
 * check box is ticked, and finally the estimated-time links and the button panel. Within each
 * step, the visible block decides whether a fixed start temperature or an inherited one with its
 * equilibration time is written.
 */
using System.Collections.Generic;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.RheologyWpfControls;
using CalroVex.CommonComponents.TartUI;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleRampMultiView.xaml
    /// </summary>
    public partial class OscillationSingleRampMultiView : BaseView
    {
        public OscillationSingleRampMultiView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

        #region "IAresOstRichContents"
        public override string ToString()
        {
            StringBuilder retVar = new StringBuilder();

            // Append, not AppendLine, so the frequency block's text follows on the same line as
            // the control block's.
            retVar.Append(CntrlBlock.ToString());
            retVar.AppendLine(FreqBlock.ToString());
            // Step 1 is always written, and its heading comes from a resource string with a colon
            // added.
            retVar.AppendLine(CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.DMA_TempRampMulti_Step1_1 + ": ");
            // The visibility of the two temperature blocks picks which form of start temperature
            // is written. Each block is checked on its own, so if both were visible both would
            // print. If the view is not on screen, WPF reports IsVisible as false and neither
            // prints.
            if (ProcedureTemperatureBlock.IsVisible) retVar.AppendLine(ProcedureTemperatureBlock.ToString());
            // The inherited form also writes its equilibration time, which the fixed form leaves
            // out.
            if (ProcedureTemperatureInheritBlock.IsVisible)
            {
                retVar.AppendLine(ProcedureTemperatureInheritBlock.ToString());
                retVar.AppendLine(ProcedureEquilTimeBlock.ToString());
            }
            // Ramp rate, end temperature and end equilibration time are written for the step
            // whichever start form was used.
            retVar.AppendLine(RampRateBlock.ToString());
            retVar.AppendLine(EndTempBlock.ToString());
            retVar.AppendLine(EquilEndTimeBlock.ToString());
            // IsChecked is a nullable bool, and GetValueOrDefault turns null (an indeterminate
            // box) into false, so a step prints only when its box is ticked. Each step is tested
            // on its own: ticking step 4 with step 3 unticked writes step 1 and then step 4.
            if (Step2Box.IsChecked.GetValueOrDefault())
            {
                // The check box's own Content text serves as the step heading.
                retVar.AppendLine(Step2Box.Content.ToString() + ": ");
                if (Procedure2TemperatureBlock.IsVisible) retVar.AppendLine(Procedure2TemperatureBlock.ToString());
                if (Procedure2TemperatureInheritBlock.IsVisible)
                {
                    retVar.AppendLine(Procedure2TemperatureInheritBlock.ToString());
                    retVar.AppendLine(Procedure2EquilTimeBlock.ToString());
                }

                retVar.AppendLine(RampRate2Block.ToString());
                retVar.AppendLine(EndTemp2Block.ToString());
                retVar.AppendLine(EquilEnd2TimeBlock.ToString());
            }
            if (Step3Box.IsChecked.GetValueOrDefault())
            {
                retVar.AppendLine(Step3Box.Content.ToString() + ": ");
                if (Procedure3TemperatureBlock.IsVisible) retVar.AppendLine(Procedure3TemperatureBlock.ToString());
                if (Procedure3TemperatureInheritBlock.IsVisible)
                {
                    retVar.AppendLine(Procedure3TemperatureInheritBlock.ToString());
                    retVar.AppendLine(Procedure3EquilTimeBlock.ToString());
                }

                retVar.AppendLine(RampRate3Block.ToString());
                retVar.AppendLine(EndTemp3Block.ToString());
                retVar.AppendLine(EquilEnd3TimeBlock.ToString());
            }

            if (Step4Box.IsChecked.GetValueOrDefault())
            {
                retVar.AppendLine(Step4Box.Content.ToString() + ": ");
                if (Procedure4TemperatureBlock.IsVisible) retVar.AppendLine(Procedure4TemperatureBlock.ToString());
                if (Procedure4TemperatureInheritBlock.IsVisible)
                {
                    retVar.AppendLine(Procedure4TemperatureInheritBlock.ToString());
                    retVar.AppendLine(Procedure4EquilTimeBlock.ToString());
                }

                retVar.AppendLine(RampRate4Block.ToString());
                retVar.AppendLine(EndTemp4Block.ToString());
                retVar.AppendLine(EquilEnd4TimeBlock.ToString());
            }

            if (Step5Box.IsChecked.GetValueOrDefault())
            {
                retVar.AppendLine(Step5Box.Content.ToString() + ": ");
                if (Procedure5TemperatureBlock.IsVisible) retVar.AppendLine(Procedure5TemperatureBlock.ToString());
                if (Procedure5TemperatureInheritBlock.IsVisible)
                {
                    retVar.AppendLine(Procedure5TemperatureInheritBlock.ToString());
                    retVar.AppendLine(Procedure5EquilTimeBlock.ToString());
                }

                retVar.AppendLine(RampRate5Block.ToString());
                retVar.AppendLine(EndTemp5Block.ToString());
                retVar.AppendLine(EquilEnd5TimeBlock.ToString());
            }

            if (Step6Box.IsChecked.GetValueOrDefault())
            {
                retVar.AppendLine(Step6Box.Content.ToString() + ": ");
                if (Procedure6TemperatureBlock.IsVisible) retVar.AppendLine(Procedure6TemperatureBlock.ToString());
                if (Procedure6TemperatureInheritBlock.IsVisible)
                {
                    retVar.AppendLine(Procedure6TemperatureInheritBlock.ToString());
                    retVar.AppendLine(Procedure6EquilTimeBlock.ToString());
                }

                retVar.AppendLine(RampRate6Block.ToString());
                retVar.AppendLine(EndTemp6Block.ToString());
                retVar.AppendLine(EquilEnd6TimeBlock.ToString());
            }

            // The three estimated-time links are joined by spaces on one closing line, and the
            // button panel's text follows without a break.
            retVar.Append(Link_ProcedureEstimatedTime_D.Content.ToString() + " ");
            retVar.Append(Link_ProcedureEstimatedTime_E.Content.ToString() + " ");
            retVar.Append(Link_ProcedureEstimatedTime_U.Content.ToString() + " ");
            retVar.Append(ClickButtonPanel.ToString());
            return retVar.ToString();
        }
        #endregion
    }
}
