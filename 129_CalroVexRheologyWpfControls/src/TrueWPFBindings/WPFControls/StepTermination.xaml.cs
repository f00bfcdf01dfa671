/*
 * A user control that builds a multi-line text summary of step termination settings when it is
 * visible, and an empty string otherwise. The summary has three sections in fixed order: limit
 * checking, equilibrium and repeat. The limit and equilibrium sections always write a labelled
 * line with their check box's string, then add detail lines only when that box is checked. The
 * repeat section writes nothing unless its box is checked. Labels come from resource strings in
 * Properties.RheologyWpfControls.
 */
#region Using directives

using System.Text;
using System.Windows.Controls;

#endregion

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// Interaction logic for StepTermination.xaml
    /// </summary>
    ///************************************************************************
    public partial class StepTermination : UserControl
    {
        //****************************************************************
        /// <summary>        
        /// Constructor
        /// </summary>
        //****************************************************************
        public StepTermination()
        {
            InitializeComponent();
        }

        //****************************************************************
        /// <summary>        
        /// ToString
        /// </summary>
        /// <returns>Control contents</returns>
        //****************************************************************
        public override string ToString()
        {
            // IsVisible is false while this control or any ancestor is hidden or collapsed, so a
            // hidden block reports nothing.
            if (IsVisible)
            {
                StringBuilder strb = new StringBuilder();

                // ===============================================
                // Limit Checking
                strb.Append(Properties.RheologyWpfControls.LimitChecking);
                strb.Append(" ");
                strb.Append(LimitCheckChkBox.ToString());
                strb.AppendLine();
                // TerminationVarCombo, ComparisonType and LimChkScalar are appended back to back
                // with no spaces, so the detail line shows only the spacing their own strings
                // carry.
                if (LimitCheckChkBox.IsChecked.Value)
                {
                    strb.Append(Properties.RheologyWpfControls.TerminateStepWhen);
                    strb.Append(" ");
                    strb.Append(TerminationVarCombo.ToString());
                    strb.Append(ComparisonType.ToString());
                    strb.Append(LimChkScalar.ToString());
                    strb.AppendLine();
                }

                // ===============================================
                // Equilibrium
                strb.Append(Properties.RheologyWpfControls.Equilibrium);
                strb.Append(" ");
                strb.Append(EquilibiumCheckChkBox.ToString());
                strb.AppendLine();

                // Each equilibrium detail goes on its own line: the labelled EqVarCombo line, then
                // Tolerance, then ConsecutiveWithin. IsChecked.Value throws if the box is
                // indeterminate.
                if (EquilibiumCheckChkBox.IsChecked.Value)
                {
                    strb.Append(Properties.RheologyWpfControls.Variable);
                    strb.Append(" ");
                    strb.Append(EqVarCombo.ToString());
                    strb.AppendLine();
                    strb.Append(Tolerance.ToString());
                    strb.AppendLine();
                    strb.Append(ConsecutiveWithin.ToString());
                    strb.AppendLine();
                }
                // ===============================================
                // Repeat
                if (RepeatCheckChkBox.IsChecked.Value)
                {
                    // This is reached only when RepeatCheckChkBox is checked, so the repeat label
                    // line and the adjust line always appear together. On the adjust line,
                    // RepeatType, RepeatScalar and RepeatValue are separated by single spaces.
                    strb.Append(Properties.RheologyWpfControls.StepTermination_StepRepeat_1);
                    strb.Append(" ");
                    strb.Append(RepeatCheckChkBox.ToString());
                    strb.AppendLine();
                    if (RepeatCheckChkBox.IsChecked.Value)
                    {
                        strb.Append(Properties.RheologyWpfControls.StepTerminationRepeat_Adjuststep_3);
                        strb.Append(" ");
                        strb.Append(RepeatType.ToString());
                        strb.Append(" ");
                        strb.Append(RepeatScalar.ToString());
                        strb.Append(" ");
                        strb.Append(RepeatValue.ToString());
                        strb.AppendLine();
                    }

                }

                return strb.ToString();
            }

            else
                return string.Empty;

        }
    }
}
