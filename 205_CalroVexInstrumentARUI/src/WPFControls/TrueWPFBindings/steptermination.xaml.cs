/*
 * Describes the step termination settings as text, section by section: limit checking,
 * equilibrium, then step repeat. Each section is headed by a localized label from the resources.
 * Its detail controls are written only when its check box is ticked. When the control is not
 * visible, the result is an empty string.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using ArUiResources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for StepTermination.xaml
    /// </summary>
    public partial class StepTermination : UserControl
    {
        public StepTermination()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            // IsVisible is false while this control or any parent is hidden, so a hidden
            // termination block contributes nothing.
            if (IsVisible)
            {
                var sb = new StringBuilder();

                //Limit Checking
                sb.Append(ArUiResources.AxialStepTermination_Limitchecking_6);
                sb.Append(" ");
                
                // Appending a control calls its ToString, so each control decides its own text.
                sb.Append(LimitCheckChkBox);
                sb.AppendLine();
                // IsChecked is a nullable bool, and reading Value needs the check box to hold true
                // or false rather than the indeterminate null state.
                if (LimitCheckChkBox.IsChecked.Value)
                {
                    sb.Append(ArUiResources.AxialStepTermination_Terminatestepwhen_1);
                    sb.Append(" ");
                    
                    // Variable, comparison and limit are appended one after another with no
                    // separator, so any spacing must come from those controls' own text.
                    sb.Append(TerminationVarCombo);
                    sb.Append(ComparisonType);
                    sb.Append(LimChkScalar);
                    sb.AppendLine();

                }
                //Equilibrium
                sb.Append(ArUiResources.AxialStepTermination_Equilibrium_7);
                sb.Append(" ");
                
                sb.Append(EquilibiumCheckChkBox);
                
                sb.AppendLine();
                if (EquilibiumCheckChkBox.IsChecked.Value)
                {
                    
                    sb.Append(ArUiResources.AxialStepTermination_Variable_3);
                    sb.Append(" ");
                    
                    // The variable sits on the label line, while tolerance and the consecutive
                    // count each get a line of their own.
                    sb.Append(EqVarCombo);
                    sb.AppendLine();
                    sb.Append(Tolerance);
                    sb.AppendLine();
                    sb.Append(ConsecutiveWithin);
                    sb.AppendLine();
                }

                //Step - Repeat 
                if (RepeatCheckChkBox.IsChecked.Value)
                {
                    sb.Append(ArUiResources.StepTermination_StepRepeat_1);
                    sb.Append(" ");
                    
                    sb.Append(RepeatCheckChkBox);
                    sb.AppendLine();
                    if (RepeatCheckChkBox.IsChecked.Value)
                    {
                        
                        sb.Append(ArUiResources.StepTerminationRepeat_Adjuststep_3);
                        sb.Append(" ");  
                        
                        // Repeat type, scalar and value are space separated on one line.
                        sb.Append(RepeatType);
                        sb.Append(" ");
                        
                        sb.Append(RepeatScalar);
                        sb.Append(" ");
                        
                        sb.Append(RepeatValue);
                        sb.AppendLine();
                        
                    }
                }

                return sb.ToString();
            }
            else return string.Empty;

        }
    }
}
